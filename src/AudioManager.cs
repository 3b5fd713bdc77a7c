using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads clips from Resources/Sounds once and plays them through a single AudioSource that lives
/// across scenes.
/// </summary>
public class AudioManager
{
	static Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
	static AudioSource source;

	/// <summary>
	/// The file name may keep its ".wav" extension; Resources paths have none.
	/// </summary>
	public static AudioClip LoadSound(string file)
	{
		AudioClip clip;
		if (clips.TryGetValue(file, out clip) && clip != null)
			return clip;

		string path = file.EndsWith(".wav") ? file.Substring(0, file.Length - 4) : file;
		clip = Resources.Load<AudioClip>("Sounds/" + path);
		if (clip == null)
		{
			Debug.LogWarning("Sound not found: Sounds/" + path);
			return null;
		}
		clips[file] = clip;
		return clip;
	}

	public static void Play(string file, float volume)
	{
		AudioClip clip = LoadSound(file);
		if (clip == null)
			return;

		// Created on first use; a destroyed source compares equal to null and is made again.
		if (source == null)
		{
			GameObject obj = new GameObject("AudioManager");
			Object.DontDestroyOnLoad(obj);
			source = obj.AddComponent<AudioSource>();
		}
		source.PlayOneShot(clip, volume);
	}
}
