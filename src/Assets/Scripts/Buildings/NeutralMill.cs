/*
 * Mill Aerin repairs once: arriving sets her to Work and starts ReturnAfterWork, and finishing
 * sets Level 1 and starts AnimFade.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralMill : Building, INeutral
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
	}

	/// <summary>
	/// After the repair this returns null, so a price is only offered at Level 0.
	/// </summary>
	public override int[] NeedToUpgrade() {return Level == 0 ? Economics.mill_cost : null;}
}
