using UnityEngine;
using System.Collections.Generic;

// музыка и звуки по имени: зацикленные играют до остановки, остальные один раз
[System.Serializable]
public class bgMusic : MonoBehaviour
{
	[System.NonSerialized]
	public static bgMusic inst;
	public List<string> playing = new List<string>();
	public string lastSound = string.Empty;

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
		if (playing.Contains(snd)) return;
		if (loop) playing.Add(snd); else lastSound = snd;
	}

	// играет, даже если этот звук уже звучит
	public void playforce(string snd)
	{
		lastSound = snd;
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
