/*
 * Tests L01's tutorial hints, the capital-name hint and L13's start cutscene. Enter resets the
 * host, replaces clickManager.instance with a new one, uses a fresh persistent folder, turns cheat
 * mode on and selects the level on the map. L01 then needs its cinematic skipped, and other levels
 * need a second click. Click here does not run the game, so each caller runs it afterwards.
 * RunUntil steps until a condition holds or the given seconds pass at 30 steps per second.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The tutorial hints of L01 and a level's start cutscene with its dialogue.
public class StoryTests
{
	static void Click(GameObject g) => Host.Click(Scene.Clickable(g));
	/// <summary>
	/// A missing path fails with that path in the message, instead of passing null to
	/// Scene.Clickable.
	/// </summary>
	static void Click(string path) => Click(Scene.Find(path) ?? throw new Exception("no " + path));
	static string Text(string path) => Scene.Find(path).GetComponent<tk2dTextMesh>().text;
	static string Hint => Text("/UI/root/tutorial/windowTutorial/window/content/text1");

	static void RunUntil(Func<bool> done, float seconds)
	{
		// t grows by 1/30 per step, so 15 seconds allow about 450 steps.
		for (float t = 0; t < seconds && !done(); t += 1f / 30) Host.Step();
	}

	// from the menu into a level (cheat mode opens a locked one: select, then enter)
	static void Enter(string level)
	{
		Host.Reset();
		// A new clickManager instance keeps click state from an earlier test out of this one.
		clickManager.instance = new clickManager();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "story-" + Guid.NewGuid());
		Scene.Build();
		Host.Step();
		Click("/Intro/btn");
		Host.Run(4);
		Host.Key(KeyCode.F4);
		Click("/Menu/buttons/btnPlay");
		Host.Run(4);
		var map = "/Map/Screen/back/Buttons0/" + level;
		Click(map);
		Host.Run(1);
		if (level == "L01") Click("/Cinematic/back/btnSkip");
		else Click(map);
	}

	static void EnterL01()
	{
		Enter("L01");
		RunUntil(() => windowBriffing.instance.windowState == WindowState.opened, 15);
		Click("/UI_windows/windowBriffing/window/footer/button");
		Host.Run(2);
	}

	/// <summary>
	/// The water resource linked to waypoint 4, the one clicked to answer the first hint.
	/// </summary>
	static Building Water => BuildingsController.instance.Buildings.OfType<RWater>().First(b => b.ConnectedPoint.index == 4);

	[Fact]
	public void L01FirstHintShowsAtStartAndTheNextFollowsTheDeliveryItAsksFor()
	{
		EnterL01();
		Assert.True(Tutorial.instance.IsShown());
		Assert.Equal("Щёлкните по воде и еде - рабочий принесёт их.", Hint);
		// While the first hint is shown, level time stands still through 3 units of run.
		var time = LevelController.instance.LevelTime;
		Host.Run(3);
		Assert.Equal(time, LevelController.instance.LevelTime);

		Click(Water.gameObject);
		Host.Run(1);
		// Clicking the water closes the hint. The next hint, ShowL01_2, appears only after the
		// delivery, within 20 seconds.
		Assert.False(Tutorial.instance.IsShown());
		RunUntil(Tutorial.instance.IsShown, 20);
		Assert.Equal("ShowL01_2", Tutorial.instance.current);
		Assert.Equal("Уберите завалы и засыпьте яму, чтобы пройти дальше.", Hint);
	}

	[Fact]
	public void ClickElsewhereClosesTheHintAndDontShowAgainStopsTheNext()
	{
		EnterL01();
		Click("/UI/root/tutorial/windowTutorial/window/content/dontshow/cb");
		Host.Run(1);
		Assert.True(Tutorial.instance.IsShown() && Tutorial.instance.dontshowagain);
		// A click on a tree, not on the hint, closes the hint and clears show; because
		// dontshowagain is set, the later water delivery brings no hint.
		Click(BuildingsController.instance.Buildings.OfType<RTree>().First().gameObject);
		Host.Run(1);
		Assert.False(Tutorial.instance.IsShown());
		Assert.False(Tutorial.instance.show);
		Click(Water.gameObject);
		Host.Run(20);
		Assert.False(Tutorial.instance.IsShown());
	}

	[Fact]
	public void CapitalHintShowsItsTwoLinesAndClosingItAsksForTheCapitalsName()
	{
		Enter("L11");
		RunUntil(() => windowBriffing.instance.windowState == WindowState.opened, 15);
		Click("/UI_windows/windowBriffing/window/footer/button");
		Host.Run(2);
		// ShowCapital is called directly rather than reached through play.
		Tutorial.instance.ShowCapital();
		Host.Run(1);
		Assert.True(Tutorial.instance.IsShown());
		Assert.Equal("Дайте имя своей столице.", Hint);
		Assert.Equal("Введите название и нажмите OK.", Text("/UI/root/tutorial/windowTutorial/window/content/text2"));
		// Closing the hint with the header's x opens windowNewPlayer to ask for the name.
		Click("/UI/root/tutorial/windowTutorial/window/header/button_x");
		Host.Run(2);
		Assert.True(windowNewPlayer.instance.IsShown());
	}

	[Fact]
	public void StartCutscenePlaysItsEventsInOrderAndItsDialoguePausesItUntilClosed()
	{
		Enter("L13");
		var cinema = CinemaController.instance;
		var level = LevelController.instance.transform;
		var actor = level.Find("CinemaUnits/actor_aerin").GetComponent<Aerin>();
		// actor_aerin is the cutscene's own Aerin under CinemaUnits; the main building's position
		// is saved to compare after the cutscene.
		RunUntil(() => cinema.IsPlaying, 15);
		var main = BuildingsController.instance.Buildings.OfType<MainBuilding>().First().transform;
		var before = main.position;
		Host.Run(1);
		Assert.Equal(Aerin.UnitState.Walk, actor.CurrentState);
		Assert.False(Dialogue.instance.IsShown());

		RunUntil(Dialogue.instance.IsShown, 5);
		// While the dialogue shows, the level is zoomed to 1.2; five more units of run change
		// neither the dialogue, the playing state nor the zoom.
		Assert.Equal(1.2f, level.localScale.x, 3);
		Assert.Equal("Джим, смотри: дорогу к деревне завалило.", Text("/UI/root/cinema_bottom/Dialogue/window/frame/text_back/text"));
		Assert.True(Scene.Find("/UI/root/cinema_bottom/Dialogue/window/frame/anna"));
		var frame = iUI.instance.camUI.WorldToScreenPoint(Scene.Find("/UI/root/cinema_bottom/Dialogue/window/frame").transform.position);
		// The frame's position, mapped through the UI camera, must fall inside the screen.
		Assert.True(frame.x >= 0 && frame.x <= Screen.width && frame.y >= 0 && frame.y <= Screen.height);
		Host.Run(5);
		Assert.True(Dialogue.instance.IsShown() && cinema.IsPlaying);
		Assert.Equal(1.2f, level.localScale.x, 3);

		// Three clicks on the frame's background step through and close the dialogue. The cutscene
		// then ends, the zoom returns to 1, the main building is back in place, the actor is
		// hidden and the briefing follows.
		for (int i = 0; i < 3; i++)
		{
			Click("/UI/root/cinema_bottom/Dialogue/window/frame/bg");
			Host.Run(1);
		}
		Assert.False(Dialogue.instance.IsShown());
		RunUntil(() => !cinema.IsPlaying, 10);
		Assert.Equal(1f, level.localScale.x, 3);
		Assert.Equal(before, main.position);
		Assert.False(actor.gameObject.activeSelf);
		Host.Run(1);
		Assert.True(windowBriffing.instance.IsShown());
	}
}
