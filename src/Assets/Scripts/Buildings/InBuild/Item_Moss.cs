/*
 * A moss pickup that Aerin collects: reaching it sets Aerin to Pickup and starts ReturnAfterWork,
 * which waits TimeToUpgrade seconds before AerinFinished removes the building and shows the moss
 * item window.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Item_Moss : Building, INeutral
{
	private int _timeToUpgrade;
	public override void Start()
	{
		base.Start();
		_timeToUpgrade = 1;
	}
	public override void AerinReached()
	{
		base.AerinReached();
		Aerin a = UnitsController.instance.MyAerin;
		a.CurrentState = Aerin.UnitState.Pickup;
		StartCoroutine_Auto(ReturnAfterWork());
	}
	public override IEnumerator ReturnAfterWork()
	{
		yield return new WaitForSeconds(TimeToUpgrade());
		AerinFinished();
	}
	public override void AerinFinished()
	{
		base.AerinFinished();
		BuildingsController.instance.Delete(this);
		windowItemMulty.instance.Show("moss");
	}
	/// <summary>
	/// Returns zero until Start sets it to one.
	/// </summary>
	public override int TimeToUpgrade()
	{
		return _timeToUpgrade;
	}
	public override int[] NeedToUpgrade()
	{
		return new int[4];
	}
}
