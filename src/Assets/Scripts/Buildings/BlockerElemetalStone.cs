/*
 * A neutral stone that Aerin clears. On arrival she switches to Pickup, and a coroutine reports
 * progress over TimeToRemove seconds. AerinFinished then raises this stone's level and sets the
 * first NeutralStoneBridge under LevelController that is still at level 0 to level 1.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BlockerElemetalStone : Building,INeutral
{
	private int _timeToRemove;

	public override void Start ()
	{
		base.Start ();
		_timeToRemove = 4;
	}
	
	public override void Initialize ()
	{
		AccessLevels = (new int[] { 0, 1 });
	}

	public override void AerinReached ()
	{
		base.AerinReached ();
		Aerin myAerin = UnitsController.instance.MyAerin;
		myAerin.CurrentState = Aerin.UnitState.Pickup;
		StartCoroutine ( ReturnAfterWork());
	}



	public override IEnumerator ReturnAfterWork ()
	{
		float tmr = 0f;
		while (tmr<this.TimeToRemove())
		{
			tmr+=Time.deltaTime;
			UpdateProgress(tmr/TimeToRemove());
			yield return null;
		}
		AerinFinished();
	}

	public override void AerinFinished ()
	{
		base.AerinFinished ();
		Level++;
		Component[] neutrals = LevelController.instance.GetComponentsInChildren(typeof(NeutralStoneBridge)) ;
		// The loop stops at the first match in child order, so each clearing raises at most one
		// bridge.
		for (int i=0;i<neutrals.Length;i++)
		{
			if ((neutrals[i] as Building).Level == 0)
			{
				(neutrals[i] as Building).Level = 1;
				break;
			}
		}
	
	
	}

	public override int TimeToRemove ()
	{
		return _timeToRemove;
	}

	public override int[] NeedToUpgrade ()
	{
		return new int[] { 0,0,0,0 };
	}
}
