/*
 * Declares a serializable string-and-array holder; Start builds one and discards it.
 */
using UnityEngine;

[System.Serializable]
public class TTT {
	public string param1;
	public UnityScript.Lang.Array param2;
}

[System.Serializable]
public class ttt : MonoBehaviour {
	
	public virtual void Start () {
		TTT test = new TTT();
		test.param1 = string.Empty;	
	}
}
