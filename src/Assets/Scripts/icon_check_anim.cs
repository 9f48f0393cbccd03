using UnityEngine;
using System.Collections;

[System.Serializable]
public class icon_check_anim : MonoBehaviour
{
	private Transform f;
	private Transform c;
	private tk2dTextMesh n;

	public void Awake()
	{
		f = transform.FindChild("flag");
		n = (tk2dTextMesh)f.FindChild("num").GetComponent(typeof(tk2dTextMesh));
		c = transform.FindChild("check");
		ToCheck();
		StartCoroutine(animAlpha(true));
	}
	public void Start()
	{
		if(transform.localScale.x==-1) 
		{
			float v=-0.75f;
			Vector3 k = f.localScale;
			k.x = v;
			f.localScale = k;
			int v2=-1;
			Vector3 k2 = c.localScale;
			k2.x = v2;
			c.localScale = k2;
		}
	}
	public IEnumerator animAlpha(bool i)
	{
		Component[] sprs=GetComponentsInChildren(typeof(tk2dBaseSprite),true); 
		float tmr=0; 
		while(tmr<1)
		{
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
	    f.active = true; 
	    c.active = false;
	}
	public void ToCheck()
	{ 
	    f.active = false; 
	    c.active = true; 
	}
	public void SetNum(int i)
	{
		n.text = i.ToString();
		n.Commit();
	}
	public void Destroy()
	{
		((Animator)GetComponent(typeof(Animator))).SetBool("hide", true);  
		StartCoroutine(animAlpha(false));  
		Destroy(this.gameObject,0.25f);
	}
}
