/*
 * Decor that plays "wind" on all child Animators after a random delay. It also exposes the z
 * rotation of its "newMain" child as an angle.
 */
using UnityEngine;
using System.Collections;

public class DecorFoam : Decor{	
	
	public virtual void Start (){
		StartCoroutine(playAnimation());
	}		
	
	public virtual IEnumerator playAnimation(){
		// The true argument includes inactive children, so hidden animators also get played.
		Component[] animators = transform.GetComponentsInChildren(typeof(Animator),true);
		yield return new WaitForSeconds(Random.Range(0.0f, 1.1f));
		foreach(Animator item in animators)
			item.Play("wind");					
	}		
	
	
	private Transform _modelholder;
	public virtual float LAngle{
		get
		{
		// The child is looked up again on each get and set.
		_modelholder = transform.FindChild("newMain");		
		return _modelholder.localRotation.eulerAngles.z;
		}
		set
		{
		_modelholder = transform.FindChild("newMain");		
		float z=value;
		// Euler components of a Quaternion property can't be set in place, so the rotation is
		// copied, edited and assigned back.
		Quaternion rot=_modelholder.localRotation;
		Vector3 eul=rot.eulerAngles;
		eul.z=z;
		rot.eulerAngles= eul;
		_modelholder.localRotation=rot;
		}
	}
	
}
