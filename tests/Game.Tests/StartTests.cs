using System;
using System.IO;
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
}
