/*
 * Sheaf in two steps: a worker's hammer job sets Level 1, then Aerin's Work job spends one fakel
 * and one tea and sets Level 2. fakel is the item NeutralJarovnya gives out.
 */
using UnityEngine;
using System.Collections;

//сноп: рабочие собирают, Аэрин поджигает
[System.Serializable]
public class NeutralSnop : Building, INeutral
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
		Inventory.instance.Del("fakel");
		Inventory.instance.Del("tea");
		Level = 2;
	}
}
