using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
public class NeutralTNT : Building, INeutral
{
    private int _timeToUpgrade;
    private Animation animator;
    // Use this for initialization
    public override void Start () {
		base.Start();
        _timeToUpgrade = 4;
	}
    public override void Initialize()
    {
        AccessLevels = new int[]{ 0, 1, 2 };        
        Transform O1 = transform.FindChild("level0"); Transform O2 = transform.FindChild("level1"); Transform O3 = transform.FindChild("level2");
        ObjectLevels = new Transform[] { O1, O2, O3 };
        Level = 0;
        LevelMax = MaxAccessLevels;
    }
    public override IEnumerator AnimFade()
    {
        int num = Level - 1; int num1 = Level;
        ObjectLevels[num].active = true;
        Component[] SpritesNum2 = ObjectLevels[num].GetComponentsInChildren(typeof(tk2dSprite), true);
        Component[] SpritesNum = ObjectLevels[num1].GetComponentsInChildren(typeof(tk2dSprite), true);
        Component[] SpritesNum2_ = ObjectLevels[num].GetComponentsInChildren(typeof(SpriteRenderer), true);
        Component[] SpritesNum_ = ObjectLevels[num1].GetComponentsInChildren(typeof(SpriteRenderer), true);
        float timer = 0;
        while (timer < 1)
        {
            timer += Time.deltaTime;
            foreach (tk2dSprite Sp in SpritesNum2)
            {
                Color tmp = Sp.color; tmp.a = 1 - timer; Sp.color = tmp;
            }
            foreach (tk2dSprite Sp in SpritesNum)
            {
                Color tmp = Sp.color; tmp.a = timer; Sp.color = tmp;
            }
            foreach (SpriteRenderer Sp_ in SpritesNum2_)
            {
                Color tmp = Sp_.color; tmp.a = 1 - timer; Sp_.color = tmp;
            }
            foreach (SpriteRenderer Sp_ in SpritesNum_)
            {
                Color tmp = Sp_.color; tmp.a = timer; Sp_.color = tmp;
            }
            yield return null;
        }
        ObjectLevels[num].active = false;
    }
    public override void JimReached()
    {
        base.JimReached();
        Jim jim = UnitsController.instance.MyJim;
        jim.CurrentState = Jim.UnitState.Use;
        StartCoroutine(ReturnAfterWork());
    }
    public override IEnumerator ReturnAfterWork()
    {
        float timer = 0;
        while (timer < TimeToUpgrade())
        {
            timer += Time.deltaTime;           
            UpdateProgress(timer/ TimeToUpgrade());
            yield return null;
        }
        JimFinished();
        yield break;
    }
    public override void JimFinished()
    {
        base.JimFinished();
        WaitingFor = null;
        Level = Level + 1;
        StartCoroutine(AnimFade());
    }
    public override void UpdateLevelState()
    {
        base.UpdateLevelState();        
    }

    public override int TimeToUpgrade()
    {
        return _timeToUpgrade;
    }
    public override int[] NeedToUpgrade()
    {
        if (Level == 0) return new int[] { 15, 20, 20, 10 };
        if (Level == 1) return new int[] { 10, 15, 10, 0 };
        return null;
    }
}
