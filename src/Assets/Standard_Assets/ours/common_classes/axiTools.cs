using UnityEngine;
using System.Collections;

// общие мелкие функции
public static class axiTools {

	private static Transform inputLock;

	// курс в градусах (угол Y модели) от точки к точке: 0 - вверх, 90 - вправо, 180 - вниз
	public static float Angle (Vector2 from, Vector2 to) {
		float angle = (float)System.Math.Atan2(to.x - from.x, to.y - from.y) * Mathf.Rad2Deg;
		return angle < 0 ? angle + 360 : angle;
	}

	public static bool Contains (IEnumerable list, object item) {
		foreach (object x in list) if (Equals(x, item)) return true;
		return false;
	}

	// квад width x height по центру объекта, текстура может быть отражена
	public static void CreateMesh (GameObject go, float width, float height, int flipX, int flipY) {
		Mesh mesh = new Mesh();
		float w = width / 2, h = height / 2;
		mesh.vertices = new Vector3[] { new Vector3(-w, -h, 0), new Vector3(-w, h, 0), new Vector3(w, h, 0), new Vector3(w, -h, 0) };
		float u0 = flipX, u1 = 1 - flipX, v0 = flipY, v1 = 1 - flipY;
		mesh.uv = new Vector2[] { new Vector2(u0, v0), new Vector2(u0, v1), new Vector2(u1, v1), new Vector2(u1, v0) };
		mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
		((MeshFilter)go.GetComponent(typeof(MeshFilter))).mesh = mesh;
	}

	// цвет вершин меша объекта
	public static void SetColor (GameObject go, Color color) {
		Mesh mesh = ((MeshFilter)go.GetComponent(typeof(MeshFilter))).mesh;
		Color[] colors = new Color[mesh.vertices.Length];
		for (int i = 0; i < colors.Length; i++) colors[i] = color;
		mesh.colors = colors;
	}

	public static void SetLayerRecursively (GameObject go, int layer) {
		go.layer = layer;
		foreach (Transform child in go.transform) SetLayerRecursively(child.gameObject, layer);
	}

	// пока заблокировано, клики никуда не доходят
	public static void Lock (bool locked) {
		if (!inputLock) inputLock = new GameObject("!input_lock!").transform;
		if (locked) clickManager.instance.Lock(inputLock);
		else clickManager.instance.Unlock();
	}

	// копия вектора с заменёнными координатами
	public static Vector3 With (this Vector3 v, float? x = null, float? y = null, float? z = null) {
		return new Vector3(x ?? v.x, y ?? v.y, z ?? v.z);
	}
}
