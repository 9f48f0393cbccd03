/*
 * A pickup. When Aerin reaches it she switches to Pickup and ReturnAfterWork starts; on finish it
 * is deleted and "egg" is added to Inventory. Its upgrade cost is Economics.egg_cost.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ItemEgg : Building, INeutral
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
		Inventory.instance.Add("egg");
	}

	public override int TimeToUpgrade() {return 1;}
	public override int[] NeedToUpgrade() {return Economics.egg_cost;}
}
