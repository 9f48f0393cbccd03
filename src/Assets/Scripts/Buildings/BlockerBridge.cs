/*
 * A broken bridge that a worker repairs with a hammer. Initialize pairs access levels 0 and 1 with
 * the Broken and Worked children, and finishing the work clears WaitingFor, sets Level to 1 and
 * fades. The cost comes from Economics.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BlockerBridge : Building, IBlocker
{
	private int _bridgeType;

	public int BridgeType
	{
		get {return _bridgeType;}
		set
		{
			_bridgeType = value;
			// This shows only the child numbered value under both Broken and Worked: 2 activates
			// Broken/2 and Worked/2 and hides the other five of each, while a value outside 0–5
			// hides all of them.
			for (int q=0; q<6; q++)
			{
				transform.FindChild("Broken/"+q).gameObject.active = q == value;
				transform.FindChild("Worked/"+q).gameObject.active = q == value;
			}
		}
	}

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

	public override int[] NeedToRemove() {return Economics.blocker_bridge_cost;}
}
