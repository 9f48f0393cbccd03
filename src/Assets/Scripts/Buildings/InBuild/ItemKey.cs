/*
 * A pickup. When Aerin reaches it she switches to Pickup and ReturnAfterWork starts; on finish it
 * is deleted and "key" is added to Inventory.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ItemKey : Building, INeutral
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
		Inventory.instance.Add("key");
	}

	public override int TimeToUpgrade() {return 1;}
}
