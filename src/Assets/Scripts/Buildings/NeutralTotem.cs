/*
 * Each unit's Reached handler puts it in its Totem state (the healer in Idle) and calls
 * CheckTotems, which links every totem in the scene, so the set fires only when all of them are
 * Ready. totemType is not checked by these handlers.
 */
using UnityEngine;
using System.Collections;

//тотем: на него встаёт юнит типа totemType (уход юнита сбрасывает Ready)
[System.Serializable]
public class NeutralTotem : Building, INeutral
{
	public enum TotemType {Aerin, Jim, Healer, Worker}
	public TotemType totemType;
	public bool Ready;

	public override void Initialize() {AccessLevels = new int[]{0,1};}

	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.Totem;
		CheckTotems();
	}

	public override void AerinReached()
	{
		base.AerinReached();
		UnitsController.instance.MyAerin.CurrentState = Aerin.UnitState.Totem;
		CheckTotems();
	}

	public override void JimReached()
	{
		base.JimReached();
		UnitsController.instance.MyJim.CurrentState = Jim.UnitState.Totem;
		CheckTotems();
	}

	public override void HealerReached()
	{
		base.HealerReached();
		UnitsController.instance.MyHealer.CurrentState = Healer.UnitState.Idle;
		CheckTotems();
	}

	//юнит стоит на тотеме; когда заняты все тотемы, они срабатывают
	private void CheckTotems()
	{
		Ready = true;
		var totems = FindObjectsOfType(typeof(NeutralTotem));
		// Ready is set before the scan so the caller counts itself; e.g. with three totems and two
		// already Ready, the third arrival finds none unready and all three go to Level 1.
		foreach (NeutralTotem t in totems) if (!t.Ready) return;
		foreach (NeutralTotem t in totems) t.Level = 1;
	}
}
