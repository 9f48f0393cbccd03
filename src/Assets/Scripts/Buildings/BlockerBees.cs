/// <summary>
/// A blocker that Jim clears. Reaching it sets Jim to Attack and starts a coroutine that reports
/// elapsed time over TimeToRemove seconds (4, set in Start) to UpdateProgress. JimFinished then
/// plays the child fade-out particle effect.
/// </summary>
[System.Serializable]
public class BlockerBees : Building, IBlocker
{
	
	private int _timeToRemove;
	private UnityEngine.Animator anim;
	
	public override void Start()
	{
		base.Start();
		_timeToRemove = 4;
	}
	
	public override void JimReached()
	{
		base.JimReached();
		Jim jim_ = UnitsController.instance.MyJim;
		jim_.CurrentState = Jim.UnitState.Attack;
		StartCoroutine(ReturnAfterWork());
	}
	
	public override System.Collections.IEnumerator ReturnAfterWork()
	{
		float tmr = 0;
		while (tmr < TimeToRemove())
		{
			tmr += UnityEngine.Time.deltaTime;
			UpdateProgress(tmr / TimeToRemove());
			yield return null;
		}
		JimFinished();
	}
	
	public override void JimFinished()
	{
		base.JimFinished();
		UnityEngine.ParticleSystem particle = ((UnityEngine.ParticleSystem)transform.FindChild("enemy_fade_out_effect").GetComponent(typeof(UnityEngine.ParticleSystem)));
		particle.Play();
	}
	
	public override int TimeToRemove()
	{
		return _timeToRemove;
	}
	
	public override int[] NeedToRemove()
	{
		// The removal cost has four slots, and only the last slot is nonzero (10).
		return new int[]{0, 0, 0, 10};
	}
}
