using System;
using UnityEngine;

// опрос игрока после 8-го уровня (GameController.Survey); закрывается кнопкой btnClose
[Serializable]
public class Survey : MonoBehaviour
{
	[NonSerialized]
	public static Survey instance;

	public void Awake()
	{
		// Open and the close button both act on the first child only.
		instance = this;
		((clickable)transform.GetChild(0).FindChild("btnClose").GetComponent(typeof(clickable))).OnClick = delegate { transform.GetChild(0).active = false; };
	}

	public void Open()
	{
		transform.GetChild(0).active = true;
	}
}
