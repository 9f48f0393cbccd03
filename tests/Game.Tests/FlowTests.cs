/*
 * Drives the game through its own UI to test level flow: winning, losing, pausing, and per-player
 * progress. Each test resets the host and points persistent data at a new temporary folder, so
 * saved stars, profiles and records never carry over between tests. It then builds the scene and
 * clicks past the intro. Click finds an object by scene path, clicks its clickable part and runs
 * one unit of time so the click takes effect before the next lookup. EnterL11 and Records need
 * cheat mode, switched on with F4 at the map, and Replay needs the named end window to be open.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Level goals, winning and losing, the in-game menu; the menu, the map and the players' progress.
public class FlowTests
{
	/// <summary>
	/// Map button of L11 on the first map page; it is clicked twice each time, once to select the
	/// level and once to enter it.
	/// </summary>
	const string L11 = "/Map/Screen/back/Buttons0/L11";

	static void Click(string path)
	{
		// The single run after the click lets the game react before the caller looks up the next
		// path.
		Host.Click(Scene.Clickable(Scene.Find(path)));
		Host.Run(1);
	}

	/// <summary>
	/// Presence stands for visibility: Shown is true only when Scene.Find returns an object for the
	/// path.
	/// </summary>
	static bool Shown(string path) => Scene.Find(path) != null;

	static void StartToMenu()
	{
		Host.Reset();
		// A GUID-named folder per test keeps one test's profiles, stars and records out of the
		// next.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "flow-" + Guid.NewGuid());
		Scene.Build();
		// One step after Build lets the intro appear before its button is clicked.
		Host.Step();
		Click("/Intro/btn");
	}

	// from the menu to L11 (cheat mode lets a locked level be entered), past the briefing
	static void EnterL11()
	{
		Click("/Menu/buttons/btnPlay");
		// F4 is pressed once the map is open, after btnPlay; the step lets cheat mode take hold
		// before the locked L11 is clicked.
		Host.Key(KeyCode.F4);
		Host.Step();
		Click(L11);
		Click(L11);
		// Five units of run cover the level's loading before the briefing's button is clicked.
		Host.Run(5);
		Click("/UI_windows/windowBriffing/window/footer/button");
	}

	// the task: both stones removed (food from the two piles pays for the second); the worker then runs to the exit
	static void ClearL11(float idle) => Play(idle, ("blockerstone", 12), ("food", 8), ("food", 8), ("blockerstone", 20));

	/// <summary>
	/// Runs idle first, then clicks each named building's first collider in turn and runs the
	/// paired wait after each. With idle 0 the clicks start at once, while ClearL11(80) spends 80
	/// before the same clicks, which is what costs stars.
	/// </summary>
	static void Play(float idle, params (string b, int wait)[] clicks)
	{
		Host.Run(idle);
		foreach (var (b, wait) in clicks)
		{
			Click("/Level/Buildings/" + b + "(Clone)/_colliders/c0");
			Host.Run(wait);
		}
	}

	static void Replay(string window)
	{
		// The window argument names whichever end window is open, winner or looser; six units of
		// run then pass before the new briefing is closed.
		Click("/UI_windows/" + window + "/window/footer/button_replay");
		Host.Run(6);
		Click("/UI_windows/windowBriffing/window/footer/button");
	}

	[Fact]
	public void StarsFollowTheTimeLeftRunningOutOfTimeLosesAndADeliveryCanMeetTheGoal()
	{
		StartToMenu();
		EnterL11();
		// Before any click, the blocker stone carries the task icon, marking it as the level's
		// goal.
		Assert.True(Shown("/Level/Buildings/blockerstone(Clone)/icons/icon_task"));
		ClearL11(0);
		Assert.True(windowWinner.instance.IsShown());
		// Cleared with no idle time, the level shows the third star.
		Assert.True(Shown("/UI_windows/windowWinner/window/content/Stars/star_fly_3"));

		Replay("windowWinner");
		// The same clicks after 80 idle show only the first star, so the stars follow the time
		// left.
		ClearL11(80);
		Assert.True(Shown("/UI_windows/windowWinner/window/content/Stars/star_fly_1"));
		Assert.False(Shown("/UI_windows/windowWinner/window/content/Stars/star_fly_2"));

		Replay("windowWinner");
		// With no clicks for 140, the level is lost: the looser window is shown and the winner
		// window is not.
		Host.Run(140);
		Assert.True(windowLooser.instance.IsShown());
		Assert.False(windowWinner.instance.IsShown());

		// L01's goal, 8 water, is met when the worker brings the second pile home; he then runs to the exit
		Click("/UI_windows/windowLooser/window/footer/button_ok");
		// Back on the map after the loss, L01 is selected and entered, and its cinematic is
		// skipped.
		Click("/Map/Screen/back/Buttons0/L01");
		Click("/Map/Screen/back/Buttons0/L01");
		Click("/Cinematic/back/btnSkip");
		Host.Run(8);
		Click("/UI_windows/windowBriffing/window/footer/button");
		// Ticks the tutorial's dontshow box so that no later hint opens during the clicks.
		Click("/UI/root/tutorial/windowTutorial/window/content/dontshow/cb");
		Play(0, ("water", 12), ("blockerbulksticks", 14), ("blockerpit", 14), ("water", 20));
		Assert.True(windowWinner.instance.IsShown());
	}

	[Fact]
	public void InGameMenuPausesTheLevelUntilResumed()
	{
		StartToMenu();
		EnterL11();
		Click("/UI/root/resources_panel/btnPause");
		// The time is read after pausing, so five units of run must leave it unchanged. After
		// resume, the Click's single run must advance it.
		float t = LevelController.instance.LevelTime;
		Host.Run(5);
		Assert.Equal(t, LevelController.instance.LevelTime);
		Click("/UI_windows/windowInGameMenu/window/content/button_resume");
		Assert.True(LevelController.instance.LevelTime > t);
	}

	/// <summary>
	/// Must start at the menu. Opens profiles, adds a player named by the typed text and selects
	/// it; the step after typing lets the text reach the input before OK.
	/// </summary>
	static void AddPlayer(string name)
	{
		Click("/Menu/buttons/btnProfiles");
		Click("/UI_windows/windowProfiles/window/footer/button_add");
		Host.TypeText(name);
		Host.Step();
		Click("/UI_windows/windowNewPlayer/window/footer/button_ok");
		Click("/UI_windows/windowProfiles/window/footer/button_select");
	}

	// the records table, from the in-game menu of L11 (cheat mode is on)
	static string Records()
	{
		Click(L11);
		Click(L11);
		Host.Run(5);
		Click("/UI_windows/windowBriffing/window/footer/button");
		Click("/UI/root/resources_panel/btnPause");
		Click("/UI_windows/windowInGameMenu/window/content/button_records");
		return Scene.Find("/UI_windows/windowTableOfRecords/window/content/list").GetComponent<tk2dTextMesh>().text;
	}

	[Fact]
	public void WonLevelUnlocksTheNextAndKeepsItsStarsAndRecordForThatPlayer()
	{
		StartToMenu();
		AddPlayer("Ann");
		EnterL11();
		Host.Key(KeyCode.F3);	// cheat mode: a win with three stars
		Host.Run(2);
		// OK on the winner window returns to the map, where L11 must show three stars and L12 must
		// have no lock.
		Click("/UI_windows/windowWinner/window/footer/button_ok");
		Host.Run(2);
		Assert.True(Shown(L11 + "/stars/3/on"));
		Assert.False(Shown("/Map/Screen/back/Buttons0/L12/lock"));

		Click("/Map/Screen/buttons/btnMenu");
		AddPlayer("Bob");
		// The new player becomes current; on the map, L11 is locked again and the records list is
		// empty, so progress is kept per player.
		Assert.Equal("Bob", Scene.Find("/Menu/user/name").GetComponent<tk2dTextMesh>().text);
		Click("/Menu/buttons/btnPlay");
		Assert.True(Shown(L11 + "/lock"));
		Assert.Equal("", Records());
		Click("/UI_windows/windowTableOfRecords/window/footer/button_ok");
		Click("/UI_windows/windowInGameMenu/window/content/button_map");
		Host.Run(2);

		Click("/Map/Screen/buttons/btnMenu");
		Click("/Menu/buttons/btnProfiles");
		// Deletes the selected player, Bob, and selects the one left, Ann. Her stars, her unlocked
		// L12 and her L11 record must all come back.
		Click("/UI_windows/windowProfiles/window/footer/button_delete");
		Click("/UI_windows/windowProfiles/window/footer/button_select");
		Assert.Equal("Ann", Scene.Find("/Menu/user/name").GetComponent<tk2dTextMesh>().text);
		Click("/Menu/buttons/btnPlay");
		Assert.True(Shown(L11 + "/stars/3/on"));
		Assert.False(Shown(L11 + "/lock"));
		Assert.False(Shown("/Map/Screen/back/Buttons0/L12/lock"));
		// Expected record row: the localized level name, two spaces, the score of map location 10
		// (which this assert pairs with L11) and a newline.
		Assert.Equal(LanguageManager_js.GetText("LevelName.L11") + "  " + MapController.instance.Locations[10].score + "\n", Records());
	}
}
