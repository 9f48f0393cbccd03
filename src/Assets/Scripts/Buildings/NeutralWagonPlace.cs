/*
 * Run sets Level 1 at once and then ends the coroutine without waiting.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NeutralWagonPlace : Building
{
	public IEnumerator Run()
	{
		Level = 1;
		yield break;
	}
}
