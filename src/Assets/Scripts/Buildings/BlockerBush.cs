/// <summary>
/// A neutral bush that a worker digs away over four seconds. WorkerReached sets the worker to Dig
/// and starts ReturnAfterWork, which plays the bush animation and reports progress each frame.
/// WorkerFinished then sends the worker back to the main building. With stoneblocker set, the
/// building moves to level 1 instead of being deleted.
/// </summary>
[System.Serializable]
public class BlockerBush : Building, INeutral
{
	
	private int _timeToUpgrade;
	private UnityEngine.Animator animator;
	private bool _stoneblocker;
	
	public override void Start()
	{
		base.Start();
		_timeToUpgrade = 4;
		UnityEngine.Transform level11 = transform.FindChild("Worked/level_11_bush_object");
		animator = ((UnityEngine.Animator)level11.GetComponent(typeof(UnityEngine.Animator)));
	}
	
	public override void Initialize()
	{
		AccessLevels = new []{0, 1};
		Level = 0;
	}
	
	public bool stoneblocker
	{
		get
		{
			return _stoneblocker;
		}
		set
		{
			_stoneblocker = value;
			UnityEngine.Transform stone = transform.FindChild("Worked/stone");
			// Setting the flag also shows or hides the Worked/stone child, so the stone is visible
			// exactly while the flag is true.
			stone.active = _stoneblocker;
		}
	}
	
	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.Dig;
		StartCoroutine(ReturnAfterWork(worker));
	}
	
	public override System.Collections.IEnumerator ReturnAfterWork(Worker worker)
	{
		animator.Play("level_11_bush");
		float tmr = 0;
		while (tmr < TimeToUpgrade())
		{
			tmr += UnityEngine.Time.deltaTime;
			UpdateProgress(tmr / TimeToUpgrade());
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
		animator.Play("level_11_bush_delete");
		if (stoneblocker)
		{
			Level = 1;
			BuildingsController.instance.UpdateSelect();
		}
		else
		{
			StartCoroutine(del());
		}
		worker.WaitASec();
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	
	public System.Collections.IEnumerator del()
	{
		// Waits one frame before deleting, so the deletion happens after the current
		// WorkerFinished call has returned.
		yield return null;
		BuildingsController.instance.Delete(this, true);
	}
	
	public override int TimeToUpgrade()
	{
		return _timeToUpgrade;
	}
	
	public override int[] NeedToUpgrade()
	{
		return new int[4];
	}
}
