using UnityEngine;

// Real (unscaled) time: keeps running while Time.timeScale is 0.
public static class Time2
{
	private static int frame;
	private static float last;
	private static float dt;

	// real length of the current frame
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
