/*
 * A neutral pharmacy building that, once Aerin reaches it, runs a timed job with progress updates,
 * then raises its level and adds an elixir to the inventory.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralPharmacy : Building, INeutral
{
public override void Start(){
	base.Start();
	}

public override void Initialize()
{
AccessLevels = new int[]{0,1};
Level = 0;
}
    
public override void AerinReached()
	{
	base.AerinReached();

	Aerin m = UnitsController.instance.MyAerin;
	m.CurrentState = Aerin.UnitState.Speak;

	// The coroutine runs while Aerin is left in the Speak state.
	StartCoroutine(ReturnAfterWork());
	}

public override IEnumerator ReturnAfterWork()
	{
	float tmr = 0;	

	// TimeToUpgrade is 4, so the job lasts about four seconds; after 2 seconds progress reads 0.5.
	while(tmr<TimeToUpgrade())
		{
		tmr += Time.deltaTime;
		UpdateProgress(tmr/TimeToUpgrade());
		yield return null;	
		}

AerinFinished();

	}

	public override void AerinFinished()
	{
	base.AerinFinished();
	
	// Each finished job raises Level by one and adds one "elixir".
	Level++;
	Inventory.instance.Add("elixir");
	}

public override int TimeToUpgrade()
{
return 4;
}

public override int[] NeedToUpgrade()
{
return new int[4]{0,0,20,20};
}

}
