/*
 * A marsh that a worker digs for 4 of the first resource. Finishing the work clears WaitingFor,
 * moves it from the Broken level to Worked (level 1) and fades.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BlockerMarsh : Building, IBlocker
{
	public override void Initialize()
	{
		AccessLevels = new int[]{0,1};
		ObjectLevels = new Transform[]{transform.FindChild("Broken"), transform.FindChild("Worked")};
	}

	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.Dig;
		StartCoroutine(ReturnAfterWork(worker));
	}

	public override IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine(base.WorkerFinished(worker));
		WaitingFor = null;
		WaitASec(worker);
		Level = 1;
		StartCoroutine(AnimFade());
		yield break;
	}

	public override int[] NeedToRemove() {return new int[]{4,0,0,0};}
}
