/*
 * Runs a table that is repaired once by a worker, going from its "Broken" child to its "Worked"
 * child. WorkerReached starts a timed job in ReturnAfterWork that reports progress each frame and
 * then calls WorkerFinished. WorkerFinished increments Level and starts AnimFade, which
 * cross-fades the two children over about one second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralSignedTable : Building, INeutral {

    private int _timeToUpgrade;
	
	public NeutralSignedTable() {}
	
	public override void Start() {
		base.Start ();
		_timeToUpgrade = 5;
	}
	
	public override void Initialize() {
		AccessLevels = new int[]{0,1};
		Transform broken = transform.FindChild("Broken");
		Transform worked = transform.FindChild("Worked");
		// Index in this array equals Level, so AnimFade can use Level-1 and Level as old and new
		// looks.
		ObjectLevels = new Transform[]{broken, worked};
		Level = 0;
		LevelMax = MaxAccessLevels;
	}
	public override void WorkerReached(Worker worker) {
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkHummer;
		StartCoroutine(ReturnAfterWork(worker));
	}
	public override IEnumerator AnimFade() {
		int lastLevel = Level-1;
		int nextLevel = Level;
		// The old child is re-enabled so its fade-out is visible, and it is turned off after the
		// loop. After the first repair, lastLevel is 0 (Broken) and nextLevel is 1 (Worked).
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
	public override IEnumerator ReturnAfterWork (Worker worker) {
		float tmr=0;
		while (tmr<TimeToUpgrade()) {
			tmr+=Time.deltaTime;
			UpdateProgress(tmr/TimeToUpgrade());
			yield return null; 
		}
		StartCoroutine( WorkerFinished(worker) );
	}
	public override IEnumerator WorkerFinished(Worker worker) {
		StartCoroutine( base.WorkerFinished(worker) );
		WaitingFor = null;
		// Level must rise before AnimFade starts, because AnimFade reads Level to choose which
		// children to fade.
		Level++;
		StartCoroutine(AnimFade());
		BuildingsController.instance.UpdateSelect();
		worker.WaitASec();
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}

	public override int TimeToUpgrade() { return _timeToUpgrade; }
	/// <summary>
	/// Level 1 (repaired) needs a zero-filled array of four; any other level needs {10,15,10,0}.
	/// </summary>
	public override int[] NeedToUpgrade() { return Level != 1 ? new int[]{10,15,10,0} : new int[4]; }

}
