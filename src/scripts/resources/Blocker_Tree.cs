/*
 * Fells a tree blocker with an axe worker. On arrival two coroutines run side by side: a timed
 * loop that reports progress each frame, and a shake loop that replays the shake animation every
 * second while chop is set. When the time runs out, WorkerFinished clears chop and the fall
 * animation and sound play. 0.3 seconds later the worker is given the ResourceGet amounts and sent
 * back to the main building carrying them, and the tree is deleted.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BlockerTree : Building, IBlocker, IResource
{
    private int _timeToRemove;
    /// <summary>
    /// Shared between the shake loop and WorkerFinished, and clearing it ends the shake loop at its
    /// next one-second check.
    /// </summary>
    private bool chop;

    public BlockerTree()
    {
    }

    public override void Start()
    {
        base.Start();
        _timeToRemove = 4;
    }
    
    public override void WorkerReached(Worker worker)
    {
        base.WorkerReached(worker);

        worker.CurrentState = Worker.UnitState.WorkAxe;
        StartCoroutine_Auto(ReturnAfterWork(worker));
		StartCoroutine_Auto(PlayShakeAnim());
    }
	
	public IEnumerator PlayShakeAnim()
	{
		yield return new WaitForSeconds(0.5f);

        chop = true;
        while(chop) { 
		((Animator)transform.FindChild("Broken/tree shaking_Object/tree shaking").GetComponent(typeof(Animator))).Play("shake");
		yield return new WaitForSeconds(1);
        }
	}
	
	public IEnumerator PlayFallAnim(Worker worker)
	{
        ((Animator)transform.FindChild("Broken/tree shaking_Object/tree shaking").GetComponent(typeof(Animator))).Play("idle");
        ((Animator)transform.FindChild("Broken/tree shaking_Object").GetComponent(typeof(Animator))).Play("tree_shaking_fell");
        bgMusic.inst.play("tree_fall_sound");
		yield return new WaitForSeconds(0.3f);
		
		worker.BringResourceAmount = ResourceGet();
		
		worker.CurrentState = Worker.UnitState.GoBackWithItem;
		worker.Run(BuildingsController.instance.GetMainBuilding());
		
		BuildingsController.instance.Delete(this);
	}
    
    public override IEnumerator ReturnAfterWork(Worker worker)
    {
        float tmr = 0; 
        while (tmr < TimeToRemove())
        {
            tmr += Time.deltaTime;
            UpdateProgress(tmr / TimeToRemove());
            yield return null;
        }

        StartCoroutine_Auto(WorkerFinished(worker));
    }
    
    public override IEnumerator WorkerFinished(Worker worker)
    {
        StartCoroutine_Auto(base.WorkerFinished(worker));
        chop = false;
        StartCoroutine_Auto(PlayFallAnim(worker));
        // The body runs when called, since there is no yield, and the empty enumerator just ends
        // the coroutine.
        return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
    }
    
    public override int TimeToRemove()
    {
        return _timeToRemove;
    }
    
    public override int[] NeedToRemove()
    {
        return new int[4] { 0, 2, 0, 0 };
    }
    
    public override int[] ResourceGet()
    {
        return new int[4] { 3, 0, 0, 0 };
    }
}
