/*
 * Cauldron in two steps: a worker's hammer job sets Level 1, then Aerin's Work job removes five
 * grass items and sets Level 2. Both paths start ReturnAfterWork on arrival, and the worker path
 * clears WaitingFor and calls WaitASec when done.
 */
using UnityEngine;
using System.Collections;

//котелок: рабочие чинят, Аэрин варит из 5 трав
[System.Serializable]
public class NeutralKotelok : Building, INeutral
{
	public override void Initialize()
	{
		AccessLevels = new int[]{0,1,2};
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
		for (int q=0; q<5; q++) Inventory.instance.Del("grass");
		Level = 2;
	}
}
