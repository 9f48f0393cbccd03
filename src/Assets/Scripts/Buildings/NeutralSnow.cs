/*
 * Snow a worker digs away (Dig state), ending at Level 1 with a fade. Snow marked lavina starts
 * with its Broken/snow child hidden, and AnimLavina shows it by fading its sprites in and then
 * refreshing the selection.
 */
using UnityEngine;
using System.Collections;

//снег: рабочий расчищает; lavina - снег падает, когда убирают соседний объект; stoneblocker - под снегом камень
[System.Serializable]
public class NeutralSnow : Building, INeutral
{
	public bool lavina;
	public bool stoneblocker;

	public override void Initialize()
	{
		AccessLevels = new int[]{0,1};
		ObjectLevels = new Transform[]{transform.FindChild("Broken"), transform.FindChild("Worked")};
	}

	public override void Start()
	{
		base.Start();
		if (lavina) transform.FindChild("Broken/snow").gameObject.active = false;	//лавина ещё не сошла
	}

	//сход лавины
	public IEnumerator AnimLavina()
	{
		var snow = transform.FindChild("Broken/snow");
		snow.gameObject.active = true;
		// The true argument also collects sprites on inactive children.
		var sprites = snow.GetComponentsInChildren(typeof(tk2dSprite), true);
		float tmr = 0;
		while (tmr < 1)
		{
			tmr += Time.deltaTime;
			// Alpha follows the elapsed time, so the snow goes from clear to opaque in about one
			// second; e.g. after 0.5 s the sprites are half visible.
			foreach (tk2dSprite s in sprites) {var c = s.color; c.a = tmr; s.color = c;}
			yield return null;
		}
		UpdateSelect();
	}

	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.Dig;
		StartCoroutine(ReturnAfterWork(worker));
	}

	public override IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine(base.WorkerFinished(worker));
		WaitingFor = null;
		WaitASec(worker);
		Level = 1;
		StartCoroutine(AnimFade());
		yield break;
	}
}
