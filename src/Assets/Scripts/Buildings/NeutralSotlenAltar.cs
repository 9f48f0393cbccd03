/*
 * Runs an altar that Aerin, rather than a worker, interacts with. On arrival she is set to Pickup
 * while ReturnAfterWork reports four seconds of progress. AerinFinished then increments Level.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralSotlenAltar : Building, INeutral {

    private int _timeToUpgrade;

	public NeutralSotlenAltar() {}
	
	public override void Start() {
		base.Start ();
		_timeToUpgrade = 4;
	}
	public override void Initialize() {
		AccessLevels = new int[]{0,1};
		ObjectLevels = null;
		Level = 0;
		LevelMax = MaxAccessLevels;
	}
	public override void AerinReached() {
		base.AerinReached();
		Aerin aerin = UnitsController.instance.MyAerin;
		aerin.CurrentState = Aerin.UnitState.Pickup;
		StartCoroutine(ReturnAfterWork());
	}
	public override IEnumerator ReturnAfterWork () {
		float tmr=0;
		while (tmr<TimeToUpgrade()) {
			tmr+=Time.deltaTime;
			UpdateProgress(tmr/TimeToUpgrade());
			yield return null; 
		}
		AerinFinished();
	}
	public override void AerinFinished() {
		base.AerinFinished();
		Level++;
	}

	public override int TimeToUpgrade() { return _timeToUpgrade; }
	/// <summary>
	/// Every level returns a zero-filled array of four.
	/// </summary>
	public override int[] NeedToUpgrade() { return new int[4]; }

}
