/*
 * Aerin's Work job here spends one leaf, sets Level 1 and fades, then sets win on the first
 * NeutralSnail found in the scene.
 */
using UnityEngine;
using System.Collections;

//место улитки: листом Аэрин выманивает улитку
[System.Serializable]
public class NeutralSnailPlace : Building, INeutral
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
		Inventory.instance.Del("leaf");
		Level = 1;
		StartCoroutine(AnimFade());
		var snail = (NeutralSnail) FindObjectOfType(typeof(NeutralSnail));
		// When no snail exists, this step is skipped without error.
		if (snail) snail.win = true;
	}
}
