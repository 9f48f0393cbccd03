/*
 * Home building that starts at Level 1 and rises to 3 through worker hammer jobs, each ending in a
 * fade and a modernizer achievement check. Aerin and any worker not being waited for just switch
 * to Wait when they arrive.
 */
using UnityEngine;
using System.Collections;

//главное здание: дом рабочих, сюда они приносят ресурсы
[System.Serializable]
public class MainBuilding : Building
{
	public int WorkerAmount {get {return UnitsController.instance.Workers.Length;}}

	public override void Initialize()
	{
		AccessLevels = new int[]{1,2,3};
		// Index 0 is null because the building starts at Level 1 and is never lowered here;
		// entries 1 to 3 match Level.
		ObjectLevels = new Transform[]{null, transform.FindChild("Worked1"), transform.FindChild("Worked2"), transform.FindChild("Worked3")};
		LevelMax = 3;
		Level = 1;
	}

	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		// WaitingFor marks the one worker sent to upgrade, so any other arrival is treated as a
		// worker coming back.
		if (WaitingFor != worker) {worker.CurrentState = Worker.UnitState.Wait; return;}	//вернулся домой
		worker.CurrentState = Worker.UnitState.WorkHummer;
		StartCoroutine(ReturnAfterWork(worker));
	}

	public override void AerinReached()
	{
		base.AerinReached();
		UnitsController.instance.MyAerin.CurrentState = Aerin.UnitState.Wait;	//вернулась домой
	}

	public override IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine(base.WorkerFinished(worker));
		WaitingFor = null;
		WaitASec(worker);
		Level++;
		StartCoroutine(AnimFade());
		Achievements.instance.CheckModernizer();
		yield break;
	}

	public virtual void ResourceFly(bool inc, int resType, int amount)
	{
		UIAnim.instance.StartCoroutine(UIAnim.instance.ResourceFly(inc, resType, amount, this, false));	//их учитывает рабочий
	}
}
