/*
 * An altar that swaps its broken look for a working one. When Aerin arrives she is set to Work
 * while a four-second coroutine reports progress. After that, AerinFinished raises Level,
 * cross-fades the old level's sprites into the new one and calls Inventory.Del for
 * "crystalloflight". Each level-state update then asks any NeutralSecretDoor in the level to check
 * this altar.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralLightCrystalAltar : Building, INeutral
{
public override void Initialize()
{
AccessLevels = new int[]{0,1};

Transform broken = transform.FindChild("Broken");//0
Transform worked = transform.FindChild("Worked");//1
// Index in this array is the level: 0 is the broken object, 1 the worked one.
ObjectLevels = new Transform[]{broken,worked};
Level = 0;
LevelMax = MaxAccessLevels;

}
    
public override void AerinReached()
	{
	base.AerinReached();

	Aerin m = UnitsController.instance.MyAerin;
	m.CurrentState = Aerin.UnitState.Work;

	StartCoroutine(ReturnAfterWork());
	}

public override IEnumerator AnimFade()
{
// Needs Level of at least 1, so AerinFinished raises Level before starting this.
int previousLevel = Level-1;
int currentLevel = Level;


// The outgoing object is shown again so its sprites can be seen fading out.
ObjectLevels[previousLevel].gameObject.active = true;

	Component[] broken = ObjectLevels[previousLevel].GetComponentsInChildren(typeof(tk2dSprite),true);
	Component[] worked = ObjectLevels[currentLevel].GetComponentsInChildren(typeof(tk2dSprite),true);

	Component[] broken_ = ObjectLevels[previousLevel].GetComponentsInChildren(typeof(SpriteRenderer),true);
	Component[] worked_ = ObjectLevels[currentLevel].GetComponentsInChildren(typeof(SpriteRenderer),true);

	tk2dSprite spr = null;
	SpriteRenderer spr_ = null;

	float tmr = 0.0f;
	// Alpha follows elapsed seconds: at 0.25 s the old sprites have alpha 0.75 and the new ones
	// 0.25.
	while(tmr<1)
	{
	tmr += Time.deltaTime;	

	foreach(tk2dSprite sp in broken)
		{
		spr = sp;
		float a = 1-tmr;
		spr.color = new Color(spr.color.r,spr.color.g,spr.color.b,a);	
		}

	foreach(tk2dSprite sp in worked)
		{
		spr = sp;
		float a = tmr;
		spr.color = new Color(spr.color.r,spr.color.g,spr.color.b,a);	
		}

	foreach(SpriteRenderer sp in broken_)
		{
		spr_ = sp;
		float a = 1-tmr;
		spr_.color = new Color(spr_.color.r,spr_.color.g,spr_.color.b,a);	
		}

	foreach(SpriteRenderer sp in worked_)
		{
		spr_ = sp;
		float a = tmr;
		spr_.color = new Color(spr_.color.r,spr_.color.g,spr_.color.b,a);	
		}
	yield return null;	
	}
// Once the fade ends, only the new level's object stays active.
ObjectLevels[previousLevel].gameObject.active = false;
}

public override IEnumerator ReturnAfterWork()
	{
	float tmr = 0;	

	while(tmr<4)
		{
		tmr += Time.deltaTime;
		// Reports the fraction done, for example 2 s gives 0.5.
		UpdateProgress(tmr/4);
		yield return null;	
		}

AerinFinished();

	}

	public override void AerinFinished()
	{
	base.AerinFinished();
	
	Level++;
	StartCoroutine(AnimFade());
	Inventory.instance.Del("crystalloflight");
	}

public override void UpdateLevelState()
{
base.UpdateLevelState();
// If the level has no such door, nothing is notified.
NeutralSecretDoor door = (NeutralSecretDoor)LevelController.instance.GetComponentInChildren(typeof(NeutralSecretDoor));
if(door)
	{
	door.CheckAltarOfLight();
	}
}

public override int[] NeedToUpgrade()
	{
	// Four zeros.
	return new int[4];
	}


}
