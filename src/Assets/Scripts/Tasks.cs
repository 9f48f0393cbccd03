/*
 * Holds the level's goals and decides when the level is won. Add records a goal and, unless its
 * condition starts with COLLECT, hangs a goal icon over every building whose class matches the
 * goal. Game code reports events as strings to CheckEvent, which marks matching goals done, treats
 * COLLECT counts as thresholds, and reports progress on goals ending in ":ALL". After any hit,
 * PreCheckWin sets UnitsController.AnimHappy once all goals are done, and UnitsController then
 * sends workers to the exit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// цели уровня; все выполнены - рабочие бегут к выходу
[Serializable]
public class Tasks : MonoBehaviour
{
	[NonSerialized]
	public static Tasks instance;
	/// <summary>
	/// Goals in the order added. CheckEvent and PreCheckWin walk the whole list, and GetTasksCount
	/// and GetTask read it by index.
	/// </summary>
	private List<Task> tasks = new List<Task>();

	public void Awake()
	{
		instance = this;
	}

	public void Clear()
	{
		tasks.Clear();
	}

	public void Add(string building, string condition, string text)
	{
		Task task = new Task(building, condition, text);
		tasks.Add(task);
		// Goals whose condition starts with COLLECT get no icon. Any other goal marks every
		// building whose runtime class name equals the goal's Type; for example, building
		// "Warehouse" marks each Warehouse.
		if (condition.StartsWith("COLLECT")) return;
		foreach (Building b in BuildingsController.instance.Buildings)
			if (b.GetType().ToString() == task.Type) AddIcon(b);
	}

	public void Del(Task task)
	{
		tasks.Remove(task);
	}

	public int GetTasksCount()
	{
		return tasks.Count;
	}

	public Task GetTask(int i)
	{
		return tasks[i];
	}

	// значок цели над постройкой, снимается вызвавшим CheckEvent
	void AddIcon(Building b)
	{
		// Reuses the building's "icons" holder if it exists. Otherwise it creates one at InfoPos
		// and sets its local z to -120.
		Transform icons = b.transform.FindChild("icons");
		if (!icons)
		{
			icons = new GameObject("icons").transform;
			icons.parent = b.transform;
			icons.position = b.InfoPos;
			Vector3 iconsPos = icons.localPosition;
			iconsPos.z = -120;
			icons.localPosition = iconsPos;
		}
		Transform icon = ((GameObject)Instantiate(iUI.instance.icon_task)).transform;
		icon.name = "icon_task";
		icon.parent = icons;
		icon.localPosition = Vector3.zero;
		iUI.instance.IconRearrange(b);
	}

	// true, если событие закрыло цель или продвинуло цель вида "...:ALL"
	public bool CheckEvent(string evt)
	{
		bool result = false;
		foreach (Task t in tasks)
		{
			// Goals already done are skipped, so repeating an event never closes or advances them
			// again.
			if (t.done) continue;
			string key = t.Event;
			// An exact match, or a COLLECT count at least as high, closes the goal. Failing that,
			// a goal ending in ":ALL" is advanced by the same event without the suffix. For
			// building PICKUP and condition seed, the key is "seed:PICKUP:ALL", and the event
			// "seed:PICKUP" returns true without marking the goal done.
			if (evt == key || Collected(evt, key))
			{
				t.done = true;
				result = true;
			}
			else if (key.EndsWith(":ALL") && evt == key.Substring(0, key.Length - 4))
				result = true;
		}
		// The win check runs only when this event closed or advanced some goal.
		if (result) PreCheckWin(null);
		return result;
	}

	// "RTree:COLLECT:12" закрывает цель "RTree:COLLECT:10"
	bool Collected(string evt, string key)
	{
		// Both strings need exactly three parts, COLLECT in the middle and equal first parts. The
		// third parts are parsed as integers, so a non-numeric count makes int.Parse throw.
		string[] e = evt.Split(':');
		string[] k = key.Split(':');
		return e.Length == 3 && k.Length == 3 && e[1] == "COLLECT" && k[1] == "COLLECT" && e[0] == k[0]
			&& int.Parse(e[2]) >= int.Parse(k[2]);
	}

	// после диалогов и катсцен: если всё выполнено - победный бег к выходу
	public void PreCheckWin(object o)
	{
		// Returns when the level is not loaded, when there are no goals (such a level never wins
		// through here), or when the run to the exit has already started.
		if (!iUI.instance.LevelLoaded || tasks.Count == 0 || UnitsController.instance.AnimHappy) return;
		// A running dialogue or cutscene defers the win. This class does not retry the check, so a
		// later PreCheckWin call is needed once they end.
		if (Dialogue.instance.IsShown() || Cutscenes.instance.IsPlaying) return;
		foreach (Task t in tasks)
			if (!t.done) return;
		// From here on, UnitsController.Update calls RunNext every frame until the flag is
		// cleared.
		UnitsController.instance.AnimHappy = true;
	}
}
