/*
 * A neutral building that a worker repairs. When the worker arrives it switches to the hammer
 * state, and a coroutine counts up to TimeToUpgrade seconds while reporting progress.
 * WorkerFinished then raises Level and starts AnimFade, which crossfades the Broken child out and
 * the Worked child in. PromenadeType picks which numbered variant is visible under both Worked and
 * Broken. Initialize must fill ObjectLevels before AnimFade runs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BlockerCollapsedPromenade2 : Building, INeutral
{
	private int _timeToUpgrade;
	private int _promenadetype;
	
	public int PromenadeType{
		get{
			return _promenadetype;
		}
		set{
			_promenadetype = value;
			// Value v shows child v+1 under both parents and hides the other eight pairs. For
			// example, 2 shows Worked/3 and Broken/3, and a value outside 0 to 8 hides all of
			// them.
			transform.FindChild("Worked/1").active = _promenadetype == 0;
			transform.FindChild("Broken/1").active = _promenadetype == 0;
		
			transform.FindChild("Worked/2").active = _promenadetype == 1;
			transform.FindChild("Broken/2").active = _promenadetype == 1;
		
			transform.FindChild("Worked/3").active = _promenadetype == 2;
			transform.FindChild("Broken/3").active = _promenadetype == 2;
		
			transform.FindChild("Worked/4").active = _promenadetype == 3;
			transform.FindChild("Broken/4").active = _promenadetype == 3;
		
			transform.FindChild("Worked/5").active = _promenadetype == 4;
			transform.FindChild("Broken/5").active = _promenadetype == 4;
		
			transform.FindChild("Worked/6").active = _promenadetype == 5;
			transform.FindChild("Broken/6").active = _promenadetype == 5;
		
			transform.FindChild("Worked/7").active = _promenadetype == 6;
			transform.FindChild("Broken/7").active = _promenadetype == 6;
		
			transform.FindChild("Worked/8").active = _promenadetype == 7;
			transform.FindChild("Broken/8").active = _promenadetype == 7;
		
			transform.FindChild("Worked/9").active = _promenadetype == 8;
			transform.FindChild("Broken/9").active = _promenadetype == 8;
		}
	}
	
	public override void Start ()
	{
		base.Start ();
		// The work timer reads this through TimeToUpgrade, which returns 0 until Start has run.
		_timeToUpgrade = 4;
	}
	
	public override void Initialize ()
	{
		AccessLevels = (new int[] { 0, 1 });
		Transform broken = transform.FindChild("Broken");
		Transform worked = transform.FindChild("Worked");
		// The ObjectLevels index matches Level: index 0 is the broken look and index 1 the
		// repaired look, as AnimFade expects.
		ObjectLevels = (new Transform[] { broken, worked});
		Level = 0;
		LevelMax = MaxAccessLevels;
	}
	
	public override void WorkerReached (Worker worker)
	{
		base.WorkerReached (worker);
		
		worker.CurrentState = Worker.UnitState.WorkHummer;
		StartCoroutine (ReturnAfterWork(worker));
	}
	
	public override IEnumerator AnimFade()
	{
		// AnimFade runs after Level++, so lvl is the old level and lvl2 the new one. With Level 1
		// it fades ObjectLevels[0] out and ObjectLevels[1] in, so Level must be at least 1 here.
		int lvl = Level - 1;
		int lvl2 = Level;
		// The old look is made active again so its fade-out can be seen, and true makes the
		// searches include inactive children.
		ObjectLevels[lvl].active = true;
		var broken = ObjectLevels[lvl].GetComponentsInChildren(typeof(tk2dSprite), true);
		var worked = ObjectLevels[lvl2].GetComponentsInChildren(typeof(tk2dSprite), true);
         
		var broken_ = ObjectLevels[lvl].GetComponentsInChildren(typeof(SpriteRenderer), true);
		var worked_ = ObjectLevels[lvl2].GetComponentsInChildren(typeof(SpriteRenderer), true);
         
		
		
		tk2dSprite spr = null;
		SpriteRenderer spr_ = null;
		var tmr = 0f;
		// The two alphas move in opposite directions over about one second. After 0.25 s the
		// broken sprites have alpha 0.75 and the worked sprites 0.25.
		while (tmr<1f)
		{
			tmr+=Time.deltaTime;
			foreach(Component c in broken)
			{
				spr = (tk2dSprite)c;
				Color color = spr.color;
				color.a = 1f-tmr;
				spr.color = color;
			}
			foreach(Component c in worked)
			{
				spr = (tk2dSprite)c;
				Color color = spr.color;
				color.a = tmr;
				spr.color = color;
			}
			
			foreach(Component c in broken_)
			{
				spr_ = (SpriteRenderer)c;
				Color color = spr_.color;
				color.a = 1f-tmr;
				spr_.color = color;
			}
			foreach(Component c in worked_)
			{
				spr_ = (SpriteRenderer)c;
				Color color = spr_.color;
				color.a = tmr;
				spr_.color = color;
			}
			yield return null;
		}
		// Once the fade ends, only the new level's look stays active.
		ObjectLevels[lvl].active = false;
	}
	
	public override IEnumerator ReturnAfterWork(Worker worker)
	{
		float tmr = 0f;
		while (tmr<this.TimeToUpgrade())
		{
			tmr+=Time.deltaTime;
			// tmr is a float, so this is real division: 2 s into a 4 s job reports 0.5.
			UpdateProgress(tmr/TimeToUpgrade());
			yield return null;
		}
		StartCoroutine(WorkerFinished(worker));
	}
	
	public override int TimeToUpgrade ()
	{
		return _timeToUpgrade;
	}
	
	public override IEnumerator WorkerFinished (Worker worker)
	{
		StartCoroutine(base.WorkerFinished (worker));
		
		WaitingFor = null;
		// The level rises before the fade starts, because AnimFade derives both indices from the
		// new value.
		Level++;
		StartCoroutine(AnimFade());
		worker.WaitASec();
		yield break;
	}
	
	public override int[] NeedToUpgrade()
	{
		// A repair costs 20 of the first resource and nothing of the other three.
		return new int[] 
		{
			20, 0,0,0
		};
	}
	
	
}
