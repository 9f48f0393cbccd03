/*
 * A blocker that Aerin clears through dialogue. On arrival Aerin switches to speaking, and once
 * the dialogue window closes the blocker rises to level 1. Level 0 loops an idle animation; level
 * 1 plays music and a stand-up animation, then a second idle with particles. Initialize also
 * attaches a target icon under the "icons" child.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BlockerAnt : Building, IBlocker {
  private int _timeToRemove;
  
  //---------------------------------------------------------------------------
  public override void Start () {
    base.Start();    
    _timeToRemove=4;
  }

  public override void Initialize () {    

    var icon_pers=transform.FindChild("icons");  
    
    icon_pers_anim icpa=null;    
    Transform icon_tr=null;
        
    // The icon prefab is parented under "icons" and zeroed in local space so it sits at that
    // child's origin; icon_pers then refers to the new icon itself.
    icon_tr=((GameObject)Instantiate(iUI.instance.icon_pers)).transform;
    icon_tr.parent=icon_pers;    
    icon_tr.localPosition=new Vector3(0,0,0);
    icon_pers=icon_tr;
    icpa=(icon_pers_anim)icon_pers.GetComponent(typeof(icon_pers_anim));
    icpa.SetAerin();
    icpa.SetTargetIcon();
    
    Model3d=true;
    AccessLevels=new int[]{0,1};
    Level = 0;
  }

  public override void UpdateLevelState (){
    base.UpdateLevelState();
    
    if (Level==0) {
      transform.FindChild("ModelHolder").GetChild(0).animation.Play("idle_1");
    }
    else if (Level==1) {      
      StartCoroutine(AnimTransform());
    } 
    
  }
  
  public IEnumerator AnimTransform(){    
    var anim=transform.FindChild("ModelHolder").GetChild(0).animation;    

    bgMusic.inst.play("treant");
    
    anim.Play("stand_up");                 
    
    // idle_2 and the particle burst start 6.1 seconds after stand_up begins.
    yield return new WaitForSeconds(6.10f);    
    
    anim.Play("idle_2");
    ((ParticleSystem)transform.GetComponentInChildren(typeof(ParticleSystem))).Play();
  }
  
  //---------------------------------------------------------------------------
  public override void AerinReached ()
  {
    base.AerinReached();
    var aerin=UnitsController.instance.MyAerin;
    aerin.CurrentState = Aerin.UnitState.Speak;

    StartCoroutine(ReturnAfterWork());
  }
  
  public override IEnumerator ReturnAfterWork (){        
    var dialog=Dialogue.instance.transform.FindChild("window");
    
    float tmr = 0;
    while (dialog.active) yield return null;      
    
    AerinFinished();    
  }
  
  public override void AerinFinished ()
  {    
    base.AerinFinished();
    Level=1;    
  }

  
  public override int TimeToRemove() { return _timeToRemove;}
  
  public override int[] NeedToRemove() { return new int[] {0,0,0,0}; }  
}
