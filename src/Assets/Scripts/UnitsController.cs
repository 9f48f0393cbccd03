/*
 * Creates, tracks and removes the player's units, and queues buildings that were clicked while a
 * suitable unit was busy. In a loaded level, Update tops up workers to the main building's level
 * and spawns Aerin, Jim and the healer once their conditions hold; Create places each unit on a
 * waypoint. While AnimHappy is set, Update also calls RunNext, which sends one free worker at a
 * time to the level exit, or wins at once when there is no exit. One building queue serves all
 * unit kinds: each getter filters it with a BuildingsController predicate, and removal is left to
 * buildingStackDel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

// юниты игрока (рабочие, Аэрин, грифон Джим, лекарь) и очередь построек, кликнутых, пока юнит занят
[System.Serializable]
public class UnitsController : MonoBehaviour {

	[System.NonSerialized]
	public static UnitsController instance;
	public GameObject fx_aerin;	// эффект заклинания Аэрин
	public Worker[] Workers = new Worker[0];
	public Aerin MyAerin;
	public Jim MyJim;
	public Healer MyHealer;
	private List<Building> buildingStack = new List<Building>();

	public virtual void Awake () {
		instance = this;
	}

	// загруженный уровень получает юнитов: по рабочему на уровень ратуши (кроме бонусного),
	// Аэрин, если её не держит яма, Джима и лекаря, когда стоят их дома
	public virtual void Update () {
		if (!iUI.instance.LevelLoaded) return;
		// Runs each frame while the flag is set, so a new worker is sent as soon as none is
		// heading for the exit.
		if (AnimHappy) RunNext();
		MainBuilding main = BuildingsController.instance.GetMainBuilding();
		// Without a main building joined to a waypoint, no unit has a home point to spawn on.
		if (!main || !main.ConnectedPoint) return;
		// The bonus worker is not counted. Example: main building level 3 with one regular worker
		// adds two workers. Extra workers are never removed here.
		for (int i = Workers.Count(w => w != BonusController.instance.bonusWorker); i < main.Level; i++) AddWorker();
		Building pit = BuildingsController.instance.GetAnnaPit();
		// Aerin appears when there is no pit or the pit is at level 1.
		if (!MyAerin && (!pit || pit.Level == 1)) SetAerin(true);
		if (!MyJim && BuildingsController.instance.GetJimPlace()) SetJim(true);
		Building healer = BuildingsController.instance.GetHealerPlace();
		// The healer also needs its place joined to a waypoint. Jim only needs the place to exist,
		// and SetJim then reads its ConnectedPoint.
		if (!MyHealer && healer && healer.ConnectedPoint) SetHealer(true);
	}

	private Unit Create (string prefab, WayPoint at) {
		// Loads the prefab from Resources under Prefabs/Units, parents it to this controller, puts
		// it on the waypoint's position, then sets its local z through With.
		Transform t = ((GameObject)Instantiate(Resources.Load("Prefabs/Units/" + prefab, typeof(GameObject)))).transform;
		t.parent = transform;
		t.position = at.transform.position;
		t.localPosition = t.localPosition.With(z: 0);
		return (Unit)t.GetComponent(typeof(Unit));
	}

	public virtual Worker AddWorker () {
		WayPoint home = BuildingsController.instance.GetMainBuilding().ConnectedPoint;
		Worker w = (Worker)Create("worker", home);
		w.currentPosition = home;
		// Builds a new array, so any reference to the old Workers array does not see the added
		// worker.
		Workers = Workers.Concat(new Worker[] { w }).ToArray();
		return w;
	}

	public virtual void DelWorker (Worker w) {
		Workers = Workers.Where(x => x != w).ToArray();
		// The worker's effect object is destroyed along with the worker.
		Destroy(w.fx.gameObject);
		Destroy(w.gameObject);
	}

	public virtual void DeleteAllWorkers () {
		// The loop keeps walking the array it started with, because DelWorker assigns a new array
		// instead of changing this one.
		foreach (Worker w in Workers) DelWorker(w);
	}

	// рабочий дома, без дела или идущий домой пустым
	public virtual Worker GetFreeWorker () {
		// Returns the first match in Workers order, or null when every worker is busy.
		return Workers.FirstOrDefault(w => w.CurrentState == Worker.UnitState.Wait || w.CurrentState == Worker.UnitState.Idle || w.CurrentState == Worker.UnitState.GoBackWithoutItem);
	}

	public virtual void SetAerin (bool on) {
		if (on && !MyAerin) {
			WayPoint home = BuildingsController.instance.GetMainBuilding().ConnectedPoint;
			MyAerin = (Aerin)Create("aerin", home);
			MyAerin.currentPosition = home;
		}
		else if (!on && MyAerin) {
			Destroy(MyAerin.gameObject);
			MyAerin = null;
		}
	}

	public virtual void SetJim (bool on) {
		if (on && !MyJim) MyJim = (Jim)Create("jim", BuildingsController.instance.GetJimPlace().ConnectedPoint);
		else if (!on && MyJim) {
			Destroy(MyJim.gameObject);
			MyJim = null;
		}
	}

	public virtual void DelJim () {
		SetJim(false);
	}

	public virtual void SetHealer (bool on) {
		if (on && !MyHealer) {
			WayPoint home = BuildingsController.instance.GetHealerPlace().ConnectedPoint;
			MyHealer = (Healer)Create("healer", home);
			MyHealer.currentPosition = home;
		}
		else if (!on && MyHealer) {
			Destroy(MyHealer.gameObject);
			MyHealer = null;
		}
	}

	// яма с Аэрин: закрыта - Аэрин нет на уровне; открыта в игре - вылезает и встаёт рядом
	public virtual IEnumerator SetAnnaPit (bool opened) {
		// A closed pit, or a pit opened while no level is loaded, removes Aerin. Otherwise it
		// creates her if she is missing.
		SetAerin(opened && iUI.instance.LevelLoaded);
		if (!MyAerin) yield break;
		WayPoint at = BuildingsController.instance.GetAnnaPit().ConnectedPoint;
		MyAerin.currentPosition = at;
		// Waits one frame after setting currentPosition before the Happy state and the move begin.
		yield return null;
		MyAerin.CurrentState = Aerin.UnitState.Happy;
		Vector3 from = MyAerin.transform.position;
		// Moves Aerin to the pit's waypoint over about one second. The move stops early if
		// anything changes her state.
		for (float t = 0; t < 1 && MyAerin.CurrentState == Aerin.UnitState.Happy; t += Time.deltaTime) {
			MyAerin.transform.position = Vector3.Lerp(from, at.transform.position, t);
			yield return null;
		}
		if (MyAerin.CurrentState == Aerin.UnitState.Happy) MyAerin.CurrentState = Aerin.UnitState.Idle;
	}

	private IEnumerable<Unit> Units () {
		foreach (Worker w in Workers) yield return w;
		if (MyAerin) yield return MyAerin;
		if (MyJim) yield return MyJim;
		if (MyHealer) yield return MyHealer;
	}

	public virtual void UpdateUnits () {
		// All units are collected first, so every unit present at the call is updated even if an
		// UpdateState call adds or removes units.
		foreach (Unit u in Units().ToArray()) u.UpdateState();
	}

	public virtual void InCinema () {
		foreach (Unit u in Units()) u.InCinema();
	}

	public virtual void OutCinema () {
		foreach (Unit u in Units()) u.OutCinema();
	}

	public virtual void Reset () {
		buildingStack.Clear();
		AnimHappy = false;
	}

	// цели выполнены: рабочие бегут к выходу, первый добежавший выигрывает уровень
	public virtual bool AnimHappy { get; set; }

	// шлёт к выходу следующего свободного рабочего, если никто не в пути; без выхода - сразу победа
	public virtual void RunNext () {
		WayPoint exit = LevelController.instance.WayOut;
		// With no exit on the level, the flag is cleared and the level is won at once.
		if (!exit) {
			AnimHappy = false;
			GameController.instance.Win();
			return;
		}
		// Only one worker runs to the exit at a time.
		if (Workers.Any(w => w.targetPosition == exit)) return;
		foreach (Worker w in Workers) {
			Worker.UnitState s = w.CurrentState;
			// A worker whose GoTo fails is skipped, and the next worker in a matching state is
			// tried.
			if ((s == Worker.UnitState.Wait || s == Worker.UnitState.Idle || s == Worker.UnitState.GoBackWithItem || s == Worker.UnitState.GoBackWithoutItem) && w.GoTo(exit)) return;
		}
	}

	// может ли юнит дойти до постройки (рабочий - от ратуши)
	public virtual bool CanRun (Building building, System.Type unitType) {
		WayPoint from = null;
		if (unitType == typeof(Jim)) from = MyJim.currentPosition;
		else if (unitType == typeof(Aerin)) from = MyAerin.currentPosition;
		else if (unitType == typeof(Healer)) from = MyHealer.currentPosition;
		else if (BuildingsController.instance.GetMainBuilding()) from = BuildingsController.instance.GetMainBuilding().ConnectedPoint;
		// When there is no main building for a worker, from stays null and GetShortestPath returns
		// an empty path, so the result is false.
		return WayPointsController.instance.GetShortestPath(from, building.ConnectedPoint).Length > 0;
	}

	// постройки, кликнутые, пока юнит занят; берутся по очереди, когда он свободен
	public virtual bool IsBuildingInStack (Building building) {
		return buildingStack.Contains(building);
	}

	public virtual void buildingStackAdd (Building building) {
		// Duplicates are ignored, so each building is queued once.
		if (!buildingStack.Contains(building)) buildingStack.Add(building);
	}

	public virtual void buildingStackDel (Building building) {
		buildingStack.Remove(building);
	}

	private Building buildingStackGet (System.Func<Building, bool> forUnit) {
		// Drops entries whose building has been destroyed. The returned building stays queued
		// until buildingStackDel removes it.
		buildingStack.RemoveAll(b => !b);
		return buildingStack.FirstOrDefault(forUnit);
	}

	public virtual Building buildingStackGet () {
		return buildingStackGet(BuildingsController.instance.ForWorker);
	}

	public virtual Building buildingStackGet_jim () {
		return buildingStackGet(BuildingsController.instance.ForJim);
	}

	public virtual Building buildingStackGet_aerin () {
		return buildingStackGet(BuildingsController.instance.ForAerin);
	}

	public virtual Building buildingStackGet_healer () {
		return buildingStackGet(BuildingsController.instance.ForHealer);
	}
}
