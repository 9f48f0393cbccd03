/*
 * Plays level L12 through its own UI, starting from a fresh scene. EnterL12 resets the host and
 * points persistentDataPath at a new temp folder. It then clicks through intro, menu and map with
 * cheat mode (F4) and starts the level from the briefing. Each test clicks buildings, lets game
 * time run, and checks buildings, units and the resource texts of the HUD.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Blockers and the neutral buildings' chains, played on L12.
public class BlockerTests
{
	static void EnterL12()
	{
		Host.Reset();
		// A fresh folder per run keeps anything one test writes there away from the next.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "blockers-" + Guid.NewGuid());
		Scene.Build();
		Host.Step();
		Click("/Intro/btn"); Click("/Menu/buttons/btnPlay");
		Host.Key(KeyCode.F4); Host.Step();
		// The map button is clicked twice: the first click selects the level, and the second,
		// after 6 s, enters it.
		Click("/Map/Screen/back/Buttons0/L12", 1); Click("/Map/Screen/back/Buttons0/L12", 6);
		Click("/UI_windows/windowBriffing/window/footer/button", 1);
	}
	static void Click(string path, float wait = 4) => Click(Scene.Find(path), wait);
	static void Click(Building b, float wait) => Click(b.transform.Find("_colliders/c0").gameObject, wait);
	static void Click(GameObject g, float wait)
	{
		Host.Click(Scene.Clickable(g));
		// The wait is game time run by the host after the click, so the units can act before the
		// asserts.
		Host.Run(wait);
	}
	static T First<T>() where T : Building => BuildingsController.instance.Buildings.OfType<T>().First();
	static string Hud(string res) => Scene.Find("/UI/root/resources_panel/back/" + res + "/num").GetComponent<tk2dTextMesh>().text;

	[Fact]
	public void AFallenTreeIsClearedOnlyWithItsCostAndThenOpensThePath()
	{
		EnterL12();
		var tree = First<BlockerTree>();
		var totem = First<BlockerEvilTotem>();
		for (int i = 0; i < 65; i++) { Host.Key(KeyCode.LeftShift); Host.Key(KeyCode.F5); Host.Step(); }	// cheat keys: 66 food down to 1, the tree asks 2
		Click(tree, 8);
		Click(totem, 2);	// behind the tree: Aerin has no way there
		Assert.Equal(Worker.UnitState.Wait, UnitsController.instance.Workers[0].CurrentState);
		Assert.Equal(Aerin.UnitState.Wait, UnitsController.instance.MyAerin.CurrentState);
		Assert.Equal(new[] { "20", "1" }, new[] { Hud("tree"), Hud("food") });

		Host.Key(KeyCode.F5); Host.Step();
		Click(tree, 12);
		// Unity's == compares a destroyed object equal to null, so this checks that the tree was
		// removed.
		Assert.True(tree == null);
		Assert.Equal(new[] { "23", "0" }, new[] { Hud("tree"), Hud("food") });	// its 3 wood brought home
		Click(totem, 12);
		Assert.True(totem == null);
	}

	[Fact]
	public void ThePondTempleDoorOpensOnlyOnceBothTemplesAreRepaired()
	{
		EnterL12();
		var door = First<BlockerPondTempleDoor>();
		var temples = BuildingsController.instance.Buildings.OfType<NeutralPondTemple>().ToArray();
		Click(temples[0], 16);
		Click(door, 2);
		// Before both temples are repaired, clicking the door leaves its level at 0 and sets no
		// WaitingFor.
		Assert.Equal(0, door.Level);
		Assert.Null(door.WaitingFor);

		Click(temples[1], 16);
		// Repairing the second temple alone raises the door to level 1. Only the paid click then
		// takes it to 2.
		Assert.Equal(1, door.Level);
		Click(door, 10);
		Assert.Equal(2, door.Level);
		Assert.Equal(new[] { "10", "16", "22" }, new[] { Hud("tree"), Hud("food"), Hud("crystall") });	// 2 x (20 food, 20 crystal), door 10 wood, 10 food
	}
}
