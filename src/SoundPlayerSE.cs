public class SoundPlayerSE : SoundPlayer
{
	private bool soundSkip = false;

	public SoundPlayerSE() : base("SoundPlayerSE", "cl03_se", 1, 7)
	{
	}

	// While skipping, playSound plays nothing, so a close called from another button stays quiet.
	public void SetSoundSkip(bool flag)
	{
		this.soundSkip = flag;
	}

	public bool playSound(string soundName)
	{
		if (this.soundSkip)
		{
			return false;
		}
		return this.play(soundName, false);
	}
}
