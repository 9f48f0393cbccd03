using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;

/// <summary>
/// Plays a cutscene as a series of pages. Each page is one child of a prefab loaded by level name.
/// A page fades in, waits until the page index changes, then fades out.
/// </summary>
[System.Serializable]
public class Cinematic : MonoBehaviour {
		
	[System.NonSerialized]
	public static Cinematic instance;
	Transform back;
	Transform t;
	bool _opening;
	SpriteRenderer localfade;
	/// <summary>
	/// page is the zero-based index of the current child of t, and pageCount is t's child count.
	/// page reaching pageCount means the cutscene is over.
	/// </summary>
	public int page;
	public int pageCount;
	public string selectedLevel;
	/// <summary>
	/// fading is true while an OpenPage fade runs. It blocks btnNext and makes a newly started
	/// OpenPage wait for the previous one to finish.
	/// </summary>
	public bool fading = false;
	Transform btn;
	
	public virtual void Awake(){
		instance = this;
		back = transform.FindChild("back");
	}
	
	public virtual void Start(){
		// Only texts starting with "UI." are treated as localisation keys. The search includes
		// inactive children.
		foreach(tk2dTextMesh txt in GetComponentsInChildren(typeof(tk2dTextMesh),true))
			if(txt.text.IndexOf("UI.") == 0){
				txt.text = LanguageManager_js.GetText(txt.text);
				txt.Commit();
			}

		clickable c;
		c = null;
		c = (clickable)transform.FindChild("back/btnNext").GetComponent(typeof(clickable));
		c.OnIn = delegate (GameObject ob) { btnIn(ob); };
		c.OnOut = delegate { btnOut(); };
		c.OnClick = delegate { btnNext(); };
		c = (clickable)transform.FindChild("back/btnSkip").GetComponent(typeof(clickable));
		c.OnIn = delegate (GameObject ob) { btnIn(ob); };
		c.OnOut = delegate { btnOut(); };
		c.OnClick = delegate { btnSkip(); };
	
		localfade = (SpriteRenderer)transform.FindChild("back/back/fade").GetComponent(typeof(SpriteRenderer));
	}
	
	public virtual void btnIn(GameObject ob){
		// Only one button stays highlighted: the previous one's "hl" sprite is turned back to
		// alpha 0 first.
		if(btn) btnOut();
		btn = ob.transform;
		Color c;
		c = ((tk2dSprite)btn.FindChild("hl").GetComponent(typeof(tk2dSprite))).color;
		c.a = 1;
		((tk2dSprite)btn.FindChild("hl").GetComponent(typeof(tk2dSprite))).color = c;
	}
	
	public virtual void btnOut(){
		if(btn){
			Color c;
			c = ((tk2dSprite)btn.FindChild("hl").GetComponent(typeof(tk2dSprite))).color;
			c.a = 0;
			((tk2dSprite)btn.FindChild("hl").GetComponent(typeof(tk2dSprite))).color = c;
		}
		btn = null;
	}
	
	public virtual void btnNext(){
		if(fading) return;
		// Voiceover keys are one-based, so page 0 stops "Voiceover.L01.1" when selectedLevel is
		// "L01".
		bgMusic.inst.stop("Voiceover."+selectedLevel+"."+(page+1));
		// Incrementing page releases the running OpenPage from its wait so it fades the old page
		// out.
		page++;
		if(page>pageCount) return;
		// After the last page, btnNext ends the cutscene instead of opening a page.
		if(page == pageCount) btnSkip();
		else StartCoroutine(OpenPage());
	}
	
	public virtual void btnSkip(){
		bgMusic.inst.stop("Voiceover."+selectedLevel+"."+(page+1));
		// When no screen fade is running, the fade continues to the loading screen for levels. For
		// "Outro" it goes back to the menu.
		if(!fade.instance.fading) if(selectedLevel != "Outro") StartCoroutine(fade.instance.In(_Loading)); else StartCoroutine(fade.instance.In(_MenuOpen));
	}
	
	public virtual void _Loading(){ Loading.instance.Open(); }
	public virtual void _MenuOpen(){ Close(); MenuController.instance.Open(); }
	
	public virtual void Update(){
		// Scales against a 768-pixel reference height. For a 1536-pixel screen, f = 1/(768/1536) =
		// 2.
		float f = (1/(768f/Screen.height));
		back.localScale = new Vector3(f,f,1);
	}
	
	public virtual void OnEnable(){}
	public virtual void OnDisable(){}
	
	public virtual void Open(){
		tk2dTextMesh txt;
		txt = (tk2dTextMesh)transform.FindChild("back/text").GetComponent(typeof(tk2dTextMesh));
		txt.text = string.Empty;
		txt.Commit();
		transform.GetChild(0).active = true;
		
		MapController.instance.Close();
		
		bgMusic.inst.play("el2_cutscenes_theme",true);
		StartCoroutine(WaitAndLoad());
	}
	
	/// <summary>
	/// Load runs only once the screen fade reports state 0.
	/// </summary>
	public virtual IEnumerator WaitAndLoad(){
		while(fade.instance.state != 0) yield return null;
		Load();
	}
	
	public virtual void Load(){
		GameObject res;
		// The prefab path is built from selectedLevel, which isPlayable sets beforehand.
		res = (GameObject)Resources.Load("Prefabs/Cinematic/"+selectedLevel,typeof(GameObject));
		if(!res) { Debug.Log("Try to load cutscene, but not found"); return; }
		t = ((GameObject)GameObject.Instantiate(res)).transform;
		t.parent = transform.FindChild("back/back");
		t.localPosition = new Vector3(0,0,-1);
		page = 0;
		// Resets paging for the new prefab. Its text meshes are localised by treating their text
		// as keys.
		pageCount = t.GetChildCount();
		foreach(tk2dTextMesh txt in t.GetComponentsInChildren(typeof(tk2dTextMesh),true))
			txt.text = LanguageManager_js.GetText(txt.text);
		foreach(TextMesh txt in t.GetComponentsInChildren(typeof(TextMesh),true))
			txt.text = LanguageManager_js.GetText(txt.text);
		fading = false;
		StartCoroutine(OpenPage());
	}
	
	/// <summary>
	/// Ramps the overlay to opaque over about one second, then advances the page the same way
	/// btnNext does, without stopping voiceover.
	/// </summary>
	public virtual IEnumerator fageIn(){
		float tmr;
		tmr = 0;
		while(tmr<1){
			if(!t) yield break;
			tmr+=Time.deltaTime;
	        Color c;
			c = localfade.color;
			c.a = tmr;
			localfade.color = c;
			yield return null;
		}
		page++;
		if(page == pageCount) btnSkip();
		else{
			Color c;
			c = localfade.color;
			c.a = 1;
			localfade.color = c;
			StartCoroutine(OpenPage());
		}
	}
	
	public virtual IEnumerator OpenPage(){
		// The one-frame delay and the wait on fading keep two pages from fading at the same time.
		yield return null;
		 
		while(fading) yield return null;
		fading = true;
	    tk2dTextMesh txt;
		txt = (tk2dTextMesh)transform.FindChild("back/text").GetComponent(typeof(tk2dTextMesh));
	    // Page text keys are zero-based, for example "Cinematic.L01.0".
	    txt.text = LanguageManager_js.GetText("Cinematic."+selectedLevel+"."+page);		
		txt.Commit();
		int cp;
		cp = page;
		if(!t) yield break;
		if(!t.GetChild(cp)) yield break;
		t.GetChild(cp).active = true;
		
		float tmr;
		tmr = 0;
		// The overlay alpha runs from 1 to 0 over about one second of Time.deltaTime. It stops
		// early if the prefab was destroyed.
		while(tmr<1){
			if(!t) yield break;
			tmr+=Time.deltaTime;
	        Color c1;
			c1 = localfade.color;
			c1.a = 1-tmr;
			localfade.color = c1;
			yield return null;
		}
		// The coroutine idles here until btnNext or fageIn changes page.
		fading = false;
		while(cp == page) yield return null;
		fading = true;
		tmr = 0;
		while(tmr<1){
			if(!t) { fading = false; yield break; }
			tmr+=Time.deltaTime;
	        Color c1;
			c1 = localfade.color;
			c1.a = tmr;
			localfade.color = c1;
			yield return null;
		}
		fading = false;
		if(t){
			if(t.GetChild(cp)) t.GetChild(cp).active = false;
			// The prefab is destroyed only after the last page has faded out.
			if(page == pageCount) Destroy(t.gameObject);
		}
	}
	
	public virtual bool isPlayable(string name){
		// Sets selectedLevel as a side effect, even when it returns false.
		selectedLevel = name;
		return selectedLevel == "L01" || selectedLevel == "L16" || selectedLevel == "L31" || selectedLevel == "Outro";
	}
	
	public virtual void Close(){
		if(t) Destroy(t.gameObject);
		bgMusic.inst.stop("el2_cutscenes_theme");
		transform.GetChild(0).active = false;
		// The outro does not re-enable the in-game UI, because _MenuOpen opens the menu instead.
		if(selectedLevel != "Outro") iUI.instance.Enable();
	}
}
