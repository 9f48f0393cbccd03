/*
 * Announces a newly opened exhibition item. The title and description come from the localized
 * "Achievements.<item>" and "Achievements.<item>_desc" texts, and the sprite named after the item
 * is shown. While the window is shown, clicks are locked to it. The OK button hides it and unlocks
 * clicks.
 */
using UnityEngine;

using System;

[Serializable]
public class windowItem : ui_window
{
	static public windowItem instance;

	public override void Awake() { instance = this; }
	public override void Start()
	{
		((clickable)transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable))).OnClick = ob => Hide();
	}

	// только что открытый экспонат выставки
	public override void Show(string item)
	{
		SetText("window/header/itemname", LanguageManager_js.GetText("Achievements." + item));
		SetText("window/content/text", LanguageManager_js.GetText("Achievements." + item + "_desc"));
		((tk2dSprite)transform.FindChild("window/content/item").GetComponent(typeof(tk2dSprite))).SetSprite(item);
		// Show(string) fills the window first, then calls Show(), which locks clicks.
		Show();
	}

	public override void Show()
	{
		clickManager.instance.Lock(transform);
		base.Show();
	}

	public override void Hide()
	{
		clickManager.instance.Unlock();
		base.Hide();
	}

	private void SetText(string path, string text)
	{
		// Commit is needed after changing a tk2d text so the mesh shows the new text.
		tk2dTextMesh t = (tk2dTextMesh)transform.FindChild(path).GetComponent(typeof(tk2dTextMesh));
		t.text = text;
		t.Commit();
	}
}
