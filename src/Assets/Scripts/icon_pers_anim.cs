/*
 * Controls a character icon above a building, made of figure and avatar children that callers
 * switch on one at a time. The home and target variants differ in the circle and in the gryphon
 * sprite's scale. Hide and Show change the icon's active state and then ask iUI.instance to
 * rearrange icons for the Building found two levels up.
 */
using UnityEngine;

[System.Serializable]
public class icon_pers_anim : MonoBehaviour
{
	Transform aerin,gryphon,gryphonAvatar,aerinAvatar,workerAvatar,healerAvatar,homeCircle,s;
	public void Awake()
	{
		homeCircle=transform.FindChild("circle");
		aerin=transform.FindChild("aerin");
		gryphon=transform.FindChild("gryphon"); 
		gryphonAvatar=transform.FindChild("gryphon_avatar");
		aerinAvatar=transform.FindChild("aerin_avatar");
		workerAvatar=transform.FindChild("worker_avatar");
		healerAvatar=transform.FindChild("healer_avatar");
		SetHomeIcon();
	}
	public void SetHomeIcon()
	{
		homeCircle.active=true;
		((tk2dSprite)gryphon.GetComponent(typeof(tk2dSprite))).scale=new Vector3(0.5f,0.5f,1);
	}
	public void SetTargetIcon()
	{
		homeCircle.active=false; 
		((tk2dSprite)gryphon.GetComponent(typeof(tk2dSprite))).scale=new Vector3(1,1,1);
		// Deactivates the whole icon object, not just the circle.
		this.active=false; 
	}
	public void SetAerin()
	{
		aerin.active=true; 
	}
	public void SetHealer()
	{
		healerAvatar.active=true; 
	}
	public void SetJim()
	{
		gryphon.active=true; 
	} 		 
	public void SetJimAvatar()
	{
		gryphonAvatar.active=true;
	}
	public void SetHealerAvatar()
	{
		healerAvatar.active=true;
	} 		
	public void SetAerinAvatar()
	{
		aerinAvatar.active=true; 
	} 		 
	public void SetWorkerAvatar()
	{
		workerAvatar.active=true; 
	} 		 
	public void Hide()
	{
		this.active=false;
		// The parent's parent must carry a Building component for the rearrange call.
		iUI.instance.IconRearrange((Building)transform.parent.parent.GetComponent(typeof(Building)));
	}
	public void Show()
	{
		this.active=true;
		iUI.instance.IconRearrange((Building)transform.parent.parent.GetComponent(typeof(Building)));
	}		 
}
