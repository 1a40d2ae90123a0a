/*
 * Plays voice clips for a stand scene, either looping (playMusic) or once (playSound), from a
 * fixed set of names that are loaded from Resources on first use and then cached. Both play
 * methods create the shared GameObject and AudioSource through checkInit, so volume, stop and
 * state calls have no source to act on until one of them has run. playSound also shows a matching
 * text line through HomeCtrl once initHomeCtrl has been called. GetSoundName reports the last
 * played clip's name, which stopSound blanks.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundPlayerVoiceStand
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

	private GameObject objSoundPlayer;

	private AudioSource audioSrc;

	private AudioClip audioClp;

	/// <summary>
	/// Keyed by clip name; each entry's clip is loaded once and reused by later plays.
	/// </summary>
	private Dictionary<string, SoundPlayerVoiceStand.AudioClipInfo> audioClips = new Dictionary<string, SoundPlayerVoiceStand.AudioClipInfo>();

	private HomeCtrl homeCtrl;

	public SoundPlayerVoiceStand()
	{
		string text = string.Empty;
		// Registers seven names, cl03_voice00 to cl03_voice06, padded to two digits (i = 3 gives
		// "cl03_voice03"); each name is both the key and the Resources path.
		for (int i = 0; i <= 6; i++)
		{
			if (i < 10)
			{
				text = "cl03_voice0" + i;
			}
			else
			{
				text = "cl03_voice" + i;
			}
			this.audioClips.Add(text, new SoundPlayerVoiceStand.AudioClipInfo(text, text));
		}
	}

	public void initHomeCtrl()
	{
		GameObject gameObject = GameObject.Find("HomeCtrl");
		this.homeCtrl = gameObject.GetComponent<HomeCtrl>();
	}

	public float GetCurrentVolume()
	{
		if (this.audioSrc == null)
		{
			return 0f;
		}
		// Reads 256 samples of channel 0 and returns their mean absolute value, so samples all at
		// ±0.5 give 0.5 and silence gives 0.
		float[] samples = new float[256];
		float sum = 0f;
		this.audioSrc.GetOutputData(samples, 0);
		for (int i = 0; i < samples.Length; i++)
		{
			float f = samples[i];
            sum += Mathf.Abs(f);
		}
		return sum / 256f;
	}

	public void stopSound()
	{
		if (this.audioSrc == null)
		{
			return;
		}
		this.audioSrc.Stop();
		// Blanking the name makes GetSoundName return an empty string after a stop, because
		// audioClp refers to this same clip object.
		if (this.audioSrc.clip != null)
		{
			this.audioSrc.clip.name = string.Empty;
		}
		this.audioSource.Stop();
		if (this.audioSource.clip != null)
		{
			this.audioSource.clip.name = string.Empty;
		}
	}

	private void checkInit()
	{
		if (this.soundPlayerObj == null)
		{
			this.soundPlayerObj = new GameObject("SoundPlayerVoiceStand");
			this.audioSource = this.soundPlayerObj.AddComponent<AudioSource>();
			this.objSoundPlayer = GameObject.Find("SoundPlayerVoiceStand");
			this.audioSrc = this.objSoundPlayer.GetComponent<AudioSource>();
		}
	}

	public bool playMusic(string soundName)
	{
		// An unknown name returns false before the source is created or anything is loaded.
		if (!this.audioClips.ContainsKey(soundName))
		{
			return false;
		}
		SoundPlayerVoiceStand.AudioClipInfo audioClipInfo = this.audioClips[soundName];
		if (audioClipInfo.clip == null)
		{
			// If Resources finds no clip, clip stays null and the load is tried again on the next
			// call, while this call still plays and returns true.
			audioClipInfo.clip = (Resources.Load(audioClipInfo.resourceName) as AudioClip);
		}
		this.checkInit();
		this.audioSrc.loop = true;
		this.audioSrc.clip = audioClipInfo.clip;
		// The current clip for GetSoundName, under its name again after stopSound cleared it.
		this.audioClp = audioClipInfo.clip;
		if (this.audioClp != null)
		{
			this.audioClp.name = audioClipInfo.name;
		}
		this.audioSrc.Play();
		return true;
	}

	public bool playSound(string soundName)
	{
		// The current voice is stopped first, even when the requested name then turns out to be
		// unknown.
		this.stopSound();
		if (!this.audioClips.ContainsKey(soundName))
		{
			return false;
		}
		SoundPlayerVoiceStand.AudioClipInfo audioClipInfo = this.audioClips[soundName];
		if (audioClipInfo.clip == null)
		{
			audioClipInfo.clip = (Resources.Load(audioClipInfo.resourceName) as AudioClip);
		}
		this.checkInit();
		if (this.homeCtrl != null)
		{
			// Names cl03_voice01 to cl03_voice06 each have their own line; cl03_voice00 plays with
			// no text.
			if (soundName == "cl03_voice01")
			{
				this.homeCtrl.SetTalkMsg("今日は一日ベランダでまったり過ごしますかー");
			}
			else if (soundName == "cl03_voice02")
			{
				this.homeCtrl.SetTalkMsg("今度みんなの都合があったら、あの温泉に行きたいなぁ");
			}
			else if (soundName == "cl03_voice03")
			{
                this.homeCtrl.SetTalkMsg("アリシアさんがまだ現役だったころ、本当に毎日忙しくて……");
			}
			else if (soundName == "cl03_voice04")
			{
                this.homeCtrl.SetTalkMsg("私も一日も早くプリマウンディーネになれるように頑張らなくてはです。さあ、練習練習！");
			}
			else if (soundName == "cl03_voice05")
			{
                this.homeCtrl.SetTalkMsg("私も、いつかアリシアさんにとっての晃さんやアテナさん……灯里さんにとっての藍華さんやアリスさんのような、誰かと出会えたらいいな……");
			}
			else if (soundName == "cl03_voice06")
			{
				this.homeCtrl.SetTalkMsg("もしかしたら私、アクアのみらくるへの入口を見つけてしまったのかも知れません");
			}
		}
		this.audioSrc.loop = false;
		this.audioSrc.clip = audioClipInfo.clip;
		// The current clip for GetSoundName, under its name again after stopSound cleared it.
		this.audioClp = audioClipInfo.clip;
		if (this.audioClp != null)
		{
			this.audioClp.name = audioClipInfo.name;
		}
		this.audioSrc.Play();
		return true;
	}

	public bool isPlaying()
	{
		// False before the first play, while no source exists.
		return !(this.audioSrc == null) && this.audioSrc.isPlaying;
	}

	public string GetSoundName()
	{
		if (this.audioClp == null)
		{
			return string.Empty;
		}
		return this.audioClp.name;
	}

	public float GetTime()
	{
		return this.audioSrc.time;
	}
}
