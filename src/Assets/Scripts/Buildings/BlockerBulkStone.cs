/*
 * A stone heap that a worker breaks with a pickaxe for 2 of the second resource.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BlockerBulkStone : Building, IBlocker, IResource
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
		// The worker carries {0,0,3,0} back to the main building, the stone is deleted, and the
		// same 3 units count toward the Collector achievement.
		worker.BringResourceAmount = ResourceGet();
		worker.CurrentState = Worker.UnitState.GoBackWithItem;
		worker.Run(BuildingsController.instance.GetMainBuilding());
		BuildingsController.instance.Delete(this);
		Achievements.instance.IncResources(ResourceGet());
		yield break;
	}

	public override int[] NeedToRemove() {return new int[]{0,2,0,0};}
	public override int[] ResourceGet() {return new int[]{0,0,3,0};}
}
