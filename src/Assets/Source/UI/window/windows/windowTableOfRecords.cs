using UnityEngine;

using System;
using System.Collections.Generic;

// Best score of each level; the score of the level being played is added up until it is saved.
[Serializable]
public class windowTableOfRecords : ui_window
{
	static public windowTableOfRecords instance;
	public SortedDictionary<string, int> records = new SortedDictionary<string, int>();
	private int score;

	public override void Awake() { instance = this; }
	public override void Start()
	{
		((clickable)transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable))).OnClick = ob => Hide();
	}

	public override void Show()
	{
		clickManager.instance.Lock(transform);
		string text = string.Empty;
		foreach (KeyValuePair<string, int> r in records)
			text += LanguageManager_js.GetText("LevelName." + r.Key) + "  " + r.Value + "\n";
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

	public void AddScore(int inc)
	{
		score += inc;
	}

	public void SaveScore()
	{
		string level = LevelController.instance.LevelName;
		int best;
		if (score > 0 && (!records.TryGetValue(level, out best) || best < score))
			records[level] = score;
		score = 0;
	}
}
