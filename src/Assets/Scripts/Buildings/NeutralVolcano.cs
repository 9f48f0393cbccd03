/// <summary>
/// A neutral building that a worker upgrades through levels 0, 1 and 2 by hammering at it for a
/// fixed time. WorkerReached sets the hammer state and starts ReturnAfterWork, which fills a
/// progress bar each frame until TimeToUpgrade seconds have passed. WorkerFinished then raises
/// Level, and ManualUpgrade raises it with no worker. UpdateLevelState plays the effects for the
/// level reached. At 1 the camera shakes, the lava animations start, a forest on the map fades out
/// and the lava light fades in. At 2 the scene cross-fades to cooled lava.
/// </summary>
[System.Serializable]
public class NeutralVolcano : Building, INeutral
{
	private int _timeToUpgrade;
	
	public NeutralVolcano()
	{
	}
	
	public override void Initialize()
	{
		AccessLevels = new int[]{0, 1, 2};
		UnityEngine.Transform L0 = transform.FindChild("Level0");
		UnityEngine.Transform L1 = transform.FindChild("Level1");
		UnityEngine.Transform L2 = transform.FindChild("Level2");
		// The child objects are listed in the same order as the level numbers 0, 1 and 2.
		ObjectLevels = new UnityEngine.Transform[]{L0, L1, L2};
		Level = 0;
		LevelMax = MaxAccessLevels;
		// Seconds of work per upgrade, returned by TimeToUpgrade and used by ReturnAfterWork.
		_timeToUpgrade = 4;
	}
	
	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkHummer;
		StartCoroutine_Auto(ReturnAfterWork(worker));
	}
	
	public override System.Collections.IEnumerator ReturnAfterWork(Worker worker)
	{
		float tmr = 0;
		// Progress is the elapsed share of the upgrade time, for example 2 of 4 seconds gives 0.5;
		// the last frame can pass 1 slightly before the loop ends.
		while(tmr < TimeToUpgrade())
		{
			tmr += UnityEngine.Time.deltaTime;
			UpdateProgress(tmr / TimeToUpgrade());
			yield return null;
		}
		StartCoroutine_Auto(WorkerFinished(worker));
	}
	
	public override System.Collections.IEnumerator WorkerFinished(Worker worker)
	{
		// The base coroutine is started rather than returned, and this method returns an empty
		// enumerator, so all of its steps run at once when it is called.
		StartCoroutine_Auto(base.WorkerFinished(worker));
		WaitingFor = null;
		WaitASec(worker);
		BuildingsController.instance.UpdateSelect();
		Level++;
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	
	public void ManualUpgrade()
	{
		Level++;
	}
	
	public override void UpdateLevelState()
	{
		base.UpdateLevelState();
		if(Level == 1) StartCoroutine_Auto(ShowHotLava());
		if(Level == 2) StartCoroutine_Auto(ShowColdLava());
	}
	
	public System.Collections.IEnumerator RemoveForest()
	{
		tk2dSprite forest = (tk2dSprite)LevelController.instance.transform.FindChild("Map/level9/forest").GetComponent(typeof(tk2dSprite));
		float tmr = 0;
		UnityEngine.Color forestColor;
		// Alpha falls from 1 to 0 over about one second; the set after the loop forces exactly 0,
		// because the last frame can overshoot.
		while (tmr < 1)
		{
			tmr += UnityEngine.Time.deltaTime;
			forestColor = forest.color;
			forestColor.a = 1 - tmr;
			forest.color = forestColor;
			yield return null;
		}
		forestColor = forest.color;
		forestColor.a = 0;
		forest.color = forestColor;
		forest.active = false;
	}

	public System.Collections.IEnumerator ShowHotLava()
	{
		yield return null;
		bgMusic.inst.play("volcano");
		
		UnityEngine.Vector3 oldpos = new UnityEngine.Vector3(0, 0, -900);
		UnityEngine.Vector3 pos = new UnityEngine.Vector3(0, 0, -900);
		float shakeForce = 0;
		float count = 0;
		float time = 0;
		while (count < 2.5f)
		{
			count += UnityEngine.Time.deltaTime;
			// With count between 0 and 2.5, Sin(count) stays positive, so the shake range is
			// between 2 and 3 units.
			shakeForce = 2 + UnityEngine.Mathf.Sin(count);
			time += UnityEngine.Time.deltaTime * 30;
			pos = new UnityEngine.Vector3(UnityEngine.Random.Range(-shakeForce, shakeForce),UnityEngine.Random.Range(-shakeForce, shakeForce),-900);
			oldpos = UnityEngine.GameObject.Find("2D/cam_main").transform.localPosition;
			// The factor grows by 30 per second and Lerp clamps it at 1, so after about a
			// thirtieth of a second the camera jumps straight to each new random position.
			UnityEngine.GameObject.Find("2D/cam_main").transform.localPosition = UnityEngine.Vector3.Lerp(oldpos,pos,time);
			yield return null;
		}
		// Assigning Vector2.zero also sets z to 0, which is why the next lines put z back to -900.
		UnityEngine.GameObject.Find("2D/cam_main").transform.localPosition = UnityEngine.Vector2.zero;
		int zPos = -900;
		UnityEngine.Vector3 cam_pos = UnityEngine.GameObject.Find("2D/cam_main").transform.localPosition;
		cam_pos.z = zPos;
		UnityEngine.GameObject.Find("2D/cam_main").transform.localPosition = cam_pos;
		
		//spent lava anim
		((UnityEngine.Animator)transform.FindChild("Level1/Lava_anim").GetComponent(typeof(UnityEngine.Animator))).Play("Lava");
		
		//spent lava magma blasts
		((UnityEngine.Animator)transform.FindChild("Level1/Blasts").GetComponent(typeof(UnityEngine.Animator))).Play("Blasts");
		
		//remove forest
		StartCoroutine_Auto(RemoveForest());
		
		//light back appears with alha from 0 to 1;
		UnityEngine.SpriteRenderer lava = (UnityEngine.SpriteRenderer)transform.FindChild("Level1/Lava_light").GetComponent(typeof (UnityEngine.SpriteRenderer));
		// The counter is reused from the shake loop, so it must be reset before the light fade-in.
		time = 0;
		UnityEngine.Color lavaColor;
		while (time < 1)
		{
			time += UnityEngine.Time.deltaTime;
			lavaColor = lava.color;
			lavaColor.a = time;
			lava.color = lavaColor;
			yield return null;
		}
		lavaColor = lava.color;
		lavaColor.a = 1;
		lava.color = lavaColor;
		
		//seconds before new terrain level view
		yield return new UnityEngine.WaitForSeconds(1);
		
		transform.FindChild("Level1/Lava_back").active = true;
	}
	
	public System.Collections.IEnumerator ShowColdLava()
	{
		UnityEngine.SpriteRenderer lava = (UnityEngine.SpriteRenderer)transform.FindChild("Level2/Lava_black").GetComponent(typeof(UnityEngine.SpriteRenderer));
		UnityEngine.SpriteRenderer blast = (UnityEngine.SpriteRenderer)transform.FindChild("Level2/Blasts").GetComponent(typeof(UnityEngine.SpriteRenderer));
		UnityEngine.SpriteRenderer lava_light = (UnityEngine.SpriteRenderer)transform.FindChild("Level2/Lava_light").GetComponent(typeof(UnityEngine.SpriteRenderer));
		float tmr = 0;
		UnityEngine.Color lavaColor;
		UnityEngine.Color blastColor;
		UnityEngine.Color lightColor;
		while (tmr < 1)
		{
			// Doubling the step makes this cross-fade last about half a second. The black lava and
			// the blasts fade in while the light fades out.
			tmr += UnityEngine.Time.deltaTime*2;
			lavaColor = lava.color;
			lavaColor.a = tmr;
			lava.color = lavaColor;
			blastColor = blast.color;
			blastColor.a = tmr;
			blast.color = blastColor;
			lightColor = lava_light.color;
			lightColor.a = 1 - tmr;
			lava_light.color = lightColor;
			yield return null;
		}
		lavaColor = lava.color;
		lavaColor.a = 1.0f;
		lava.color = lavaColor;
		blastColor = blast.color;
		blastColor.a = 1.0f;
		blast.color = blastColor;
		lightColor = lava_light.color;
		lightColor.a = 0.0f;
		lava_light.color = lightColor;
	}
	
	public override int TimeToUpgrade()
	{
		return _timeToUpgrade;
	}
	
	public override int[] NeedToUpgrade()
	{
		// Only the upgrade from level 1 has a cost; at every other level this returns null.
		if (Level != 1)
			return null;
		
		return new[]{0, 0, 20, 20};
	}
}
