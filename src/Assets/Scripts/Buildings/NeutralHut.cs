/*
 * Repairs a neutral hut from its Broken object (level 0) to its Worked object (level 1). A worker
 * that arrives is set to hammering, and progress is reported each frame for TimeToUpgrade seconds.
 * WorkerFinished then raises Level, cross-fades Broken into Worked and makes the worker wait. The
 * five-second upgrade time is set in Start, so Start has to run before a worker arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class NeutralHut : Building, INeutral{
	
	
	private int _timeToUpgrade;
	
	public override void Start ()
	{
		base.Start ();
		// Until Start runs this field is 0, so the progress loop in ReturnAfterWork would end at
		// once.
		_timeToUpgrade = 5;
	}
	
	public override void
	Initialize()
	{
		AccessLevels = new int[2] { 0, 1 };
		Transform broken = this.transform.FindChild("Broken");
		Transform worked = this.transform.FindChild("Worked");
		ObjectLevels = new Transform[2] { broken, worked };
		Level = 0;
	}
	
	public override void
	WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkHummer;
		StartCoroutine(ReturnAfterWork(worker));
	}
	
	public override 
	System.Collections.IEnumerator 
	ReturnAfterWork(Worker worker)
	{
		float tmr = 0;
		// TimeToUpgrade is read again on every frame; with 5 seconds, progress reaches 0.5 after
		// 2.5 seconds.
		while(tmr<TimeToUpgrade())
		{
			tmr += Time.deltaTime;
			UpdateProgress(tmr/TimeToUpgrade());
			yield return null;
		}
		
		StartCoroutine(WorkerFinished(worker));
	}
	
	public override void
	UpdateLevelState ()
	{
		base.UpdateLevelState ();
	}
	
	
	public override 
	System.Collections.IEnumerator 
	WorkerFinished(Worker worker)
	{
		// This method contains no yield, so its statements run as soon as it is called.
		// StartCoroutine in ReturnAfterWork then receives only the empty enumerator returned at
		// the end.
		StartCoroutine(base.WorkerFinished(worker));
		// Raising Level from 0 to 1 makes AnimFade fade Broken out and Worked in.
		Level+=1;
		StartCoroutine(AnimFade());
		worker.WaitASec();
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	
	
	
	
	public override System.Collections.IEnumerator
	AnimFade ()
	{
		int lvl = Level-1;
		int nexLvl = Level;
		// The outgoing object is switched on so its sprites stay visible while their alpha drops.
		ObjectLevels[lvl].active = true;
		Component[] broken = ObjectLevels[lvl].GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] worked = ObjectLevels[nexLvl].GetComponentsInChildren(typeof(tk2dSprite), true);
		
		Component[] broken_ = ObjectLevels[lvl].GetComponentsInChildren(typeof(SpriteRenderer), true);
		Component[] worked_ = ObjectLevels[nexLvl].GetComponentsInChildren(typeof(SpriteRenderer), true);
		
		tk2dSprite spr = null;
		SpriteRenderer spr_ = null;
		float tmr = 0;
		// About one second of fading: old alpha is 1 - tmr and new alpha is tmr, so at 0.5 both
		// are half visible.
		while(tmr<1)
		{
			tmr+=Time.deltaTime;
			foreach(tk2dSprite t in broken)
			{
				spr = t;
				Color c = spr.color;
				c.a = (1-tmr);
				spr.color = c;
			}
			foreach(tk2dSprite t in worked)
			{
				spr = t;
				Color c = spr.color;
				c.a = tmr;
				spr.color = c;
			}
			
			foreach(SpriteRenderer t in broken_)
			{
				spr_ = t;
				Color c = spr_.color;
				c.a = (1-tmr);
				spr_.color = c;
			}
			foreach(SpriteRenderer t in worked_)
			{
				spr_ = t;
				Color c = spr_.color;
				c.a = tmr;
				spr_.color = c;
			}
			
			yield return null;
		}
		// After the fade the outgoing object is switched off.
		ObjectLevels[lvl].active = false;
		yield break;
	}




	public override int 
		TimeToUpgrade ()
	{
		return _timeToUpgrade;
	}
	
	public override int[] 
		NeedToUpgrade ()
	{
		// The same four-entry cost is returned whatever the current Level.
		return new int[4] { 10, 15, 10, 0 };
	}
}
