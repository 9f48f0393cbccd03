/*
 * A crystal blocker mined by a worker. The worker swings a pickaxe while a progress bar fills over
 * four seconds. It then carries the ResourceGet amounts back to the main building, and the crystal
 * deletes itself. On level "L02", finishing also plays a cutscene and may advance the tutorial.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class BlockerBigCrystall : Building, IBlocker, IResource {
  private int _timeToRemove;
  
  //---------------------------------------------------------------------------  
  public override void Start () {
    base.Start();    
    _timeToRemove=4;
  }

  //---------------------------------------------------------------------------
  public override void WorkerReached (Worker worker)
  {
    base.WorkerReached(worker);
    worker.CurrentState = Worker.UnitState.WorkPickAxe;
    StartCoroutine(ReturnAfterWork(worker));    
  }
  
  public override IEnumerator ReturnAfterWork (Worker worker)
  {      
    float tmr=0;
    // tmr/4 climbs from 0 to 1 over four seconds of frame time.
    while (tmr < TimeToRemove()){
      tmr += Time.deltaTime;
      UpdateProgress(tmr/TimeToRemove());
      yield return null;
    }   
    StartCoroutine(WorkerFinished(worker));      
  }

  public override IEnumerator WorkerFinished (Worker worker)
  {
    if (LevelController.instance.LevelName=="L02") Cutscenes.instance.Play("L02");
    
    StartCoroutine(base.WorkerFinished(worker));      
    worker.BringResourceAmount=ResourceGet();
    worker.CurrentState = Worker.UnitState.GoBackWithItem;
    
    worker.Run(BuildingsController.instance.GetMainBuilding());        

    BuildingsController.instance.Delete(this);

    Achievements.instance.IncResources(ResourceGet());

    // The tutorial step only happens when the tutorial is showing on L02 and this crystal is
    // attached to waypoint 21.
    if (Tutorial.instance.show && LevelController.instance.LevelName=="L02"  
    && ConnectedPoint.index==21) Tutorial.instance.ShowL02_6();

    return UnityRuntimeServices.EmptyEnumerator;
  }
  
  
  public override int TimeToRemove () { return _timeToRemove; }
  
  public override int[] NeedToRemove () { return new int[] {0,2,0,0} ;}
  
  /// <summary>
  /// Handed to the worker as its load and counted toward achievements in WorkerFinished.
  /// </summary>
  public override int[] ResourceGet () { return new int[] {0,0,3,0}; }
} 
