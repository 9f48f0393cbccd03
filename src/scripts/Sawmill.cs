/*
 * Runs a resource building that starts broken at Level 0 and can be raised to Level 3. A worker
 * who arrives runs a timed job, and each finished job adds one level and cross-fades from the old
 * level's object to the new one. At Level 1 and above, UpdateState counts up to the level's
 * generate time and then sends out that level's output, doubled while the incgenerate bonus is
 * active. Start must run before Update, because it caches boostFX.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang;

[Serializable]
public class Sawmill : Building, IResourceGenerator {
	private float timer;
	
	private int _timeToUpgrade;
	
	private ParticleSystem boostFX;
	
	public override void Start (){
		base.Start ();
		_timeToUpgrade = 3;
		boostFX = (ParticleSystem)transform.FindChild("improve_buldings_bonus_effect").GetComponent(typeof(ParticleSystem));
	}
	
	public override void  Initialize (){
		AccessLevels = new int[]{0, 1, 2, 3};
		Transform broken = transform.FindChild("Broken");
		Transform worked1 = transform.FindChild("Worked1");
		Transform worked2 = transform.FindChild("Worked2");
		Transform worked3 = transform.FindChild("Worked3");
		// These four objects match Levels 0 to 3 by index, and AnimFade reads them that way.
		ObjectLevels = new Transform[]{broken, worked1, worked2, worked3};
		Level = 0;
		LevelMax = 3;
	}
	
	public override void  UpdateState (){
		if (Level == 0)
			return;
		if (!(timer >= TotalTime()))
			timer += Time.deltaTime;
		else
		{
			timer = 0;
			int multy = 1;
			if (BonusController.instance.IsActiveBonus (BonusController.BonusType.incgenerate))
				multy = 2;
			// At Level 2 with the bonus active, ResourceForGet's amount for that level is sent
			// doubled.
			UIAnim.instance.ResourceFly(true, Economics.tree(), ResourceForGet()*multy, this);
			BuildingsController.instance.UpdateSelect();
		}
	}

	public override void  WorkerReached (Worker worker){
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkWood;
		StartCoroutine_Auto(ReturnAfterWork (worker));
	}
	
	public override IEnumerator AnimFade (){
		// Called after Level++ in WorkerFinished, so Level is at least 1 and lastIndex is the
		// level just left.
		var lastIndex = Level - 1;
		var currentIndex = Level;
		// The old level's object is turned on so that it can fade out; at tmr 0.25 the old sprites
		// have alpha 0.75 and the new ones 0.25.
		ObjectLevels[lastIndex].active = true;
		Component[] broken = ObjectLevels[lastIndex].GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] worked = ObjectLevels[currentIndex].GetComponentsInChildren(typeof(tk2dSprite), true);
		
		Component[] broken_ = ObjectLevels[lastIndex].GetComponentsInChildren(typeof(SpriteRenderer), true);
		Component[] worked_ = ObjectLevels[currentIndex].GetComponentsInChildren(typeof(SpriteRenderer), true);
		
		var spr = default(tk2dSprite);
		var spr_ = default(SpriteRenderer);
		var tmr = 0f;
		while (tmr < 1)
		{
			tmr += Time.deltaTime;
			foreach (Component i in broken)
			{
				Color color;
				spr = (tk2dSprite)i;
				color = spr.color;
				color.a = 1-tmr;
				spr.color = color;
			}
			foreach (Component i in worked)
			{
				Color color;
				spr = (tk2dSprite)i;
				color = spr.color;
				color.a = tmr;
				spr.color = color;
			}
			foreach (Component i in broken_)
			{
				Color color;
				spr_ = (SpriteRenderer)i;
				color = spr_.color;
				color.a = 1-tmr;
				spr_.color = color;
			}
			foreach (Component i in worked_)
			{
				Color color;
				spr_ = (SpriteRenderer)i;
				color = spr_.color;
				color.a = tmr;
				spr_.color = color;
			}
			yield return null;
		}
		// Once the fade has run for about a second, the old level's object is turned off and only
		// the new level's object is left.
		ObjectLevels[lastIndex].active = false;
	}
	
	public override IEnumerator ReturnAfterWork (Worker worker){
		var tmr = 0f;
		// Reports progress as a fraction of the job time; 1.5 s into a 3 s job this is 0.5.
		while (tmr < TimeToUpgrade())
		{
			tmr += Time.deltaTime;
			UpdateBuildProgress(tmr/TimeToUpgrade());
			yield return null;
		}
		StartCoroutine_Auto(WorkerFinished(worker));
		yield break;
	}
	
	public override IEnumerator WorkerFinished (Worker worker){
		StartCoroutine_Auto(base.WorkerFinished (worker));
		WaitingFor = null;
		WaitASec(worker);
		Level++;
		StartCoroutine_Auto(AnimFade());
		BuildingsController.instance.UpdateSelect();
		// The first level counts as a repair and the later levels as upgrades, so each calls a
		// different achievement check.
		if (Level == 1)
			Achievements.instance.CheckRepairman();
		else
			Achievements.instance.CheckModernizer();
		yield break;
	}
	
	public void Update (){
		// Keeps the boost effect in step with the incgenerate bonus, starting and stopping it only
		// when the two differ.
		if (!boostFX.isPlaying&& BonusController.instance.IsActiveBonus(BonusController.BonusType.incgenerate))
			boostFX.Play();
		else if (boostFX.isPlaying&& !BonusController.instance.IsActiveBonus(BonusController.BonusType.incgenerate))
			boostFX.Stop();
	}
	
	public override int ResourceForGet (){
		if (Level == 0)
			return 0;
		// The table is indexed first by level and then by resource type, so Level 0 returns early.
		return Economics.sawmill_generate[Level][Resource()];
	}
	
	public override int TimeToUpgrade (){
		return _timeToUpgrade;
	}
	
	public override bool ResourceAvailable (){
		return !(timer < Economics.generate_time[Level]);
	}
	
	/// <summary>
	/// Hides the base ResourceGet. It returns this level's amount and restarts the generation
	/// timer.
	/// </summary>
	public new int ResourceGet (){
		int result;
		if (Level == 0)
			result = 0;
		else
		{
			timer = 0;
			result = Economics.sawmill_generate[Level][Resource()];
		}
		return result;
	}
	
	public override float ResourceTime (){
		return timer;
	}
	
	public override int Resource (){
		return Economics.tree();
	}
	
	public override float TotalTime (){
		return Economics.generate_time[Level];
	}
}
