using UnityEngine;

// Callable types left by the UnityScript compiler in the decompiled scripts.
namespace CompilerGenerated
{
	// a callback without arguments
	public delegate void aob();

	// a mouse handler: receives the object that was clicked or hovered
	public delegate void aoc(GameObject ob);

	public static class aoe
	{
		public static aoc Adapt(aob f)
		{
			return delegate(GameObject ob) { f(); };
		}
	}
}
