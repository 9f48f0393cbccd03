/*
 * Runs a building that produces food on a timer once it has been raised above level 0, and whose
 * level a worker raises. WorkerReached sets the worker hammering and starts ReturnAfterWork, which
 * reports build progress for TimeToUpgrade seconds and then runs WorkerFinished. WorkerFinished
 * raises Level, cross-fades the level visuals, checks achievements and tutorial steps, and plays
 * upgrade effects. UpdateState fills `timer` up to TotalTime and then sends food through UIAnim.
 * ResourceAvailable, ResourceGet and ResourceTime read or reset that same timer. Start must run
 * before Update, because Update uses boostFX.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class Canteen : Building, IResourceGenerator
{
   /// <summary>
   /// Seconds built up toward the next food payout. UpdateState and ResourceGet set it back to 0.
   /// </summary>
   private  float timer;
   private  int _timeToUpgrade;
   private  ParticleSystem boostFX;
       public override void  Start (){
	base.Start();
	// The upgrade takes a fixed 4 seconds, whatever the current level.
	_timeToUpgrade=4;
	boostFX=(ParticleSystem)this.transform.FindChild("improve_buldings_bonus_effect").GetComponent(typeof(ParticleSystem));
}

       public override void  Initialize (){
	// ObjectLevels is indexed by Level, so Broken is shown at level 0 and Worked1 to Worked3 at
	// levels 1 to 3.
	this.AccessLevels= new int[]{0,1,2,3};
	 Transform  broken=this.transform.FindChild("Broken");
	 Transform  worked1=this.transform.FindChild("Worked1");
	 Transform  worked2=this.transform.FindChild("Worked2");
	 Transform  worked3=this.transform.FindChild("Worked3");
	this.ObjectLevels= new Transform[]{broken,worked1,worked2,worked3};
	this.Level=0;
	this.LevelMax=3;
}

       public override void  UpdateState (){
	if (this.Level==0){
		return ;
	}
	// When the timer resets to 0, the frame's delta is not added, so any time past TotalTime is
	// dropped rather than carried over.
	if (timer >= TotalTime()){
		timer=0;
		 // With the incgenerate bonus active the payout doubles. For example, a table value of 5
		 // sends 10 food.
		 var boost=1;
		if (BonusController.instance.IsActiveBonus(BonusController.BonusType.incgenerate)){
			boost=2;
		}
		UIAnim.instance.ResourceFly(true,Economics.food(),ResourceForGet()*boost,this);
		BuildingsController.instance.UpdateSelect();
		// Moves the level-L03 tutorial on once the first food payout arrives while its step
		// ShowL03_2 is current.
		if (Tutorial.instance.show && Tutorial.instance.current=="ShowL03_2" && LevelController.instance.LevelName=="L03"){
			Tutorial.instance.ShowL03_3();
		}
	}else {
		timer+=Time.deltaTime;
	}
}

       public override void  WorkerReached ( Worker worker ){
	base.WorkerReached(worker);
	worker.CurrentState=Worker.UnitState.WorkHummer;
	StartCoroutine(ReturnAfterWork(worker));
}

       /// <summary>
       /// Fades the previous level's sprites out and the new level's sprites in over about one
       /// second, covering both tk2dSprite and SpriteRenderer. At tmr 0.25 the old sprites have
       /// alpha 0.75 and the new ones 0.25.
       /// </summary>
       public override IEnumerator  AnimFade (){
	var prev=Level-1;
	var curr=Level;
	ObjectLevels[prev].active=true;
	 var broken=ObjectLevels[prev].GetComponentsInChildren(typeof(tk2dSprite),true);
	 var worked=ObjectLevels[curr].GetComponentsInChildren(typeof(tk2dSprite),true);
	 var broken_=ObjectLevels[prev].GetComponentsInChildren(typeof(SpriteRenderer),true);
	 var worked_=ObjectLevels[curr].GetComponentsInChildren(typeof(SpriteRenderer),true);
	float alpha;
	 float tmr=0;
	while (tmr < 1) {
		tmr+=Time.deltaTime;
		foreach ( tk2dSprite spr2 in broken ) {
			alpha=1-tmr;
			 Color fadeColor=spr2.color;
			fadeColor.a=alpha;
			spr2.color=fadeColor;
		}
		foreach ( tk2dSprite spr3 in worked ) {
			alpha=tmr;
			 Color fadeColor=spr3.color;
			fadeColor.a=alpha;
			spr3.color=fadeColor;
		}
		foreach ( SpriteRenderer spr4 in broken_ ) {
			alpha=1-tmr;
			 Color fadeColor=spr4.color;
			fadeColor.a=alpha;
			spr4.color=fadeColor;
		}
		foreach ( SpriteRenderer spr5 in worked_ ) {
			alpha=tmr;
			 Color fadeColor=spr5.color;
			fadeColor.a=alpha;
			spr5.color=fadeColor;
		}
		yield return null;
	}
	// Hides the old level object once the fade finishes. It was switched on at the start so that
	// it stays visible while fading.
	ObjectLevels[prev].active=false;
}

       public override IEnumerator  ReturnAfterWork ( Worker worker ){
	 float tmr=0;
	// Progress is reported as a fraction. At 2 of 4 seconds, UpdateBuildProgress gets 0.5.
	while (tmr < TimeToUpgrade()) {
		tmr+=Time.deltaTime;
		UpdateBuildProgress(tmr/TimeToUpgrade());
		yield return null;
	}
	StartCoroutine(WorkerFinished(worker));
}

       public override IEnumerator  WorkerFinished ( Worker worker ){
	StartCoroutine(base.WorkerFinished(worker));
	WaitingFor=null;
	WaitASec(worker);
	// Level is raised before AnimFade starts, because AnimFade reads Level as the new level and
	// Level-1 as the one to fade out.
	this.Level++;
	StartCoroutine(AnimFade());
	BuildingsController.instance.UpdateSelect();
	// Reaching level 1 counts as a repair. Any later level counts as a modernisation.
	if (Level==1){
		Achievements.instance.CheckRepairman();
		if (Tutorial.instance.show && Tutorial.instance.current=="ShowL03_1" && LevelController.instance.LevelName=="L03"){
			Tutorial.instance.ShowL03_2();
		}
	}else {
		Achievements.instance.CheckModernizer();
	}
	((ParticleSystem)this.transform.FindChild("building_upgrade_effect").GetComponent(typeof(ParticleSystem))).Play();
	((Animator)this.transform.FindChild("building_upgrade_effect/Arrow/arrow_1").GetComponent(typeof(Animator))).Play("Arrow1");
	yield break ;
}

       /// <summary>
       /// Keeps the bonus particle effect in step with the incgenerate bonus, starting or stopping
       /// it only when its state differs.
       /// </summary>
       public  void  Update (){
	if (!this.boostFX.isPlaying && BonusController.instance.IsActiveBonus(BonusController.BonusType.incgenerate)){
		this.boostFX.Play();
	}else if (this.boostFX.isPlaying && !BonusController.instance.IsActiveBonus(BonusController.BonusType.incgenerate)){
		this.boostFX.Stop();
	}
}

       public override  void  UpdateSelect (){
	base.UpdateSelect();
}

       public override  void  UpdateLevelState (){
		base.UpdateLevelState();
}

       public override  int  ResourceForGet (){
	if (this.Level==0){
		return 0;
	}
	// Looks up the amount in Economics.canteen_generate, with the level as the row and the food
	// resource as the column.
	return Economics.canteen_generate[this.Level][Resource()];
}

       public override  int  TimeToUpgrade (){
	return _timeToUpgrade;
}

       public override  bool  ResourceAvailable (){
	// Compares against the same per-level time that TotalTime returns.
	if (timer < Economics.generate_time[this.Level]){
		return false;
	}
	return true;
}

       /// <summary>
       /// Declared with `new`, so it hides the base ResourceGet rather than overriding it. Calls
       /// made through a Building reference do not reach it. It returns the payout without doubling
       /// and resets the timer.
       /// </summary>
       public new  int  ResourceGet (){
	var number=0;
	if (this.Level>0){
		timer=0;
		number=Economics.canteen_generate[this.Level][Resource()];
	}
	return number;
}

       public override  float  ResourceTime (){
	return timer;
}

       public override  int  Resource (){
	return Economics.food();
}

       public override  float  TotalTime (){
	return Economics.generate_time[this.Level];
}
}
