/*
 * Registers itself as the static instance in Awake; everything else comes from ui_window.
 */
using System;

[Serializable]
public class windowCrystall : ui_window
{
	static public windowCrystall instance;

	public override void Awake() { instance = this; }
}
