/*
 * Runs a two-level neutral pit that goes from broken to worked. When Jim reaches it he is set to
 * Use, a four-second loop reports progress, and finishing raises Level by one. Every level-state
 * refresh tells UnitsController whether the pit is at level 1, and ChangePosition places Aerin 120
 * units below the pit.
 */
using UnityEngine;
using System.Collections;

using System;

[System.Serializable]
public class NeutralAnnaPit : Building, INeutral
{
    private int _timeToUpgrade;

    public NeutralAnnaPit()
    {
    }

    public override void Start()
    {
        base.Start();
        _timeToUpgrade = 9;
    }

    public override void Initialize()
    {
        AccessLevels = new int[] { 0, 1 };

        var broken = transform.FindChild("Broken");
        var worked = transform.FindChild("Worked");

        // Indexed by Level, so 0 is the Broken child and 1 the Worked child.
        ObjectLevels = new Transform[] { broken, worked };

        Level = 0;
        LevelMax = MaxAccessLevels;

        // Called last so that the starting level 0 is applied once the level objects are set.
        UpdateLevelState();
    }
    public override void ChangePosition()
    {
        Aerin aerin = UnitsController.instance.MyAerin;
        
        if (!aerin) return;
        
		Building annaPit = BuildingsController.instance.GetAnnaPit();
		
		if (!annaPit) return;
		
		// Uses the connected point if there is one, or else the pit position plus Anchor, so a
		// point at (500, 300) puts Aerin at (500, 180).
		if(annaPit.ConnectedPoint)
        	aerin.transform.position = annaPit.ConnectedPoint.transform.position + (Vector3)new Vector2(0, -120);
		else
        	aerin.transform.position = annaPit.transform.position + annaPit.Anchor + (Vector3)new Vector2(0, -120);
    }
    public override void UpdateLevelState()
    {
        base.UpdateLevelState();
        StartCoroutine_Auto(UnitsController.instance.SetAnnaPit(Level == 1));
    }

    public override void JimReached()
    {
        base.JimReached();

        Jim jim = UnitsController.instance.MyJim;
        jim.CurrentState = Jim.UnitState.Use;
        
        StartCoroutine_Auto(ReturnAfterWork());
    }
    public override IEnumerator ReturnAfterWork()
    {

        float tmr = 0;
        // Runs a fixed four seconds, independent of _timeToUpgrade.
        while (tmr < 4)
        {
            tmr += Time.deltaTime;
            UpdateProgress(tmr / 4);
            yield return null;
        }
        JimFinished();
    }

    public override void JimFinished()
    {
        base.JimFinished();
        Level+=1;
    }

    public override void UpdateSelect()
    {
    }
    public override int TimeToUpgrade()
    {
        return _timeToUpgrade;
    }

    public override int[] NeedToUpgrade()
    {
        return new int[4] { 20, 0, 0, 0 };
    }
}
