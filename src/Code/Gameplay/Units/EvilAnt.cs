// The evil tree-ant of the cut-scenes: stands or walks between waypoints, as Mortessa does.
[System.Serializable]
public class EvilAnt : Mortessa {
}
