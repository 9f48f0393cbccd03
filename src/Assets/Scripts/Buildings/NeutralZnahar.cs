/*
 * Aerin speaks here. Her finish sets Level to 1 and adds one potion2 item to the inventory.
 */
using UnityEngine;
using System.Collections;

//знахарь: даёт зелье
[System.Serializable]
public class NeutralZnahar : Building, INeutral
{
	public override void Initialize()
	{
		AccessLevels = new int[]{0,1};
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
		Level = 1;
		Inventory.instance.Add("potion2");
	}

	/// <summary>
	/// A fixed cost with four entries, one slot per resource index, like the bring arrays in the
	/// storage buildings.
	/// </summary>
	public override int[] NeedToUpgrade() {return new int[]{0,5,0,5};}
}
