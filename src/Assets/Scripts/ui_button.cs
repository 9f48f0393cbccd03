/*
 * Gives a clickable button pressed-scale feedback and a hover highlight that fades in and out.
 * Start connects the clickable's down and up events. OnEnable, which also runs in the editor,
 * caches the frame, the collider and the optional child parts.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode()]
public class ui_button : MonoBehaviour
{
	public int width; 
	public int height=58;  
	private tk2dSlicedSprite frame; 
	private BoxCollider boxcollider;
	private tk2dSlicedSprite _tophl_for_rt;
	private Transform _l;
	private Transform _r;
	private tk2dSlicedSprite hl;
	private float alfa;
	private clickable cl; 
	
	public void Start()
	{
		cl=(clickable)GetComponent(typeof(clickable));
		if(cl)
		{
			cl.OnDown=ob => btnDown();
  			cl.OnUp=ob => btnUp();
		}
	}	
	public void btnDown() => transform.localScale=new Vector3(0.9f,0.9f,1); 
	public void btnUp() => transform.localScale=new Vector3(1,1,1);  
	public void OnEnable()
	{ 
		Transform f=null;
		frame=(tk2dSlicedSprite)transform.FindChild("frame").GetComponent(typeof(tk2dSlicedSprite));
		boxcollider=(BoxCollider)GetComponent(typeof(BoxCollider));
		// These children are optional; each field stays unset when its child is missing.
		f=transform.FindChild("_tophl_for_rt");if(f) _tophl_for_rt=(tk2dSlicedSprite)f.GetComponent(typeof(tk2dSlicedSprite));
		f=transform.FindChild("left");if(f) _l=f;
		f=transform.FindChild("right");if(f) _r=f;
		alfa=0;
		f=transform.FindChild("hl");
		if(f)
		{
			hl=(tk2dSlicedSprite)f.GetComponent(typeof(tk2dSlicedSprite)); 
			{
				int i=0;
				Color k = hl.color;
				k.a = i;
				hl.color = k;
			}
		}
	}
	/// <summary>
	/// Clearing MouseOver lets Update fade the highlight out after the click.
	/// </summary>
	public void Click(){ cl.MouseOver=false; bgMusic.inst.play("button"); }
	public void Update()
	{
		if(!hl) return;
		// At 2 alpha per second, a full highlight fade takes half a second.
		if(cl.MouseOver) alfa+=Time2.deltaTime*2; else alfa-=Time2.deltaTime*2;
		alfa=Mathf.Clamp(alfa,0,1);
		if(hl.color.a!=alfa) 
		{
			float i=alfa;
			Color k = hl.color;
			k.a = i;
			hl.color = k;
		}
	}
}
