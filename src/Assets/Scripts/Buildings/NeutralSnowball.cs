/*
 * Obstacle Aerin clears: once her Work job finishes, BuildingsController deletes this building;
 * the job costs snowball_cost.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralSnowball : Building, INeutral
{

	public override void AerinReached()
	{
		base.AerinReached();
		UnitsController.instance.MyAerin.CurrentState = Aerin.UnitState.Work;
		StartCoroutine(ReturnAfterWork());
	}

	public override void AerinFinished()
	{
		base.AerinFinished();
		BuildingsController.instance.Delete(this);
	}

	public override int[] NeedToUpgrade() {return Economics.snowball_cost;}
}
