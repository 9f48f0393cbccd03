using UnityEngine;

// The mouse pointer: its picture shows what a click would do.
[System.Serializable]
public class cursor : MonoBehaviour
{
	public enum CursorState { arrow, hand, hammer, aerin, jim, healer }

	[System.NonSerialized]
	public static cursor instance;
	private CursorState state;

	public void Awake()
	{
		instance = this;
	}

	public CursorState ActiveCursor
	{
		get { return state; }
		set
		{
			state = value;
			((tk2dSprite)GetComponent(typeof(tk2dSprite))).SetSprite("cursor_" + value);
		}
	}

	// pointer position in the world of the main camera
	public static Vector2 pos_main()
	{
		return Camera.main.ScreenToWorldPoint(Input.mousePosition);
	}
}
