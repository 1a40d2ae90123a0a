/*
 * Checks SystemCtrl's save values directly, without loading a scene. The first test starts on an
 * empty data folder, so it sees the first-start defaults, then sets every value and restarts. The
 * read-back uses a new SystemCtrl in the next load, in the same folder. The other tests cover gift
 * bookkeeping, the visitor wait formula and cat stamina expiry from seeded entries.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveDataTests
{
	/// <summary>
	/// A fixed local time lets all three time values be compared exactly after the round trip.
	/// </summary>
	private static readonly DateTime When = new DateTime(2026, 3, 4, 5, 6, 7, DateTimeKind.Local);

	[Fact]
	public void Every_value_survives_a_restart_and_the_first_start_sets_the_starters()
	{
		// No seed here, so this load is the save's first start.
		if (Launch.Fresh(this)) return;
		SystemCtrl s = Play.Save;
		Assert.Equal(1, s.GetStartupCount());
		Assert.All(new[] { 0, 1, 10, 20, 30, 40 }, id => Assert.Equal(1, s.GetHaveFurniture(id)));
		// Slots 0 to 4 start holding items 1, 40, 10, 30 and 20.
		Assert.Equal(new[] { 1, 40, 10, 30, 20 }, Enumerable.Range(0, 5).Select(s.GetPutItem));
		Assert.Equal(19, s.GetCatStamina());
		s.AddPt(1234);
		s.SetHaveFurniture(21);
		s.AddHaveVisitItem(3, 2);
		s.SetPutVisitItem(3);
		s.SetLureCount();
		s.SetHaveStill(5);
		s.SetViewStill(5);
		s.SetCoolDownSec(7);
		s.SetCoolDownTime(When);
		s.SetVisitTime(When);
		s.SetWatchCMTime(When);
		s.AddGift(7);
		s.SetVisiter(7);
		s.SetStand(1);
		s.SetPutItem(4, 21);
		s.SetCatStamina(29);
		s.SetTvTapCount();
		s.SetPressVisitor(1);
		s.SetTutorial();
		s.SetInitNcmb();
		s.SetInit();
		s.SetGuid("guid-1");
		s.SetGoneReview();
		s.SetGoneResist();
		Launch.Restart(GetType(), nameof(ReadBack));
	}

	private void ReadBack()
	{
		// Constructed directly in the second load, where the startup count is expected to be 2.
		SystemCtrl s = new SystemCtrl();
		Assert.Equal(2, s.GetStartupCount());
		Assert.Equal(1234, s.GetPt());
		Assert.Equal(1, s.GetHaveFurniture(21));
		Assert.Equal(2, s.GetHaveVisitItem(3));
		Assert.Equal(3, s.GetPutVisitItem());
		Assert.Equal(1, s.GetLureCount());
		Assert.Equal((1, 1), (s.GetHaveStill(5), s.GetViewStill(5)));
		Assert.Equal(7.0, s.GetCoolDownSec());
		Assert.Equal(new[] { When, When, When }, new[] { s.GetCoolDownTime(), s.GetVisitTime(), s.GetWatchCMTime() });
		Assert.Equal((1, 7), (s.GetGiftCount(), s.GetGiftVisitorID(0)));
		Assert.Equal(7, s.GetVisiter());
		Assert.Equal(1, s.GetStand());
		Assert.Equal(21, s.GetPutItem(4));
		Assert.Equal(29, s.GetCatStamina());
		Assert.Equal(1, s.GetTvTapCount());
		Assert.Equal(1, s.GetPressVisitor());
		Assert.Equal(1, s.GetTutorial());
		Assert.Equal((1, 1), (s.GetInitNcmb(), s.GetInit()));
		Assert.Equal("guid-1", s.GetGuid());
		Assert.Equal((1, 1), (s.GetGoneReview(), s.GetGoneResist()));
	}

	[Fact]
	public void Gifts_count_per_visitor_until_DelGift_moves_them_to_the_records()
	{
		if (Launch.Fresh(this)) return;
		SystemCtrl s = Play.Save;
		s.AddGift(7);
		s.AddGift(3);
		s.AddGift(7);
		// Record totals already count the pending gifts: 2 for visitor 7 and 3 overall, before any
		// DelGift.
		Assert.Equal((3, 2, 3), (s.GetGiftCount(), s.GetGiftRecordTotal(7), s.GetGiftRecordTotal()));
		s.DelGift();
		Assert.Equal((0, 0), (s.GetGiftCount(), s.GetGiftVisitorID(0)));
		Assert.Equal((2, 1), (s.GetGiftRecord(7), s.GetGiftRecord(3)));
		// Moving the gifts to the records leaves the totals unchanged, and a visitor with no gifts
		// totals 0.
		Assert.Equal((2, 3, 0), (s.GetGiftRecordTotal(7), s.GetGiftRecordTotal(), s.GetGiftRecordTotal(26)));
		for (int i = 0; i < 130; i++)
		{
			s.AddGift(5);
		}
		// After 130 adds the pending count stops at 128.
		Assert.Equal(128, s.GetGiftCount());
	}

	[Fact]
	public void The_visitor_wait_falls_with_slot_power_and_the_lure_factor_down_to_60_seconds()
	{
		if (Launch.Fresh(this)) return;
		SystemCtrl s = Play.Save;
		// The wait starts at 100 with no slot power.
		Assert.Equal(100.0, s.GetWaitTimeVisitor());
		s.SetPutItemPower(0, 3);
		s.SetPutItemPower(4, 2);
		s.SetPutItemPower(5, 9);
		// Only slots 0 and 4 count toward the sum, 3 + 2 = 5, and the wait becomes 100 − 4 × 5 =
		// 80.
		Assert.Equal((5, 80.0), (s.GetPutItemPowerSum(), s.GetWaitTimeVisitor()));
		s.SetVisitorFactor(125);
		// The lure factor lowers the wait, but never below 60, even at factor 200.
		Assert.Equal(60.0, s.GetWaitTimeVisitor());
		s.SetVisitorFactor(200);
		Assert.Equal(60.0, s.GetWaitTimeVisitor());
	}

	[Fact]
	public void Cat_stamina_runs_out_six_hours_after_the_last_meal()
	{
		if (Launch.Fresh(this)) return;
		// A meal 5.9 hours ago keeps stamina at 29.
		Play.Seed("catEatTime", Play.Ago(5.9), "catStamina", 29);
		Assert.Equal(29, Play.Save.GetCatStamina());
		Launch.Restart(GetType(), nameof(SixHoursLater));
	}

	private void SixHoursLater()
	{
		Play.Seed("catEatTime", Play.Ago(6.1));
		// Past six hours stamina reads 0, and that 0 is also written back to PlayerPrefs.
		Assert.Equal(0, Play.Save.GetCatStamina());
		Assert.Equal(0, PlayerPrefs.GetInt("catStamina"));
	}
}
