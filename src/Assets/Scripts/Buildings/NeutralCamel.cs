/*
 * A neutral building with two access levels that a worker upgrades in place. When a worker
 * arrives, it is put into its hammering state and a coroutine counts elapsed time up to
 * TimeToUpgrade while reporting the fraction done. When that time is reached, WorkerFinished
 * raises Level, plays the camel model's fill animation and makes the worker wait briefly. The
 * upgrade time is set in Start, so Start must run before the first worker arrives.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralCamel : Building, INeutral {

	/// <summary>
	/// Seconds of work needed for the upgrade. It stays at the int default of zero until Start
	/// assigns it.
	/// </summary>
	private int _timeToUpgrade;

	public override void Start () {
		base.Start();
		_timeToUpgrade = 4;
	}

	public override void Initialize () {
		Model3d = true;
		AccessLevels = new int[]{0,1};
		Level = 0;
		LevelMax = MaxAccessLevels;
	}

	public override void WorkerReached(Worker worker) {
		base.WorkerReached (worker);

		worker.CurrentState = Worker.UnitState.WorkHummer;
		StartCoroutine(ReturnAfterWork(worker));
	}

	public override IEnumerator AnimFade () {
		// Cross-fades from the previous level's object to the current one over about one second.
		// Level must be at least 1 so that brokenLevel is a valid index.
		int brokenLevel = Level-1;
		int workedLevel = Level;

		ObjectLevels[brokenLevel].active = true;
		
		Component[] broken = ObjectLevels[brokenLevel].GetComponentsInChildren(typeof(tk2dSprite),true);
		Component[] worked = ObjectLevels[workedLevel].GetComponentsInChildren(typeof(tk2dSprite),true);
		Component[] broken_ = ObjectLevels[brokenLevel].GetComponentsInChildren(typeof(SpriteRenderer),true);
		Component[] worked_ = ObjectLevels[workedLevel].GetComponentsInChildren(typeof(SpriteRenderer),true);
		
		tk2dSprite spr = null;
		SpriteRenderer spr_ = null;
		
		float tmr = 0;
		while (tmr < 1) {
			tmr += Time.deltaTime;
			foreach (Component c in broken) {spr = (tk2dSprite)c; Color col = spr.color; col.a = 1-tmr; spr.color = col;}
			foreach(Component c in worked) {spr = (tk2dSprite)c; Color col = spr.color; col.a = tmr; spr.color = col;}
			foreach(Component c in broken_) {spr_ = (SpriteRenderer)c; Color col = spr_.color; col.a = 1-tmr; spr_.color = col;}
			foreach(Component c in worked_) {spr_ = (SpriteRenderer)c; Color col = spr_.color; col.a = tmr; spr_.color = col;}
			
			yield return null;
		}
		
		ObjectLevels[brokenLevel].active = false;
		yield break;
	}
	
	public override IEnumerator ReturnAfterWork(Worker worker) {
			
		float tmr = 0;
		while (tmr < TimeToUpgrade()) {
			tmr += Time.deltaTime;
			// Progress runs from 0 toward 1. With the 4 second default, 2 seconds in reports 0.5.
			UpdateProgress(tmr/TimeToUpgrade());
			yield return null;
		}
		
		StartCoroutine(WorkerFinished(worker));
		yield break;
	}
	
	public override IEnumerator WorkerFinished (Worker worker) {	
		
		StartCoroutine(base.WorkerFinished(worker));
		
		
		Level+=1;		
		transform.FindChild("ModelHolder/Camel").GetComponent<Animator>().Play("fill");
		worker.WaitASec();
		
		// This enumerator is empty, so when run as a coroutine it ends at once. The work above
		// happens synchronously when the method is called.
		return new object[0].GetEnumerator();
	}
	
	public override int TimeToUpgrade(){
		return _timeToUpgrade;
	}

	public override int[] NeedToUpgrade(){
		// Before the upgrade the cost is 20 in the fourth slot. At level 1 every slot is zero.
		if(Level != 1){
			return new int[]{0,0,0,20};
		} else {
			return new int[4];
		}
	}	

	
}
