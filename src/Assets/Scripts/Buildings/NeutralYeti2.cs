/*
 * Yeti Aerin talks to, each finished talk raising Level by one within levels 0 to 2. Anim1 and
 * Anim2 play the named states on the Animator that GetComponentInChildren finds.
 */
using UnityEngine;
using System.Collections;

//йети у дома (NeutralYetiHouse)
[System.Serializable]
public class NeutralYeti2 : Building, INeutral
{
	public void Anim1() {((Animator) GetComponentInChildren(typeof(Animator))).Play("anim1");}
	public void Anim2() {((Animator) GetComponentInChildren(typeof(Animator))).Play("anim2");}

	public override void Initialize()
	{
		AccessLevels = new int[]{0,1,2};
	}

	public override void AerinReached()
	{
		base.AerinReached();
		UnitsController.instance.MyAerin.CurrentState = Aerin.UnitState.Speak;
		StartCoroutine(ReturnAfterWork());
	}

	public override void AerinFinished()
	{
		base.AerinFinished();
		Level++;
	}
}
