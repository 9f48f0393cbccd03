/*
 * Each Aerin Work job raises Level by one; the next step's price is row Level+1 of welllava_cost,
 * e.g. welllava_cost[1] at Level 0.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralWellLava : Building, INeutral
{
	public override void Initialize()
	{
		AccessLevels = new int[]{0,1,2,3};
	}

	public override void AerinReached()
	{
		base.AerinReached();
		UnitsController.instance.MyAerin.CurrentState = Aerin.UnitState.Work;
		StartCoroutine(ReturnAfterWork());
	}

	public override void AerinFinished()
	{
		base.AerinFinished();
		Level++;
	}

	public override int[] NeedToUpgrade() {return Economics.welllava_cost[Level+1];}
}
