/*
 * One of three glasses parts. Picking it up deletes the object and adds "glasses_g2" to Inventory.
 * Once all three parts are held, they are swapped for a single "glasses" entry.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ItemGlasses_g2 : Building, INeutral
{
	public override void AerinReached()
	{
		base.AerinReached();
		UnitsController.instance.MyAerin.CurrentState = Aerin.UnitState.Pickup;
		StartCoroutine(ReturnAfterWork());
	}

	public override void AerinFinished()
	{
		base.AerinFinished();
		BuildingsController.instance.Delete(this);
		Inventory.instance.Add("glasses_g2");
		// Add runs before this check so the part just picked counts. The same check runs for every
		// part, so whichever part arrives last completes the set.
		if (!Inventory.instance.Get("glasses_g1") || !Inventory.instance.Get("glasses_g2") || !Inventory.instance.Get("glasses_op")) return;
		Inventory.instance.Del("glasses_g1");
		Inventory.instance.Del("glasses_g2");
		Inventory.instance.Del("glasses_op");
		Inventory.instance.Add("glasses");	//собраны все части очков
	}

	public override int TimeToUpgrade() {return 1;}
}
