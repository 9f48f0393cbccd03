/*
 * Blocker Jim clears: his arrival sets Attack, plays AttackFX on this object and starts
 * ReturnAfterWork; removal costs ogr_cost.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralOgr : Building, IBlocker
{

	public override void JimReached()
	{
		base.JimReached();
		var jim = UnitsController.instance.MyJim;
		jim.CurrentState = Jim.UnitState.Attack;
		jim.AttackFX(this);
		StartCoroutine(ReturnAfterWork());
	}

	public override int[] NeedToRemove() {return Economics.ogr_cost;}
}
