/*
 * Runs a hidden neutral building through levels 0 to 2, where level 0 has no visible object. Show
 * sets Level to 1 and fades in the Level1 sprites. When Aerin arrives she is switched to Pickup,
 * and a nine-second progress timer ends in AerinFinished. AerinFinished raises Level and
 * cross-fades the previous level's object into the new one. Every step reads ObjectLevels by the
 * current Level.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralHiddenTample : Building, INeutral{
	
	public override void
	Initialize()
	{
		AccessLevels = new int[3] { 0, 1, 2 };
		Transform lvl1 = this.transform.FindChild("Level1");
		Transform lvl2 = this.transform.FindChild("Level2");
		// The null first slot keeps array indices equal to Level, so ObjectLevels[Level] is the
		// object shown at that level.
		ObjectLevels = new Transform[3] { null, lvl1, lvl2 };
		Level = 0;
		LevelMax = MaxAccessLevels;
	}
	
	public override 
	System.Collections.IEnumerator
	AnimFade()
	{
		// Fades from the previous level's object to the current one; after AerinFinished raises
		// Level from 1 to 2, Level1 fades out and Level2 fades in.
		int lvl = Level-1;
		int nexLvl = Level;
		// The old object is switched on so its sprites stay visible while their alpha drops.
		ObjectLevels[lvl].active = true;
		Component[] broken = ObjectLevels[lvl].GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] worked = ObjectLevels[nexLvl].GetComponentsInChildren(typeof(tk2dSprite), true);
		
		Component[] broken_ = ObjectLevels[lvl].GetComponentsInChildren(typeof(SpriteRenderer), true);
		Component[] worked_ = ObjectLevels[nexLvl].GetComponentsInChildren(typeof(SpriteRenderer), true);
		
		tk2dSprite spr = null;
		SpriteRenderer spr_ = null;
		float tmr = 0;
		// tmr adds up frame time, so the fade lasts about one second; at tmr 0.25 the old sprites
		// have alpha 0.75 and the new ones 0.25.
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
		// Once the new object is fully faded in, the old one is switched off.
		ObjectLevels[lvl].active = false;
		yield break;
		
	}
	
	public override void
	AerinReached()
	{
		base.AerinReached();
		Aerin aerin = UnitsController.instance.MyAerin;
		
		aerin.CurrentState = Aerin.UnitState.Pickup;
		
		StartCoroutine(ReturnAfterWork());
	}
	
	public override 
	System.Collections.IEnumerator 
	ReturnAfterWork()
	{
		float tmr = 0;
		// Progress is reported as a fraction of nine seconds, so 4.5 seconds reports 0.5.
		while(tmr<9)
		{
			tmr += Time.deltaTime;
			UpdateProgress(tmr/9);
			yield return null;
		}
		
		AerinFinished();
	}
	
	public
	System.Collections.IEnumerator
	Show()
	{
		Level = 1;
		// Only tk2dSprite alphas are faded here, unlike AnimFade, which also handles
		// SpriteRenderer.
		Component[] worked = ObjectLevels[Level].GetComponentsInChildren(typeof(tk2dSprite), true);
		
		tk2dSprite spr = null;
		float tmr = 0;
		while(tmr<1)
		{
			tmr+=Time.deltaTime;
			foreach(tk2dSprite t in worked)
			{
				spr = t;
				Color c = spr.color;
				c.a = tmr;
				spr.color = c;
			}
			
			yield return null;
		}
	}
	
	public override void
	AerinFinished ()
	{
		base.AerinFinished ();
		Level+=1;
		StartCoroutine(AnimFade());
	}

	public override int[]
		NeedToUpgrade ()
	{
		// The cost array always has four entries, and it is all zeros at any level other than 1.
		if(Level != 1)
			return new int[4];
		return new int[4] { 0, 10, 20, 20 };
	}
	
}
