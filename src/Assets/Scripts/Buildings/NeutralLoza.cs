/*
 * Vine raised by the healer (Heal state) and by Aerin (Work state): each arrival starts
 * ReturnAfterWork, and each finish adds one level, within 0 to 3. lozaType picks t1 or t2 and is
 * not read here.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralLoza : Building, INeutral
{
	public enum LozaType {t1, t2}
	public LozaType lozaType;

	public override void Initialize()
	{
		AccessLevels = new int[]{0,1,2,3};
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
	}
}
