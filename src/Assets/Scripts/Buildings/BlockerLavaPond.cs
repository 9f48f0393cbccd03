/*
 * A lava pond blocker that a worker removes with a hammer over TimeToRemove seconds. WorkerReached
 * starts the timed loop, which calls WorkerFinished once the time is up. WorkerFinished raises
 * Level, starts the AnimFade cross-fade from the Broken child to the Worked child, and sends the
 * worker back to the main building. ObjectLevels has four slots, but only the first two hold
 * objects.
 */
using UnityEngine;
using System.Collections;

public class BlockerLavaPond :  Building, IBlocker
{
	private int _timeToRemove;
	
	public override void Start()
	{
		base.Start();
		_timeToRemove = 4;
	}

	public override void Initialize()
	{
		AccessLevels = new int[]{0,1};
		Transform broken = transform.FindChild("Broken");
		Transform worked = transform.FindChild("Worked");
		// Only Level 0 and 1 have objects here, and AnimFade needs both Level - 1 and Level to
		// index a non-null slot.
		ObjectLevels = new Transform[]{broken, worked, null, null};
		Level = 0;
		LevelMax = MaxAccessLevels;
	}

	public override IEnumerator AnimFade()
	{
		int previousLevel = Level -1;
		int currentLevel = Level;
		
		ObjectLevels[previousLevel].active = true;
		
		// Inactive children are included, so sprites under a hidden object are found and faded
		// too.
		var Broken = ObjectLevels[previousLevel].GetComponentsInChildren(typeof(tk2dSprite),true);
		var Worked = ObjectLevels[currentLevel].GetComponentsInChildren(typeof(tk2dSprite),true);
		var Broken_ = ObjectLevels[previousLevel].GetComponentsInChildren(typeof(SpriteRenderer),true);
		var Worked_ = ObjectLevels[currentLevel].GetComponentsInChildren(typeof(SpriteRenderer),true);
		
		float tmr = 0;
		// The loop runs for about one second of frames; at tmr 0.25 the outgoing sprites have
		// alpha 0.75 and the incoming ones 0.25.
		while (tmr < 1)
		{
			tmr += Time.deltaTime;
			
			foreach(tk2dSprite obj in Broken)
			{
				var alpha = 1-tmr;
				var color = obj.color;
				color.a = alpha;
				obj.color = color;
			}
			foreach(tk2dSprite obj  in Worked)
			{
				var alpha = tmr;				
				var color = obj.color;
				color.a = alpha;
				obj.color = color;
			}
			foreach(SpriteRenderer obj in Broken_)
			{
				var alpha = 1-tmr;
				var color = obj.color;
				color.a = alpha;
				obj.color = color;
			}
			foreach(SpriteRenderer obj  in Worked_)
			{
				var alpha = tmr;				
				var color = obj.color;
				color.a = alpha;
				obj.color = color;
			}
			
			yield return null;
			
		}
		
		// Hides the outgoing object once the fade ends, so only the new level stays visible.
		ObjectLevels[previousLevel].active = false;
	}

	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkHummer;
		StartCoroutine(ReturnAfterWork(worker));
	}

	public override IEnumerator ReturnAfterWork(Worker worker)
	{
		float tmr = 0;
		while(tmr < TimeToRemove())
		{
			tmr += Time.deltaTime;
			UpdateProgress(tmr/TimeToRemove());
			yield return null;
		}	
		
		StartCoroutine(WorkerFinished(worker));
	}

	public override IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine(base.WorkerFinished(worker));
		WaitingFor = null;
		Level = Level + 1;
		StartCoroutine(AnimFade());
		worker.CurrentState = Worker.UnitState.GoBackWithoutItem;
		worker.Run(BuildingsController.instance.GetMainBuilding());
		BuildingsController.instance.UpdateSelect();
		worker.WaitASec();
		yield break;
	}

	public override int TimeToRemove()
	{
		return _timeToRemove;
	}

	public override int[] NeedToRemove()
	{
		return new int[]{0,0,10,12};
	}
}
