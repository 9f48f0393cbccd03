/*
 * Runs a neutral lens that is repaired once. A worker hammers for four seconds, then Level goes
 * from 0 to 1 and the Broken child cross-fades into the Worked child over one second. ObjectLevels
 * is indexed by Level, which lets AnimFade pick the old and new visuals. Each UpdateLevelState
 * call asks the level's golden door to recheck all lenses, so the door opens after the last lens
 * is fixed.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class NeutralGoldenLens : Building, INeutral {
	public override void Start () {
		base.Start();
		_timeToUpgrade = 4;
	}
	
	public override void Initialize () {
		AccessLevels = new int[2] {
			0,
			1
		};
		var broken = transform.FindChild("Broken");
		var worked = transform.FindChild("Worked");
		// The order matters: index 0 (Broken) matches Level 0 and index 1 (Worked) matches Level
		// 1.
		ObjectLevels = 
			new Transform[2] {
				broken,
				worked
		};
		Level = 0;
	}
	
	public override void WorkerReached (Worker worker) {
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkHummer;
		StartCoroutine(ReturnAfterWork(worker));
	}
	
	public override IEnumerator ReturnAfterWork(Worker worker){
		float tmr = 0;
		while(tmr < TimeToUpgrade()){
			tmr += Time.deltaTime;
			UpdateProgress(tmr/TimeToUpgrade());
			yield return null;
		}
		StartCoroutine(WorkerFinished(worker));
	}
	
	public override IEnumerator WorkerFinished(Worker worker){
		// The method has no yield, so everything here runs immediately at the call.
		StartCoroutine(base.WorkerFinished (worker));
		
		worker.CurrentState = Worker.UnitState.GoBackWithoutItem;
		worker.Run(BuildingsController.instance.GetMainBuilding());
		Level = Level + 1;
		
		// This must follow the increment, because AnimFade fades from ObjectLevels[Level-1] to
		// ObjectLevels[Level]; run earlier, it would index -1.
		StartCoroutine(AnimFade());
		worker.WaitASec();
		return UnityRuntimeServices.EmptyEnumerator;
	}
	
	public override void UpdateLevelState(){
		base.UpdateLevelState();
		// Only the first door found is checked, and nothing happens if there is none.
		var door = LevelController.instance.GetComponentInChildren(typeof(NeutralGoldenDoor)) as NeutralGoldenDoor;
		if(door)
			StartCoroutine(door.CheckGoldenLens());
	}
	
	public override IEnumerator AnimFade(){
		var l0 = Level - 1;
		var l1 = Level;
		
		// The old object is made active so its sprites can be faded out.
		ObjectLevels[l0].active = true;
		// Passing true collects sprites under inactive children as well.
		var broken = ObjectLevels[l0].GetComponentsInChildren(typeof(tk2dSprite),true);
		var worked = ObjectLevels[l1].GetComponentsInChildren(typeof(tk2dSprite),true);
		var broken_ = ObjectLevels[l0].GetComponentsInChildren(typeof(SpriteRenderer),true);
		var worked_ = ObjectLevels[l1].GetComponentsInChildren(typeof(SpriteRenderer),true);
		
		tk2dSprite spr = null;
		SpriteRenderer spr_ = null;
		
		float tmr = 0;
		// Alpha follows elapsed time: at 0.3 s the broken sprites sit at 0.7 and the worked
		// sprites at 0.3.
		while(tmr < 1){
			tmr+= Time.deltaTime;
			foreach(tk2dSprite spr2 in broken){
				spr = spr2;
				var c = spr.color;
				c.a = 1 - tmr;
				spr.color = c;
			}
			foreach(tk2dSprite spr2 in worked){
				spr = spr2;
				var c = spr.color;
				c.a = tmr;
				spr.color = c;
			}
			foreach(SpriteRenderer spr2 in broken_){
				spr_ = spr2;
				var c = spr_.color;
				c.a = 1 - tmr;
				spr_.color = c;
			}
			foreach(SpriteRenderer spr2 in worked_){
				spr_ = spr2;
				var c = spr_.color;
				c.a = tmr;
				spr_.color = c;
			}
			yield return null;
		}
		
		// Once the fade ends, the old level object is hidden.
		ObjectLevels[l0].active = false;
	}
	
	public override int TimeToUpgrade(){
		return _timeToUpgrade;
	}
	
	public override int[] NeedToUpgrade(){
		if(Level == 0){
			return new int[4] {
				0, 
				0, 
				10,
				12
			};
		}
		// Any level other than 0 costs nothing.
		return new int[4] {
			0, 
			0, 
			0, 
			0		
		};
	}
	private int _timeToUpgrade;
}
