/*
 * Tests decorations and weather through the map and through the level editor. Play works out a
 * level's map page from its number, pages up until the button exists, selects and enters the
 * level, skips any cinematic and closes the briefing. The first test checks the decor values read
 * for L21, and checks that snow on L31 stops at the map. The second test sets a comma-decimal
 * culture, loads and saves levels in a copied assets folder through the editor's GUI, and checks
 * that scales and camera moves survive; it restores the culture and path in finally.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Weather and decor: a level's decorations come from its XML; snow falls on levels 31-40 and stops when the level is left.
public class WeatherTests
{
	static void Click(string path) { Host.Click(Scene.Clickable(Scene.Find(path))); Host.Run(3); }

	// from the map, up to the level's page, through the comic and the briefing
	static void Play(string level)
	{
		// Fifteen levels per page: L21 gives (21 - 1) / 15 = 1, so Buttons1, and L31 gives 30 / 15
		// = 2, so Buttons2.
		var button = "/Map/Screen/back/Buttons" + (int.Parse(level.Substring(1)) - 1) / 15 + "/" + level;
		// Stops after three presses of up even if the button is still missing.
		for (int p = 0; p < 3 && Scene.Find(button) == null; p++) Click("/Map/Screen/buttons/up");
		Click(button);
		Click(button);
		Host.Run(3);
		// Only a level with a cinematic shows btnSkip.
		if (Scene.Find("/Cinematic/back/btnSkip") != null) { Click("/Cinematic/back/btnSkip"); Host.Run(3); }
		Click("/UI_windows/windowBriffing/window/footer/button");
	}

	[Fact]
	public void DecorComesFromTheLevelAndSnowFallsOnLevel31UntilLeft()
	{
		Host.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "weather-" + Guid.NewGuid());
		Scene.Build();
		Host.Step();
		Click("/Intro/btn");
		Click("/Menu/buttons/btnPlay");
		Host.Key(KeyCode.F4);	// the cheat that opens every level
		Play("L21");
		var decors = DecorsController.instance.Decors;
		Assert.Equal(10, decors.Length);
		// decors[0] is decorpalm from collection EL1_1, at local position (-580, 95, -5) with
		// scale 1.2.
		Assert.Equal(("EL1_1", "decorpalm", new Vector3(-580, 95, -5), 1.2f), (decors[0].CollectionName, decors[0].Name, decors[0].transform.localPosition, decors[0].Scale));
		Assert.Equal((-1f, 200, (byte)200, (byte)180), (decors[1].ScaleX, decors[2].DecorLight, decors[4].DecorColor.g, decors[8].DecorColor.a));
		Assert.Equal(30f, ((DecorFoam)decors[7]).LAngle, 3);
		Assert.Equal("wind", decors[0].GetComponentInChildren<Animator>().state);

		Click("/UI/root/resources_panel/btnPause");
		Click("/UI_windows/windowInGameMenu/window/content/button_map");
		Play("L31");
		var snow = Rainfall.instance.transform.Find("snow_particles").GetComponent<ParticleSystem>();
		// Allows up to 900 steps for the snow to start.
		for (int i = 0; i < 900 && !snow.isPlaying; i++) Host.Step();
		Assert.True(snow.isPlaying);
		Assert.False(Rainfall.instance.transform.Find("rain_particles").GetComponent<ParticleSystem>().isPlaying);
		Click("/UI/root/resources_panel/btnPause");
		Click("/UI_windows/windowInGameMenu/window/content/button_map");
		// Leaving for the map stops the snow.
		Assert.False(snow.isPlaying);
	}

	// under a comma-decimal locale the levels' fractions load as written, and the editor saves them so that they load back
	[Fact]
	public void FractionsLoadAndSaveAlikeUnderACommaLocale()
	{
		var (culture, dir) = (CultureInfo.CurrentCulture, StartTests.CopyOfStreamingAssets());	// the editor saves into a copy
		try
		{
			Application.streamingAssetsPath = dir;
			// de-DE writes decimals with a comma, so culture-dependent parsing or formatting would
			// read or write 1.2 differently.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			Host.Reset();
			Scene.Build();
			Host.Step();
			// Activating the Editor root brings up its GUI, which takes a typed level name and a
			// button press.
			Host.Roots.First(r => r.name == "Editor").SetActive(true);
			Host.Step();
			// Types the level name, presses the named GUI button and runs 3 units so the load or
			// save completes.
			void Level(string name, string button) { Host.TypeText(name, 1); Host.Step(); Host.PressGui(button); Host.Step(); Host.Run(3); }
			// Collects, across every cinematic, each cameraMove's end x and its start and end
			// scales, so they can be compared after a save and reload.
			var camera = () => CinemaController.instance.cinemations.SelectMany(c => c.cinema.Cast<CinemaEvent>()).Where(e => e.type == cinemaTypes.cameraMove)
				.Select(e => (e.camEndPos.x, e.camStartScale, e.camEndScale)).ToArray();
			Level("L21", "Load");
			Assert.Equal(1.2f, DecorsController.instance.Decors[0].Scale);
			// L97 and L96 are written into the copy and loaded back, and must give the same values
			// as L21 and L13.
			Level("L97", "Save");
			Level("L97", "Load");
			Assert.Equal(1.2f, DecorsController.instance.Decors[0].Scale);
			Level("L13", "Load");
			var moves = new[] { (-200f, 1f, 1.2f), (0f, 1.2f, 1f) };
			Assert.Equal(moves, camera());
			Level("L96", "Save");
			Level("L96", "Load");
			Assert.Equal(moves, camera());
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
			Application.streamingAssetsPath = null;
			if (Directory.Exists(dir)) Directory.Delete(dir, true);
		}
	}
}
