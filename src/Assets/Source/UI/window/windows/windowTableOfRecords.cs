/*
 * Lists the current player's best score for each level from the map's locations. The list is built
 * on Show, with clicks locked to the window until OK hides it. Each line is the localized
 * "LevelName.<name>" text, two spaces and the score.
 */
using UnityEngine;

using System;

// лучшие очки текущего игрока за каждый уровень, как их хранит карта
[Serializable]
public class windowTableOfRecords : ui_window
{
	static public windowTableOfRecords instance;

	public override void Awake() { instance = this; }
	public override void Start()
	{
		((clickable)transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable))).OnClick = ob => Hide();
	}

	public override void Show()
	{
		clickManager.instance.Lock(transform);
		string text = string.Empty;
		MapController map = MapController.instance;
		// Locations with a score of 0 are left out, so with no scores the list is empty. Example
		// line: "Forest  120" ending in a newline.
		for (int i = 0; i < map.LocationCount; i++)
			if (map.Locations[i].score > 0)
				text += LanguageManager_js.GetText("LevelName." + map.Locations[i].name) + "  " + map.Locations[i].score + "\n";
		tk2dTextMesh t = (tk2dTextMesh)transform.FindChild("window/content/list").GetComponent(typeof(tk2dTextMesh));
		t.text = text;
		t.Commit();
		base.Show();
	}

	public override void Hide()
	{
		clickManager.instance.Unlock();
		base.Hide();
	}

	// очки уровня попадают на карту через MapController.UpdateInfo
	public void AddScore(int inc)
	{
	}

	public void SaveScore()
	{
	}
}
