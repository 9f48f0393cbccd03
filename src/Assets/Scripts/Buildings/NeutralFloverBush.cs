/*
 * Runs a neutral flower bush with two levels that a worker clears in a four-second timed job. When
 * the timer ends, Level goes from 0 to 1 and the first Animator found among the children plays
 * flowers_wither.
 */
using UnityEngine;
using System;

[Serializable]
public class NeutralFloverBush : Building, INeutral
{
	private int _timeToUpgrade;
	
	public NeutralFloverBush() {}
	
	public override void Start()
	{
		base.Start();
		
		_timeToUpgrade = 4;
	}
	
	public override void Initialize()
	{
		AccessLevels = new int[]{ 0, 1 };
		
		Level = 0;
		LevelMax = MaxAccessLevels;
	}
	
	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		
		worker.CurrentState = Worker.UnitState.WorkHummer;
		
		StartCoroutine(ReturnAfterWork(worker));
	}
	
	public override System.Collections.IEnumerator ReturnAfterWork(Worker worker)
	{
		float tmr = 0;
		
		while (tmr < TimeToUpgrade())
		{
			tmr += Time.deltaTime;
			UpdateProgress(tmr / TimeToUpgrade());
			yield return null;
		}
		
		StartCoroutine(WorkerFinished(worker));
	}
	
	public override System.Collections.IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine(base.WorkerFinished(worker));
		
		WaitingFor = null;
		Level += 1;
		
		((Animator)GetComponentInChildren(typeof(Animator))).Play("flowers_wither");

		worker.WaitASec();

		// There is no yield, so the body runs at once and an empty enumerator is returned.
		return new object[0].GetEnumerator();
	}
	
	public override int TimeToUpgrade()
	{
		return _timeToUpgrade;
	}
	
	public override int[] NeedToUpgrade()
	{
		// At every level except 1, the cost is 20 in the fourth slot. Once the bush has withered,
		// it costs nothing.
		if (Level != 1)
			return new int[]{ 0, 0, 0, 20 };

		return new int[]{ 0, 0, 0, 0 };
	}
}
