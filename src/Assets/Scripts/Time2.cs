using UnityEngine;

// реальное время: идёт и при Time.timeScale = 0
public static class Time2
{
	private static int frame;
	private static float last;
	private static float dt;

	// реальная длина текущего кадра
	public static float deltaTime
	{
		get
		{
			int f = Time.frameCount;
			if (f != frame)
			{
				float now = Time.realtimeSinceStartup;
				dt = (now - last) / (f - frame);
				last = now;
				frame = f;
			}
			return dt;
		}
	}

	public static float realtimeSinceStartup
	{
		get { return Time.realtimeSinceStartup; }
	}
}
