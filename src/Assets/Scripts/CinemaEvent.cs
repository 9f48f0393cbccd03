/*
 * Value type for one timed cutscene step: its kind plus camera, unit and dialogue settings, of
 * which each kind uses only some. The constructors give a zeroed event with camera scales of 1 and
 * an empty dialogue, and text() builds a short label for the step.
 */
using System;
using UnityEngine;

// шаг катсцены во времени (значение: редактор добавляет и заменяет копии)
[Serializable]
public struct CinemaEvent
{
    public cinemaTypes type;
    public int start;
    public int length;

    public Vector2 camStartPos;
    public Vector2 camEndPos;
    public float camStartScale;
    public float camEndScale;

    public unitTypes unitType;
    public unitAnimTypes unitAnimType;
    public int unitStartWP;
    public int unitEndWP;
    public int unitAnimation;
    public int unitRotateFrom;
    public int unitRotateTo;

    public string dialogueText;
    public bool dialogueAutoSwitch;

    public bool view;

    public CinemaEvent(cinemaTypes t)
    {
        // Zeroing the whole struct first meets the C# rule that a struct constructor assigns every
        // field.
        this = default(CinemaEvent);
        type = t;
        camStartScale = 1;
        camEndScale = 1;
        dialogueText = string.Empty;
    }

    /// <summary>
    /// Enum.Parse throws for a name that is not a cinemaTypes member.
    /// </summary>
    public CinemaEvent(string typeName) : this((cinemaTypes)Enum.Parse(typeof(cinemaTypes), typeName))
    {
    }

    public string text()
    {
        switch (type)
        {
            case cinemaTypes.cameraMove:
                return "camera " + camStartPos + " > " + camEndPos;
            case cinemaTypes.unitMove:
                return unitType + " " + unitAnimType;
            case cinemaTypes.dialogue:
                return dialogueText;
        }
        return type.ToString();
    }
}
