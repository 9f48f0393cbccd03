/*
 * A blocker that Aerin or Jim can work on, each through their own timed coroutine that reports
 * progress over TimeToUpgrade seconds before calling their finish handler. Aerin's finish adds 500
 * score and deletes the building through BuildingsController. Jim's finish adds 500 and clears
 * WaitingFor without deleting. Both start the task icon's Delete coroutine when Tasks accepts the
 * delete event.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BlockerElemetalStone1 : Building,INeutral
{
	private int _timeToUpgrade;

	public override void Start ()
	{
		base.Start ();
		_timeToUpgrade = 4;
	}
	
	public override void Initialize ()
	{
		// There are four access levels, and LevelMax is taken from MaxAccessLevels.
		AccessLevels = (new int[] { 0, 1,2,3 });
		LevelMax = MaxAccessLevels;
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
		while (tmr<this.TimeToUpgrade())
		{
			tmr+=Time.deltaTime;
			UpdateProgress(tmr/TimeToUpgrade());
			yield return null;
		}
		AerinFinished();
	}
	
	public override void AerinFinished ()
	{
		base.AerinFinished ();
		iUI.instance.AddScore(500);
		BuildingsController.instance.Delete(this);
		// GetType() joined to the string gives the class name, so the event key is
		// "BlockerElemetalStone1:DELETE".
		if(Tasks.instance.CheckEvent(this.GetType()+":DELETE"))
		{
			var test = GetComponentInChildren(typeof(icon_task_anim)) as icon_task_anim;
			// The icon's Delete runs only if this building has an icon_task_anim child.
			if(test)
				StartCoroutine(test.Delete());
		}
	}

	public override void JimReached ()
	{
		base.JimReached ();
		Jim myJim = UnitsController.instance.MyJim;
		myJim.CurrentState = Jim.UnitState.Use;
		StartCoroutine ( ReturnAfterWork_J());
	}


	public override IEnumerator ReturnAfterWork_J ()
	{
		float tmr = 0f;
		while (tmr<this.TimeToUpgrade())
		{
			tmr+=Time.deltaTime;
			UpdateProgress(tmr/TimeToUpgrade());
			yield return null;
		}
		JimFinished();
	}
	
	public override void JimFinished ()
	{
		base.JimFinished ();
	
		WaitingFor = null;
		iUI.instance.AddScore(500);
		if(Tasks.instance.CheckEvent(this.GetType()+":DELETE"))
		{
			var test = GetComponentInChildren(typeof(icon_task_anim)) as icon_task_anim;
			if(test)
				StartCoroutine(test.Delete());
		}
	}

	public override int TimeToUpgrade ()
	{
		return _timeToUpgrade;
	}

	public override int[] NeedToUpgrade ()
	{
		// Only Level 0 has a cost, 6 of the fourth resource; every other level costs nothing.
		if (Level!=0) return new int[] { 0,0,0,0 };
		return new int[] { 0,0,0,6 };
		
	}
}
