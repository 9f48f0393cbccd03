/*
 * A large monster blocker cleared by Jim attacking it over a timed progress bar. The monster kind
 * picks which child model and particle object are active, and Initialize sets it to Yeti. During
 * the attack the monster plays its "away" animation at once, and Jim drops to attack-idle after
 * two seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BlockerBigMonster : Building, IBlocker {
  private int _timeToRemove;
  /// <summary>
  /// Starts as Undefined so that the first assignment of any other kind passes the setter's
  /// equality check and applies the visibility changes.
  /// </summary>
  private MonsterType _currentMonsterType = MonsterType.Undefined;
  
  public enum MonsterType
  {
    Undefined,
    Yeti,
    WinterBeast
  }
  //---------------------------------------------------------------------------  
  public override void Start () {
    base.Start();    
    _timeToRemove=6;
  }
  
  public override void Initialize () {    
    CurrentMonsterType = MonsterType.Yeti;
    Model3d=true;
  }

  public MonsterType CurrentMonsterType
  {
    get { return _currentMonsterType; }
    set
    {
      if (value == _currentMonsterType)
        return;
      _currentMonsterType = value;
      // Each child is enabled only for its own kind, so Undefined hides all three.
      transform.FindChild("ModelHolder/Yeti_new").active = (_currentMonsterType == MonsterType.Yeti);
      transform.FindChild("ModelHolder/yeti_particle").active = (_currentMonsterType == MonsterType.Yeti);
      transform.FindChild("ModelHolder/winter_beast_anim").active = (_currentMonsterType == MonsterType.WinterBeast);
    }
  }


  //---------------------------------------------------------------------------
  public override void JimReached ()
  {
    base.JimReached();
    var jim=UnitsController.instance.MyJim;
    jim.CurrentState = Jim.UnitState.Attack;

    StartCoroutine(ReturnAfterWork());    
  }
  
  public override IEnumerator ReturnAfterWork ()
  {      
    float tmr = 0;
    bool AttackFX = false;
    bool Away = false;
    var jim=UnitsController.instance.MyJim;
    
    // With _timeToRemove at 6 the loop and the bar span 5 seconds, as tmr/5 goes from 0 to 1.
    while (tmr < TimeToRemove()-1) {
      tmr += Time.deltaTime;      
      
      // tmr is above 0 after the first frame's add, so the attack effect and the away animation
      // fire on that first frame. A legacy Animation child is used in preference to an Animator.
      if (tmr>0 && !AttackFX) {
        AttackFX=true;
        jim.AttackFX(this);
       
        Animation anim = (Animation)transform.GetComponentInChildren(typeof(Animation));
        Animator anim_c = (Animator)transform.GetComponentInChildren(typeof(Animator));
        if(anim) anim.Play("away");
        else if(anim_c) anim_c.Play("away");
      }      
      if (tmr>2 && !Away) {
        jim.CurrentState = Jim.UnitState.AttackIdle;
        Away=true;
      }
      
      UpdateProgress(tmr/(TimeToRemove()-1));
      yield return null;
    }
    
    JimFinished();    

  }
    
  public override void JimFinished ()
  {
    base.JimFinished();
  }
  
  public override int TimeToRemove() { return _timeToRemove; }
  
  public override int[] NeedToRemove() { return new int[] {0,4,8,0}; }
}
