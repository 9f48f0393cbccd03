/*
 * Owns the level's waypoints, their two-way links and path search. Add gives each new point an
 * index one above the highest in use. Delete unlinks the point from both sides before removing it.
 * GetShortestPath searches the links by 2D distance and will not pass through a point whose
 * attached IBlocker building is still at level 0. Units and buildings reach points through
 * GetByIndex, GetNearestInRange and the paths returned here.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

// точки пути уровня, их связи и кратчайший путь между двумя точками
[System.Serializable]
public class WayPointsController : MonoBehaviour {

	[System.NonSerialized]
	public static WayPointsController instance;
	public WayPoint[] WayPoints = new WayPoint[0];

	public virtual void Awake () {
		instance = this;
	}

	public virtual WayPoint Add () {
		WayPoint wp = (WayPoint)new GameObject("waypoint").AddComponent(typeof(WayPoint));
		wp.transform.parent = transform;
		wp.transform.localPosition = Vector3.zero;
		// Example: indices 0, 1 and 4 give the new point 5, so deleting points never causes
		// duplicate indices.
		wp.Index = WayPoints.Length == 0 ? 0 : WayPoints.Max(w => w.index) + 1;
		wp.EnableEditor(EditorController.EditMode);
		WayPoints = WayPoints.Concat(new WayPoint[] { wp }).ToArray();
		return wp;
	}

	public virtual void Delete (WayPoint wp) {
		// Walks the original link array while Disconnect assigns new arrays on both ends.
		foreach (WayPoint other in wp.ConnectedWayPoints) Disconnect(wp, other);
		WayPoints = WayPoints.Where(w => w != wp).ToArray();
		Destroy(wp.gameObject);
	}

	public virtual void Clear () {
		// Points are destroyed without unlinking, since every point goes.
		foreach (WayPoint wp in WayPoints) Destroy(wp.gameObject);
		WayPoints = new WayPoint[0];
	}

	public virtual WayPoint GetByIndex (int index) {
		// Returns null when no point has that index.
		return WayPoints.FirstOrDefault(w => w.index == index);
	}

	public virtual bool Connected (WayPoint a, WayPoint b) {
		return a.ConnectedWayPoints.Contains(b);
	}

	public virtual void Connect (WayPoint a, WayPoint b) {
		// Linking is symmetric and adds no duplicates.
		if (!Connected(a, b)) a.ConnectedWayPoints = a.ConnectedWayPoints.Concat(new WayPoint[] { b }).ToArray();
		if (!Connected(b, a)) b.ConnectedWayPoints = b.ConnectedWayPoints.Concat(new WayPoint[] { a }).ToArray();
	}

	public virtual void Disconnect (WayPoint a, WayPoint b) {
		a.ConnectedWayPoints = a.ConnectedWayPoints.Where(w => w != b).ToArray();
		b.ConnectedWayPoints = b.ConnectedWayPoints.Where(w => w != a).ToArray();
	}

	// ближайшая к wp другая точка в пределах range
	public virtual WayPoint GetNearestInRange (WayPoint wp, float range) {
		return Nearest(WayPoints.Where(w => w != wp), wp.transform.position, range);
	}

	public virtual WayPoint GetNearestInRange (Vector3 position, float range) {
		return Nearest(WayPoints, position, range);
	}

	private static WayPoint Nearest (IEnumerable<WayPoint> wps, Vector2 position, float range) {
		WayPoint nearest = null;
		foreach (WayPoint w in wps) {
			// Distance uses only x and y. Range is inclusive, an equal distance keeps the earlier
			// point, and null comes back if none is in range.
			float d = Vector2.Distance(w.transform.position, position);
			if (d <= range && (!nearest || d < Vector2.Distance(nearest.transform.position, position))) nearest = w;
		}
		return nearest;
	}

	public virtual void EnableEditor (bool enable) {
		foreach (WayPoint wp in WayPoints) wp.EnableEditor(enable);
	}

	// через точку не пройти, пока на ней не убран блокер
	private static bool Blocked (WayPoint wp) {
		foreach (Building b in BuildingsController.instance.GetConnected(wp))
			if (b is IBlocker && b.Level == 0) return true;
		return false;
	}

	// кратчайший путь: from, ..., to; [from], если from == to; пустой, если пути нет
	public virtual WayPoint[] GetShortestPath (WayPoint from, WayPoint to) {
		// Missing or destroyed end points give an empty path.
		if (!from || !to) return new WayPoint[0];
		Dictionary<WayPoint, float> dist = new Dictionary<WayPoint, float>();
		Dictionary<WayPoint, WayPoint> prev = new Dictionary<WayPoint, WayPoint>();
		List<WayPoint> open = new List<WayPoint>();
		dist[from] = 0;
		open.Add(from);
		while (open.Count > 0) {
			// Takes the open point with the smallest known distance, which makes this a Dijkstra
			// search over a plain list.
			WayPoint cur = open.OrderBy(w => dist[w]).First();
			open.Remove(cur);
			// The target is accepted before the block check, so a path can end on a blocked point.
			if (cur == to) break;
			// The start is never treated as blocked. Any other blocked point can be reached, but
			// the search does not expand its links.
			if (cur != from && Blocked(cur)) continue;
			foreach (WayPoint next in cur.ConnectedWayPoints) {
				float d = dist[cur] + Vector2.Distance(cur.transform.position, next.transform.position);
				// Keeps only strictly shorter distances. Edge cost is the 2D distance between
				// linked points.
				if (dist.ContainsKey(next) && dist[next] <= d) continue;
				dist[next] = d;
				prev[next] = cur;
				if (!open.Contains(next)) open.Add(next);
			}
		}
		// A target that never got a distance is unreachable.
		if (!dist.ContainsKey(to)) return new WayPoint[0];
		List<WayPoint> way = new List<WayPoint>();
		// Walks prev back from the target. When from equals to, the loop does not run and the
		// result is just from.
		for (WayPoint w = to; w != from; w = prev[w]) way.Insert(0, w);
		way.Insert(0, from);
		return way.ToArray();
	}

	public virtual void ClearPath () { }

	public virtual void ResetPath () { }
}
