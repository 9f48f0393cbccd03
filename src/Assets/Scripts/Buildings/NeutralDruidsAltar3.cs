/// <summary>
/// Declares nothing of its own, so it behaves exactly like NeutralDruidsAltar.
/// </summary>
[System.Serializable]
public class NeutralDruidsAltar3 : NeutralDruidsAltar
{
}
