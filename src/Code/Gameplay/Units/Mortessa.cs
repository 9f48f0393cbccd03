/*
 * Drives a cutscene unit's Animator and its walk along waypoints. The animator is found under
 * ModelHolder by the runtime class name, so each subclass drives its own model. GoTo asks
 * WayPointsController for a shortest path and switches to Walk. UpdateState then moves pos by 250
 * units per second and picks the current point with Walk. On arrival it stands on the last point
 * and switches to Idle.
 */
using UnityEngine;

// Мортесса в катсценах: стоит, жестикулирует, смеётся, колдует, говорит или ходит по точкам;
// тролль, корабль и злой древень делают то же со своими моделями
[System.Serializable]
public class Mortessa : Unit {

	public enum UnitState { Undefined, Wait, Idle, Hand, Laugh, Spell, Talk, Walk }

	public WayPoint currentPosition;
	public WayPoint[] path;
	public float pos;
	public float length;
	UnitState _unitState = UnitState.Undefined;
	Animator animator;

	public override void Awake () {
		animator = (Animator)transform.FindChild("ModelHolder/" + GetType().Name).GetComponent(typeof(Animator));
		CurrentState = UnitState.Wait;
	}

	public virtual UnitState CurrentState {
		get { return _unitState; }
		set {
			// Setting the same state again returns here, so a running animation is not restarted.
			if (_unitState == value) return;
			_unitState = value;
			// Wait makes the unit inactive and plays no animation. Every other state plays the
			// Animator state of the same name.
			active = value != UnitState.Wait;
			if (active) animator.Play(value.ToString());
		}
	}

	public override void UpdateState () {
		if (CurrentState != UnitState.Walk) return;
		pos = Mathf.Min(pos + Time.deltaTime * 250, length);
		if (pos < length) currentPosition = path[Walk(path, pos)];
		else {
			currentPosition = path[path.Length - 1];
			CurrentState = UnitState.Idle;
			UpdateStay();
		}
	}

	public override void UpdateStay () {
		StandOn(currentPosition);
	}

	public override void GoTo (WayPoint pos2) {
		WayPoint[] p = WayPointsController.instance.GetShortestPath(currentPosition, pos2);
		// A path of fewer than two points gives nothing to walk, so the state and the old path
		// stay as they are.
		if (p.Length < 2) return;
		path = p;
		pos = 0;
		length = Length(path);
		CurrentState = UnitState.Walk;
	}
}
