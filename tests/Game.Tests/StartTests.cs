/*
 * Tests startup and level loading. One test clicks from the intro to L01, waiting for each button
 * to appear. Others write a level L99 or a config into a copied StreamingAssets folder, point
 * Application.streamingAssetsPath at the copy and open it, then clear the path and delete the
 * folder in finally. Another runs the program's private static Main with console input and output
 * swapped, and checks its replies to mistyped commands.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The start's path through the game's own flow: intro -> menu -> map -> L01 -> cinematic -> loading -> briefing -> level.
public class StartTests
{
	/// <summary>
	/// Copies every file under StreamingAssets into a new GUID-named temp folder, keeping relative
	/// paths, so a test can add or change files without touching the source folder; the caller
	/// deletes the copy.
	/// </summary>
	internal static string CopyOfStreamingAssets()
	{
		var dir = Path.Combine(Path.GetTempPath(), "assets-" + Guid.NewGuid());
		foreach (var f in Directory.GetFiles(Application.streamingAssetsPath, "*", SearchOption.AllDirectories))
		{
			var to = Path.Combine(dir, Path.GetRelativePath(Application.streamingAssetsPath, f));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(f, to);
		}
		return dir;
	}

	// the start's map opens L99 from the assets in dir
	static void OpenL99(string dir)
	{
		// Set before Reset and Build so the new scene reads its assets from dir; selectedLevel
		// then goes straight to Loading, skipping the menu and map clicks.
		Application.streamingAssetsPath = dir;
		Host.Reset();
		Scene.Build();
		Host.Step();
		MapController.instance.selectedLevel = "L99";
		Loading.instance.Open();
		Host.Run(15);
	}

	[Fact]
	public void MenuToLevelL01ShowsItsStartingResources()
	{
		Host.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid());
		Scene.Build();
		Host.Step();
		foreach (var path in new[] { "/Intro/btn", "/Menu/buttons/btnPlay", "/Map/Screen/back/Buttons0/L01", "/Cinematic/back/btnSkip",
			"/UI_windows/windowBriffing/window/footer/button" })
		{
			// Waits up to 30 single runs for each button to appear before clicking it, since later
			// buttons show up only after the screens before them.
			for (int i = 0; i < 30 && Scene.Find(path) == null; i++) Host.Run(1);
			Host.Click(Scene.Clickable(Scene.Find(path)));
			Host.Run(4);
		}
		Assert.Equal("L01", LevelController.instance.LevelName);
		// L01's four starting resources; the panel shows the first, 10, as tree and the fourth, 4,
		// as water.
		Assert.Equal(new[] { 10, 8, 2, 4 }, LevelController.instance.allResources);
		Assert.Equal("10", Scene.Find("/UI/root/resources_panel/back/tree/num").GetComponent<tk2dTextMesh>().text);
		Assert.Equal("4", Scene.Find("/UI/root/resources_panel/back/water/num").GetComponent<tk2dTextMesh>().text);
		Assert.False(windowBriffing.instance.IsShown());
		Assert.False(iUI.instance.IsPaused());
	}

	// a level holding every building type the loader knows; each one's header and info are texts, not keys
	[Fact]
	public void EveryBuildingTheLoaderCreatesHasItsHeaderAndInfoText()
	{
		var dir = CopyOfStreamingAssets();
		try
		{
			// One building element per enum name, all at the origin and linked to waypoint 0, the
			// file's only waypoint.
			var types = string.Concat(Enum.GetNames(typeof(BuildingsController.buildingType)).Select(t => $"<building type=\"{t}\" x=\"0\" y=\"0\" connectedTo=\"0\"/>"));
			File.WriteAllText(Path.Combine(dir, "Levels/L99.xml"), "<config><backgroundimage filename=\"Level01\"/><waypoints><waypoint index=\"0\" x=\"0\" y=\"0\"/></waypoints>"
				+ $"<buildings>{types}</buildings><settings><timers limit=\"300\" bonuslimit=\"60\"/><bonuses/></settings></config>");
			OpenL99(dir);
			Assert.Equal(217, BuildingsController.instance.Buildings.Length);
			// Any Latin letter in a header or info text counts as an unresolved key and fails the
			// test.
			Assert.DoesNotContain(BuildingsController.instance.Buildings.Select(b => b.GetHeader() + " " + b.GetInfoText()), t => Regex.IsMatch(t, "[A-Za-z]"));
		}
		finally
		{
			// Cleared so the copy's path does not leak into later tests.
			Application.streamingAssetsPath = null;
			if (Directory.Exists(dir)) Directory.Delete(dir, true);
		}
	}

	// a mistyped command is answered as an unknown one, and the start reads on
	[Fact]
	public void MistypedCommandsAreAnsweredAndTheStartGoesOn()
	{
		Host.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid());
		// The console reader and writer are saved so finally can restore them even when Main
		// throws.
		var (input, output, text) = (Console.In, Console.Out, new StringWriter());
		try
		{
			// Each line is one command for Main, and the script ends with quit.
			Console.SetIn(new StringReader("wait\nwait x\ntype #x hi\ndrag /Intro/btn 1\ndrag /Intro/btn  1 2\nclick /Intro/btn\nquit\n"));
			Console.SetOut(text);
			// Main is a private static method of Program in the game's assembly, so it is found by
			// reflection and invoked with no arguments.
			typeof(Scene).Assembly.GetType("Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
		}
		finally
		{
			Console.SetIn(input);
			Console.SetOut(output);
		}
		// Exactly the first four commands are answered with "? " followed by the command. The
		// double-spaced drag, the click and quit get no such reply, and the click still leads to
		// the menu.
		Assert.Equal(new[] { "? wait", "? wait x", "? type #x hi", "? drag /Intro/btn 1" }, text.ToString().Split('\n').Where(l => l.StartsWith("? ")).Select(l => l.TrimEnd()));
		Assert.NotNull(Scene.Find("/Menu/buttons/btnPlay"));
	}

	// settings with timers and no bonuses: the level's goals are still set and the level counts as loaded
	[Fact]
	public void LevelWithTimersAndNoBonusesLoadsWhole()
	{
		var dir = CopyOfStreamingAssets();
		try
		{
			File.WriteAllText(Path.Combine(dir, "Levels/L99.xml"), "<config><backgroundimage filename=\"Level01\"/><waypoints><waypoint index=\"0\" x=\"0\" y=\"0\"/></waypoints>"
				+ "<settings><timers limit=\"300\" bonuslimit=\"60\"/></settings><tasks><task building=\"RWater\" condition=\"COLLECT:8\" text=\"Task.L01_1\"/></tasks></config>");
			OpenL99(dir);
			// The bonus time limit comes from bonuslimit 60, and the one task is set, even though
			// settings has no bonuses element.
			Assert.Equal((60, 1), (BonusController.instance.BonusTimeLimit, Tasks.instance.GetTasksCount()));
			Assert.True(iUI.instance.LevelLoaded);
		}
		finally
		{
			Application.streamingAssetsPath = null;
			if (Directory.Exists(dir)) Directory.Delete(dir, true);
		}
	}

	// StreamingAssets/Localization/config.xml moves the logo; read from the folder and, as where the assets are served, from a URL
	[Fact]
	public void LogoDeltaIsReadFromTheConfigOnAPathAndAUrl()
	{
		var dir = CopyOfStreamingAssets();
		try
		{
			Directory.CreateDirectory(Path.Combine(dir, "Localization"));
			File.WriteAllText(Path.Combine(dir, "Localization", "config.xml"), "<config><logoDelta x=\"12\" y=\"30\"/></config>");
			Application.streamingAssetsPath = dir;
			Host.Reset();
			Scene.Build();
			Host.Step();
			// The file's y of 30 comes back negated: (12, 30) is read as (12, -30).
			Assert.Equal(new Vector2(12, -30), Localization.instance.logoDelta);
			Application.streamingAssetsPath = "file://" + dir;
			Localization.instance.logoDelta = Vector2.zero;
			Localization.instance.Awake();
			Host.Step();
			Assert.Equal(new Vector2(12, -30), Localization.instance.logoDelta);
		}
		finally
		{
			Application.streamingAssetsPath = null;
			if (Directory.Exists(dir)) Directory.Delete(dir, true);
		}
	}
}
