/*
 * A pickup that unlocks an exposition entry. On finish the object is deleted and
 * UIAnim.ExpositionUnlock is called with "amuletOfTears" and 0.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Item_ex_amuletOfTears : Building, INeutral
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
		UIAnim.instance.ExpositionUnlock("amuletOfTears", 0);
	}

	public override int TimeToUpgrade() {return 1;}
}
