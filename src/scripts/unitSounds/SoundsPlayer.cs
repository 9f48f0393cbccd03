/*
 * Plays named sounds through the shared bgMusic instance's playforce; Start and Update are empty.
 */
using UnityEngine;

[System.Serializable]
public class SoundsPlayer : MonoBehaviour {
	public virtual void Start () {

	}

	public virtual void Update () {

	}

	public virtual void WorkPickAxe() {
		bgMusic.inst.playforce("workPickAxe");
	}

	public virtual void WorkAxe() {
		bgMusic.inst.playforce("workAxe");
	}
}
