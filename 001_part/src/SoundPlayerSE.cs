using System.Collections.Generic;
using UnityEngine;

public class SoundPlayerSE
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

	private bool soundSkip = false;

	private Dictionary<string, SoundPlayerSE.AudioClipInfo> audioClips = new Dictionary<string, SoundPlayerSE.AudioClipInfo>();

	public SoundPlayerSE()
	{
		for (int i = 1; i <= 7; i++)
		{
			string text = "cl03_se0" + i;
			this.audioClips.Add(text, new SoundPlayerSE.AudioClipInfo(text, text));
		}
	}

	// While skipping, playSound plays nothing, so a close called from another button stays quiet.
	public void SetSoundSkip(bool flag)
	{
		this.soundSkip = flag;
	}

	private void checkInit()
	{
		if (this.soundPlayerObj == null)
		{
			this.soundPlayerObj = new GameObject("SoundPlayerSE");
			this.audioSource = this.soundPlayerObj.AddComponent<AudioSource>();
		}
	}

	public bool playSound(string soundName)
	{
		if (this.soundSkip)
		{
			return false;
		}
		if (!this.audioClips.ContainsKey(soundName))
		{
			return false;
		}
		SoundPlayerSE.AudioClipInfo audioClipInfo = this.audioClips[soundName];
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
