/*
 * Snail Aerin works on: arriving sets her to Work and starts ReturnAfterWork, and finishing raises
 * Level by one and fades. win is set by NeutralSnailPlace; this class reads neither state nor win.
 */
using UnityEngine;
using System.Collections;

//улитка: state 1 - ползёт, win - доползла
[System.Serializable]
public class NeutralSnail : Building, INeutral
{
	public int state;
	public bool win;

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
