/*
 * Once started, waits a random 0–1.1 seconds, then plays "wind" on every Animator beneath it,
 * inactive ones included.
 */
using UnityEngine;
using System.Collections;

public class DecorGrass1 : Decor{	
	
	public virtual void Start (){
		StartCoroutine(playAnimation());
	}		
	
	public virtual IEnumerator playAnimation(){
		Component[] animators = transform.GetComponentsInChildren(typeof(Animator),true);
		yield return new WaitForSeconds(Random.Range(0.0f, 1.1f));
		foreach(Animator item in animators)
			item.Play("wind");					
	}
}
