/// <summary>
/// SoundPlayer with fixed arguments; playSound passes false, and no flag skips it.
/// </summary>
public class SoundPlayerVoiceCat : SoundPlayer
{
	public SoundPlayerVoiceCat() : base("SoundPlayerVoiceCat", "cl03_voice", 7, 11)
	{
	}

	public bool playSound(string soundName)
	{
		return this.play(soundName, false);
	}
}
