/*
 * A neutral camp that Aerin restores from its Broken child object to its Worked child object. When
 * Aerin arrives she switches to her pickup state, and a coroutine reports progress over five
 * seconds. AerinFinished then raises Level and cross-fades the two objects. Reaching level 1 also
 * raises by one the level of each small or full page item connected to the camp's neighbouring
 * waypoints.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralCamp : Building, INeutral {


	public override void Initialize () {
		AccessLevels = new int[]{0,1};
		Transform Broken = transform.FindChild("Broken");
		Transform Worked = transform.FindChild("Worked");
		// Each array index matches a Level value: 0 shows Broken and 1 shows Worked.
		ObjectLevels = new Transform[]{Broken,Worked};
		Level = 0;
		LevelMax = MaxAccessLevels;
	}

	public override void AerinReached () {
		base.AerinReached();
		Aerin mc = UnitsController.instance.MyAerin;

		mc.CurrentState = Aerin.UnitState.Pickup;
		StartCoroutine(ReturnAfterWork());
	}

	public override IEnumerator AnimFade () {
		
		int brokenLevel = Level-1;
		int workedLevel = Level;

		// The old object is re-enabled so that its sprites can fade out while the new ones fade
		// in.
		ObjectLevels[brokenLevel].active = true;
		
		Component[] broken = ObjectLevels[brokenLevel].GetComponentsInChildren(typeof(tk2dSprite),true);
		Component[] worked = ObjectLevels[workedLevel].GetComponentsInChildren(typeof(tk2dSprite),true);
		Component[] broken_ = ObjectLevels[brokenLevel].GetComponentsInChildren(typeof(SpriteRenderer),true);
		Component[] worked_ = ObjectLevels[workedLevel].GetComponentsInChildren(typeof(SpriteRenderer),true);
		
		tk2dSprite spr = null;
		SpriteRenderer spr_ = null;
		
		float tmr = 0;
		while (tmr < 1) {
			tmr += Time.deltaTime;
			foreach (Component c in broken) {spr = (tk2dSprite)c; Color col = spr.color; col.a = 1-tmr; spr.color = col;}
			foreach(Component c in worked) {spr = (tk2dSprite)c; Color col = spr.color; col.a = tmr; spr.color = col;}
			foreach(Component c in broken_) {spr_ = (SpriteRenderer)c; Color col = spr_.color; col.a = 1-tmr; spr_.color = col;}
			foreach(Component c in worked_) {spr_ = (SpriteRenderer)c; Color col = spr_.color; col.a = tmr; spr_.color = col;}
			
			yield return null;
		}
		
		ObjectLevels[brokenLevel].active = false;

		yield break;

	}
	
	
	public override IEnumerator ReturnAfterWork () {
		
		float tmr = 0;
		while (tmr < 5) {
			tmr += Time.deltaTime;
			// Progress is elapsed time over five seconds, so 2.5 seconds reports 0.5.
			UpdateProgress(tmr/5);
			yield return null;
		}
		
		AerinFinished();
		yield break;
	}

	public override void AerinFinished () {
		base.AerinFinished();
		
		Level+=1;	
		StartCoroutine(AnimFade());

	}
	
	public override void UpdateLevelState () {
		base.UpdateLevelState();
		if(Level == 1){
			foreach(WayPoint w in ConnectedPoint.ConnectedWayPoints){
				Building [] b = BuildingsController.instance.GetConnected(w);
				for(int i = 0; i < b.Length; i++){
					// This is an exact type match, so subclasses of these two item types are not
					// raised.
					if(b[i].GetType() == typeof(Item_SmallPage) || b[i].GetType() == typeof(Item_FullPage)){	
						b[i].Level += 1;
					}
				}
			}
		}
		

	}

	public override int[] NeedToUpgrade(){
		if(Level != 1){
			// Before restoring, the cost is 10 in each of the first two slots. At level 1 nothing
			// is needed.
			return new int[]{10,10,0,0};
		} else {
			return new int[4];
		}
	}

}
