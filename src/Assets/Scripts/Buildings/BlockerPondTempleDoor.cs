/*
 * A temple door that becomes workable only once makeDoorReachable finds every NeutralPondTemple at
 * level 1. A hammer job then sets Level straight to 2 and plays the open animation on the gate
 * child.
 */
using UnityEngine;
using System.Collections;

public class BlockerPondTempleDoor :  Building, INeutral
{
	private int _timeToUpgrade;
	
	public override void Start()
	{
		base.Start();
		_timeToUpgrade = 4;
	}

	public override void Initialize()
	{
		AccessLevels = new int[]{0,1,2};
		Level = 0;
		LevelMax = MaxAccessLevels;
	}

	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkHummer;
		StartCoroutine(ReturnAfterWork(worker));
	}

	public override IEnumerator ReturnAfterWork(Worker worker)
	{
		float tmr = 0;
		while(tmr < TimeToUpgrade())
		{
			tmr += Time.deltaTime;
			UpdateProgress(tmr/TimeToUpgrade());
			yield return null;
		}

		StartCoroutine(WorkerFinished(worker));
	}

	public override IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine(base.WorkerFinished(worker));
		WaitingFor = null;
		worker.CurrentState = Worker.UnitState.GoBackWithoutItem;
		worker.Run(BuildingsController.instance.GetMainBuilding());
		
		// Level is set to 2 directly, so the door moves from level 1 to 2 no matter what the level
		// count is.
		Level = 2;
		
		BuildingsController.instance.UpdateSelect();

		Animator a = (Animator) transform.FindChild("Broken/Level_16_gate").GetComponent(typeof(Animator));
		a.Play("open");
		
		worker.WaitASec();

		yield break;
	}

	public void makeDoorReachable()
	{
		// The method returns at the first temple whose Level is not 1; if no temple is found, the
		// loop does nothing and the door still moves to level 1.
		var objs = LevelController.instance.GetComponentsInChildren(typeof(NeutralPondTemple));
		NeutralPondTemple temple = null;
		foreach(NeutralPondTemple obj in objs)
		{
			temple = obj;
			if(temple.Level != 1)
				return;
		}
		Level = 1;
	}
	
	public override int TimeToUpgrade()
	{
		return _timeToUpgrade;
	}

	public override int[] NeedToUpgrade()
	{
		// The costs apply only at level 1; levels 0 and 2 need nothing.
		return Level == 1?
		new int[]{10,10,0,0} : new int[]{0,0,0,0};
	}
}
