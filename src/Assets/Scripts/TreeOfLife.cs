/*
 * Tree-of-life building with two levels, Broken (0) and Worked (1). A worker who reaches it waters
 * it, and when the worker finishes, the tree switches to level 1 with a fade. As an IBlocker at
 * level 0, it stops paths through its waypoint. While Lenta is set, removing it costs four zeros;
 * Aerin's work clears Lenta.
 */
using UnityEngine;
using System.Collections;

//дерево жизни: рабочие поливают его, ленту (Lenta) снимает Аэрин
[System.Serializable]
public class TreeOfLife : Building, IBlocker
{
	public bool Lenta;

	public override void Initialize()
	{
		AccessLevels = new int[]{0,1};
		ObjectLevels = new Transform[]{transform.FindChild("Broken"), transform.FindChild("Worked")};
	}

	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkWater;
		StartCoroutine(ReturnAfterWork(worker));
	}

	public override IEnumerator WorkerFinished(Worker worker)
	{
		// The base finish logic runs as its own coroutine. This method then frees the building and
		// raises its level in the same frame.
		StartCoroutine(base.WorkerFinished(worker));
		WaitingFor = null;
		WaitASec(worker);
		Level = 1;
		StartCoroutine(AnimFade());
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
		Lenta = false;
		// Recomputes the shown state now that Lenta is cleared.
		UpdateLevelState();
	}

	public override int TimeToUpgrade() {return Economics.treeoflife_upgrade_time;}
	public override int[] NeedToRemove() {return Lenta ? new int[4] : Economics.treeoflife_cost;}
}
