/*
 * Window shown when a level is lost. It locks clicks while open. OK returns to the map. Replay
 * selects the current level again, fades in through fade.instance, and opens Loading when the fade
 * calls back LoadLevel.
 */
using UnityEngine;

using System;

[Serializable]
public class windowLooser : ui_window
{
	static public windowLooser instance;

	public override void Awake() { instance = this; }
	public override void Start()
	{
		((clickable)transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable))).OnClick = ob => Ok();
		((clickable)transform.FindChild("window/footer/button_replay").GetComponent(typeof(clickable))).OnClick = ob => Restart();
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

	// на карту
	public override void Ok()
	{
		iUI.instance.MapOpen();
		Hide();
	}

	public override void Restart()
	{
		// Selecting the current level's name makes Loading reload this same level.
		MapController.instance.selectedLevel = LevelController.instance.LevelName;
		StartCoroutine(fade.instance.In(LoadLevel));
		Hide();
	}

	public override void LoadLevel()
	{
		Loading.instance.Open();
	}
}
