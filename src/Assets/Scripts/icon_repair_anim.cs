/*
 * Fades a repair icon's grey and coloured layers according to two flags set from outside. This
 * runs each frame after the base icons update.
 */
using UnityEngine;

[System.Serializable]
public class icon_repair_anim : icons
{
	private tk2dSprite bw, color;
	private bool can_repair, enaugh_resources;
    
	public new void Awake()
	{
		bw=(tk2dSprite)transform.FindChild("bw").GetComponent(typeof(tk2dSprite));
		color=(tk2dSprite)transform.FindChild("color").GetComponent(typeof(tk2dSprite));
	}
	public void CanRepair(bool b)
	{
		can_repair=b;
		show=can_repair;
	}
	public void EnaughResources(bool b)
	{
		enaugh_resources=b;
		show=can_repair;
	}
	public new void Update()
	{ 
		base.Update();
		{
			// Alpha moves 3 per second toward 1 or 0, so a full fade takes about a third of a
			// second.
			float v=bw.color.a+Time2.deltaTime*3*( (!can_repair) ?-1:1);
			Color k = bw.color;
			k.a = v;
			bw.color = k;
		}	
		{
			float v=Mathf.Clamp(bw.color.a,0,1);
			Color k = bw.color;
			k.a = v;
			bw.color = k;
		}	
		{
			float v=color.color.a+Time2.deltaTime*3*( (!enaugh_resources) ?-1:1);
			Color k2 = color.color;
			k2.a = v;
			color.color = k2;
		}	
		{
			// Capping by the grey layer's alpha keeps the colour layer from showing more than the
			// grey one.
			float v=Mathf.Clamp(color.color.a,0,bw.color.a);
			Color k3 = color.color;
			k3.a = v;
			color.color = k3;
		}	
	}
}
