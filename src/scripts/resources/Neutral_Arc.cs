/*
 * Neutral structure with two level objects, the "Broken" and "Worked" children. When Aerin arrives
 * she is set to Work, and a 9-second coroutine reports progress. AerinFinished then raises Level,
 * starts a cross-fade from the previous level object to the new one, and refreshes the selection.
 * NeedToUpgrade returns a cost except at level 1, where it returns all zeros.
 */
using UnityEngine;
using System.Collections;

using System;

[System.Serializable]
public class NeutralArc : Building, INeutral
{
    public NeutralArc()
    {
    }

    public override void Initialize()
    {
        AccessLevels = new int[] { 0, 1 };

        var broken = transform.FindChild("Broken");
        var worked = transform.FindChild("Worked");

        // Indexed by Level, so index 0 is the broken object and index 1 is the worked one.
        ObjectLevels = new Transform[] { broken, worked };

        Level = 0;
        LevelMax = MaxAccessLevels;

    }

    public override void AerinReached() 
    {
        base.AerinReached();

        Aerin aerin = UnitsController.instance.MyAerin;
        aerin.CurrentState = Aerin.UnitState.Work;
        StartCoroutine_Auto(ReturnAfterWork());
    }
    public override IEnumerator AnimFade()
    {
        // длительность фейда 1с

        var l = Level - 1;
        // AnimFade runs after AerinFinished has incremented Level, so l is the previous level and
        // n is the new one.
        var n = Level;

        // The previous level object is re-enabled so its fade-out can be seen.
        ObjectLevels[l].active = true;

        var broken = ObjectLevels[l].GetComponentsInChildren(typeof(tk2dSprite), true);
        var worked = ObjectLevels[n].GetComponentsInChildren(typeof(tk2dSprite), true);

        var broken_ = ObjectLevels[l].GetComponentsInChildren(typeof(SpriteRenderer), true);
        var worked_ = ObjectLevels[n].GetComponentsInChildren(typeof(SpriteRenderer), true);

        tk2dSprite spr = null;
        SpriteRenderer spr_ = null;

        float tmr = 0;

        // Alpha runs from 1 to 0 on the old sprites and from 0 to 1 on the new ones over about one
        // second.
        while (tmr < 1)
        {
            tmr += Time.deltaTime;

            foreach (tk2dSprite spr2 in broken)
            {
                spr = spr2;

                var a = 1 - tmr;
                var b = spr.color;
                b.a = a;
                spr.color = b;
            }

            foreach (tk2dSprite spr3 in worked)
            {
                spr = spr3;

                float a = tmr;
                var b = spr.color;
                b.a = a;
                spr.color = b;
            }


            // The same fade is repeated for SpriteRenderer components, because a level can use
            // either sprite type.
            foreach (SpriteRenderer spr3 in broken_)
            {
                spr_ = spr3;

                var a = 1 - tmr;
                var b = spr_.color;
                b.a = a;
                spr_.color = b;
            }

            foreach (SpriteRenderer spr3 in worked_)
            {
                spr_ = spr3;

                float a = tmr;
                var b = spr_.color;
                b.a = a;
                spr_.color = b;
            }

            yield return null;

        }

        // After the fade only the new level object stays active.
        ObjectLevels[l].active = false;
    }
    public override IEnumerator ReturnAfterWork()
    {
        float tmr = 0;
        while (tmr < 9)
        {
            tmr += Time.deltaTime;
            // For example, 4.5 seconds gives progress 0.5.
            UpdateProgress(tmr / 9);
            yield return null;
        }

        AerinFinished();
    }
    public override void AerinFinished()
    {
        base.AerinFinished();
        // Level must rise before AnimFade starts, because the fade reads Level to pick both
        // objects.
        Level += 1;

        StartCoroutine_Auto(AnimFade());

        BuildingsController.instance.UpdateSelect();
    }

    public override int[] NeedToUpgrade()
    {
        return Level != 1 ? new int[4] { 0, 10, 20, 20 } : new int[4] { 0, 0, 0, 0 };
    }
}
