/*
 * Sways the "main/v1" and "main/v2" children forever by setting their world z angle each frame.
 */
using UnityEngine;
using System.Collections;

public class DecorRush : Decor{
	
	public virtual void Start (){
		StartCoroutine(Anim());
	}
	
	public virtual IEnumerator Anim(){
		Transform v1 = transform.FindChild("main/v1");
		Transform v2 = transform.FindChild("main/v2");
		while(true){
			// The angle is 5 times a sine of real time, ignoring Time.timeScale; frequencies 1 and
			// 0.7 keep the two out of step.
			v1.eulerAngles = v1.eulerAngles.With(z : Mathf.Sin(Time.realtimeSinceStartup*1) *5);
			v2.eulerAngles = v2.eulerAngles.With(z : Mathf.Sin(Time.realtimeSinceStartup*0.7f) *5);
			yield return null;
		}
	}
}
