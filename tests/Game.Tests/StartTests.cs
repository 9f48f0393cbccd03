using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The start's path through the game's own flow: intro -> menu -> map -> L01 -> cinematic -> loading -> briefing -> level.
public class StartTests
{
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
			for (int i = 0; i < 30 && Scene.Find(path) == null; i++) Host.Run(1);
			Host.Click(Scene.Clickable(Scene.Find(path)));
			Host.Run(4);
		}
		Assert.Equal("L01", LevelController.instance.LevelName);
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
		var dir = Path.Combine(Path.GetTempPath(), "texts-" + Guid.NewGuid());
		try
		{
			foreach (var f in Directory.GetFiles(Application.streamingAssetsPath, "*", SearchOption.AllDirectories))
			{
				var to = Path.Combine(dir, Path.GetRelativePath(Application.streamingAssetsPath, f));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(f, to);
			}
			var types = string.Concat(Enum.GetNames(typeof(BuildingsController.buildingType)).Select(t => $"<building type=\"{t}\" x=\"0\" y=\"0\" connectedTo=\"0\"/>"));
			File.WriteAllText(Path.Combine(dir, "Levels/L99.xml"), "<config><backgroundimage filename=\"Level01\"/><waypoints><waypoint index=\"0\" x=\"0\" y=\"0\"/></waypoints>"
				+ $"<buildings>{types}</buildings><settings><timers limit=\"300\" bonuslimit=\"60\"/><bonuses/></settings></config>");
			Application.streamingAssetsPath = dir;
			Host.Reset();
			Scene.Build();
			Host.Step();
			MapController.instance.selectedLevel = "L99";
			Loading.instance.Open();
			Host.Run(15);
			Assert.Equal(217, BuildingsController.instance.Buildings.Length);
			Assert.DoesNotContain(BuildingsController.instance.Buildings.Select(b => b.GetHeader() + " " + b.GetInfoText()), t => Regex.IsMatch(t, "[A-Za-z]"));
		}
		finally
		{
			Application.streamingAssetsPath = null;
			if (Directory.Exists(dir)) Directory.Delete(dir, true);
		}
	}
}
