/*
 * A fire that a worker puts out with water for 4 of the fourth resource. Finishing the work
 * deletes it after the base finish and WaitASec.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BlockerFire : Building, IBlocker
{
	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkWater;
		StartCoroutine(ReturnAfterWork(worker));
	}

	public override IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine(base.WorkerFinished(worker));
		WaitASec(worker);
		BuildingsController.instance.Delete(this);
		yield break;
	}

	//огонь гаснет (вызывается при удалении)
	public IEnumerator FireDown()
	{
		// The particles are stopped and given two seconds before the object is destroyed.
		Deactivate();
		foreach (ParticleSystem p in GetComponentsInChildren(typeof(ParticleSystem))) p.Stop();
		yield return new WaitForSeconds(2);
		Destroy(gameObject);
	}

	public override int[] NeedToRemove() {return new int[]{0,0,0,4};}
}
