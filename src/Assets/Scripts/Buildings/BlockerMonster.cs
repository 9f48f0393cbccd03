/*
 * A monster blocker shown as a 3D model chosen from ModelHolder, starting as Ghost. Jim attacks it
 * with an effect, while the healer heals it, and only the healer's finish deletes it. Its removal
 * cost comes from Economics.
 */
using UnityEngine;
using System.Collections;

//монстр: прогоняет Джим, венеру (Venus) лечит лекарь
[System.Serializable]
public class BlockerMonster : Building, IBlocker
{
	public enum MonsterType {Undefined, Ghost, Troll, Yeti, Ogr, CaveTroll, Venus, Foss, Monkey, Wolf}
	private MonsterType _currentMonsterType;

	public override void Initialize()
	{
		Model3d = true;
		CurrentMonsterType = MonsterType.Ghost;
	}

	public MonsterType CurrentMonsterType
	{
		get {return _currentMonsterType;}
		set
		{
			_currentMonsterType = value;
			// Only the ModelHolder child named exactly like the enum value stays active; for Troll
			// that is the child named "Troll".
			foreach (Transform m in transform.FindChild("ModelHolder")) m.gameObject.active = m.name == value.ToString();
		}
	}

	public override void JimReached()
	{
		base.JimReached();
		var jim = UnitsController.instance.MyJim;
		jim.CurrentState = Jim.UnitState.Attack;
		jim.AttackFX(this);
		StartCoroutine(ReturnAfterWork());
	}

	public override void HealerReached()
	{
		base.HealerReached();
		UnitsController.instance.MyHealer.CurrentState = Healer.UnitState.Heal;
		StartCoroutine(ReturnAfterWork());
	}

	public override void HealerFinished()
	{
		base.HealerFinished();
		BuildingsController.instance.Delete(this);
	}

	public override int[] NeedToRemove() {return Economics.blocker_monster_cost;}
}
