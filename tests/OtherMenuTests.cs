/*
 * Covers the config pages, the manual, the stand character's voice, and the notice and collider
 * objects on the UI Root. Side effects such as opened links, shares, ads, audio and movies are
 * checked as tagged lines in Play.Printed. Server requests are checked in Play.ServerLog, which
 * holds one line per request. Every test starts from a fresh load whose seed is a save already
 * past the tutorial.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OtherMenuTests
{
	[Fact]
	public void The_other_menu_opens_its_pages_and_counts_the_taps_on_the_server()
	{
		// In the runner's load this reruns the method in a fresh load and returns, so only the
		// fresh load gets past here.
		if (Launch.Fresh(this)) return;
		Play.Played();
		Play.Home();
		Play.Run("frames 15", "call PressMenu", "call PressConfig");
		Assert.Equal((true, false, "あそびかた"), (Play.Open("UI Root_Config"), Play.Open("UI Root_Menu"), Play.Label("LabelButton0")));
		// Two frames after each press leave its one link or share line printed, in the order of
		// this array.
		foreach (string button in new[] { "PressSocial", "PressOfficialWebSite", "PressTwitter", "PressReview", "PressSupport", "PressBanner" })
		{
			Play.Run("call " + button, "frames 2");
		}
		// Keeps only link and share lines, so the six presses must give exactly six lines, in
		// press order.
		string[] lines = Play.Printed.Split('\n').Where(l => l.StartsWith("[url]") || l.StartsWith("[share]")).ToArray();
		Assert.Equal(6, lines.Length);
		Assert.StartsWith("[share] ", lines[0]);
		Assert.EndsWith(" http://www.homeapp-official.example", lines[0]);
		Assert.Equal("[url] http://www.homeapp-official.example", lines[1]);
		Assert.StartsWith("[url] http://twitter.com/intent/tweet?text=", lines[2]);
		Assert.StartsWith("[url] https://play.google.com/store/apps/details?id=", lines[3]);
		Assert.Equal("[url] http://support.homeapp.example/support.html", lines[4]);
		Assert.Equal("[url] http://www.partner-site.example", lines[5]);
		// Only the first four presses report a tap count that the server answered with result 1;
		// the type code is cut from the request between "type_cd=" and the next "&".
		Assert.Equal(new[] { "share", "official", "twitter", "review" },
			Play.ServerLog.Where(l => l.StartsWith("/api/set_tap_cnt") && l.Contains("\"result\":1"))
				.Select(l => l.Split("type_cd=")[1].Split('&')[0]));
		Play.Run("call PressAdvice");
		// After the interstitial is shown, the config advice button is disabled and its label's
		// red channel drops to 0.5.
		Assert.Equal((false, 0.5f), (Play.Find<UIButton>("ButtonConfigAdvice").isEnabled, Play.Find<UILabel>("LabelBtnConfigAdvice").color.r));
		Assert.Contains("[ad] interstitial shown", Play.Printed);
		Play.Run("call PressConfigClose", "call PressMenu", "call PressAdvice");
		// The menu's own advice button, reopened after the config is closed, shows the same
		// disabled state.
		Assert.Equal((false, 0.5f), (Play.Find<UIButton>("ButtonAdvice").isEnabled, Play.Find<UILabel>("LabelButton4").color.r));
		Play.Run("call PressMenuClose");
		Assert.False(Play.Open("UI Root_Config"));
		Play.NoErrors();
	}

	[Fact]
	public void The_manual_turns_its_pages_as_they_are_dragged()
	{
		if (Launch.Fresh(this)) return;
		Play.Played();
		Play.Home();
		// The manual replaces both the config page and the menu button while it is open.
		Play.Run("call PressMenu", "call PressConfig", "call PressManual");
		Assert.Equal((true, false, false), (Play.Open("UI Root_ManualOption"), Play.Open("UI Root_Config"), Play.Open("ButtonMenu")));
		// A drag of 842 moves one page: indicator 0 goes to disabled and indicator 1 to enabled.
		Play.Run("drag ScrollView_Manual -842 0", "frames 1");
		Assert.Equal(new[] { "page_disable", "page_enable" }, new[] { 0, 1 }.Select(i => Play.Find<UISprite>("ManualPage" + i).spriteName));
		Assert.Contains("おつかいポイントと素敵なアイテムを交換", Play.Label("ManualOption_Msg"));
		Play.Run("drag ScrollView_Manual -842 0", "frames 1");
		Assert.Equal(("page_enable", true), (Play.Find<UISprite>("ManualPage2").spriteName, Play.Open("Manual2_L")));
		// A 400 drag from page 2 leaves page 2 current and page 3's left half absent; a further
		// 100 brings in both halves of page 3.
		Play.Run("drag ScrollView_Manual -400 0", "frames 1");
		Assert.Equal(("page_enable", false), (Play.Find<UISprite>("ManualPage2").spriteName, Play.Open("Manual3_L")));
		Play.Run("drag ScrollView_Manual -100 0", "frames 1");
		Assert.Equal((true, true), (Play.Open("Manual3_L"), Play.Open("Manual3_R")));
		Play.Run("call PressManualClose");
		// Closing the manual brings back the config page and the menu button.
		Assert.Equal((false, true, true), (Play.Open("UI Root_Manual"), Play.Open("UI Root_Config"), Play.Open("ButtonMenu")));
		Play.NoErrors();
	}

	[Fact]
	public void The_character_voice_plays_its_line_and_shows_its_text()
	{
		if (Launch.Fresh(this)) return;
		Play.Played();
		Play.Home();
		SoundPlayerVoiceStand voice = Singleton<SoundPlayerVoiceStand>.instance;
		// playSound returns true for a known clip name, and the clip is reported at once at time 0
		// and volume 0.
		Assert.True(voice.playSound("cl03_voice01"));
		Assert.Contains("[audio] cl03_voice01", Play.Printed);
		Assert.Equal((true, 0f, 0f, "cl03_voice01"), (voice.isPlaying(), voice.GetTime(), voice.GetCurrentVolume(), voice.GetSoundName()));
		// Sixty frames later the clip's text is shown in the talk label and playback has finished.
		Play.Run("frames 60");
		Assert.Equal("今日は一日ベランダでまったり過ごしますかー", Play.Label("TalkMsg"));
		Assert.False(voice.isPlaying());
		Assert.True(voice.playMusic("cl03_voice06"));
		Play.Run("frames 30");
		Assert.True(voice.isPlaying());
		// Stopping clears the current name to the empty string.
		voice.stopSound();
		Assert.Equal((false, string.Empty), (voice.isPlaying(), voice.GetSoundName()));
		voice.playSound("cl03_voice06");
		Assert.Equal("cl03_voice06", voice.GetSoundName());
		// An unknown clip name makes playSound return false.
		Assert.False(voice.playSound("cl03_voice99"));
		Play.NoErrors();
	}

	[Fact]
	public void Notices_and_the_collider_show_on_the_UI_Root()
	{
		if (Launch.Fresh(this)) return;
		Play.Played();
		Play.Home();
		Play.Save.SetDialog("お知らせです");
		// Setting a dialog text shows it and opens the dialog collider with it.
		Assert.Equal(("お知らせです", true), (Play.Label("DialogLabel"), Play.Open("DialogCollider")));
		Play.Save.SetError(40003, "通信に失敗しました");
		// The error label is built as "ErrorCode:" plus the code, a newline, then the message.
		Assert.Equal("ErrorCode:40003\n通信に失敗しました", Play.Label("ErrorLabel"));
		// SetCollider adds the Collider object when passed true and removes it when passed false.
		Singleton<Communicate>.instance.SetCollider(true);
		Assert.True(Play.Open("Collider"));
		Singleton<Communicate>.instance.SetCollider(false);
		Assert.False(Play.Open("Collider"));
	}
}
