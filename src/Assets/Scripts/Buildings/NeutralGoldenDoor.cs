/*
 * Runs a neutral gate building whose Level can rise in two ways. A worker can hammer at it for
 * TimeToUpgrade seconds, reporting progress each frame, which raises Level by one and plays the
 * full gate animation. CheckGoldenLens, started by lenses, sets Level to 1 once every golden lens
 * is at Level 1, lights the ray objects and opens the gates. NeedToUpgrade gives the resource cost
 * for the current Level.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class NeutralGoldenDoor : Building, INeutral {
	/// <summary>
	/// Seconds of work per upgrade, set to 5 in Start and read through TimeToUpgrade.
	/// </summary>
	private int _timeToUpgrade;
	private Animation animator;
	
	public override void Start () {
		base.Start();
		_timeToUpgrade = 5;
	}
	
	public override void Initialize () {
		AccessLevels = new int[3] {
			0,
			1,
			2
		};
		Level = 0;
		// Both WorkerFinished and CheckGoldenLens play clips through this, so they depend on
		// Initialize having run.
		animator=(Animation)transform.FindChild("Worked/gates").GetComponent(typeof(Animation));
	}
	
	public override void WorkerReached (Worker worker) {
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkHummer;
		StartCoroutine(ReturnAfterWork(worker));
	}
	
	public override IEnumerator ReturnAfterWork(Worker worker){
		float tmr = 0;
		while(tmr < TimeToUpgrade()){
			tmr += Time.deltaTime;
			// The ratio climbs each frame; for example, 2.5 s into a 5 s job it reports 0.5.
			UpdateProgress(tmr/TimeToUpgrade());
			yield return null;
		}
		StartCoroutine(WorkerFinished(worker));
	}
	
	public override IEnumerator WorkerFinished(Worker worker){
		StartCoroutine(base.WorkerFinished (worker));
		
		WaitingFor = null;
		worker.CurrentState = Worker.UnitState.GoBackWithoutItem;
		worker.Run(BuildingsController.instance.GetMainBuilding());
		Level = Level + 1;
		
		worker.WaitASec();
		
		animator.Play("L12_gates_anim_full");
		
		// The method has no yield, so its body runs when it is called and StartCoroutine receives
		// an empty enumerator.
		return UnityRuntimeServices.EmptyEnumerator;
	}
		
	public IEnumerator CheckGoldenLens(){
		var lenses = LevelController.instance.GetComponentsInChildren(typeof(NeutralGoldenLens));
		NeutralGoldenLens lens = null;
		
		// Any lens not at Level 1 ends the check; if no lenses are found, the gates still open.
		foreach(NeutralGoldenLens lens2 in lenses){
			lens = lens2;
			if(lens.Level != 1)
				yield break;
		}
		
		Level = 1;
		
		
		var rays_container = LevelController.instance.transform.FindChild("Map/level12/rays");
		
		for(int i = 0; i < rays_container.childCount; i ++){
			rays_container.GetChild(i).active = true;
			// Rays appear one at a time 0.3 s apart, so five rays take 1.5 s before the gates
			// animate.
			yield return new WaitForSeconds(0.3f);
		}
		
		animator.Play("L12_gates_anim");
		
		transform.FindChild("Worker/left_door_dust").active = true;
		transform.FindChild("Worker/right_door_dust").active = true;
		
	}
	
	public override int TimeToUpgrade(){
		return _timeToUpgrade;
	}
	
	public override int[] NeedToUpgrade(){
		if(Level == 0){
			return new int[4] {
				0, 
				0, 
				0, 
				0		
			};
		}else if(Level == 1){
			return new int[4] {
				10, 
				10, 
				0, 
				10
			};
		}
		
		// Levels above 1 have no cost array, so callers receive null.
		return null;
	}
}
