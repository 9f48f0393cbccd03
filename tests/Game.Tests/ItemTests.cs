using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests
{
	static void Start(string level)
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
	static void Click(string path, float wait = 4) => Click(Scene.Find(path), wait);
	static void Click(GameObject g, float wait)
	{
		Host.Click(Scene.Clickable(g));
		Host.Run(wait);
	}
	static T[] All<T>() where T : Building => BuildingsController.instance.Buildings.OfType<T>().ToArray();

	[Fact]
	public void Probe()
	{
		Start("L08");
		foreach (var b in new Building[] { All<Item_Tar>()[0], All<Item_Vine>()[0], All<Item_Moss>()[0] })
		{
			Click(b.transform.Find("_colliders/c0").gameObject, 8);
			Click("/UI_windows/windowItemMulty/window/footer/button_ok", 2);
		}
		Click(All<NeutralTorch>()[0].transform.Find("_colliders/c0").gameObject, 25);
		var p = All<Item_SmallPage>()[0];
		var before = "" + p.TryReach() + " " + p.WaitingFor + " " + clickManager.instance.Accepts(p.transform)+ UnitsController.instance.MyAerin.CurrentState;
		var c = p.transform.Find("_colliders/c0");
		Host.Click(c.gameObject);
		Assert.Equal("x", before + " | " + UnitsController.instance.MyAerin.CurrentState + " " + p.WaitingFor + " " + Input.mousePosition + " " + c.position + " " + p.Level + " " + p.TryReach() + " " + BuildingsController.instance.ForAerin(p) + " " + UnitsController.instance.MyAerin.CurrentState);
	}
}
