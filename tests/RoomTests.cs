/*
 * Covers the shop, the makeover, the supply of visit items and the change of character, all from a
 * save past the tutorial with the server running. Rows.Find locates list rows by their name or
 * price label, so tests do not depend on row order. The makeover test restarts to check that
 * placements and the derived visitor wait are read back from the save.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoomTests
{
	/// <summary>
	/// FindObjectsOfTypeAll also returns inactive sprites, so this counts every filled star in the
	/// furniture power display, hidden or not.
	/// </summary>
	private static int Stars()
	{
		return Resources.FindObjectsOfTypeAll<UISprite>().Count(s => s.name.StartsWith("itemStarFP") && s.spriteName == "star");
	}

	[Fact]
	public void The_shop_sells_visit_items_and_furniture_for_pt()
	{
		// The body below runs only in the fresh load that this call starts.
		if (Launch.Fresh(this)) return;
		Play.Played();
		// Starting points: buying the tea takes 100 (5000 to 4900), and the glass table then takes
		// 1500 (down to 3400).
		Play.Seed("pt", 5000);
		Play.Home();
		Play.Run("call PressShop");
		Play.Run("click " + Rows.Find("itemShop", "紅茶"));
		Assert.Equal("紅茶\nを購入しますか？", Play.Label("LabelMsgForDialog"));
		Play.Run("call DialogYesNoSelectYes");
		Assert.Equal((1, 4900, "4900 pt"), (Play.Save.GetHaveVisitItem(1), Play.Save.GetPt(), Play.Label("PtValue_ScrollView")));
		string glass = Rows.Find("itemShop", "ガラスのテーブル");
		Play.Run("click " + glass, "call DialogYesNoSelectYes");
		Assert.Equal((1, 3400), (Play.Save.GetHaveFurniture(2), Play.Save.GetPt()));
		// A bought furniture row turns to the sold sprite, and clicking it again opens no dialog.
		Assert.Equal("shop_button_sold", Play.Find<UISprite>(glass).spriteName);
		Play.Run("click " + glass);
		Assert.False(Play.Open("UI Root_Dialog_YesNo"));
		Play.Run("click " + Rows.Find("itemShop", "大理石のテーブル"));
		// With too few points, only an OK dialog with the shortage message opens, not a yes/no
		// dialog.
		Assert.Equal((false, "おつかいポイントが\n足りないみたいです。"), (Play.Open("UI Root_Dialog_YesNo"), Play.Label("LabelMsgForDialog")));
		Play.Run("call DialogOkClose", "call PressCloseScrollView");
		Assert.False(Play.Open("UI Root_ScrollView"));
		Play.NoErrors();
	}

	[Fact]
	public void Makeover_places_owned_furniture_and_the_power_and_visitor_wait_follow()
	{
		if (Launch.Fresh(this)) return;
		Play.Played();
		Play.Seed("haveFurniture2", 1, "haveFurniture41", 1, "haveFurniture11", 1, "haveFurniture12", 1);
		Play.Home();
		Play.Run("call PressMakeover");
		// Three tables are owned and five stars are lit before anything changes.
		Assert.Equal((3, 5), (Rows.Count("itemFurnitureTable"), Stars()));
		Assert.NotNull(GameObject.Find("itemSetting1"));
		Play.Run("click " + Rows.Find("itemFurnitureTable", "ガラスのテーブル"));
		// The numbers fit wait = 100 − 4 × stars: 6 stars give 76 here, and 7 stars give 72 after
		// the map below.
		Assert.Equal((2, 6, 76.0), (Play.Save.GetPutItem(0), Stars(), Play.Save.GetWaitTimeVisitor()));
		Assert.Equal("PutItemSprite02", Play.Find<SpriteRenderer>("Furniture_Table").sprite.name);
		// The in-use marker moves from row 1 to row 2 with the new table.
		Assert.Equal((null, true), (GameObject.Find("itemSetting1"), GameObject.Find("itemSetting2") != null));
		Play.Run("call PressMakeoverWall");
		Play.Run("click " + Rows.Find("itemFurnitureWall", "街の地図"));
		Assert.Equal((41, 7, 72.0), (Play.Save.GetPutItem(1), Stars(), Play.Save.GetWaitTimeVisitor()));
		Assert.Equal("PutItemSprite41", Play.Find<SpriteRenderer>("Furniture_Wall").sprite.name);
		Play.Run("call PressMakeoverFloor");
		// Floor rows carry their names in the price labels.
		Assert.Equal(new[] { "板張りの床", "模様のタイル", "青いじゅうたん" }, Enumerable.Range(0, 3).Select(i => Play.Label("itemPrice" + i)));
		Play.Run("call PressMakeoverObje");
		Assert.Equal(2, Rows.Count("itemFurnitureObje"));
		Play.Run("call PressCloseScrollView");
		Launch.Restart(GetType(), nameof(MakeoverKept));
	}

	private void MakeoverKept()
	{
		Play.Home();
		Assert.Equal((2, 41), (Play.Save.GetPutItem(0), Play.Save.GetPutItem(1)));
		// After a restart the placements are read back and the wait is 72 again.
		Assert.Equal(72.0, Play.Save.GetWaitTimeVisitor());
	}

	[Fact]
	public void Supply_places_a_visit_item_from_stock_and_renews_it()
	{
		if (Launch.Fresh(this)) return;
		Play.Played();
		Play.Seed("haveVisitItem1", 2);
		Play.Home();
		Play.Run("call PressSupply");
		// Row numbers come from the row name's suffix, so the price label of the tea row shows its
		// stock of 2.
		Assert.Equal("あと 2個", Play.Label("itemPrice" + Rows.Find("itemSupply", "紅茶").Split('_')[1]));
		// An item with no stock opens only the out-of-stock message.
		Play.Run("click " + Rows.Find("itemSupply", "焼き菓子"));
		Assert.StartsWith("品物がありません。", Play.Label("LabelMsgForDialog"));
		Play.Run("call DialogOkClose");
		Play.Run("click " + Rows.Find("itemSupply", "紅茶"));
		Assert.Equal("紅茶\nに変更しますか？", Play.Label("LabelMsgForDialog"));
		Play.Run("call DialogYesNoSelectYes");
		// Placing the tea uses one from stock (2 to 1) and resets the lure count to 0.
		Assert.Equal((1, 1, 0), (Play.Save.GetPutVisitItem(), Play.Save.GetHaveVisitItem(1), Play.Save.GetLureCount()));
		Assert.Equal("PutVisitItemSprite01", Play.Find<SpriteRenderer>("Lure").sprite.name);
		// Renewing the placed tea uses another one, bringing stock to 0.
		Play.Run("call PressSupplyNow");
		Assert.Equal("紅茶\nを新しくしますか？", Play.Label("LabelMsgForDialog"));
		Play.Run("call DialogYesNoSelectYes");
		Assert.Equal((1, 0), (Play.Save.GetPutVisitItem(), Play.Save.GetHaveVisitItem(1)));
		Play.Run("call PressCloseScrollView", "call PressCategorySupply");
		// Reopening the supply category shows the lowered stock.
		Assert.Equal("あと 0個", Play.Label("itemPrice" + Rows.Find("itemSupply", "紅茶").Split('_')[1]));
		Play.NoErrors();
	}

	[Fact]
	public void Change_character_switches_the_model_and_ignores_taps_while_it_loads()
	{
		if (Launch.Fresh(this)) return;
		Play.Played();
		Play.Home();
		Play.Run("frames 2", "call PressChange");
		Assert.Equal(2, Rows.Count("itemStand"));
		// A second tap while the first model is loading is ignored, so stand 1 stays chosen.
		Play.Run("click itemStand_1", "click itemStand_0");
		Assert.Equal((1, "live2d/ai_R/ai_R.model.json"), (Play.Save.GetStand(), Play.Find<LAppModelProxy>("Live2D_Canvas_Stand").path));
		Play.Run("frames 15");
		Assert.Contains("[live2d] load live2d/ai_R/ai_R.model.json", Play.Printed);
		// After 15 frames the model has loaded, and taps take effect again.
		Play.Run("click itemStand_0");
		Assert.Equal((0, "live2d/akari/akari.model.json"), (Play.Save.GetStand(), Play.Find<LAppModelProxy>("Live2D_Canvas_Stand").path));
		Play.Run("frames 15", "click itemStand_1");
		Assert.Equal(1, Play.Save.GetStand());
		Play.NoErrors();
	}
}
