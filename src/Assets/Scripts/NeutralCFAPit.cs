using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NeutralCFAPit : Building, INeutral
{
	private int _timeToUpgrade;
	public override void Start () {
		base.Start ();
		_timeToUpgrade = 4;
	}
	
	public override void Initialize (){
		AccessLevels = new int[] {0,1,2,3,4};
		var level0 = transform.FindChild("Level0");
		var level1 = transform.FindChild("Level1");
		var level2 = transform.FindChild("Level2");
		var level3 = transform.FindChild("Level3");
		var level4 = transform.FindChild("Level4");
		ObjectLevels = new []{level0,level1,level2,level3,level4};

		
		Level = 0;
		LevelMax = MaxAccessLevels;
	}
	
	public override  IEnumerator AnimFade (){
		var level0 = Level-1;	
		var level1 = Level;
		ObjectLevels[level0].active = true; 
		var broken = ObjectLevels[level0].GetComponentsInChildren(typeof(tk2dSprite),true);
		var worked = ObjectLevels[level1].GetComponentsInChildren(typeof(tk2dSprite),true);
		var broken_ = ObjectLevels[level0].GetComponentsInChildren(typeof(SpriteRenderer),true);
		var worked_ = ObjectLevels[level1].GetComponentsInChildren(typeof(SpriteRenderer),true);
		tk2dSprite spr = null;
		SpriteRenderer spr_ = null;
		var tmr = 0f;
		while(tmr < 1){
			tmr += Time.deltaTime;	
			foreach (tk2dSprite spr2 in broken){
				spr = spr2;
				var a = 1-tmr;
				var b = spr.color;
				b.a =  a;
				spr.color = b;			
			}
			foreach (tk2dSprite spr3 in worked){
				spr = spr3;
				var c = tmr;
				var e = spr.color;
				e.a =  c;
				spr.color = e;			
			}
			foreach (SpriteRenderer spr2 in broken_){
				spr_ = spr2;
				var f = 1-tmr;
				var g = spr_.color;
				g.a =  f;
				spr_.color = g;			
			}
			foreach (SpriteRenderer spr3 in worked_){
				spr_ = spr3;
				var h = tmr;
				var i = spr_.color;
				i.a =  h;
				spr_.color = i;			
			}
			yield return null;
		}
		ObjectLevels[level0].active = false;
		yield break;
	}
	public override void WorkerReached (Worker worker){
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkPickAxe;
		StartCoroutine(ReturnAfterWork(worker));
	}
	public override IEnumerator ReturnAfterWork (Worker worker)
	{
		var tmr = 0f;
		while(tmr < TimeToUpgrade()){
			tmr += Time.deltaTime;
			UpdateProgress(tmr/ TimeToUpgrade());
			yield return null;
		}
		StartCoroutine(WorkerFinished(worker));
	}
	
	public override  IEnumerator WorkerFinished (Worker worker)
	{
		
		StartCoroutine(base.WorkerFinished(worker));
		WaitingFor = null;
		Level++;
		StartCoroutine(AnimFade());
		worker.CurrentState = Worker.UnitState.GoBackWithoutItem;
		worker.Run(BuildingsController.instance.GetMainBuilding());
		if (Level == 4) Inventory.instance.Add("dust");
		
		yield break;
	}
	
	public override int TimeToUpgrade (){
		return _timeToUpgrade;
	}
	
	public override int[] NeedToUpgrade (){
		switch (Level){
			case 0: return  new int[] {0,20,20,0};
			case 1: return  new int[] {0,20,0,0};
			case 2: return  new int[] {0,20,0,0};
			case 3: return  new int[] {0,20,0,0};
			case 4: return  new int[] {0,0,0,0};	
		}
		return new int[] {0,0,0,0};
	}
}
