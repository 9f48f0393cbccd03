/*
 * Upgradeable neutral building that Aerin works on. Reaching it puts her in the Speak state and
 * starts a timed coroutine that reports progress each frame and then raises the level. After the
 * third raise, the gate reveals the Level33 map area, and ObjectLevels pairs the top level with
 * the Opened model.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class NeutralGate2 : Building, INeutral
{
	private int _timeToUpgrade;
	public bool showcutscene;
	
	public override void Start()
	{
		base.Start();
		// TimeToUpgrade returns this duration. ReturnAfterWork accumulates Time.deltaTime against
		// it, so it counts as seconds.
		_timeToUpgrade = 4;
	}

	public override void Initialize ()
	{
		this.AccessLevels = new int[]{0,1,2,3};
		var broken = this.transform.FindChild("Closed");
		var worked = this.transform.FindChild("Opened");
		// Indexed by level: levels 0 to 2 use the Closed child, and level 3 uses Opened.
		this.ObjectLevels = new Transform[]{broken, broken, broken, worked};
		this.Level = 0;
		this.LevelMax = this.MaxAccessLevels;
	}

	public override void AerinReached ()
	{
		base.AerinReached ();
		var a = UnitsController.instance.MyAerin;
		a.CurrentState = Aerin.UnitState.Speak;
		StartCoroutine(ReturnAfterWork());
	}

	public override IEnumerator ReturnAfterWork()
	{
		var tmr = 0.0f;
		// Example: after 2 of 4 seconds, UpdateProgress gets 0.5.
		while (tmr < this.TimeToUpgrade())
		{
			tmr += Time.deltaTime;
			this.UpdateProgress(tmr / this.TimeToUpgrade());
			yield return null;
		}
		this.AerinFinished();
	}

	public override void AerinFinished()
	{
		base.AerinFinished();
		this.Level += 1;
		// Only the third finished upgrade (Level 3) reveals the mask and its parent. Earlier
		// upgrades stop here.
		if(this.Level < 3) return;
		var level33 = LevelController.instance.transform.FindChild("Map/Level33/mask");
		if(level33)
		{
			level33.parent.gameObject.active = true;
			level33.gameObject.active = true;
		}
	}

	public override int TimeToUpgrade()
	{
		return this._timeToUpgrade;
	}

	/// <summary>
	/// Upgrade cost is a four-slot array chosen by the current level. Level 3 or above returns
	/// null.
	/// </summary>
	public override int[] NeedToUpgrade()
	{
		switch(this.Level)
		{
			case 0:
				return new int[]{0,0,10,10};
			case 1:
				return new int[]{0,0,0,10};
			case 2:
				return new int[]{0,0,0,10};
			default:
				return null;
		}
	}
}
