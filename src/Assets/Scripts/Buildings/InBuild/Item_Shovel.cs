/*
 * A shovel that a worker digs up: after the Dig state and a TimeToUpgrade wait, the worker heads
 * back to the main building and the shovel is removed and added to the inventory.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Item_Shovel : Building, INeutral
{
	private int _timeToUpgrade;
	public override void Start()
	{
		base.Start();
		_timeToUpgrade = 1;
	}
	public override void WorkerReached( Worker worker )
	{
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.Dig;
		StartCoroutine_Auto(ReturnAfterWork(worker));
	}
	public override IEnumerator ReturnAfterWork( Worker worker )
	{
		yield return new WaitForSeconds(TimeToUpgrade());
		StartCoroutine_Auto(WorkerFinished(worker));
	}
	/// <summary>
	/// The body has no yield, so it runs on the call. Setting GoBackWithoutItem after starting
	/// base.WorkerFinished overrides what that coroutine sets before its first yield.
	/// </summary>
	public override IEnumerator WorkerFinished( Worker worker)
	{
		StartCoroutine_Auto(base.WorkerFinished(worker));
		worker.CurrentState = Worker.UnitState.GoBackWithoutItem;
		worker.Run(BuildingsController.instance.GetMainBuilding());
		BuildingsController.instance.Delete(this);
		Inventory.instance.Add("shovel");
		return UnityRuntimeServices.EmptyEnumerator;
	}
	public override int TimeToUpgrade()
	{
		return _timeToUpgrade;
	}
	public override int[] NeedToUpgrade()
	{
		return new int[4];
	}
}
