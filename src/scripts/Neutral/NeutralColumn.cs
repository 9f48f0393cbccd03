/*
 * The column shows one of four stone variants picked by NeutralColumnType. When Aerin reaches it
 * she switches to Pickup, and a coroutine runs for the time set in Start. AerinFinished then
 * removes the matching rune from the inventory, plays that stone's hieroglyph animation, raises
 * Level and enables the particles. On a level state update the column asks a NeutralMapAltar under
 * LevelController to check the columns.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class NeutralColumn : Building, INeutral{
    public override void Start (){
        base.Start ();
        _timeToUpgrade = 4;
    }
    int _timeToUpgrade;
    int _neutralcolumntype;
    public int NeutralColumnType{
        get {return _neutralcolumntype; }
        set {
            _neutralcolumntype = value;
            transform.FindChild("Stone0").active = false;
            transform.FindChild("Stone1").active = false;
            transform.FindChild("Stone2").active = false;
            transform.FindChild("Stone3").active = false;
            // All four stones are hidden before the chosen one is shown, so setting 2 leaves only
            // "Stone2" active.
            transform.FindChild("Stone"+_neutralcolumntype).active = true;
        }
    }
    public override void Initialize (){
        AccessLevels = new int[]{0,1};

        Transform broken = transform.FindChild("Broken");
        Transform worked = transform.FindChild("Worked");

        // Level 0 shows the Broken child and level 1 the Worked child, while levels 2 and 3 have
        // no object.
        ObjectLevels = new Transform[] {broken,worked,null,null};

        Level = 0;
        LevelMax = MaxAccessLevels;

        transform.FindChild("Stone"+_neutralcolumntype).active = true;
    }
    public override void AerinReached (){
        base.AerinReached ();

        Aerin aerin = UnitsController.instance.MyAerin;
        aerin.CurrentState = Aerin.UnitState.Pickup;

        StartCoroutine(ReturnAfterWork());

    }

    public override IEnumerator ReturnAfterWork (){
        float tmr = 0;
        while (tmr < TimeToUpgrade()) {
            tmr += Time.deltaTime;
            UpdateProgress (tmr / TimeToUpgrade ());
            yield return null;
        }
        AerinFinished();

    }


    public override void AerinFinished (){
        base.AerinFinished ();

        int a = _neutralcolumntype;
        // Type 0 to 3 removes "Rune0" to "Rune3". Any other value removes nothing.
        if (a == 0) Inventory.instance.Del("Rune0"); else
        if (a == 1) Inventory.instance.Del("Rune1"); else
        if (a == 2) Inventory.instance.Del("Rune2"); else
        if (a == 3) Inventory.instance.Del("Rune3");

        // The animator is looked up under the active stone, e.g. "Stone1/hieroglyph_anim".
        var anim = (Animator)transform.FindChild("Stone"+_neutralcolumntype+"/hieroglyph_anim").GetComponent(typeof(Animator));
        anim.Play("hieroglyph_anim");

        Level = Level + 1;
        transform.FindChild("particles").active = true;

    }

    public override void UpdateLevelState (){
        base.UpdateLevelState ();



        NeutralMapAltar mapAltar = (NeutralMapAltar)LevelController.instance.GetComponentInChildren(typeof(NeutralMapAltar));
        // The check only starts when an altar exists under LevelController.
        if (mapAltar) StartCoroutine(mapAltar.CheckColumn());

    }

    /// <summary>
    /// This returns the 4 seconds set in Start.
    /// </summary>
    public override int TimeToUpgrade() { return _timeToUpgrade; }
    public override int[] NeedToUpgrade() { return new int[]{0,0,0,0};}
}
