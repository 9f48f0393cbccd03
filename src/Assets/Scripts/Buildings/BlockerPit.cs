/*
 * A pit that a worker digs out for 4 of the first resource. Finishing the work deletes it after
 * the base finish and WaitASec.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BlockerPit : Building, IBlocker
{
	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.Dig;
		StartCoroutine(ReturnAfterWork(worker));
	}

	public override IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine(base.WorkerFinished(worker));
		WaitASec(worker);
		BuildingsController.instance.Delete(this);
		yield break;
	}

	public override int[] NeedToRemove() {return new int[]{4,0,0,0};}
}
