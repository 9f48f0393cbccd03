using UnityEngine;
using System.Collections;

public class NeutralWagonPlace : Building
{
	public IEnumerator Run()
	{
		Level = 1;
		yield break;
	}
}
