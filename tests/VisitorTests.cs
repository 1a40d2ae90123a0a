/*
 * Checks visitors on the home screen from seeded PlayerPrefs times. Past visit and cool-down times
 * fill the gift list on the first Home. The lure counts its uses, and a shown visitor answers a
 * tap with pt or a still. Two tests restart once and read the save left by their first stage.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class VisitorTests
{
	[Fact]
	public void Visitors_come_on_schedule_leave_gifts_and_use_up_the_lure()
	{
		if (Launch.Fresh(this)) return;
		Play.Played();
		Play.Seed("visitTime", Play.Ago(3), "coolDonwTime", Play.Ago(3), "haveVisitItem1", 1,
			"putVisitItem", 1, "putVisitItemTime", Play.Ago(3));
		Play.Home();
		SystemCtrl s = Play.Save;
		Assert.True(s.GetGiftCount() >= 2, "gifts: " + s.GetGiftCount());
		// The first gift comes from visitor 7, and the last gift's visitor is the one shown.
		Assert.Equal(7, s.GetGiftVisitorID(0));
		Assert.Equal(s.GetGiftVisitorID(s.GetGiftCount() - 1), s.GetVisiter());
		// The lure counts one use per gift up to five: 3 gifts give 3, and 8 give 5.
		Assert.Equal(Math.Min(s.GetGiftCount(), 5), s.GetLureCount());
		Assert.True(Play.Open("Telephone_Mark"));
		Assert.All(Enumerable.Range(0, s.GetGiftCount()), i => Assert.InRange(s.GetGiftVisitorID(i), 1, 25));
		// The lure's sprite is cleared by the first visit after its five uses.
		Assert.Equal(s.GetGiftCount() > 5 ? "PutVisitItemSprite00" : "PutVisitItemSprite01", Play.Find<SpriteRenderer>("Lure").sprite.name);
		Play.NoErrors();
	}

	[Fact]
	public void The_schedule_waits_for_the_cool_down_and_its_extra_seconds()
	{
		if (Launch.Fresh(this)) return;
		Play.Played();
		Play.Seed("visitTime", Play.Ago(1), "coolDonwTime", Seconds.Ago(-20), "coolDownSec", 0);
		Play.Home();
		Play.Run("frames 60");
		Assert.Equal(0, Play.Save.GetGiftCount());
		Launch.Restart(GetType(), nameof(CoolDownPassed));
	}

	private void CoolDownPassed()
	{
		// With coolDonwTime at Seconds.Ago(30) and coolDownSec 20, this start brings exactly one
		// gift, from visitor 7.
		Play.Seed("coolDonwTime", Seconds.Ago(30), "coolDownSec", 20);
		Play.Home();
		Assert.Equal(1, Play.Save.GetGiftCount());
		Assert.Equal(7, Play.Save.GetVisiter());
	}

	[Fact]
	public void A_shown_visitor_answers_a_tap_with_pt_or_with_its_next_still()
	{
		if (Launch.Fresh(this)) return;
		Play.Played();
		Play.Seed("visitTime", Seconds.Ago(100), "coolDonwTime", Seconds.Ago(10));
		Play.Home();
		Assert.Equal(7, Play.Save.GetVisiter());
		Play.Run("call PressCustomer1", "frames 1");
		// A press in the first frame plays no tap motion; after five more frames it does, and the
		// menu stays closed meanwhile.
		Assert.DoesNotContain("[live2d] motion Live2D_Canvas_Stand tap_body", Play.Printed);
		Play.Run("frames 5", "call PressCustomer1");
		Assert.Contains("[live2d] motion Live2D_Canvas_Stand tap_body", Play.Printed);
		Play.Run("call PressMenu");
		Assert.False(Play.Open("UI Root_Menu"));
		Play.Run("frames 600");
		Assert.Equal("船頭さんから\n80ptをもらいました。", Play.Label("LabelMsgForDialog"));
		// With no giftRecord7 the tap pays 80 pt, counts one press and gives no still 1.
		Assert.Equal((80, 1, 0), (Play.Save.GetPt(), Play.Save.GetPressVisitor(), Play.Save.GetHaveStill(1)));
		Play.NoErrors();
		Launch.Restart(GetType(), nameof(StillGiven));
	}

	private void StillGiven()
	{
		// With giftRecord7 at 1 and pressVisitor reset, the tap gives still 1 instead, and the 80
		// pt from the first stage stay unchanged.
		Play.Seed("giftRecord7", 1, "pressVisitor", 0);
		Play.Home();
		Play.Run("frames 10", "call PressCustomer1", "frames 600");
		Assert.Equal("アルバムに写真が追加されました。", Play.Label("LabelMsgForDialog"));
		Assert.Equal((1, 80), (Play.Save.GetHaveStill(1), Play.Save.GetPt()));
		Play.NoErrors();
	}

	[Fact]
	public void The_next_still_is_the_first_not_owned_and_opens_at_its_condition_less_one_gifts()
	{
		if (Launch.Fresh(this)) return;
		Play.Played();
		Play.Seed("visiter", 1, "visitTime", Seconds.Ago(10), "coolDonwTime", Seconds.Ago(-90), "giftRecord1", 5, "haveStill6", 1);
		Play.Home();
		Play.Run("frames 5", "call PressCustomer1", "frames 600");
		// With still 6 owned and giftRecord1 at 5, the tap gives still 7, not 8, and pays no pt.
		Assert.Equal((1, 0, 0), (Play.Save.GetHaveStill(7), Play.Save.GetHaveStill(8), Play.Save.GetPt()));
	}
}
