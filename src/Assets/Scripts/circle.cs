using UnityEngine;

// кольцо редактора под точкой или постройкой: цвет - состояние привязки
[System.Serializable]
public class circle : MonoBehaviour
{
	public void SetColor(Color c)
	{
		((tk2dSprite)GetComponent(typeof(tk2dSprite))).color = c;
	}

	public void Activate()
	{
		SetColor(Color.red);
	}

	public void Deactivate()
	{
		SetColor(Color.white);
	}

	public void Connected()
	{
		SetColor(Color.green);
	}

	public void Disconnected()
	{
		SetColor(Color.white);
	}
}
