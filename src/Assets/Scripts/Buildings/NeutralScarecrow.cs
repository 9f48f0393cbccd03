/*
 * Scarecrow Aerin assembles from three inventory parts; once all three are handed in, it moves to
 * Level 1 and fades.
 */
using UnityEngine;
using System.Collections;

//пугало: Аэрин приносит три части
[System.Serializable]
public class NeutralScarecrow : Building, INeutral
{
	private int parts;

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
		foreach (var part in new string[]{"scarecrow_pumpkin", "scarecrow_rag", "scarecrow_rake"})
			if (Inventory.instance.Get(part)) {Inventory.instance.Del(part); parts++;}
		// parts is a field, so parts from earlier visits still count: e.g. the pumpkin on one
		// visit and the rag and rake on the next reach 3 on the second finish.
		if (parts < 3) return;
		Level = 1;
		StartCoroutine(AnimFade());
	}
}
