/// <summary>
/// A broken bridge that a worker repairs by hammering for nine seconds. Initialize maps level 0 to
/// the Broken child and level 1 to Worked. ReturnAfterWork reports progress each frame.
/// WorkerFinished then sends the worker home, raises Level by one and starts AnimFade, which
/// cross-fades the old level's sprites out and the new level's sprites in over one second.
/// </summary>
[System.Serializable]
public class BlockerCfaBigBridge : Building, IBlocker
{
	
	private int _timeToRemove;
	
	public override void Start()
	{
		base.Start();
		_timeToRemove = 9;
	}
	
	public override void Initialize()
	{
		AccessLevels = new []{0, 1};
		UnityEngine.Transform broken = transform.FindChild("Broken");
		UnityEngine.Transform worked = transform.FindChild("Worked");
		// ObjectLevels is indexed by Level, and only slots 0 and 1 hold objects, matching
		// AccessLevels {0, 1}.
		ObjectLevels = new []{broken, worked, null, null};
		Level = 0;
		LevelMax = MaxAccessLevels;
	}
	
	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkHummer;
		StartCoroutine(ReturnAfterWork(worker));
	}
	
	public override System.Collections.IEnumerator AnimFade()
	{
		// Needs Level to be at least 1, because WorkerFinished increments Level before starting
		// this coroutine.
		int prevlevel = Level - 1;
		int newlevel = Level;
		// The old level is re-activated so its sprites stay visible while they fade out.
		ObjectLevels[prevlevel].active = true;
		// Both tk2dSprite and SpriteRenderer components are collected, including those on inactive
		// children, so either kind of sprite fades.
		UnityEngine.Component[] broken = ObjectLevels[prevlevel].GetComponentsInChildren(typeof(tk2dSprite), true);
		UnityEngine.Component[] worked = ObjectLevels[newlevel].GetComponentsInChildren(typeof(tk2dSprite), true);
		UnityEngine.Component[] broken_ = ObjectLevels[prevlevel].GetComponentsInChildren(typeof(UnityEngine.SpriteRenderer), true);
		UnityEngine.Component[] worked_ = ObjectLevels[newlevel].GetComponentsInChildren(typeof(UnityEngine.SpriteRenderer), true);
		tk2dSprite item = null;
		UnityEngine.SpriteRenderer sprite_ = null;
		float sec = 0f;
		// sec grows by frame time, the old alpha is 1 - sec and the new alpha is sec. For example,
		// at sec 0.25 the old sprites are at 0.75 and the new ones at 0.25. Only alpha changes;
		// each sprite's RGB is kept.
		while (sec < 1)
		{
			sec += UnityEngine.Time.deltaTime;
			System.Collections.IEnumerator iterator = broken.GetEnumerator();
			while (iterator.MoveNext())
			{
				System.Object o = iterator.Current;
				if (!(o is tk2dSprite))
				{
					o = Boo.Lang.Runtime.RuntimeServices.Coerce(o, typeof(tk2dSprite));
				}
				item = ((tk2dSprite)o);
				float alpha_ = 1 - sec;
				UnityEngine.Color color_ = item.color;
				float r = color_.r;
				float g = color_.g;
				float b = color_.b;
				item.color = new UnityEngine.Color(r, g, b, alpha_);
			}
			System.Collections.IEnumerator iterator0 = worked.GetEnumerator();
			while (iterator0.MoveNext())
			{
				System.Object o0 = iterator0.Current;
				if (!(o0 is tk2dSprite))
				{
					o0 = Boo.Lang.Runtime.RuntimeServices.Coerce(o0, typeof(tk2dSprite));
				}
				item = ((tk2dSprite)o0);
				float alpha_0 = sec;
				UnityEngine.Color color_0 = item.color;
				float r0 = color_0.r;
				float g0 = color_0.g;
				float b0 = color_0.b;
				item.color = new UnityEngine.Color(r0, g0, b0, alpha_0);
			}
			System.Collections.IEnumerator iterator1 = broken_.GetEnumerator();
			while (iterator1.MoveNext())
			{
				System.Object o1 = iterator1.Current;
				if (!(o1 is UnityEngine.SpriteRenderer))
				{
					o1 = Boo.Lang.Runtime.RuntimeServices.Coerce(o1, typeof(UnityEngine.SpriteRenderer));
				}
				sprite_ = ((UnityEngine.SpriteRenderer)o1);
				float alpha_1 = 1 - sec;
				UnityEngine.Color color_1 = sprite_.color;
				float r1 = color_1.r;
				float g1 = color_1.g;
				float b1 = color_1.b;
				sprite_.color = new UnityEngine.Color(r1, g1, b1, alpha_1);
			}
			System.Collections.IEnumerator iterator2 = worked_.GetEnumerator();
			while (iterator2.MoveNext())
			{
				System.Object o2 = iterator2.Current;
				if (!(o2 is UnityEngine.SpriteRenderer))
				{
					o2 = Boo.Lang.Runtime.RuntimeServices.Coerce(o2, typeof(UnityEngine.SpriteRenderer));
				}
				sprite_ = ((UnityEngine.SpriteRenderer)o2);
				float alpha_2 = sec;
				UnityEngine.Color color_2 = sprite_.color;
				float r2 = color_2.r;
				float g2 = color_2.g;
				float b2 = color_2.b;
				sprite_.color = new UnityEngine.Color(r2, g2, b2, alpha_2);
			}
			yield return null;
		}
		// Once the fade ends, the old level is hidden again.
		ObjectLevels[prevlevel].active = false;
	}
	
	public override System.Collections.IEnumerator ReturnAfterWork(Worker worker)
	{
		float tmr = 0;
		// Progress rises from 0 toward 1 as tmr climbs to TimeToRemove. For example, after 4.5 s
		// of the 9 s, UpdateProgress gets 0.5.
		while (tmr < TimeToRemove())
		{
			tmr += UnityEngine.Time.deltaTime;
			UpdateProgress(tmr / TimeToRemove());
			yield return null;
		}
		StartCoroutine(WorkerFinished(worker));
	}
	
	public override System.Collections.IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine(base.WorkerFinished(worker));
		WaitingFor = null;
		worker.CurrentState = Worker.UnitState.GoBackWithoutItem;
		worker.Run(BuildingsController.instance.GetMainBuilding());
		// Level is raised before AnimFade starts, because AnimFade reads Level - 1 as the level to
		// fade out.
		Level = Level + 1;
		StartCoroutine(AnimFade());
		BuildingsController.instance.UpdateSelect();
		worker.WaitASec();
		// All the work is done synchronously above, so the returned enumerator is empty.
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	
	public override int TimeToRemove()
	{
		return _timeToRemove;
	}
	
	public override int[] NeedToRemove()
	{
		// Removal costs 20 in the first of four slots.
		return new []{20, 0, 0, 0};
	}
}
