/*
 * Asks for a name, either for a new player or, after ShowCapital, for the capital. While the
 * window is fully opened, OnGUI reads a GUILayout text field and echoes the text into the tk2d
 * name label. OK ignores an empty name, then writes it to the capital's "name" label or adds a
 * player, resets the capital flag and hides.
 */
using UnityEngine;

using System;

// спрашивает имя: нового игрока или столицы
[Serializable]
public class windowNewPlayer : ui_window
{
	static public windowNewPlayer instance;
	private string typed = string.Empty;
	private bool capital;

	public override void Awake() { instance = this; }
	public override void Start()
	{
		((clickable)transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable))).OnClick = ob => Ok();
	}

	public override void Show()
	{
		clickManager.instance.Lock(transform);
		// Each opening starts with an empty name.
		typed = string.Empty;
		ShowTyped();
		base.Show();
	}

	public void ShowCapital()
	{
		// Show does not reset this flag; only Ok clears it.
		capital = true;
		Show();
	}

	public override void Hide()
	{
		clickManager.instance.Unlock();
		base.Hide();
	}

	public void OnGUI()
	{
		// OnGUI runs on every GUI event, so typing is taken only while the window is fully opened.
		if (windowState != WindowState.opened) return;
		typed = GUILayout.TextField(typed);
		ShowTyped();
	}

	public override void Ok()
	{
		// An empty name leaves the window open.
		if (typed == string.Empty) return;
		if (capital) Write(Capital.instance.transform.FindChild("name"), typed);
		else Players.instance.Add(typed);
		capital = false;
		Hide();
	}

	private void ShowTyped()
	{
		Write(transform.FindChild("window/content/name"), typed);
	}

	private void Write(Transform ob, string text)
	{
		tk2dTextMesh t = (tk2dTextMesh)ob.GetComponent(typeof(tk2dTextMesh));
		t.text = text;
		t.Commit();
	}
}
