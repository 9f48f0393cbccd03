/*
 * Starts L08 through ItemTests.Start and uses its bonus bar. Icons are found by sprite name among
 * the sprites under the bar's fill and clicked with ItemTests.Click. The bonus, the level timer
 * and the workers are then checked after game time has run.
 */
using UnityEngine;
using Xunit;

// The bonus bar of L08 (30 s): speed at 30 %, freeze at 60 %, worker at 100 %.
public class BonusTests
{
	static GameObject Icon(string sprite)
	{
		foreach (var s in Scene.Find("/UI/root/bonus_panel/back/fill").GetComponentsInChildren<tk2dSprite>())
			if (s.CurrentSprite != null && s.CurrentSprite.name == sprite) return s.gameObject;
		return null;
	}

	[Fact]
	public void BonusIsNotUsableBeforeTheBarReachesIt()
	{
		ItemTests.Start("L08");
		ItemTests.Click(Icon("bonus_haste"), 1);
		Assert.False(BonusController.instance.IsActiveBonus(BonusController.BonusType.speed));
		// The inactive overlay stays fully opaque, so the haste bonus is still shown as locked.
		Assert.Equal(1f, Icon("bonus_haste_inactive").GetComponent<tk2dSprite>().color.a);
	}

	[Fact]
	public void FreezeStopsTheLevelTimerForItsTimeAndTheBarStartsOver()
	{
		ItemTests.Start("L08");
		Host.Run(15);
		Assert.Equal(0f, Icon("bonus_freeze_time_inactive").GetComponent<tk2dSprite>().color.a);
		ItemTests.Click(Icon("bonus_freeze_time"), 1);
		Assert.True(BonusController.instance.IsActiveBonus(BonusController.BonusType.freeze));
		// Right after use, BonusTime is below 2: the bar has started over.
		Assert.True(BonusController.instance.BonusTime < 2);
		var t = LevelController.instance.LevelTime;
		Host.Run(12);
		// Over 12 s of freeze the level time does not move. After 3 s more the freeze is over and
		// the time runs again.
		Assert.Equal(t, LevelController.instance.LevelTime);
		Host.Run(3);
		Assert.False(BonusController.instance.IsActiveBonus(BonusController.BonusType.freeze));
		Assert.True(LevelController.instance.LevelTime > t);
	}

	[Fact]
	public void BonusWorkerStaysUntilTheWorkerBonusEndsThoughAFreezeEndsFirst()
	{
		ItemTests.Start("L08");
		// Bar of 10 s: freeze is used at 11 s, and the restarted bar is full again about 10 s
		// later for the worker. That worker is still there 5 s on, after the freeze ends, and gone
		// 10 s after that.
		BonusController.instance.BonusTimeLimit = 10;	// a bar that fills in 10 s
		Host.Run(11);
		ItemTests.Click(Icon("bonus_freeze_time"), 1);
		Host.Run(10);
		ItemTests.Click(Icon("bonus_more_workers"), 1);
		var worker = BonusController.instance.bonusWorker;
		Host.Run(5);
		Assert.False(BonusController.instance.IsActiveBonus(BonusController.BonusType.freeze));
		Assert.True(BonusController.instance.IsActiveBonus(BonusController.BonusType.worker));
		Assert.Contains(worker, UnitsController.instance.Workers);
		Host.Run(10);
		Assert.DoesNotContain(worker, UnitsController.instance.Workers);
	}
}
