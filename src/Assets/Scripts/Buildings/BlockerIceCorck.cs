using UnityEngine;
using System.Collections;

public class BlockerIceCorck :  Building, INeutral
{
	private int _timeToUpgrade;
	
	public override void Start()
	{
		base.Start();
		_timeToUpgrade = 4;
	}

	public override void Initialize()
	{
		AccessLevels = new int[]{0,1};
		Transform obj1 = transform.FindChild("Broken");
		Transform obj2 = transform.FindChild("Worked");
		ObjectLevels = new Transform[]{obj1, obj2};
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
		Level = Level + 1;
		StartCoroutine(AnimFade());
		worker.WaitASec();
		yield break;
	}

	public override IEnumerator AnimFade()
	{
		int ind1 = Level -1;
		int ind2 = Level;
		
		ObjectLevels[ind1].active = true;
		
		var Broken = ObjectLevels[ind1].GetComponentsInChildren(typeof(tk2dSprite),true);
		var Worked = ObjectLevels[ind2].GetComponentsInChildren(typeof(tk2dSprite),true);
		var Broken_ = ObjectLevels[ind1].GetComponentsInChildren(typeof(SpriteRenderer),true);
		var Worked_ = ObjectLevels[ind2].GetComponentsInChildren(typeof(SpriteRenderer),true);
		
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
		
		ObjectLevels[ind1].active = false;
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
