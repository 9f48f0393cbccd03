/*
 * Pit with levels 0 to 2 and LevelMax 2: a worker's hammer job sets Level 1, then Aerin's Work job
 * spends one potion and sets Level 2. Both paths start ReturnAfterWork on arrival, and the worker
 * path clears WaitingFor and calls WaitASec when done. The upgrade price is fixed at ten of the
 * first resource.
 */
using UnityEngine;
using System.Collections;

//яма с грифоном: рабочие его вытаскивают, Аэрин лечит зельем, и Джим с нами
[System.Serializable]
public class NeutralPit : Building, INeutral
{
	public override void Initialize()
	{
		AccessLevels = new int[]{0,1,2};
		LevelMax = 2;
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
		UnitsController.instance.MyAerin.CurrentState = Aerin.UnitState.Work;
		StartCoroutine(ReturnAfterWork());
	}

	public override void AerinFinished()
	{
		base.AerinFinished();
		Inventory.instance.Del("potion");
		Level = 2;
	}

	public override int[] NeedToUpgrade() {return new int[]{10,0,0,0};}
}
