/*
 * Shows a status icon that toggles between a numbered flag and a check mark. Awake caches the
 * children, starts in the check state and fades in. Outside callers then use ToFlag, ToCheck and
 * SetNum, and Destroy fades the icon out and removes it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class icon_check_anim : MonoBehaviour
{
	private Transform flag;
	private Transform check;
	private tk2dTextMesh num;

	public void Awake()
	{
		flag = transform.FindChild("flag");
		num = (tk2dTextMesh)flag.FindChild("num").GetComponent(typeof(tk2dTextMesh));
		check = transform.FindChild("check");
		ToCheck();
		StartCoroutine(animAlpha(true));
	}
	public void Start()
	{
		// A -1 child scale under a -1 parent gives a net scale of 1. This undoes the mirror for
		// the flag (net 0.75) and for the check.
		if(transform.localScale.x==-1) 
		{
			float v=-0.75f;
			Vector3 k = flag.localScale;
			k.x = v;
			flag.localScale = k;
			int v2=-1;
			Vector3 k2 = check.localScale;
			k2.x = v2;
			check.localScale = k2;
		}
	}
	public IEnumerator animAlpha(bool i)
	{
		Component[] sprs=GetComponentsInChildren(typeof(tk2dBaseSprite),true); 
		float tmr=0; 
		while(tmr<1)
		{
			// A speed of 4 makes the fade last about 0.25 s; Lerp clamps the final overshoot past
			// 1.
			tmr+=Time.deltaTime*4;
			foreach(Component sp in sprs)
			{
				int t; if(i) t=0; else t=1;
				float v=Mathf.Lerp(t,(!i) ? 0:1,tmr);
				Color k = ((tk2dBaseSprite)sp).color;
				k.a = v;
				((tk2dBaseSprite)sp).color = k;
			}
			yield return null;
		}
	}
	public void PlaySndStackAdd() => bgMusic.inst.play("drop_resource");
	
	public void ToFlag()
	{ 
	    PlaySndStackAdd();
	    flag.active = true; 
	    check.active = false;
	}
	public void ToCheck()
	{ 
	    flag.active = false; 
	    check.active = true; 
	}
	public void SetNum(int i)
	{
		num.text = i.ToString();
		num.Commit();
	}
	public void Destroy()
	{
		((Animator)GetComponent(typeof(Animator))).SetBool("hide", true);  
		StartCoroutine(animAlpha(false));  
		Destroy(this.gameObject,0.25f);
	}
}
