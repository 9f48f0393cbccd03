/*
 * Aerin talks here (Speak state, then ReturnAfterWork), and each finish adds one fakel item; this
 * class does not change Level.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralJarovnya : Building, INeutral
{

	public override void AerinReached()
	{
		base.AerinReached();
		UnitsController.instance.MyAerin.CurrentState = Aerin.UnitState.Speak;
		StartCoroutine(ReturnAfterWork());
	}

	public override void AerinFinished()
	{
		base.AerinFinished();
		Inventory.instance.Add("fakel");
	}
}
