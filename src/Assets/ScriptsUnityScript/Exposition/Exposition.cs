/*
 * Runs a gallery screen of twelve exhibit sprites under the "back/a" child. Each exhibit is dimmed
 * or lit depending on whether its first-time animation has played, and hovering a box shows a
 * localized info panel. Names queued by AddUnlock are read by ResetFigures, which runs when the
 * screen opens or a box loses hover; it animates each queued name not yet flagged and then empties
 * the queue. Exposition_anim is indexed by the declaration order of Exposition_name and is shared
 * with GetAchievementLevel. Awake must run first, because every other member uses the transforms
 * it caches.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;
using Boo.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class Exposition : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the last instance to wake is the one kept.
	/// </summary>
	[System.NonSerialized]
	public static Exposition instance;
	/// <summary>
	/// When true, all three Open methods return without showing anything.
	/// </summary>
	public bool ExpositionBlock;
	/// <summary>
	/// One flag per Exposition_name, in declaration order; it is set once FirstAnim has started for
	/// that name.
	/// </summary>
	public bool[] Exposition_anim = new bool[12];
	private Transform back;
	private Transform info;
	/// <summary>
	/// Highlight sprite of the hovered box; StartHL keeps looping only while this still refers to
	/// its own sprite.
	/// </summary>
	private tk2dSprite HL;
	private Transform btnMenu;
	public GameObject fw;

	/// <summary>
	/// Color is a struct, so it is changed on a copy and assigned back.
	/// </summary>
	private static void SetAlpha(tk2dBaseSprite spr, float a)
	{
		Color col = spr.color;
		col.a = a;
		spr.color = col;
	}

	public virtual void ResetFigures ()
	{
		Transform spr = null;
		Transform box = back.FindChild("a");
		Transform b = null;
		int n = 0;
		bool animPlay = false;
		System.Array names = Enum.GetNames (typeof(Exposition_name));
		
		foreach (string name in names)
		{			
			// True when the name is queued and its flag is still unset.
			animPlay = axiTools.Contains(stack, name) && !Exposition_anim[n];			
			
			b = back.FindChild("a/"+name);	
			// An animating name gets 0.5, and FirstAnim then fades it in from 0. A name that is
			// not queued and not flagged gives level 0, so it gets 0.3; a flagged name gets 1.
			float cl = (animPlay)?0.5f:(GetAchievementLevel(name) == 0)?0.3f:1;			
			Color col = b.GetComponent<tk2dSprite>().color;
			col.a = cl;			
			b.GetComponent<tk2dSprite>().color = col;
			
			if (animPlay && !Exposition_anim[n])
			{
				StartCoroutine(FirstAnim(name));
				ParticleEmitter p = (Instantiate(fw) as GameObject).GetComponent<ParticleEmitter>();
				p.transform.position = b.FindChild("box").collider.bounds.center;
				p.emit = true;				
				Destroy(p.gameObject, 1);
				// The flag is set after starting the animation, so later calls only apply the
				// alpha.
				Exposition_anim[n] = true;
			}

			n++;
		}		
		
		// Emptying the queue here means each queued unlock is considered by one ResetFigures call
		// only.
		ClearUnlock();
	}
	
	/// <summary>
	/// Runs three phases of about one second each: the hole fades in to 0.9, the locked and open
	/// sprites cross-fade with a sound, and the hole fades out; then it hides the hole and the
	/// locked sprite and starts HighLightAll.
	/// </summary>
	public virtual IEnumerator UnlockDoor ()
	{
		var hole = back.FindChild("hole").GetComponent<tk2dSlicedSprite>();
		var open = back.FindChild("a/Originator").GetComponent<tk2dSprite>();	
		var close = back.FindChild("a/Originator_Locked").GetComponent<tk2dSprite>();
		
		open.GetComponent<tk2dSprite>().active = true;
		close.GetComponent<tk2dSprite>().active = true;
		hole.active = true;
		
		float tmr = 0;
		while(tmr < 1)
		{
			tmr += Time.deltaTime*1;
			SetAlpha(hole, Mathf.Lerp(0, 0.9f, tmr));
			yield return null;
		}
		
		tmr = 0;
		bgMusic.inst.play("opendoor");
		while(tmr < 1)
		{
			tmr += Time.deltaTime;
			SetAlpha(open, Mathf.Lerp(0, 1, tmr));
			SetAlpha(close, Mathf.Lerp(1, 0, tmr));
			yield return null;	
		}		

		tmr = 0;
		while(tmr < 1)
		{
			tmr += Time.deltaTime*1;
			SetAlpha(hole, Mathf.Lerp(0.9f,0, tmr));
			yield return null;
		}
		
		
		open.GetComponent<tk2dSprite>().active = true;
		close.active = false;
		hole.active = false;
		StartCoroutine(HighLightAll());
	}
	
	public virtual IEnumerator HighLightAll ()
	{
		bgMusic.inst.play("achivment");
		Array achives = new Array();
		Array achivesHL = new Array();

		foreach(Transform t in back.FindChild("a"))
		{
			// Only children that have their own children are collected, since each collected one
			// is read for an HL child.
			if (t.childCount == 0)
				continue;
			
			achives.Add(t.GetComponent<tk2dSprite>());
			achivesHL.Add(t.FindChild("HL").GetComponent<tk2dSprite>());
		}

		tk2dSprite spr = null;

		float tmr = 0;
		while(tmr < 1)
		{
			// At 0.25 per second the pulse lasts about four seconds; |sin(tmr*2π)| peaks twice, at
			// tmr 0.25 and 0.75.
			tmr += Time.deltaTime*0.25f;			
			
			foreach(tk2dSprite hl in achives)
			{
				spr = hl;
				SetAlpha(spr, 0.2f + Mathf.Abs(Mathf.Sin(tmr*2*Mathf.PI))*0.8f);
			}

			foreach(tk2dSprite hl in achivesHL)
			{
				spr = hl;
				SetAlpha(spr, Mathf.Abs(Mathf.Sin(tmr*2*Mathf.PI))*0.5f);
			}

			yield return null;
		}
		
		// Ends with exhibits at 0.2 and highlights fully transparent.
		foreach(tk2dSprite hl in achives)
		{
			spr = hl;
			SetAlpha(spr, 0.2f);
		}
		
		foreach(tk2dSprite hl in achivesHL)
		{
			spr = hl;
			SetAlpha(spr, 0);
		}			
		
	}
	
	/// <summary>
	/// Linear search over the enum names; returns 1 if the matching flag is set, otherwise 0, and
	/// also 0 for a name that is not in the enum.
	/// </summary>
	public virtual int GetAchievementLevel(string s)
	{
		int n = 0;
		bool animPlay = false;
		System.Array names = Enum.GetNames (typeof(Exposition_name));
		
		foreach (string name in names)
		{			
			
			if (name == s)
				return (Exposition_anim[n])?1:0;
			
			n++;
		}
		
		return 0;
	}

	public virtual void Awake()
	{
		instance = this;
		back=transform.FindChild("back");
		info=transform.FindChild("back/info");
		btnMenu=transform.FindChild("back/btnMenu");
	}

	public virtual void Start()
	{	
		// Passing true includes inactive children, so hidden boxes are wired as well.
		foreach(clickable ob in back.FindChild("a").GetComponentsInChildren(typeof(clickable), true))
		{
			ob.OnIn = BoxIn;
			ob.OnOut = BoxOut;
		}
	}

	public virtual void Reset()
	{
		
	}
	
	public virtual void BoxIn(GameObject ob)
	{
		// The parent's name is the exhibit name, used to build the "Achievements.<id>" and "_desc"
		// text keys.
		string id = ob.transform.parent.name;

		tk2dTextMesh t = null;
		t = info.FindChild("header").GetComponent<tk2dTextMesh>();		
		t.text = LanguageManager_js.GetText("Achievements."+id);
		t.Commit();	
		
		t = info.FindChild("description").GetComponent<tk2dTextMesh>();		
		t.text = LanguageManager_js.GetText("Achievements."+ob.transform.parent.name+"_desc");
		t.Commit();
		
		int n = GetAchievementLevel(id);
		Transform bronze = info.FindChild("back/Copper");
		Transform silver = info.FindChild("back/Silver");
		Transform gold = info.FindChild("back/Gold");
		
		// GetAchievementLevel only returns 0 or 1, so at most bronze is shown here.
		bronze.active = n>0;
		silver.active = n>1;
		gold.active = n>2;
		
		// n=1 puts bronze at x 0, and n=0 gives -45.
		int start = (n==1)?0:(n==2)?-35:-45;
		Vector3 position = bronze.localPosition;
		position.x = start;
		bronze.localPosition = position;
	
		int end = (n==2)?35:45;
		
		position = silver.localPosition;
		position.x = end;
		silver.localPosition = position;
		
		int middle = 0;
		position = gold.localPosition;
		position.x = middle;
		gold.localPosition = position;		
		
		info.localPosition=new Vector2(0,-200);		
		
		// Assigning a Vector2 leaves z at 0, so z is set separately to -20.
		int Z=-20;
		position=info.localPosition;
		position.z=Z;
		info.localPosition=position;		
		info.active=true;
		// Replacing HL makes any earlier StartHL loop end on its next frame.
		HL = ob.transform.parent.FindChild("HL").GetComponent<tk2dSprite>();
		
		StartCoroutine(StartHL(HL));
	}
	
	public virtual void BoxOut(GameObject ob)
	{
		info.active=false;
		ResetFigures();
		StartCoroutine(StopHL(HL));
	}
	
	/// <summary>
	/// tmr starts at 1.5, so sin(1.5π) = -1 and the alpha begins at 0, then swings between 0 and
	/// 0.4 every two seconds. Meanwhile the exhibit sprite rises at 2 per second up to 1.
	/// </summary>
	public virtual IEnumerator StartHL(tk2dSprite spr)
	{
		tk2dSprite spr2 = spr.transform.parent.GetComponent<tk2dSprite>();
		float a2 = spr2.color.a;
		float tmr = 1.5f;
		while(HL == spr)
		{
			tmr += Time.deltaTime;
			SetAlpha(spr, 0.2f+Mathf.Sin(tmr*Mathf.PI)*0.2f);
			a2 = Mathf.Clamp(a2 + Time.deltaTime*2,0,1);
			SetAlpha(spr2, a2);
			yield return null;
		}
	}

	
	public virtual IEnumerator StopHL(tk2dSprite spr)
	{	
		tk2dSprite spr2 = spr.transform.parent.GetComponent<tk2dSprite>();
		
		// Uses the same floor as ResetFigures: 0.3 for an unflagged exhibit, otherwise 1.
		float min = (GetAchievementLevel(spr2.name) == 0)?0.3f:1;
		
		// Clearing HL stops the running StartHL loop.
		HL = null;
		float a = spr.color.a;
		float a2 = spr2.color.a;
		
		while(a > 0 || a2 > min)
		{
			a = Mathf.Clamp(a - Time.deltaTime*1,0,1);
			SetAlpha(spr, a);
			
			a2 = Mathf.Clamp(a2 - Time.deltaTime*1,min,1);
			SetAlpha(spr2, a2);
			
			yield return null;
		}	
	}

	public virtual void Update()
	{
		// k is Screen.height/768; for example, a screen 1536 pixels tall gives k=2 and doubles the
		// scale of back.
		float k = 1 / (768f/Screen.height);
		
		back.localScale = new Vector3(k,k,1);
		
		// Dividing by k turns the screen-pixel offsets (150 from the left, 52 from the bottom)
		// into back's scaled local space.
		btnMenu.localPosition = new Vector3(-(Screen.width/2-150)/k,-(Screen.height/2-52)/k,-15);
	}

	public virtual void OpenFromMenu()
	{	
		if (ExpositionBlock)
			return;
		// The menu button returns to whichever screen opened the exposition.
		btnMenu.GetComponent<clickable>().OnClick = delegate { MenuOpen(); };
		transform.GetChild(0).active = true;
		ResetFigures();
	}

	public virtual void OpenFromMap()
	{		
		if (ExpositionBlock)
			return;
		btnMenu.GetComponent<clickable>().OnClick = delegate { MapOpen(); };
		transform.GetChild(0).active = true;
		ResetFigures();					
		bgMusic.inst.play("music_mainmenu", true);
	}

	public virtual void OpenFromLevel()
	{		
		if (ExpositionBlock)
			return;
		btnMenu.GetComponent<clickable>().OnClick = delegate { LevelOpen(); };
		transform.GetChild(0).active = true;
		ResetFigures();				
		bgMusic.inst.play("music_mainmenu", true);
	}

	public virtual void MenuOpen()
	{
        // Passes _MenuOpen to fade.instance.In, which runs as a coroutine.
        StartCoroutine(fade.instance.In(_MenuOpen));
	}

	public virtual void MapOpen()
	{
		StartCoroutine(fade.instance.In(_MapOpen));
	}

	public virtual void LevelOpen()
	{
		StartCoroutine(fade.instance.In(_LevelOpen));
	}
	
	public virtual void _MenuOpen()
	{
		Close();
		MenuController.instance.Open();
	}
	
	public virtual void _LevelOpen()
	{
		Close();
		LevelController.instance.Open();
	}
	
	public virtual void _MapOpen()
	{
		Close();
		MapController.instance.Open();
	}

	public virtual void Close()
	{
        transform.GetChild(0).active = false;
	}
	
	/// <summary>
	/// Names queued by AddUnlock; ResetFigures reads them and then clears the list.
	/// </summary>
	private Array stack = new Array();
	public virtual void AddUnlock(string s)
	{
		stack.Add(s);
		windowItem.instance.Show(s);
	}
	
	public virtual void ClearUnlock()
	{
		stack.Clear();
	}
	
	/// <summary>
	/// True while queued names are still waiting for ResetFigures.
	/// </summary>
	public virtual bool FullUnllock()
	{
		return stack.length>0;
	}
	/// <summary>
	/// The order sets each name's index in Exposition_anim, and the names are used as child paths
	/// under "a" and in text keys.
	/// </summary>
	[System.Serializable]
	public enum Exposition_name
	{
		stoneDummy=0,
		solarDisk=1,
		crystalOfLight=2,
		dragoClaw=3,
		
		amuletOfTears=4,
		birdAutomata=5,
		vialOfLife=6,
		capturedLightning=7,
		
		flyingEarth=8,
		evergrowingBush=9,
		stoneFocil=10,
		pieceOfBuilding=11
	}
		
	public virtual IEnumerator FirstAnim(string s)
	{		
		// Locked through axiTools until the animation ends.
		axiTools.Lock(true);
		bgMusic.inst.play("achivment");
		tk2dSprite spr1 = back.FindChild("a/"+s).GetComponent<tk2dSprite>();
		tk2dSprite spr2 = spr1.transform.FindChild("HL").GetComponent<tk2dSprite>();
		
		tk2dTextMesh t = null;
		t = info.FindChild("header").GetComponent<tk2dTextMesh>();		
		t.text = LanguageManager_js.GetText("Achievements."+s);
		t.Commit();	
		
		t = info.FindChild("description").GetComponent<tk2dTextMesh>();		
		t.text = LanguageManager_js.GetText("Achievements."+s+"_desc");
		t.Commit();
		info.localPosition=new Vector2(0,-200);		
		int Z=-20;
		Vector3 position=info.localPosition;
		position.z=Z;
		info.localPosition=position;		
		info.active=true;
		
		float tmr = 0;

		while (tmr < 1)
		{
			// At 2 per second, the fade-in of the exhibit takes about half a second while its
			// highlight stays at 0.
			tmr += Time.deltaTime*2;
			float color = Mathf.Clamp(tmr,0,1);
			SetAlpha(spr1, color);
			
			color = 0;
			SetAlpha(spr2, color);			
			yield return null;
		}
		
		tmr = 0;
		// At 3 per second this takes 2π/3, about 2.1 seconds, and |sin| gives two highlight
		// flashes.
		while (tmr < 2*Mathf.PI)
		{
			tmr+= Time.deltaTime*3;
			float col = Mathf.Abs(Mathf.Sin(tmr));
			
			SetAlpha(spr2, col);
			yield return null;
		}
		
		SetAlpha(spr1, 1);
		SetAlpha(spr2, 0);
		axiTools.Lock(false);
	}
}
