/*
 * Clears a stone or bush blocker with a pickaxe. Reaching the blocker puts the worker to pickaxe
 * work and starts a timed progress loop. When it ends, the worker returns to the main building
 * empty-handed and the blocker is deleted.
 */
using UnityEngine;
using System.Collections;

using System;

[System.Serializable]
public class BlockerStoneBush : Building, INeutral
{
    private int _timeToRemove;
    
    public BlockerStoneBush()
    {
    }

    public override void Start()
    {
        base.Start();
        _timeToRemove = 4;
    }
    
    public override void WorkerReached(Worker worker)
    {
        base.WorkerReached(worker);
        
        worker.CurrentState = Worker.UnitState.WorkPickAxe;
        StartCoroutine_Auto(ReturnAfterWork(worker));
    }
    
    public override IEnumerator ReturnAfterWork(Worker worker)
    {
        float tmr = 0; 
        while (tmr < TimeToRemove())
        {
            tmr += Time.deltaTime;
            // With a total of 4, progress reads 0.5 after 2 seconds, and the last update may pass
            // 1 by up to one frame's time.
            UpdateProgress(tmr / TimeToRemove());
            yield return null;
        }
        
        StartCoroutine_Auto(WorkerFinished(worker));
    }
    
    public override IEnumerator WorkerFinished(Worker worker)
    {
        StartCoroutine_Auto(base.WorkerFinished(worker));
        
        worker.CurrentState = Worker.UnitState.GoBackWithoutItem;
        worker.Run(BuildingsController.instance.GetMainBuilding());
        
        BuildingsController.instance.Delete(this);
        worker.WaitASec();
        // There is no yield here, so the body runs as soon as it is called and the returned empty
        // enumerator ends the coroutine at once.
        return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
    }
    
    public override int TimeToRemove()
    {
        return _timeToRemove;
    }
    
    public override int[] NeedToRemove()
    {
        return new int[4];
    }
}
