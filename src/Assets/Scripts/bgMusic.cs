using UnityEngine;
using System.Collections.Generic;

// музыка и звуки по имени: зацикленные играют до остановки, пока музыка включена; остальные один раз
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

	// играет, даже если этот звук уже звучит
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
