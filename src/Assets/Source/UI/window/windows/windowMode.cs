/*
 * Lets the player pick one of four game modes, shown by the "on" child of each mode button. Show
 * preselects LevelController's current mode. Choosing only changes the selection; SetSelectedMode
 * writes it to LevelController. OK opens windowReplay, and Cancel hides the window and unlocks
 * clicks.
 */
using UnityEngine;

using System;

// выбор режима игры (0..3); действует при переигровке уровня
[Serializable]
public class windowMode : ui_window
{
	static public windowMode instance;
	private int selected;

	public override void Awake() { instance = this; }
	public override void Start()
	{
		for (int i = 0; i < 4; i++)
		{
			// Copies the loop variable so each button's lambda keeps its own mode; capturing i
			// would make every button choose 4.
			int m = i;
			((clickable)transform.FindChild("window/content/mode" + i).GetComponent(typeof(clickable))).OnClick = ob => Choose(m);
		}
		((clickable)transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable))).OnClick = ob => windowReplay.instance.Show();
		((clickable)transform.FindChild("window/footer/button_cancel").GetComponent(typeof(clickable))).OnClick = ob => Hide();
	}

	public override void Show()
	{
		clickManager.instance.Lock(transform);
		Choose(LevelController.instance.Mode);
		base.Show();
	}

	public override void Hide()
	{
		clickManager.instance.Unlock();
		base.Hide();
	}

	public void SetSelectedMode()
	{
		// Until this runs, the choice is kept only in this window.
		LevelController.instance.Mode = selected;
	}

	private void Choose(int m)
	{
		selected = m;
		// Exactly one "on" marker stays active: the one for the chosen mode.
		for (int i = 0; i < 4; i++)
			transform.FindChild("window/content/mode" + i + "/on").active = i == m;
	}
}
