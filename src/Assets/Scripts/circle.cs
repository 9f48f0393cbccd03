using UnityEngine;

// Editor ring under a waypoint or building: its colour tells the attach state.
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
