/*
 * Manages the player profile list. Start wires the footer buttons to Add, Select and Delete, and
 * Show locks clicks and refreshes the Players selection. Every close goes through Hide, whether
 * from Select or Close, and Hide reloads user settings and the main menu name before unlocking
 * clicks.
 */
using System;
using UnityEngine;

[Serializable]
public class windowProfiles : ui_window
{
	[NonSerialized]
	public static windowProfiles instance;
	public windowProfiles()
	{
	}
	public override void Awake()
	{
		instance = this;
	}
	public override void Start()
	{
		if (!Application.isPlaying)
		{
			return;
		}
		(base.transform.FindChild("window/footer/button_add").GetComponent(typeof(clickable)) as clickable).OnClick = CompilerGenerated.CallbackAdapter.Adapt(new CompilerGenerated.Callback(this.Add));
		(base.transform.FindChild("window/footer/button_select").GetComponent(typeof(clickable)) as clickable).OnClick = CompilerGenerated.CallbackAdapter.Adapt(new CompilerGenerated.Callback(this.Select));
		(base.transform.FindChild("window/footer/button_delete").GetComponent(typeof(clickable)) as clickable).OnClick = CompilerGenerated.CallbackAdapter.Adapt(new CompilerGenerated.Callback(this.Delete));
	}
	public override void Show()
	{
		clickManager.instance.Lock(base.transform);
		Players.instance.UpdateSelect();
		base.Show();
	}
	public override void Hide()
	{
		UserSettings.instance.Load();
		Players.instance.SetMainMenuUserName();
		clickManager.instance.Unlock();
		base.Hide();
	}
	public override void Add()
	{
		// Profiles are capped at 10. At or above the cap only a log message is written, and the
		// new-player window is not opened.
		if (Players.instance.UserCount >= 10)
		{
			Debug.Log("нельзя создать > 10");
		}
		else
		{
			windowNewPlayer.instance.Show();
		}
	}
	public override void Select()
	{
		// The selected profile becomes active before Hide runs, so the settings reload in Hide
		// happens after the switch.
		Players.instance.SetSelectedAsActive();
		this.Hide();
	}
	public override void Delete()
	{
		Players.instance.Delete();
	}
	public override void Close()
	{
		this.Hide();
	}
}
