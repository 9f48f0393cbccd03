/*
 * Runs a neutral forest that has no timed job: a worker reaching it only triggers the base
 * behaviour. RemoveForest moves Level from 0 to 1. When UpdateLevelState runs at Level 1, the
 * building is deleted through BuildingsController.
 */
using UnityEngine;
using System;

[Serializable]
public class NeutralForest : Building, INeutral
{
	private int _timeToUpgrade;
	
	public NeutralForest() {}
	
	public override void Start()
	{
		base.Start();
		
		_timeToUpgrade = 4;
	}
	
	public override void Initialize()
	{
		AccessLevels = new int[]{ 0, 1 };
		ObjectLevels = null;
		
		Level = 0;
		LevelMax = MaxAccessLevels;
	}
	
	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
	}
	
	public override System.Collections.IEnumerator ReturnAfterWork(Worker worker)
	{
		yield break;
	}
	
	public override System.Collections.IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine(base.WorkerFinished(worker));

		return new object[0].GetEnumerator();
	}
	
	public override void UpdateLevelState()
	{
		base.UpdateLevelState();
		
		if (Level == 1)
			BuildingsController.instance.Delete(this);
	}
	
	public void RemoveForest()
	{
		Level += 1;
	}
	
	public override int TimeToUpgrade()
	{
		return _timeToUpgrade;
	}
	
	public override int[] NeedToUpgrade()
	{
		// Costs nothing at any level.
		return new int[]{ 0, 0, 0, 0 };
	}
}
