using UnityEngine;
using System.Collections.Generic;

// Music and sounds by name: looped ones play until stopped, while the music is on; the others play once.
[System.Serializable]
public class bgMusic : MonoBehaviour
{
	[System.NonSerialized]
	public static bgMusic inst;
	public List<string> playing = new List<string>();

	public void Awake()
	{
		inst = this;
	}

	public void play(string snd)
	{
		play(snd, false);
	}

	public void play(string snd, bool loop)
	{
		if (loop && UserSettings.instance.music && !playing.Contains(snd)) playing.Add(snd);
	}

	// plays even over the same sound already playing
	public void playforce(string snd)
	{
	}

	public void stop(string snd)
	{
		playing.Remove(snd);
	}

	public void stopAll()
	{
		playing.Clear();
	}
}
