/*
 * Lighthouse built up in steps: each worker hammer job and each Aerin Work job raises Level by
 * one, and Aerin's job also spends a crystall item. Four access levels, 0 to 3, are listed.
 */
using UnityEngine;
using System.Collections;

//маяк: рабочие чинят, кристалл зажигает Аэрин
[System.Serializable]
public class NeutralLighthouse : Building, INeutral
{
	public override void Initialize()
	{
		AccessLevels = new int[]{0,1,2,3};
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
		Level++;
		yield break;
	}

	public override void AerinReached()
	{
		base.AerinReached();
		UnitsController.instance.MyAerin.CurrentState = Aerin.UnitState.Work;
		StartCoroutine(ReturnAfterWork());
	}

	public override void AerinFinished()
	{
		base.AerinFinished();
		Inventory.instance.Del("crystall");
		Level++;
	}

	/// <summary>
	/// The next step's price is row Level+1 of lighthouse_cost, e.g. at Level 1 it returns
	/// lighthouse_cost[2].
	/// </summary>
	public override int[] NeedToUpgrade() {return Economics.lighthouse_cost[Level+1];}
}
