/*
 * Water pickup that a worker collects instantly, like the other IResource objects. While it
 * exists, its glow spins, and collecting it at one map point can advance the tutorial.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class RWater : Building, IResource
{
	public override void Start ()
	{
		StartCoroutine(AnimGlow());
	}

	public override void WorkerReached (Worker worker)
	{
		base.WorkerReached (worker);
		StartCoroutine(WorkerFinished(worker));
	}

	public override IEnumerator WorkerFinished (Worker worker)
	{
		StartCoroutine(base.WorkerFinished(worker));
		worker.BringResourceAmount = this.ResourceGet();
		worker.CurrentState = Worker.UnitState.GoBackWithItem;
		worker.Run(BuildingsController.instance.GetMainBuilding());
		BuildingsController.instance.Delete(this);
        Achievements.instance.IncResources(ResourceGet());
		// Collection advances the tutorial only on level L01, at connected point 13, and only
		// while the tutorial is shown.
		if(LevelController.instance.LevelName == "L01" && this.ConnectedPoint.index == 13 
			&& Tutorial.instance.show) 
		{
			Tutorial.instance.ShowL01_5();
		}
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	
	public IEnumerator AnimGlow()
	{
		var glow = this.transform.FindChild("img_level0/glow");
		while(true)
		{
            // The angle is set absolutely each frame rather than added to, and it uses real time.
            // It therefore turns at 10 degrees per second regardless of Time.timeScale, and the
            // loop runs until the coroutine stops along with the object.
            float z = (Time.realtimeSinceStartup * 10);
            var rot = glow.transform.localRotation;
            Vector3 euler = rot.eulerAngles;
            euler.z = z;
            rot.eulerAngles = euler;
            glow.transform.localRotation = rot;
			yield return null;
		}
	}

	
	// Default methods
	public override int[] ResourceGet ()
	{
		return new int[]{0,0,0,2};
	}
}
