/*
 * Models a neutral map piece that a worker repairs in a timed job, after which its broken visual
 * cross-fades into the repaired one. PromenadeType selects one of nine numbered variants and
 * enables only that variant's child under both "Broken" and "Worked". WorkerReached starts
 * ReturnAfterWork, which reports progress for TimeToUpgrade seconds and then calls WorkerFinished.
 * WorkerFinished raises Level by one and starts AnimFade. NeedToUpgrade returns a nonzero cost
 * only while Level is not 1.
 */
using System;

using System.Collections;

[Serializable()]
public class BlockerCollapsedPromenade : Building, INeutral {
	/// <summary>
	/// Length of the repair job in seconds; set to 4 in Start and read through TimeToUpgrade.
	/// </summary>
	private int _timeToUpgrade;
	/// <summary>
	/// Variant index; the setter matches it against 0 to 8.
	/// </summary>
	private int _promenadetype;
	
	public int PromenadeType {
		get {
			return this._promenadetype;
		}
		set {
			// Each Worked/Broken pair is enabled only when its index matches, so value 2 enables
			// "Worked/3" and "Broken/3" and disables the other sixteen children. A value outside 0
			// to 8 disables all eighteen.
			this._promenadetype = value;
			this.transform.FindChild("Worked/1").active = (this._promenadetype == 0);
			this.transform.FindChild("Broken/1").active = (this._promenadetype == 0);
			this.transform.FindChild("Worked/2").active = (this._promenadetype == 1);
			this.transform.FindChild("Broken/2").active = (this._promenadetype == 1);
			this.transform.FindChild("Worked/3").active = (this._promenadetype == 2);
			this.transform.FindChild("Broken/3").active = (this._promenadetype == 2);
			this.transform.FindChild("Worked/4").active = (this._promenadetype == 3);
			this.transform.FindChild("Broken/4").active = (this._promenadetype == 3);
			this.transform.FindChild("Worked/5").active = (this._promenadetype == 4);
			this.transform.FindChild("Broken/5").active = (this._promenadetype == 4);
			this.transform.FindChild("Worked/6").active = (this._promenadetype == 5);
			this.transform.FindChild("Broken/6").active = (this._promenadetype == 5);
			this.transform.FindChild("Worked/7").active = (this._promenadetype == 6);
			this.transform.FindChild("Broken/7").active = (this._promenadetype == 6);
			this.transform.FindChild("Worked/8").active = (this._promenadetype == 7);
			this.transform.FindChild("Broken/8").active = (this._promenadetype == 7);
			this.transform.FindChild("Worked/9").active = (this._promenadetype == 8);
			this.transform.FindChild("Broken/9").active = (this._promenadetype == 8);
		}
	}
	
	public override void Start() {
		base.Start();
		this._timeToUpgrade = 4;
	}
	
	public override void Initialize() {
		base.AccessLevels = new int[]{0, 1};
		UnityEngine.Transform a = this.transform.FindChild("Broken");
		UnityEngine.Transform b = this.transform.FindChild("Worked");
		// Two entries, matching AccessLevels, so AnimFade's Level-1 and Level indexes stay in
		// range only when Level is 1.
		base.ObjectLevels = new UnityEngine.Transform[]{a, b};
		base.Level = 0;
		base.LevelMax = base.MaxAccessLevels;
	}
	
	public override void WorkerReached(Worker worker) {
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkHummer;
		this.StartCoroutine_Auto(this.ReturnAfterWork(worker));
	}
	
	public override System.Collections.IEnumerator AnimFade() {
		// WorkerFinished raises Level from 0 to 1 before this runs, so l0 is the broken child and
		// l1 the worked one; at Level 0, l0 would be -1.
		int l0 = base.Level - 1;
		int l1 = base.Level;
		// Activated so the outgoing sprites remain visible during the fade-out.
		base.ObjectLevels[l0].active = true;
		// Both tk2dSprite and SpriteRenderer components are collected, including those on inactive
		// children.
		UnityEngine.Component[] broken = base.ObjectLevels[l0].GetComponentsInChildren(typeof(tk2dSprite), true);
		UnityEngine.Component[] worked = base.ObjectLevels[l1].GetComponentsInChildren(typeof(tk2dSprite), true);
		UnityEngine.Component[] broken_ = base.ObjectLevels[l0].GetComponentsInChildren(typeof(UnityEngine.SpriteRenderer), true);
		UnityEngine.Component[] worked_ = base.ObjectLevels[l1].GetComponentsInChildren(typeof(UnityEngine.SpriteRenderer), true);
		tk2dSprite spr = null;
		UnityEngine.SpriteRenderer spr_ = null;
		float tmr = 0;
		// Outgoing alpha is 1 - tmr and incoming alpha is tmr, so at tmr 0.6 the broken sprites
		// sit at 0.4 and the worked ones at 0.6.
		while ((tmr < 1)) {
			tmr += UnityEngine.Time.deltaTime;
			System.Collections.IEnumerator brokenEnum = broken.GetEnumerator();
			while (brokenEnum.MoveNext()) {
				object item = brokenEnum.Current;
				// Items not already of the sprite type are converted through the Boo runtime
				// before the cast.
				if (!(item is tk2dSprite)) item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(tk2dSprite));
				spr = (tk2dSprite)item;
				float alpha = 1 - tmr;
				UnityEngine.Color color = spr.color;
				color.a = alpha;
				spr.color = color;
			}
			System.Collections.IEnumerator workedEnum = worked.GetEnumerator();
			while (workedEnum.MoveNext()) {
				object item = workedEnum.Current;
				if (!(item is tk2dSprite)) item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(tk2dSprite));
				spr = (tk2dSprite)item;
				float alpha = tmr;
				UnityEngine.Color color = spr.color;
				color.a = alpha;
				spr.color = color;
			}
			System.Collections.IEnumerator brokenRendererEnum = broken_.GetEnumerator();
			while (brokenRendererEnum.MoveNext()) {
				object item = brokenRendererEnum.Current;
				if (!(item is UnityEngine.SpriteRenderer)) item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(UnityEngine.SpriteRenderer));
				spr_ = (UnityEngine.SpriteRenderer)item;
				float alpha = 1 - tmr;
				UnityEngine.Color color = spr_.color;
				color.a = alpha;
				spr_.color = color;
			}
			System.Collections.IEnumerator workedRendererEnum = worked_.GetEnumerator();
			while (workedRendererEnum.MoveNext()) {
				object item = workedRendererEnum.Current;
				if (!(item is UnityEngine.SpriteRenderer)) item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(UnityEngine.SpriteRenderer));
				spr_ = (UnityEngine.SpriteRenderer)item;
				float alpha = tmr;
				UnityEngine.Color color = spr_.color;
				color.a = alpha;
				spr_.color = color;
			}
			yield return null;
		}
		// Hiding the broken child after the loop leaves only the worked visual shown.
		base.ObjectLevels[l0].active = false;
	}
	
	public override System.Collections.IEnumerator ReturnAfterWork(Worker worker) {
		float tmr = 0;
		// Progress is elapsed time over the job length, so 1 s into the 4 s job reports 0.25.
		while ((tmr < this.TimeToUpgrade())) {
			tmr += UnityEngine.Time.deltaTime;
			base.UpdateProgress((tmr / this.TimeToUpgrade()));
			yield return null;
		}
		this.StartCoroutine_Auto(this.WorkerFinished(worker));
	}
	
	public override int TimeToUpgrade() {
		return this._timeToUpgrade;
	}
	
	public override System.Collections.IEnumerator WorkerFinished(Worker worker) {
		// No yield here, so every statement runs at the call and the empty enumerator ends at
		// once; the base coroutine is started before the level changes.
		this.StartCoroutine_Auto(base.WorkerFinished(worker));
		base.WaitingFor = null;
		// Level is raised before AnimFade starts so the fade reads the new level; unlike the
		// bridge blocker, the worker gets no new state or destination here, only WaitASec.
		base.Level = (base.Level + 1);
		this.StartCoroutine_Auto(this.AnimFade());
		worker.WaitASec();
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	
	public override int[] NeedToUpgrade() {
		// At Level 1 the cost is all zeros; at any other level it is {10, 10, 0, 0}, built fresh
		// on each call.
		return ((base.Level != 1)? new int[]{10, 10, 0, 0}: new int[]{0, 0, 0, 0});
	}
}
