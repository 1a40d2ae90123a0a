/// <summary>
/// SoundPlayer with its own fixed arguments; playMusic always passes true to play.
/// </summary>
public class SoundPlayerBgm : SoundPlayer
{
	public SoundPlayerBgm() : base("SoundPlayerBgm", "cl03_bgm", 1, 3)
	{
	}

	public bool playMusic(string soundName)
	{
		return this.play(soundName, true);
	}
}
