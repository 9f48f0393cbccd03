/*
 * A spot Jim uses to obtain an ognivo item: reaching it sets Jim to Use, ReturnAfterWork_J waits
 * TimeToUpgrade seconds, and JimFinished adds ognivo to the inventory.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Item_Ognivo : Building, INeutral
{
	private int _timeToUpgrade;
	public override void Start()
	{
		base.Start();
		_timeToUpgrade = 1;
	}
	public override void JimReached()
	{
		base.JimReached();
		Jim a = UnitsController.instance.MyJim;
		a.CurrentState = Jim.UnitState.Use;
		StartCoroutine_Auto(ReturnAfterWork_J());
	}
	public override IEnumerator ReturnAfterWork_J()
	{
		yield return new WaitForSeconds(TimeToUpgrade());
		JimFinished();
	}
	/// <summary>
	/// Unlike the Aerin pickups, nothing here deletes the building after use.
	/// </summary>
	public override void JimFinished()
	{
		base.JimFinished();
		Inventory.instance.Add("ognivo");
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
