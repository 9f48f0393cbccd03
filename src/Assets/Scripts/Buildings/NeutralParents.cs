/*
 * Two-step building: a worker's hammer job sets Level 1, and each Aerin talk (Speak state) then
 * raises Level by one, within levels 0 to 3. Every level has the same parents_cost price.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralParents : Building, INeutral
{
	public override void Initialize()
	{
		AccessLevels = new int[]{0,1,2,3};
	}

	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkHummer;
		StartCoroutine(ReturnAfterWork(worker));
	}

	public override IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine(base.WorkerFinished(worker));
		WaitingFor = null;
		WaitASec(worker);
		Level = 1;
		yield break;
	}

	public override void AerinReached()
	{
		base.AerinReached();
		UnitsController.instance.MyAerin.CurrentState = Aerin.UnitState.Speak;
		StartCoroutine(ReturnAfterWork());
	}

	public override void AerinFinished()
	{
		base.AerinFinished();
		Level++;
	}

	public override int[] NeedToUpgrade() {return Economics.parents_cost;}
}
