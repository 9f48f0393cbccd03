/*
 * Shows one tree or grass model from ModelHolder at a time, chosen through CurrentTreeType.
 * Initialize caches the palm and then selects Palm, so the setter has a model to hide before its
 * first switch.
 */
using System;
using UnityEngine;


[Serializable]
public class NeutralTrees : Building {
	private NeutralTrees.TreeType _currentTreeType;
	private Transform _tree;

	public override void Start ()
	{
	}

	public override void Initialize ()
	{
		_tree = this.transform.FindChild("ModelHolder/palm");
		this.CurrentTreeType = NeutralTrees.TreeType.Palm;
	}


	public NeutralTrees.TreeType CurrentTreeType
	{
		get
		{
			return _currentTreeType;
		}
		set
		{
			// The field starts at Undefined, so the Palm assignment in Initialize gets past this
			// check and activates the palm; Undefined itself matches no case and reactivates the
			// old model.
			if (value == _currentTreeType)
				return;
			
			_tree.gameObject.active = false;
			_currentTreeType = value;
			switch(CurrentTreeType)
			{
				case NeutralTrees.TreeType.Palm:
					_tree = this.transform.FindChild("ModelHolder/palm");
					break;
				case NeutralTrees.TreeType.Baobab:
					_tree = this.transform.FindChild("ModelHolder/baobab");
					break;
				case NeutralTrees.TreeType.Grass1:
					_tree = this.transform.FindChild("ModelHolder/grass1");
					break;
				case NeutralTrees.TreeType.Grass2:
					_tree = this.transform.FindChild("ModelHolder/grass2");
					break;
			}
			_tree.gameObject.active = true;
		}
	}

	[Serializable]
	public enum TreeType
	{
		Undefined = 0,
		Palm = 1,
		Baobab = 2,
		Grass1 = 3,
		Grass2 = 4,
	}
}
