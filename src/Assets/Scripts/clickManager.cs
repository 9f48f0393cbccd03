using UnityEngine;
using System.Collections.Generic;

// пропускает клики только в последнее заблокированное окно; о каждом клике сообщает AfterClick
[System.Serializable]
public class clickManager
{
	public static clickManager instance = new clickManager();

	public CompilerGenerated.ObjectCallback AfterClick;
	private List<Transform> locked = new List<Transform>();

	public void Lock(Transform window)
	{
		// Removing first moves an already locked window to the top without duplicating it.
		locked.Remove(window);
		locked.Add(window);
	}

	public void Unlock()
	{
		// Pops the topmost lock, whichever window calls it.
		if (locked.Count > 0) locked.RemoveAt(locked.Count - 1);
	}

	// true, если объект не закрыт заблокированным окном
	public bool Accepts(Transform t)
	{
		// Only the topmost locked window and its children accept input.
		return locked.Count == 0 || t.IsChildOf(locked[locked.Count - 1]);
	}

	public void Clicked(GameObject ob)
	{
		if (AfterClick != null) AfterClick(ob);
	}
}
