/*
 * A pickup. When Aerin reaches it she switches to Pickup and ReturnAfterWork starts; on finish the
 * object is deleted and "posoh5" is added to Inventory. It also carries a public chains count.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ItemPosoh5 : Building, INeutral, IItem
{
	public int chains;	//сколько цепей (NeutralChains) снято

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
		Inventory.instance.Add("posoh5");
	}

	public override int TimeToUpgrade() {return 1;}
}
