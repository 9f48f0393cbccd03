/*
 * Holds one XmlDocument with every player's record, loaded from settings.xml under
 * persistentDataPath in Awake, which must run before the other calls. Save rebuilds the current
 * player's element from MapController, iUI and Achievements, swaps it in for the old one and
 * writes the whole file. Load resets all those values to new-player defaults and then overlays
 * whatever the player's element holds. Delete drops one element and rewrites the file.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;

// настройки и прогресс игроков (settings.xml):
// <settings><player name sound music mode leafs level><location name locked stars score/>*<achievement name count level/>*</player>*</settings>
[Serializable]
public class UserSettings : MonoBehaviour
{
	[NonSerialized]
	public static UserSettings instance;
	public bool sound = true;
	public bool music = true;
	private XmlDocument xml = new XmlDocument();

	string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "settings.xml"); }
	}

	public void Awake()
	{
		instance = this;
		// When there is no file, an empty settings root exists only in memory until the first Save
		// writes it.
		if (File.Exists(FilePath)) xml.Load(FilePath);
		else xml.AppendChild(xml.CreateElement("settings"));
	}

	XmlNode PlayerNode(string name)
	{
		// Every player element needs a name attribute; otherwise reading its Value throws.
		foreach (XmlNode p in xml.DocumentElement.SelectNodes("player"))
			if (p.Attributes["name"].Value == name) return p;
		return null;
	}

	public void Save()
	{
		MapController map = MapController.instance;
		// This is a fresh element rather than an edit, so entries no longer present in the map or
		// in Achievements are dropped from the file.
		XmlElement p = xml.CreateElement("player");
		p.SetAttribute("name", Players.instance.CurrentName);
		p.SetAttribute("sound", sound ? "1" : "0");
		p.SetAttribute("music", music ? "1" : "0");
		p.SetAttribute("mode", iUI.instance.GameMode.ToString());
		p.SetAttribute("leafs", iUI.instance.GoldLeafs.ToString());
		p.SetAttribute("level", map.selectedLevel);
		for (int i = 0; i < map.LocationCount; i++)
		{
			XmlElement l = xml.CreateElement("location");
			l.SetAttribute("name", map.Locations[i].name);
			l.SetAttribute("locked", map.Locations[i].locked ? "1" : "0");
			l.SetAttribute("stars", map.Locations[i].stars.ToString());
			l.SetAttribute("score", map.Locations[i].score.ToString());
			p.AppendChild(l);
		}
		for (int i = 0; i < Achievements.Names.Length; i++)
		{
			XmlElement a = xml.CreateElement("achievement");
			a.SetAttribute("name", Achievements.Names[i]);
			a.SetAttribute("count", Achievements.instance.Counts[i].ToString());
			a.SetAttribute("level", Achievements.instance.Levels[i].ToString());
			p.AppendChild(a);
		}
		XmlNode old = PlayerNode(Players.instance.CurrentName);
		// ReplaceChild keeps an existing player at the same position; a new player is appended at
		// the end.
		if (old != null) xml.DocumentElement.ReplaceChild(p, old);
		else xml.DocumentElement.AppendChild(p);
		xml.Save(FilePath);
	}

	// прогресс текущего игрока; у нового всё с начала
	public void Load()
	{
		MapController map = MapController.instance;
		for (int i = 0; i < map.LocationCount; i++)
		{
			// New-player default: only index 0 is unlocked.
			map.Locations[i].locked = i != 0;
			map.Locations[i].stars = 0;
			map.Locations[i].score = 0;
		}
		map.selectedLevel = "L01";
		sound = music = true;
		iUI.instance.GameMode = 0;
		iUI.instance.GoldLeafs = 0;
		Achievements.instance.Counts = new int[Achievements.Names.Length];
		Achievements.instance.Levels = new int[Achievements.Names.Length];
		XmlNode p = PlayerNode(Players.instance.CurrentName);
		if (p != null)
		{
			// Any value other than "1" reads as off; a missing attribute, or a non-numeric value
			// passed to int.Parse, throws.
			sound = p.Attributes["sound"].Value == "1";
			music = p.Attributes["music"].Value == "1";
			iUI.instance.GameMode = int.Parse(p.Attributes["mode"].Value);
			iUI.instance.GoldLeafs = int.Parse(p.Attributes["leafs"].Value);
			map.selectedLevel = p.Attributes["level"].Value;
			// Locations are matched by name, so saved entries that are no longer in the map are
			// skipped.
			foreach (XmlNode l in p.SelectNodes("location"))
				for (int i = 0; i < map.LocationCount; i++)
					if (map.Locations[i].name == l.Attributes["name"].Value)
					{
						map.Locations[i].locked = l.Attributes["locked"].Value == "1";
						map.Locations[i].stars = int.Parse(l.Attributes["stars"].Value);
						map.Locations[i].score = int.Parse(l.Attributes["score"].Value);
					}
			foreach (XmlNode n in p.SelectNodes("achievement"))
			{
				int a = System.Array.IndexOf(Achievements.Names, n.Attributes["name"].Value);
				// IndexOf returns -1 for names not in Achievements.Names, and those entries are
				// skipped.
				if (a < 0) continue;
				Achievements.instance.Counts[a] = int.Parse(n.Attributes["count"].Value);
				Achievements.instance.Levels[a] = int.Parse(n.Attributes["level"].Value);
			}
		}
		map.OnDeserialized();
	}

	public void Delete(string name)
	{
		XmlNode p = PlayerNode(name);
		// An unknown name changes nothing, and the file is not rewritten.
		if (p == null) return;
		xml.DocumentElement.RemoveChild(p);
		xml.Save(FilePath);
	}
}
