/*
 * Neutral building the Aerin unit picks up. On arrival the unit enters Pickup; after TimeToUpgrade
 * seconds the box is deleted and pickup task events fire. A window then opens, its name chosen
 * from the count of boxes still listed.
 */
using UnityEngine;
using System.Collections;

public class Item_Boxes : Building,INeutral{	
	
	private int _timeToUpgrade;
	
	public override void  Start (){
		base.Start();
		_timeToUpgrade=1;
	}
	
	public override void AerinReached(){
		base.AerinReached();
		Aerin aerin = UnitsController.instance.MyAerin;
		aerin.CurrentState = Aerin.UnitState.Pickup;
		StartCoroutine(ReturnAfterWork());

	}
	
	public override IEnumerator ReturnAfterWork(){
		yield return new WaitForSeconds(TimeToUpgrade());
        AerinFinished();
	}
	
	public override void AerinFinished(){
		base.AerinFinished();
		int iter=0;
		BuildingsController.instance.Delete(this);
		Tasks.instance.CheckEvent(this.GetType()+":PICKUP");
		// FindObjectsOfType still counts this box, so subtracting one leaves zero only for the
		// last box, which fires ":PICKUP:ALL".
		if (FindObjectsOfType(this.GetType()).Length-1==0) Tasks.instance.CheckEvent(this.GetType()+":PICKUP:ALL");
		iter=0;
		foreach (Building tower in BuildingsController.instance.Buildings){		
			if (tower as Item_Boxes) iter=iter+1; 
		}		
		// Name is "Boxes" plus 2 minus the remaining boxes, e.g. one left gives "Boxes1".
		windowItemMulty.instance.Show("Boxes"+(2-iter).ToString());
	}

	public override int TimeToUpgrade () {
        return _timeToUpgrade;
	}

	public override int[] NeedToUpgrade () {
		// Four zeros, so upgrading needs no resources.
		return new int[4];
	}
}
