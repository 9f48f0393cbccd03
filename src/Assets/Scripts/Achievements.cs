/*
 * Tracks six achievements for the current player, each with three thresholds. Each Check or Inc
 * method either adds to a counter or, for Winner and Excellence, recounts passed map levels. It
 * then hands the count to Set, which raises the stored level and starts the UIAnim unlock
 * coroutine only when more thresholds are now met. Awake must run first so that instance points at
 * this component; the Passed counts also need MapController.instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// достижения текущего игрока (сохраняет UserSettings); у каждого 3 ступени
[Serializable]
public class Achievements : MonoBehaviour
{
	[NonSerialized]
	public static Achievements instance;
	public bool AchievementsBlock;
	/// <summary>
	/// Names, Steps, Counts and Levels share one index; for example, index 2 is Collector with
	/// thresholds 100, 1000 and 5000.
	/// </summary>
	public static readonly string[] Names = { "Repairman", "Modernizer", "Collector", "Wizard", "Winner", "Excellence" };
	static readonly int[][] Steps = {
		new int[] { 1, 10, 50 }, new int[] { 1, 10, 50 }, new int[] { 100, 1000, 5000 },
		new int[] { 1, 10, 50 }, new int[] { 1, 15, 45 }, new int[] { 1, 15, 45 } };
	public int[] Counts = new int[6];
	public int[] Levels = new int[6];
	private List<string> unlocked = new List<string>();

	public void Awake()
	{
		instance = this;
	}

	public void CheckRepairman() { Set(0, Counts[0] + 1); }
	public void CheckModernizer() { Set(1, Counts[1] + 1); }
	/// <summary>
	/// Adds the first four entries of res, so res needs at least four.
	/// </summary>
	public void IncResources(int[] res) { Set(2, Counts[2] + res[0] + res[1] + res[2] + res[3]); }
	public void CheckWizard() { Set(3, Counts[3] + 1); }
	/// <summary>
	/// Winner and Excellence are recounted from the map each time rather than incremented.
	/// </summary>
	public void CheckWinner() { Set(4, Passed(1)); }
	public void CheckExcellence() { Set(5, Passed(3)); }

	// уровней карты, пройденных хотя бы на stars звёзд
	int Passed(int stars)
	{
		int n = 0;
		for (int i = 0; i < MapController.instance.LocationCount; i++)
			if (MapController.instance.Locations[i].stars >= stars) n++;
		return n;
	}

	void Set(int a, int count)
	{
		// Example: a Collector count of 1200 meets 100 and 1000, giving level 2. If Levels[2] is
		// already 2, Set returns without an animation, so levels only ever rise.
		Counts[a] = count;
		int level = 0;
		foreach (int step in Steps[a])
			if (count >= step) level++;
		if (level <= Levels[a]) return;
		Levels[a] = level;
		StartCoroutine(UIAnim.instance.AchievementUnlock(Names[a], level));
	}

	public void AddUnlock(string s)
	{
		unlocked.Add(s);
	}

	/// <summary>
	/// Returns true once any unlock string has been added.
	/// </summary>
	public bool FullUnllock()
	{
		return unlocked.Count > 0;
	}
}
