/*
 * Drives the home screen's menus and taps: it rotates the announcement text, turns pending gifts
 * into points, toggles fast mode, and routes taps on list entries to furniture placement,
 * character switching, album stills, supply choice and shop purchases. Most handlers play a sound
 * effect, switch the menu, scroll-view, config or gift panels on or off, and call setScrollView
 * with a mode to fill the list (0 album, 1 supply, 3 change, 4 makeover, 5 gift, as the callers
 * here use it). When a handler calls another handler that closes a panel, it wraps that call in
 * SetSoundSkip(true) and SetSoundSkip(false), so only the outer sound plays. Purchases and supply
 * changes are not applied here: the chosen ID is stored in a field such as buyShopItemID or
 * setSupplyID before a yes/no dialog opens with a kind code. Points, gifts, placed items and the
 * current character are read from and written to the SystemCtrl singleton.
 */
using System;
using System.Collections;
using UnityEngine;

public partial class HomeCtrl : MonoBehaviour
{
	/// <summary>
	/// Shows the entry at announceIndex, then moves the index on so the next call shows the next
	/// entry. The index wraps to 0 at the list length, and also when the next entry is an empty
	/// string, so an empty entry ends the rotation early. Example: with 5 entries where only 0 to 2
	/// are filled, showing 2 moves the index to 3, which is empty, so it becomes 0. Entry 0 is
	/// excluded from the empty check, so it is still shown when it is empty.
	/// </summary>
	private void SetAnnounce()
	{
		GameObject.Find("Announce").GetComponent<UILabel>().text = Singleton<Communicate>.instance.GetAnnounce(this.announceIndex);
		this.announceIndex++;
		if (this.announceIndex >= Singleton<Communicate>.instance.GetAnnounceListLength())
		{
			this.announceIndex = 0;
		}
		if (this.announceIndex >= 1 && Singleton<Communicate>.instance.GetAnnounce(this.announceIndex) == string.Empty)
		{
			this.announceIndex = 0;
		}
	}

	/// <summary>
	/// Maps a visitor's gift record to a point multiplier in steps, with each upper bound
	/// inclusive. Examples: 10 gives 1.0, 11 gives 1.1, 80 gives 1.5, 281 gives 2.0, and 1001 gives
	/// 3.0. A zero or negative record falls into the first step.
	/// </summary>
	public float getGiftCountFactor(int visitorID)
	{
		float result = 1f;
		int giftRecord = Singleton<SystemCtrl>.instance.GetGiftRecord(visitorID);
		if (giftRecord <= 10)
		{
			result = 1f;
		}
		else if (giftRecord <= 20)
		{
			result = 1.1f;
		}
		else if (giftRecord <= 40)
		{
			result = 1.2f;
		}
		else if (giftRecord <= 80)
		{
			result = 1.5f;
		}
		else if (giftRecord <= 160)
		{
			result = 1.7f;
		}
		else if (giftRecord <= 280)
		{
			result = 1.8f;
		}
		else if (giftRecord <= 1000)
		{
			result = 2f;
		}
		else
		{
			result = 3f;
		}
		return result;
	}

	public void PressGiftGet()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se04");
		int totalPt = 0;
		// Each pending gift adds its visitor's pt times that visitor's factor, truncated to an int
		// before it is summed. Example: pt 15 with a record of 25 gives 15 × 1.2 = 18, and pt 7
		// with factor 1.1 gives 7.7, which becomes 7, for a total of 25.
		for (int i = 0; i < Singleton<SystemCtrl>.instance.GetGiftCount(); i++)
		{
			float giftPt = this.visitor[Singleton<SystemCtrl>.instance.GetGiftVisitorID(i)].pt;
			giftPt *= this.getGiftCountFactor(Singleton<SystemCtrl>.instance.GetGiftVisitorID(i));
			totalPt += (int)giftPt;
		}
		// The points are added before DelGift, because the loop above reads the gift count and IDs
		// that DelGift removes.
		Singleton<SystemCtrl>.instance.AddPt(totalPt);
		Singleton<SystemCtrl>.instance.DelGift();
		this.uiLabelPtValueGift.text = Singleton<SystemCtrl>.instance.GetPt() + " pt";
		// FindObjectsOfTypeAll also returns inactive objects. Every one whose name contains "item"
		// is destroyed, and this is how entries named like itemXxx_N are cleared from the gift
		// list.
		GameObject[] allObjects = Resources.FindObjectsOfTypeAll<GameObject>();
		foreach (GameObject go in allObjects)
		{
			if (go.name.Contains("item"))
			{
				UnityEngine.Object.Destroy(go);
			}
		}
		// GameObject.Find only finds active objects, so the collect button has to still be active
		// at this point.
		GameObject.Find("Button_GiftGet").SetActive(false);
		this.objTelephoneMark.SetActive(false);
		this.objArrowU.SetActive(false);
		this.objArrowD.SetActive(false);
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(true);
		this.PressGiftClose();
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(false);
		this.DialogOkOpen(totalPt + "pt\n受け取りました");
	}

	public void PressFast()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		UILabel labelFast = GameObject.Find("LabelFast").GetComponent<UILabel>();
		if (!this.fastMode)
		{
			this.fastMode = true;
			labelFast.text = "On";
			// Fast mode uses a fixed 6.0 wait and resets the visitor count, the visit and cooldown
			// times to now, and the cooldown seconds to 0.
			this.waitTimeVisitor = 6.0;
			Singleton<SystemCtrl>.instance.SetVisiter(0);
			Singleton<SystemCtrl>.instance.SetVisitTime(DateTime.Now);
			Singleton<SystemCtrl>.instance.SetCoolDownTime(DateTime.Now);
			Singleton<SystemCtrl>.instance.SetCoolDownSec(0);
		}
		else
		{
			this.fastMode = false;
			labelFast.text = "Off";
			// Turning fast mode off recomputes the visitor factor and takes the normal wait time
			// back from SystemCtrl.
			this.setVisitFactor();
			this.waitTimeVisitor = Singleton<SystemCtrl>.instance.GetWaitTimeVisitor();
		}
	}

	/// <summary>
	/// Uses the power of the placed visit item as the visitor factor when checkLure is true, and
	/// 100 otherwise. When checkLure is true, GetPutVisitItem has to be a valid index into
	/// visitItem.
	/// </summary>
	private void setVisitFactor()
	{
		if (this.checkLure())
		{
			Singleton<SystemCtrl>.instance.SetVisitorFactor(this.visitItem[Singleton<SystemCtrl>.instance.GetPutVisitItem()].power);
		}
		else
		{
			Singleton<SystemCtrl>.instance.SetVisitorFactor(100);
		}
	}

	public void PressSupplyNow()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		this.setSupplyID = Singleton<SystemCtrl>.instance.GetPutVisitItem();
		// IDs outside 0 to 50 return before visitItem is indexed, so no dialog opens.
		if (this.setSupplyID < 0 || this.setSupplyID >= 51)
		{
			return;
		}
		string text = this.visitItem[this.setSupplyID].name;
		text += "\nを新しくしますか？";
		// Dialog kind 3 is the same code that PressItem uses when a supply entry is picked.
		this.DialogYesNoOpen(text, 3);
	}

	public void PressItem()
	{
		// Taps on list entries are ignored while a still image is shown.
		if (this.drawStillID >= 0)
		{
			return;
		}
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		GameObject objItem = UIButton.current.gameObject;
		// An entry's name holds its list position after the first underscore. For example,
		// "itemFurnitureWall_3" parses to 3, and sortedFurnitureWall[3] gives the furniture ID. A
		// name without a numeric tail makes int.Parse throw.
		int separator = objItem.name.IndexOf("_");
		if (objItem.name.Contains("itemFurniture"))
		{
			if (objItem.name.Contains("itemFurnitureTable"))
			{
				this.setFurnitureID = this.sortedFurnitureTable[int.Parse(objItem.name.Substring(separator + 1))];
			}
			else if (objItem.name.Contains("itemFurnitureWall"))
			{
				this.setFurnitureID = this.sortedFurnitureWall[int.Parse(objItem.name.Substring(separator + 1))];
			}
			else if (objItem.name.Contains("itemFurnitureFloor"))
			{
				this.setFurnitureID = this.sortedFurnitureFloor[int.Parse(objItem.name.Substring(separator + 1))];
			}
			else if (objItem.name.Contains("itemFurnitureCounter"))
			{
				this.setFurnitureID = this.sortedFurnitureCounter[int.Parse(objItem.name.Substring(separator + 1))];
			}
			else if (objItem.name.Contains("itemFurnitureObje"))
			{
				this.setFurnitureID = this.sortedFurnitureObje[int.Parse(objItem.name.Substring(separator + 1))];
			}
			// The placement only goes ahead for furniture IDs 0 to 50 and slot points 0 to 4. Any
			// other value returns without a change.
			if (this.setFurnitureID < 0 || this.setFurnitureID >= 51)
			{
				return;
			}
			if (this.furniture[this.setFurnitureID].point < 0 || this.furniture[this.setFurnitureID].point >= 5)
			{
				return;
			}
			// Stores the item in its slot, then recomputes the power of all five slots from
			// whatever each slot now holds.
			Singleton<SystemCtrl>.instance.SetPutItem(this.furniture[this.setFurnitureID].point, this.setFurnitureID);
			for (int i = 0; i < 5; i++)
			{
				Singleton<SystemCtrl>.instance.SetPutItemPower(i, this.furniture[Singleton<SystemCtrl>.instance.GetPutItem(i)].power);
			}
			// The slot point picks the renderer that shows the sprite: 0 table, 1 wall, 2 floor, 3
			// counter, 4 the Obje slot.
			switch (this.furniture[this.setFurnitureID].point)
			{
			case 0:
				this.spriteRendererFurnitureTable.sprite = this.PutItemSprite[this.setFurnitureID];
				break;
			case 1:
				this.spriteRendererFurnitureWall.sprite = this.PutItemSprite[this.setFurnitureID];
				break;
			case 2:
				this.spriteRendererFurnitureFloor.sprite = this.PutItemSprite[this.setFurnitureID];
				break;
			case 3:
				this.spriteRendererFurnitureCounter.sprite = this.PutItemSprite[this.setFurnitureID];
				break;
			case 4:
				this.spriteRendererFurnitureObje.sprite = this.PutItemSprite[this.setFurnitureID];
				break;
			}
			// skipScrollViewPos is set before setScrollView(4) rebuilds the makeover list, so the
			// rebuild sees it.
			this.skipScrollViewPos = true;
			this.setScrollView(4);
		}
		else if (objItem.name.Contains("itemStand"))
		{
			// Debounces character switching. A tap is ignored while a model is loading or
			// waitPressItemStand is still above 0, and both values are set before the switch
			// starts.
			if (this.loadingLive2DModel || this.waitPressItemStand > 0f)
			{
				return;
			}
			this.loadingLive2DModel = true;
			this.waitPressItemStand = 0.4f;
			// For stand entries, the number after the underscore is used directly as the stand
			// index, without a sorted table.
			Singleton<SystemCtrl>.instance.SetStand(int.Parse(objItem.name.Substring(separator + 1)));
			this.ChangeStand();
			// Clears the talk text and stops the stand voice, so the previous character's line
			// does not carry on over the new model.
			this.SetTalkMsg(string.Empty);
			this.objTalk.SetActive(false);
			Singleton<SoundPlayerVoiceStand>.instance.stopSound();
		}
		else if (objItem.name.Contains("itemAlbum"))
		{
			// Album entry 0 or below plays the movie. A positive entry tells HomeClick to wait,
			// then shows the still with that number.
			if (int.Parse(objItem.name.Substring(separator + 1)) <= 0)
			{
				this.PlayMovie();
			}
			else
			{
				GameObject.Find("HomeClick").GetComponent<HomeClick>().SetWaitStillDraw();
				this.SetStill(int.Parse(objItem.name.Substring(separator + 1)));
			}
		}
		else if (objItem.name.Contains("itemSupply"))
		{
			// The list position goes through sortedVisitItem to get the item ID. If none of that
			// item is owned, an OK dialog opens and nothing is stored.
			if (Singleton<SystemCtrl>.instance.GetHaveVisitItem(this.sortedVisitItem[int.Parse(objItem.name.Substring(separator + 1))]) <= 0)
			{
				this.DialogOkOpen("品物がありません。\nアリア社長に\nおつかいをお願いしましょう。");
				return;
			}
			this.setSupplyID = this.sortedVisitItem[int.Parse(objItem.name.Substring(separator + 1))];
			string text = this.visitItem[this.sortedVisitItem[int.Parse(objItem.name.Substring(separator + 1))]].name;
			// The question says "renew" when the item is already placed and "change" otherwise.
			// Both use dialog kind 3.
			if (this.setSupplyID == Singleton<SystemCtrl>.instance.GetPutVisitItem())
			{
				text += "\nを新しくしますか？";
			}
			else
			{
				text += "\nに変更しますか？";
			}
			this.DialogYesNoOpen(text, 3);
		}
		else if (objItem.name.Contains("itemShop"))
		{
			int price = 0;
			string text = string.Empty;
			// Until furniture 21 is owned, every shop entry except 10021 is refused and
			// strBuyForcePlant is shown instead.
			if (Singleton<SystemCtrl>.instance.GetHaveFurniture(21) <= 0 && this.sortedShopItem[int.Parse(objItem.name.Substring(separator + 1))] != 10021)
			{
				this.SetTalkMsg(strBuyForcePlant);
				return;
			}
			// Shop IDs below 10000 are visit items. IDs of 10000 and above are furniture, whose ID
			// is the value % 10000. Example: 10021 is furniture 21.
			if (this.sortedShopItem[int.Parse(objItem.name.Substring(separator + 1))] < 10000)
			{
				price = this.visitItem[this.sortedShopItem[int.Parse(objItem.name.Substring(separator + 1))]].price;
				text = this.visitItem[this.sortedShopItem[int.Parse(objItem.name.Substring(separator + 1))]].name;
			}
			else
			{
				// Furniture that is already owned cannot be bought again, and the tap returns with
				// no message.
				if (Singleton<SystemCtrl>.instance.GetHaveFurniture(this.sortedShopItem[int.Parse(objItem.name.Substring(separator + 1))] % 10000) >= 1)
				{
					return;
				}
				price = this.furniture[this.sortedShopItem[int.Parse(objItem.name.Substring(separator + 1))] % 10000].price;
				text = this.furniture[this.sortedShopItem[int.Parse(objItem.name.Substring(separator + 1))] % 10000].name;
			}
			// Stores the raw shop ID, with the 10000 offset kept, and its price for the
			// confirmation dialog.
			this.buyShopItemID = this.sortedShopItem[int.Parse(objItem.name.Substring(separator + 1))];
			this.buyShopItemPrice = price;
			// A price equal to the current points is enough to buy the item.
			if (price <= Singleton<SystemCtrl>.instance.GetPt())
			{
				text += "\nを購入しますか？";
				this.DialogYesNoOpen(text, 1);
			}
			else
			{
				this.DialogOkOpen("おつかいポイントが\n足りないみたいです。");
			}
		}
		if (objItem.name.Contains("itemFurniture"))
		{
			this.skipScrollViewPos = true;
			this.setScrollView(4);
		}
	}

	/// <summary>
	/// Stand 1 selects one model path and every other value selects the other. UpdateModel then
	/// reloads the model from the path that was just set.
	/// </summary>
	private void ChangeStand()
	{
		GameObject objLive2DCanvasStand = GameObject.Find("Live2D_Canvas_Stand");
		if (objLive2DCanvasStand != null)
		{
			Debug.Log("objStand enable");
		}
		LAppModelProxy lAppModelProxy = objLive2DCanvasStand.GetComponent<LAppModelProxy>();
		if (lAppModelProxy != null)
		{
			Debug.Log("lAppModelProxy enable");
		}
		int stand = Singleton<SystemCtrl>.instance.GetStand();
		if (stand != 1)
		{
			lAppModelProxy.path = "live2d/akari/akari.model.json";
		}
		else
		{
			lAppModelProxy.path = "live2d/ai_R/ai_R.model.json";
		}
		LAppLive2DManager.Instance.UpdateModel();
	}

	public void PressCloseScrollView()
	{
		// During tutorial step 1 the list cannot be closed, and the forced-purchase message is
		// repeated.
		if (this.tutorial == 1)
		{
			this.SetTalkMsg(strBuyForcePlant);
			return;
		}
		this.setMenuImage(0);
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se02");
		this.disableStand = false;
		this.objUIRootScrollView.SetActive(false);
		this.skipScrollViewPos = false;
		this.objBlack.SetActive(false);
		this.objBlackBeforeStand.SetActive(false);
		// Resets the scroll position and stops the spring, so the next list that opens starts from
		// its initial position.
		UIScrollView scrollView = this.objScrollView.GetComponent<UIScrollView>();
		scrollView.ResetPosition();
		scrollView.DisableSpring();
	}

	public void PressMenu()
	{
		// The menu cannot be toggled during the tutorial, while a still is shown, while a visitor
		// response or cleaning is active, or while the first TV message is pending.
		if (this.tutorial > 0)
		{
			return;
		}
		if (this.drawStillID >= 0)
		{
			return;
		}
		if (this.enableResponseVisitor || this.timeClean > 0f)
		{
			return;
		}
		if (this.tvFirstMsg)
		{
			return;
		}
		// Closes any open TV, list, gift or config panel with its sound skipped before the menu is
		// toggled.
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(true);
		if (this.objUIRootDialogTV.activeInHierarchy)
		{
			this.PressTVClose();
		}
		if (this.objUIRootScrollView.activeInHierarchy)
		{
			this.PressCloseScrollView();
		}
		if (this.objUIRootGift.activeInHierarchy)
		{
			this.PressGiftClose();
		}
		if (this.objUIRootConfig.activeInHierarchy)
		{
			this.PressConfigClose();
		}
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(false);
		if (!this.objUIRootMenu.activeInHierarchy)
		{
			this.webViewAmoad.VisibilityEnable();
			this.setMenuImage(1);
			// Destroys the old labels first, so the six new ones are the only objects named
			// LabelButton0 to LabelButton5. PressAdvice finds the label LabelButton4 by that name.
			GameObject[] allObjects = Resources.FindObjectsOfTypeAll<GameObject>();
			foreach (GameObject go in allObjects)
			{
				if (go.name.Contains("LabelButton"))
				{
					UnityEngine.Object.Destroy(go);
				}
			}
			for (int j = 0; j < 6; j++)
			{
				GameObject objLabel = UnityEngine.Object.Instantiate<GameObject>(this.PrefabLabelMenu);
				UILabel uiLabel = objLabel.GetComponent<UILabel>();
				uiLabel.depth = 3;
				switch (j)
				{
				case 0:
					uiLabel.text = "おつかい";
					objLabel.transform.parent = this.objButtonShop.transform;
					break;
				case 1:
					uiLabel.text = "模様替え";
					objLabel.transform.parent = this.objButtonMakeover.transform;
					break;
				case 2:
					uiLabel.text = "交代";
					objLabel.transform.parent = this.objButtonChange.transform;
					break;
				case 3:
					uiLabel.text = "アルバム";
					objLabel.transform.parent = this.objButtonAlbum.transform;
					break;
				case 4:
					uiLabel.text = "おすすめ";
					objLabel.transform.parent = this.objButtonAdvice.transform;
					break;
				case 5:
					uiLabel.text = "その他";
					objLabel.transform.parent = this.objButtonConfig.transform;
					break;
				default:
					uiLabel.text = string.Empty;
					break;
				}
				// Places each label at a fixed offset under its parent button's icon.
				objLabel.transform.localPosition = new Vector3(-4f, -62f);
				objLabel.transform.localScale = new Vector3(1f, 1f);
				objLabel.name = "LabelButton" + j;
			}
			// Enables the advice button again, because PressAdvice disables it after a tap.
			this.objButtonAdvice.GetComponent<UIButton>().isEnabled = true;
			Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
			this.objUIRootMenu.SetActive(true);
			this.objBlack.SetActive(true);
		}
		else
		{
			this.PressMenuClose();
		}
	}

	/// <summary>
	/// Toggles the menu after a 0.1 second delay and clears the sound skip. Unlike PressMenu, it
	/// does not rebuild the labels, show the web view or close other panels.
	/// </summary>
	public IEnumerator PressMenuCoroutine()
	{
		yield return new WaitForSeconds(0.1f);
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(false);
		if (!this.objUIRootMenu.activeInHierarchy)
		{
			Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
			this.objUIRootMenu.SetActive(true);
			this.objBlack.SetActive(true);
		}
		else
		{
			this.PressMenuClose();
		}
	}

	public void PressMenuClose()
	{
		this.webViewAmoad.VisibilityDisable();
		// skipPressMenuCloseIconDefault works once. When it is set, the menu icon is left as it is
		// and the flag is cleared.
		if (!this.skipPressMenuCloseIconDefault)
		{
			this.setMenuImage(0);
		}
		this.skipPressMenuCloseIconDefault = false;
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se02");
		this.objUIRootMenu.SetActive(false);
		this.objBlack.SetActive(false);
	}

	public void PressAlbum()
	{
		this.webViewAmoad.VisibilityDisable();
		this.setMenuImage(1);
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		this.objUIRootMenu.SetActive(false);
		this.setScrollView(0);
		this.objUIRootScrollView.SetActive(true);
		this.objBlack.SetActive(true);
	}

	public void PressSupply()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(true);
		this.PressMenuClose();
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(false);
		this.setScrollView(1);
		this.objUIRootScrollView.SetActive(true);
		this.objBlackBeforeStand.SetActive(true);
	}

	/// <summary>
	/// A category of -1 selects supply, and 0 to 4 select the furniture slots numbered as in
	/// PressItem. The selected tab gets "makeover_cat1" and every other tab gets "makeover_cat2".
	/// </summary>
	public void SetMakeoverCategory(int category)
	{
		this.selectPoint = category;
		// Resets the position before the list is rebuilt, so the new category starts at the
		// beginning of the list.
		this.objScrollView.GetComponent<UIScrollView>().ResetPosition();
		this.setScrollView(4);
		string spriteName = string.Empty;
		if (category == -1)
		{
			spriteName = "makeover_cat1";
		}
		else
		{
			spriteName = "makeover_cat2";
		}
		// All four button states get the same sprite, so a tab does not change its look when
		// hovered, pressed or disabled.
		this.uiSpriteCategorySupply.spriteName = spriteName;
		this.uiButtonCategorySupply.normalSprite = spriteName;
		this.uiButtonCategorySupply.hoverSprite = spriteName;
		this.uiButtonCategorySupply.pressedSprite = spriteName;
		this.uiButtonCategorySupply.disabledSprite = spriteName;
		if (category == 0)
		{
			spriteName = "makeover_cat1";
		}
		else
		{
			spriteName = "makeover_cat2";
		}
		this.uiSpriteMakeoverTable.spriteName = spriteName;
		this.uiButtonMakeoverTable.normalSprite = spriteName;
		this.uiButtonMakeoverTable.hoverSprite = spriteName;
		this.uiButtonMakeoverTable.pressedSprite = spriteName;
		this.uiButtonMakeoverTable.disabledSprite = spriteName;
		if (category == 1)
		{
			spriteName = "makeover_cat1";
		}
		else
		{
			spriteName = "makeover_cat2";
		}
		this.uiSpriteMakeoverWall.spriteName = spriteName;
		this.uiButtonMakeoverWall.normalSprite = spriteName;
		this.uiButtonMakeoverWall.hoverSprite = spriteName;
		this.uiButtonMakeoverWall.pressedSprite = spriteName;
		this.uiButtonMakeoverWall.disabledSprite = spriteName;
		if (category == 2)
		{
			spriteName = "makeover_cat1";
		}
		else
		{
			spriteName = "makeover_cat2";
		}
		this.uiSpriteMakeoverFloor.spriteName = spriteName;
		this.uiButtonMakeoverFloor.normalSprite = spriteName;
		this.uiButtonMakeoverFloor.hoverSprite = spriteName;
		this.uiButtonMakeoverFloor.pressedSprite = spriteName;
		this.uiButtonMakeoverFloor.disabledSprite = spriteName;
		if (category == 3)
		{
			spriteName = "makeover_cat1";
		}
		else
		{
			spriteName = "makeover_cat2";
		}
		this.uiSpriteMakeoverCounter.spriteName = spriteName;
		this.uiButtonMakeoverCounter.normalSprite = spriteName;
		this.uiButtonMakeoverCounter.hoverSprite = spriteName;
		this.uiButtonMakeoverCounter.pressedSprite = spriteName;
		this.uiButtonMakeoverCounter.disabledSprite = spriteName;
		if (category == 4)
		{
			spriteName = "makeover_cat1";
		}
		else
		{
			spriteName = "makeover_cat2";
		}
		this.uiSpriteMakeoverObje.spriteName = spriteName;
		this.uiButtonMakeoverObje.normalSprite = spriteName;
		this.uiButtonMakeoverObje.hoverSprite = spriteName;
		this.uiButtonMakeoverObje.pressedSprite = spriteName;
		this.uiButtonMakeoverObje.disabledSprite = spriteName;
		this.objUIRootScrollView.SetActive(true);
		this.objBlackBeforeStand.SetActive(true);
	}

	public void PressShop()
	{
		// Frees assets that are no longer used before the shop opens.
		Resources.UnloadUnusedAssets();
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(true);
		this.PressMenuClose();
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(false);
		this.setMenuImage(1);
		this.CallShop();
	}

	public void PressCategorySupply()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		// Sets the flag so the PressMenuClose call below leaves the menu icon unchanged.
		this.skipPressMenuCloseIconDefault = true;
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(true);
		this.PressMenuClose();
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(false);
		this.SetMakeoverCategory(-1);
		this.setMenuImage(1);
	}

	public void PressMakeover()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(true);
		this.PressMenuClose();
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(false);
		this.SetMakeoverCategory(0);
		this.setMenuImage(1);
	}

	/// <summary>
	/// The tab handlers switch the category directly, because the menu is already closed while the
	/// makeover list is shown.
	/// </summary>
	public void PressMakeoverWall()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		this.SetMakeoverCategory(1);
	}

	public void PressMakeoverFloor()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		this.SetMakeoverCategory(2);
	}

	public void PressMakeoverCounter()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		this.SetMakeoverCategory(3);
	}

	public void PressMakeoverObje()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		this.SetMakeoverCategory(4);
	}

	public void PressChange()
	{
		this.webViewAmoad.VisibilityDisable();
		Resources.UnloadUnusedAssets();
		this.setMenuImage(1);
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		this.objUIRootMenu.SetActive(false);
		this.setScrollView(3);
		this.objUIRootScrollView.SetActive(true);
	}

	public void PressAdvice()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		// Disables the advice button in whichever of the menu and config panels is open, and greys
		// its label, so each opening of the panel allows one tap.
		if (this.objUIRootMenu.activeInHierarchy)
		{
			this.objButtonAdvice.GetComponent<UIButton>().isEnabled = false;
			GameObject.Find("LabelButton4").GetComponent<UILabel>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
		}
		if (this.objUIRootConfig.activeInHierarchy)
		{
			this.objButtonConfigAdvice.GetComponent<UIButton>().isEnabled = false;
			this.uiLabelBtnConfigAdvice.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		}
		Singleton<SystemCtrl>.instance.adInterstitialShow();
	}

	public void PressConfig()
	{
		this.webViewAmoad.VisibilityDisable();
		this.setMenuImage(1);
		// Enables the config advice button again and restores its label colour to white, undoing
		// PressAdvice.
		this.objButtonConfigAdvice.GetComponent<UIButton>().isEnabled = true;
		this.uiLabelBtnConfigAdvice.color = new Color(1f, 1f, 1f, 1f);
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		this.objUIRootMenu.SetActive(false);
		this.objUIRootConfig.SetActive(true);
		// Rebuilds the six labels the same way PressMenu does, but with centred black text, no
		// effect and a width of 320.
		GameObject[] allObjects = Resources.FindObjectsOfTypeAll<GameObject>();
		foreach (GameObject go in allObjects)
		{
			if (go.name.Contains("LabelButton"))
			{
				UnityEngine.Object.Destroy(go);
			}
		}
		for (int j = 0; j < 6; j++)
		{
			GameObject objLabel = UnityEngine.Object.Instantiate<GameObject>(this.PrefabLabelMenu);
			UILabel uiLabel = objLabel.GetComponent<UILabel>();
			uiLabel.depth = 3;
			switch (j)
			{
			case 0:
				uiLabel.text = "あそびかた";
				objLabel.transform.parent = this.objButtonConfigManual.transform;
				break;
			case 1:
				uiLabel.text = "友達に教える";
				objLabel.transform.parent = this.objButtonConfigSocial.transform;
				break;
			case 2:
				uiLabel.text = "映画公式サイト";
				objLabel.transform.parent = this.objButtonConfigOfficialWebSite.transform;
				break;
			case 3:
				uiLabel.text = "レビューを書く";
				objLabel.transform.parent = this.objButtonConfigReview.transform;
				break;
			case 4:
				uiLabel.text = "おすすめアプリ";
				objLabel.transform.parent = this.objButtonConfigAdvice.transform;
				break;
			case 5:
				uiLabel.text = "サポート";
				objLabel.transform.parent = this.objButtonConfigSupport.transform;
				break;
			default:
				uiLabel.text = string.Empty;
				break;
			}
			objLabel.transform.localPosition = new Vector3(0f, 0f);
			objLabel.transform.localScale = new Vector3(1f, 1f);
			uiLabel.color = new Color(0f, 0f, 0f);
			uiLabel.effectStyle = UILabel.Effect.None;
			uiLabel.width = 320;
			objLabel.name = "LabelButton" + j;
		}
	}

	public void PressConfigClose()
	{
		this.setMenuImage(0);
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se02");
		this.objBlack.SetActive(false);
		this.objUIRootConfig.SetActive(false);
	}

	public bool GetManualEnable()
	{
		// True while either of the two manual panels is active.
		return this.objUIRootManual.activeInHierarchy || this.objUIRootManualOption.activeInHierarchy;
	}

	public void PressManual()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		// Hides the menu button while the manual is open, then closes config with its sound
		// skipped.
		this.objButtonMenu.SetActive(false);
		this.objUIRootManual.SetActive(true);
		this.objUIRootManualOption.SetActive(true);
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(true);
		this.PressConfigClose();
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(false);
		this.SetTalkMsg(string.Empty);
		this.objTalk.SetActive(false);
	}

	public void PressManualClose()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se02");
		this.objUIRootManual.SetActive(false);
		this.objUIRootManualOption.SetActive(false);
		this.objButtonMenu.SetActive(true);
		// objBlack is turned back on because PressConfigClose turned it off, and config is then
		// reopened with its sound skipped.
		this.objBlack.SetActive(true);
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(true);
		this.PressConfig();
		Singleton<SoundPlayerSE>.instance.SetSoundSkip(false);
	}

	public void PressSocial()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		// Records the tap in a coroutine before the share sheet opens.
		base.StartCoroutine(this.UpdateTapCount("share"));
		SocialConnector.Share("「ARIA The AVVENIRE」のアプリをやってるよ！ @homeapp_info #ariaapp", "http://www.homeapp-official.example", null);
	}

	public void PressOfficialWebSite()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		base.StartCoroutine(this.UpdateTapCount("official"));
		Application.OpenURL("http://www.homeapp-official.example");
		this.setBanner();
	}

	public void PressBanner()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		string bannerLink = Singleton<Communicate>.instance.GetBannerLink();
		// If GetBannerLink returns an empty string, a fixed fallback address is opened instead.
		if (bannerLink == string.Empty)
		{
			bannerLink = "http://www.homeapp-official.example";
		}
		Application.OpenURL(bannerLink);
	}

	public void PressTwitter()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		base.StartCoroutine(this.UpdateTapCount("twitter"));
		// The share text is URL-escaped before it is appended as a query parameter.
		Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL("「ARIA The AVVENIRE」のアプリをやってるよ！ @homeapp_info #ariaapp"));
	}

	public void PressReview()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		base.StartCoroutine(this.UpdateTapCount("review"));
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.homeapp&hl=ja");
	}

	public void PressSupport()
	{
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		Application.OpenURL("http://support.homeapp.example/support.html");
	}

	public void PressTelephone()
	{
		// The gift panel cannot be opened during the tutorial.
		if (this.tutorial > 0)
		{
			return;
		}
		Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
		this.setScrollView(5);
		this.objBlack.SetActive(true);
		this.objUIRootGift.SetActive(true);
		// The collect button is shown only when at least one gift is pending.
		if (Singleton<SystemCtrl>.instance.GetGiftCount() >= 1)
		{
			this.objButtonGiftGet.SetActive(true);
		}
		else
		{
			this.objButtonGiftGet.SetActive(false);
		}
		this.setMenuImage(1);
	}

	public bool GetEnableResponseVisitor()
	{
		return this.enableResponseVisitor;
	}
}
