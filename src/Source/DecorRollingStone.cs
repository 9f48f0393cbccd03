/*
 * Rocks the child at main/bush: each frame its z angle eases toward 5 * sin(t) degrees by
 * Time.deltaTime, staying within -5 to 5.
 */
using UnityEngine;
using System.Collections;

public class DecorRollingStone : Decor{

	public virtual void  Start (){
		StartCoroutine(Anim());
	}
	
	public virtual IEnumerator Anim(){
		Transform st = transform.FindChild("main/bush");
		float ang = 0;
		while(true){
			ang = Mathf.Lerp(ang, Mathf.Sin(Time.realtimeSinceStartup*1) *5, Time.deltaTime);
			st.eulerAngles = st.eulerAngles.With(z : ang); 
				
			yield return null;
		}
	}
}
