/*
 * A blocker that a worker breaks with a pickaxe. After TimeToRemove seconds of reported progress,
 * the worker is sent back to the main building empty-handed and the iceberg is deleted.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class BlockerIceBerg : Building, IBlocker {

	private int _timeToRemove;

	public override void Start ()
	{
		base.Start ();
		_timeToRemove = 4;
	}

	public override void WorkerReached (Worker worker)
	{
		base.WorkerReached (worker);
		worker.CurrentState = Worker.UnitState.WorkPickAxe;
		StartCoroutine ( ReturnAfterWork(worker));
	}

	
	public override IEnumerator ReturnAfterWork (Worker worker)
	{
		float tmr = 0f;
		while (tmr<this.TimeToRemove())
		{
			tmr+=Time.deltaTime;
			UpdateProgress(tmr/TimeToRemove());
			yield return null;
		}
		StartCoroutine(WorkerFinished(worker));
	}

	public override IEnumerator WorkerFinished (Worker worker)
	{
		StartCoroutine(base.WorkerFinished (worker));
		// The worker's state is set before Run so that it heads back without an item.
		worker.CurrentState = Worker.UnitState.GoBackWithoutItem;
		worker.Run(BuildingsController.instance.GetMainBuilding());
		BuildingsController.instance.Delete(this);
		worker.WaitASec();
		
		yield break;
	}

	public override int TimeToRemove ()
	{
		return _timeToRemove;
	}

	public override int[] NeedToRemove ()
	{
		// Removal costs 20 each of the second and third resources.
		return new int[]
		{
			0,20,20,0
		};
	}
}
