/*
 * Runs a torch that Jim (Use state) or Aerin (Pickup state) lights during a 4-second timed task,
 * using up a "TorchFire" item. Lighting moves Level from 0 to 2, or on level "L34" to 3, then to 4
 * with a second task that uses "ognivo". UpdateLevelState shows the "Worked" child at the lit
 * level and then starts AnimSkyOut. AnimSkyOut picks its effect by level name: "L30" shows the
 * hidden temple once every torch is lit, and "L23" fades one numbered background section chosen by
 * how many torches are lit. Other levels fade the whole background. Each fade ends by disabling a
 * "Block" child.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
public class NeutralTorch : Building, INeutral
{   
    private int _timeToUpgrade;
    private Animator anim;
    // Use this for initialization
    public override void Start () {
		base.Start();
        _timeToUpgrade = 4;
        
	}
	public override void Initialize()
    {
        Level = 0; AccessLevels = new int[]{ 0,1,2,3,4};
    }
    public override void JimReached()
    {
        base.JimReached();
        Jim jim = UnitsController.instance.MyJim;
        jim.CurrentState = Jim.UnitState.Use;
        StartCoroutine(ReturnAfterWork_Jim());
    }
    public IEnumerator ReturnAfterWork_Jim()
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
    public override void UpdateLevelState()
    {
        base.UpdateLevelState();        
        Transform worked = transform.FindChild("Worked");
        // On "L34" a torch counts as lit only at Level 4; elsewhere it counts as lit at Level 2.
        if(LevelController.instance.LevelName == "L34")  worked.active = Level == 4;
        else worked.active = Level == 2;
        if(worked.active) StartCoroutine(AnimSkyOut());        
    }  
    public IEnumerator AnimSkyOut()
    {        
        // k counts the torches whose "Worked" child is still inactive, that is, the unlit ones.
        int k = 0; Building building = null; NeutralTorch torch = null;
        if (LevelController.instance.LevelName == "L30")
        {
            NeutralHiddenTample hiddenTemple = null;
            foreach (Building b in BuildingsController.instance.Buildings)
            {
                building = b;
                // Keeps the first building that casts to NeutralHiddenTample.
                if (!hiddenTemple) hiddenTemple = building as NeutralHiddenTample;
                torch = building as NeutralTorch;
                if (torch && !torch.transform.FindChild("Worked").active) k++;
            }
            // The temple appears only when no torch is left unlit; otherwise nothing happens.
            if (k == 0 && hiddenTemple) StartCoroutine(hiddenTemple.Show());
            yield break;
        }
        Transform BGObj = LevelController.instance.transform.FindChild("Map/"+ LevelController.instance.BackgroundImage);
        // If the level has no matching background object, there is nothing to fade.
        if (!BGObj) yield break;

        float timer = 0;
        Component[] Sprites = null;        
        if (LevelController.instance.LevelName == "L23")
        {
            foreach (Building b in BuildingsController.instance.Buildings)
            {
                building = b;
                torch = building as NeutralTorch;
                if (torch && !torch.transform.FindChild("Worked").active) k++;
            }
            print(3-k);
            // The section is named by the lit count 3 - k: with one torch still unlit, k = 1 and
            // section "2" fades.
            Sprites = BGObj.FindChild((3-k).ToString()).GetComponentsInChildren(typeof(SpriteRenderer));
            while (timer < 1)
            {
                timer += Time.deltaTime;
                foreach (SpriteRenderer Sp_ in Sprites)
                {
                    Color tmp = Sp_.color;                   
                    // The clamp keeps alpha within 0..1 when the last frame pushes timer past 1.
                    tmp.a = Mathf.Clamp(1 - timer, 0, 1); Sp_.color = tmp;
                }
                yield return null;
            }
            BGObj.FindChild((3-k).ToString()).FindChild("Block").active = false;yield break;
        }


        Sprites = BGObj.GetComponentsInChildren(typeof(SpriteRenderer));
        while (timer < 1)
        {
            timer += Time.deltaTime;
            foreach (SpriteRenderer Sp_ in Sprites)
            {
                Color tmp = Sp_.color;                   
                tmp.a = Mathf.Clamp(1 - timer, 0, 1); Sp_.color = tmp;
            }
            yield return null;
        }
        BGObj.FindChild("Block").active = false;
    }

    public override void JimFinished()
    {
        base.JimFinished();
        WaitingFor = null;
        // This is the second stage on "L34": a torch already at 3 goes to 4. If a
        // BlockerElemetalStone1 sits under the level controller, it grants 500 points and deletes
        // that blocker.
        if(LevelController.instance.LevelName == "L34" && Level == 3) {
             Level = 4; Inventory.instance.Del("ognivo");
             BlockerElemetalStone1 bonusbuild = (BlockerElemetalStone1)LevelController.instance.GetComponentInChildren(typeof(BlockerElemetalStone1));
                if (bonusbuild)
                {
                    iUI.instance.AddScore(500); 
                    BuildingsController.instance.Delete(bonusbuild);
                }
        }
        // The first lighting goes to 3 on "L34", so that level needs the second stage, and to 2
        // elsewhere. Because the stage-two check runs first, one call advances at most one stage.
        if (Level == 0)
        {
            Level = (LevelController.instance.LevelName == "L34" ? 3 : 2);
            Inventory.instance.Del("TorchFire");
        }
    }
    public override void AerinReached()
    {
        base.AerinReached();
        Aerin aerin = UnitsController.instance.MyAerin;
        aerin.CurrentState = Aerin.UnitState.Pickup;
        // Aerin uses the same 4-second timed progress as Jim but finishes through AerinFinished.
        StartCoroutine(ReturnAfterWork_Anna());
    }
    public IEnumerator ReturnAfterWork_Anna()
    {
        float timer = 0;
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
        // Aerin always sets Level to 2, whatever the level name.
        Level = 2; Inventory.instance.Del("TorchFire");
        
    }
    public override int TimeToUpgrade()
    {
        return _timeToUpgrade;
    }
    public override int[] NeedToUpgrade()
    {
        // Lighting costs no resources: all four amounts are zero.
        return new int[4];
    }
}
