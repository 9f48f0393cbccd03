/*
 * Citizen with three levels: Aerin's talk (Speak state) sets Level 1, and a worker's hammer job
 * sets Level 2, after clearing WaitingFor and calling WaitASec. Each Reached handler sets the
 * unit's state and starts ReturnAfterWork. The upgrade price is fixed at five of the second
 * resource.
 */
using UnityEngine;
using System.Collections;

//горожанин: Аэрин лечит (первый раз бесплатно), рабочие помогают
[System.Serializable]
public class NeutralCitizen : Building, INeutral
{
	public bool FirstAerinPass;

	public override void Initialize()
	{
		AccessLevels = new int[]{0,1,2};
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
		Level = 1;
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
		Level = 2;
		yield break;
	}

	public override int[] NeedToUpgrade() {return new int[]{0,5,0,0};}
}
