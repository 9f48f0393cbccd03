using UnityEngine;
using System.Collections;

[System.Serializable]
public class Unit : MonoBehaviour {

	public float speed;

	// Use this for initialization
	public virtual void Start () {
	
	}

	public virtual IEnumerator Rotate (int from, int to) {
		Vector3 localPos = transform.localPosition;
		localPos.z = 0;
		transform.localPosition = localPos;

		Transform model = transform.FindChild("ModelHolder");

		if(from == -1) from = (int)model.localEulerAngles.y;

		float tmr = 0;
		while(tmr < 1)
		{
			tmr += Time.deltaTime*2;
			model.localEulerAngles = Vector3.Lerp(new Vector3(0,from,0), new Vector3(0,to,0), tmr);
			yield return null;
		}
	}
}
