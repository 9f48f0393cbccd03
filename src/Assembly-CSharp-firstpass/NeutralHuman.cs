/*
 * Shows one of several character models kept under ModelHolder, one active at a time, and plays a
 * greeting animation on click. Initialize must run first: it caches the man model and selects Man,
 * and the setter relies on that because it deactivates the cached model before looking up the new
 * one.
 */
using System;
using UnityEngine;


[Serializable]
public class NeutralHuman : Building {
	private NeutralHuman.HumanType _currentHumanType;
	private Transform _human;

	// Use this for initialization
	public override void Start ()
	{
		base.Start();
	
	}

	public override void Initialize ()
	{
		this.Model3d = true;
		_human = this.transform.FindChild("ModelHolder/man");
		this.CurrentHumanType = NeutralHuman.HumanType.Man;
	}

	public NeutralHuman.HumanType CurrentHumanType
	{
		get
		{
			return _currentHumanType;
		}
		set
		{
			// The field starts at Undefined, so the Man assignment in Initialize gets past this
			// check and runs the switch.
			if (value == _currentHumanType)
				return;
			
			_human.gameObject.active = false;
			_currentHumanType = value;
			// Undefined matches no case, so _human keeps the previous model, which is then
			// switched back on.
			switch(CurrentHumanType)
			{
				case NeutralHuman.HumanType.Man:
					_human = this.transform.FindChild("ModelHolder/man");
					break;
				case NeutralHuman.HumanType.Woman:
					_human = this.transform.FindChild("ModelHolder/woman");
					break;
				case NeutralHuman.HumanType.Gnom:
					_human = this.transform.FindChild("ModelHolder/gnome");
					break;
				case NeutralHuman.HumanType.Winter:
					_human = this.transform.FindChild("ModelHolder/man_winter");
					break;
				case NeutralHuman.HumanType.Jungle:
					_human = this.transform.FindChild("ModelHolder/man_jungle");
					break;
				case NeutralHuman.HumanType.Shaman:
					_human = this.transform.FindChild("ModelHolder/shaman");
					break;
				case NeutralHuman.HumanType.Monk:
					_human = this.transform.FindChild("ModelHolder/monk");
					break;
				case NeutralHuman.HumanType.Dealer:
					_human = this.transform.FindChild("ModelHolder/dealer");
					break;
				case NeutralHuman.HumanType.Scientist:
					_human = this.transform.FindChild("ModelHolder/scientist");
					break;
			}
			_human.gameObject.active = true;
		}
	}
	public void ClickAnim ()
	{
		// Gnome models are skipped; every other type plays the hello state on the Animator of the
		// currently active model.
		if(CurrentHumanType == NeutralHuman.HumanType.Gnom) return;
		((Animator)_human.GetComponent(typeof(Animator))).Play("hello");
	}

	[Serializable]
	public enum HumanType
	{
		Undefined = 0,
		Man = 1,
		Woman = 2,
		Gnom = 3,
		Winter = 4,
		Jungle = 5,
		Shaman = 6,
		Monk = 7,
		Dealer = 8,
		Scientist = 9,
	}
}
