using UnityEngine;
using System.Collections;

// Full-screen fade: darkens the screen, runs the callback while it is black, then clears it.
[System.Serializable]
public class fade : MonoBehaviour
{
	[System.NonSerialized]
	public static fade instance;
	public bool fading;
	public int state; // 0 idle, 1 darkening, 2 clearing

	public void Awake()
	{
		instance = this;
	}

	public IEnumerator In(CompilerGenerated.aob callback)
	{
		fading = true;
		state = 1;
		Transform black = transform.FindChild("black");
		black.active = true;
		float a = 0;
		while (a < 1)
		{
			a = Mathf.Min(a + Time2.deltaTime * 2, 1);
			SetAlpha(black, a);
			yield return null;
		}
		callback();
		state = 2;
		while (a > 0)
		{
			yield return null;
			a = Mathf.Max(a - Time2.deltaTime * 2, 0);
			SetAlpha(black, a);
		}
		black.active = false;
		state = 0;
		fading = false;
	}

	private void SetAlpha(Transform black, float a)
	{
		tk2dBaseSprite spr = (tk2dBaseSprite)black.GetComponent(typeof(tk2dBaseSprite));
		Color c = spr.color;
		c.a = a;
		spr.color = c;
	}
}
