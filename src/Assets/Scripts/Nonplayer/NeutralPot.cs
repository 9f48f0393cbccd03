/*
 * Upgradeable neutral building: an arriving worker is set to hammer, a coroutine reports progress
 * over TimeToUpgrade seconds, then WorkerFinished raises Level, and UpdateLevelState shows steam
 * only at Level 1.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralPot : Building, INeutral {
	private int _timeToUpgrade;
	
	public override void Start()
	{
		base.Start();
		_timeToUpgrade = 4;
	}
	
	public override void Initialize()
	{
		Level = 0;
		AccessLevels = new int[] {0,1};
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
		// With the four seconds set in Start, a frame where tmr reaches 2 reports progress 0.5.
		while (tmr < TimeToUpgrade())
		{
			tmr += Time.deltaTime;
			UpdateProgress(tmr / TimeToUpgrade());
			yield return null;
		}
		StartCoroutine(WorkerFinished(worker));
	}
	
	public override void UpdateLevelState()
	{
		base.UpdateLevelState();
		transform.FindChild("bowler_parent/pot_steam").active = Level==1;
	}

	public override IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine(base.WorkerFinished(worker));
		Level++;
		worker.WaitASec();
		// An empty enumerator ends this coroutine at once; the level change runs synchronously
		// when the coroutine is started.
		return new object[0].GetEnumerator();
	}
	
	public override int TimeToUpgrade()
	{
		return _timeToUpgrade;
	}
	
	public override int[] NeedToUpgrade()
	{
		return new int[] {0,20, 0,20};
	}
}
