// уровень на карте
[System.Serializable]
public struct Location
{
	public string name;
	/// <summary>
	/// UserSettings.Load unlocks only the first location for a new player.
	/// </summary>
	public bool locked;
	public int stars;
	public int score;
	public int developerscore;
}
