/*
 * Main menu wiring: Awake hooks the Intro button to Open and each menu button to its action. Play
 * and Exposition first run fade.In with a callback that closes the menu and opens the target; the
 * other buttons show their windows at once.
 */
using System;
using UnityEngine;

// главное меню: видно, пока активен его объект
[Serializable]
public class MenuController : MonoBehaviour
{
	[NonSerialized]
	public static MenuController instance;
	public Animation outro;

	public void Awake()
	{
		instance = this;
		((clickable)GameObject.Find("/Intro").transform.FindChild("btn").GetComponent(typeof(clickable))).OnClick = delegate { Open(); };
		Button("btnPlay").OnClick = delegate { StartCoroutine(fade.instance.In(_MapOpen)); };
		Button("btnExposition").OnClick = delegate { StartCoroutine(fade.instance.In(_ExpositionOpen)); };
		Button("btnAchievements").OnClick = delegate { windowAchivments.instance.Show(); };
		Button("btnProfiles").OnClick = delegate { windowProfiles.instance.Show(); };
		Button("btnOptions").OnClick = delegate { windowOptions.instance.Show(); };
		Button("btnCredits").OnClick = delegate { windowCredits.instance.Show(); };
		Button("btnExit").OnClick = delegate { windowAreYou.instance.Show(); };
	}

	clickable Button(string name)
	{
		// Buttons are found by name under the buttons child; a missing name makes FindChild return
		// null and the lookup throws during Awake.
		return (clickable)transform.FindChild("buttons/" + name).GetComponent(typeof(clickable));
	}

	public void Open()
	{
		gameObject.active = true;
		bgMusic.inst.play("music_mainmenu", true);
		Players.instance.SetMainMenuUserName();
	}

	public void Close()
	{
		bgMusic.inst.stop("music_mainmenu");
		gameObject.active = false;
	}

	public void _MapOpen()
	{
		// Closing first stops the menu music and hides the menu before the map opens.
		Close();
		MapController.instance.Open();
	}

	public void _ExpositionOpen()
	{
		Close();
		Exposition.instance.OpenFromMenu();
	}
}
