/*
 * Covers the cat, the dust, the slot comments and the TV, and several of these cases span
 * restarts. A fact seeds its save, plays, then calls Launch.Restart, which runs one of the private
 * methods in a further fresh load over the same data folder. In that load Play.Home finds
 * GAME_SERVER already set, so it talks to the server started in the earlier load, which stays up
 * until the outer restart ends. Seeding again before a restart appends a second entry for the same
 * key, and the tests expect that later entry to be the one read.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoomLifeTests
{
	[Fact]
	public void A_fed_cat_reacts_and_a_hungry_one_is_fed_for_pt()
	{
		// Only the fresh load passes this line; the runner's load returns after it has run there.
		if (Launch.Fresh(this)) return;
		Play.Played();
		// Fed five hours ago with stamina 19, the cat only plays a motion when tapped, and no feed
		// dialog opens.
		Play.Seed("catEatTime", Play.Ago(5), "catStamina", 19);
		Play.Home();
		Play.Run("call TapCat");
		Assert.Contains("[live2d] motion Live2D_Canvas_Cat", Play.Printed);
		Assert.False(Play.Open("UI Root_Dialog_YesNo"));
		Launch.Restart(GetType(), nameof(Hungry));
	}

	private void Hungry()
	{
		// A meal seven hours ago is past the six-hour limit, so stamina reads 0 and a tap asks to
		// feed.
		Play.Seed("catEatTime", Play.Ago(7));
		Play.Home();
		Play.Run("call TapCat");
		Assert.EndsWith("ごはんをあげる？", Play.Label("LabelMsgForDialog"));
		Play.Run("call DialogYesNoClose");
		Assert.Equal((false, 0), (Play.Open("UI Root_Dialog_YesNo"), Play.Save.GetCatStamina()));
		Play.Run("call TapCat", "call DialogYesNoSelectYes");
		// Feeding has two outcomes: stamina reaching 29 pays 1000 pt with the extra-full wording,
		// and anything else pays 500 pt. The points start from 0 because Played seeds none.
		bool full = Play.Save.GetCatStamina() == 29;
		Assert.Equal(full ? 1000 : 500, Play.Save.GetPt());
		Assert.EndsWith((full ? "超満腹" : "は満腹") + "になりました。\nお礼に" + (full ? 1000 : 500) + "ptをもらいました。", Play.Label("LabelMsgForDialog"));
		Assert.InRange(Play.Save.GetCatStamina(), 19, 29);
		Launch.Restart(GetType(), nameof(FullForFiveMinutes));
	}

	private void FullForFiveMinutes()
	{
		// Stamina 29 is kept for a meal 290 seconds ago, then the seed moves the meal to 310
		// seconds ago for the next load.
		Play.Seed("catEatTime", Seconds.Ago(290), "catStamina", 29);
		Play.Home();
		Assert.Equal(29, Play.Save.GetCatStamina());
		Play.Seed("catEatTime", Seconds.Ago(310));
		Launch.Restart(GetType(), nameof(FiveMinutesLater));
	}

	private void FiveMinutesLater()
	{
		Play.Home();
		// Past the 300-second mark, stamina 29 falls back to 19.
		Assert.Equal(19, Play.Save.GetCatStamina());
	}

	[Fact]
	public void Dust_after_seven_hours_and_six_seconds_of_cleaning()
	{
		if (Launch.Fresh(this)) return;
		Play.Played();
		// A clean 7.1 hours ago brings up the dust on load.
		Play.Seed("cleanTime", Play.Ago(7.1));
		Play.Home();
		Assert.True(Play.Open("Dust1"));
		// While cleaning, the table sprite is faded to alpha 0, the cat is hidden and the menu
		// does not open.
		Play.Run("call CleanCheck");
		Assert.Contains("sprite Furniture_Table: PutItemSprite01 a=0", Play.Show());
		Assert.False(Play.Open("Live2D_Canvas_Cat"));
		Play.Run("call PressMenu");
		Assert.False(Play.Open("UI Root_Menu"));
		// After 185 frames the dust is gone, the cat is back and the table is opaque again.
		Play.Run("frames 185");
		Assert.Equal((false, true), (Play.Open("Dust1"), Play.Open("Live2D_Canvas_Cat")));
		Assert.Contains("sprite Furniture_Table: PutItemSprite01 a=1", Play.Show());
		// Counts cleaning sound lines so far, so the second check can prove that no further
		// cleaning sound plays once the room is clean.
		int sounds = Play.Printed.Split('\n').Count(l => l.StartsWith("[audio] cl03_se0"));
		Play.Run("call CleanCheck");
		Assert.Equal(sounds, Play.Printed.Split('\n').Count(l => l.StartsWith("[audio] cl03_se0")));
		Assert.Equal((true, 1f), (Play.Open("Live2D_Canvas_Cat"), Play.Find<SpriteRenderer>("Furniture_Obje").color.a));
		Play.NoErrors();
		Launch.Restart(GetType(), nameof(Cleaned));
	}

	private void Cleaned()
	{
		Play.Home();
		Assert.False(Play.Open("Dust1"));
		// The dust stays gone across a restart, and the clean time saved is within the last
		// minute.
		Assert.True(DateTime.Now - Play.Save.GetCleanTime() < TimeSpan.FromMinutes(1));
	}

	[Fact]
	public void Each_slot_talks_with_the_placed_item_comment_of_the_character_typed_out()
	{
		if (Launch.Fresh(this)) return;
		Play.Played();
		// These later entries replace Played's placements with another item in each slot, and pick
		// stand 0.
		Play.Seed("putItem0", 3, "putItem1", 41, "putItem2", 11, "putItem3", 31, "putItem4", 22, "stand", 0);
		Play.Home();
		Play.Run("call PressTable", "frames 15");
		// Fifteen frames type out only the first eight characters; after 60 more the full two-line
		// comment is shown.
		Assert.Equal("すっごく立派なテ", Play.Label("TalkMsg"));
		Play.Run("frames 60");
		Assert.Equal("すっごく立派なテーブル……\n傷つけないようにしなきゃ", Play.Label("TalkMsg"));
		Assert.Equal(
			new[] { "迷子になったらこれを見よう", "海の上にいるみたい", "お店が明るくなったね", "いつか大きな船に乗ってみたいな", "何か置いたらお客さんが来るかな" },
			new[] { "PressWall", "PressFloor", "PressCounter", "PressObje", "PressLure" }.Select(m => Said(m)));
		Play.NoErrors();
		Play.Seed("stand", 1);
		// Changing the stand to 1 before restarting makes every slot, the table included, answer
		// with the other character's lines.
		Launch.Restart(GetType(), nameof(OtherCharacter));
	}

	private void OtherCharacter()
	{
		Play.Home();
		Assert.Equal(
			new[] { "高級感がありますね", "ここが今いるところですね", "ふかふかで気持ちいいです", "清潔感がありますね", "帆の一枚一枚まで丁寧ですね", "おもてなしの品を置いてみましょう" },
			new[] { "PressTable", "PressWall", "PressFloor", "PressCounter", "PressObje", "PressLure" }.Select(m => Said(m)));
	}

	private static string Said(string method)
	{
		// Ninety frames are enough for each comment here to be fully typed before the label is
		// read.
		Play.Run("call " + method, "frames 90");
		return Play.Label("TalkMsg");
	}

	[Fact]
	public void The_TV_shows_its_notice_once_then_plays_the_movie_or_a_CM_for_a_visit_item()
	{
		if (Launch.Fresh(this)) return;
		Play.Played();
		// Watched ten seconds ago, so no commercial is due and the TV offers the movie.
		Play.Seed("watchCMTime", Seconds.Ago(10));
		Play.Home();
		Play.Run("call PressTV");
		// The first press shows a notice dialog before the TV dialog, and the menu does not open
		// while it is up.
		Assert.StartsWith("トレーラーを見た後は×ボタンで戻れます", Play.Label("LabelMsgForDialog"));
		Play.Run("call PressMenu");
		Assert.False(Play.Open("UI Root_Menu"));
		Play.Run("call DialogOkClose");
		Assert.Equal((true, "テレビがはじまりそうです。", false), (Play.Open("UI Root_Dialog_TV"), Play.Label("MsgHead_Dialog_TV"), Play.Open("PresentWindow")));
		Play.Run("call PressTVYes", "frames 3");
		// Three frames after Yes the movie path in the data folder is printed, and a tap count
		// with type "movie" reaches the server.
		Assert.Contains("[movie] " + Path.Combine(Play.Data, Singleton<Communicate>.instance.GetMovieFileName()), Play.Printed);
		Assert.False(Play.Open("UI Root_Dialog_TV"));
		Assert.Contains(Play.ServerLog, l => l.StartsWith("/api/set_tap_cnt") && l.Contains("type_cd=movie"));
		Play.Run("call PressTV", "call PressTVClose");
		Assert.False(Play.Open("UI Root_Dialog_TV"));
		Play.NoErrors();
		// A watch 6.5 hours ago makes a commercial due in the next load.
		Play.Seed("watchCMTime", Play.Ago(6.5));
		Launch.Restart(GetType(), nameof(CommercialDue));
	}

	private void CommercialDue()
	{
		Play.Home();
		Assert.True(Play.Open("SpriteTVMark"));
		Play.Run("call PressTV");
		// With a commercial due, the TV mark is shown and the dialog has the commercial heading
		// and the present window.
		Assert.Equal(("CMがはじまりそうです。", true), (Play.Label("MsgHead_Dialog_TV"), Play.Open("PresentWindow")));
		Play.Run("call PressTVYes", "frames 1");
		Assert.Contains("[ad] rewarded video rewardedVideoZone", Play.Printed);
		Assert.Equal("特製ケーキを１個入手しました。", Play.Label("LabelMsgForDialog"));
		// The rewarded video grants one visit item 8, hides the TV mark and resets the watch time
		// to now.
		Assert.Equal((1, false), (Play.Save.GetHaveVisitItem(8), Play.Open("SpriteTVMark")));
		Assert.True(DateTime.Now - Play.Save.GetWatchCMTime() < TimeSpan.FromMinutes(1));
	}

	[Fact]
	public void A_CM_is_due_six_hours_after_the_last_or_on_entering_the_next_six_hour_block()
	{
		if (Launch.Fresh(this)) return;
		// Each case is a watched hour, the current local hour, and whether the mark should show.
		// Due cases cross six hours or enter a new block starting at 0, 6, 12 or 18: 10:30 to 12
		// is due, 13:30 to 17 is not. The -14 case puts the watch at 10:30 the day before, so at
		// 11 it is 24.5 hours ago.
		var cases = new (int watched, int now, bool due)[]
		{
			(10, 11, false), (10, 12, true), (13, 17, false), (13, 18, true), (19, 23, false), (20, 1, true), (2, 5, false), (3, 6, true), (-14, 11, true),
		};
		foreach (var c in cases)
		{
			// Each case runs in a new load whose local hour has been set to now, with the three
			// values written to the data folder for CheckCM.
			Play.RestartAt(c.now, c.watched + " " + c.now + " " + c.due, GetType(), nameof(CheckCM));
		}
	}

	// The watch time is the seeded wall time, half past the watched hour, the day before if later.
	private void CheckCM()
	{
		int[] hours = Play.Expected.Take(2).Select(int.Parse).ToArray();
		// Example: watched 20 and now 1 gives today at 20:30 minus 24 hours, which is 20:30 the
		// day before.
		DateTime watched = DateTime.Today.AddHours(hours[0] + (hours[0] > hours[1] ? -24 : 0) + 0.5);
		// The seed is a full save rather than Played, so only the watch time differs from case to
		// case; it is written as raw ticks.
		Play.Seed("StartupCount", 3, "tutorial", 1, "watchCMTime", watched.Ticks);
		Play.Home();
		// Compares the mark's presence, as "True" or "False", with the expected value.
		Assert.Equal(Play.Expected[2], Play.Open("SpriteTVMark").ToString());
	}
}
