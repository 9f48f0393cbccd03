/*
 * A three-level neutral building that is upgraded either by a worker or by Aerin. On the worker
 * path, WorkerReached starts a two-second progress fill, then WorkerFinished raises Level and
 * cross-fades the old level's sprites into the new one. On the Aerin path, AerinReached plays a
 * particle effect and sound for three seconds, then AerinFinished raises Level and opens a photo
 * window named after the current level. Anim pulses and spins the "img" sprite only while Level is
 * 0.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralPhotoCamera : Building, INeutral
{
	/// <summary>
	/// Returned by TimeToUpgrade; Initialize sets it to 3.
	/// </summary>
	private int _timeToUpgrade;

	public  override void Initialize (){
		AccessLevels = new int[]{0, 1, 2};

		Transform one, two, three;
		one = transform.FindChild("level0");
		two = transform.FindChild("level1");
		three = transform.FindChild("level2");
		// The array index matches Level, which AnimFade relies on when it picks the old and new
		// level objects.
		ObjectLevels = new Transform[]{one, two, three};
		
		Level = 0;
		LevelMax = MaxAccessLevels;

		_timeToUpgrade = 3;

		StartCoroutine(Anim());
	}

	public IEnumerator Anim (){
		var spr = (tk2dSprite)transform.FindChild("img").GetComponent(typeof(tk2dSprite));
		while (true){
			// The loop never exits, so it runs every frame for as long as the coroutine lives.
			spr.active = Level == 0;
			if (Level == 0){
				// The scale oscillates between 0.75 and 0.85, one cycle about every 1.26 seconds
				// of real time.
				var scl = 0.8f+Mathf.Sin(Time.realtimeSinceStartup*5)*0.05f;
				spr.scale = new Vector3(scl, scl, 1);
				spr.transform.Rotate(0, 0, Time.deltaTime*20);
			}
			yield return null;
		}
	}

	public override void WorkerReached (Worker worker){
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.CameraSetUp;
        StartCoroutine(ReturnAfterWork(worker));
	}

	public override IEnumerator AnimFade (){
		// Level must already be incremented before this runs; WorkerFinished does that first, so
		// Level 1 fades level0 out and level1 in.
		var l0 = Level-1;
		var l1 = Level;
		ObjectLevels[l0].active = true;

		var broken = ObjectLevels[l0].GetComponentsInChildren(typeof(tk2dSprite), true);
		var worked = ObjectLevels[l1].GetComponentsInChildren(typeof(tk2dSprite), true);
		var broken_ = ObjectLevels[l0].GetComponentsInChildren(typeof(SpriteRenderer), true);
        var worked_ = ObjectLevels[l1].GetComponentsInChildren(typeof(SpriteRenderer), true);
        tk2dSprite spr = null;
        SpriteRenderer spr_ = null;
        var tmr = 0.0f;
		while (tmr < 1){
			tmr += Time.deltaTime;

			foreach (tk2dSprite _ in broken){
				spr = _;
				var c = spr.color;
				c.a = 1-tmr;
				spr.color = c;
			}
			foreach (tk2dSprite _ in worked){
				spr = _;
				var c = spr.color;
				c.a = tmr;
				spr.color = c;
			}
			
			foreach (SpriteRenderer _ in broken_){
				spr_ = _;
				var c = spr_.color;
				c.a = 1 - tmr;
				spr_.color = c;
			}
			foreach (SpriteRenderer _ in worked_){
				spr_ = _;
				var c = spr_.color;
				c.a = tmr;
				spr_.color = c;
			}
			yield return null;
		}
		
		// The old level stays active only for the roughly one-second fade.
		ObjectLevels[l0].active = false;
	}

	public override IEnumerator ReturnAfterWork (Worker worker){
		var tmr = 0.0f;
		while (tmr < 2){
			tmr += Time.deltaTime;
			// Progress climbs toward 1 over two seconds; after 0.5 s it is 0.25.
			UpdateProgress(tmr / 2.0f);
			yield return null;
		}

		StartCoroutine(WorkerFinished(worker));
	}

	public override IEnumerator ReturnAfterWork (){
		
		((ParticleSystem)transform.FindChild("photo_effect").GetComponent(typeof(ParticleSystem))).Play();
		bgMusic.inst.play("photo_sound");
		// The sound is triggered twice, 1.5 seconds apart, for three seconds in total.
		yield return new WaitForSeconds(1.5f);
		bgMusic.inst.playforce("photo_sound");
		yield return new WaitForSeconds(1.5f);
		((ParticleSystem)transform.FindChild("photo_effect").GetComponent(typeof(ParticleSystem))).Stop();
		AerinFinished();
    }

	public override IEnumerator WorkerFinished (Worker worker){
		StartCoroutine(base.WorkerFinished(worker));

		WaitingFor = null;
		WaitASec(worker);

		Level += 1;
		StartCoroutine(AnimFade());

		if (LevelController.instance.LevelName == "L02" && Tutorial.instance.show)
			Tutorial.instance.ShowL02_5();
		// This returns an empty enumerator, so all the work above runs at call time and
		// StartCoroutine on the result ends at once.
		return new object[0].GetEnumerator();
    }

	public override void AerinReached (){
		base.AerinReached();
		var aerin = UnitsController.instance.MyAerin;
		aerin.CurrentState = Aerin.UnitState.Photo;
		StartCoroutine(ReturnAfterWork());
	}

	public override void AerinFinished (){
		base.AerinFinished();
		Level += 1;

		// For "L09" the name is "photo_09", which becomes "photo_09_1" when a volcano exists at
		// Level 0.
		var photo = "photo_"+LevelController.instance.LevelName.Substring(1, 2);
		if (LevelController.instance.LevelName == "L09"){
			var volcano = (NeutralVolcano)BuildingsController.instance.gameObject.GetComponentInChildren(typeof(NeutralVolcano));
			if (volcano) photo += volcano.Level == 0 ? "_1" : "_2";
		}

		windowPhoto.instance.Show(photo);
	}

	public override int TimeToUpgrade (){ return _timeToUpgrade; }

	/// <summary>
	/// Only Level 0 has a cost, {0, 4, 4, 0}; levels 1 and 2 need nothing.
	/// </summary>
	public override int[] NeedToUpgrade (){
		if (Level == 1)
			return new int[]{0, 0, 0, 0};
		if (Level == 2)
			return new int[]{0, 0, 0, 0};
		return new int[]{0, 4, 4, 0};
	}
}
