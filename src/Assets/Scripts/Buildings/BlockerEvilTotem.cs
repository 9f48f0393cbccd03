/*
 * A blocker that Aerin removes. She switches to Pickup while a coroutine reports progress over
 * TimeToRemove seconds. AerinFinished then hides both eye children, deletes the totem through
 * BuildingsController and runs the task icon's Delete when Tasks accepts the delete event.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BlockerEvilTotem : Building,IBlocker
{
	private int _timeToRemove;
	
    private Animator anim; 
	
	
	
	public override void Start ()
	{
		base.Start ();
		_timeToRemove = 4;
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
		// The eyes are hidden before the delete call.
		transform.FindChild("blockereviltotem_eyes1").active = false;
		transform.FindChild("blockereviltotem_eyes2").active = false;
		BuildingsController.instance.Delete(this);
		
		if(Tasks.instance.CheckEvent(this.GetType()+":DELETE"))
		{
			var test = GetComponentInChildren(typeof(icon_task_anim)) as icon_task_anim;
			if(test)
				StartCoroutine(test.Delete());
		}
	}



	public override int TimeToRemove ()
	{
		return _timeToRemove;
	}

	public override int[] NeedToRemove ()
	{
		// Removal costs 3 of the third resource and 8 of the fourth.
		return new int[]{0,0,3,8};
	}
}
