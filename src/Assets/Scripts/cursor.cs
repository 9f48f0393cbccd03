using UnityEngine;

// курсор: картинка показывает, что сделает клик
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

	// позиция курсора в мире главной камеры
	public static Vector2 pos_main()
	{
		return Camera.main.ScreenToWorldPoint(Input.mousePosition);
	}
}
