/*
 * A pickup. When Aerin reaches it she switches to Pickup and ReturnAfterWork starts; on finish it
 * is deleted and "scarecrow_pumpkin" is added to Inventory.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Item_Scarecrow_Pumpkin : Building, INeutral
{
	public override void AerinReached()
	{
		base.AerinReached();
		UnitsController.instance.MyAerin.CurrentState = Aerin.UnitState.Pickup;
		StartCoroutine(ReturnAfterWork());
	}

	public override void AerinFinished()
	{
		base.AerinFinished();
		BuildingsController.instance.Delete(this);
		Inventory.instance.Add("scarecrow_pumpkin");
	}

	public override int TimeToUpgrade() {return 1;}
}
