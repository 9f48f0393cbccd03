/*
 * Statue a worker repairs: arriving starts the hammer animation and ReturnAfterWork, and finishing
 * clears WaitingFor, calls WaitASec on the worker, sets Level 1 and starts AnimFade.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralStatue : Building, INeutral
{
	public override void Initialize()
	{
		AccessLevels = new int[]{0,1};
		ObjectLevels = new Transform[]{transform.FindChild("Broken"), transform.FindChild("Worked")};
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
		StartCoroutine(AnimFade());
		yield break;
	}
}
