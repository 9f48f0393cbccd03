/*
 * Starts a level from a fresh scene by clicking its own UI, then clicks piles and buildings and
 * checks resources after game time has run. Play waits up to 40 runs of 0.5 s for each button to
 * appear before clicking it. For L01 it skips the cutscene, and for other levels it clicks the map
 * button a second time. L.allResources and the HUD count are compared; wood is the first element
 * of allResources, as the HUD's "tree" text shows.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Workers gather piles into the HUD's counts; paid repairs raise a building's level, generators then produce.
public class EconomyTests
{
	static LevelController L => LevelController.instance;

	static void Play(string level)
	{
		Host.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "economy-" + Guid.NewGuid());
		Scene.Build();
		Host.Step();
		var map = "/Map/Screen/back/Buttons0/" + level;
		var paths = level == "L01" ? new[] { "/Intro/btn", "/Menu/buttons/btnPlay", map, "/Cinematic/back/btnSkip" }
			: new[] { "/Intro/btn", "/Menu/buttons/btnPlay", map, map };	// cheat mode (F4) opens a locked level: select, then enter
		foreach (var path in paths.Append("/UI_windows/windowBriffing/window/footer/button"))
		{
			// F4 is pressed right before Play, so cheat mode is on when the map opens.
			if (path == "/Menu/buttons/btnPlay") Host.Key(KeyCode.F4);
			for (int t = 0; t < 40 && !Scene.Find(path); t++) Host.Run(0.5f);
			Host.Click(Scene.Clickable(Scene.Find(path)));
			Host.Run(1);
		}
	}

	static T Get<T>(int n = 0) where T : Building => BuildingsController.instance.Buildings.OfType<T>().ElementAt(n);
	static void Click(Building b) => Host.Click(Scene.Clickable(b.gameObject));
	static string Hud(string res) => Scene.Find("/UI/root/resources_panel/back/" + res + "/num").GetComponent<tk2dTextMesh>().text;

	[Fact]
	public void ClickedPileIsCarriedHomeAndCounted()
	{
		Play("L01");
		var pile = Get<RTree>();
		Click(pile);
		Host.Run(8);
		// A destroyed pile converts to false, so this checks that it was picked up.
		Assert.False(pile);
		Assert.Equal(new[] { 12, 8, 2, 4 }, L.allResources);
		Assert.Equal("12", Hud("tree"));
	}

	[Fact]
	public void BusyWorkerTakesQueuedClickLaterAndUnreachablePileSendsNoOne()
	{
		Play("L05");
		var crystal = Get<RCrystall>();
		var far = Get<RTree>(1);
		Click(Get<RFood>());
		Click(crystal);
		// The only worker is busy with the food, so the crystal waits in the stack. The
		// unreachable tree gets nopath and is never queued.
		Assert.True(UnitsController.instance.IsBuildingInStack(crystal));
		Click(far);
		Assert.Equal(Building.ReachableType.nopath, far.reachableType);
		Assert.False(UnitsController.instance.IsBuildingInStack(far));
		Host.Run(15);
		Assert.False(crystal);
		Assert.Equal(new[] { 10, 2, 10, 5 }, L.allResources);
		// The far tree still exists and has no WaitingFor set.
		Assert.True(far && far.WaitingFor == null);
	}

	[Fact]
	public void PaidRepairRaisesLevelAndTakesCostUnpaidLeavesBoth()
	{
		Play("L05");
		var workshop = Get<Workshop>();
		Click(workshop);
		Assert.Equal(new[] { 6, 0, 4, 5 }, L.allResources);
		Host.Run(8);
		Assert.Equal(1, workshop.Level);

		var mine = Get<Mine>();
		Click(mine);
		Host.Run(1);
		// The unpaid mine stays at level 0, and the resources stay 6, 0, 4, 5, as after the
		// workshop.
		Assert.Equal(0, mine.Level);
		Assert.Null(mine.WaitingFor);
		Assert.Equal(new[] { 6, 0, 4, 5 }, L.allResources);
		Assert.Contains("Не хватает: 4 дерева", string.Concat(Scene.Show(Scene.Find("/UI/root/buildingInfo_panel"))));

		Host.Run(13);
		// Wood rises from 6 to 7 without another click: the repaired building produces on its own.
		Assert.Equal(7, L.treeResource);
	}
}
