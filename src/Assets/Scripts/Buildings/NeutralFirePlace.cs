/*
 * Runs a neutral fire place that goes from a broken model to a worked one and then gets lit. When
 * a worker arrives, a timed coroutine reports progress and then raises Level by one and
 * cross-fades the sprites. When Jim arrives, the same timer runs, but at the end Level jumps to 2
 * and the Worked/fire child is switched on.
 */
using UnityEngine;
using System;

[Serializable]
public class NeutralFirePlace : Building, INeutral
{
	private int _timeToUpgrade;

	public NeutralFirePlace() {}
	
	public override void Start()
	{
		base.Start();
		
		// Seconds each timed job takes. TimeToUpgrade reads this field, so it is 9 only after
		// Start has run.
		_timeToUpgrade = 9;
	}
	
	public override void Initialize()
	{
		AccessLevels = new int[]{ 0, 1, 2 };
		// Indexed by Level: Broken for 0 and Worked for both 1 and 2, so the step from 1 to 2
		// keeps the same model.
		ObjectLevels = new Transform[]{ transform.FindChild("Broken"), transform.FindChild("Worked"), transform.FindChild("Worked") };
		Level = 0;
	}

	public override void WorkerReached(Worker worker)
	{
		base.WorkerReached(worker);
		
		worker.CurrentState = Worker.UnitState.WorkHummer;
		
		StartCoroutine(ReturnAfterWork(worker));
	}
	
	public override System.Collections.IEnumerator ReturnAfterWork(Worker worker)
	{
		float tmr = 0;
		
		// tmr is a float, so the division is a float division even though TimeToUpgrade is an int:
		// after 4.5 s of the 9 s job, progress is 0.5.
		while (tmr < TimeToUpgrade())
		{
			tmr += Time.deltaTime;
			UpdateProgress(tmr / TimeToUpgrade());
			yield return null;
		}
		
		StartCoroutine(WorkerFinished(worker));
	}
	
	/// <summary>
	/// There is no yield here, so the body runs as soon as the method is called, and StartCoroutine
	/// is handed an enumerator that is already finished.
	/// </summary>
	public override System.Collections.IEnumerator WorkerFinished(Worker worker)
	{
		StartCoroutine(base.WorkerFinished(worker));
		
		WaitingFor = null;
		Level += 1;
		
		// Must come after the Level increment, because AnimFade fades from ObjectLevels[Level - 1]
		// to ObjectLevels[Level].
		StartCoroutine(AnimFade());
		
		worker.WaitASec();

		return new object[0].GetEnumerator();
	}
	
	public override void JimReached()
	{
		base.JimReached();
		
		Jim jim = UnitsController.instance.MyJim;
		jim.CurrentState = Jim.UnitState.Use;
		
		StartCoroutine(ReturnAfterWork_J());
	}
	
	public override System.Collections.IEnumerator ReturnAfterWork_J()
	{
		float tmr = 0;
		
		while (tmr < TimeToUpgrade())
		{
			tmr += Time.deltaTime;
			UpdateProgress(tmr / TimeToUpgrade());
			yield return null;
		}
		
		JimFinished();
	}
	
	public override void JimFinished()
	{
		base.JimFinished();
		
		WaitingFor = null;
		// Level is set rather than incremented, so Jim's path always ends at 2.
		Level = 2;
			
		transform.FindChild("Worked/fire").active = true;
	}
	
	public override System.Collections.IEnumerator AnimFade()
	{
		var levelPrev = Level - 1;
		var levelCur = Level;
		
		// The old model is shown so its fade-out can be seen, and it is hidden again once the loop
		// ends.
		ObjectLevels[levelPrev].active = true;
		
		Component[] broken = ObjectLevels[levelPrev].GetComponentsInChildren(typeof(tk2dSprite), true);
		Component[] worked = ObjectLevels[levelCur].GetComponentsInChildren(typeof(tk2dSprite), true);
		
		Component[] broken_ = ObjectLevels[levelPrev].GetComponentsInChildren(typeof(SpriteRenderer), true);
		Component[] worked_ = ObjectLevels[levelCur].GetComponentsInChildren(typeof(SpriteRenderer), true);
		
		tk2dSprite spr = null;
		SpriteRenderer spr_ = null;
		
		float tmr = 0;
		
		// Cross-fades for about one second over tk2dSprite and SpriteRenderer children, inactive
		// ones included. At tmr 0.25, old sprites have alpha 0.75 and new ones 0.25.
		while (tmr < 1)
		{
			tmr += Time.deltaTime;
			
			foreach (var b in broken)
			{
				spr = (tk2dSprite)b;
				
				float a = 1 - tmr;
				Color col = spr.color;
				col.a = a;
				spr.color = col;
			}
			
			foreach (var w in worked)
			{
				spr = (tk2dSprite)w;
				
				float a = tmr;
				Color col = spr.color;
				col.a = a;
				spr.color = col;
			}
			
			foreach (var b in broken_)
			{
				spr_ = (SpriteRenderer)b;
				
				float a = 1 - tmr;
				Color col = spr_.color;
				col.a = a;
				spr_.color = col;
			}
			
			foreach (var w in worked_)
			{
				spr_ = (SpriteRenderer)w;
				
				float a = tmr;
				Color col = spr_.color;
				col.a = a;
				spr_.color = col;
			}

			yield return null;
		}
		
		ObjectLevels[levelPrev].active = false;
	}
	
	public override int TimeToUpgrade()
	{
		return _timeToUpgrade;
	}
	
	public override int[] NeedToUpgrade()
	{
		// Only level 0 asks for anything: 20 in the first slot.
		if (Level != 0)
			return new int[]{ 0, 0, 0, 0 };
			
		return new int[]{ 20, 0, 0, 0 };
	}
}
