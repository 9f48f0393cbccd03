/*
 * Base for windows whose visible part is the child "window". Show, ShowWithoutFade and
 * AnimFallShow go through BeginShow, then an animation, then EndShow. Hide goes through ScaleOut
 * and then Hidden, which runs the callback given to Hide. Every start of a show or a hide
 * increments anim. Each coroutine keeps the value it started with and stops as soon as anim
 * differs, so a newer show or hide cancels an older animation partway through. Subclasses react
 * through the OnWindow* hooks and override the empty button handlers.
 */
using UnityEngine;

using System;
using System.Collections;

// основа всех окон: дочерний "window" - видимая часть, активна, пока окно показано
[Serializable]
public class ui_window : MonoBehaviour
{
	public WindowState windowState;
	public CompilerGenerated.Callback FadeClick;
	private CompilerGenerated.Callback onHidden;
	private int anim;

	public virtual void Awake() {}
	public virtual void Start() {}

	// закрытое окно ничего не показывает
	public void OnEnable()
	{
		if (windowState == WindowState.closed) transform.FindChild("window").active = false;
	}

	public virtual void Show()
	{
		// anim is read after BeginShow has incremented it, so ScaleIn carries the new id.
		if (BeginShow()) StartCoroutine(ScaleIn(anim));
	}

	public void ShowWithoutFade()
	{
		if (BeginShow()) EndShow();
	}

	public IEnumerator AnimFallShow(bool fall)
	{
		if (!BeginShow()) yield break;
		// The id is taken after BeginShow's increment, so a later Show or Hide ends this fall.
		int id = anim;
		Transform w = transform.FindChild("window");
		Vector3 p = w.localPosition;
		// With fall false, t starts at 1 and the loop is skipped, so the window opens at once
		// wherever it stands.
		float t = fall ? 0 : 1;
		while (t < 1)
		{
			t = Mathf.Min(t + Time2.deltaTime * 2, 1);
			// y = 800·(1 − t²) drops slowly at first, then faster. At t = 0.5 it is 600, and at t
			// = 1, after 0.5 s, it is 0.
			p.y = 800 * (1 - t * t);
			w.localPosition = p;
			yield return null;
			if (id != anim) yield break;
		}
		EndShow();
	}

	public virtual void Hide()
	{
		// Hiding a closed window still runs the pending callback, so Hide(callback) calls back
		// even when there is nothing to animate.
		if (windowState == WindowState.closed) { Hidden(); return; }
		// A second Hide during closing is ignored. Hide(callback) has already replaced onHidden by
		// then, so only the newer callback runs.
		if (windowState == WindowState.closing) return;
		windowState = WindowState.closing;
		OnWindowHideBegin();
		StartCoroutine(ScaleOut(++anim));
	}

	public void Hide(CompilerGenerated.Callback callback)
	{
		onHidden = callback;
		Hide();
	}

	public virtual bool IsShown()
	{
		return windowState != WindowState.closed;
	}

	private bool BeginShow()
	{
		// A window that is closing can be shown again. The increment below stops ScaleOut, and
		// clearing onHidden drops the callback of the hide that was cut short.
		if (windowState == WindowState.opening || windowState == WindowState.opened) return false;
		anim++;
		onHidden = null;
		windowState = WindowState.opening;
		Transform w = transform.FindChild("window");
		w.localScale = Vector3.one;
		w.active = true;
		OnWindowShowBegin();
		return true;
	}

	private void EndShow()
	{
		windowState = WindowState.opened;
		OnWindowShowEnd();
	}

	private IEnumerator ScaleIn(int id)
	{
		Transform w = transform.FindChild("window");
		float t = 0;
		while (t < 1)
		{
			w.localScale = new Vector3(t, t, 1);
			yield return null;
			if (id != anim) yield break;
			// Scale grows by four per second, so the window opens in 0.25 s. Scale is reset to
			// exactly one afterwards, because t overshoots.
			t += Time2.deltaTime * 4;
		}
		w.localScale = Vector3.one;
		EndShow();
	}

	private IEnumerator ScaleOut(int id)
	{
		Transform w = transform.FindChild("window");
		float t = 1;
		while (t > 0)
		{
			// The wait comes before shrinking, so the window stays full size for one frame after
			// Hide.
			yield return null;
			if (id != anim) yield break;
			t -= Time2.deltaTime * 4;
			w.localScale = new Vector3(Mathf.Max(t, 0), Mathf.Max(t, 0), 1);
		}
		w.active = false;
		w.localScale = Vector3.one;
		// The state is set to closed before the hook and the callback, so both already see IsShown
		// as false.
		windowState = WindowState.closed;
		OnWindowHideEnd();
		Hidden();
	}

	private void Hidden()
	{
		// onHidden is cleared before the call, so a callback that shows or hides the window again
		// cannot run itself twice.
		CompilerGenerated.Callback cb = onHidden;
		onHidden = null;
		if (cb != null) cb();
	}

	// клик по фону окна (его собственный коллайдер)
	private void OnMouseUpAsButton()
	{
		if (FadeClick != null && windowState == WindowState.opened && clickManager.instance.Accepts(transform)) FadeClick();
	}

	public virtual void OnWindowShowBegin() {}
	public virtual void OnWindowShowEnd() {}
	public virtual void OnWindowHideBegin() {}
	public virtual void OnWindowHideEnd() {}

	// что переопределяют окна
	public virtual void Show(string s) {}
	public virtual void Ok() {}
	public virtual void Cancel() {}
	public virtual void Close() {}
	public virtual void LoadLevel() {}
	public virtual void Restart() {}
	public virtual void Add() {}
	public virtual void Select() {}
	public virtual void Delete() {}
	public virtual void btnIn(GameObject ob) {}
	public virtual void btnOut() {}
	public virtual void Switch() {}
	public virtual void Check() {}
	public virtual void OpenExposition() {}
	public virtual void SetScreen() {}
	public virtual void SetScreen(string s) {}
	public virtual void Right() {}
	public virtual void Left() {}
	public virtual void Resume() {}
	public virtual void Map() {}
	public virtual void Options() {}
	public virtual void GameMode() {}
	public virtual void Records() {}
	public virtual void Replay() {}
	public virtual void Exit() {}
	public virtual void Reset() {}
	public virtual string[] GetBuildings(string id) { return new string[0]; }
	public virtual IEnumerator ShowThroughAlpha() { yield break; }
	public virtual IEnumerator ShowFromTopOfTheScreen() { yield break; }
	public virtual IEnumerator _OnWindowShowEnd() { yield break; }
	public virtual IEnumerator _OnShow() { yield break; }
	public virtual IEnumerator _Show(string s) { yield break; }
	public virtual IEnumerator Shake() { yield break; }
	public virtual IEnumerator FireWorks() { yield break; }
	public virtual IEnumerator HighLight(tk2dSprite spr) { yield break; }
	public virtual IEnumerator Sun(Transform t) { yield break; }
	public virtual IEnumerator ShowCrystall(int i) { yield break; }
	public virtual IEnumerator PulseCrystal(tk2dSprite spr) { yield break; }
}
