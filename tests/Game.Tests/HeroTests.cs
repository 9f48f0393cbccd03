/*
 * Checks how Jim, the healer and Aerin take building jobs on level L07, which Play opens through
 * the menu with cheat mode after a reset and a fresh persistent folder. The Click overloads click
 * a path, an object or a building and then run for the given time. Get picks the nth building of a
 * type from the controller's list, and Has tells whether a building is still in that list. Until
 * steps the game until a condition holds, for at most 1800 steps. Liana adds a liana at run time
 * and links it to a waypoint, so a test can place a job where it needs one.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Jim and the healer serve the buildings given to them; a hero not in the level refuses the click.
public class HeroTests
{
	static UnitsController U => UnitsController.instance;

	static void Play(string level)
	{
		Host.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "heroes-" + Guid.NewGuid());
		Scene.Build();
		Host.Step();
		Click("/Intro/btn", 4); Click("/Menu/buttons/btnPlay", 4);
		Host.Key(KeyCode.F4); Host.Step();	// cheat mode opens a locked level
		// The first click selects the level and the second enters it; ten units of run cover
		// loading before the briefing is closed.
		Click("/Map/Screen/back/Buttons0/" + level, 1); Click("/Map/Screen/back/Buttons0/" + level, 10);
		Click("/UI_windows/windowBriffing/window/footer/button", 4);
	}
	static void Click(string path, float wait) => Click(Scene.Find(path), wait);
	static void Click(GameObject g, float wait) { Host.Click(Scene.Clickable(g)); Host.Run(wait); }
	static void Click(Building b, float wait = 0) => Click(b.gameObject, wait);
	/// <summary>
	/// n counts only buildings of type T, in list order, so Get&lt;BlockerMonster&gt;(2) is the
	/// third monster; ElementAt throws when there are fewer.
	/// </summary>
	static T Get<T>(int n = 0) where T : Building => BuildingsController.instance.Buildings.OfType<T>().ElementAt(n);
	static bool Has(Building b) => BuildingsController.instance.Buildings.Contains(b);
	/// <summary>
	/// The cap of 1800 steps ends the loop even if the condition never holds; the asserts after it
	/// then decide the test.
	/// </summary>
	static void Until(Func<bool> done) { for (int n = 0; n < 1800 && !done(); n++) Host.Step(); }
	static WayPoint Point(int index) => WayPointsController.instance.GetByIndex(index);
	static Building Liana(int point)
	{
		var liana = BuildingsController.instance.Add(BuildingsController.buildingType.neutralliana);	// as the editor adds one
		// The linked waypoint is the point a hero goes to for this liana.
		liana.ConnectedPoint = Point(point);
		return liana;
	}

	[Fact]
	public void JimDrivesOffMonstersOnlyOnceHisNestStandsQueuedOneNextThenGoesHome()
	{
		Play("L07");
		var troll = Get<BlockerMonster>(0);
		var wolf = Get<BlockerMonster>(2);
		Click(troll, 1);
		// Before Jim's nest is built, the troll has no path, shows Jim's cursor, no Jim exists and
		// nothing waits on the troll.
		Assert.Equal(Building.ReachableType.nopath, troll.reachableType);
		Assert.Equal(cursor.CursorState.jim, troll.CursorState);
		Assert.Null(U.MyJim);
		Assert.Null(troll.WaitingFor);
		Assert.Equal(new[] { 0, 20, 12, 12 }, LevelController.instance.allResources);

		// Building the nest raises it to level 1 and brings out Jim, who waits.
		Click(Get<JimPlace>(), 12);
		Assert.Equal(1, Get<JimPlace>().Level);
		var jim = U.MyJim;
		Assert.Equal(Jim.UnitState.Wait, jim.CurrentState);

		Click(troll, 1);
		Assert.Equal(Jim.UnitState.Fly, jim.CurrentState);
		Assert.Equal(jim, troll.WaitingFor);
		// Together, the nest and the troll job cost 7, 4 and 5 of the last three resources:
		// {0,20,12,12} becomes {0,13,8,7}.
		Assert.Equal(new[] { 0, 13, 8, 7 }, LevelController.instance.allResources);
		// Jim is busy, so the wolf is queued with reachable type nojim. The two clicks cost 2 and
		// 4 once, taking {0,13,8,7} to {0,11,4,7}.
		Click(wolf);
		Click(wolf);
		Assert.Equal(Building.ReachableType.nojim, wolf.reachableType);
		Assert.True(U.IsBuildingInStack(wolf));
		Assert.Null(wolf.WaitingFor);
		Assert.Equal(new[] { 0, 11, 4, 7 }, LevelController.instance.allResources);	// paid once, when queued

		// Once the troll is gone, Jim takes the queued wolf. After the wolf he is back waiting and
		// hidden, and nothing more is charged.
		Host.Run(9);
		Assert.False(Has(troll));
		Assert.Equal(jim, wolf.WaitingFor);
		Host.Run(15);
		Assert.False(Has(wolf));
		Assert.True(Has(Get<BlockerMonster>()));	// the healer's flower is not Jim's
		Assert.Equal(Jim.UnitState.Wait, jim.CurrentState);
		Assert.False(jim.gameObject.activeSelf);
		Assert.Equal(new[] { 0, 11, 4, 7 }, LevelController.instance.allResources);
	}

	[Fact]
	public void HealerAbsentRefusesTheFlower()
	{
		Play("L07");
		var venus = Get<BlockerMonster>(1);
		Click(venus, 1);
		// Without the healer's place, the flower has no path and shows the healer's cursor.
		Assert.Equal(Building.ReachableType.nopath, venus.reachableType);
		Assert.Equal(cursor.CursorState.healer, venus.CursorState);
		Assert.Null(venus.WaitingFor);

		var liana = BuildingsController.instance.Add(BuildingsController.buildingType.neutralliana);	// as the editor adds one
		liana.ConnectedPoint = WayPointsController.instance.GetByIndex(1);
		Click(liana, 1);
		Assert.NotNull(U.MyAerin);
		Assert.Equal(U.MyAerin, liana.WaitingFor);	// with no healer the liana is Aerin's
		Host.Run(15);
		Click(Get<HealerPlace>(), 12);
		Click(liana, 1);
		Assert.Equal(U.MyHealer, liana.WaitingFor);	// once the healer stands, it is hers
	}

	[Fact]
	public void HeroesOnTheWayHomeTakeAJobAtThePointAhead()
	{
		Play("L07");
		Click(Get<JimPlace>(), 12);
		var jim = U.MyJim;
		var wolf = Get<BlockerMonster>(2);
		// Jim is sent at the troll, and the loop stops once he is heading home at waypoint 3,
		// where the wolf is then linked.
		Click(Get<BlockerMonster>(0));
		Until(() => jim.CurrentState == Jim.UnitState.GoBack && jim.currentPosition == Point(3));	// flying home from the troll
		wolf.ConnectedPoint = Point(3);	// as the editor links it
		Click(wolf, 1);
		// Jim takes the wolf on his way home, and the wolf is gone within 8 units of run.
		Assert.Equal(jim, wolf.WaitingFor);
		Host.Run(8);
		Assert.False(Has(wolf));

		var aerin = U.MyAerin;
		// Aerin is sent to a liana at point 2 and caught walking home at point 1. A second liana
		// is added at point 1; she takes it and raises it to level 1.
		Click(Liana(2), 1);
		Until(() => aerin.CurrentState == Aerin.UnitState.GoBack && aerin.currentPosition == Point(1));	// walking home from it
		var liana = Liana(1);
		Click(liana, 1);
		Assert.Equal(aerin, liana.WaitingFor);
		Host.Run(8);
		Assert.Equal(1, liana.Level);
	}

	[Fact]
	public void AerinStopsAtTheEndOfALegShorterThanAStep()
	{
		Play("L07");
		Point(2).transform.position = Point(1).transform.position + new Vector3(0, 5, 0);	// as the editor drags it
		// Point 2 now lies 5 units above point 1. After 2 units of run, Aerin must stand exactly
		// on point 2, having neither stopped short of it nor passed it.
		Click(Liana(2), 2);
		Assert.Equal(Point(2), U.MyAerin.currentPosition);
		Assert.Equal(Point(2).transform.position, U.MyAerin.transform.position);
	}
}
