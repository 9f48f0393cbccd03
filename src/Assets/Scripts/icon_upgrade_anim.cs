/*
 * Fades an upgrade icon's star in or out at 3 alpha per second, following the flag set by
 * CanUpgrade and clamped to 0–1, after the base icons update.
 */
using UnityEngine;

[System.Serializable]
public class icon_upgrade_anim : icons
{
	private tk2dSprite star;
	private bool can_upgrade;
    
	public new void Awake()
	{
		star=(tk2dSprite)transform.FindChild("star").GetComponent(typeof(tk2dSprite));
	}
	public void CanUpgrade(bool b)
	{
		can_upgrade=b;
		show=can_upgrade;
	}
	public new void Update()
	{ 
		base.Update();
		{
			float v=star.color.a+Time2.deltaTime*3*( (!can_upgrade) ?-1:1);
			Color k = star.color;
			k.a = v;
			star.color = k;
		} 	
		{
			float v=Mathf.Clamp(star.color.a,0,1);
			Color k = star.color;
			k.a = v;
			star.color = k;
		}	
	}
}
