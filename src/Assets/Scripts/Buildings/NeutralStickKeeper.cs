/*
 * Keeper Aerin talks to: finishing sets Level 1 and adds posoh1 to the inventory. NeedToPickup
 * gives a fixed price of five of the third resource as a plain method, since the class has no
 * INeutral.
 */
using UnityEngine;
using System.Collections;

//хранитель посоха: за кристаллы отдаёт посох
[System.Serializable]
public class NeutralStickKeeper : Building
{
	public int[] NeedToPickup() {return new int[]{0,0,5,0};}

	public override void Initialize()
	{
		AccessLevels = new int[]{0,1};
	}

	public override void AerinReached()
	{
		base.AerinReached();
		UnitsController.instance.MyAerin.CurrentState = Aerin.UnitState.Speak;
		StartCoroutine(ReturnAfterWork());
	}

	public override void AerinFinished()
	{
		base.AerinFinished();
		Level = 1;
		Inventory.instance.Add("posoh1");
	}
}
