/*
 * Drives the level editor the way a user would, through its GUI buttons, text fields and mouse
 * drags, then saves the level and loads it back. Level() writes the loaded level as text, one line
 * per object, so two states can be compared as strings. The second test checks number fields
 * cleared to empty, the goals window's hit area while hidden, and skipping a cutscene that was
 * paused in the editor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The level editor: load a level, edit it through the editor's GUI and the mouse, save it, load it back.
public class EditorTests
{
	static void Gui(string label) { Host.PressGui(label); Host.Step(); }
	/// <summary>
	/// The field is chosen by index among the editor's text fields; field 1 holds the level name,
	/// as Save and Load show.
	/// </summary>
	static void Type(int field, string text) { Host.TypeText(text, field); Host.Step(); }

	// what the level holds: resources, timers, waypoints, buildings, decor, bonuses, goals, cutscenes
	static string Level()
	{
		var lc = LevelController.instance;
		// The first line holds start and maximum resources, level time limits, star limits, the
		// bonus bar limit, the exit point's index (−1 when there is none) and the background.
		var s = new List<string> { string.Join(",", lc.initTreeResource, lc.initFoodResource, lc.initCrystallResource, lc.initWaterResource, lc.treeResourceMax,
			lc.foodResourceMax, lc.crystallResourceMax, lc.waterResourceMax, lc.LevelTimeLimitNorm, lc.LevelTimeLimitPro, lc.Stars3, lc.Stars2,
			BonusController.instance.BonusTimeLimit, lc.WayOut ? lc.WayOut.index : -1, lc.BackgroundImage) };
		// Links are sorted by index, so the order in which points were linked does not change the
		// text.
		s.AddRange(WayPointsController.instance.WayPoints.Select(w => $"wp{w.index} {w.transform.localPosition} > " + string.Join(" ", w.ConnectedWayPoints.Select(c => c.index).OrderBy(i => i))));
		s.AddRange(BuildingsController.instance.Buildings.Select(b => $"{b.GetType().Name} {b.transform.localPosition} L{b.Level} wp{(b.ConnectedPoint ? b.ConnectedPoint.index : -1)} {(b as BlockerBridge)?.BridgeType} {(b as NeutralSnow)?.stoneblocker}"));
		s.AddRange(DecorsController.instance.Decors.Select(d => $"{d.CollectionName}/{d.Name} {d.transform.localPosition}"));
		s.AddRange(BonusController.instance.Bonuses.Select(b => $"{b.Type} {b.Pos}"));
		for (int i = 0; i < Tasks.instance.GetTasksCount(); i++) s.Add(Tasks.instance.GetTask(i).building + ":" + Tasks.instance.GetTask(i).condition + " " + Tasks.instance.GetTask(i).text);
		s.AddRange(CinemaController.instance.cinemations.Select(c => c.name + " " + c.timeLength));
		return string.Join("\n", s);
	}

	[Fact]
	public void EditedLevelSavedAndLoadedBackIsTheSame()
	{
		var dir = StartTests.CopyOfStreamingAssets();	// the editor saves into a copy
		try
		{
			Application.streamingAssetsPath = dir;
			Host.Reset();
			Scene.Build();
			Host.Step();
			Host.Roots.First(r => r.name == "Editor").SetActive(true);	// as the Unity editor turns its object on
			Host.Step();
			Type(1, "L31");
			Gui("Load");
			Host.Run(3);
			Host.Click(Scene.Clickable(Scene.Find("/UI/root/pause/collider")));	// a loaded level waits paused; the editor's timers need it running

			// Fields 2 and 3 of the resources panel set the starting and maximum wood, which are
			// checked as 33 and 90 below.
			Gui("resources"); Type(2, "33"); Type(3, "90");
			Gui("waypoints"); Gui("редактировать точки"); Gui("добавить");
			var wp = WayPointsController.instance.WayPoints.Last();
			var wp5 = WayPointsController.instance.GetByIndex(5);
			Host.Drag(wp.gameObject, wp5.transform.position + new Vector3(20, 0, 0), 1.2f);	// held by another point for a second: linked
			// A quick drag away does not undo the link; the point still has wp5 as its only link
			// afterwards.
			Host.Drag(wp.gameObject, wp5.transform.position + new Vector3(200, 0, 0));
			Gui("buildings"); Gui("редактировать постройки"); Gui("water");
			var water = BuildingsController.instance.Buildings.Last();
			Host.Drag(Scene.Clickable(water.gameObject), wp.transform.position + new Vector3(15, 10, 0));	// snaps to the point
			Gui("энт");
			Host.Drag(Scene.Clickable(BuildingsController.instance.Buildings.Last().gameObject), WayPointsController.instance.GetByIndex(3).transform.position);
			Gui("decor"); Gui("редактировать декор"); Gui("decorpalm");
			Host.Drag(DecorsController.instance.Decors[0].gameObject, wp5.transform.position + new Vector3(0, 100, 0));
			Gui("time"); Type(2, "420"); Type(7, "45"); Gui("speed");
			Gui("background"); Gui("Level21");	// listed from StreamingAssets/Backgrounds

			Assert.Equal(new[] { wp5 }, wp.ConnectedWayPoints);
			Assert.Equal((wp, wp.transform.position), (water.ConnectedPoint, water.transform.position));
			Assert.Equal((33, 90, 420, 45), (LevelController.instance.initTreeResource, LevelController.instance.treeResourceMax,
				LevelController.instance.LevelTimeLimitNorm, LevelController.instance.Stars3));
			var edited = Level();
			Assert.Contains("EL1_1/decorpalm (100.0, 190.0, 0.0)", edited);
			// The fields are type, position, level, linked point, bridge type and snow's
			// stoneblocker; an empty field belongs to another type.
			Assert.Contains("BlockerBridge (100.0, -110.0, 0.0) L0 wp2 1", edited);
			Assert.Contains("NeutralSnow (-100.0, 90.0, 0.0) L0 wp4  True", edited);
			Assert.Contains("BlockerAnt (300.0, -110.0, 0.0) L0 wp3", edited);
			Assert.Contains(",Level21\n", edited);

			Type(1, "L98");
			Gui("Save");
			Gui("Load");
			Host.Run(3);
			Assert.Equal("L98", LevelController.instance.LevelName);
			// The whole snapshot must come back the same after save and load, not only the edited
			// values.
			Assert.Equal(edited, Level());
			Assert.NotNull(Scene.Find("/Level/Map/Background"));
			Assert.Equal("idle_1", BuildingsController.instance.Buildings.OfType<BlockerAnt>().Single().transform.Find("ModelHolder/ant").animation.playing);
		}
		finally
		{
			// The copy is removed and the path restored even when an assert fails, so later tests
			// read the real StreamingAssets.
			Application.streamingAssetsPath = null;
			if (Directory.Exists(dir)) Directory.Delete(dir, true);
		}
	}

	// a lamp's fog number and a well's amount cleared to type anew; the goals window off; a cutscene paused in the editor, then skipped
	[Fact]
	public async System.Threading.Tasks.Task ClearedNumberFieldsTakeZeroAndAPausedCutsceneStillSkips()
	{
		Host.Reset();
		Scene.Build();
		Host.Step();
		Host.Roots.First(r => r.name == "Editor").SetActive(true);
		Host.Step();
		Type(1, "L13");
		Gui("Load");
		Host.Run(3);
		Host.Click(Scene.Clickable(Scene.Find("/UI/root/pause/collider")));

		Gui("buildings");
		var lamp = (NeutralLamp)BuildingsController.instance.Add(BuildingsController.buildingType.neutrallamp);
		Host.Click(Scene.Clickable(lamp.gameObject));
		// Typing 7 and then clearing the field must leave 0.
		Type(3, "7"); Type(3, "");
		var well = (NeutralWell)BuildingsController.instance.Add(BuildingsController.buildingType.neutralwell);
		Host.Click(Scene.Clickable(well.gameObject));
		Type(3, "5"); Type(3, "");
		Assert.Equal((0, 0), (lamp.LampNum, well.GetAmount()));

		Host.Drag(Scene.Clickable(lamp.gameObject), Camera.main.ScreenToWorldPoint(new Vector3(450, Screen.height - 150, 0)));	// where the goals window stands when shown
		Host.Step();
		// The hidden goals window's area does not count as GUI under the mouse, so the lamp can be
		// dragged there.
		Assert.False(EditorController.MouseOnGUI);

		Gui("start"); Gui("Cinema"); Gui("Play");
		Host.Run(1.5f);	// the camera is moving
		Gui("Pause");
		// The skip runs on another thread with a 20 s limit; if it never returns, WaitAsync throws
		// TimeoutException and the test fails instead of hanging.
		await System.Threading.Tasks.Task.Run(() => { Host.Click(Scene.Clickable(Scene.Find("/UI/root/cinema_skip/btn"))); Host.Run(2); }).WaitAsync(TimeSpan.FromSeconds(20));
		// After the skip the level's scale is back to 1, to three decimals.
		Assert.Equal(1f, LevelController.instance.transform.localScale.x, 3);

		Type(0, "");	// every field cleared, the cutscene's length among them
		Assert.Equal(0, CinemaController.instance.cinemations[CinemaController.instance.cinemationActive].timeLength);
	}
}
