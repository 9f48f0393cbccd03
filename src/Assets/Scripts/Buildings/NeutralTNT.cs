/*
 * Runs a neutral building that Jim upgrades by timed work. When Jim arrives he is set to the Use
 * state and a coroutine fills the progress bar over TimeToUpgrade seconds. JimFinished then raises
 * Level by one and cross-fades the old level's child object into the new one. Initialize binds the
 * children "level0" to "level2" as the visuals for each level. NeedToUpgrade gives four resource
 * amounts for the next step, or null from level 2 on.
 */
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
        // Work lasts 4 seconds; ReturnAfterWork divides elapsed time by this, so progress runs
        // from 0 to 1.
        _timeToUpgrade = 4;
	}
    public override void Initialize()
    {
        AccessLevels = new int[]{ 0, 1, 2 };        
        Transform level0 = transform.FindChild("level0"); Transform level1 = transform.FindChild("level1"); Transform level2 = transform.FindChild("level2");
        ObjectLevels = new Transform[] { level0, level1, level2 };
        Level = 0;
        LevelMax = MaxAccessLevels;
    }
    public override IEnumerator AnimFade()
    {
        // Level has already been raised by JimFinished, so Level - 1 is the object fading out and
        // Level is the one fading in.
        int previousLevel = Level - 1; int currentLevel = Level;
        // The old level is switched back on so its sprites stay visible while they fade; it is
        // hidden again once the fade ends.
        ObjectLevels[previousLevel].active = true;
        // Both tk2dSprite and SpriteRenderer are collected, inactive children included, so a level
        // can mix either kind of sprite.
        Component[] brokenSprites = ObjectLevels[previousLevel].GetComponentsInChildren(typeof(tk2dSprite), true);
        Component[] workedSprites = ObjectLevels[currentLevel].GetComponentsInChildren(typeof(tk2dSprite), true);
        Component[] brokenRenderers = ObjectLevels[previousLevel].GetComponentsInChildren(typeof(SpriteRenderer), true);
        Component[] workedRenderers = ObjectLevels[currentLevel].GetComponentsInChildren(typeof(SpriteRenderer), true);
        float timer = 0;
        // The fade lasts about one second of frame time: after 0.25 s the old sprites have alpha
        // 0.75 and the new ones 0.25.
        while (timer < 1)
        {
            timer += Time.deltaTime;
            foreach (tk2dSprite Sp in brokenSprites)
            {
                Color tmp = Sp.color; tmp.a = 1 - timer; Sp.color = tmp;
            }
            foreach (tk2dSprite Sp in workedSprites)
            {
                Color tmp = Sp.color; tmp.a = timer; Sp.color = tmp;
            }
            foreach (SpriteRenderer Sp_ in brokenRenderers)
            {
                Color tmp = Sp_.color; tmp.a = 1 - timer; Sp_.color = tmp;
            }
            foreach (SpriteRenderer Sp_ in workedRenderers)
            {
                Color tmp = Sp_.color; tmp.a = timer; Sp_.color = tmp;
            }
            yield return null;
        }
        ObjectLevels[previousLevel].active = false;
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
        // Must come before AnimFade starts, because the fade reads Level to pick both objects.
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
        // Each array holds four amounts; the costs shrink from level 0 to level 1, and null means
        // no further upgrade.
        if (Level == 0) return new int[] { 15, 20, 20, 10 };
        if (Level == 1) return new int[] { 10, 15, 10, 0 };
        return null;
    }
}
