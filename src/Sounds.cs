/*
 * Maps each sound value to a wav file name and passes play and load requests to AudioManager using
 * that name.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sounds 
{
	public enum ESound {relicDestroy,die,breakable,alert,drag,down,compleate,explosion};
	/// <summary>
	/// Each of the eight ESound values has an entry here, so lookups for the current values always
	/// find a name.
	/// </summary>
	public static Dictionary<ESound,string> audioPath = new Dictionary<ESound, string>()
	{
		{ESound.relicDestroy,"relicDestroy.wav"},
		{ESound.die,"die.wav"},
		{ESound.breakable,"breakable.wav"},
		{ESound.alert,"alert.wav"},
		{ESound.drag,"drag.wav"},
		{ESound.down,"down.wav"},
		{ESound.compleate,"compleate.wav"},
		{ESound.explosion,"explosion.wav"}
	};

	public static void playSound(ESound sound)
	{
		// Plays at full volume, 1.
		AudioManager.Play(audioPath[sound],1f);
	}

	public static void playSound(ESound sound, float volume)
	{
		AudioManager.Play(audioPath[sound],volume);
	}

	public static void loadSound(ESound sound)
	{
		AudioManager.LoadSound(audioPath[sound]);
	}
}
