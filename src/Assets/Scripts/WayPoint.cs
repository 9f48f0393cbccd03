/*
 * Point of the level's walking graph. Buildings attach to it, and units move along
 * ConnectedWayPoints. Awake gives each point a 40 by 40 box collider and a dragable component,
 * whose callbacks act only in the level editor. When a worker or Aerin steps on the point, it
 * shows any cutscene named after the unit and this point's index.
 */
using UnityEngine;

// точка пути: у неё стоят постройки, юниты ходят к связанным точкам
[System.Serializable]
public class WayPoint : MonoBehaviour {

	public int index;
	/// <summary>
	/// Links are kept on both ends by WayPointsController.Connect and Disconnect.
	/// </summary>
	public WayPoint[] ConnectedWayPoints = new WayPoint[0];

	public virtual int Index {
		get { return index; }
		set { index = value; }
	}

	public virtual void Awake () {
		BoxCollider bc = (BoxCollider)gameObject.AddComponent(typeof(BoxCollider));
		bc.size = new Vector3(40, 40, 1);
		// для редактора
		dragable dg = (dragable)gameObject.AddComponent(typeof(dragable));
		dg.freezed = true;
		dg.OnDown = MouseDown;
		dg.OnDragBegin = DragBegin;
		dg.OnDrag = Drag;
		dg.OnDragEnd = DragEnd;
	}

	// юнит прошёл или дошёл до точки: у уровня может быть катсцена на это
	void StepOn (string unit) {
		// Example: a worker on point 7 looks for the cutscene "worker_stepon:7".
		string cmd = unit + "_stepon:" + index;
		// Show is called once for each cinemation carrying that name.
		foreach (Cinemation c in CinemaController.instance.cinemations)
			if (c.name == cmd) CinemaController.instance.Show(cmd);
	}

	public virtual void WorkerStepOn (Worker worker) {
		StepOn("worker");
	}

	public virtual void AerinStepOn (Aerin aerin) {
		StepOn("aerin");
	}

	// редактор: клик, перетаскивание, кольцо
	private Transform ring;
	public virtual void EnableEditor (bool enable) {
		// The collider added in Awake is on only while editing.
		collider.enabled = enable;
		if (enable && !ring) {
			ring = ((GameObject)Instantiate(Resources.Load("Prefabs/Editor/circle", typeof(GameObject)))).transform;
			ring.name = "circle";
			ring.parent = transform;
			ring.localPosition = new Vector3(0, 0, -2);
		}
		else if (!enable && ring) Destroy(ring.gameObject);
	}

	public virtual void MouseDown (GameObject ob) {
		if (!EditorController.EditMode) return;
		EditorController.instance.OpenParamWindow(this);
	}

	public virtual void DragBegin () {
		if (EditorController.EditMode && EditorController.EditWayPoints) EditorController.instance.ActiveWayPoint = this;
	}

	public virtual void Drag (Vector2 v) {
		if (!EditorController.EditMode || !EditorController.EditWayPoints) return;
		// Only x and y follow the drag, so the point keeps its depth.
		transform.position = transform.position.With(x: v.x, y: v.y);
	}

	public virtual void DragEnd () {
		// Clears the active point only if it is this one, with no edit-mode check.
		if (EditorController.instance.ActiveWayPoint == this) EditorController.instance.ActiveWayPoint = null;
	}
}
