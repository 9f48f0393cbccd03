/*
 * Registers itself as the static instance in Awake; everything else comes from ui_window.
 */
using System;

[Serializable]
public class windowItem2 : ui_window
{
	static public windowItem2 instance;

	public override void Awake() { instance = this; }
}
