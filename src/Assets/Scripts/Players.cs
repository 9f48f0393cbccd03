/*
 * Keeps the profile list in memory and on disk: Awake loads it, and Add, SetSelectedAsActive and
 * Delete change it and rewrite it through SaveList. selected is the row highlighted in the
 * profiles window and may differ from Current until SetSelectedAsActive. UserSettings is saved
 * before the active user changes and loaded after.
 */
using System;
using System.IO;
using UnityEngine;

// профили игроков: список имён и текущий игрок (players.txt: первая строка - номер текущего, далее имена)
[Serializable]
public class Players : MonoBehaviour
{
	[NonSerialized]
	public static Players instance;
	public string[] Users = new string[0];
	public int Current = -1;
	private int selected;

	string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "players.txt"); }
	}

	public void Awake()
	{
		instance = this;
		// With no file the list stays empty and Current stays -1.
		if (!File.Exists(FilePath)) return;
		string[] lines = File.ReadAllLines(FilePath);
		Current = int.Parse(lines[0]);
		Users = new string[lines.Length - 1];
		System.Array.Copy(lines, 1, Users, 0, Users.Length);
		selected = Current;
	}

	public void Start()
	{
		UserSettings.instance.Load();
	}

	void SaveList()
	{
		string[] lines = new string[Users.Length + 1];
		lines[0] = Current.ToString();
		Users.CopyTo(lines, 1);
		File.WriteAllLines(FilePath, lines);
	}

	public int UserCount
	{
		get { return Users.Length; }
	}

	public string CurrentName
	{
		get { return Current < 0 ? string.Empty : Users[Current]; }
	}

	// новый игрок сразу становится текущим
	public void Add(string name)
	{
		UserSettings.instance.Save();
		System.Array.Resize(ref Users, Users.Length + 1);
		Users[Users.Length - 1] = name;
		Current = selected = Users.Length - 1;
		SaveList();
		UserSettings.instance.Load();
		UpdateSelect();
		SetMainMenuUserName();
	}

	public void Select(int i)
	{
		selected = i;
		UpdateSelect();
	}

	public void SetSelectedAsActive()
	{
		if (selected >= Users.Length) return;
		// The save runs while Current still names the old user, before the switch.
		UserSettings.instance.Save();
		Current = selected;
		SaveList();
	}

	public void Delete()
	{
		if (selected >= Users.Length) return;
		UserSettings.instance.Delete(Users[selected]);
		string[] rest = new string[Users.Length - 1];
		System.Array.Copy(Users, 0, rest, 0, selected);
		// Copies the parts before and after the gap, e.g. Users [A,B,C] with selected 1 gives
		// [A,C].
		System.Array.Copy(Users, selected + 1, rest, selected, rest.Length - selected);
		Users = rest;
		// If the active user was removed, the first remaining user, or none, becomes active and
		// its settings load; if an earlier user was removed, Current moves down one, e.g. from 2
		// to 1.
		if (Current == selected) { Current = Users.Length > 0 ? 0 : -1; UserSettings.instance.Load(); }
		else if (Current > selected) Current--;
		// Keeps the highlight on the active user, or on row 0 when there is none.
		selected = Mathf.Max(Current, 0);
		SaveList();
		UpdateSelect();
	}

	// список в окне профилей: строки window/content/list/0..9, подсветка "hl" у выбранной
	public void UpdateSelect()
	{
		Transform list = windowProfiles.instance.transform.FindChild("window/content/list");
		int i = -1;
		foreach (Transform row in list)
		{
			i++;
			row.gameObject.active = i < Users.Length;
			if (i >= Users.Length) continue;
			tk2dTextMesh txt = (tk2dTextMesh)row.FindChild("text").GetComponent(typeof(tk2dTextMesh));
			txt.text = Users[i];
			txt.Commit();
			row.FindChild("hl").gameObject.active = i == selected;
			// n is a new copy for each row, because i is declared outside the loop and a delegate
			// capturing i would see its last value.
			int n = i;
			((clickable)row.GetComponent(typeof(clickable))).OnClick = delegate { Select(n); };
		}
	}

	public void SetMainMenuUserName()
	{
		tk2dTextMesh txt = (tk2dTextMesh)MenuController.instance.transform.FindChild("user/name").GetComponent(typeof(tk2dTextMesh));
		txt.text = CurrentName;
		txt.Commit();
	}
}
