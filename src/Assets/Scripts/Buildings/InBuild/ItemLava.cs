/*
 * A lava source that is never deleted, so Aerin can pick from it again and again. Each finish
 * raises picked by one and calls Inventory Add with "lava".
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ItemLava : Building, INeutral, IItem
{
	public int picked;	//сколько раз Аэрин брала лаву

	public override void AerinReached()
	{
		base.AerinReached();
		UnitsController.instance.MyAerin.CurrentState = Aerin.UnitState.Pickup;
		StartCoroutine(ReturnAfterWork());
	}

	public override void AerinFinished()
	{
		base.AerinFinished();
		picked++;
		Inventory.instance.Add("lava");
	}

	public override int TimeToUpgrade() {return 1;}
}
