/*
 * Empty spot for a tree of life that blocks no path. When Aerin finishes working here, one "seed"
 * is taken from the inventory and the spot moves to level 1 (Worked) with a fade.
 */
using UnityEngine;
using System.Collections;

//место для дерева жизни: Аэрин сажает семя
[System.Serializable]
public class TreeOfLife_place : Building, INeutral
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
		Inventory.instance.Del("seed");
		Level = 1;
		StartCoroutine(AnimFade());
	}
}
