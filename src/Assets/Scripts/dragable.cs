/*
 * Turns mouse events on this object's collider into callbacks: hover in and out, press, click, and
 * a drag that begins only once the pointer has moved from where it was pressed. Hover-in, press
 * and click each go through clickManager.instance.Accepts first, and an accepted click is also
 * reported to clickManager after OnClick. While a drag runs, the object follows cursor.pos_main
 * and keeps its own z, unless freezed is set.
 */
using UnityEngine;

// коллайдер, который кликают и тащат; если не freezed, при перетаскивании идёт за курсором
[System.Serializable]
public class dragable : MonoBehaviour
{
	public CompilerGenerated.ObjectCallback OnClick;
	public CompilerGenerated.ObjectCallback OnIn;
	public CompilerGenerated.ObjectCallback OnOut;
	public CompilerGenerated.ObjectCallback OnDown;
	public CompilerGenerated.Callback OnDragBegin;
	public System.Action<Vector2> OnDrag;
	public CompilerGenerated.Callback OnDragEnd;
	public bool freezed;
	private bool entered;
	private bool pressed;
	private bool dragged;
	private Vector3 downAt;

	void OnMouseEnter()
	{
		if (!clickManager.instance.Accepts(transform)) return;
		entered = true;
		if (OnIn != null) OnIn(gameObject);
	}

	void OnMouseExit()
	{
		// Only an enter that was accepted gets a matching OnOut, so a rejected hover never reports
		// leaving.
		if (!entered) return;
		entered = false;
		if (OnOut != null) OnOut(gameObject);
	}

	void OnMouseDown()
	{
		if (!clickManager.instance.Accepts(transform)) return;
		pressed = true;
		dragged = false;
		downAt = Input.mousePosition;
		if (OnDown != null) OnDown(gameObject);
	}

	void OnMouseDrag()
	{
		// A press that has not moved yet is not a drag, so a plain click never fires OnDragBegin.
		// Once dragged is set, the drag goes on even if the pointer comes back to downAt.
		if (!pressed || (!dragged && Input.mousePosition == downAt)) return;
		if (!dragged)
		{
			dragged = true;
			if (OnDragBegin != null) OnDragBegin();
		}
		Vector2 p = cursor.pos_main();
		if (!freezed) transform.position = new Vector3(p.x, p.y, transform.position.z);
		if (OnDrag != null) OnDrag(p);
	}

	void OnMouseUp()
	{
		pressed = false;
		if (dragged && OnDragEnd != null) OnDragEnd();
	}

	void OnMouseUpAsButton()
	{
		// A release that ended a drag is not a click.
		if (dragged || !clickManager.instance.Accepts(transform)) return;
		if (OnClick != null) OnClick(gameObject);
		clickManager.instance.Clicked(gameObject);
	}
}
