using System.Collections.Generic;
using UnityEngine;

public class SoundPlayerVoiceCat
{
	private class AudioClipInfo
	{
		public string resourceName;
		public string name;
		public AudioClip clip;

		public AudioClipInfo(string resourceName, string name)
		{
			this.resourceName = resourceName;
			this.name = name;
		}
	}

	private GameObject soundPlayerObj;

	private AudioSource audioSource;

	private Dictionary<string, SoundPlayerVoiceCat.AudioClipInfo> audioClips = new Dictionary<string, SoundPlayerVoiceCat.AudioClipInfo>();

	public SoundPlayerVoiceCat()
	{
		string text = string.Empty;
		for (int i = 7; i <= 11; i++)
		{
			if (i < 10)
			{
				text = "cl03_voice0" + i;
			}
			else
			{
				text = "cl03_voice" + i;
			}
			this.audioClips.Add(text, new SoundPlayerVoiceCat.AudioClipInfo(text, text));
		}
	}

	private void checkInit()
	{
		if (this.soundPlayerObj == null)
		{
			this.soundPlayerObj = new GameObject("SoundPlayerVoiceCat");
			this.audioSource = this.soundPlayerObj.AddComponent<AudioSource>();
		}
	}

	public bool playSound(string soundName)
	{
		if (!this.audioClips.ContainsKey(soundName))
		{
			return false;
		}
		SoundPlayerVoiceCat.AudioClipInfo audioClipInfo = this.audioClips[soundName];
		if (audioClipInfo.clip == null)
		{
			audioClipInfo.clip = (Resources.Load(audioClipInfo.resourceName) as AudioClip);
		}
		this.checkInit();
		this.audioSource.loop = false;
		this.audioSource.clip = audioClipInfo.clip;
		this.audioSource.Play();
		return true;
	}
}
