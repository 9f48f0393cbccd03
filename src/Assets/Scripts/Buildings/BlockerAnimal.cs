/*
 * A blocker cleared by the healer. On arrival the healer switches to healing, one grass item is
 * spent, and a timed progress bar runs. The "away" animation then plays and the blocker is marked
 * cleared at level 1. Once no blocker of this type remains at level 0, a task event is raised.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BlockerAnimal : Building, IBlocker {
  private int _timeToRemove;
        
  //---------------------------------------------------------------------------  
  public override void Start () {
    base.Start();    
    // Clearing time in seconds; ReturnAfterWork fills the bar over one second less than this.
    _timeToRemove=4;
  }

  public override void Initialize () {
    Model3d=true;
    Level = 0;
    LevelMax=1;    
  }
        
  //---------------------------------------------------------------------------
  public override void HealerReached ()
  {
    base.HealerReached();
    var healer=UnitsController.instance.MyHealer;
    healer.CurrentState = Healer.UnitState.Heal;

    StartCoroutine(ReturnAfterWork());
    
    Inventory.instance.Del("grass");
    healer.grassBlocked--;
  }
  
  public override IEnumerator ReturnAfterWork ()
  { 
    float tmr = 0;
    bool AttackFX = false;
    bool Away = false;
    var h = UnitsController.instance.MyHealer;
    
    // With _timeToRemove at 4 the bar runs 3 seconds, as tmr/3 goes from 0 to 1.
    while (tmr < TimeToRemove()-1) {
      tmr += Time.deltaTime;
      
      UpdateProgress(tmr/(TimeToRemove()-1));
      yield return null;
    }

    ((Animation)transform.GetComponentInChildren(typeof(Animation))).Play("away");

    HealerFinished();    
  }

  public override void HealerFinished ()
  {
    base.HealerFinished();
    WaitingFor = null;
    Level=1;
    
    BuildingsController.instance.UpdateSelect();

    var objs=FindObjectsOfType(this.GetType());
    bool isAll=true;
    
    // Any blocker of this type still at level 0 keeps the all-cleared event from firing.
    foreach(BlockerAnimal b in objs ) if (b.Level==0) isAll=false;    
    
    if (isAll) 
      Tasks.instance.CheckEvent(GetType()+":DELETE:ALL");
    
  }

  public override int TimeToRemove() { return _timeToRemove;}
  
  public override int[] NeedToRemove() { return new int[] {0,1,2,0}; }
}
