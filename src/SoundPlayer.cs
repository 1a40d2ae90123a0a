/*
 * Registers clip names from a prefix and a numbered range, loads each clip from Resources on its
 * first play, and plays it on one AudioSource made lazily on a new GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

// What SoundPlayerSE, SoundPlayerBgm and SoundPlayerVoiceCat share: their clips, loaded from
// Resources when first played, and an AudioSource of their own.
public class SoundPlayer
{
	private string objectName;

	private AudioSource audioSource;

	private Dictionary<string, AudioClip> audioClips = new Dictionary<string, AudioClip>();

	protected SoundPlayer(string objectName, string clipName, int first, int last)
	{
		this.objectName = objectName;
		for (int i = first; i <= last; i++)
		{
			// With prefix "cl03_se" and range 1 to 7, the keys run from "cl03_se01" to
			// "cl03_se07"; a null value means the clip is not yet loaded.
			this.audioClips.Add(clipName + i.ToString("00"), null);
		}
	}

	protected bool play(string soundName, bool loop)
	{
		if (!this.audioClips.ContainsKey(soundName))
		{
			return false;
		}
		if (this.audioClips[soundName] == null)
		{
			this.audioClips[soundName] = (Resources.Load(soundName) as AudioClip);
		}
		if (this.audioSource == null)
		{
			this.audioSource = new GameObject(this.objectName).AddComponent<AudioSource>();
		}
		this.audioSource.loop = loop;
		this.audioSource.clip = this.audioClips[soundName];
		// This one AudioSource is shared, so each play replaces the previous clip.
		this.audioSource.Play();
		return true;
	}
}
