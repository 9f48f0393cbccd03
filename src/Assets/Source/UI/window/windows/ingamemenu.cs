/*
 * Shows a pause menu as a singleton with seven buttons wired in Start. Show does nothing while
 * LevelTime is 0. Otherwise it locks clicks to this window and sets iUI's lockedwindow flag, and
 * Hide clears both. Map, Replay and Exit each hand a callback (open map, LoadLevel, open menu) to
 * a fade coroutine and then hide. Options, GameMode and Records open another window without hiding
 * this one.
 */
using UnityEngine;

using System;
 
[Serializable]
public class windowInGameMenu : ui_window
{
	static public windowInGameMenu instance;

	public override void Awake() { instance = this;	}
	public override void Start()
	{
		((clickable)transform.FindChild("window/content/button_resume").GetComponent(typeof(clickable))).OnClick = ob => Resume();
		((clickable)transform.FindChild("window/content/button_map").GetComponent(typeof(clickable))).OnClick = ob => Map();
		((clickable)transform.FindChild("window/content/button_options").GetComponent(typeof(clickable))).OnClick = ob => Options();
		((clickable)transform.FindChild("window/content/button_records").GetComponent(typeof(clickable))).OnClick = ob => Records();
		((clickable)transform.FindChild("window/content/button_exit").GetComponent(typeof(clickable))).OnClick = ob => Exit();
		((clickable)transform.FindChild("window/content/button_replay").GetComponent(typeof(clickable))).OnClick = ob => Replay();
		((clickable)transform.FindChild("window/content/button_gamemode").GetComponent(typeof(clickable))).OnClick = ob => GameMode();
	}

	public override void Show()
	{
		// Returning here sets neither the click lock nor lockedwindow, so Hide's unlock has
		// nothing of this menu's to undo.
		if(LevelController.instance.LevelTime == 0) return;
		clickManager.instance.Lock(transform);
		iUI.instance.lockedwindow = true;
		base.Show();
	}

	public override void Hide()
	{
		clickManager.instance.Unlock();
		iUI.instance.lockedwindow = false;
		base.Hide();
	}
	
	public override void Resume()
	{
		Hide();
	}
	
	public override void Map()
	{
		// The coroutine runs on this window and receives MapOpen as the action, and Hide then
		// releases the lock and the flag.
		StartCoroutine(fade.instance.In(iUI.instance.MapOpen));
		Hide();
	}
	
	public override void Options()
	{
		// This menu stays shown, so lockedwindow stays true while options are open.
		windowOptions.instance.Show();
	}
	
	public override void GameMode()
	{
		windowMode.instance.Show();
	}

	public override void Records()
	{
		windowTableOfRecords.instance.Show();
	}
	
	public override void Replay()
	{
		StartCoroutine(fade.instance.In(LoadLevel));
		Hide();
	}

	public override void Exit()
	{
		StartCoroutine(fade.instance.In(iUI.instance.MenuOpen));
		Hide();
	}
	
	public override void LoadLevel()
	{
		// Used as the fade callback for Replay.
		Loading.instance.Open();
	}
}
