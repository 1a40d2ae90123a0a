using System.Collections.Generic;
using UnityEngine;

public class SoundPlayerBgm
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

	private Dictionary<string, SoundPlayerBgm.AudioClipInfo> audioClips = new Dictionary<string, SoundPlayerBgm.AudioClipInfo>();

	public SoundPlayerBgm()
	{
		for (int i = 1; i <= 3; i++)
		{
			string text = "cl03_bgm0" + i;
			this.audioClips.Add(text, new SoundPlayerBgm.AudioClipInfo(text, text));
		}
	}

	private void checkInit()
	{
		if (this.soundPlayerObj == null)
		{
			this.soundPlayerObj = new GameObject("SoundPlayerBgm");
			this.audioSource = this.soundPlayerObj.AddComponent<AudioSource>();
		}
	}

	public bool playMusic(string soundName)
	{
		if (!this.audioClips.ContainsKey(soundName))
		{
			return false;
		}
		SoundPlayerBgm.AudioClipInfo audioClipInfo = this.audioClips[soundName];
		if (audioClipInfo.clip == null)
		{
			audioClipInfo.clip = (Resources.Load(audioClipInfo.resourceName) as AudioClip);
		}
		this.checkInit();
		this.audioSource.loop = true;
		this.audioSource.clip = audioClipInfo.clip;
		this.audioSource.Play();
		return true;
	}
}
