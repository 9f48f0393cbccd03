/*
 * A big weed with Broken and Worked levels that either the healer or Aerin can work on. Each
 * finished job raises Level by one and fades.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralBigWeed : Building, INeutral
{
	public override void Initialize()
	{
		AccessLevels = new int[]{0,1};
		ObjectLevels = new Transform[]{transform.FindChild("Broken"), transform.FindChild("Worked")};
	}

	public override void HealerReached()
	{
		base.HealerReached();
		UnitsController.instance.MyHealer.CurrentState = Healer.UnitState.Heal;
		StartCoroutine(ReturnAfterWork());
	}

	public override void HealerFinished()
	{
		base.HealerFinished();
		Level++;
		StartCoroutine(AnimFade());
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
