/*
 * Repairable water generator that produces nothing at Level 0. Each worker visit lasts
 * TimeToUpgrade seconds, raises Level by one up to 3, and crossfades the sprites of the old level
 * object into the new one. When Level is above 0, UpdateState counts frame time and pays out water
 * every generate_time[Level] seconds. Each payout is doubled while the incgenerate bonus is
 * active, and Update also turns a particle effect on or off to match that bonus.
 */
using System;
using System.Collections;
using UnityEngine;


[Serializable]
public class Pumphouse : Building, IResourceGenerator {
    private float timer;
    private int _timeToUpgrade;
    private ParticleSystem boostFX;

	// Use this for initialization
	public override void Start ()
	{
		base.Start();
        // TimeToUpgrade returns this value, so repair progress is measured against 4 seconds.
        _timeToUpgrade = 4;
        boostFX = (ParticleSystem)this.transform.FindChild("improve_buldings_bonus_effect").GetComponent(typeof(ParticleSystem));
	}

	public override void Initialize ()
	{
        this.AccessLevels = new int[] {0, 1, 2, 3};
	    var broken = this.transform.FindChild("Broken");
	    var level1 = this.transform.FindChild("Worked1");
	    var level2 = this.transform.FindChild("Worked2");
	    var level3 = this.transform.FindChild("Worked3");
		// Index i of ObjectLevels is the model for Level i, which is why the broken object sits at
		// index 0.
		this.ObjectLevels = new Transform[] {broken, level1, level2, level3};
		this.Level = 0;
		this.LevelMax = 3;
	}

	public override void UpdateState()
	{
		if(this.Level != 0)
		{
			// The payout happens on the frame after timer first reaches TotalTime. That frame
			// takes the else branch, which resets timer to 0.
			if(timer < this.TotalTime())
			{
				timer += Time.deltaTime;
			}
			else
			{
				timer = 0;
				int multiply = 1;
				if(BonusController.instance.IsActiveBonus(BonusController.BonusType.incgenerate))
				{
					multiply = 2;
				}
				UIAnim.instance.ResourceFly(true, Economics.water(), this.ResourceForGet()*multiply, this);
				BuildingsController.instance.UpdateSelect();
			}
		}
	}

	public override void WorkerReached (Worker worker)
	{
		base.WorkerReached (worker);
		// ReturnAfterWork drives the build progress and calls WorkerFinished when the repair time
		// is up.
		worker.CurrentState = Worker.UnitState.WorkWood;
		StartCoroutine(ReturnAfterWork(worker));
	}

    public override IEnumerator AnimFade()
    {
        //Swap level images.
        int oldLevel = this.Level - 1;
        int newLevel = this.Level;
        this.ObjectLevels[oldLevel].gameObject.active = true;
        // Children of both sprite kinds are collected, inactive ones included, so every sprite
        // under the two level objects is faded.
        var brokenSprites = ObjectLevels[oldLevel].GetComponentsInChildren(typeof(tk2dSprite), true);
        var workedSprites = ObjectLevels[newLevel].GetComponentsInChildren(typeof(tk2dSprite), true);
        var brokenSprites_ = ObjectLevels[oldLevel].GetComponentsInChildren(typeof(SpriteRenderer), true);
        var workedSprites_ = ObjectLevels[newLevel].GetComponentsInChildren(typeof(SpriteRenderer), true);
        float tmr = 0.0f;
        while (tmr < 1)
        {
            tmr += Time.deltaTime;
            foreach (tk2dSprite spr in brokenSprites)
            {
                var color = spr.color;
                color.a = 1 - tmr;
                spr.color = color;
            }

            foreach (tk2dSprite spr in workedSprites)
            {
                var color = spr.color;
                color.a = tmr;
                spr.color = color;
            }

            foreach (SpriteRenderer spr in brokenSprites_)
            {
                var color = spr.color;
                color.a = 1 - tmr;
                spr.color = color;
            }

            foreach (SpriteRenderer spr in workedSprites_)
            {
                var color = spr.color;
                color.a = tmr;
                spr.color = color;
            }
            yield return null;
        }
        this.ObjectLevels[oldLevel].gameObject.active = false;
    }

	public override IEnumerator ReturnAfterWork (Worker worker)
	{
		var tmr = 0.0f;
		while(tmr < this.TimeToUpgrade())
		{
			tmr += Time.deltaTime;
			// Progress is passed as a fraction of the repair time; for example, 2 of 4 seconds
			// gives 0.5.
			this.UpdateBuildProgress(tmr/this.TimeToUpgrade());
			yield return null;
		}
		StartCoroutine(WorkerFinished(worker));

	}

	public override IEnumerator WorkerFinished (Worker worker)
	{
		// This method has no yield, so its body runs as soon as it is called. The returned empty
		// enumerator ends the coroutine at once.
		StartCoroutine(base.WorkerFinished(worker));
		this.WaitingFor = null;
		this.WaitASec(worker);
		this.Level = this.Level + 1;
        StartCoroutine(AnimFade());
		BuildingsController.instance.UpdateSelect();
        // Reaching Level 1 is the first repair from broken and goes to CheckRepairman; higher
        // levels go to CheckModernizer.
        if(Level == 1) {
			Achievements.instance.CheckRepairman();
	    } else {
			Achievements.instance.CheckModernizer();
        }
		
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}

    public void Update()
    {
		// The effect is only started or stopped when its playing state differs from the bonus
		// state, so Play is not restarted every frame.
		if(!boostFX.isPlaying && BonusController.instance.IsActiveBonus(BonusController.BonusType.incgenerate))
		{
			boostFX.Play();
		} else if (boostFX.isPlaying && !BonusController.instance.IsActiveBonus(BonusController.BonusType.incgenerate)){
			boostFX.Stop();
		}
    }


    
    // Default methods
	public override int ResourceForGet (){
        // Reads the per-level table, using the water index as the column.
        return this.Level == 0 ? 0 : Economics.pumphouse_generate[this.Level][Resource()];
	}
	
	public override int TimeToUpgrade()
	{
        return this._timeToUpgrade;
	}

	public override bool ResourceAvailable()
	{
		return timer >= (Economics.generate_time[this.Level]);
	}

	/// <summary>
	/// Hides the base method. A collection at any Level above 0 resets timer, which restarts the
	/// payout cycle.
	/// </summary>
	public new int ResourceGet()
	{
        int ret;
        if (this.Level == 0)
        {
            ret = 0;
        }
        else
        {
            timer = 0;
            ret = Economics.pumphouse_generate[this.Level][Resource()];
        }
        return ret;
	}
	public override float ResourceTime()
	{
		return this.timer;
	}
	public override int Resource(){
		return Economics.water();
	}
	public override float TotalTime()
	{
		return Economics.generate_time[this.Level];
	}
}
