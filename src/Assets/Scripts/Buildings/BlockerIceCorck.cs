/*
 * A blocker that a worker clears with a pickaxe. WorkerReached starts ReturnAfterWork, which
 * counts up TimeToUpgrade seconds while reporting progress. WorkerFinished then sends the worker
 * back to the main building, raises Level and starts AnimFade. AnimFade cross-fades the previous
 * level's child object out and the new level's child in over about one second. Start must run
 * before the work begins, because it sets the upgrade time.
 */
using UnityEngine;
using System.Collections;

public class BlockerIceCorck :  Building, INeutral
{
	/// <summary>
	/// Seconds of work per upgrade; it stays zero until Start runs.
	/// </summary>
	private int _timeToUpgrade;
	
	public override void Start()
	{
		base.Start();
		_timeToUpgrade = 4;
	}

	public override void Initialize()
	{
		AccessLevels = new int[]{0,1};
		Transform broken = transform.FindChild("Broken");
		Transform worked = transform.FindChild("Worked");
		// The index in ObjectLevels matches Level, so Level 0 shows the Broken child and Level 1
		// shows the Worked child.
		ObjectLevels = new Transform[]{broken, worked};
		Level = 0;
	}

	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkPickAxe;
		StartCoroutine(ReturnAfterWork(worker));
	}

	public override IEnumerator ReturnAfterWork(Worker worker)
	{
		float tmr = 0;
		while(tmr < TimeToUpgrade())
		{
			tmr += Time.deltaTime;
			// Progress is elapsed time over total time, so 2 s of 4 gives 0.5; on the final frame
			// it may go slightly above 1.
			UpdateProgress(tmr/TimeToUpgrade());
			yield return null;
		}
		StartCoroutine(WorkerFinished(worker));
	}

	public override IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine(base.WorkerFinished(worker));
		WaitingFor = null;
		worker.CurrentState = Worker.UnitState.GoBackWithoutItem;
		worker.Run(BuildingsController.instance.GetMainBuilding());
		BuildingsController.instance.UpdateSelect();
		// Level is raised before AnimFade starts, because AnimFade reads Level - 1 as the object
		// to fade out.
		Level = Level + 1;
		StartCoroutine(AnimFade());
		worker.WaitASec();
		yield break;
	}

	public override IEnumerator AnimFade()
	{
		// After the raise from 0, previousLevel is 0 (Broken) and currentLevel is 1 (Worked).
		int previousLevel = Level -1;
		int currentLevel = Level;
		
		ObjectLevels[previousLevel].active = true;
		
		var Broken = ObjectLevels[previousLevel].GetComponentsInChildren(typeof(tk2dSprite),true);
		var Worked = ObjectLevels[currentLevel].GetComponentsInChildren(typeof(tk2dSprite),true);
		var Broken_ = ObjectLevels[previousLevel].GetComponentsInChildren(typeof(SpriteRenderer),true);
		var Worked_ = ObjectLevels[currentLevel].GetComponentsInChildren(typeof(SpriteRenderer),true);
		
		float tmr = 0;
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
		
		ObjectLevels[previousLevel].active = false;
	}

	public override int TimeToUpgrade()
	{
		return _timeToUpgrade;
	}

	public override int[] NeedToUpgrade()
	{
		return new int[]{5,3,0,0};
	}
}
