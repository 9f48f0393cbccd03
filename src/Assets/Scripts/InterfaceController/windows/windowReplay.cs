/*
 * Confirms a level replay. Ok starts a fade whose callback is LoadLevel, applies the chosen mode,
 * and closes this window and the mode, in-game menu and options windows. LoadLevel saves settings,
 * unloads the current level, reopens the level controller, starts loading its level by name, then
 * updates the timer, prepares sound and shows the briefing.
 */
using System;
using UnityEngine;

[Serializable]
public class windowReplay : ui_window
{
	[NonSerialized]
	public static windowReplay instance;
    public windowReplay()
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
		(base.transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable)) as clickable).OnClick = CompilerGenerated.CallbackAdapter.Adapt(new CompilerGenerated.Callback(this.Ok));
		(base.transform.FindChild("window/footer/button_cancel").GetComponent(typeof(clickable)) as clickable).OnClick = CompilerGenerated.CallbackAdapter.Adapt(new CompilerGenerated.Callback(this.Cancel));
	}
	public override void Show()
	{
		clickManager.instance.Lock(base.transform);
		base.Show();
	}
	public override void Hide()
	{
		clickManager.instance.Unlock();
		base.Hide();
	}
	public override void Ok()
	{
		// LoadLevel runs as the fade's callback, not right away.
		StartCoroutine_Auto(fade.instance.In(new CompilerGenerated.Callback(this.LoadLevel)));
		windowMode.instance.SetSelectedMode();
		this.Hide();
		windowMode.instance.Hide();
		windowInGameMenu.instance.Hide();
		windowOptions.instance.Hide();
	}
	public override void LoadLevel()
	{
		// Settings are saved before the unload, and the new level's name comes from
		// LevelController after Open.
		UserSettings.instance.Save();
		Loader.instance.Unload();
		LevelController.instance.Open();
		StartCoroutine_Auto(Loader.instance.Load(LevelController.instance.LevelName));
		LevelController.instance.UpdateTimer();
		Loading.instance.PrepareSound();
		windowBriffing.instance.Show();
	}
	public override void Cancel()
	{
		this.Hide();
	}
}
