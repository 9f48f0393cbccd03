/*
 * Tests items on level L08. Start resets the host, uses a fresh persistent folder and clicks
 * through the menu, the map with cheat mode, and the briefing. Building clicks go to the
 * building's first collider, and One expects exactly one building of a type. The asserts read the
 * Inventory after Aerin picks up parts, after windowItemMulty combines them and after the torch
 * uses the result.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Items: picked up by Aerin, combined in windowItemMulty, needed by the building that uses them (level L08).
public class ItemTests
{
	internal static void Start(string level)
	{
		Host.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "items-" + Guid.NewGuid());
		Scene.Build();
		Host.Step();
		Click("/Intro/btn"); Click("/Menu/buttons/btnPlay");
		Host.Key(KeyCode.F4); Host.Step();
		Click("/Map/Screen/back/Buttons0/" + level, 1); Click("/Map/Screen/back/Buttons0/" + level, 6);
		Click("/UI_windows/windowBriffing/window/footer/button");
	}
	internal static void Click(string path, float wait = 4) => Click(Scene.Find(path), wait);
	internal static void Click(GameObject g, float wait)
	{
		Host.Click(Scene.Clickable(g));
		Host.Run(wait);
	}
	static void Click(Building b, float wait) => Click(b.transform.Find("_colliders/c0").gameObject, wait);
	/// <summary>
	/// Single throws unless the level holds exactly one building of type T.
	/// </summary>
	static T One<T>() where T : Building => BuildingsController.instance.Buildings.OfType<T>().Single();

	[Fact]
	public void TorchPartsMakeTheTorchFireThatTheTorchNeeds()
	{
		Start("L08");
		var torch = One<NeutralTorch>();
		// The first torch click alone raises the torch to level 1 and leaves Aerin waiting.
		Click(torch, 3);
		Assert.Equal(Aerin.UnitState.Wait, UnitsController.instance.MyAerin.CurrentState);
		Assert.Equal(1, torch.Level);

		// Each part opens windowItemMulty. TorchFire exists only after all three parts are
		// confirmed, and then it is the only item.
		foreach (var part in new Building[] { One<Item_Tar>(), One<Item_Vine>(), One<Item_Moss>() })
		{
			Assert.False(Inventory.instance.Get("TorchFire"));
			Click(part, 8);
			Assert.True(windowItemMulty.instance.IsShown());
			Click("/UI_windows/windowItemMulty/window/footer/button_ok", 2);
		}
		Assert.True(Inventory.instance.Get("TorchFire"));
		Assert.Equal(1, Inventory.instance.GetItemsCount());

		// The second torch click uses up TorchFire and raises the torch to level 2.
		Click(torch, 10);
		Assert.Equal(2, torch.Level);
		Assert.False(Inventory.instance.Get("TorchFire"));
	}

	[Fact]
	public void TimedItemLeavesTheHeldOneOfItsKind()
	{
		Start("L08");
		Inventory.instance.Add("Tar");
		// A second Tar is added with 3; after 4 units of run, only one Tar remains.
		Inventory.instance.Add("Tar", 3);
		Host.Run(4);
		Assert.Equal(1, Inventory.instance.GetCount("Tar"));
	}
}
