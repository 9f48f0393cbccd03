// The evil tree-ant of the cut-scenes: stands or walks between waypoints, as the troll does.
[System.Serializable]
public class EvilAnt : Troll {
}
