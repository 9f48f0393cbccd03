using System;

// one named cutscene of a level: its events and whether it has been played since the level was loaded
[Serializable]
public class Cinemation
{
    public string name;
    public int timeLength;
    public UnityScript.Lang.Array cinema;
    public bool view;
}
