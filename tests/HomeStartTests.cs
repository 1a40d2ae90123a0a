/*
 * Drives the game's home scene through the Play helper and checks the sprites, labels, printed
 * lines, server log and save values it produces at start-up, during the first-play tutorial, in
 * the menu, at different hours and in the shop. Several facts pass Launch.Restart a private method
 * by name, which then checks a later start against the save the first part left or against values
 * Play.Seed writes. Each fact first calls Launch.Fresh and returns at once when it gives true.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class HomeStartTests
{
	[Fact]
	public void Start_puts_the_saved_room_together_and_starts_ads_and_the_tutorial()
	{
		if (Launch.Fresh(this)) return;
		Play.Home();
		// A fresh room shows table item 01, object item 20 and lure 00, all with alpha 1.
		Assert.Contains("sprite Furniture_Table: PutItemSprite01 a=1", Play.Show());
		Assert.Contains("sprite Furniture_Obje: PutItemSprite20 a=1", Play.Show());
		Assert.Contains("sprite Lure: PutVisitItemSprite00 a=1", Play.Show());
		Assert.Contains("[ad] interstitial load", Play.Printed);
		// A fresh save sits at tutorial step 1 with 600 pt and cat stamina 19; the tutorial fact
		// below spends those 600 pt on the plant.
		Assert.Equal((1, 600, 19), (Play.Save.GetTutorial(), Play.Save.GetPt(), Play.Save.GetCatStamina()));
		Assert.True(Play.Open("Live2D_Canvas_Stand_Ai"));
		Play.NoErrors();
		Launch.Restart(GetType(), nameof(SeededStart));
	}

	private void SeededStart()
	{
		Play.Played();
		// Arguments are key and value pairs: putItem0 = 3 shows on the table, putItem1 = 42 on the
		// wall and putVisitItem = 5 as the lure.
		Play.Seed("haveFurniture3", 1, "putItem0", 3, "haveFurniture42", 1, "putItem1", 42,
			"haveVisitItem5", 2, "putVisitItem", 5, "putVisitItemTime", Play.Ago(1), "lureCount", 3);
		Play.Home();
		Assert.Contains("sprite Furniture_Table: PutItemSprite03 a=1", Play.Show());
		Assert.Contains("sprite Furniture_Wall: PutItemSprite42 a=1", Play.Show());
		Assert.Contains("sprite Lure: PutVisitItemSprite05 a=1", Play.Show());
		// With this seeded save the tutorial's stand picture stays closed.
		Assert.False(Play.Open("Live2D_Canvas_Stand_Ai"));
		Play.Run("frames 15");
		Assert.Contains(Play.ServerLog, l => l.StartsWith("/api/get_popup_on_off"));
		Play.NoErrors();
	}

	[Fact]
	public void First_play_runs_the_tutorial_until_the_plant_is_bought_and_not_again()
	{
		if (Launch.Fresh(this)) return;
		Play.Home();
		Play.Run("frames 900");
		Assert.StartsWith("おつかいポイントがあれば", Play.Label("LabelMsgForDialog"));
		Play.Run("call PressDialogBasic", "frames 5", "call PressDialogBasic", "frames 5", "call PressDialogBasic", "frames 5");
		Assert.True(Play.Open("UI Root_ScrollView"));
		// Tea is only clicked and never confirmed, so the shop stays open with no yes/no dialog
		// and the talk line turns to the plant.
		Play.Run("click " + Rows.Find("itemShop", "紅茶"), "call PressCloseScrollView", "frames 60");
		Assert.Equal((true, false), (Play.Open("UI Root_ScrollView"), Play.Open("UI Root_Dialog_YesNo")));
		Assert.Equal("（鉢植えを買ってみようかな……）", Play.Label("TalkMsg"));
		Play.Run("click " + Rows.Find("itemShop", "鉢植え"), "call DialogYesNoSelectYes");
		// Buying the plant (furniture 21) takes pt from 600 to 0 and closes the shop.
		Assert.Equal((1, 0, false), (Play.Save.GetHaveFurniture(21), Play.Save.GetPt(), Play.Open("UI Root_ScrollView")));
		Play.Run("frames 800");
		for (int i = 0; i < 4; i++)
		{
			Assert.True(Play.Open("UI Root_Dialog_Basic"));
			Play.Run("call PressDialogBasic", "frames 5");
		}
		Play.Run("frames 300");
		Assert.Equal((false, false), (Play.Open("BlackCurtain"), Play.Open("Live2D_Canvas_Stand_Ai")));
		Play.Run("call PressMenu");
		Assert.True(Play.Open("UI Root_Menu"));
		Play.NoErrors();
		Launch.Restart(GetType(), nameof(NoSecondTutorial));
	}

	private void NoSecondTutorial()
	{
		Play.Home();
		Play.Run("frames 900");
		// The second start keeps pt at 0 and opens neither a dialog nor the stand picture, so the
		// tutorial does not run again.
		Assert.Equal((0, false, false), (Play.Save.GetPt(), Play.Open("UI Root_Dialog_Basic"), Play.Open("Live2D_Canvas_Stand_Ai")));
	}

	[Fact]
	public void The_menu_opens_and_closes_but_not_during_the_tutorial()
	{
		if (Launch.Fresh(this)) return;
		Play.Home();
		Play.Run("call PressMenu");
		// During the tutorial the button leaves the menu closed and its label at MENU.
		Assert.Equal((false, "MENU"), (Play.Open("UI Root_Menu"), Play.Label("LabelMenu")));
		Launch.Restart(GetType(), nameof(MenuAfterTutorial));
	}

	private void MenuAfterTutorial()
	{
		Play.Played();
		Play.Home();
		Play.Run("call PressMenu");
		Assert.Equal((true, "BACK"), (Play.Open("UI Root_Menu"), Play.Label("LabelMenu")));
		Assert.Equal(new[] { "おつかい", "模様替え", "交代", "アルバム", "おすすめ", "その他" },
			Enumerable.Range(0, 6).Select(i => Play.Label("LabelButton" + i)));
		Play.Run("call PressMenu");
		Assert.Equal((false, "MENU"), (Play.Open("UI Root_Menu"), Play.Label("LabelMenu")));
		// Opening and then using the close button also takes down the Black overlay.
		Play.Run("call PressMenu", "call PressMenuClose");
		Assert.Equal((false, false), (Play.Open("UI Root_Menu"), Play.Open("Black")));
		Play.NoErrors();
	}

	[Fact]
	public void Background_frame_and_music_follow_the_hour()
	{
		if (Launch.Fresh(this)) return;
		// Rows sit on each change: background Night, Sunrise at 4, Day at 7, Sunset at 17 and
		// Night at 18; frame Morning at 4, 6 and 7; music 03 at 3, 4 and 18, 01 at 6 to 9, 02 at
		// 12 and 17.
		var zones = new (int hour, string bg, string frame, string bgm)[]
		{
			(3, "Night", "Night", "03"), (4, "Sunrise", "Morning", "03"), (6, "Sunrise", "Morning", "01"), (7, "Day", "Morning", "01"),
			(9, "Day", "Day", "01"), (12, "Day", "Day", "02"), (17, "Sunset", "Sunset", "02"), (18, "Night", "Night", "03"),
		};
		foreach (var zone in zones)
		{
			// The three names travel as one space-separated string; StartAtThisHour reads them
			// back split from Play.Expected as background, frame and music number.
			Play.RestartAt(zone.hour, zone.bg + " " + zone.frame + " " + zone.bgm, GetType(), nameof(StartAtThisHour));
		}
	}

	private void StartAtThisHour()
	{
		string[] expected = Play.Expected;
		Play.Played();
		Play.Home();
		Assert.Contains("sprite BackGround: SpriteBg" + expected[0] + " a=1", Play.Show());
		Assert.Contains("sprite BgFrame: SpriteFrame" + expected[1] + " a=1", Play.Show());
		Assert.Contains("[audio] cl03_bgm" + expected[2] + " (loop)", Play.Printed);
	}

	[Fact]
	public void The_shop_lists_what_the_tables_sell_visit_items_first_then_furniture_by_slot_and_sortNo_owned_ones_sold()
	{
		if (Launch.Fresh(this)) return;
		string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
		string[][] items = File.ReadAllLines(Path.Combine(dir, "DataVisitItem.csv")).Skip(1).Select(l => l.Split(',')).ToArray();
		string[][] furniture = File.ReadAllLines(Path.Combine(dir, "DataFurniture.csv")).Skip(1).Select(l => l.Split(',')).ToArray();
		string[] slots = { "【テーブル】", "【壁に飾る物】", "【床に敷く物】", "【カウンター】", "【オブジェ】" };
		// Column use: 0 is the id, kept under 1000, and 1 the name, with "-" left out; visit items
		// need column 7 at most 0 and show their price from column 6; furniture is grouped by the
		// slot in column 4 and needs a price above 0 in column 5. ReadAllLines' header is skipped
		// first, and the second Skip(1) also drops each table's first data row. The plant row
		// shows no price.
		var expected = items.Skip(1).Where(r => r[1] != "-" && int.Parse(r[7]) <= 0 && int.Parse(r[0]) < 1000)
			.OrderBy(r => int.Parse(r[0])).Select(r => r[1] + " " + r[6] + "pt 【おもてなし】")
			.Concat(Enumerable.Range(0, 5).SelectMany(slot => furniture.Skip(1)
				.Where(r => int.Parse(r[4]) == slot && int.Parse(r[5]) > 0 && int.Parse(r[0]) < 1000)
				.OrderBy(r => int.Parse(r[0])).Select(r => r[1] + " " + (r[1] == "鉢植え" ? "" : r[5] + "pt") + " " + slots[slot])))
			.ToList();
		Play.Played();
		Play.Home();
		Play.Run("call PressShop");
		var shown = Enumerable.Range(0, Rows.Count("itemShop"))
			.Select(i => Play.Label("itemName" + i) + " " + Play.Label("itemPrice" + i) + " " + Play.Label("itemCategory" + i));
		Assert.Equal(expected, shown);
		// A count of 17 rows means a change to either table shows up here as well as in the order.
		Assert.Equal(17, expected.Count);
	}

	[Fact]
	public void A_save_whose_visits_ran_seven_hours_past_cleaning_starts_without_visitors()
	{
		if (Launch.Fresh(this)) return;
		Play.Played();
		// Five visitors are seeded, with cleaning set further back than the last visit and
		// cool-down.
		Play.Seed("cleanTime", Play.Ago(10), "visitTime", Play.Ago(2), "coolDonwTime", Play.Ago(2), "visiter", 5);
		Play.Home();
		Play.NoErrors();
		Play.Run("frames 90");
		Assert.Equal((0, 0), (Play.Save.GetVisiter(), Play.Save.GetGiftCount()));
		Assert.Equal("VisitorSprite00", Play.Find<SpriteRenderer>("Customer1").sprite.name);
	}
}
