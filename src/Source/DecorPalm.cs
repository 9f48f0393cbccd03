/*
 * Plays the same wind animation, but launched from Awake, after the base Awake, with a shorter
 * random delay of 0–0.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class DecorPalm : Decor{	
	public override void Awake (){
        base.Awake();
		StartCoroutine(playAnimation());
	}		
	
	public virtual IEnumerator playAnimation(){
		Component[] animators = transform.GetComponentsInChildren(typeof(Animator),true);
		yield return new WaitForSeconds(Random.Range(0.0f, 0.5f));
		foreach(Animator item in animators)
			item.Play("wind");					
	}
}
