/*
 * An altar that goes through three levels. When Aerin arrives she is set to Work for eight seconds
 * while progress is reported. Then Level goes up by one and "Map" is added to the inventory.
 * CheckColumn is a separate coroutine that waits for all columns to reach level 1. It then turns
 * on the pole and the bolt 0.3 s apart, plays the temple map animation and sets Level to 1.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralMapAltar : Building, INeutral
{
public override void Initialize()
{
AccessLevels = new int[]{0,1,2};
Level = 0;
LevelMax = MaxAccessLevels;
}
    
public override void AerinReached()
	{
	base.AerinReached();

	Aerin m = UnitsController.instance.MyAerin;
	m.CurrentState = Aerin.UnitState.Work;

	StartCoroutine(ReturnAfterWork());
	}

public IEnumerator CheckColumn()
	{
		Component[] columns = LevelController.instance.GetComponentsInChildren(typeof(NeutralColumn));
		NeutralColumn column=null;
		
		foreach(NeutralColumn Col in columns)
		{
		column = Col;	
		// One column at any other level ends the check; with no columns at all, activation goes
		// ahead.
		if(column.Level!=1)
			{
			yield break;	
			}
		}
		transform.FindChild("Electric_Pole").gameObject.active = true; 
		yield return new WaitForSeconds(0.3f); 
		transform.FindChild("ElectricityBolt").gameObject.active = true; 

       yield return new WaitForSeconds(0.3f); 
       ((Animator)transform.FindChild("altar/temple map").GetComponent(typeof(Animator))).Play("temple_map");
       
       // Set outright, not incremented.
       Level = 1;

	}

public override IEnumerator ReturnAfterWork()
	{
	float tmr = 0;	

	while(tmr<8)
		{
		tmr += Time.deltaTime;
			UpdateProgress(tmr/8);
		yield return null;	
		}

AerinFinished();

	}
	
	public override void AerinFinished()
	{
	base.AerinFinished();
	
	Level++;

	Inventory.instance.Add("Map");
	}

public override void UpdateLevelState()
{
base.UpdateLevelState();
}

public override int[] NeedToUpgrade()
	{
	
	// Only level 1 asks for a nonzero cost; every other level gets four zeros.
	if(Level==1) return new int[]{15,20,20,10};
	
	return new int[4];
	}


}
