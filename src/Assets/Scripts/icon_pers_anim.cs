using UnityEngine;

[System.Serializable]
public class icon_pers_anim : MonoBehaviour
{
	Transform a,g,g_a,a_a,w_a,h_a,c,s;
	public void Awake()
	{
		c=transform.FindChild("circle");
		a=transform.FindChild("aerin");
		g=transform.FindChild("gryphon"); 
		g_a=transform.FindChild("gryphon_avatar");
		a_a=transform.FindChild("aerin_avatar");
		w_a=transform.FindChild("worker_avatar");
		h_a=transform.FindChild("healer_avatar");
		SetHomeIcon();
	}
	public void SetHomeIcon()
	{
		c.active=true;
		((tk2dSprite)g.GetComponent(typeof(tk2dSprite))).scale=new Vector3(0.5f,0.5f,1);
	}
	public void SetTargetIcon()
	{
		c.active=false; 
		((tk2dSprite)g.GetComponent(typeof(tk2dSprite))).scale=new Vector3(1,1,1);
		this.active=false; 
	}
	public void SetAerin()
	{
		a.active=true; 
	}
	public void SetHealer()
	{
		h_a.active=true; 
	}
	public void SetJim()
	{
		g.active=true; 
	} 		 
	public void SetJimAvatar()
	{
		g_a.active=true;
	}
	public void SetHealerAvatar()
	{
		h_a.active=true;
	} 		
	public void SetAerinAvatar()
	{
		a_a.active=true; 
	} 		 
	public void SetWorkerAvatar()
	{
		w_a.active=true; 
	} 		 
	public void Hide()
	{
		this.active=false;
		iUI.instance.IconRearrange((Building)transform.parent.parent.GetComponent(typeof(Building)));
	}
	public void Show()
	{
		this.active=true;
		iUI.instance.IconRearrange((Building)transform.parent.parent.GetComponent(typeof(Building)));
	}		 
}
