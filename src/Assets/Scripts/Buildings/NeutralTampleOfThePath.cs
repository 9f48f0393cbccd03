/*
 * Drives a neutral temple building. When Aerin reaches it, she is set to speak while a coroutine
 * reports progress each frame for four seconds and then finishes the visit.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
public class NeutralTampleOfThePath : Building, INeutral
{
    
    // Use this for initialization
    public override void Start () {
		base.Start();
	}
    public override void Initialize()
    {
        AccessLevels = new int[] { 0, 1 };       
        Level = 0;
    }
    public override void AerinReached()
    {
        base.AerinReached();
        Aerin aerin = UnitsController.instance.MyAerin;
        aerin.CurrentState = Aerin.UnitState.Speak;        
        StartCoroutine(ReturnAfterWork());
    }
    public override IEnumerator ReturnAfterWork()
    {
        float timer = 0;
        // Progress is the timer divided by 4, so a timer of 2 reports 0.5. The last report can
        // pass 1 slightly before the loop exits.
        while (timer < TimeToUpgrade())
        {
            timer += Time.deltaTime;
            UpdateProgress(timer / TimeToUpgrade());
            yield return null;
        }
        AerinFinished();
        yield break;
    }
    public override void AerinFinished()
    {
        base.AerinFinished();
    }
    public void ShowTample()
    {
        // Level starts at 0 in Initialize.
        Level = Level + 1;       
    }

    public override int TimeToUpgrade()
    {
        return 4;
    }
    public override int[] NeedToUpgrade()
    {
        // Four entries, each zero by default.
        return new int[4];
    }
}
