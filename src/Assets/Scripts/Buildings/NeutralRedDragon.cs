/*
 * Dragon Jim drives off: his arrival sets Attack, plays AttackFX and starts ReturnAfterWork. It
 * uses a 3D model, and Level 1 counts as killed.
 */
using UnityEngine;
using System.Collections;

//красный дракон: его прогоняет Джим
[System.Serializable]
public class NeutralRedDragon : Building, INeutral
{
	public bool IsKilled {get {return Level == 1;}}

	public override void Initialize()
	{
		Model3d = true;
		AccessLevels = new int[]{0,1};
	}

	public override void UpdateLevelState()
	{
		base.UpdateLevelState();
		// The model is hidden exactly while Level is 1 and shown at Level 0.
		transform.FindChild("ModelHolder").gameObject.active = !IsKilled;
	}

	public override void JimReached()
	{
		base.JimReached();
		var jim = UnitsController.instance.MyJim;
		jim.CurrentState = Jim.UnitState.Attack;
		jim.AttackFX(this);
		StartCoroutine(ReturnAfterWork());
	}

	public override int[] NeedToUpgrade() {return Economics.reddragon_cost;}
}
