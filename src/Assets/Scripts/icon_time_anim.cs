/*
 * Shows a timer icon whose progressbar child reports a percentage. It fades in on Awake and,
 * through Destroy, fades out before the object is removed 0.25 s later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class icon_time_anim : MonoBehaviour
{
    progressbar bar;
    bool dy;
    
	public void Awake()
	{
 		bar=(progressbar)transform.FindChild("front").GetComponent(typeof(progressbar));
		StartCoroutine(animAlpha(true));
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
				int p; if(i) p=0; else p=1;
				float v=Mathf.Lerp(p,(!i) ? 0:1,tmr);
				Color k = ((tk2dBaseSprite)sp).color;
				k.a = v;
				((tk2dBaseSprite)sp).color = k;
			}
			yield return null;
		}
	}
	public void SetProgress(float p)
	{
		p=Mathf.Clamp(p,0,1);    
		// Converts the 0–1 fraction into the bar's 0–100 scale; for example, 0.4 gives 40.
		bar.progress=p*100;
	}
	public void Destroy()
	{
		((Animator)GetComponent(typeof(Animator))).SetBool("hide", true);  
		StartCoroutine(animAlpha(false));  
		// The delay matches the fade length set by the speed factor 4 in animAlpha.
		Destroy(this.gameObject,0.25f);
	}
    public bool ChangeVerticalPosition
    {
        get{return dy;}
        set{dy=value;}
    }
}
