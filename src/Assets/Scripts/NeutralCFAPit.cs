/*
 * A neutral pit building that workers dig with a pickaxe, one timed session per level, through
 * five levels (0–4). Each finished session raises Level, cross-fades the child object for the old
 * level into the one for the new level, and sends the worker back to the main building without an
 * item. Reaching level 4 adds "dust" to the Inventory.
 */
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
		// Children Level0 to Level4 are stored so that their index matches Level, which AnimFade
		// relies on.
		ObjectLevels = new []{level0,level1,level2,level3,level4};

		
		Level = 0;
		LevelMax = MaxAccessLevels;
	}
	
	/// <summary>
	/// Works the same way as the other neutral buildings' fade. Level must already be incremented
	/// and be at least 1, because the previous object is ObjectLevels[Level-1].
	/// </summary>
	public override  IEnumerator AnimFade (){
		var prev = Level-1;	
		var curr = Level;
		ObjectLevels[prev].active = true; 
		var broken = ObjectLevels[prev].GetComponentsInChildren(typeof(tk2dSprite),true);
		var worked = ObjectLevels[curr].GetComponentsInChildren(typeof(tk2dSprite),true);
		var broken_ = ObjectLevels[prev].GetComponentsInChildren(typeof(SpriteRenderer),true);
		var worked_ = ObjectLevels[curr].GetComponentsInChildren(typeof(SpriteRenderer),true);
		tk2dSprite spr = null;
		SpriteRenderer spr_ = null;
		var tmr = 0f;
		while(tmr < 1){
			tmr += Time.deltaTime;	
			foreach (tk2dSprite spr2 in broken){
				spr = spr2;
				var alpha = 1-tmr;
				var color = spr.color;
				color.a =  alpha;
				spr.color = color;			
			}
			foreach (tk2dSprite spr3 in worked){
				spr = spr3;
				var alpha = tmr;
				var color = spr.color;
				color.a =  alpha;
				spr.color = color;			
			}
			foreach (SpriteRenderer spr2 in broken_){
				spr_ = spr2;
				var alpha = 1-tmr;
				var color = spr_.color;
				color.a =  alpha;
				spr_.color = color;			
			}
			foreach (SpriteRenderer spr3 in worked_){
				spr_ = spr3;
				var alpha = tmr;
				var color = spr_.color;
				color.a =  alpha;
				spr_.color = color;			
			}
			yield return null;
		}
		ObjectLevels[prev].active = false;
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
		// With the 4 s session, progress reaches 0.25 after 1 s and 1 once the timer passes 4.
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
		// Unlike the pot, the worker here is sent straight to the main building with no item once
		// the session ends.
		worker.CurrentState = Worker.UnitState.GoBackWithoutItem;
		worker.Run(BuildingsController.instance.GetMainBuilding());
		// Checked after the increment, so this fires on the session that finishes level 3.
		if (Level == 4) Inventory.instance.Add("dust");
		
		yield break;
	}
	
	public override int TimeToUpgrade (){
		return _timeToUpgrade;
	}
	
	/// <summary>
	/// Four-entry cost arrays: level 0 asks for 20 in both the second and third entries, and levels
	/// 1–3 ask for 20 in the second entry. Any other level returns an all-zero array rather than
	/// null.
	/// </summary>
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
