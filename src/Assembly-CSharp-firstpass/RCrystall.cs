/*
 * Pickup that a worker collects the moment it arrives. The worker takes the ResourceGet amount
 * back to the main building, and this object is deleted.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class RCrystall : Building, IResource
{
	public override void Start()
	{
	}
	
	public override void WorkerReached (Worker worker)
	{
		base.WorkerReached (worker);
		StartCoroutine(WorkerFinished(worker));
	}

	public override IEnumerator WorkerFinished (Worker worker)
	{
		StartCoroutine(base.WorkerFinished(worker));
		worker.BringResourceAmount = this.ResourceGet();
		worker.CurrentState = Worker.UnitState.GoBackWithItem;
		worker.Run(BuildingsController.instance.GetMainBuilding());
		BuildingsController.instance.Delete(this);
        Achievements.instance.IncResources(ResourceGet());
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	public void AnimGlow()
	{
	}
	
	// Default methods
	public override int[] ResourceGet ()
	{
		// Each call builds a new array, so the worker and the achievement count get separate
		// copies.
		return new int[]{0,0,2,0};
	}
}
