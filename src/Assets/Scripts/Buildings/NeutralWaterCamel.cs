/// <summary>
/// A water source a worker digs at, with a limited stock. After the collect time, the worker
/// returns to the main building carrying up to the per-trip amount, which is taken from the stock.
/// Level mirrors the stock: it is 1 while water remains and 0 once it is empty.
/// </summary>
[System.Serializable]
public class NeutralWaterCamel : Building, IResourceStorage
{
	private float timer;
	private int amount;
	
	public NeutralWaterCamel()
	{
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	public override void Initialize()
	{
		Model3d = true;
		AccessLevels = new int[]{0, 1};
		amount = Economics.wateracamel_start_amount;
		LevelMax = MaxAccessLevels;
		Level = 1;
	}
	
	public override void UpdateState()
	{
	}
	
	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.Dig;
		StartCoroutine_Auto(ReturnAfterWork(worker));
	}
	
	public override System.Collections.IEnumerator ReturnAfterWork(Worker worker)
	{
		float tmr = 0;
		while(tmr < Economics.wateracamel_collect_time)
		{
			tmr += UnityEngine.Time.deltaTime;
			UpdateProgress(tmr / Economics.wateracamel_collect_time);
			yield return null;
		}
		StartCoroutine_Auto(WorkerFinished(worker));
	}
	
	public override System.Collections.IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine_Auto(base.WorkerFinished(worker));
		int[] bringresource = new int[4];
		// ResourceGet both returns the load and lowers the stored amount; the load goes in the
		// slot for the water resource.
		bringresource[Resource()] = ResourceGet();
		
		worker.BringResourceAmount = bringresource;
		worker.CurrentState = Worker.UnitState.GoBackWithItem;
		WaitingFor = null;
		worker.Run(BuildingsController.instance.GetMainBuilding());
		Achievements.instance.IncResources(bringresource);
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	
	/// <summary>
	/// Reports the full per-trip amount even when less is left in stock.
	/// </summary>
	public override int ResourceForGet()
	{
		if (Level == 0)
			return 0;
		
		return Economics.wateracamel_generate;
	}
	
	public override int GetAmount()
	{
		return this.amount;
	}
	
	public override void SetAmount(int value)
	{
		amount = value;
		// Keeps Level in step with the stock, so an amount of 0 disables the source.
		Level = amount == 0 ? 0 : 1;
	}
	
	public override bool ResourceAvailable()
	{
		return amount > 0;
	}
	
	/// <summary>
	/// Declared with new, so it is reached only through a reference of this class's type. If the
	/// per-trip amount were 5 and 3 were left, it would return 3, set the amount to 0 and drop
	/// Level to 0.
	/// </summary>
	public new int ResourceGet()
	{
		if (Level == 0)
			return 0;
		
		int a = Economics.wateracamel_generate;
		if (amount < a)
		{
			a = amount;
			amount = 0;
		}
		else
			amount -= a;
		
		if (amount == 0)
			Level = 0;
		
		return a;
	}
	
	public override int Resource()
	{
		return Economics.water();
	}
}
