/*
 * Keeps a static instance set in Awake and slides three HUD panels (resources, tasks, timer)
 * off-screen or back through coroutines when IsPlaying changes. Setting IsPlaying to true starts
 * the hide animation. Setting it to false starts the show animation and then calls
 * Tasks.PreCheckWin. Each animation runs for about one second of frame time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;

[System.Serializable]
public class Cutscenes : MonoBehaviour {
		
	[System.NonSerialized]
	public static Cutscenes instance;
	public GameObject aerin;
	public GameObject mortess;
	bool _isplaying = false;

	
	public virtual void Awake(){
		instance = this;
	}
	
	
	
	/// <summary>
	/// Each assignment starts a new coroutine, even when the value is unchanged.
	/// </summary>
	public virtual bool IsPlaying { get { return _isplaying; }
		set{
			_isplaying = value;
			if(_isplaying) StartCoroutine(HideUI());
			else {
				StartCoroutine(ShowUI());
				// This runs right after ShowUI reaches its first yield, so it does not wait for
				// the panels to finish sliding back.
				Tasks.instance.PreCheckWin(null);
			}
		}
	}
	
	public virtual bool Play(string scene){
		return true;
	}
	
	public virtual void DialogEvents(string s , string n){
		
	}
	
	public virtual IEnumerator ShowUI(){
		tk2dCameraAnchor panel_res;
		tk2dCameraAnchor panel_tsk;
		tk2dCameraAnchor panel_tmr;
		panel_res = (tk2dCameraAnchor)iUI.instance.transform.FindChild("root/resources_panel").GetComponent(typeof(tk2dCameraAnchor));
		panel_tsk = (tk2dCameraAnchor)iUI.instance.transform.FindChild("root/tasks").GetComponent(typeof(tk2dCameraAnchor));
		panel_tmr = (tk2dCameraAnchor)iUI.instance.transform.FindChild("root/timer_panel").GetComponent(typeof(tk2dCameraAnchor));
		float tmr;
		tmr = 0;
		// SmoothStep clamps t to the range 0 to 1, so the frame where tmr passes 1 lands exactly
		// on the target. For example, at tmr 0.5 the resources y is halfway, at 52.
		while(tmr<1){
			tmr+=Time.deltaTime;
			Vector2 ofs;
			ofs = panel_res.AnchorOffsetPixels;
			ofs.y = Mathf.SmoothStep(100,4,tmr);
			panel_res.AnchorOffsetPixels = ofs;
			ofs = panel_tsk.AnchorOffsetPixels;
			ofs.x = Mathf.SmoothStep(300,180,tmr);
			panel_tsk.AnchorOffsetPixels = ofs;
			ofs = panel_tmr.AnchorOffsetPixels;
			ofs.x = Mathf.SmoothStep(-100,-6,tmr);
			panel_tmr.AnchorOffsetPixels = ofs;
			yield return null;
		}
	}
	public virtual IEnumerator HideUI(){
		tk2dCameraAnchor panel_res;
		tk2dCameraAnchor panel_tsk;
		panel_res = (tk2dCameraAnchor)iUI.instance.transform.FindChild("root/resources_panel").GetComponent(typeof(tk2dCameraAnchor));
		panel_tsk = (tk2dCameraAnchor)iUI.instance.transform.FindChild("root/tasks").GetComponent(typeof(tk2dCameraAnchor));
		tk2dCameraAnchor panel_tmr;
		panel_tmr = (tk2dCameraAnchor)iUI.instance.transform.FindChild("root/timer_panel").GetComponent(typeof(tk2dCameraAnchor));
		float tmr;
		tmr = 0;
		while(tmr<1){
			tmr+=Time.deltaTime;
			Vector2 ofs;
			ofs = panel_res.AnchorOffsetPixels;
			ofs.y = Mathf.SmoothStep(4,100,tmr);
			panel_res.AnchorOffsetPixels = ofs;
			ofs = panel_tsk.AnchorOffsetPixels;
			// This eases from the panel's current x each frame instead of from a fixed start, so
			// most of the movement happens early. At tmr 1 or more it reaches 300.
			ofs.x = Mathf.Lerp(panel_tsk.AnchorOffsetPixels.x,300,tmr);
			panel_tsk.AnchorOffsetPixels = ofs;
			ofs = panel_tmr.AnchorOffsetPixels;
			ofs.x = Mathf.SmoothStep(-6,-100,tmr);
			panel_tmr.AnchorOffsetPixels = ofs;
			yield return null;
		}
	}
	
	public virtual void Reset(){
		if(LevelController.instance.LevelName == string.Empty){

		}
	}
}
