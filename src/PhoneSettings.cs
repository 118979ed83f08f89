using System;
using UnityEngine;

/// <summary>
/// Audio volumes kept for saving, both defaulting to full volume.
/// </summary>
[Serializable]
public class PhoneSettings
{
	public float musicVolume;
	public float sfxVolume;

	public PhoneSettings()
	{
		musicVolume = 1f;
		sfxVolume = 1f;
	}

	//For Backing up important Player Data, add variables here
	public void UpdateSettings ()
	{
		musicVolume = AudioManager.musicVolume;
		sfxVolume = AudioManager.sfxVolume;
	}
}
