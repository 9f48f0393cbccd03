// The ship of the cut-scenes: stays or sails between waypoints, as Mortessa walks.
[System.Serializable]
public class Ship : Mortessa {
}
