/*
 * Bobs the icon every frame by setting local y to 2*sin(5*real time), between -2 and 2.
 */
using UnityEngine;

[System.Serializable]
public class icons : MonoBehaviour
{
	public bool show;
    
	public void Start() {}
	public void Update()
	{ 
		float v=Mathf.Sin(Time.realtimeSinceStartup*5)*2;
		Vector3 k = this.transform.localPosition;
		k.y = v;
		this.transform.localPosition = k;
	}
}
