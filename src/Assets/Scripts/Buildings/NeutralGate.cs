/*
 * Gate Aerin unlocks: arriving sets her to Work and starts ReturnAfterWork, and finishing spends
 * the gatekey item, sets Level 1 and starts AnimFade.
 */
using UnityEngine;
using System.Collections;

//ворота: открываются ключом, пока рядом нет монстров
[System.Serializable]
public class NeutralGate : Building, INeutral
{
	public bool showcutscene;

	public void ShowCutScene()
	{
		showcutscene = true;
		// The key joins the runtime type name, the level and the point index, e.g.
		// gate_locked:NeutralGate:0:4 for a closed gate on point 4.
		CinemaController.instance.Show("gate_locked:" + GetType() + ":" + Level + ":" + ConnectedPoint.index);
	}

	public override void Initialize()
	{
		AccessLevels = new int[]{0,1};
		ObjectLevels = new Transform[]{transform.FindChild("Broken"), transform.FindChild("Worked")};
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
		Inventory.instance.Del("gatekey");
		Level = 1;
		StartCoroutine(AnimFade());
	}
}
