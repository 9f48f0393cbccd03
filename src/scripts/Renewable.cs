/*
 * Runs a resource pile that is full at Level 1 and regrowing at Level 0. A worker who reaches it
 * takes the stock and carries it to the main building. ResourceGet empties the pile and resets the
 * timer. UpdateState then counts the timer back up to genTime and calls Renew to refill it. Each
 * change of level goes through UpdateLevelState, which fades the resource sprite in or out and
 * switches particles and music.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang;

[Serializable]
public class Renewable : Building, IResourcePostament {
	private float timer;
	private bool animating;
	private bool animon;
	/// <summary>
	/// Starts at -1 so that the first SetResourceType(0) call in Initialize is not skipped by the
	/// equality check.
	/// </summary>
	private int _resource = -1;
	private int renewHash;
	private int testHash;
	
	private int renewable_generate_time = 5;
	public Animator animator;
	
	/// <summary>
	/// Waits one frame, then calls t1 when b is true and t2 otherwise.
	/// </summary>
	public IEnumerator animKostil (bool b){
		yield return null;
		if (b)
			t1 ();
		else
			t2 ();
	}
		
	public int genTime{
		get{
			return this.renewable_generate_time;
		}
	}
	
	public void t1 (){
	}
		
	public void t2 (){
	}
	
	public override void Start (){
		base.Start();
	}
	
	public override void Awake (){
		base.Awake();
		animator = (Animator) transform.FindChild("Worked/supplies").GetComponent(typeof(Animator));
		renewHash = Animator.StringToHash("renew");
		testHash = Animator.StringToHash("test");
	}
	
	public override void  Initialize (){
		AccessLevels = new int[]{0, 1};
		ObjectLevels = null;
		Level = 1;
		LevelMax = MaxAccessLevels;
		SetResourceType(0);
		// Starting the timer at genTime makes the pile available at once, since ResourceAvailable
		// needs timer >= genTime.
		timer = renewable_generate_time;
		animon = false;
	}
	
	public override void  UpdateLevelState (){
		base.UpdateLevelState ();
		// Fades in when the pile becomes full and fades out when it is emptied.
		StartCoroutine_Auto(AnimFade (Level == 1));
		if ((bool) animator)
			StartCoroutine_Auto(animKostil(Level == 1));
		
		
		if (Level == 1){
				if (iUI.instance.LevelLoaded)
					bgMusic.inst.play ("renew");
				((ParticleSystem) transform.FindChild("pickup_resource_loop_particle").GetComponent(typeof(ParticleSystem))).Stop();
			}
		else
		{
			((ParticleSystem) transform.FindChild("pickup_resource_particle").GetComponent(typeof(ParticleSystem))).Play();
			((ParticleSystem) transform.FindChild("pickup_resource_loop_particle").GetComponent(typeof(ParticleSystem))).Play();
		}
		
	}
	
	public IEnumerator AnimFade (bool fadein){
		// Cancels a fade that is already running: clearing the flag ends the other loop at its
		// next check, and the frame yield gives it that check.
		if (animating)
		{
			animating = false;
			yield return null;
		}
		animating = true;
		var spr = (tk2dSprite) transform.FindChild("Worked/resource").GetComponent(typeof(tk2dSprite));
		var tmr = 0f;
		if (fadein)
			spr.active = true;
		while (!(tmr >= 1)&&animating)
		{
			tmr += Time.deltaTime;
			if (fadein)
			{
				Color b = spr.color;
				b.a = tmr;
				spr.color = b;
				// The while with an unconditional break acts as an if, so scale grows as 0.6 +
				// tmr/2 up to 1; at tmr 0.5 that gives alpha 0.5 and scale 0.85.
				while (!(spr.scale.x >= 1))
				{
					spr.scale = new Vector2(0.6f+tmr/2, 0.6f+tmr/2);
					if (!(spr.scale.x <= 1))
						spr.scale = new Vector2(1f, 1f);
					break;
				}
			}
			else{
				Color d = spr.color;
				d.a = 1-tmr;
				spr.color = d;
				// Scale shrinks as 1 - tmr with a floor of 0.6; at tmr 0.3 it is 0.7, and from tmr
				// 0.4 on it stays at 0.6.
				while (!(spr.scale.x <= 0.6f))
				{
					spr.scale = new Vector2(1-tmr, 1-tmr);
					if (!(spr.scale.x >= 0.6f))
						spr.scale = new Vector2(0.6f, 0.6f);
					break;
				}
			}
			yield return null;
		}
		// Hides the sprite only when a fade-out finished without being cancelled by a newer fade.
		if (!fadein&&animating)
			spr.active = false;
		animating = false;
	}
	
	public override void  UpdateState (){
		
		if (Level == 1)
			return;
		
		
		if (!(timer >= renewable_generate_time))
		{
			timer += Time.deltaTime;
			// Starts the "supplies_anim" clip once per regrow cycle, after the timer passes 3 of
			// its 5 seconds; Renew clears animon for the next cycle.
			while (!(timer <= 3)&&!(animon))
			{
				animon = true;
				animator.Play("supplies_anim");
				break;
			}
		}
		else Renew();
	}
	
	public void  Renew (){
		timer = renewable_generate_time;
		Level = 1;
		animon = false;
		
	}
	
	public override void  WorkerReached (Worker worker){
		base.WorkerReached (worker);
		StartCoroutine_Auto(WorkerFinished (worker));
	}

	public override IEnumerator WorkerFinished (Worker worker){
		StartCoroutine_Auto(base.WorkerFinished (worker));
		WaitingFor = null;
		// Taking the resource sets Level 0, which starts the regrow timer.
		int[] gotresource = ResourceGet ();
		worker.BringResourceAmount = gotresource;
		worker.CurrentState = Worker.UnitState.GoBackWithItem;
		worker.Run (BuildingsController.instance.GetMainBuilding ());
		Achievements.instance.IncResources(gotresource);
		if (Tutorial.instance.show && Tutorial.instance.current == "ShowL02_1")
			Tutorial.instance.ShowL02_2();
		yield break;
	}
	
	public override int ResourceForGet (){
		return Economics.renewable_generate;
	}

	public override bool ResourceAvailable (){
		return !(timer < renewable_generate_time);
	}
	
	public override int[] ResourceGet (){
		int[] result;
		result = new int[4];
		// An already emptied pile yields an all-zero array and leaves the timer as it is.
		if (Level == 0)
			return result;
		// The array is indexed by resource type (0 to 3), so only the slot for this pile's type is
		// filled.
		result[GetResourceType()] = Economics.renewable_generate;
		timer = 0;
		Level = 0;
		return result;
	}
	
	public override float ResourceTime (){
		return timer;
	}
	
	public int GetResourceType (){
		return _resource;
	}
	
	public void SetResourceType (int value){
		if (value == _resource)
			return;
		_resource = value;
		string spriteName = null;
		// Types 0 to 3 select wood, food, gold or water. Any other value leaves spriteName null,
		// and the highlight sprite then gets the name " hl".
		switch (_resource){
		case 0:
			spriteName = "level_wood";
			break;
		case 1:
			spriteName = "level_food";
			break;
		case 2:
			spriteName = "level_gold";
			break;
		case 3:
			spriteName = "level_water";
			break;
		}
		((tk2dSprite) transform.FindChild("Worked/resource").GetComponent(typeof(tk2dSprite))).SetSprite(spriteName);
		((tk2dSprite) transform.FindChild("Worked/hl").GetComponent(typeof(tk2dSprite))).SetSprite(spriteName + " hl");
	}
}
