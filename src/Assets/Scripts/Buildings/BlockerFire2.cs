using UnityEngine;
using System.Collections;

//огонь рядом с BlockerFire: гаснет вместе с ним
[System.Serializable]
public class BlockerFire2 : Building
{
	public IEnumerator FireDown()
	{
		BuildingsController.instance.Delete(this);
		yield break;
	}
}
