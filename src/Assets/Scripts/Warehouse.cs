/*
 * Resource store that workers empty in portions. It starts with Economics.warehouse_start_amount.
 * SetAmount keeps Level at 1 while stock remains and at 0 once it reaches zero. Each finished
 * visit takes at most warehouse_generate of the tree resource, gives it to the worker and sends
 * the worker back to the main building.
 */
using UnityEngine;
using System.Collections;

//хранилище: рабочий забирает ресурс, пока запас не кончится
[System.Serializable]
public class Warehouse : Building, IResourceStorage
{
	private int amount;

	public override void Initialize()
	{
		AccessLevels = new int[]{0,1};
		ObjectLevels = new Transform[]{transform.FindChild("Broken"), transform.FindChild("Worked")};
		SetAmount(Economics.warehouse_start_amount);
	}

	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkAxe;
		StartCoroutine(ReturnAfterWork(worker));
	}

	public override IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine(base.WorkerFinished(worker));
		var bring = new int[4];
		// Example: with 3 left and warehouse_generate 5, bring gets 3 and the amount and Level
		// drop to 0. At Level 0, ResourceForGet returns 0, so a later visit brings nothing.
		bring[Resource()] = Mathf.Min(amount, ResourceForGet());
		SetAmount(amount - bring[Resource()]);
		WaitingFor = null;
		worker.BringResourceAmount = bring;
		worker.CurrentState = Worker.UnitState.GoBackWithItem;
		worker.Run(BuildingsController.instance.GetMainBuilding());
		// Counts the same four-slot array the worker carries.
		Achievements.instance.IncResources(bring);
		yield break;
	}

	public override int TimeToUpgrade() {return Economics.warehouse_collect_time;}
	public override int ResourceForGet() {return Level == 0 ? 0 : Economics.warehouse_generate;}
	public override int GetAmount() {return amount;}
	public override void SetAmount(int value) {amount = value; Level = amount == 0 ? 0 : 1;}
	public override int Resource() {return Economics.tree();}
}
