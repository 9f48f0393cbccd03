/*
 * Crystal mine that workers repair and upgrade up to Level 3. At Level 1 and above, UpdateState
 * sends one batch of crystals to the UI each time the level's generate_time passes; worker jobs
 * show progress before raising the level.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Mine : Building, IResourceGenerator
{
	private float timer;

	public override void Initialize()
	{
		AccessLevels = new int[]{0,1,2,3};
		ObjectLevels = new Transform[]{transform.FindChild("Broken"), transform.FindChild("Worked1"), transform.FindChild("Worked2"), transform.FindChild("Worked3")};
		Level = 0;
		LevelMax = 3;
	}

	public override void UpdateState()
	{
		if (Level == 0) return;
		// The timer is compared with the current level's period, and the payout comes on the frame
		// after it is reached.
		if (timer < TotalTime()) {timer += Time.deltaTime; return;}
		timer = 0;
		// The incgenerate bonus doubles a batch, e.g. 3 becomes 6.
		var boost = BonusController.instance.IsActiveBonus(BonusController.BonusType.incgenerate) ? 2 : 1;
		UIAnim.instance.ResourceFly(true, Resource(), ResourceForGet()*boost, this);
		BuildingsController.instance.UpdateSelect();
	}

	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		worker.CurrentState = Worker.UnitState.WorkHummer;
		StartCoroutine(ReturnAfterWork(worker));
	}

	public override IEnumerator ReturnAfterWork(Worker worker)
	{
		float tmr = 0;
		// Progress is elapsed over total, e.g. 2.5 s into a 5 s job gives 0.5.
		while (tmr < TimeToUpgrade()) {tmr += Time.deltaTime; UpdateBuildProgress(tmr/TimeToUpgrade()); yield return null;}
		StartCoroutine(WorkerFinished(worker));
	}

	public override IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine(base.WorkerFinished(worker));
		WaitingFor = null;
		WaitASec(worker);
		Level++;
		StartCoroutine(AnimFade());
		BuildingsController.instance.UpdateSelect();
		// The first repair, 0 to 1, checks the repairman achievement; later upgrades check the
		// modernizer one.
		if (Level == 1) Achievements.instance.CheckRepairman();
		else Achievements.instance.CheckModernizer();
		yield break;
	}

	public override int ResourceForGet() {return Economics.mine_generate[Level][Resource()];}
	public override float ResourceTime() {return timer;}
	public override float TotalTime() {return Economics.generate_time[Level];}
	public override int Resource() {return Economics.crystall();}
}
