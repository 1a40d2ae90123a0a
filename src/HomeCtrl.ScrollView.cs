/*
 * Rebuilds the home screen's scrollable item lists for a numeric mode: 0 album stills, 1 visit
 * items, 2 shop, 3 two stand icons, 4 furniture for the slot in selectPoint, and 5 a gift history
 * list. Each call first destroys every loaded object whose name contains "item" and then
 * re-instantiates prefabs for the chosen mode. Each entry is a button sprite with child image,
 * label and star widgets, sized as percentages of a base sprite. The method reads the shared
 * fields itemCount, selectPoint, tutorial and skipScrollViewPos and the SystemCtrl singleton
 * state, and writes itemCount and disableStand. It ends by resetting or keeping the scroll
 * position.
 */
using UnityEngine;
using Live2D;
using System.Collections.Generic;

public partial class HomeCtrl : MonoBehaviour {
	private void setScrollView(int type){

		// All four arrows start hidden on every rebuild, and nothing in this method turns them
		// back on.
		objArrowL.SetActive (false);
		objArrowR.SetActive (false);
		objArrowU.SetActive (false);
		objArrowD.SetActive (false);

		// Furniture mode needs a slot index to know which sorted array to list, so a negative
		// selectPoint falls back to the visit-item list (type 1).
		if (type == 4 && selectPoint < 0) {
			type = 1;
		}
			
		//2:shop
		//1:supply
		//0:album

		if (type == 2){
			// The points-balance scroll view is visible only in shop mode and is hidden for every
			// other type.
			objPtScrollView.SetActive (true);
		} else {
			objPtScrollView.SetActive (false);
		}

		// itemCount is both the running index into the sorted arrays and the suffix of every
		// generated name. After the build it holds the number of entries created.
		itemCount = 0;
		int maxItemCount = 0;


		// FindObjectsOfTypeAll also returns inactive objects, so hidden leftovers are removed too.
		// Every widget built below has "item" in its name, and any other object whose name
		// contains "item" is destroyed as well. Destroy is deferred to the end of the frame, so
		// old widgets still exist while the new ones are created.
		foreach (GameObject gObj in Resources.FindObjectsOfTypeAll<GameObject>()){
			if (gObj.name.Contains ("item")) {
				Destroy (gObj);
			}
		}

		// Default base sprite whose width and height scale all list widgets. Gift mode swaps it
		// for the gift base sprite.
		UISprite uiSpriteMain = objBase.GetComponent<UISprite> ();
		{
			
			// The furniture-power bar has 15 star slots, filled up to the current power sum. For
			// example, a sum of 4 fills slots 0–3 and leaves slots 4–14 empty.
			if (type == 4 || type == 1) {
				objFurniturePowerSum.SetActive (true);
				UISprite uiSpriteHorizontalStarFP = objFurniturePowerSum.GetComponent<UISprite>();
				for (int i = 0; i < 15; i++) {
					GameObject instItemStarFP = null;
					if (Singleton<SystemCtrl>.instance.GetPutItemPowerSum () >= i + 1) {
						instItemStarFP = Instantiate (PrefabItemStar);
					} else {
						instItemStarFP = Instantiate (PrefabItemStarEmpty);
					}
					UISprite uiSpriteStarFP = instItemStarFP.GetComponent<UISprite> ();
					uiSpriteStarFP.depth = 10000 + 4;
					instItemStarFP.transform.parent = objFurniturePowerSum.transform;
					// Each star is 5% of the bar width and 55% of its height, so the stars scale
					// with the bar.
					uiSpriteStarFP.width = uiSpriteHorizontalStarFP.width * 5 / 100;
					uiSpriteStarFP.height = uiSpriteHorizontalStarFP.height * 55 / 100;
					// The x step is width/19 from a start of −width*39/128, using integer maths.
					// For example, width 760 puts slot 0 at −231 and slot 14 at 329.
					instItemStarFP.transform.localPosition = new Vector3 (uiSpriteHorizontalStarFP.width / 19 * i - uiSpriteHorizontalStarFP.width * 39 / 128, 0);
					instItemStarFP.transform.localScale = new Vector3 (1f, 1f);
					// itemCount is still 0 here, so these are named "itemStarFP0_0" …
					// "itemStarFP0_14" and are caught by the next rebuild's "item" sweep.
					instItemStarFP.name = "itemStarFP" + itemCount + "_" + i;
				}
			} else {
				objFurniturePowerSum.SetActive (false);
			}

			//初始化
			objSupply.SetActive (false);

			// Category and makeover header widgets are all hidden first, and only modes 1 and 4
			// turn them back on in the switch below.
			objCategoryBase.SetActive(false);
			objCategoryPop.SetActive(false);
			objCategorySupply.SetActive(false);

			objMakeoverTable.SetActive(false);
			objMakeoverWall.SetActive(false);
			objMakeoverFloor.SetActive(false);
			objMakeoverCounter.SetActive(false);
			objMakeoverObje.SetActive(false);

			//上画面のタイトル表示
			UISprite uiSpriteTitleScrollView = objTitleScrollView.GetComponent<UISprite> ();

			// This first switch fills the shared header for supply and furniture modes: the placed
			// visit item, the five placed furniture slots and the title.
			switch(type){
			case 1:
			case 4:
				objCategoryBase.SetActive(true);
				objCategoryPop.SetActive(true);
				objCategorySupply.SetActive(true);

				objMakeoverTable.SetActive(true);
				objMakeoverWall.SetActive(true);
				objMakeoverFloor.SetActive(true);
				objMakeoverCounter.SetActive(true);
				objMakeoverObje.SetActive(true);

				uiSpriteTitleScrollView.spriteName = "makeover_title";



				// Visit-item sprite ids are zero-padded to two digits, so id 3 becomes
				// "visititem03" and 12 becomes "visititem12".
				if(Singleton<SystemCtrl>.instance.GetPutVisitItem() < 10){
					uiSpriteCategorySupplyImage.spriteName = "visititem0"+Singleton<SystemCtrl>.instance.GetPutVisitItem();
				}else{
					uiSpriteCategorySupplyImage.spriteName = "visititem"+Singleton<SystemCtrl>.instance.GetPutVisitItem();
				}

				// Remaining uses are durationCount minus the lure count. At 0 or below, the image
				// is cleared and the marker hidden. At 1–2 the marker shows, but only when the
				// placed item id is 1 or more. For example, duration 5 with lure count 3 leaves 2,
				// so the marker shows.
				if(visitItem[Singleton<SystemCtrl>.instance.GetPutVisitItem()].durationCount-Singleton<SystemCtrl>.instance.GetLureCount() <= 0){
					uiSpriteCategorySupplyImage.spriteName = string.Empty;
					objCategorySupplyEmpty.SetActive(false);
				}else if(visitItem[Singleton<SystemCtrl>.instance.GetPutVisitItem()].durationCount-Singleton<SystemCtrl>.instance.GetLureCount() <= 2 && Singleton<SystemCtrl>.instance.GetPutVisitItem() >= 1){
					objCategorySupplyEmpty.SetActive(true);
				}else{
					objCategorySupplyEmpty.SetActive(false);
				}

				// GetPutItem slots 0–4 match the header widgets Table, Wall, Floor, Counter and
				// Obje, the same order selectPoint uses for the lists below. Each id is padded to
				// two digits like "Furniture_07".
				if(Singleton<SystemCtrl>.instance.GetPutItem(0) < 10){
					uiSpriteMakeoverImageTable.spriteName = "Furniture_0"+Singleton<SystemCtrl>.instance.GetPutItem(0);
				}else{
					uiSpriteMakeoverImageTable.spriteName = "Furniture_"+Singleton<SystemCtrl>.instance.GetPutItem(0);
				}

				if(Singleton<SystemCtrl>.instance.GetPutItem(1) < 10){
					uiSpriteMakeoverImageWall.spriteName = "Furniture_0"+Singleton<SystemCtrl>.instance.GetPutItem(1);
				}else{
					uiSpriteMakeoverImageWall.spriteName = "Furniture_"+Singleton<SystemCtrl>.instance.GetPutItem(1);
				}

				if(Singleton<SystemCtrl>.instance.GetPutItem(2) < 10){
					uiSpriteMakeoverImageFloor.spriteName = "Furniture_0"+Singleton<SystemCtrl>.instance.GetPutItem(2);
				}else{
					uiSpriteMakeoverImageFloor.spriteName = "Furniture_"+Singleton<SystemCtrl>.instance.GetPutItem(2);
				}

				if(Singleton<SystemCtrl>.instance.GetPutItem(3) < 10){
					uiSpriteMakeoverImageCounter.spriteName = "Furniture_0"+Singleton<SystemCtrl>.instance.GetPutItem(3);
				}else{
					uiSpriteMakeoverImageCounter.spriteName = "Furniture_"+Singleton<SystemCtrl>.instance.GetPutItem(3);
				}

				if(Singleton<SystemCtrl>.instance.GetPutItem(4) < 10){
					uiSpriteMakeoverImageObje.spriteName = "Furniture_0"+Singleton<SystemCtrl>.instance.GetPutItem(4);
				}else{
					uiSpriteMakeoverImageObje.spriteName = "Furniture_"+Singleton<SystemCtrl>.instance.GetPutItem(4);
				}

				// disableStand is set for both supply and furniture modes.
				disableStand = true;

				break;
			}

			// This second switch picks the title and the number of entries for each mode. Type 5
			// is not listed, so maxItemCount stays 0 for it. A furniture slot outside 0–4 also
			// leaves it at 0, and no buttons are built.
			switch(type){
			case 2:
				uiSpriteTitleScrollView.spriteName = "shop_title";
				// The shop length comes from indexShop, not from the sortedShopItem array length.
				maxItemCount = indexShop;
				uiLabelPtValueScrollView.text = Singleton<SystemCtrl>.instance.GetPt()+" pt";
				break;
			case 0:
				uiSpriteTitleScrollView.spriteName = "album_title";
				// The album always lays out 41 entries, indices 0–40, whether or not each still is
				// owned.
				maxItemCount = 41;
				break;
			case 1:
				disableStand = true;
				maxItemCount = sortedVisitItem.Length;
				break;
			case 4:
				switch(selectPoint){
				case 0:
					maxItemCount = sortedFurnitureTable.Length;
					break;
				case 1:
					maxItemCount = sortedFurnitureWall.Length;
					break;
				case 2:
					maxItemCount = sortedFurnitureFloor.Length;
					break;
				case 3:
					maxItemCount = sortedFurnitureCounter.Length;
					break;
				case 4:
					maxItemCount = sortedFurnitureObje.Length;
					break;
				}
				break;
			case 3:
				uiSpriteTitleScrollView.spriteName = "change_title";
				// Stand mode shows two entries, whose sprites become "cc_01" and "cc_02" below.
				maxItemCount = 2;
				break;
			}

			if (type == 5) {
				uiLabelPtValueGift.text = Singleton<SystemCtrl>.instance.GetPt()+" pt";
				uiSpriteMain = objBaseGift.GetComponent<UISprite> ();
				// Stored per-visitor gift counts are copied into a local array of 26 entries, so
				// visitor ids from GetGiftVisitorID must fall in 0–25. The running count below
				// changes only this copy.
				int[] giftRecord = new int[26];
				for (int i = 0; i < 26; i++) {
					giftRecord [i] = Singleton<SystemCtrl> .instance.GetGiftRecord(i);
				}
				// Builds one row per stored gift, with an icon, a detail panel and three labels,
				// stacked vertically in list order.
				for (int i = 0; i < Singleton<SystemCtrl>.instance.GetGiftCount (); i++) {
					//※1 ボタン部分

					GameObject instItemGiftIcon = Instantiate (PrefabItemGiftIcon);
					// UIDragScrollView links the widget to the gift scroll view, so dragging on it
					// scrolls the list. Each widget below repeats this link.
					UIDragScrollView uiDragScrollView = instItemGiftIcon.GetComponent<UIDragScrollView> ();
					uiDragScrollView.scrollView = objScrollViewGift.GetComponent<UIScrollView> ();
					UISprite uiSpriteGiftFace = instItemGiftIcon.GetComponent<UISprite> ();
					// Visitor face sprites are padded to two digits, so id 5 becomes "05_face".
					if (Singleton<SystemCtrl> .instance.GetGiftVisitorID (i) < 10) {
						uiSpriteGiftFace.spriteName = "0" + Singleton<SystemCtrl> .instance.GetGiftVisitorID (i) + "_face";
					} else {
						uiSpriteGiftFace.spriteName = Singleton<SystemCtrl> .instance.GetGiftVisitorID (i) + "_face";
					}
					uiSpriteGiftFace.depth = 10000 + 1;
					instItemGiftIcon.transform.parent = objScrollViewGift.transform;
					uiSpriteGiftFace.width = uiSpriteMain.width * 13 / 100;
					uiSpriteGiftFace.height = uiSpriteMain.height * 16 / 100;
					// Row spacing is half of 35% of the base height, starting at half of 53%. For
					// example, height 600 gives y = 159, 54 and −51 for rows 0, 1 and 2.
					instItemGiftIcon.transform.localPosition = new Vector3 (-uiSpriteMain.width * 32 / 100, -i * (uiSpriteMain.height * 35 / 100 / 2) + uiSpriteMain.height * 53 / 100 / 2);
					instItemGiftIcon.transform.localScale = new Vector3 (1f, 1f);
					BoxCollider boxCollider = instItemGiftIcon.GetComponent<BoxCollider> ();
					// The collider matches the sprite size so the whole icon can be tapped.
					boxCollider.size = new Vector3 (uiSpriteGiftFace.width, uiSpriteGiftFace.height);
					instItemGiftIcon.name = "item" + itemCount;

					//※2 詳細部分

					GameObject instItemGiftDetail = Instantiate (PrefabItemGiftDetail);
					uiDragScrollView = instItemGiftDetail.GetComponent<UIDragScrollView> ();
					uiDragScrollView.scrollView = objScrollViewGift.GetComponent<UIScrollView> ();
					uiSpriteGiftFace =	instItemGiftDetail.GetComponent<UISprite> ();
					uiSpriteGiftFace.depth = 10000 + 1;
					// The detail panel is a child of the icon, and the three labels are children
					// of the detail, so each row moves as one block. The labels' sizes and
					// positions are relative to the detail sprite.
					instItemGiftDetail.transform.parent = instItemGiftIcon.transform;
					uiSpriteGiftFace.width = uiSpriteMain.width * 62 / 100;
					uiSpriteGiftFace.height = uiSpriteMain.height * 16 / 100;
					instItemGiftDetail.transform.localPosition = new Vector3 (+uiSpriteMain.width * 39 / 100, 0);
					instItemGiftDetail.transform.localScale = new Vector3 (1f, 1f);
					boxCollider = instItemGiftDetail.GetComponent<BoxCollider> ();
					boxCollider.size = new Vector3 (uiSpriteGiftFace.width, uiSpriteGiftFace.height);
					// This is the same UISprite just sized at 62% × 16% of the base, kept under a
					// second name for laying out the labels.
					UISprite uiSpriteGiftBack = instItemGiftDetail.GetComponent<UISprite> ();
					instItemGiftDetail.name = "itemDetail" + itemCount;

					//※3 名前

					GameObject instItemGiftName = Instantiate (PrefabItemLabel);
					uiDragScrollView = instItemGiftName.GetComponent<UIDragScrollView> ();
					uiDragScrollView.scrollView = objScrollViewGift.GetComponent<UIScrollView> ();
					UILabel uiLabelGiftStatus = instItemGiftName.GetComponent<UILabel> ();
					uiLabelGiftStatus.text = visitor [Singleton<SystemCtrl> .instance.GetGiftVisitorID (i)].name;
					// A visitor whose name is "-" is shown as 観光客 followed by the numeric id.
					if (uiLabelGiftStatus.text == "-") {
						uiLabelGiftStatus.text = "観光客" +Singleton<SystemCtrl> .instance.GetGiftVisitorID (i);
					}
					uiLabelGiftStatus.depth = 10000 + 2;
					uiLabelGiftStatus.spacingX = -2;
					uiLabelGiftStatus.fontSize = 38;
					instItemGiftName.transform.parent = instItemGiftDetail.transform;
					uiLabelGiftStatus.pivot = UIWidget.Pivot.Top;
					uiLabelGiftStatus.width = uiSpriteGiftBack.width * 58 / 100;
					uiLabelGiftStatus.height = uiSpriteGiftBack.height * 36 / 100;
					instItemGiftName.transform.localPosition = new Vector3 (-uiSpriteGiftBack.width * 21 / 100, uiSpriteGiftBack.height * 32 / 100);
					instItemGiftName.transform.localScale = new Vector3 (1f, 1f);
					instItemGiftName.name = "itemName" + itemCount;
						
					//※4 ポイント

					GameObject instItemGiftPoint = Instantiate (PrefabItemLabel);
					uiDragScrollView = instItemGiftPoint.GetComponent<UIDragScrollView> ();
					uiDragScrollView.scrollView = objScrollViewGift.GetComponent<UIScrollView> ();
					uiLabelGiftStatus = instItemGiftPoint.GetComponent<UILabel> ();
					// Points are the visitor's pt times the factor getGiftCountFactor returns for
					// that visitor. The cast on the next line truncates toward zero, so 12.9 shows
					// as "12pt".
					float giftPoint = visitor [Singleton<SystemCtrl> .instance.GetGiftVisitorID (i)].pt*getGiftCountFactor(Singleton<SystemCtrl> .instance.GetGiftVisitorID (i));
					uiLabelGiftStatus.text = (int)giftPoint+"pt";
					uiLabelGiftStatus.depth = 10000 + 2;
					uiLabelGiftStatus.spacingX = -2;
					uiLabelGiftStatus.fontSize = 38;
					instItemGiftPoint.transform.parent = instItemGiftDetail.transform;
					uiLabelGiftStatus.pivot = UIWidget.Pivot.Top;
					uiLabelGiftStatus.width = uiSpriteGiftBack.width * 70 / 100;
					uiLabelGiftStatus.height = uiSpriteGiftBack.height * 48 / 100;
					instItemGiftPoint.transform.localPosition = new Vector3 (-uiSpriteGiftBack.width * 21 / 100, -uiSpriteGiftBack.height * 9 / 100);
					instItemGiftPoint.transform.localScale = new Vector3 (1f, 1f);
					instItemGiftPoint.name = "itemPoint" + itemCount;

					//※5 観覧回数

					GameObject instItemGiftVisiCount = Instantiate (PrefabItemLabel);
					uiDragScrollView = instItemGiftVisiCount.GetComponent<UIDragScrollView> ();
					uiDragScrollView.scrollView = objScrollViewGift.GetComponent<UIScrollView> ();
					uiLabelGiftStatus = instItemGiftVisiCount.GetComponent<UILabel> ();
					// The count increments before display, so rows read as running counts. A
					// visitor with 2 stored gifts shows "3回目" on their first row in this list and
					// "4回目" on their second.
					giftRecord [Singleton<SystemCtrl> .instance.GetGiftVisitorID (i)]++;
					uiLabelGiftStatus.text = giftRecord [Singleton<SystemCtrl> .instance.GetGiftVisitorID (i)]+"回目";
					uiLabelGiftStatus.depth = 10000 + 2;
					uiLabelGiftStatus.spacingX = -2;
					uiLabelGiftStatus.fontSize = 36;
					instItemGiftVisiCount.transform.parent = instItemGiftDetail.transform;
					// A TopRight pivot anchors the visit-count text by its right edge, at 45% of
					// the detail width.
					uiLabelGiftStatus.pivot = UIWidget.Pivot.TopRight;
					uiLabelGiftStatus.width = uiSpriteGiftBack.width * 30 / 100;
					uiLabelGiftStatus.height = uiSpriteGiftBack.height * 36 / 100;
					instItemGiftVisiCount.transform.localPosition = new Vector3 (uiSpriteGiftBack.width * 45 / 100, uiSpriteGiftBack.height * 32 / 100);
					instItemGiftVisiCount.transform.localScale = new Vector3 (1f, 1f);
					instItemGiftVisiCount.name = "itemVisitCount" + itemCount;


					itemCount++;
				}
			} else {

				//本体表示
				uiSpriteMain = objBase.GetComponent<UISprite> ();

				// Entries fill a two-row grid column by column, with j as the column and i as the
				// row. The bound itemCount/2+1 is re-read each pass. For example, with
				// maxItemCount 5, columns 0 and 1 make items 0–3 and column 2 makes item 4. Then
				// j=3 is not below 5/2+1=3, so the loop ends.
				for (int j = 0; j <itemCount/2+1; j++) {
					if(maxItemCount <= itemCount){
						break;
					}
					for (int i = 0; i < 2; i++) {
						if(maxItemCount <= itemCount){
							break;
						}
						// Set when the entry is the furniture currently placed in the selected
						// slot, which adds the "makeover_now" badge below.
						bool useSetting = false;

						//visititemEmpty処理
						if (type == 1 && visitItem[sortedVisitItem[itemCount]].name == "-") {
							break;
						}

						//Makeoverアイコンの装着チェック
						if (type == 4) {
							// For each slot, an id of 0 or below after index 0, or a furniture
							// named "-", ends the list. Index 0 is never marked as placed, even if
							// its id matches GetPutItem.
							if (selectPoint == 0) {
								if(itemCount > 0 && sortedFurnitureTable[itemCount] <= 0){
									break;
								}
								if (furniture [sortedFurnitureTable [itemCount]].name == "-") {
									break;
								}
								if (sortedFurnitureTable [itemCount] == Singleton<SystemCtrl> .instance.GetPutItem (0) && itemCount > 0) {
									useSetting = true;
								}
							} else if (selectPoint == 1) {
								if(itemCount > 0 && sortedFurnitureWall[itemCount] <= 0){
									break;
								}
								if (furniture [sortedFurnitureWall [itemCount]].name == "-") {
									break;
								}
								if (sortedFurnitureWall [itemCount] == Singleton<SystemCtrl> .instance.GetPutItem (1) && itemCount > 0) {
									useSetting = true;
								}
							} else if (selectPoint == 2) {
								if(itemCount > 0 && sortedFurnitureFloor[itemCount] <= 0){
									break;
								}
								if (furniture [sortedFurnitureFloor [itemCount]].name == "-") {
									break;
								}
								if (sortedFurnitureFloor [itemCount] == Singleton<SystemCtrl> .instance.GetPutItem (2) && itemCount > 0) {
									useSetting = true;
								}
							} else if (selectPoint == 3) {
								if(itemCount > 0 && sortedFurnitureCounter[itemCount] <= 0){
									break;
								}
								if (furniture [sortedFurnitureCounter [itemCount]].name == "-") {
									break;
								}
								if (sortedFurnitureCounter [itemCount] == Singleton<SystemCtrl> .instance.GetPutItem (3) && itemCount > 0) {
									useSetting = true;
								}
							} else if (selectPoint == 4) {
								if(itemCount > 0 && sortedFurnitureObje[itemCount] <= 0){
									break;
								}
								if (furniture [sortedFurnitureObje [itemCount]].name == "-") {
									break;
								}
								if (sortedFurnitureObje [itemCount] == Singleton<SystemCtrl> .instance.GetPutItem (4) && itemCount > 0) {
									useSetting = true;
								}
							}
						}

						// Both sprite variables point at the button's own UISprite here.
						// uiSpriteItem is later reassigned to child widgets, while
						// uiSpriteItemImage stays the button base used for all child sizing.
						GameObject instItem = Instantiate (PrefabItem);
						UIDragScrollView uiDragScrollView = instItem.GetComponent<UIDragScrollView> ();
						uiDragScrollView.scrollView = objScrollView.GetComponent<UIScrollView> ();
						UISprite uiSpriteItem = instItem.GetComponent<UISprite> ();
						UISprite uiSpriteItemImage = instItem.GetComponent<UISprite> ();
						switch (type) {
						case 0:
							uiSpriteItemImage.atlas = uiAtlasHomeAlbumIcons;
							// Album index 0 always shows "still_icon_000". Other stills show the
							// disabled icon until owned, and owned stills are padded to three
							// digits, so 7 becomes "still_icon_007" and 42 becomes
							// "still_icon_042".
							if (itemCount <= 0) {
								uiSpriteItemImage.spriteName = "still_icon_000";
							} else if (Singleton<SystemCtrl> .instance.GetHaveStill (itemCount) <= 0) {
								uiSpriteItemImage.spriteName = "still_icon_disable";
							} else {
								if (itemCount < 10) {
									uiSpriteItemImage.spriteName = "still_icon_00" + itemCount;
								} else if (itemCount < 100) {
									uiSpriteItemImage.spriteName = "still_icon_0" + itemCount;
								} else {
									uiSpriteItemImage.spriteName = "still_icon_" + itemCount;
								}
							}
							break;
						case 4:
							uiSpriteItemImage.spriteName = "makeover_button_base";
							break;
						case 3:
							uiSpriteItemImage.atlas = PrefabHomeStandIcons.GetComponent<UIAtlas> ();
							uiSpriteItemImage.spriteName = "cc_";
							// Stand sprites use itemCount+1 padded to two digits, so index 0
							// becomes "cc_01".
							if (itemCount + 1 < 10) {
								uiSpriteItemImage.spriteName += "0";
							}
							uiSpriteItemImage.spriteName = uiSpriteItemImage.spriteName + (itemCount + 1);
							break;
						case 2:
							// Shop ids of 10000 or more are furniture whose id is the value mod
							// 10000. For example, 10012 is furniture 12. Furniture the player
							// already owns gets the sold base sprite.
							if (sortedShopItem [itemCount] >= 10000 && Singleton<SystemCtrl> .instance.GetHaveFurniture (sortedShopItem [itemCount] % 10000) >= 1) {
								uiSpriteItemImage.spriteName = "shop_button_sold";
							} else {
								uiSpriteItemImage.spriteName = "shop_button_base";
							}
							break;
						default:
							uiSpriteItemImage.spriteName = "shop_button_base";
							break;
						}
						// Depths stack as base 10001, image 10002, labels and badge 10003, and
						// stars 10004, so each layer draws above the one before.
						uiSpriteItemImage.depth = 10000 + 1;
						instItem.transform.parent = objScrollView.transform;
						uiSpriteItemImage.width = uiSpriteMain.width * 43 / 100;
						uiSpriteItemImage.height = uiSpriteMain.height * 35 / 100;
						// x = j·44%W − 22%W and y = −i·(73/200)H + 18%H, in integer maths. For
						// example, W=1000 and H=500 give columns at −220 and 220 and rows at 90
						// and −92.
						instItem.transform.localPosition = new Vector3 (j * (uiSpriteMain.width * 44 / 100) - uiSpriteMain.width * 22 / 100, -i * (uiSpriteMain.height * 73 / 200) + uiSpriteMain.height * 18 / 100);
						instItem.transform.localScale = new Vector3 (1f, 1f);
						BoxCollider boxCollider = instItem.GetComponent<BoxCollider> ();
						boxCollider.size = new Vector3 (uiSpriteItemImage.width, uiSpriteItemImage.height);
						// Every name embeds itemCount and contains "item", so the next call's
						// sweep removes it.
						switch (type) {
						case 1:
							instItem.name = "itemSupply_" + itemCount;
							break;
						case 4:
							if (selectPoint == 0) {
								instItem.name = "itemFurnitureTable_" + itemCount;
							} else if (selectPoint == 1) {
								instItem.name = "itemFurnitureWall_" + itemCount;
							} else if (selectPoint == 2) {
								instItem.name = "itemFurnitureFloor_" + itemCount;
							} else if (selectPoint == 3) {
								instItem.name = "itemFurnitureCounter_" + itemCount;
							} else if (selectPoint == 4) {
								instItem.name = "itemFurnitureObje_" + itemCount;
							} else {
								instItem.name = "item" + itemCount;
							}
							break;
						case 3:
							instItem.name = "itemStand_" + itemCount;
							break;
						case 0:
							instItem.name = "itemAlbum_" + itemCount;
							break;
						case 2:
							instItem.name = "itemShop_" + itemCount;
							break;
						default:
							instItem.name = "item" + itemCount;
							break;
						}
						UIButton uiButtonItem = instItem.GetComponent<UIButton> ();
						List<EventDelegate> UIButtonClick = new List<EventDelegate> ();

						//アイテムを押下した際に処理をフックする
						EventDelegate instEventDelegate = new EventDelegate ();
						instEventDelegate.target = this;
						instEventDelegate.methodName = "PressItem";
						UIButtonClick.Add (instEventDelegate);

						//Shopのチュートリアル中は鉢植えにアニメーションを入れる
						uiButtonItem.onClick = UIButtonClick;
						TweenScale tweenScaleItem = instItem.GetComponent<TweenScale> ();
						// During the tutorial, the shop's furniture entry named 鉢植え gets its
						// TweenScale enabled toward 1.04× over 0.4 s to draw attention to it.
						if (tutorial >= 1 && type == 2) {
							if (sortedShopItem [itemCount] >= 10000) {
								if (furniture [sortedShopItem [itemCount] - 10000].name == "鉢植え") {
									tweenScaleItem.enabled = true;
									tweenScaleItem.to = new Vector3 (1.04f, 1.04f);
									tweenScaleItem.duration = 0.4f;
								}
							}
						}

						//Makeoverアイコンの場合は装着表記を入れる
						if (useSetting) {
							GameObject instItemSetting = Instantiate (PrefabItemStar);
							uiDragScrollView = instItemSetting.GetComponent<UIDragScrollView> ();
							uiDragScrollView.scrollView = objScrollView.GetComponent<UIScrollView> ();
							uiSpriteItem = instItemSetting.GetComponent<UISprite> ();
							uiSpriteItem.spriteName = "makeover_now";
							uiSpriteItem.depth = 10000 + 3;
							instItemSetting.transform.parent = instItem.transform;
							uiSpriteItem.width = uiSpriteItemImage.width * 40 / 100;
							uiSpriteItem.height = uiSpriteItemImage.height * 16 / 100;
							instItemSetting.transform.localPosition = new Vector3 (-uiSpriteItemImage.width * 1 / 100, uiSpriteItemImage.height * 36 / 100);
							instItemSetting.transform.localScale = new Vector3 (1f, 1f);
							instItemSetting.name = "itemSetting" + itemCount;
						}

						//本体アイコンを表示する
						GameObject instItemImage = Instantiate (PrefabItemImage);
						uiDragScrollView = instItemImage.GetComponent<UIDragScrollView> ();
						uiDragScrollView.scrollView = objScrollView.GetComponent<UIScrollView> ();
						uiSpriteItem = instItemImage.GetComponent<UISprite> ();
						// Shop entries pick the visit-item or furniture atlas by the 10000 split,
						// and album and stand entries leave the child image blank.
						switch (type) {
						case 2:
							if (sortedShopItem [itemCount] < 10000) {
								uiSpriteItem.atlas = uiAtlasVisitItemIcons;
								if (sortedShopItem [itemCount] < 10) {
									uiSpriteItem.spriteName = "visititem0" + sortedShopItem [itemCount];
								} else {
									uiSpriteItem.spriteName = "visititem" + sortedShopItem [itemCount];
								}
							} else {
								uiSpriteItem.atlas = uiAtlasFurnitureIcons;
								if (sortedShopItem [itemCount] % 10000 < 10) {
									uiSpriteItem.spriteName = "Furniture_0" + sortedShopItem [itemCount] % 10000;
								} else {
									uiSpriteItem.spriteName = "Furniture_" + sortedShopItem [itemCount] % 10000;
								}
							}
							break;
						case 0:
							uiSpriteItem.spriteName = string.Empty;
							break;
						case 3:
							uiSpriteItem.spriteName = string.Empty;
							break;
						case 1:
							uiSpriteItem.atlas = uiAtlasVisitItemIcons;
							if (sortedVisitItem [itemCount] < 10) {
								uiSpriteItem.spriteName = "visititem0" + sortedVisitItem [itemCount];
							} else {
								uiSpriteItem.spriteName = "visititem" + sortedVisitItem [itemCount];
							}
							break;
						case 4:
							uiSpriteItem.atlas = uiAtlasFurnitureIcons;
							switch (selectPoint) {
							case 0:
								if (sortedFurnitureTable [itemCount] < 10) {
									uiSpriteItem.spriteName = "Furniture_0" + sortedFurnitureTable [itemCount];
								} else {
									uiSpriteItem.spriteName = "Furniture_" + sortedFurnitureTable [itemCount];
								}
								break;
							case 1:
								if (sortedFurnitureWall [itemCount] < 10) {
									uiSpriteItem.spriteName = "Furniture_0" + sortedFurnitureWall [itemCount];
								} else {
									uiSpriteItem.spriteName = "Furniture_" + sortedFurnitureWall [itemCount];
								}
								break;
							case 2:
								if (sortedFurnitureFloor [itemCount] < 10) {
									uiSpriteItem.spriteName = "Furniture_0" + sortedFurnitureFloor [itemCount];
								} else {
									uiSpriteItem.spriteName = "Furniture_" + sortedFurnitureFloor [itemCount];
								}
								break;
							case 3:
								if (sortedFurnitureCounter [itemCount] < 10) {
									uiSpriteItem.spriteName = "Furniture_0" + sortedFurnitureCounter [itemCount];
								} else {
									uiSpriteItem.spriteName = "Furniture_" + sortedFurnitureCounter [itemCount];
								}
								break;
							case 4:
								if (sortedFurnitureObje [itemCount] < 10) {
									uiSpriteItem.spriteName = "Furniture_0" + sortedFurnitureObje [itemCount];
								} else {
									uiSpriteItem.spriteName = "Furniture_" + sortedFurnitureObje [itemCount];
								}
								break;
							}
							break;
						}
						uiSpriteItem.depth = 10000 + 2;
						instItemImage.transform.parent = instItem.transform;
						uiSpriteItem.width = uiSpriteItemImage.width * 58 / 100;
						uiSpriteItem.height = uiSpriteItemImage.height * 72 / 100;
						instItemImage.transform.localPosition = new Vector3 (0, uiSpriteItemImage.height * 12 / 100);
						instItemImage.transform.localScale = new Vector3 (1f, 1f);
						instItemImage.name = "itemImage" + itemCount;

						//アイテム価格
						GameObject instItemPrice = Instantiate (PrefabItemLabel);
						uiDragScrollView = instItemPrice.GetComponent<UIDragScrollView> ();
						uiDragScrollView.scrollView = objScrollView.GetComponent<UIScrollView> ();
						UILabel uiLabelItem = instItemPrice.GetComponent<UILabel> ();
						// Holds the furniture id whose power stars are drawn. It stays 0 for visit
						// items, albums and stands, so no stars appear for them. For shop
						// furniture it is set later, in the name switch.
						int useStarIndex = 0;
						switch (type) {
						case 4:
							switch (selectPoint) {
							case 0:
								useStarIndex = sortedFurnitureTable [itemCount];
								uiLabelItem.text = furniture [sortedFurnitureTable [itemCount]].name;
								break;
							case 1:
								useStarIndex = sortedFurnitureWall [itemCount];
								uiLabelItem.text = furniture [sortedFurnitureWall [itemCount]].name;
								break;
							case 2:
								useStarIndex = sortedFurnitureFloor [itemCount];
								uiLabelItem.text = furniture [sortedFurnitureFloor [itemCount]].name;
								break;
							case 3:
								useStarIndex = sortedFurnitureCounter [itemCount];
								uiLabelItem.text = furniture [sortedFurnitureCounter [itemCount]].name;
								break;
							case 4:
								useStarIndex = sortedFurnitureObje [itemCount];
								uiLabelItem.text = furniture [sortedFurnitureObje [itemCount]].name;
								break;
							}
							break;
						case 3:
							uiLabelItem.text = string.Empty;
							break;
						case 0:
							uiLabelItem.text = string.Empty;
							break;
						case 2:
							if (sortedShopItem [itemCount] < 10000) {
								// Visit-item prices are indexed by the raw id and furniture prices
								// by id − 10000, which matches mod 10000 for values below 20000.
								uiLabelItem.text = visitItem [sortedShopItem [itemCount]].price + "pt";
							} else {
								uiLabelItem.text = furniture [sortedShopItem [itemCount] - 10000].price + "pt";
							}
							break;
						case 1:
							// Supply entries show how many of that visit item the player still
							// holds, as "あと N個".
							uiLabelItem.text = "あと " + Singleton<SystemCtrl>.instance.GetHaveVisitItem (sortedVisitItem [itemCount]) + "個";
							break;
						default:
							uiLabelItem.text = string.Empty;
							break;
						}
						uiLabelItem.depth = 10000 + 3;
						uiLabelItem.spacingX = -2;
						instItemPrice.transform.parent = instItem.transform;
						uiLabelItem.width = uiSpriteItemImage.width * 90 / 100;
						uiLabelItem.height = uiSpriteItemImage.height * 14 / 100;
						instItemPrice.transform.localPosition = new Vector3 (0, -uiSpriteItemImage.height * 35 / 100);
						instItemPrice.transform.localScale = new Vector3 (1f, 1f);
						instItemPrice.name = "itemPrice" + itemCount;

						// Owned shop furniture hides its image and price, so the sold base sprite
						// shows through.
						if (type == 2 && sortedShopItem [itemCount] >= 10000 && Singleton<SystemCtrl>.instance.GetHaveFurniture (sortedShopItem [itemCount] % 10000) >= 1) {
							instItemImage.SetActive (false);
							instItemPrice.SetActive (false);
						}
						//New
						switch (type) {
						case 0:
							// The "NEW!" label is added only for owned stills not yet viewed, and
							// never for index 0.
							if (Singleton<SystemCtrl>.instance.GetHaveStill (itemCount) >= 1) {
								if (Singleton<SystemCtrl>.instance.GetViewStill (itemCount) <= 0) {
									if (itemCount > 0) {
										GameObject instItemNew = Instantiate (PrefabItemLabel);
										uiDragScrollView = instItemNew.GetComponent<UIDragScrollView> ();
										uiDragScrollView.scrollView = objScrollView.GetComponent<UIScrollView> ();
										uiLabelItem = instItemNew.GetComponent<UILabel> ();
										uiLabelItem.text = "NEW!";
										uiLabelItem.fontSize = 48;
										uiLabelItem.spacingX = 4;
										uiLabelItem.gradientTop = new Color (0f / 255f, 204f / 255f, 255f / 255f, 1f);
										uiLabelItem.gradientBottom = new Color (0f / 255f, 102f / 255f, 255f / 255f, 1f);
										uiLabelItem.color = new Color (255f / 255f, 255f / 255f, 255f / 255f, 1f);
										uiLabelItem.effectStyle = UILabel.Effect.Outline;
										uiLabelItem.effectColor = new Color (255f / 255f, 255f / 255f, 255f / 255f, 1f);
										uiLabelItem.depth = 10000 + 3;
										instItemNew.transform.parent = instItem.transform;
										uiLabelItem.width = uiSpriteItemImage.width * 22 / 100;
										uiLabelItem.height = uiSpriteItemImage.height * 16 / 100;
										instItemNew.transform.localPosition = new Vector3 (-uiSpriteItemImage.width * 35 / 100, uiSpriteItemImage.height * 30 / 100);
										instItemNew.transform.localScale = new Vector3 (1f, 1f);
										instItemNew.name = "itemNew" + itemCount;
									}
								}
							}
							break;
						case 2:
							//Nameを与える
							GameObject instItemName = Instantiate (PrefabItemLabel);
							uiDragScrollView = instItemName.GetComponent<UIDragScrollView> ();
							uiDragScrollView.scrollView = objScrollView.GetComponent<UIScrollView> ();
							uiLabelItem = instItemName.GetComponent<UILabel> ();
							if (sortedShopItem [itemCount] < 10000) {
								uiLabelItem.text = visitItem [sortedShopItem [itemCount]].name;
							} else {
								uiLabelItem.text = furniture [sortedShopItem [itemCount] - 10000].name;
								// Shop furniture is the one shop case where useStarIndex is set,
								// so its power stars are drawn. Visit items keep 0.
								useStarIndex = sortedShopItem [itemCount] % 10000;
							}
							uiLabelItem.depth = 10000 + 3;
							instItemName.transform.parent = instItem.transform;
							uiLabelItem.width = uiSpriteItemImage.width * 90 / 100;
							uiLabelItem.height = uiSpriteItemImage.height * 14 / 100;
							instItemName.transform.localPosition = new Vector3 (0, -uiSpriteItemImage.height * 8 / 100);
							instItemName.transform.localScale = new Vector3 (1f, 1f);
							instItemName.name = "itemName" + itemCount;

							//Categoryを名前の下に入れる
							GameObject instItemCategory = Instantiate (PrefabItemLabel);
							uiDragScrollView = instItemCategory.GetComponent<UIDragScrollView> ();
							uiDragScrollView.scrollView = objScrollView.GetComponent<UIScrollView> ();
							uiLabelItem = instItemCategory.GetComponent<UILabel> ();
							if (sortedShopItem [itemCount] < 10000) {
								uiLabelItem.text = "【おもてなし】";
							} else {
								// Category text follows the furniture's point slot 0–4. Any other
								// value leaves the prefab's label text unchanged.
								switch (furniture [sortedShopItem [itemCount] - 10000].point) {
								case 0:
									uiLabelItem.text = "【テーブル】";
									break;
								case 1:
									uiLabelItem.text = "【壁に飾る物】";
									break;
								case 2:
									uiLabelItem.text = "【床に敷く物】";
									break;
								case 3:
									uiLabelItem.text = "【カウンター】";
									break;
								case 4:
									uiLabelItem.text = "【オブジェ】";
									break;
								}
							}
							uiLabelItem.depth = 10000 + 3;
							uiLabelItem.spacingX = -10;
							instItemCategory.transform.parent = instItem.transform;
							uiLabelItem.width = uiSpriteItemImage.width * 90 / 100;
							uiLabelItem.height = uiSpriteItemImage.height * 12 / 100;
							instItemCategory.transform.localPosition = new Vector3 (0, -uiSpriteItemImage.height * 20 / 100);
							instItemCategory.transform.localScale = new Vector3 (1f, 1f);
							instItemCategory.name = "itemCategory" + itemCount;
							break;
						case 1:
							instItemName = Instantiate (PrefabItemLabel);
							uiDragScrollView = instItemName.GetComponent<UIDragScrollView> ();
							uiDragScrollView.scrollView = objScrollView.GetComponent<UIScrollView> ();
							uiLabelItem = instItemName.GetComponent<UILabel> ();
							uiLabelItem.text = visitItem [sortedVisitItem [itemCount]].name;
							uiLabelItem.depth = 10000 + 3;
							instItemName.transform.parent = instItem.transform;
							uiLabelItem.width = uiSpriteItemImage.width * 90 / 100;
							uiLabelItem.height = uiSpriteItemImage.height * 12 / 100;
							instItemName.transform.localPosition = new Vector3 (0, -uiSpriteItemImage.height * 20 / 100);
							instItemName.transform.localScale = new Vector3 (1f, 1f);
							instItemName.name = "itemName" + itemCount;
							break;
						}
						//アイテムの得点
						if(useStarIndex >= 1){
							// One star per point of power, stacked upward from 8% of the button
							// height in steps of 11%. For example, power 3 places stars at 8%, 19%
							// and 30%.
							for (int k = 0; k < furniture [useStarIndex].power; k++) {
								GameObject instItemStar = Instantiate (PrefabItemStar);
								uiDragScrollView = instItemStar.GetComponent<UIDragScrollView> ();
								uiDragScrollView.scrollView = objScrollView.GetComponent<UIScrollView> ();
								uiSpriteItem = instItemStar.GetComponent<UISprite> ();
								uiSpriteItem.depth = 10000 + 4;
								instItemStar.transform.parent = instItem.transform;
								uiSpriteItem.width = uiSpriteItemImage.width * 66 / 1000;
								uiSpriteItem.height = uiSpriteItemImage.height * 10 / 100;
								instItemStar.transform.localPosition = new Vector3 (uiSpriteItemImage.width * 21 / 100, uiSpriteItemImage.height * 8 / 100 + uiSpriteItemImage.height * 11 / 100 * k);
								instItemStar.transform.localScale = new Vector3 (1f, 1f);
								instItemStar.name = "itemStar" + itemCount + "_" + k;
							}
						}
						itemCount++;
					}
				}

				// Supply and furniture modes hide the standard base sprite and its button and show
				// the long base. Every other mode restores the standard base.
				UIButton uiButtonMain = objBase.GetComponent<UIButton> ();

				switch (type) {
				case 1:
				case 4:
					uiSpriteMain.enabled = false;
					uiButtonMain.enabled = false;
					objBaseLong.SetActive (true);
					break;
				default:
					uiSpriteMain.enabled = true;
					uiButtonMain.enabled = true;
					objBaseLong.SetActive (false);
					break;
				}
			}

			// When skipScrollViewPos is false, the list scrolls back to its start. The flag is
			// cleared every call, so a skip lasts for one rebuild only.
			if (skipScrollViewPos == false) {
				switch (type) {
				case 5:
					// The gift list returns to y −51 with zero clipping offset, which puts the
					// first row in view.
					objScrollViewGift.transform.localPosition = new Vector3 (objScrollViewGift.transform.localPosition.x, -51);
					uiPanelGift.clipOffset = new Vector2 (0f, 0f);
					break;
				default:
					if (type == 4 || type == 1) {
						// The long base used by supply and furniture needs the scroll view and
						// both arrows placed further right than in the other modes.
						objScrollView.transform.localPosition = new Vector3 (684, objScrollView.transform.localPosition.y);
						objArrowL.transform.localPosition = new Vector3 (190.25f, objArrowL.transform.localPosition.y);
						objArrowR.transform.localPosition = new Vector3 (1176, objArrowR.transform.localPosition.y);
					} else {
						objScrollView.transform.localPosition = new Vector3 (-12, objScrollView.transform.localPosition.y);
						objArrowL.transform.localPosition = new Vector3 (-508.75f, objArrowL.transform.localPosition.y);
						objArrowR.transform.localPosition = new Vector3 (484, objArrowR.transform.localPosition.y);
					}
					// Zeroing the clip offset shows the content from its start.
					uiPanel.clipOffset = new Vector2 (0f, 0f);
					break;
				}
			}
			skipScrollViewPos = false;

			//チュートリアル中の描画調整
			if (tutorial >= 1 && type == 2) {
				objScrollView.transform.localPosition = new Vector3 (-6414.5f, -51);
				uiPanel.clipOffset = new Vector2 (6402.5f, 0f);
			}
		}
	}
}
