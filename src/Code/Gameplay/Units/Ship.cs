// The ship of the cut-scenes: stays or sails between waypoints, as the troll walks.
[System.Serializable]
public class Ship : Troll {
}
