/*
 * Fades out and destroys the icon: Delete dims every child tk2d sprite, including inactive ones,
 * from opaque to transparent over about one second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class icon_task_anim : icons
{
	private Transform ind;
    
	public new void Awake()
	{
		ind=transform.FindChild("ind");
		show=true;
	}
	public new IEnumerator Delete()
	{ 
		show=false; 
		// Runs before the fade with show already false, and expects the Building two parents up.
		iUI.instance.IconRearrange((Building)transform.parent.parent.GetComponent(typeof(Building))); 
		Component[] sprites=GetComponentsInChildren(typeof(tk2dSprite),true); 
		float tmr=0;
		while(tmr<1)
		{
			tmr+=Time.deltaTime;
			foreach(tk2dSprite sp in sprites)
			{
				float v=1-tmr;
				Color k = sp.color;
				k.a = v;
				sp.color = k;
			}
			yield return null;
		}
		if(this.gameObject) Destroy(this.gameObject);
	}
}
