/*
 * Empty wagon built up by workers: each hammer job raises Level by one, within levels 0 to 3,
 * after clearing WaitingFor and calling WaitASec.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralWagonEmpty : Building, INeutral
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
		Level++;
		yield break;
	}
}
