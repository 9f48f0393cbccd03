/*
 * A stone blocker that a worker clears with a pickaxe and that costs 8 of the second resource.
 * When the work ends, the base finish runs as a coroutine, then WaitASec, and the stone is
 * deleted.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BlockerBigStone2 : Building, IBlocker
{
	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkPickAxe;
		StartCoroutine(ReturnAfterWork(worker));
	}

	public override IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine(base.WorkerFinished(worker));
		WaitASec(worker);
		BuildingsController.instance.Delete(this);
		yield break;
	}

	public override int[] NeedToRemove() {return new int[]{0,8,0,0};}
}
