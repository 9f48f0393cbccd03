/*
 * Aerin talks here in the Speak state, and each finished talk raises Level by one, across levels 0
 * to 2, at the fixed mortess_cost price.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralMortess : Building, INeutral
{
	public override void Initialize()
	{
		AccessLevels = new int[]{0,1,2};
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
		Level++;
	}

	public override int[] NeedToUpgrade() {return Economics.mortess_cost;}
}
