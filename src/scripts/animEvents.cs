/*
 * Deactivates this object and shows the parent's "citizens_house_destroed" child, or disables this
 * object's Animator.
 */
using UnityEngine;

[System.Serializable]
public class animEvents : MonoBehaviour {

	public virtual void citizenRoot () {
		active = false;
		transform.parent.FindChild("citizens_house_destroed").active = true;
	}
	public virtual void citizenRootAway () {
		(GetComponent(typeof(Animator)) as Animator).enabled = false;
	}

}
