/*
 * Fades the child "black" in over half a second, runs the callback while the screen is dark, then
 * fades it out again. fading stays true and state tracks the phase for the whole run. In is an
 * iterator, so the caller must start it as a coroutine.
 */
using UnityEngine;
using System.Collections;

// затемнение экрана: пока экран тёмный, вызывает callback, потом проясняет
[System.Serializable]
public class fade : MonoBehaviour
{
	[System.NonSerialized]
	public static fade instance;
	public bool fading;
	public int state; // 0 - нет, 1 - темнеет, 2 - светлеет

	public void Awake()
	{
		instance = this;
	}

	public IEnumerator In(CompilerGenerated.Callback callback)
	{
		fading = true;
		state = 1;
		Transform black = transform.FindChild("black");
		black.active = true;
		float a = 0;
		while (a < 1)
		{
			// Alpha rises by two per second of Time2.deltaTime, so it reaches 1 after 0.5 s.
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
