using System;

// катсцена уровня: её события и признак, что она уже сыграна
[Serializable]
public class Cinemation
{
    public string name;
    public int timeLength;
    public UnityScript.Lang.Array cinema;
    public bool view;
}
