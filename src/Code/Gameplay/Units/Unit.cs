/*
 * Base behaviour for units: the public virtual hooks do nothing here and are meant to be
 * overridden, while the protected helpers move and turn the unit. Walk places the unit a given
 * distance along a waypoint path, Length sums that path, StandOn parks it on one point and Rotate
 * turns it over time. The helpers zero local z and turn the child "ModelHolder", so that child
 * must exist.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Unit : MonoBehaviour {

	public float speed;

	// Use this for initialization
	public virtual void Start () {
	
	}

	// общее для юнитов; каждый юнит переопределяет своё
	public virtual void Awake () {}
	public virtual void Show () {}
	public virtual void Hide () {}
	public virtual void InCinema () {}
	public virtual void OutCinema () {}
	public virtual void UpdateState () {}
	public virtual void UpdateStay () {}
	public virtual void GoTo (WayPoint pos2) {}
	public virtual bool Run (Building building) { return false; }
	public virtual bool Run (WayPoint pos2) { return false; }
	public virtual IEnumerator Run2 (WayPoint pos2) { yield break; }
	public virtual IEnumerator TargetRaeched () { yield break; }
	public virtual void AttackFX (Building b) {}
	public virtual void AnimSpellFX () {}

	// ставит юнит на расстояние pos по пути, лицом по ходу; возвращает индекс конца отрезка
	protected int Walk (WayPoint[] path, float pos) {
		// Steps through the segments, subtracting each length until pos fits; the loop stops at
		// the last segment, which takes any remainder. Example: segments of 3 and 4 with pos 5
		// give i=2 and t=2/4.
		int i = 1;
		for (; i < path.Length - 1; i++) {
			float dist = Vector2.Distance(path[i - 1].transform.position, path[i].transform.position);
			if (pos <= dist) break;
			pos -= dist;
		}
		Vector2 begin = path[i - 1].transform.position, end = path[i].transform.position;
		// A zero-length segment would divide by zero, so the unit is left where it is.
		if (begin == end) return i;
		transform.position = Vector2.Lerp(begin, end, pos / Vector2.Distance(begin, end));
		transform.localPosition = transform.localPosition.With(z: 0);
		Transform holder = transform.FindChild("ModelHolder");
		float from = holder.localEulerAngles.y, to = axiTools.Angle(begin, end);
		// Makes the turn take the short way: 350 to 10 becomes -10 to 10, then eases a fraction
		// per frame.
		if (Mathf.Abs(from - to) > 180) { if (from > to) from -= 360; else to -= 360; }
		holder.localEulerAngles = new Vector3(0, Mathf.Lerp(from, to, Time.deltaTime * 10), 0);
		return i;
	}

	// ставит юнит на точку лицом к камере
	protected void StandOn (WayPoint wp) {
		transform.position = wp.transform.position;
		transform.localPosition = transform.localPosition.With(z: 0);
		transform.FindChild("ModelHolder").localEulerAngles = new Vector3(0, 180, 0);
	}

	protected static float Length (WayPoint[] path) {
		float length = 0;
		for (int i = 1; i < path.Length; i++) length += Vector3.Distance(path[i].transform.position, path[i - 1].transform.position);
		return length;
	}

	public virtual IEnumerator Rotate (int from, int to) {
		Vector3 localPos = transform.localPosition;
		localPos.z = 0;
		transform.localPosition = localPos;

		Transform model = transform.FindChild("ModelHolder");

		// -1 means start from the model's current yaw.
		if(from == -1) from = (int)model.localEulerAngles.y;

		float tmr = 0;
		while(tmr < 1)
		{
			// Takes about half a second; Lerp clamps, so it ends exactly on to.
			tmr += Time.deltaTime*2;
			model.localEulerAngles = Vector3.Lerp(new Vector3(0,from,0), new Vector3(0,to,0), tmr);
			yield return null;
		}
	}
}
