/*
 * Does the same timed repair as the small broken bridge, using a nine-second job and three bridge
 * variants. WorkerReached starts ReturnAfterWork, which reports progress until TimeToRemove
 * seconds pass. It then calls WorkerFinished, which returns the worker to the main building, sets
 * Level to 1 and cross-fades "Broken" into "Worked" through AnimFade. NeedToRemove asks for
 * resources only while the bridge is still at Level 0.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class BlockerCfaPartBigBridge : Building, IBlocker
{
	private int _bridgetype;

	private int _timeToRemove;

	public override void Start()
	{
		base.Start();
		// Until Start sets this value, TimeToRemove returns 0.
		_timeToRemove = 9;
	}

	public int BridgeType
	{
		get
		{
			return _bridgetype;
		}
		set
		{
			_bridgetype = value;
			// Variant children are numbered from 1, so BridgeType n shows child n+1. For example,
			// 1 shows Broken/2 and Worked/2. Values outside 0 to 2 hide all three variants.
			transform.FindChild("Broken/1").transform.gameObject.active = _bridgetype == 0;
			transform.FindChild("Worked/1").transform.gameObject.active = _bridgetype == 0;
			transform.FindChild("Broken/2").transform.gameObject.active = _bridgetype == 1;
			transform.FindChild("Worked/2").transform.gameObject.active = _bridgetype == 1;
			transform.FindChild("Broken/3").transform.gameObject.active = _bridgetype == 2;
			transform.FindChild("Worked/3").transform.gameObject.active = _bridgetype == 2;
		}
	}

	public override void Initialize()
	{
		AccessLevels = new int[2] { 0, 1 };
		Transform broken = transform.FindChild("Broken");
		Transform worked = transform.FindChild("Worked");
		// Level indexes this array: 0 is Broken and 1 is Worked.
		ObjectLevels = new Transform[4] { broken, worked, null, null };
		Level = 0;
		LevelMax = MaxAccessLevels;
	}

	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkHummer;
		StartCoroutine_Auto(ReturnAfterWork(worker));
	}

	public override IEnumerator AnimFade()
	{
		// Level must already be 1, as WorkerFinished sets it before starting the fade.
		int previousLevel = Level - 1;
		int currentLevel = Level;
		ObjectLevels[previousLevel].active = true;
		Component[] brokenSprites = ObjectLevels[previousLevel].GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] workedSprites = ObjectLevels[currentLevel].GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] brokenRenderers = ObjectLevels[previousLevel].GetComponentsInChildren(typeof(SpriteRenderer), true);
		Component[] workedRenderers = ObjectLevels[currentLevel].GetComponentsInChildren(typeof(SpriteRenderer), true);
		float timer = 0f;
		// Broken alpha runs from 1 to 0 and worked alpha from 0 to 1 over about one second.
		while (timer < 1f)
		{
			timer += Time.deltaTime;
			foreach (Component component in brokenSprites)
			{
				tk2dSprite sprite = (tk2dSprite)component;
				Color color = sprite.color;
				color.a = 1f - timer;
				sprite.color = color;
			}
			foreach (Component component in workedSprites)
			{
				tk2dSprite sprite = (tk2dSprite)component;
				Color color = sprite.color;
				color.a = timer;
				sprite.color = color;
			}
			foreach (Component component in brokenRenderers)
			{
				SpriteRenderer spriteRenderer = (SpriteRenderer)component;
				Color color = spriteRenderer.color;
				color.a = 1f - timer;
				spriteRenderer.color = color;
			}
			foreach (Component component in workedRenderers)
			{
				SpriteRenderer spriteRenderer = (SpriteRenderer)component;
				Color color = spriteRenderer.color;
				color.a = timer;
				spriteRenderer.color = color;
			}
			yield return null;
		}
		// Hides the broken object once the fade completes, leaving only the worked one.
		ObjectLevels[previousLevel].active = false;
	}

	public override IEnumerator ReturnAfterWork(Worker worker)
	{
		float timer = 0f;
		while (timer < TimeToRemove())
		{
			timer += Time.deltaTime;
			// With the nine-second job, timer 4.5 reports progress 0.5.
			UpdateProgress(timer / TimeToRemove());
			yield return null;
		}
		StartCoroutine_Auto(WorkerFinished(worker));
	}

	public override IEnumerator WorkerFinished(Worker worker)
	{
		// Nothing here yields, so the worker is redirected and the fade begins at the moment of
		// the call.
		StartCoroutine_Auto(base.WorkerFinished(worker));
		WaitingFor = null;
		worker.CurrentState = Worker.UnitState.GoBackWithoutItem;
		worker.Run(BuildingsController.instance.GetMainBuilding());
		Level = 1;
		StartCoroutine_Auto(AnimFade());
		BuildingsController.instance.UpdateSelect();
		worker.WaitASec();
		return UnityRuntimeServices.EmptyEnumerator;
	}

	public override int TimeToRemove()
	{
		return _timeToRemove;
	}

	public override int[] NeedToRemove()
	{
		// Only an unrepaired bridge (Level 0) has a cost. After repair the result is four zeros,
		// so nothing more is requested.
		return Level == 0 ? new int[4] { 20, 0, 0, 0 } : new int[4];
	}
}
