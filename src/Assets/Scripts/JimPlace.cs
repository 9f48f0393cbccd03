/*
 * Griffin's home as a removable blocker: a worker's hammer job repairs it (Level 1, fade),
 * TimeToUpgrade returns jim_upgrade_time and the price is jim_cost. When Jim arrives after that,
 * he is put in Wait.
 */
using UnityEngine;
using System.Collections;

//дом грифона Джима
[System.Serializable]
public class JimPlace : Building, IBlocker
{
	public override void Initialize()
	{
		AccessLevels = new int[]{0,1};
		ObjectLevels = new Transform[]{transform.FindChild("Broken"), transform.FindChild("Worked")};
	}

	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkHummer;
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

	public override void JimReached()
	{
		base.JimReached();
		UnitsController.instance.MyJim.CurrentState = Jim.UnitState.Wait;	//вернулся в гнездо
	}

	public override int TimeToUpgrade() {return Economics.jim_upgrade_time;}
	public override int[] NeedToRemove() {return Economics.jim_cost;}
}
