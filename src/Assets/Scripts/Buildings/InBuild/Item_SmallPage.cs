/*
 * A small page fragment Aerin collects, whose level1 child fades in once MakePageVisible raises
 * Level to 1. Each pickup reports task events, removes the page and adds a SmallPage. When the
 * collected count reaches the level's target, the pages are swapped for one FullPage and its
 * window is shown.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Item_SmallPage : Building, INeutral
{
	private int _timeToUpgrade;
	public override void Start()
	{
		base.Start();
		_timeToUpgrade = 1;
	}
	public override void Initialize()
	{
		Level = 0;
		AccessLevels = new int[]{
			0,
			1
		};
		Transform obj_0 = transform.FindChild("level0");
		Transform obj_1 = transform.FindChild("level1");
		ObjectLevels = new Transform[]{
			obj_0,
			obj_1
		};
	}
	public virtual void MakePageVisible()
	{
		Level += 1;
	}
	public override void UpdateLevelState()
	{
		base.UpdateLevelState();
		if (Level == 1) {
			StartCoroutine_Auto(AnimFade());
		}
	}
	public override IEnumerator AnimFade()
	{
		ObjectLevels[1].active = true;
		Component[] worked = ObjectLevels[1].GetComponentsInChildren(typeof(tk2dSprite), true);
		tk2dSprite spr = null;
		float tmr = 0f;
		while (tmr < TimeToUpgrade()) {
			tmr += Time.deltaTime;
			IEnumerator enumerator = worked.GetEnumerator();
			while (enumerator.MoveNext()) {
				spr = (tk2dSprite)enumerator.Current;
				Color color = spr.color;
				color.a = tmr / TimeToUpgrade();
				spr.color = color;
			}
			yield return null;
		}
	}
	public override void AerinReached()
	{
		base.AerinReached();
		Aerin a = UnitsController.instance.MyAerin;
		a.CurrentState = Aerin.UnitState.Pickup;
		StartCoroutine_Auto(ReturnAfterWork());
	}
	public override IEnumerator ReturnAfterWork()
	{
		yield return new WaitForSeconds(TimeToUpgrade());
		AerinFinished();
	}
	public override void AerinFinished()
	{
		base.AerinFinished();
		Tasks.instance.CheckEvent(GetType() + ":PICKUP");
		// The search still finds this page, so subtracting one counts the others. A result of 1
		// means this was the last page, which fires the PICKUP:ALL event.
		if (UnityEngine.Object.FindObjectsOfType(GetType()).Length - 1 == 0) {
			Tasks.instance.CheckEvent(GetType() + ":PICKUP:ALL");
		}
		BuildingsController.instance.Delete(this);
		// Three pages make a full page, or eight on level L44.
		int pagesNeeded = 3;
		if (LevelController.instance.LevelName == "L44") {
			pagesNeeded = 8;
		}
		Inventory.instance.Add("SmallPage");
		// The check is for exact equality: on a normal level the third page gives 3 == 3, which
		// clears the pages for a FullPage.
		if (Inventory.instance.GetCount("SmallPage") == pagesNeeded) {
			Inventory.instance.DelAll("SmallPage");
			Inventory.instance.Add("FullPage");
			if (LevelController.instance.LevelName == "L44") {
				windowFullItem.instance.Show("FullPage2");
			} else {
				windowFullItem.instance.Show("FullPage0");
			}
		}
	}
	public override int TimeToUpgrade()
	{
		return _timeToUpgrade;
	}
	public override int[] NeedToUpgrade()
	{
		return new int[4];
	}
}
