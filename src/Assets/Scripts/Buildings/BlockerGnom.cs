/*
 * A blocker that Aerin clears: arriving sets her to work, and finishing deletes it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BlockerGnom : Building, IBlocker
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
}
