/*
 * Resource node that loads an arriving worker with two units in the second slot, sends it to the
 * main building, deletes itself and counts the amount in achievements. On L02 and L09, specific
 * connected point indices also advance the tutorial or upgrade the volcano.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class RFood : Building, IResource
{
	
	public override void WorkerReached (Worker worker)
	{
		base.WorkerReached (worker);
		StartCoroutine(WorkerFinished(worker));
	}

	public override IEnumerator WorkerFinished (Worker worker)
	{
		// The base coroutine runs on its own. This body runs synchronously and then returns an
		// empty enumerator.
		StartCoroutine(base.WorkerFinished(worker));
		worker.BringResourceAmount = this.ResourceGet();
		worker.CurrentState = Worker.UnitState.GoBackWithItem;
		worker.Run(BuildingsController.instance.GetMainBuilding());
		BuildingsController.instance.Delete(this);
        Achievements.instance.IncResources(ResourceGet());
		if(LevelController.instance.LevelName == "L02" && this.ConnectedPoint.index == 13 && Tutorial.instance.show) {
			Tutorial.instance.ShowL02_4();
		}
		if(LevelController.instance.LevelName == "L09" && this.ConnectedPoint.index == 10)
		{
			var volcano = (NeutralVolcano) LevelController.instance.GetComponentInChildren(typeof(NeutralVolcano));
			if(volcano) volcano.ManualUpgrade();
		}
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	// Default methods
	public override int[] ResourceGet ()
	{
		return new int[]{0,2,0,0};
	}
}
