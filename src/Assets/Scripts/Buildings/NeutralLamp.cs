/*
 * Lamp Aerin repairs: arriving sets her to Work and starts ReturnAfterWork, and finishing raises
 * Level by one and starts AnimFade. AccessLevels lists only 0 and 1, with Broken and Worked
 * children as their views.
 */
using UnityEngine;
using System.Collections;

//лампа: LampNum - номер тумана
[System.Serializable]
public class NeutralLamp : Building, INeutral
{
	public int LampNum;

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
		Level++;
		StartCoroutine(AnimFade());
	}
}
