/// <summary>
/// A building that adds nothing to Building's behaviour.
/// </summary>
[System.Serializable]
public class IceGiant : Building
{
}
