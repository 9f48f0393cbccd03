/*
 * Awake stores the static instance; SetLeafs writes n into the leafs text mesh and calls Commit so
 * tk2d rebuilds the shown text.
 */
using System;
using UnityEngine;

// столица игрока: счётчик золотых листьев
[Serializable]
public class Capital : MonoBehaviour
{
	[NonSerialized]
	public static Capital instance;

	public void Awake()
	{
		instance = this;
	}

	public void SetLeafs(int n)
	{
		tk2dTextMesh txt = (tk2dTextMesh)transform.FindChild("leafs").GetComponent(typeof(tk2dTextMesh));
		txt.text = n.ToString();
		txt.Commit();
	}
}
