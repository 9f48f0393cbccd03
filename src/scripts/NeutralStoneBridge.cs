/*
 * Runs a neutral stone bridge that workers repair in timed rounds. WorkerReached starts
 * ReturnAfterWork, which reports progress over TimeToUpgrade seconds and then calls
 * WorkerFinished. WorkerFinished raises Level and starts AnimFade, a cross-fade of about one
 * second from the previous level's visuals to the current one's. Initialize maps levels to the
 * "Broken" and "Worked" children, and UpdateLevelState toggles the animated piece picked by
 * bridgeIndex.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


[System.Serializable]
public class NeutralStoneBridge : Building, INeutral {

private int _timeToUpgrade;
int bridgeIndex;
	// Use this for initialization
	public override void Start () {
		base.Start();
		_timeToUpgrade = 4;	
		// Counts every NeutralStoneBridge component under the parent and subtracts one; with three
		// bridges under one parent this gives 2, which is used as a child index of the level-1
		// object.
		bridgeIndex = (transform.parent.GetComponentsInChildren(typeof(NeutralStoneBridge))).Length - 1;
	}
	
	public override void Initialize () {
		
		AccessLevels = new int[]{0,1,2};	
		Transform broken = transform.FindChild("Broken"); 
		Transform worked = transform.FindChild("Worked"); 		
		// Levels 0 and 1 share the "Broken" child, and only level 2 shows "Worked".
		ObjectLevels = new Transform[]{broken, broken, worked};
		Level = 0;	
		LevelMax = MaxAccessLevels;
		
	}

		public override void WorkerReached(Worker worker){
		base.WorkerReached(worker);	
		worker.CurrentState = Worker.UnitState.WorkHummer;
		StartCoroutine(ReturnAfterWork(worker));
	}
	
	public override void UpdateLevelState(){
		base.UpdateLevelState();		
		((Animator)ObjectLevels[1].GetChild(bridgeIndex).GetComponent(typeof(Animator))).enabled = false;
                        		
        	// The animator on the chosen child of the level-1 object is switched off first, so it
        	// runs and is shown only while Level is 1.
        	if (Level == 1)
        	{
		((Animator)ObjectLevels[1].GetChild(bridgeIndex).GetComponent(typeof(Animator))).enabled = true;
		ObjectLevels[1].GetChild(bridgeIndex).active = true;
		}
	}
	
		public override IEnumerator AnimFade(){
		int previousLevel = Level-1;
		int currentLevel = Level;		
		ObjectLevels[previousLevel].active = true;		
		
        // Passing true also collects sprites on inactive children, so hidden parts fade as well.
        Component[] broken = ObjectLevels[previousLevel].GetComponentsInChildren (typeof(tk2dSprite), true);
        Component[] worked = ObjectLevels[currentLevel].GetComponentsInChildren (typeof(tk2dSprite), true);
        
        Component[] broken_ = ObjectLevels[previousLevel].GetComponentsInChildren (typeof(SpriteRenderer), true);
        Component[] worked_ = ObjectLevels[currentLevel].GetComponentsInChildren (typeof(SpriteRenderer), true);        
        
        tk2dSprite spr = null;	
        SpriteRenderer spr_ = null;	
        float tmr = 0;
        // Alpha follows elapsed time directly: after 0.25 s the outgoing sprites are at 0.75 and
        // the incoming ones are at 0.25.
        while (tmr<1){
        	tmr+=Time.deltaTime;
			foreach (Component c in broken){
				spr = (tk2dSprite)c;
				Color col = spr.color;
				col.a = 1-tmr;
				spr.color = col;
			}		
			foreach (Component c in worked){
				spr = (tk2dSprite)c;
				Color col = spr.color;
				col.a = tmr;
				spr.color = col;
			}

			foreach (Component c in broken_){
				spr_ = (SpriteRenderer)c;
				Color col = spr_.color;
				col.a = 1-tmr;
				spr_.color = col;
			}		
			foreach (Component c in worked_){
				spr_ = (SpriteRenderer)c;
				Color col = spr_.color;
				col.a = tmr;
				spr_.color = col;
			}        	
        	yield return null;
        }        		
		ObjectLevels[previousLevel].active = false;	 
 
	}	
 
	
	public override IEnumerator ReturnAfterWork(Worker worker){
		float tmr = 0;
		while (tmr<TimeToUpgrade()){
			tmr+=Time.deltaTime;
			// Progress is the elapsed fraction, so 2 seconds into the 4-second upgrade reports
			// 0.5.
			UpdateProgress (tmr/TimeToUpgrade());
			yield return null;
		}		
		
		StartCoroutine(WorkerFinished(worker));
	}	
	
	public override IEnumerator WorkerFinished(Worker worker){
		StartCoroutine(base.WorkerFinished(worker));
		WaitingFor = null;
		Level++;
		StartCoroutine(AnimFade());		
		worker.WaitASec();
		// The method is not an iterator, so its body runs at once when called, and the empty
		// enumerator lets the caller's StartCoroutine end immediately.
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	
	
	public override int TimeToUpgrade(){
		return _timeToUpgrade;
	}

		public override int[] NeedToUpgrade(){
		// Only level 0 has a cost, and every other level returns four zeros.
		if (Level == 0)
			return new int[]{12,8,0,0};
			
		
		return new int[4];
	}
}
