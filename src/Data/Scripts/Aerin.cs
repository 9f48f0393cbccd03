/*
 * Aerin is a unit that walks along a waypoint graph. Run or GoTo requests a shortest path, sums
 * its segment lengths into length, and switches to Walk. Each UpdateState call then moves pos
 * forward, places her on the matching segment and turns her model toward it. When pos reaches
 * length she arrives at the last waypoint, goes Idle, and TargetRaeched plays a cinema for the
 * connected building before notifying that building. The CurrentState setter is the single point
 * where animations, hiding, the active flag and the totem release are applied. tempState lets a
 * hide defer later state changes until Show.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
public class Aerin : Unit{
	public WayPoint currentPosition;
	public WayPoint targetPosition;
	WayPoint segmentFrom;
	WayPoint segmentTo;
	public enum UnitState {
		Undefined,
		Wait,
		Happy,
		Walk,
		Pickup,
		Speak,
		Work,
		GoBack,
		Idle,
		Totem,
		Photo,
		Hide,
	}
	/// <summary>
	/// Backing field for CurrentState. Assign through the property so that animation, active and
	/// hiding side effects run.
	/// </summary>
	UnitState _unitState = UnitState.Undefined;
	Animation anim;
	Animator animator;
	public WayPoint[] path;
	public float pos;
	public float length;
	/// <summary>
	/// Non-Undefined only while hidden. It holds the state to restore on Show and receives any
	/// state set during the hide.
	/// </summary>
	UnitState tempState = UnitState.Undefined;
	public override void Start(){
		animator = (Animator) transform.FindChild("ModelHolder/Anna_lines").GetComponent(typeof(Animator));
		// Units whose name contains "actor" skip this initial Wait. The CurrentState setter also
		// skips its main-building refresh for them.
		if (name.IndexOf("actor")==-1){
			CurrentState = UnitState.Wait;
			targetPosition = null;
		}
	}
	/// <summary>
	/// Restores the state stashed by Hide. tempState is cleared first, because the setter redirects
	/// every non-Hide value into tempState while it is set.
	/// </summary>
	public override void Show(){
		if (CurrentState != UnitState.Hide)return;
		UnitState s = tempState;
		tempState = UnitState.Undefined;
		CurrentState = s;
	}

	/// <summary>
	/// Does nothing for an inactive unit (for example one in Wait) or one already hidden. This
	/// keeps a second Hide from overwriting the stashed state with Hide.
	/// </summary>
	public override void Hide(){
		if (!active)return;
		if (tempState!=UnitState.Undefined)return;
		tempState = CurrentState;
		CurrentState = UnitState.Hide;
	}
	/// <summary>
	/// While a walk is in progress, turns her to face 180 degrees and shows the idle animation
	/// during a cinema. The walking state itself is kept.
	/// </summary>
	public override void InCinema(){
		if (CurrentState==UnitState.Walk || CurrentState==UnitState.GoBack){
			Transform Anna = transform.FindChild("ModelHolder");
			Anna.localEulerAngles = new Vector3(0,180,0);
			animator.Play("Idle");
		}
	}
	public override void OutCinema(){
		if (CurrentState==UnitState.Walk || CurrentState==UnitState.GoBack){
			UnitState s = CurrentState;
			// The setter returns early when the value is unchanged. Passing through Undefined
			// forces it to run again and restart the Walk animation.
			CurrentState = UnitState.Undefined;
			CurrentState = s;
		}
	}
	public virtual UnitState CurrentState{
		get{
			return _unitState;
		}
		set{		
			// While hidden, any non-Hide value only replaces the stashed state. It takes effect
			// later, when Show restores it.
			if (_unitState == value)return;
			if (tempState!=UnitState.Undefined && value!=UnitState.Hide){
				tempState = value;
				return;
			}
			// Leaving Totem frees the NeutralTotem at her waypoint, if it is the first connected
			// building, by clearing WaitingFor and Ready.
			if (_unitState==UnitState.Totem){
				Building[] connecteds = BuildingsController.instance.GetConnected(currentPosition);
				if (connecteds.Length>0){
					Building building = BuildingsController.instance.GetConnected(currentPosition)[0];
					if (building){
						NeutralTotem totem = building as NeutralTotem;
						if (totem){
							totem.WaitingFor = null;
							totem.Ready = false;
						}
					}
				}
			}

			// Leaving Hide brings her back from z = -10000 to the z = 0 plane.
			if (_unitState==UnitState.Hide){
				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
			}
			// Entering Hide only moves her far along z. It plays no animation, leaves active
			// unchanged and skips the main-building refresh.
			if (value==UnitState.Hide ){
				_unitState = value;
				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -10000);
				return;
			}
			// Every state except Wait (and Hide, handled above) makes the unit active. Work reuses
			// the Pickup clip, and Walk and GoBack share the Walk clip.
			active = true;
			if (value==UnitState.Walk)
				animator.Play("Walk");
			else if (value==UnitState.GoBack)
				animator.Play("Walk");
			else if (value==UnitState.Idle)
				animator.Play("Idle");
			else if (value==UnitState.Totem)
				animator.Play("Idle");
			else if (value==UnitState.Photo)
				animator.Play("Photo");
			else if (value==UnitState.Happy){
				Transform Anna = transform.FindChild("ModelHolder");
				Anna.localEulerAngles = new Vector3(0,180,0);
				animator.Play("Happy");
			} else if (value==UnitState.Pickup)
				animator.Play("Pickup");
			else if (value==UnitState.Speak)
				animator.Play("Speak");
			else if (value==UnitState.Work)
				animator.Play("Pickup");
			else if (value==UnitState.Wait)
				active = false;
			_unitState = value;
			// The main building's selection is refreshed after every real state change of a
			// non-actor unit.
			if (name.IndexOf("actor")==-1)BuildingsController.instance.GetMainBuilding().UpdateSelect();

		}
	}
	/// <summary>
	/// Spawns the spell effect at her current waypoint, destroys it after 2 seconds and plays the
	/// spell sound.
	/// </summary>
	public override void AnimSpellFX(){
		GameObject fx = (GameObject) Instantiate(UnitsController.instance.fx_aerin);		
		fx.transform.position = currentPosition.transform.position;
		Destroy(fx,2);
		bgMusic.inst.play("aerin_spell");
	}
	public override void UpdateState(){
		if (CurrentState==UnitState.Walk || CurrentState==UnitState.GoBack){
			int k = 1;
			// Walking speed is 250 units per second, doubled to 500 while the speed bonus is
			// active.
			if (BonusController.instance.IsActiveBonus(BonusController.BonusType.speed))k=2;			
			pos +=Time.deltaTime*k*250;
			pos = Mathf.Clamp(pos,0,length);

			// pos and length are measured in unscaled distances. pos1 is pos multiplied by the
			// level's x scale, and it is matched against segment distances taken from world
			// positions.
			float pos1 = pos*LevelController.instance.transform.localScale.x;

			// Arrival is exact, because pos was clamped to length. She steps on the final
			// waypoint, goes Idle and the arrival coroutine starts.
			if (pos==length){
				currentPosition = path[path.Length-1];
				currentPosition.AerinStepOn(this);
				CurrentState = UnitState.Idle;
				StartCoroutine(TargetRaeched());
				
			} else {
			
				Vector2 pos1f = new Vector2();
				Vector2 pos2f = new Vector2();
				float poss = 0;
				for (int i=1;i<path.Length;i++){
					// Finds the segment that contains pos1, using strict bounds. With segments of
					// 100 and 50 and pos1 = 120, the first test fails, poss becomes 100 and the
					// second segment matches, giving positA = 20 and a lerp factor of 20/50 = 0.4.
					// If no segment matches, pos1f and pos2f both stay zero and the frame returns
					// without moving her.
					if (pos1>poss && pos1<poss+Vector2.Distance(path[i].transform.position,path[i-1].transform.position)){
						WayPoint sf = segmentFrom;
						WayPoint st = segmentTo;
						segmentFrom = path[i-1];
						segmentTo = path[i];
						pos1f = path[i-1].transform.position;
						pos2f = path[i].transform.position;
						currentPosition = path[i];
						// AerinStepOn fires once per segment, on the segment's start waypoint,
						// only when the segment changes.
						if (sf!=segmentFrom)segmentFrom.AerinStepOn(this);
						break;
					}
					poss+=Vector2.Distance(path[i].transform.position,path[i-1].transform.position);
				}
				if (pos1f==pos2f)return;
				float positA = pos1 - poss;
				transform.position = Vector2.Lerp(pos1f, pos2f, positA/Vector2.Distance(pos1f, pos2f));
				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);

				Transform Anna = transform.FindChild("ModelHolder");
				float a = Anna.localEulerAngles.y;
				float a2 = axiTools.Angle(pos1f,pos2f);
				// Unwraps angles across 0/360 so the turn takes the short way. With a = 350 and a2
				// = 10, a becomes -10 and the turn lerps from -10 to 10.
				if (Mathf.Abs(a-a2)>180){
					if (a==Mathf.Max(a,a2)){
						a = a - 360;
					}else{
						a2 = a2 - 360;
					}
				}
				// Moves 10 * deltaTime of the remaining angle each frame, easing her toward the
				// segment heading.
				float angle = Mathf.Lerp(a,a2,Time.deltaTime*10);
				Anna.localEulerAngles = new Vector3(0,angle,0);
				
			}
		} else if (CurrentState==UnitState.Idle || CurrentState==UnitState.Work || CurrentState==UnitState.Speak){
			// Standing states snap her onto her current waypoint, at z = 0, facing 180 degrees.
			transform.position = currentPosition.transform.position;
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
			transform.FindChild("ModelHolder").localEulerAngles = new Vector3(0,180,0);
		}

	}
	public override void UpdateStay() {
		transform.position = currentPosition.transform.position;
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
		transform.FindChild("ModelHolder").localEulerAngles = new Vector3(0,180,0);
	}

	/// <summary>
	/// Returns true only when the path has at least two waypoints. Otherwise path is still
	/// replaced, but pos, length and state are left as they were.
	/// </summary>
	public virtual bool GoTo(WayPoint pos2){
		WayPoint pos1 = currentPosition;	
		path = WayPointsController.instance.GetShortestPath(pos1,pos2);
		if (path.Length>1){
			pos = 0;
			length = 0;
			for (int i=1;i<path.Length;i++){
				length += Vector3.Distance (path[i].transform.position,path[i-1].transform.position);
			}
			targetPosition = pos2;
			CurrentState = UnitState.Walk;
		} 
		return path.Length>1;
	}
	/// <summary>
	/// Sends her to a building's connected waypoint. It fails (logging a message) if the building
	/// has no waypoint, is already claimed or cannot be reached.
	/// </summary>
	public override bool Run(Building building) {
		WayPoint pos1 = currentPosition;	
		WayPoint pos2 = building.ConnectedPoint;
		if (! pos2){			
			Debug.Log("Это здание ни к чему не привязано");
			return false;
		}
		if (building.WaitingFor!=null){
			Debug.Log("Это место уже занято");
			return false;			
		}
		// When redirected mid-walk, the new path is built so that pos keeps her current spot. If
		// the route's second waypoint is the one she came from, she turns back from
		// currentPosition. Otherwise segmentFrom is prepended and pos is her distance from it.
		if (CurrentState==UnitState.Walk || CurrentState==UnitState.GoBack){
			WayPoint[] ppath = WayPointsController.instance.GetShortestPath(pos1, pos2);
			if (ppath.Length==0){
				Debug.Log("Сюда не пройти");
				return false;						
			}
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
				// Drops her claim on the previous target's building, but only if that waypoint has
				// exactly one building and she holds its claim.
				if (buildings.Length==1  && buildings[0].WaitingFor==this)buildings[0].WaitingFor = null;
			}
			// The main building is never claimed, so several units may head for it.
			if (!(building as MainBuilding))building.WaitingFor = this;
			
			length = 0;
			for (int i=1;i<path.Length;i++){
				length += Vector3.Distance (path[i].transform.position,path[i-1].transform.position);
			}
			targetPosition = pos2;
			// Walk starts only when her claim holds. For the main building the state is left
			// unchanged, although true is still returned.
			if (building.WaitingFor==this)CurrentState = UnitState.Walk;
			return true;
		} else {
			return false;
		}
	}
	/// <summary>
	/// Same as GoTo, but returns true only when a walk actually started.
	/// </summary>
	public override bool Run(WayPoint pos2){
		WayPoint pos1 = currentPosition;	
		path = WayPointsController.instance.GetShortestPath(pos1,pos2);
		if (path.Length>1){
			pos = 0;
			length = 0;
			for (int i=1;i<path.Length;i++){
				length += Vector3.Distance (path[i].transform.position,path[i-1].transform.position);
			}
			targetPosition = pos2;
			CurrentState = UnitState.Walk;
			return true;
		} else {
			return false;
		}
	}
	/// <summary>
	/// A coroutine that drives UpdateState itself every frame until she turns Idle, so the caller
	/// can yield on the whole walk. It ends at once when there is no path of two or more waypoints.
	/// </summary>
	public override IEnumerator Run2(WayPoint pos2){
		WayPoint pos1 = currentPosition;	
		path = WayPointsController.instance.GetShortestPath(pos1,pos2);
		if (path.Length>1){
			pos = 0;
			length = 0;
			for (int i=1;i<path.Length;i++){
				length += Vector3.Distance (path[i].transform.position,path[i-1].transform.position);
			}
			targetPosition = pos2;
			CurrentState = UnitState.Walk;
			while (CurrentState!=UnitState.Idle){
				UpdateState();
				yield return null;
			}
		}
	}
	/// <summary>
	/// Handles arrival at the target. It acts only when exactly one building is connected to the
	/// waypoint, and targetPosition is kept in the other cases.
	/// </summary>
	public override IEnumerator TargetRaeched(){
		Building[] buildings = BuildingsController.instance.GetConnected(targetPosition);
		if (buildings.Length>1){
			yield break;
		}
		if (buildings.Length<1){
			yield break;
		}
		targetPosition = null;
		Building building = buildings[0];
		if (building.Message)building.Message = false;
		// Records whether a cinema was already playing before this arrival cinema is shown. For a
		// NeutralCitizen, that earlier state sets FirstAerinPass.
		bool inCinema = CinemaController.instance.IsPlaying;
		// The cinema key is built from the building's type, level and waypoint index, joined by
		// colons.
		string s = "aerin_reached:"+building.GetType()+":"+building.Level+":"+building.ConnectedPoint.index;
		CinemaController.instance.Show(s);
		while (CinemaController.instance.IsPlaying)yield return null;

		if (building as NeutralCitizen){
			if (inCinema)(building as NeutralCitizen).FirstAerinPass = true;
		}
		building.AerinReached();
	}
}
