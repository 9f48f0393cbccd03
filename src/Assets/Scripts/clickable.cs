/*
 * Relays Unity mouse messages on this object's collider to the delegate fields, asking
 * clickManager first. Enter, down and click are dropped while some window is locked and this
 * object is not under the last one, and a click is reported to clickManager before OnClick.
 */
using UnityEngine;

// кнопка на коллайдере: сообщения мыши вызывают обработчики
[System.Serializable]
public class clickable : MonoBehaviour
{
	public CompilerGenerated.ObjectCallback OnClick;
	public CompilerGenerated.ObjectCallback OnIn;
	public CompilerGenerated.ObjectCallback OnOut;
	public CompilerGenerated.ObjectCallback OnDown;
	public CompilerGenerated.ObjectCallback OnUp;
	public bool MouseOver;
	public string command;
	private bool entered;

	void OnMouseEnter()
	{
		if (!clickManager.instance.Accepts(transform)) return;
		entered = MouseOver = true;
		if (OnIn != null) OnIn(gameObject);
	}

	void OnMouseExit()
	{
		// Exit fires only after an accepted enter, so OnIn and OnOut stay paired.
		if (!entered) return;
		entered = MouseOver = false;
		if (OnOut != null) OnOut(gameObject);
	}

	void OnMouseDown()
	{
		if (!clickManager.instance.Accepts(transform)) return;
		if (OnDown != null) OnDown(gameObject);
	}

	void OnMouseUp()
	{
		if (OnUp != null) OnUp(gameObject);
	}

	void OnMouseUpAsButton()
	{
		if (!clickManager.instance.Accepts(transform)) return;
		clickManager.instance.Clicked(gameObject);
		if (OnClick != null) OnClick(gameObject);
	}
}
