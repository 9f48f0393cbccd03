/*
 * Moves a worker along waypoint paths, drives its animation and tool models from a state machine,
 * and credits carried resources when it returns to Wait. GoTo, Run and Run2 build a path with
 * WayPointsController, sum its length, set targetPosition and a moving state. Each frame
 * UpdateState advances pos along that path and, at the end, calls WorkerStepOn and starts
 * TargetRaeched, which plays a cinema command and then hands the worker to building.WorkerReached.
 * The CurrentState setter does most of the work: sounds, tools, resource delivery, and handing the
 * worker to a queued building. Hide and Show park the state in tempState, and while it is set,
 * other assignments are stored there rather than applied.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Worker : Unit {

	/// <summary>
	/// Waypoint the worker stands on, or the end of the segment it is crossing (UpdateState sets it
	/// to path[i]); paths start here.
	/// </summary>
	public WayPoint currentPosition;
	/// <summary>
	/// Destination; TargetRaeched looks up the buildings connected to it and clears it once one is
	/// found.
	/// </summary>
	public WayPoint targetPosition;

	/// <summary>
	/// Segment being crossed; a change of segmentFrom triggers WorkerStepOn, and Run may restart a
	/// path from it.
	/// </summary>
	private WayPoint segmentFrom;
	private WayPoint segmentTo;

	[System.Serializable]
	public enum UnitState {
		Undefined = 0,
		Wait,
		Idle, Talk,
		Happy, Run,
		WorkWater, WorkFood, WorkWood,
		GoBackWithItem, GoBackWithoutItem,
		Totem,
		WorkAxe, WorkHummer, WorkPickAxe,
		Dig,
		RunWithCamera,
		CameraSetUp,
		Hide
	}
	private UnitState _unitState = UnitState.Undefined;
	private Animator anim;

	/// <summary>
	/// pos is the distance already covered along path, clamped to 0..length, and length is the sum
	/// of the segment distances.
	/// </summary>
	public WayPoint[] path;
	public float pos;
	public float length;

	public Transform axe, hummer, pickaxe, saw, photo;

	//res
	public ParticleSystem fx;

	public override void Awake () {
		// The particles are moved to the worker's parent, so UpdateState copies the worker's
		// position to them at the end of every call.
		fx = (ParticleSystem)transform.FindChild("worker_speedup_particles").GetComponent(typeof(ParticleSystem));
		fx.transform.parent = transform.parent;

		anim = (Animator)transform.FindChild("ModelHolder/cfa_worker").GetComponent(typeof(Animator));
	}

	private int[] _bringResourceAmount;

	// Use this for initialization
	public override void Start () {
		// Assigned before the state because the Wait branch reads this array; all zeros, so the
		// setter adds nothing to the statistics.
		BringResourceAmount = new int[4];
		// A state set before Start runs is kept; otherwise entering Wait runs the full Wait branch
		// with an empty load.
		if(_unitState == UnitState.Undefined)
		{
			targetPosition = null;
			CurrentState = UnitState.Wait;
		}
	}

	public virtual void WaitASec () {
		StartCoroutine(WaitASec_());
	}

	/// <summary>
	/// State to restore on Show; Undefined means the worker is not hidden.
	/// </summary>
	UnitState tempState = UnitState.Undefined;

	/// <summary>
	/// An empty array counts as empty, any length other than 4 counts as non-empty, and four
	/// entries count as empty only if all are zero: {0,0,0,0} gives true, {0,0} gives false.
	/// </summary>
	private static bool IsEmptyAmount (int[] amount) {
		if(amount.Length == 0) return true;
		if(amount.Length != 4) return false;
		foreach(int x in amount) if(x != 0) return false;
		return true;
	}

	public virtual int[] BringResourceAmount {
		get {
			return _bringResourceAmount;
		}
		// Pickup statistics are counted here when a load is assigned, while the delivered totals
		// are added in the Wait branch.
		set {
			//если не все ресурсы нулевые
			if(!IsEmptyAmount(value))
			{
				//писк деток
				bgMusic.inst.playforce("pickupres");

				// The slots are fixed as 0 tree, 1 food, 2 crystall and 3 water, each read from
				// the array at the matching Economics index.
				LevelController.instance.CollectedResources[0] += value[Economics.tree()];
				LevelController.instance.CollectedResources[1] += value[Economics.food()];
				LevelController.instance.CollectedResources[2] += value[Economics.crystall()];
				LevelController.instance.CollectedResources[3] += value[Economics.water()];
			}
			_bringResourceAmount = value;
		}
	}

	/// <summary>
	/// tempState is reset before assigning, because the setter would otherwise store the value in
	/// tempState again instead of applying it.
	/// </summary>
	public override void Show () {
		if(CurrentState != UnitState.Hide) return;
		UnitState state = tempState;
		tempState = UnitState.Undefined;
		CurrentState = state;
	}

	/// <summary>
	/// tempState is filled first; the setter still applies Hide itself because Hide is exempt from
	/// the redirect.
	/// </summary>
	public override void Hide () {
		if(!active) return;
		tempState = CurrentState;
		CurrentState = UnitState.Hide;
	}

	public virtual UnitState CurrentState
	{
		get { return _unitState; }
		set {
			// Re-assigning the same state does nothing, so Wait cannot deliver the same load
			// twice.
			if(_unitState == value) return;

			if(tempState != UnitState.Undefined && value != UnitState.Hide) tempState = value;
			else
			{
			// Leaving Totem frees the first building connected to currentPosition, taken as a
			// NeutralTotem.
			if(_unitState == UnitState.Totem)
			{
				var totem = BuildingsController.instance.GetConnected(currentPosition)[0] as NeutralTotem;
				totem.WaitingFor = null;
				totem.Ready = false;
			}
			// Undoes the z offset applied when hiding.
			if(_unitState == UnitState.Hide)
			{
				Vector3 shownPosition = transform.localPosition;
				shownPosition.z = 0;
				transform.localPosition = shownPosition;
			}
			// Hiding only pushes the worker far along z; animation, tools and active stay as they
			// were.
			if(value == UnitState.Hide)
			{
				_unitState = value;
				Vector3 hiddenPosition = transform.localPosition;
				hiddenPosition.z = -10000;
				transform.localPosition = hiddenPosition;
			}
			else
			{
				// Every visible state first hides all tools, and the branches below re-enable the
				// one they need.
				axe.active = false;
				hummer.active = false;
				pickaxe.active = false;
				saw.active = false;
				photo.active = false;
				
				MainBuilding building = BuildingsController.instance.GetMainBuilding();
				
				// Door and running sounds play only when an inactive worker starts, and never for
				// objects whose name contains "actor".
				if(!active && name.IndexOf("actor") == -1) 
				{
					bgMusic.inst.play("door_open");
					bgMusic.inst.play("running");
				}
				
				active = true;
				
				if (value == UnitState.Run)  anim.Play("Run");
				else if (value == UnitState.Idle)  anim.Play("Idle");
				else if (value == UnitState.Talk)  anim.Play("Idle");
				else if (value == UnitState.Totem)  anim.Play("Idle");
				else if (value == UnitState.Happy) 
				{
					// Happy turns the model to face 180 degrees before playing.
					Transform holder = transform.FindChild("ModelHolder");
					holder.localEulerAngles = new Vector3(0, 180, 0);
					anim.Play("Happy");
				}
				else if (value == UnitState.WorkWater)  anim.Play("Idle");
				else if (value == UnitState.WorkFood)  anim.Play("Idle");
				else if (value == UnitState.WorkWood) 
				{
					// WorkWood uses the hummer animation and tool.
					anim.Play("WorkHummer");
					
					hummer.active = true;
				}
				else if (value == UnitState.WorkAxe) 
				{
					anim.Play("WorkAxe");
					axe.active = true;
				}
				else if (value == UnitState.WorkHummer) 
				{
					anim.Play("WorkHummer");
					hummer.active = true;
				}
				else if (value == UnitState.WorkPickAxe) 
				{
					anim.Play("WorkPickAxe");
					pickaxe.active = true; //кирка
				}
				else if (value == UnitState.GoBackWithItem)  anim.Play("RunWithItem");
				else if (value == UnitState.GoBackWithoutItem)  anim.Play("Run");
				else if (value == UnitState.Dig) 
				{
					anim.Play("Dig");
				}
				else if (value == UnitState.RunWithCamera) 
				{
					anim.Play("RunWithCamera");
					
					photo.active = true; //фотоаппарат
				}
				else if (value == UnitState.CameraSetUp) 
				{
					anim.Play("CameraSetUp");
					photo.active = true; //фотоаппарат
				}
				else if (value == UnitState.Wait)
				{
					axe.active = false;
					hummer.active = false;
					pickaxe.active = false;
					saw.active = false;
					photo.active = false;
					
					if(iUI.instance.LevelLoaded)bgMusic.inst.play("door_close");
					
					// With the incpickup bonus, each resource carried gets one more: 3 wood
					// becomes 4 in ResourceFly and treeResource, while an empty slot still gives
					// nothing.
					int bonus = 0;
					if(BonusController.instance.IsActiveBonus(BonusController.BonusType.incpickup)) bonus = 1;
					
					
					//считаем статистику подобранных ресурсов
					//дерево
					if(BringResourceAmount[Economics.tree()] > 0) 
					{
						building.ResourceFly(true, Economics.tree(), BringResourceAmount[Economics.tree()]+bonus);
						LevelController.instance.treeResource += (BringResourceAmount[Economics.tree()]+bonus);
					}
					if(BringResourceAmount[Economics.food()] > 0) 
					{
						building.ResourceFly(true, Economics.food(), BringResourceAmount[Economics.food()]+bonus);
						LevelController.instance.foodResource += (BringResourceAmount[Economics.food()]+bonus);
					}
					if(BringResourceAmount[Economics.crystall()] > 0) 
					{
						building.ResourceFly(true, Economics.crystall(), BringResourceAmount[Economics.crystall()]+bonus);
						LevelController.instance.crystallResource += (BringResourceAmount[Economics.crystall()]+bonus);
					}
					if(BringResourceAmount[Economics.water()] > 0) 
					{
						building.ResourceFly(true, Economics.water(), BringResourceAmount[Economics.water()]+bonus);
						LevelController.instance.waterResource += (BringResourceAmount[Economics.water()]+bonus);
					}
					
					// The collect sound plays once if any resource was carried.
					if(BringResourceAmount[Economics.tree()] > 0 || BringResourceAmount[Economics.food()] > 0 || 
					   BringResourceAmount[Economics.crystall()] > 0 || BringResourceAmount[Economics.water()] > 0) bgMusic.inst.play("collectres");
					
					// Clears the load; being all zeros, the setter adds nothing to
					// CollectedResources.
					BringResourceAmount = new int[4];
					
					active = false;
					if(Tutorial.instance.show && Tutorial.instance.current == "ShowL01_1") Tutorial.instance.ShowL01_2();

					// The bonus worker is removed once its bonus has ended; otherwise it may take
					// the next queued building.
					if(BonusController.instance.bonusWorker == this && !BonusController.instance.IsActiveBonus(BonusController.BonusType.worker))
						UnitsController.instance.DelWorker(this);
					else
					{
						// The state is stored before the queued building is clicked, so that click
						// sees this worker already waiting; the early return skips the code below.
						_unitState = value;
						Building building2 = UnitsController.instance.buildingStackGet();
						if(building2) 
						{
							building2.MouseClick(building2.gameObject);
							UnitsController.instance.buildingStackDel(building2);
							building.UpdateSelect();
							return;
						}
						
					} 

					//двигаем меню выбора
					BuildingsController.instance.UpdateSelect();
				}

				// Commits every visible state except when a queued building was handled above.
				_unitState = value;
				if(building) building.UpdateSelect();
			}
			}
		}
	}
	
	/// <summary>
	/// Bypasses the setter, so no sound or tool change happens, and any later assignment other than
	/// Undefined will pass the same-state check.
	/// </summary>
	public virtual void SpeakAnim () {
		anim.Play("Idle");
		_unitState = UnitState.Undefined;
	}
	
	/// <summary>
	/// Idles for up to one second, then hands off to a queued building, or, if still Idle, runs
	/// back to the main building.
	/// </summary>
	private IEnumerator WaitASec_ () {
		CurrentState = UnitState.Idle;
		// Ends early if the state changes or a building is queued.
		for(float tmr = 0; tmr < 1 && CurrentState == UnitState.Idle && !UnitsController.instance.buildingStackGet(); tmr += Time.deltaTime)
		{
			yield return null;
		}
		
		Building next = UnitsController.instance.buildingStackGet();
		if(next) 
		{
			next.MouseClick(null);
			UnitsController.instance.buildingStackDel(next);
		}
		else
		{
			if(CurrentState == UnitState.Idle)
			{
				// Setting GoBackWithoutItem first makes Run(building, false) take its returning
				// branch.
				CurrentState = UnitState.GoBackWithoutItem;
				Run(BuildingsController.instance.GetMainBuilding());
			}
		}
	}
	
	public override void InCinema () {
		Hide();
	}
	public override void OutCinema () {
		Show();
	}
	/// <summary>
	/// Moving states advance pos by 250 units per second, doubled with the speed bonus: at 0.02 s
	/// per frame that is 5 units, or 10.
	/// </summary>
	public override void UpdateState () {
		//bonus effect from dude
		if(CurrentState == UnitState.Run || CurrentState == UnitState.GoBackWithItem || CurrentState == UnitState.GoBackWithoutItem || CurrentState == UnitState.RunWithCamera)
		{
			int speedSoda = 1;
			if(BonusController.instance.IsActiveBonus(BonusController.BonusType.speed)) speedSoda = 2;

			// The particles play only while the bonus is active and the worker is moving.
			if(speedSoda == 2){if(!fx.isPlaying)fx.Play();} else if(fx.isPlaying)fx.Stop();

		pos += Time.deltaTime * speedSoda * 250;
		pos = Mathf.Clamp(pos, 0, length);
		
		//конец пути достигнут
		if(pos == length) 
		{
			// At the end of the path the worker steps on its last waypoint and starts
			// TargetRaeched.
			currentPosition.WorkerStepOn(this);
			StartCoroutine(TargetRaeched());
			return;
		}
		
		//interpollation
		Vector2 begin = new Vector2();
		Vector2 end = new Vector2();
		
		//пробежимся по всем точкам пути
		float segmentPos = 0;
		// Walks segments, summing their lengths into segmentPos until one strictly contains pos:
		// with segments 100 and 50 and pos 120, the second matches, part is 20 and the lerp
		// fraction 20/50 = 0.4.
		for(int i = 1; i < path.Length; i++)
		{
			float dist = Vector2.Distance(path[i].transform.position, path[i - 1].transform.position);
			
			//точка расположена на этом сегменте? если да, то нашли 
			if(pos > segmentPos && pos < segmentPos + dist)
			{
				//запоминаем старую точку 
				WayPoint oldSegmentFrom = segmentFrom;
				WayPoint oldSegmentTo = segmentTo;
				//обновляем сегмент пути
				segmentFrom = path[i - 1];
				segmentTo = path[i];
				
				//раннее включение 
				begin = segmentFrom.transform.position;
				end = segmentTo.transform.position;
				
				//Существо промотало изкого вэйпоинта
				currentPosition = path[i];
				// WorkerStepOn fires only once, for the start point of each newly entered segment.
				if(oldSegmentFrom != segmentFrom) segmentFrom.WorkerStepOn(this);
				
				//выходим из цикла (чтоб не искать параметры и этого сегмента тоже)
				break;
			}
			segmentPos += Vector2.Distance(path[i].transform.position, path[i - 1].transform.position);
		}
		
		// pos exactly on a waypoint, including 0, matches no segment, so the worker does not move
		// that frame.
		if(begin == end) return;
		
		float part = pos - segmentPos;
		
		transform.position = Vector2.Lerp(begin, end, part / Vector2.Distance(begin, end));
		Vector3 localPos = transform.localPosition;
		localPos.z = 0;
		transform.localPosition = localPos;
		
		//rotation
		Transform holder = transform.FindChild("ModelHolder");
		float from = holder.localEulerAngles.y;
		float to = axiTools.Angle(begin, end);
		// If the angles are more than 180 apart, 360 is taken off the larger so the turn goes the
		// short way: from 350 to 10 becomes from -10 to 10.
		if(Mathf.Abs(from-to) <= 180) {
			
		} else {
			if(from == Mathf.Max(from,to)) from -= 360;
			 else to -= 360;
		}
		
		// Eases a fraction of the way each frame instead of snapping.
		float angle = Mathf.Lerp(from,to, Time.deltaTime*10);
		holder.localEulerAngles = new Vector3(0,angle,0);
		
		}
		else
		{
			if(fx.isPlaying) fx.Stop();

			// Standing states snap to currentPosition and face 180 degrees.
			if(CurrentState == UnitState.Wait || CurrentState == UnitState.Idle || CurrentState == UnitState.Happy)
			{
				transform.position = currentPosition.transform.position;
				Vector3 localPos = transform.localPosition;
				localPos.z = 0;
				transform.localPosition = localPos;
				//rotation
				Transform holder = transform.FindChild("ModelHolder");
				holder.localEulerAngles = new Vector3(0, 180, 0);
			}
		}

		//speedfx
	
		fx.transform.position = transform.position;
		
	}

	public override void UpdateStay () {
		transform.position = currentPosition.transform.position;
		Vector3 localPos = transform.localPosition;
		localPos.z = 0;
		transform.localPosition = localPos;
		//rotation
		Transform holder = transform.FindChild("ModelHolder");
		holder.localEulerAngles = new Vector3(0, 180, 0);
	}

	/// <summary>
	/// Starts moving only if the path has at least two waypoints; returns whether it did.
	/// </summary>
	public virtual bool GoTo (WayPoint pos2) {
		WayPoint pos1 = currentPosition;
		path = WayPointsController.instance.GetShortestPath(pos1, pos2);
		if(path.Length > 1)
		{
			pos = 0;
			length = 0;
			for(int i = 1; i < path.Length; i++) length += Vector3.Distance(path[i].transform.position, path[i - 1].transform.position);
			
			targetPosition = pos2;
			CurrentState = UnitState.Run;
		}
		return path.Length > 1;
	}

	/// <summary>
	/// Returns false in both cases, whatever the inner Run returns.
	/// </summary>
	public override bool Run (Building building) {
		if(UnitsController.instance.AnimHappy)
		{
			UnitsController.instance.RunNext();
		}
		else Run(building, false);
		return false;
	}

	/// <summary>
	/// With work true, the worker claims building.WaitingFor, and it fails if another worker
	/// already holds it; without a connected point it fails too.
	/// </summary>
	public virtual bool Run (Building building, bool work) {
		WayPoint pos1 = currentPosition;
		
		//ищем конечную точку
		WayPoint pos2 = building.ConnectedPoint;
		
		if(!pos2) {print("Это здание ни к чему не привязано");return false;}
		
		//если здание чем то занято а призываемый таккой не едет на работу, отбиваемся
		if(building.WaitingFor != null && building.WaitingFor != this && work != false) {print("Это место уже занято");return false;}
		
		//если идём назад
		if(CurrentState == UnitState.GoBackWithoutItem)
		{
			//то ищем новый путь
			WayPoint[] newpath = WayPointsController.instance.GetShortestPath(pos1, pos2);
			
			//если короткий путь к цели 
			if(pos1 == pos2)
			{
				//отменяем текущую цель (на случай если мы идём в ее направлении)
				targetPosition = pos2;
				if(work) building.WaitingFor = this;
				// Already at the destination, so arrival is handled at once.
				StartCoroutine(TargetRaeched());
				return true;
			}
			
			//если пути нет, то вопрос снимается
			if(newpath.Length == 0) {print("Сюда не пройти");return false;}
			
			//если мы уже двигаемся к этому сегменту, то ничего не меняем
			if(segmentFrom == newpath[1]) {}
									  //иначе модернизим путь
			else 
			{
				//проверка не подошли ли мы к другому отдыху
				Building[] standUnit = BuildingsController.instance.GetConnected(newpath[0]);
				// Rerouting is refused if a building is connected to the waypoint the worker is
				// heading for.
				if(standUnit.Length > 0) {print("Сюда не пройти"+standUnit[0]);
					return false;}
				
				
				
				// Restarts from the start of the current segment; with the worker between A and B
				// heading to C, the path becomes A, B, C.
				pos1 = segmentFrom;
				
			}
			
			//вычисляем позицию
			pos = Vector2.Distance(pos1.transform.position, transform.position);
			
			//подключаем координату стартовую к найденому пути
			path = new WayPoint[newpath.Length + 1];
			path[0] = pos1;
			newpath.CopyTo(path, 1);
		}
		else
		{
			//если мы стоим в точке назначения
			if(pos1 == pos2)
			{
				// At the destination, the worker claims the building and sets Run without building
				// a path.
				print(CurrentState);
				
				if(CurrentState != UnitState.GoBackWithoutItem) 
				{
					CurrentState = UnitState.Run;
					building.WaitingFor = this;
				}
				targetPosition = pos2;
				return true;
			}
			
			
			
			//ищем новый путь
			pos = 0;
			path = WayPointsController.instance.GetShortestPath(pos1, pos2);
			if(path.Length == 0) {print("Сюда не пройти");return false;}
		}
		
		if(path.Length > 1)
		{
			//вычисляем длину какая бы она не была
			if(targetPosition)
			{
				// Releases a claim this worker held on its previous target's building.
				Building[] assigned = BuildingsController.instance.GetConnected(targetPosition);
				if(assigned.Length == 1 && assigned[0].WaitingFor == this) assigned[0].WaitingFor = null;
			}
			
			//флаги повтым побегам
			if(work) building.WaitingFor = this;
			else if(CurrentState != UnitState.GoBackWithItem) CurrentState = UnitState.GoBackWithoutItem;
			
			length = 0;
			for(int i = 1; i < path.Length; i++) length += Vector3.Distance(path[i].transform.position, path[i - 1].transform.position);
			
			targetPosition = pos2;
			// The running state is set only when this worker holds the building; photo cameras get
			// the camera variant.
			if(building.WaitingFor == this) 
			{
				if(building as NeutralPhotoCamera) CurrentState = UnitState.RunWithCamera;
				else CurrentState = UnitState.Run;
			}
			return true;
		}
		else {print("--");}
		return false;
	}
	public virtual bool _Run (WayPoint pos2) {
		// Runs to the first building connected to pos2.
		return Run(BuildingsController.instance.GetConnected(pos2)[0]);
	}

	/// <summary>
	/// Reaching WayOut wins the level once, while the winner window is closed; more than one
	/// building aborts, and none leaves the worker Idle.
	/// </summary>
	public override IEnumerator TargetRaeched () {
		//если дошли до выхода с уровня
		if(targetPosition != null && targetPosition == LevelController.instance.WayOut) 
		{
			if(windowWinner.instance.windowState == WindowState.closed)
			{
				UnitsController.instance.AnimHappy = false;
				GameController.instance.Win();
			}
			yield break;
		}
		
		Building[] buildings = BuildingsController.instance.GetConnected(targetPosition);
		if(buildings.Length > 1) 
		{
			print("Привязанных к точке зданий больше одного");
			yield break;
		}
		
		if(buildings.Length < 1) 
		{
			if(CurrentState != UnitState.Idle) CurrentState = UnitState.Idle;
			yield break;
		}
		
		targetPosition = null;
		
		Building building = buildings[0];
		
		// The command reads "worker_reached:", then the building type, level and waypoint index,
		// joined by colons; WorkerReached runs only after that cinema finishes.
		string cmd = "worker_reached:"+building.GetType()+":"+building.Level+":"+building.ConnectedPoint.index;
		CinemaController.instance.Show(cmd);
		while(CinemaController.instance.IsPlaying) yield return null;
		
		building.WorkerReached(this);
	}
	
	/// <summary>
	/// Drives UpdateState itself each frame until the state becomes Idle, always starting at pos 0.
	/// </summary>
	public override IEnumerator Run2 (WayPoint pos2) {
		
		WayPoint pos1 = currentPosition;
		
		//ищем новый путь
		path = WayPointsController.instance.GetShortestPath(pos1, pos2);
		if(path.Length > 1)
		{
			pos = 0;
			length = 0;
			for(int i = 1; i < path.Length; i++) length += Vector3.Distance(path[i].transform.position, path[i - 1].transform.position);
			
			targetPosition = pos2;
			CurrentState = UnitState.Run;
			
			while(CurrentState != UnitState.Idle)
			{
				UpdateState();
				yield return null;
			}
		}
		else print("Сюда не пройти");
		
	}
}
