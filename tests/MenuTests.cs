using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void The_album_plays_the_movie_and_shows_an_owned_still_until_a_tap()
	{
		// In the runner's load this reruns the method in a fresh load and returns true, so the
		// lines below run only in that fresh load.
		if (Launch.Fresh(this)) return;
		Play.Played();
		Play.Server();
		// Puts still 5 on disk in the data folder, next to the save entries seeded below.
		File.Copy(Path.Combine(AppContext.BaseDirectory, "cdn", "still_005.png"), Path.Combine(Play.Data, "still_005.png"));
		// The second pair uses the still's server URL itself as the key, with the value 1.
		Play.Seed("haveStill5", 1, "http://" + Environment.GetEnvironmentVariable("GAME_SERVER") + "/cdn/still_005.png", 1);
		Play.Home();
		Play.Run("call PressMenu", "call PressAlbum");
		// Rows.Count stops at the first missing index, so 41 means itemAlbum_0 through
		// itemAlbum_40 exist; still 5 is owned and not yet viewed, so it carries the new mark.
		Assert.Equal((41, "NEW!"), (Rows.Count("itemAlbum"), Play.Label("itemNew5")));
		Assert.Equal(("still_icon_005", "still_icon_disable"), (Play.Find<UISprite>("itemAlbum_5").spriteName, Play.Find<UISprite>("itemAlbum_6").spriteName));
		Play.Run("click itemAlbum_0");
		// Row 0 plays the movie, and because no movie file was copied into the data folder the
		// printed line ends in "(missing)".
		Assert.Contains("[movie] " + Path.Combine(Play.Data, Singleton<Communicate>.instance.GetMovieFileName()) + " (missing)", Play.Printed);
		Play.Run("click itemAlbum_6");
		// Tapping a still that is not owned leaves the draw id at -1, meaning nothing is drawn.
		Assert.Equal(-1, Play.HomeCtrl.GetDrawStillID());
		Play.Run("click itemAlbum_5", "frames 1");
		// One frame after the tap, still 5 is drawn, recorded as viewed in the save, and the black
		// backdrop is open.
		Assert.Equal((5, 1, true), (Play.HomeCtrl.GetDrawStillID(), Play.Save.GetViewStill(5), Play.Open("BlackBefore")));
		Assert.Equal((16, 9), (GUI.drawn.Single().width, GUI.drawn.Single().height));
		// While the still is shown, a tap on HomeClick only closes the menu and keeps the still
		// (id stays 5).
		Play.Run("call PressMenu", "click HomeClick");
		Assert.Equal((false, 5), (Play.Open("UI Root_Menu"), Play.HomeCtrl.GetDrawStillID()));
		// After 20 frames the next tap clears the still, closes the backdrop and leaves nothing
		// drawn.
		Play.Run("frames 20", "click HomeClick", "frames 1");
		Assert.Equal((-1, false, 0), (Play.HomeCtrl.GetDrawStillID(), Play.Open("BlackBefore"), GUI.drawn.Count));
		Play.Run("call PressAlbum");
		// Still 5 is now marked viewed, so reopening the album no longer shows its new mark.
		Assert.Null(GameObject.Find("itemNew5"));
		Play.NoErrors();
	}

	[Fact]
	public void Gifts_are_listed_then_paid_all_at_once()
	{
		// Three pending gifts are seeded, two from visitor 7, who already has a record of 2, and
		// one from visitor 4; the cool-down time is set 600 seconds ahead.
		if (Launch.Fresh(this)) return;
		Play.Played();
		Play.Seed("giftCount", 3, "gift0", 7, "gift1", 4, "gift2", 7, "giftRecord7", 2, "coolDonwTime", Seconds.Ago(-600));
		Play.Home();
		Play.Run("call PressTelephone");
		// Each row shows the visit number, counting earlier gifts in the list: visitor 7 is on
		// visit 3 in row 0 and on visit 4 in row 2, while visitor 4 is on visit 1.
		Assert.Equal(new[] { "船頭さん 80pt 3回目", "観光客4 30pt 1回目", "船頭さん 80pt 4回目" },
			Enumerable.Range(0, 3).Select(i => Play.Label("itemName" + i) + " " + Play.Label("itemPoint" + i) + " " + Play.Label("itemVisitCount" + i)));
		Play.Run("call PressGiftGet");
		Assert.Equal("190pt\n受け取りました", Play.Label("LabelMsgForDialog"));
		// Paying sums the rows (80 + 30 + 80 = 190), empties the pending list and raises visitor
		// 7's record from 2 to 4.
		Assert.Equal((190, 0, 4), (Play.Save.GetPt(), Play.Save.GetGiftCount(), Play.Save.GetGiftRecord(7)));
		Assert.Equal((false, false), (Play.Open("UI Root_Gift"), Play.Open("Telephone_Mark")));
		Play.Run("call DialogOkClose", "call PressTelephone");
		// With no gifts left the list still opens, but row 0 does not exist (Label returns null)
		// and the get button is hidden.
		Assert.Equal((true, null, false), (Play.Open("UI Root_Gift"), Play.Label("itemName0"), Play.Open("Button_GiftGet")));
		Play.Run("call PressGiftClose");
		Assert.False(Play.Open("UI Root_Gift"));
		Play.NoErrors();
	}

	[Fact]
	public void The_gift_factor_steps_up_with_the_visitor_record()
	{
		// Each record sits just at or just past a step (10, 20, 40, 80, 160, 280, 1000), so each
		// factor change is pinned to its boundary.
		if (Launch.Fresh(this)) return;
		int[] records = { 10, 11, 20, 21, 40, 41, 80, 81, 160, 161, 280, 281, 1000, 1001 };
		float[] factors = { 1f, 1.1f, 1.1f, 1.2f, 1.2f, 1.5f, 1.5f, 1.7f, 1.7f, 1.8f, 1.8f, 2f, 2f, 3f };
		// Third column of each data row, with the header skipped; index i + 1 is read as the value
		// for visitor id i + 1.
		int[] pt = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "DataVisitor.csv"))
			.Skip(1).Select(l => int.Parse(l.Split(',')[2])).ToArray();
		Play.Played();
		Play.Seed("giftCount", records.Length, "coolDonwTime", Seconds.Ago(-600));
		for (int i = 0; i < records.Length; i++)
		{
			// Gift i comes from visitor i + 1, whose record is records[i].
			Play.Seed("gift" + i, i + 1, "giftRecord" + (i + 1), records[i]);
		}
		Play.Home();
		Play.Run("call PressTelephone");
		// Expected points are truncated to int after scaling. For example, 80 pt at record 41
		// gives (int)(80 × 1.5f) = 120, and at record 40 it gives (int)(80 × 1.2f) = 96.
		Assert.Equal(Enumerable.Range(0, records.Length).Select(i => (int)(pt[i + 1] * factors[i]) + "pt"),
			Enumerable.Range(0, records.Length).Select(i => Play.Label("itemPoint" + i)));
		Play.Run("call PressGiftGet");
		// Paying all rows adds exactly the sum of the truncated row values to an empty point
		// total.
		Assert.Equal(Enumerable.Range(0, records.Length).Sum(i => (int)(pt[i + 1] * factors[i])), Play.Save.GetPt());
	}
}
