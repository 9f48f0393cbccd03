/*
 * Options window that toggles the sound and music flags in UserSettings and shows each as an on or
 * an off child. Turning music off stops every tracked loop through bgMusic.stopAll. Turning it on
 * restarts nothing here. Settings are saved whenever the window hides.
 */
using UnityEngine;

using System;

[Serializable]
public class windowOptions : ui_window
{
	static public windowOptions instance;

	public override void Awake() { instance = this; }
	public override void Start()
	{
		((clickable)transform.FindChild("window/content/button_sound").GetComponent(typeof(clickable))).OnClick = ob => SoundSwitch();
		((clickable)transform.FindChild("window/content/button_music").GetComponent(typeof(clickable))).OnClick = ob => MusicSwitch();
		((clickable)transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable))).OnClick = ob => Hide();
	}

	public override void Show()
	{
		clickManager.instance.Lock(transform);
		// Syncs the on and off markers with the saved flags before the window appears.
		Check();
		base.Show();
	}

	public override void Hide()
	{
		// Saves before unlocking clicks, so every close through Hide stores both flags.
		UserSettings.instance.Save();
		clickManager.instance.Unlock();
		base.Hide();
	}

	private void SoundSwitch()
	{
		UserSettings.instance.sound = !UserSettings.instance.sound;
		Check();
	}

	private void MusicSwitch()
	{
		UserSettings.instance.music = !UserSettings.instance.music;
		// bgMusic.play only records loops while music is on, so loops come back only when play is
		// called again.
		if (!UserSettings.instance.music) bgMusic.inst.stopAll();
		Check();
	}

	public override void Check()
	{
		transform.FindChild("window/content/button_sound/on").active = UserSettings.instance.sound;
		transform.FindChild("window/content/button_sound/off").active = !UserSettings.instance.sound;
		transform.FindChild("window/content/button_music/on").active = UserSettings.instance.music;
		transform.FindChild("window/content/button_music/off").active = !UserSettings.instance.music;
	}
}
