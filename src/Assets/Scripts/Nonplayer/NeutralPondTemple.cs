/*
 * Drives a two-stage neutral building that a worker repairs from its broken look to its worked
 * look. When a worker arrives, a timed work coroutine starts and reports progress each frame. When
 * time runs out, the finish step raises Level, cross-fades the two sprite sets and makes the
 * temple door reachable if the level holds one.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralPondTemple : Building, INeutral {
	
	private int _timeToUpgrade;
	
	public override void Start()
	{
		base.Start();
		// Work lasts nine seconds; ReturnAfterWork reads it through TimeToUpgrade.
		_timeToUpgrade = 9;
	}
	
	public override void Initialize()
	{
		AccessLevels = new int[] {0,1};
		Transform broken = transform.FindChild("Broken");
		Transform worked = transform.FindChild("Worked");
		// Index 0 is the broken look and index 1 the worked look; AnimFade depends on this order.
		ObjectLevels = new Transform[] {broken, worked};
		Level = 0;
		LevelMax = MaxAccessLevels;
	}
	
	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkHummer;
		StartCoroutine(ReturnAfterWork(worker));
	}
	
	public override IEnumerator AnimFade()
	{
		// Needs Level of at least 1, which holds because WorkerFinished raises Level before
		// starting the fade.
		int fromLevel = Level-1;
		int toLevel = Level;
		// The old look is switched on so it can fade out while the new one fades in, and switched
		// off once the fade ends.
		ObjectLevels[fromLevel].active = true;
		Component[] broken = ObjectLevels[fromLevel].GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] worked = ObjectLevels[toLevel].GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] broken_ = ObjectLevels[fromLevel].GetComponentsInChildren(typeof(SpriteRenderer), true);
		Component[] worked_ = ObjectLevels[toLevel].GetComponentsInChildren(typeof(SpriteRenderer), true);
		tk2dSprite spr = null;
		SpriteRenderer spr_ = null;
		float tmr = 0;
		// Fades over about one second: after 0.25 s the old sprites sit at alpha 0.75 and the new
		// ones at 0.25.
		while (tmr < 1)
		{
			tmr += Time.deltaTime;
			
			foreach (Component comp in broken)
			{
				spr = (tk2dSprite)comp;
				float invA = 1-tmr;
				Color col = spr.color;
				col.a = invA;
				spr.color = col;
			}
			foreach (Component comp in worked)
			{
				spr = (tk2dSprite)comp;
				float alphaVal = tmr;
				Color col = spr.color;
				col.a = alphaVal;
				spr.color = col;
			}
			foreach (Component comp in broken_)
			{
				spr_ = (SpriteRenderer)comp;
				float invA2 = 1-tmr;
				Color col = spr_.color;
				col.a = invA2;
				spr_.color = col;
			}
			foreach (Component comp in worked_)
			{
				spr_ = (SpriteRenderer)comp;
				float alphaVal2 = tmr;
				Color col = spr_.color;
				col.a = alphaVal2;
				spr_.color = col;
			}
			yield return null;
		}
		ObjectLevels[fromLevel].active = false;
	}
	
	public override IEnumerator ReturnAfterWork(Worker worker)
	{
		float tmr = 0;
		while (tmr < TimeToUpgrade())
		{
			tmr += Time.deltaTime;
			// Progress is the elapsed fraction; 4.5 s of 9 reports 0.5.
			UpdateProgress(tmr / TimeToUpgrade());
			yield return null;
		}
		StartCoroutine(WorkerFinished(worker));
	}
	
	public override int TimeToUpgrade()
	{
		return _timeToUpgrade;
	}
	
	public override IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine(base.WorkerFinished(worker));
		WaitingFor = null;
		// Raised before AnimFade starts, since the fade treats Level-1 as the old look.
		Level++;
		StartCoroutine(AnimFade());
		worker.WaitASec();
		
		// The door is searched for under the level controller; if none is found, the finish step
		// ends here.
		BlockerPondTempleDoor door = (BlockerPondTempleDoor)LevelController.instance.GetComponentInChildren(typeof(BlockerPondTempleDoor));
		if(door)
			door.makeDoorReachable();
		// With no yield, this body runs at once when called, and the empty enumerator only
		// satisfies the coroutine signature.
		return new object[0].GetEnumerator();
	}
	
	public override int[] NeedToUpgrade()
	{
		// At Level 1 all four slots are zero; at any other level the cost is 0, 20, 20, 0.
		return Level!=1 ? new int[] {0,20,20,0} : new int[4];
	}
}
