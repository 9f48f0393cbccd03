/*
 * Shows a singleton window whose header names a completed page, keyed by a string such as
 * "FullPage0". Show(string) stores the key. Show then locks clicks to this window, sets the time
 * scale to 1 and writes the localized header. OnWindowShowEnd plays a music cue. OnWindowHideEnd
 * may report a task event for the key, then clears it. Shake wobbles the window and then starts
 * FireWorks, which fires three particle emitters one second apart.
 */
using UnityEngine;

using System;
using System.Collections;

[Serializable]
public class windowFullItem : ui_window
{
	static public windowFullItem instance;
	private int p;
	private int count;
	private Transform animItem;
	private string _item;

	public override void Awake() { instance = this; }
	public override void Start()
	{
		// In edit mode Start stops here, so the OK button is not wired and _item is not reset.
		if(!Application.isPlaying) return;
		_item = string.Empty;
		((clickable)transform.FindChild("window/footer/button_ok").GetComponent(typeof(clickable))).OnClick = ob => Ok();
	}

	public override void Show(string item)
	{
		_item = item;
		Show();
	}

	public override void Show()
	{
		clickManager.instance.Lock(transform);
		// SetScreen reads _item rather than its argument, and a key other than these three leaves
		// the header text unchanged.
		if(_item == "FullPage0") SetScreen("0");
		else if(_item == "FullPage1") SetScreen("1");
		else if(_item == "FullPage2") SetScreen("2");
		// WaitForSeconds and Time.deltaTime follow the time scale, so at 0 the Shake and FireWorks
		// coroutines would not advance.
		Time.timeScale = 1;
		base.Show();
	}

	public override void Hide()
	{
		clickManager.instance.Unlock();
		base.Hide();
	}

	public override void Ok()
	{
		Hide();
	}

	public override void OpenExposition()
	{
		Hide();
		Exposition.instance.OpenFromLevel();
	}
	
	public override void SetScreen(string i)
	{
		Debug.Log("UI." + _item);
        // Passing true also reaches inactive children, so hidden text meshes get the new text too.
        foreach (tk2dTextMesh t in transform.FindChild("window/header/itemname").GetComponentsInChildren(typeof(tk2dTextMesh), true))
        {
            t.text = LanguageManager_js.GetText("UI." + _item);
            t.Commit();
        }
	}

	public override void OnWindowShowEnd()
	{
		bgMusic.inst.play("achivment");
		_OnShow();
	}
	public override void OnWindowHideEnd()
	{
		// Only FullPage0 reports the pickup event. The key is cleared afterwards, so a later
		// Show() with no key skips SetScreen.
		if(_item != string.Empty && _item == "FullPage0") Tasks.instance.CheckEvent("Item_SmallPage:PICKUP:ALL");
		_item = string.Empty;
	}
	
	public new void _OnShow()
	{
	}
	
	public override IEnumerator Shake()
	{
		Transform t = transform.FindChild("window"); 
		float tmr = 0;
		while(tmr < 1)
		{
			// tmr grows by 2 per second, so the loop lasts about half a second. The amplitude
			// 4-4*tmr falls from 4 to 0, for example to 2 at tmr 0.5.
			tmr += Time.deltaTime * 2;
			float v = Mathf.Sin(tmr * 30) * (4 - 4*tmr);
			Vector3 lp = t.localPosition;
			lp.y = v;
			t.localPosition = lp;
			yield return null;
		}
		// Snaps back to the origin, because the last frame's offset is not exactly zero.
		t.localPosition = new Vector3(0,0,0);
		StartCoroutine(FireWorks());
	}

	public override IEnumerator FireWorks()
	{
		Transform f1 = transform.FindChild("window/fw1");
		Transform f2 = transform.FindChild("window/fw2");
		Transform f3 = transform.FindChild("window/fw3");
		ParticleEmitter p1 = (ParticleEmitter)f1.GetComponent(typeof(ParticleEmitter));
		ParticleEmitter p2 = (ParticleEmitter)f2.GetComponent(typeof(ParticleEmitter));
		ParticleEmitter p3 = (ParticleEmitter)f3.GetComponent(typeof(ParticleEmitter));
		p1.Emit();
		bgMusic.inst.playforce("firework");
		yield return new WaitForSeconds(1.0f);
		p2.Emit();
		bgMusic.inst.playforce("firework");
		yield return new WaitForSeconds(1.0f);
		p3.Emit();
		bgMusic.inst.playforce("firework");
		yield return new WaitForSeconds(1.0f);
	}
}
