/*
 * Runs a secret door whose Level drives its look: at 0 the "door" child sprite fades out, at 1 it
 * fades in, and at 2 its Animator is enabled. Level reaches 1 through CheckAltarOfLight, once
 * every light crystal altar is at level 1. From there a worker's timed job raises it further:
 * WorkerReached starts ReturnAfterWork, which reports progress and then calls WorkerFinished to
 * send the worker back and increment Level.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralSecretDoor : Building, INeutral {

    /// <summary>
    /// Seconds a worker must spend on one upgrade; set in Start rather than in the constructor.
    /// </summary>
    private int _timeToUpgrade;
	private Animation animator;
	/// <summary>
	/// The "door" child's renderer, looked up once on first use in UpdateLevelState and then
	/// reused.
	/// </summary>
	private SpriteRenderer spr;

	public NeutralSecretDoor() {}

	public override void Start() {
		base.Start ();
		_timeToUpgrade = 4;
	}
	public override void Initialize() {
		AccessLevels = new int[]{0,1,2};
		ObjectLevels = null;
		Level = 0;
		LevelMax = MaxAccessLevels;
	}
	public override void UpdateLevelState() {
		base.UpdateLevelState();
		
		if (!spr) {
			spr = (SpriteRenderer) transform.FindChild("door").GetComponent(typeof(SpriteRenderer));
		}
		
		if (Level == 0) {
			StartCoroutine(hide(spr));
		} else if (Level == 1) {
			StartCoroutine(show(spr));
		}

		((Animator) spr.GetComponent(typeof(Animator))).enabled = Level == 2;

	}

	/// <summary>
	/// Raises alpha linearly from 0 over about one second, so at 60 fps that is roughly 60 frames
	/// of 1/60 each. It returns at once if the sprite is already fully opaque.
	/// </summary>
	public IEnumerator show(SpriteRenderer spr) {
		if (spr.color.a == 1) yield break;
		float tmr = 0;
		while (tmr < 1) {
			tmr += Time.deltaTime;
			float _a = tmr;
			Color _c = spr.color;
			_c.a = _a;
			spr.color = _c;
			yield return null;
		}
	}
	/// <summary>
	/// Mirror of show: alpha goes from 1 toward 0, and the routine is skipped when the sprite is
	/// already fully transparent.
	/// </summary>
	public IEnumerator hide(SpriteRenderer spr) {
		if (spr.color.a == 0) yield break;
		float tmr = 0;
		while (tmr < 1) {
			tmr += Time.deltaTime;
			float _a = 1-tmr;
			Color _c = spr.color;
			_c.a = _a;
			spr.color = _c;
			yield return null;
		}
	}
	public override IEnumerator AnimFade() {
		
		int lastLevel = Level-1;
		int nextLevel = Level;
		
		ObjectLevels[lastLevel].active = true;
		
		Component[] broken = ObjectLevels[lastLevel].GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] worked = ObjectLevels[nextLevel].GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] broken_ = ObjectLevels[lastLevel].GetComponentsInChildren(typeof(SpriteRenderer), true);
		Component[] worked_ = ObjectLevels[nextLevel].GetComponentsInChildren(typeof(SpriteRenderer), true);
		
		tk2dSprite spr = null;
		SpriteRenderer spr_ = null;
		
		float tmr = 0;
		while (tmr < 1) {
			tmr += Time.deltaTime;
			foreach (tk2dSprite spr_1 in broken) {
				spr = spr_1;
				float _a = 1-tmr;
				Color _c = spr.color;
				_c.a = _a;
				spr.color = _c;
			}
			foreach (tk2dSprite spr_2 in worked) {
				spr = spr_2;
				float _a = tmr;
				Color _c = spr.color;
				_c.a = _a;
				spr.color = _c;
			}
			foreach(SpriteRenderer spr_3 in broken_) {
				spr_ = spr_3;
				float _a = 1-tmr;
				Color _c = spr_.color;
				_c.a = _a;
				spr_.color = _c;
			}
			foreach(SpriteRenderer spr_4 in worked_) {
				spr_ = spr_4;
				float _a = tmr;
				Color _c = spr_.color;
				_c.a = _a;
				spr_.color = _c;
			}
			yield return null;
		}
		ObjectLevels[lastLevel].active = false;
	}
	public override void WorkerReached(Worker worker) {
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkHummer;
		StartCoroutine(ReturnAfterWork(worker));
	}
	public override IEnumerator ReturnAfterWork (Worker worker) {
		
		float tmr=0;
		// The timer is a float and is divided by the int duration, so progress is fractional: 2 s
		// into a 4 s job reports 0.5.
		while (tmr<TimeToUpgrade()) {
			tmr+=Time.deltaTime;
			UpdateProgress(tmr/TimeToUpgrade());
			yield return null; 
		}
		StartCoroutine( WorkerFinished(worker) );
	}
	/// <summary>
	/// Not an iterator, so every step runs at once when called, and the empty enumerator only
	/// satisfies the return type.
	/// </summary>
	public override IEnumerator WorkerFinished(Worker worker) {
		StartCoroutine( base.WorkerFinished(worker) );
		WaitingFor = null;
		worker.CurrentState = Worker.UnitState.GoBackWithoutItem;
		worker.Run(BuildingsController.instance.GetMainBuilding());
		Level++;
		worker.WaitASec();
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	/// <summary>
	/// Stops at the first altar not at level 1 and leaves Level unchanged. If no altars are found,
	/// the loop does nothing and Level becomes 1.
	/// </summary>
	public void CheckAltarOfLight () {
		Object[] crystalAltars = LevelController.instance.GetComponentsInChildren(typeof(NeutralLightCrystalAltar));  
		NeutralLightCrystalAltar crystalAltar = null;  
		foreach (Object crystalAlt in crystalAltars) {
			crystalAltar = (NeutralLightCrystalAltar)crystalAlt;  
			if (crystalAltar.Level != 1) return; 
		}
		Level = 1;
	}

	public override int TimeToUpgrade() { return _timeToUpgrade; }
	/// <summary>
	/// Level 0 gives a zero-filled array of four, level 1 gives {10,10,0,0}, and any higher level
	/// gives null.
	/// </summary>
	public override int[] NeedToUpgrade() { return Level != 0 ? Level != 1 ? null : new int[]{10,10,0,0} : new int[4]; }

}
