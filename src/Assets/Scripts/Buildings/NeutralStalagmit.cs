/*
 * Stalagmite Aerin works on twice: a finish at Level 0 sets Level 1 and fades, and any later
 * finish sets CrystallPicked and adds a crystall item.
 */
using UnityEngine;
using System.Collections;

//сталагмит: Аэрин разбивает молотом, потом забирает кристалл
[System.Serializable]
public class NeutralStalagmit : Building, INeutral
{
	public bool CrystallPicked;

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
		// The return keeps the first job from also giving the crystal.
		if (Level == 0) {Level = 1; StartCoroutine(AnimFade()); return;}
		CrystallPicked = true;
		Inventory.instance.Add("crystall");
	}
}
