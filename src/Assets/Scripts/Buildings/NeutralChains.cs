/*
 * Chain that Aerin repairs: arriving sets her to Work and starts ReturnAfterWork, and finishing
 * sets Level 1, starts AnimFade and adds one to the chains count on the staff.
 */
using UnityEngine;
using System.Collections;

//цепь на посохе (ItemPosoh5): открывается ручкой
[System.Serializable]
public class NeutralChains : Building, INeutral
{
	public override void Initialize()
	{
		AccessLevels = new int[]{0,1};
		ObjectLevels = new Transform[]{transform.FindChild("Broken"), transform.FindChild("Worked")};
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
		Level = 1;
		StartCoroutine(AnimFade());
		var posoh = (ItemPosoh5) FindObjectOfType(typeof(ItemPosoh5));
		// FindObjectOfType returns null when no ItemPosoh5 is in the scene, so the count is then
		// skipped.
		if (posoh) posoh.chains++;
	}

	public override int[] NeedToUpgrade() {return Economics.chains_cost;}
}
