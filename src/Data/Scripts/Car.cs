/*
 * Car moves along the same waypoint graph as Aerin, with Fly as its moving state. Run or GoTo
 * picks a shortest path, sums its length and switches to Fly. UpdateState then places the car
 * along the path and turns its model each frame. On arrival it goes Idle, and TargetRaeched plays
 * a cinema keyed by the connected building. There is no hiding, speed bonus, waypoint step-on or
 * building claim here.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class Car : Unit{
	public WayPoint currentPosition;
	public WayPoint targetPosition;
	WayPoint segmentFrom;
	WayPoint segmentTo;
	public enum UnitState {
		Undefined,
		Wait,
		Idle,
		Fly,
	}
	UnitState _unitState = UnitState.Undefined;
	Animation anim;
	Animator animator;
	public WayPoint[] path;
	public float pos;
	public float length;

	/// <summary>
	/// Starts in Wait, which makes the car inactive until it is sent somewhere.
	/// </summary>
	public override void Awake(){
		animator = (Animator) transform.FindChild("ModelHolder/car").GetComponent(typeof(Animator));
		CurrentState = UnitState.Wait;
		targetPosition = null;
	}
	/// <summary>
	/// Plays "idle" for Idle and "walk" for Fly, and turns active off only for Wait. Setting the
	/// current value again does nothing.
	/// </summary>
	public virtual UnitState CurrentState{
		get{
			return _unitState;
		}
		set{		
			if (_unitState == value)return;
			Transform holder = transform.FindChild("ModelHolder");
			active = true;
			if (value==UnitState.Idle)
				animator.Play("idle");
			else if (value==UnitState.Fly)
				animator.Play("walk");
			else if (value==UnitState.Wait)
				active = false;
			_unitState = value;
		}
	}

	public override void UpdateState(){
		if (CurrentState==UnitState.Fly){
			int k = 1;
			// The car always moves at 250 units per second, since k stays 1.
			pos +=Time.deltaTime*k*250;
			pos = Mathf.Clamp(pos,0,length);
			
			// pos is unscaled, and pos1 is scaled by the level's x scale to compare with world
			// segment distances.
			float pos1 = pos*LevelController.instance.transform.localScale.x;
			
			// Arrival is exact because of the clamp. The car goes Idle and the cinema coroutine
			// starts.
			if (pos==length){
				currentPosition = path[path.Length-1];
				CurrentState = UnitState.Idle;
				StartCoroutine(TargetRaeched());
				
			} else {
				
				Vector2 pos1f = new Vector2();
				Vector2 pos2f = new Vector2();
				float poss = 0;
				for (int i=1;i<path.Length;i++){
					// Strict bounds: a pos1 exactly on a joint matches no segment, leaving both
					// points zero, so the frame returns below without moving the car.
					if (pos1>poss && pos1<poss+Vector2.Distance(path[i].transform.position,path[i-1].transform.position)){
						segmentFrom = path[i-1];
						segmentTo = path[i];
						pos1f = path[i-1].transform.position;
						pos2f = path[i].transform.position;
						currentPosition = path[i];
						break;
					}
					poss+=Vector2.Distance(path[i].transform.position,path[i-1].transform.position);
				}
				if (pos1f==pos2f)return;
				float positA = pos1 - poss;
				transform.position = Vector2.Lerp(pos1f, pos2f, positA/Vector2.Distance(pos1f, pos2f));
				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);

				Transform holder = transform.FindChild("ModelHolder");
				float a = holder.localEulerAngles.y;
				float a2 = axiTools.Angle(pos1f,pos2f);
				// Unwraps angles across 0/360 so the model turns the short way. With a = 350 and
				// a2 = 10, a becomes -10.
				if (Mathf.Abs(a-a2)>180){
					if (a==Mathf.Max(a,a2)){
						a = a - 360;
					}else{
						a2 = a2 - 360;
					}
				}
				float angle = Mathf.Lerp(a,a2,Time.deltaTime*10);
				holder.localEulerAngles = new Vector3(0,angle,0);
				
			}
		}
		
	}
	/// <summary>
	/// Pins the car to its current waypoint at z = 0, facing 180 degrees.
	/// </summary>
	public override void UpdateStay() {
		transform.position = currentPosition.transform.position;
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
		transform.FindChild("ModelHolder").localEulerAngles = new Vector3(0,180,0);
	}
	
	/// <summary>
	/// If the path has fewer than two waypoints, only path is replaced and the car stays in its
	/// state.
	/// </summary>
	public override void GoTo(WayPoint pos2){
		WayPoint pos1 = currentPosition;	
		path = WayPointsController.instance.GetShortestPath(pos1,pos2);
		if (path.Length>1){
			pos = 0;
			length = 0;
			for (int i=1;i<path.Length;i++){
				length += Vector3.Distance (path[i].transform.position,path[i-1].transform.position);
			}
			targetPosition = pos2;
			CurrentState = UnitState.Fly;
		} 
	}
	/// <summary>
	/// Unlike Aerin, this neither checks nor sets the building's WaitingFor claim, though it still
	/// releases a claim this car holds on its old target.
	/// </summary>
	public override bool Run(Building building) {
		WayPoint pos1 = currentPosition;	
		WayPoint pos2 = building.ConnectedPoint;
		if (! pos2){			
			Debug.Log("Это здание ни к чему не привязано");
			return false;
		}
		if (CurrentState==UnitState.Fly){
			WayPoint[] ppath = WayPointsController.instance.GetShortestPath(pos1, pos2);
			if (ppath.Length==0){
				Debug.Log("Сюда не пройти");
				return false;						
			}
			// When redirected in flight, either the car turns back from currentPosition, or
			// segmentFrom is prepended. In both cases pos is the distance from the new start, so
			// it continues without jumping.
			if (ppath.Length>1 && segmentFrom==ppath[1]){
			} else pos1 = segmentFrom;
			pos = Vector2.Distance(pos1.transform.position,transform.position);			
			path = new WayPoint[]{pos1}.Concat(ppath).ToArray();
		} else{
			pos = 0;
			path = WayPointsController.instance.GetShortestPath(pos1,pos2);
			if (path.Length==0){
				Debug.Log("Сюда не пройти");
				return false;						
			}
			
		}
		if (path.Length>1){
			if (targetPosition){
				Building[] buildings = BuildingsController.instance.GetConnected(targetPosition);
				if (buildings.Length==1  && buildings[0].WaitingFor==this)buildings[0].WaitingFor = null;
			}			
			length = 0;
			for (int i=1;i<path.Length;i++){
				length += Vector3.Distance (path[i].transform.position,path[i-1].transform.position);
			}
			targetPosition = pos2;
			CurrentState = UnitState.Fly;
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Logs and stops when the target waypoint has zero buildings or more than one. Otherwise it
	/// clears the target and plays the "car_reached" cinema for that building.
	/// </summary>
	public override IEnumerator TargetRaeched(){
		Building[] buildings = BuildingsController.instance.GetConnected(targetPosition);
		if (buildings.Length>1){
			Debug.Log("Привязанных к точке зданий больше одного");
			yield break;
		}
		if (buildings.Length<1){
			Debug.Log("Нет привязанных к точке зданий");
			yield break;
		}
		targetPosition = null;
		Building building = buildings[0];
		string s = "car_reached:"+building.GetType()+":"+building.Level+":"+building.ConnectedPoint.index;
		CinemaController.instance.Show(s);
		while (CinemaController.instance.IsPlaying)yield return null;
	}
}
