/*
 * A rune pickup showing one of four child sprites, Rune0 to Rune3, chosen by Item_RuneType. When
 * Aerin collects it after a TimeToUpgrade wait, it is removed and the matching rune goes into the
 * inventory.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Item_Rune : Building, INeutral
{
	private int _timeToUpgrade;
	private int _itemrunetype;
	public override void Start()
	{
		base.Start();
		_timeToUpgrade = 1;
		// Shows whichever type was set, or Rune0 by default.
		transform.FindChild("Rune" + _itemrunetype).gameObject.active = true;
	}
	public virtual int Item_RuneType
	{
		get {
			return _itemrunetype;
		}
		// All four children are hidden before the chosen one is shown, so only one rune is
		// visible.
		set {
			_itemrunetype = value;
			transform.FindChild("Rune0").gameObject.active = false;
			transform.FindChild("Rune1").gameObject.active = false;
			transform.FindChild("Rune2").gameObject.active = false;
			transform.FindChild("Rune3").gameObject.active = false;
			transform.FindChild("Rune" + _itemrunetype).gameObject.active = true;
		}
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
		// Type 2 adds Rune2, and a type outside 0 to 3 adds nothing.
		switch (_itemrunetype) {
		case 0:
			Inventory.instance.Add("Rune0");
			break;
		case 1:
			Inventory.instance.Add("Rune1");
			break;
		case 2:
			Inventory.instance.Add("Rune2");
			break;
		case 3:
			Inventory.instance.Add("Rune3");
			break;
		}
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
