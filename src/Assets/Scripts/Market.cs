/*
 * A worker sent here runs a hammer job, then is sent back to the main building carrying five of
 * resourceType. The upgrade price is five of costType.
 */
using UnityEngine;
using System.Collections;

//рынок: рабочий отдаёт ресурс GetCostType и приносит ресурс GetResourceType
[System.Serializable]
public class Market : Building, INeutral
{
	/// <summary>
	/// Both index four-slot resource arrays, so they must be 0 to 3.
	/// </summary>
	private int costType;
	private int resourceType;

	public int GetCostType() {return costType;}
	public void SetCostType(int value) {costType = value;}
	public int GetResourceType() {return resourceType;}
	public void SetResourceType(int value) {resourceType = value;}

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
		var bring = new int[4];
		bring[resourceType] = 5;
		worker.BringResourceAmount = bring;
		worker.CurrentState = Worker.UnitState.GoBackWithItem;
		worker.Run(BuildingsController.instance.GetMainBuilding());
		yield break;
	}

	public override int[] NeedToUpgrade()
	{
		var cost = new int[4];
		// E.g. costType 2 gives {0,0,5,0}.
		cost[costType] = 5;
		return cost;
	}
}
