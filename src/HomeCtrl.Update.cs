/*
 * Keeps the home screen running. sortFurniture builds, for each of five placement points, a list
 * of furniture indices ordered by sortNo. Update runs every frame and counts down several
 * independent wait* timers, each of which fires a periodic check: the cleaning animation, cat
 * stamina, scroll arrows, setTimeZone, the TV CM offer, dust and visitor arrival. Visitor arrival
 * combines checkVisitorClean, checkVisitorCondition and checkLure with times stored through
 * SystemCtrl, so visits that came due since the stored visit time are replayed in a catch-up loop.
 * The talk text, stand, telephone pulse and announce ticker move by fixed steps per frame.
 * gameHome chains the network coroutines in order, stops at the first failed result and may then
 * open a request dialog.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class HomeCtrl:MonoBehaviour
{
	/* Method */
	public void sortFurniture(bool force){
		// Clears all five index lists first; after the method, slots past each list's filled count
		// stay 0.
		int i;
		for(i = 0; i < sortedFurnitureTable.Length; i++){
			sortedFurnitureTable[i] = 0;
		}
		for(i = 0; i < sortedFurnitureWall.Length; i++){
			sortedFurnitureWall[i] = 0;
		}
		for(i = 0; i < sortedFurnitureFloor.Length; i++){
			sortedFurnitureFloor[i] = 0;
		}
		for(i = 0; i < sortedFurnitureCounter.Length; i++){
			sortedFurnitureCounter[i] = 0;
		}
		for(i = 0; i < sortedFurnitureObje.Length; i++){
			sortedFurnitureObje[i] = 0;
		}
		// placeCount[p] is both the next free slot and the final length of the list for placement
		// point p, with 0 table, 1 wall, 2 floor, 3 counter and 4 obje, as in the switch below.
		int[]	placeCount = new int[5];
		for(int point = 0; point < 5; point++){
			placeCount[point] = 0;
		}
		// row is offset by one, so row r reads furniture[r - 1]. With force false only owned
		// furniture (GetHaveFurniture above 0) is listed; force lists every examined entry.
		for(int row = 0; row < furniture.Length; row++){
			if(row <= 0){
				continue;
			}
			if(Singleton<SystemCtrl>.instance.GetHaveFurniture(row - 1) <= 0 && !force){
				continue;
			}
			// Entries whose point is outside 0..4 go into no list. Each list must have room for
			// all of its matching entries, or the write throws IndexOutOfRangeException.
			if(furniture[row - 1].point >= 0 && furniture[row - 1].point < 5){
				switch(furniture[row - 1].point){
					case 0:
						sortedFurnitureTable[placeCount[furniture[row - 1].point]] = (row - 1);
						break;
					case 1:
						sortedFurnitureWall[placeCount[furniture[row - 1].point]] = (row - 1);
						break;
					case 2:
						sortedFurnitureFloor[placeCount[furniture[row - 1].point]] = (row - 1);
						break;
					case 3:
						sortedFurnitureCounter[placeCount[furniture[row - 1].point]] = (row - 1);
						break;
					case 4:
						sortedFurnitureObje[placeCount[furniture[row - 1].point]] = (row - 1);
						break;
				}
				placeCount[furniture[row - 1].point]++;
			}
		}
		// Bubble-sorts each list ascending by sortNo, stopping as soon as a pass makes no swap,
		// with at most 1024 passes per list.
		for(int point = 0; point < 5; point++){
			for(int pass = 0; pass < 1024; pass++){
				bool	swapFlag = false;
				for(int pos = 0; pos < placeCount[point] - 1; pos++){
					// Comparisons start at slot 1, so the entry in slot 0 keeps its place and only
					// slots 1 onward are ordered. Example: sortNo values [9, 5, 3] end as [9, 3,
					// 5].
					if(pos == 0){
						continue;
					}
					int	tmp;
					switch(point){
						case	0:
							if(furniture[sortedFurnitureTable[pos]].sortNo > furniture[sortedFurnitureTable[pos + 1]].sortNo){
								tmp = sortedFurnitureTable[pos];
								sortedFurnitureTable[pos] = sortedFurnitureTable[pos + 1];
								sortedFurnitureTable[pos + 1] = tmp;
								swapFlag = true;
							}
							break;
						case 1:
							if(furniture[sortedFurnitureWall[pos]].sortNo > furniture[sortedFurnitureWall[pos + 1]].sortNo){
								tmp = sortedFurnitureWall[pos];
								sortedFurnitureWall[pos] = sortedFurnitureWall[pos + 1];
								sortedFurnitureWall[pos + 1] = tmp;
								swapFlag = true;
							}
							break;
						case 2:
							if(furniture[sortedFurnitureFloor[pos]].sortNo > furniture[sortedFurnitureFloor[pos + 1]].sortNo){
								tmp = sortedFurnitureFloor[pos];
								sortedFurnitureFloor[pos] = sortedFurnitureFloor[pos + 1];
								sortedFurnitureFloor[pos + 1] = tmp;
								swapFlag = true;
							}
							break;
						case 3:
							if(furniture[sortedFurnitureCounter[pos]].sortNo > furniture[sortedFurnitureCounter[pos + 1]].sortNo){
								tmp = sortedFurnitureCounter[pos];
								sortedFurnitureCounter[pos] = sortedFurnitureCounter[pos + 1];
								sortedFurnitureCounter[pos + 1] = tmp;
								swapFlag = true;
							}
							break;
						case 4:
							if(furniture[sortedFurnitureObje[pos]].sortNo > furniture[sortedFurnitureObje[pos + 1]].sortNo){
								tmp = sortedFurnitureObje[pos];
								sortedFurnitureObje[pos] = sortedFurnitureObje[pos + 1];
								sortedFurnitureObje[pos + 1] = tmp;
								swapFlag = true;
							}
							break;
					}
				}
				if(!swapFlag){
					break;
				}
			}
		}
	}
	private int checkVisitorClean(){
		// Measures how far the stored visit time lies after the last cleaning. Once that reaches 7
		// hours, the visitor is cleared, the visit clock restarts from now and the visitor sprite
		// is hidden. Update makes no new arrivals in the tick where this returns 1.
		var	timeSpanClean = Singleton<SystemCtrl>.instance.GetVisitTime() - Singleton<SystemCtrl>.instance.GetCleanTime();
		if(timeSpanClean.TotalSeconds >= 25200){	// 7h 25200
			Singleton<SystemCtrl>.instance.SetVisiter(0);
			Singleton<SystemCtrl>.instance.SetVisitTime(DateTime.Now);
			spriteRendererVisitor.sprite = VisitorSprite[0];
			visitorAlpha = 0f;
			spriteRendererVisitor.color = new Color(1f,1f,1f,visitorAlpha);
			return 1;
		}else{
			return 0;
		}
	}
	private	int checkVisitorCondition(){
		// Only visitors 1 through 25 can give stills; 0 or any value outside that range returns 0
		// at once.
		int currentVisiter = Singleton<SystemCtrl>.instance.GetVisiter();
		if(currentVisiter <= 0 || currentVisiter >= 26){
			return 0;
		}
		// Scans the eight still slots in order and returns the first ID that is below 41, not yet
		// owned, and whose gift condition is met; an ID of 0 or less ends the scan. Example: with
		// stillCondition 5, a record total of 4 passes, since 4 is not below 5 - 1.
		for(int ii = 0; ii < 8; ii++){
			if(visitor[currentVisiter].stillID[ii] <= 0){
				return 0;
			}
			if(visitor[currentVisiter].stillID[ii] >= 41){
				continue;
			}
			if(Singleton<SystemCtrl>.instance.GetHaveStill(visitor[currentVisiter].stillID[ii]) >= 1){
				continue;
			}
			int tmpRecordTotal = Singleton<SystemCtrl>.instance.GetGiftRecordTotal(currentVisiter);
			if(tmpRecordTotal < visitor[ Singleton<SystemCtrl>.instance.GetVisiter() ].stillCondition[ii] - 1){
				continue;
			}
			return visitor[currentVisiter].stillID[ii];
		}
		return 0;
	}
	private	bool checkLure(){
		// A lure is active only while the placed item is in 1..50 and its use count is below that
		// item's durationCount. For example, a durationCount of 3 allows counts 0, 1 and 2.
		if(Singleton<SystemCtrl>.instance.GetPutVisitItem() >= 1 && Singleton<SystemCtrl>.instance.GetPutVisitItem() < 51){
			if(Singleton<SystemCtrl>.instance.GetLureCount() >= visitItem[Singleton<SystemCtrl>.instance.GetPutVisitItem()].durationCount){
				return false;
			}else{
				return true;
			}
		}else{
			return false;
		}
	}
	/* Unity Method */
	void Update() {
		// Only decreases while positive, so it settles at or just below zero.
		if(waitPressItemStand > 0f){
			waitPressItemStand -= Time.deltaTime;
		}
		if(objUIRootManual != null && objUIRootManualOption!= null && objUIRootManual.activeInHierarchy && objUIRootManualOption.activeInHierarchy){
			// Each manual page is 842 units wide and centred at x = -page * 842, so it owns the
			// band of ±421 around that centre. Example: x = -900 lies in [-1263, -421), which
			// gives page 1. An x outside all seven bands leaves iNowPage at -1, and nothing
			// changes.
			float		fPosX   = objScrollViewManual.transform.localPosition.x;
			int			iNowPage = -1;
			for(int i = 0; i < 7; i++){
				if(fPosX >= (-i * 842) - 421 && fPosX < (-i * 842) + 421){
					iNowPage = i;
					break;
				}
			}
			// Indicators and text are redrawn only when the page changes, not on every frame of
			// scrolling.
			if(iNowPage >= 0 && iNowPage < 7 && iNowPage != pageManual){
				// Hides every page-specific extra first, so only the one set in the switch below
				// stays visible.
				objManual2L.SetActive(false);
				objManual3L.SetActive(false);
				objManual3R.SetActive(false);
				objManual4L.SetActive(false);
				for(int i = 0; i < 7; i++){
					uiSpriteManualPage[i].spriteName = "page_disable";
				}
				uiSpriteManualPage[iNowPage].spriteName = "page_enable";
				pageManual = iNowPage;
				switch(pageManual){
				case 0:
					uiLabelManualOptionMsg.text = "ARIAカンパニーへようこそ。\nお部屋をきれいにかざってお客さんをもてなしましょう。\n（絵の部分を左にスワイプすると進めます）";
					break;
				case 1:
					uiLabelManualOptionMsg.text = "アリア社長におねがいすれば\nおつかいポイントと素敵なアイテムを交換してくれます。\n※社長のお腹が減っていたらごはんをあげましょう！\nごきげんの社長なら、ちょっといいことがあるかも…？";
					break;
				case 2:
					uiLabelManualOptionMsg.text = "おつかいで揃えた家具をたのしく配置してみましょう。\nおもてなしにアイテムを設置すれば\nあの人たちに会えるかも…！";
					objManual2L.SetActive(true);
					break;
				case 3:
					uiLabelManualOptionMsg.text = "おつかいに必要なポイントはお客さんがくれます。\nでも、お部屋をキレイにしておかないと\nお客さんが来てくれなくなるかも。";
					objManual3L.SetActive(true);
					objManual3R.SetActive(true);
					break;
				case 4:
					uiLabelManualOptionMsg.text = "お得意様は思い出のかけらをくれるかも。\nメニューのアルバムからチェックしよう。";
					objManual4L.SetActive(true);
					break;
				case 5:
					uiLabelManualOptionMsg.text = "TVをタップすると何かいいことが起きるかもしれません。";
					break;
				case 6:
					uiLabelManualOptionMsg.text = "この説明はメニューのその他からいつでも見ることができます。";
					break;
				default:
					uiLabelManualOptionMsg.text = string.Empty;
					break;
				}
			}
		}
		// Runs while timeClean is positive; the two sprites animate on separate ticks of 0.25 s
		// and 0.3 s.
		if(timeClean > 0){
			waitCheckCleanAi -= Time.deltaTime;
			if(waitCheckCleanAi < 0){
					animAi++;
					// animAi values 1, 2, 3, 4 give clean1, clean2, clean1, clean0, and the cycle
					// then repeats: odd counts pick clean1, and even counts alternate through
					// (animAi / 2).
					if((animAi % 2) == 1){
						uiSpriteCleanAi.spriteName = "01_ai_long_clean1";
					}else if(((animAi / 2) % 2) == 1){
						uiSpriteCleanAi.spriteName = "01_ai_long_clean2";
					}else{
						uiSpriteCleanAi.spriteName = "01_ai_long_clean0";
					}
				waitCheckCleanAi = 0.25f;
			}
			waitCheckCleanAkari -= Time.deltaTime;
			if(waitCheckCleanAkari < 0){
					animAkari++;
					if((animAkari % 2) == 1){
						uiSpriteCleanAkari.spriteName = "akari_2_clean1";
					}else{
						uiSpriteCleanAkari.spriteName = "akari_2_clean0";
					}
				// Every sixth tick (1.8 s) mirrors the sprite's x across 0. The object is looked
				// up by name each time and must exist.
				if((animAkari % 6) == 0){
					GameObject	objSpriteCleanAkari;
					objSpriteCleanAkari = GameObject.Find("SpriteCleanAkari");
					objSpriteCleanAkari.transform.localPosition = new Vector3(objSpriteCleanAkari.transform.localPosition.x * -1,objSpriteCleanAkari.transform.localPosition.y);
				}
				waitCheckCleanAkari = 0.3f;
			}
			timeClean -= Time.deltaTime;
			// Runs on the frame timeClean crosses zero: it restores the furniture tint and the
			// cat, hides the dust, re-enables the stand and hides both cleaning sprites.
			if(timeClean <= 0){
					spriteRendererFurnitureObje.color = new Color(1f,1f,1f,1f);
					spriteRendererChair.color = new Color(1f,1f,1f,1f);
					spriteRendererFurnitureTable.color = new Color(1f,1f,1f,1f);
					objLive2DCanvasCat.SetActive(true);
					objDust1.SetActive(false);
					disableStand = false;
					uiSpriteCleanAi.alpha = 0f;
					uiSpriteCleanAkari.alpha = 0f;
			}
		}
		// Every 5 s, a stamina of 20 or more drops to 19 once 300 s have passed since the cat last
		// ate.
		waitCheckCatEnough -= Time.deltaTime;
		if(waitCheckCatEnough < 0){
			if(Singleton<SystemCtrl>.instance.GetCatStamina() >= 20){
				var	timeSpanEat = DateTime.Now - Singleton<SystemCtrl>.instance.GetCatEatTime();
				if(timeSpanEat.TotalSeconds >= 300){
					Singleton<SystemCtrl>.instance.SetCatStamina(19);
				}
			}
			waitCheckCatEnough = 5f;
		}
		// Every 0.1 s, sets the scroll arrows for whichever list is open, with the gift list
		// taking precedence. A 50-unit margin decides whether content scrolls at all and when an
		// end has been reached.
		waitCheckArrow -= Time.deltaTime;
		if(waitCheckArrow < 0){
			if(objUIRootGift.activeInHierarchy){
				if(objBaseGift.activeInHierarchy){
					// Example: content 1000 with a panel of 600 gives a bottom offset of -400.
					// Then y >= -50 shows only the down arrow, y < -350 shows only the up arrow,
					// and anything between shows both.
					if(uiScrollViewGift.bounds.size.y < uiPanelGift.height + 50){
						objArrowU.SetActive(false);
						objArrowD.SetActive(false);
					}else{
						if(uiPanelGift.clipOffset.y >= -50){
							objArrowU.SetActive(false);
							objArrowD.SetActive(true);
						}else if(uiPanelGift.clipOffset.y < -(uiScrollViewGift.bounds.size.y - uiPanelGift.height) + 50){
							objArrowU.SetActive(true);
							objArrowD.SetActive(false);
						}else{
							objArrowU.SetActive(true);
							objArrowD.SetActive(true);
						}
					}
				}
			}else if(objUIRootScrollView.activeInHierarchy && objBase.activeInHierarchy){
				// Horizontal version with clipOffset.x growing from 0. Example: content 2000 with
				// a panel of 800 shows only the right arrow below 50 and only the left arrow from
				// 1150.
				if(uiScrollView.bounds.size.x < uiPanel.width + 50){
					objArrowL.SetActive(false);
					objArrowR.SetActive(false);
				}else{
					if(uiPanel.clipOffset.x < 50){
						objArrowL.SetActive(false);
						objArrowR.SetActive(true);
					}else if(uiPanel.clipOffset.x >= uiScrollView.bounds.size.x - uiPanel.width - 50){
						objArrowL.SetActive(true);
						objArrowR.SetActive(false);
					}else{
						objArrowL.SetActive(true);
						objArrowR.SetActive(true);
					}
				}
			}
			waitCheckArrow = 0.1f;
		}
		waitCheckTimeZone -= Time.deltaTime;
		if(waitCheckTimeZone < 0){
			setTimeZone();
			waitCheckTimeZone = 60f;
		}
		// Treats GetContentsFinish as a one-shot flag: it turns off the loading indicator, then
		// clears the flag so this runs once per set.
		if (Singleton<Communicate>.instance.GetContentsFinish) {
			GameObject loading = GameObject.Find("LoadingCtrl");
			LoadingCtrl loadingCtrl = loading.GetComponent<LoadingCtrl>();
			loadingCtrl.SetNowLoading(false);
			Singleton<Communicate>.instance.GetContentsFinish = false;
		}

		// While enableResponseVisitor is set, all visitor handling is skipped, including the
		// fades.
		if(!enableResponseVisitor){
			waitCheckVisitorCondition -= Time.deltaTime;
			// Every 60 s, a visitor who still has an earnable still is held: the visit clock
			// restarts from now, and the cooldown becomes now + waitTimeVisitor plus 0 to 29 s
			// (the int Range excludes its upper bound).
			if(waitCheckVisitorCondition <= 0f){
				if(checkVisitorCondition() > 0){
					Singleton<SystemCtrl>.instance.SetVisitTime(DateTime.Now);
					Singleton<SystemCtrl>.instance.SetCoolDownTime(Singleton<SystemCtrl>.instance.GetVisitTime().AddSeconds(waitTimeVisitor));
					Singleton<SystemCtrl>.instance.SetCoolDownSec(UnityEngine.Random.Range(0, 30));
				}
				waitCheckVisitorCondition = 60f;
			}
			waitCheckCustomer -= Time.deltaTime;
			if(waitCheckCustomer <= 0f){
				if(checkVisitorClean() == 0){
					// Catch-up loop: each pass picks one visitor and moves the visit time to when
					// the cooldown ended, so several due arrivals are replayed in one frame.
					// Example with waitTimeVisitor 600 and each delay 5: 1800 s elapsed gives a
					// pick, then 1195 s gives another, then 590 s stops. Each pass moves the visit
					// time forward by waitTimeVisitor plus the delay, and a picked visitor with an
					// earnable still also stops the loop.
					while(true){
						bool	continueLoop = false;
						timeSpanVisitor = DateTime.Now - Singleton<SystemCtrl>.instance.GetVisitTime();
						if(timeSpanVisitor.TotalSeconds >= waitTimeVisitor && checkVisitorCondition() <= 0){
							TimeSpan coolDownSpan = DateTime.Now - Singleton<SystemCtrl>.instance.GetCoolDownTime().AddSeconds(Singleton<SystemCtrl>.instance.GetCoolDownSec());
							// A negative span means the random delay after the cooldown is still
							// running, so no one arrives yet.
							if(coolDownSpan.TotalSeconds < 0){
								break;
							}
							int tmpVisiter  = 0;
							// Runs at most once; the break always leaves with either the lure
							// target or a rank pick.
							while(true){
								if(checkLure()){
									int tmpLureRand;
									tmpLureRand = UnityEngine.Random.Range(0, 100);
									// specialValue is the percent chance of the lure's
									// specialTarget: a value of 30 picks it on rolls 0 to 29. A
									// target of 0 falls through to the rank roll.
									if(visitItem[Singleton<SystemCtrl>.instance.GetPutVisitItem()].specialValue > tmpLureRand){
										tmpVisiter = visitItem[Singleton<SystemCtrl>.instance.GetPutVisitItem()].specialTarget;
										if(tmpVisiter != 0){
											break;	// loop
										}
									}
								}
								int tmpVisiterRand;
								// Rank odds from one roll of 0 to 99 are A 17%, B 14%, C 19%, D
								// 25% and E 25%. indexRank is in reverse order, with 4 for A and 0
								// for E, and gives how many entries each rank draws from.
								tmpVisiterRand = UnityEngine.Random.Range(0, 100);
								if(tmpVisiterRand < 17){	// 0-16
									int tmpRank = UnityEngine.Random.Range(0,indexRank[4]);
									tmpVisiter = listRankA[tmpRank];
								}else if(tmpVisiterRand < 31){	// 17-30
									int tmpRank = UnityEngine.Random.Range(0,indexRank[3]);
									tmpVisiter = listRankB[tmpRank];
								}else if(tmpVisiterRand < 50){	// 31-49
									int tmpRank = UnityEngine.Random.Range(0,indexRank[2]);
									tmpVisiter = listRankC[tmpRank];
								}else if(tmpVisiterRand < 75){	// 50-74
									int tmpRank = UnityEngine.Random.Range(0,indexRank[1]);
									tmpVisiter = listRankD[tmpRank];
								}else{							// 75-99
									int tmpRank = UnityEngine.Random.Range(0,indexRank[0]);
									tmpVisiter = listRankE[tmpRank];
								}
								break;	// loop
							}
							// With no gift recorded yet, visitor 7 replaces whatever was picked
							// above.
							if(Singleton<SystemCtrl>.instance.GetGiftRecordTotal() <= 0){
								tmpVisiter = 7;
							}
							Singleton<SystemCtrl>.instance.SetVisiter(tmpVisiter);
							// Visitor 0 means no one: no gift is added and the telephone mark is
							// left as it is.
							if(tmpVisiter > 0){
								Singleton<SystemCtrl>.instance.AddGift(tmpVisiter);
								objTelephoneMark.SetActive(true);
							}
							// The visit time is set to when the cooldown and delay ended, not to
							// now, which lets the loop replay further due visits. The next
							// cooldown is then chained from that time.
							Singleton<SystemCtrl>.instance.SetVisitTime(Singleton<SystemCtrl>.instance.GetCoolDownTime().AddSeconds(Singleton<SystemCtrl>.instance.GetCoolDownSec()));
							spriteRendererVisitor.sprite = VisitorSprite[tmpVisiter];
							continueLoop = true;
							visitorAlpha = 0f;
							spriteRendererVisitor.color = new Color(1f,1f,1f,visitorAlpha);
							Singleton<SystemCtrl>.instance.SetCoolDownTime(Singleton<SystemCtrl>.instance.GetVisitTime().AddSeconds(waitTimeVisitor));
							if(!fastMode){
								Singleton<SystemCtrl>.instance.SetCoolDownSec(UnityEngine.Random.Range(0, 10));
							}else{
								Singleton<SystemCtrl>.instance.SetCoolDownSec(0);
							}
							Singleton<SystemCtrl>.instance.SetPressVisitor(0);
							// An inactive lure has its sprite cleared; an active one uses up one
							// count for this arrival.
							if(!checkLure()){
								spriteRendererLure.sprite = PutVisitItemSprite[0];
							}else{
								Singleton<SystemCtrl>.instance.SetLureCount();	// +
							}
							setVisitFactor();
							// Reloaded after each arrival, so later catch-up passes use the new
							// interval; fastMode keeps the current one.
							if(!fastMode){
								waitTimeVisitor = Singleton<SystemCtrl>.instance.GetWaitTimeVisitor();
							}
						}
						if(!continueLoop){
							break;
						}
					}
				}
				waitCheckCustomer = 1f;
			}
			// Fades move 0.2 per frame, so a full fade takes five frames. Outside the tutorial, a
			// visitor with an earnable still always fades in.
			if(checkVisitorCondition() >= 1 && tutorial <= 0){	// visitor must come !!
				visitorAlpha += 0.2f;
				if(visitorAlpha > 1f){
					visitorAlpha = 1f;
				}
				spriteRendererVisitor.color = new Color(1f,1f,1f,visitorAlpha);
			}else if(timeSpanVisitor.TotalSeconds < (waitTimeVisitor - 2) && visitorAlpha < 1f && Singleton<SystemCtrl>.instance.GetPressVisitor() <= 0 && tutorial <= 0){
				visitorAlpha += 0.2f;	// 1/5s
				if(visitorAlpha > 1f){
					visitorAlpha = 1f;
				}
				spriteRendererVisitor.color = new Color(1f,1f,1f,visitorAlpha);
			}else if(timeSpanVisitor.TotalSeconds >= (waitTimeVisitor - 2) && visitorAlpha > 0f && checkVisitorCondition() <= 0 || Singleton<SystemCtrl>.instance.GetPressVisitor() >= 1){
				visitorAlpha -= 0.2f;	// 1/5s
				if(visitorAlpha < 0f){
					visitorAlpha = 0f;
				}
				spriteRendererVisitor.color = new Color(1f,1f,1f,visitorAlpha);
			}
		}
		waitCMCheck -= Time.deltaTime;
		if(waitCMCheck <= 0f){
			// Every 10 s while no offer is shown: the CM offer returns after 6 hours, or once the
			// hour passes the next of 6, 12 or 18 after the hour it was last watched. Example:
			// watched at 10:xx, 12:05 qualifies; watched at 19:00, any hour before 18 qualifies.
			if(!flagCM || !objTvCm.activeInHierarchy){
				flagCM = false;
				var			timeNow = DateTime.Now;
				var			timeSpanCM = timeNow - Singleton<SystemCtrl>.instance.GetWatchCMTime();
				int			baseTimeCM = Singleton<SystemCtrl>.instance.GetWatchCMTime().Hour;
				if(timeSpanCM.TotalSeconds >= 60 * 60 * 6){	// 6 Hour
					flagCM = true;
				}else if(baseTimeCM < 6 && timeNow.Hour >= 6){
					flagCM = true;
				}else if((baseTimeCM >= 6 && baseTimeCM < 12) && timeNow.Hour >= 12){
					flagCM = true;
				}else if((baseTimeCM >= 12 && baseTimeCM < 18) && timeNow.Hour >= 18){
					flagCM = true;
				}else if(baseTimeCM >= 18 && timeNow.Hour < 18){
					flagCM = true;
				}
				if(flagCM){
					objTvCm.SetActive(true);
				}else{
					objTvCm.SetActive(false);
				}
			}
			waitCMCheck = 10f;
		}
		// telephoneTweenDir keeps the pulse direction between frames; the pulse runs only while
		// the mark is active.
		if(objTelephoneMark.activeInHierarchy){
			float	fTm = 0.01f;
			if(telephoneTweenDir > 0){
				float	scaleX = objTelephoneMark.transform.localScale.x;
				scaleX += fTm;
				objTelephoneMark.transform.localScale = new Vector3(scaleX , scaleX);
				// Pulses between 2.2 and 2.5 at 0.01 per frame.
				if(scaleX >= 2.5f){
					telephoneTweenDir = -1;
				}
			}else{
				float	scaleX = objTelephoneMark.transform.localScale.x;
				scaleX -= fTm;
				objTelephoneMark.transform.localScale = new Vector3(scaleX , scaleX);
				if(scaleX < 2.2f){
					telephoneTweenDir = 1;
				}
			}
		}
		// Every 10 s, the dust is shown once 7 hours have passed since cleaning, the same span
		// checkVisitorClean uses; the end of a cleaning run hides it again.
		waitCleanCheck -= Time.deltaTime;
		if(waitCleanCheck <= 0f){
			var	timeSpanClean = DateTime.Now - Singleton<SystemCtrl>.instance.GetCleanTime();
			if(timeSpanClean.TotalSeconds >= 60 * 60 * 7){	// 7 Hour
				objDust1.SetActive(true);
			}
			waitCleanCheck = 10f;
		}
		// Typewriter effect at 16 characters per second since timeTalk was last reset. Example: at
		// 0.5 s the first 8 characters show. Past the end, the count clamps and flagEndMsg is set,
		// and a null message leaves the label as it is. The left and cat labels below work the
		// same way.
		timeTalk += Time.deltaTime;
		int iSubLen = (int)(timeTalk * 16);
		if(strTalkMsg != null)
		{
			if(iSubLen > strTalkMsg.Length)
			{
				iSubLen = strTalkMsg.Length;
				flagEndMsg = true;
			}
			if(strTalkMsg == string.Empty)
			{
				uiLabelTalkMsg.text = string.Empty;
			}
			else
			{
				uiLabelTalkMsg.text = strTalkMsg.Substring(0, iSubLen);
			}
		}
		timeTalkLeft += Time.deltaTime;
		iSubLen = (int)(timeTalkLeft * 16);
		if(strTalkMsgLeft != null)
		{
			if(iSubLen > strTalkMsgLeft.Length)
			{
				iSubLen = strTalkMsgLeft.Length;
				flagEndMsgLeft = true;
			}
			if(strTalkMsgLeft == string.Empty)
			{
				uiLabelTalkMsgLeft.text = string.Empty;
			}
			else
			{
				uiLabelTalkMsgLeft.text = strTalkMsgLeft.Substring(0, iSubLen);
			}
		}
		timeTalkCat += Time.deltaTime;
		iSubLen = (int)(timeTalkCat * 16);
		if(strTalkMsgCat != null)
		{
			if(iSubLen > strTalkMsgCat.Length)
			{
				iSubLen = strTalkMsgCat.Length;
				flagEndMsgCat = true;
			}
			if(strTalkMsgCat == string.Empty)
			{
				uiLabelTalkMsgCat.text = string.Empty;
			}
			else
			{
				uiLabelTalkMsgCat.text = strTalkMsgCat.Substring(0, iSubLen);
			}
		}
		// The stand moves 1.5 units per frame. When enabled, it slides back to posStandInit.x and
		// the talk bubble then fades in over two frames. When disabled, it slides up to 20 units
		// right of that point while the bubble fades out.
		if (!disableStand)
		{
			if (objStand.transform.localPosition.x > posStandInit.x)
			{
				objStand.transform.localPosition = new Vector3(objStand.transform.localPosition.x - 1.5f, posStandInit.y, posStandInit.z);
			}
			else
			{
				if (uiSpriteTalk.alpha < 1f)
				{
					uiSpriteTalk.alpha += 0.5f;
				}
			}
		}
		else
		{
			if (objStand.transform.localPosition.x < posStandInit.x + 20f)
			{
				objStand.transform.localPosition = new Vector3(objStand.transform.localPosition.x + 1.5f, posStandInit.y, posStandInit.z);
			}
			if (uiSpriteTalk.alpha > 0f)
			{
				uiSpriteTalk.alpha -= 0.5f;
			}
		}
		// The announce label fades in at 0.01 per frame (about 100 frames) and then scrolls left 2
		// units per frame.
		if (uiLabelAnnounce.alpha < 1f) {
			uiLabelAnnounce.alpha += 0.01f;
		}
		if (uiLabelAnnounce.alpha >= 1f) {
			uiLabelAnnounce.transform.localPosition = new Vector3(uiLabelAnnounce.transform.localPosition.x - 2, uiLabelAnnounce.transform.localPosition.y);
			if (!GetMenuEnable())
			{
				// Restarts only while the menu is disabled. For 10 characters the limit is -(12 *
				// 64) - 1080 = -1848; past it, the label turns transparent, returns to
				// initAnnounceX and SetAnnounce loads the next text.
				if (uiLabelAnnounce.transform.localPosition.x < -(uiLabelAnnounce.text.Length + 2)*64 - 1080) {
					uiLabelAnnounce.alpha = 0;
					uiLabelAnnounce.transform.localPosition = new Vector3 (initAnnounceX, uiLabelAnnounce.transform.localPosition.y);
					SetAnnounce ();
				}
			}

		}

	}

	// Add By Network
	IEnumerator gameHome()
	{
		// Resist runs only when no GUID is stored, and the GUID is saved only on result 1. Each
		// later step also needs result 1, and the first failure logs and ends the coroutine.
		if (Singleton<SystemCtrl> .instance.GetGuid () == string.Empty) 
		{
			Coroutine routineResist = StartCoroutine (Singleton<Communicate> .instance.Resist ());
			yield return routineResist;
			if (Singleton<Communicate> .instance.GetResult () != 1) {
				Debug.Log ("Resist Error");
				yield break;
			} else {
				//Save Guid
				Singleton<SystemCtrl> .instance.SetGuid (Singleton<Communicate> .instance.GetGuid ());		
			}
		}


		Coroutine routineLogin = StartCoroutine (Singleton<Communicate> .instance.Login ());
		yield return routineLogin;
		if (Singleton<Communicate> .instance.GetResult() != 1) 
		{
			Debug.Log ("Login Error");
			yield break;
		}


		Coroutine routineGamehome = StartCoroutine (Singleton<Communicate> .instance.Gamehome ());
		yield return routineGamehome;
		if (Singleton<Communicate> .instance.GetResult() != 1) 
		{
			Debug.Log ("Gamehome Error");
			yield break;
		}

		// Counts the owned stills among IDs 0 to 40 and sends that number.
		int albumCnt = 0;
		for (int ii = 0; ii < 41; ii++) {
			if (Singleton<SystemCtrl>.instance.GetHaveStill (ii) >= 1) {
				albumCnt++;
			}
		}
			

		Coroutine routineSetHaveAlbum = StartCoroutine (Singleton<Communicate> .instance.SetHaveAlbum (albumCnt));
		yield return routineSetHaveAlbum;
		if (Singleton<Communicate> .instance.GetResult() != 1) 
		{
			Debug.Log ("SetHaveAlbum Error");
			yield break;
		}

		// Continues whatever the result; the open flags read below come from Communicate.
		Coroutine routineGetPopupOnOff = StartCoroutine (Singleton<Communicate> .instance.GetPopupOnOff ());
		yield return routineGetPopupOnOff;

		int popupInterval = 5;
		// A request is considered only on every fifth startup (a count divisible by 5, including
		// 0), outside the tutorial and with no dialog showing.
		if (doTutorial <= 0 && !GetDialogDrawing() && Singleton<SystemCtrl>.instance.GetStartupCount() % popupInterval == 0) {
			if (Singleton<Communicate>.instance.GetOpenReview() >= 1 && Singleton<Communicate>.instance.GetOpenResist() >= 1) {
				if (Singleton<SystemCtrl>.instance.GetGoneReview() <= 0 && Singleton<SystemCtrl>.instance.GetGoneResist() <= 0) {
	                // When both offers are open and neither is done, a coin flip picks review.
	                // Otherwise the resist offer is used, and it is skipped if furniture 28 is
	                // already owned, leaving no dialog.
	                if (UnityEngine.Random.Range (0, 2) < 1) {
						objMsgFooterReview.SetActive(true);
						objMsgRequestReview.SetActive(true);
						firstRequest = 1;
						objPresentIcon.GetComponent<UISprite>().spriteName = "pt20000";
	                } else {
	                    if (Singleton<SystemCtrl>.instance.GetHaveFurniture(28) <= 0) {
							objMsgFooterResist.SetActive(true);
							objMsgRequestResist.SetActive(true);
		                    firstRequest = 2;
							objPresentIcon.GetComponent<UISprite>().spriteName = "Furniture_28";
	                    }
	                }
				}
            } else if (Singleton<Communicate>.instance.GetOpenReview() >= 1 && Singleton<SystemCtrl>.instance.GetGoneReview() <= 0) {
				objMsgFooterReview.SetActive(true);
				objMsgRequestReview.SetActive(true);
				firstRequest = 1;
				objPresentIcon.GetComponent<UISprite>().spriteName = "pt20000";
            } else if (Singleton<Communicate>.instance.GetOpenResist() >= 1 && Singleton<SystemCtrl>.instance.GetGoneResist() <= 0 && Singleton<SystemCtrl>.instance.GetHaveFurniture(28) <= 0) {
				objMsgFooterResist.SetActive(true);
				objMsgRequestResist.SetActive(true);
                firstRequest = 2;
				objPresentIcon.GetComponent<UISprite>().spriteName = "Furniture_28";
            }
			// firstRequest 1 or 2 opens the TV dialog with its CM and TV images and its normal
			// footer hidden, so only the chosen request shows.
			if (firstRequest > 0) {
				objMsgHead_DialogTV.SetActive(false);
				objImageCM.SetActive(false);
				objImageTV.SetActive(false);
				objMsgFooter.SetActive(false);
				objBlackBeforeCat.SetActive(true);
				objUIRootDialogTV.SetActive(true);
			}
		}
	}

	// End By Network
	// Add Date 2016.03.09
	private	void setLure(){
		// Shows the placed item's sprite only while checkLure reports the lure active; no item or
		// a used-up lure shows sprite 0.
		if(Singleton<SystemCtrl>.instance.GetPutVisitItem() <= 0){
			this.spriteRendererLure.sprite = PutVisitItemSprite[0];
			return;
		}
		if(!checkLure()){
			this.spriteRendererLure.sprite = PutVisitItemSprite[0];
		}else{	// 0706
			int	tmpPutItem = Singleton<SystemCtrl>.instance.GetPutVisitItem();
			if(tmpPutItem <= 0){
				this.spriteRendererLure.sprite = PutVisitItemSprite[0];
			}else{
				this.spriteRendererLure.sprite = PutVisitItemSprite[tmpPutItem];
			}
		}
	}
	private void setMenuImage(int menuType){
		// menuType 1 gives the back look; every other value gives the menu look.
		string	spriteName = "common_button_to3f";
		switch(menuType){
		case 0:
		default:
			uiLabelMenu.text = "MENU";
			break;
		case 1:
			spriteName = "common_button_back";
			uiLabelMenu.text = "BACK";
			break;
		}
		// All four button states get the same sprite, so hover and press keep this look.
		uiSpriteButtonMenu.spriteName = spriteName;
		uiButtonMenu.normalSprite     = spriteName;
		uiButtonMenu.hoverSprite      = spriteName;
		uiButtonMenu.pressedSprite    = spriteName;
		uiButtonMenu.disabledSprite   = spriteName;
	}

	// Add By 2016.08.09 Already Loaded Live2DModel
	public void SetLoadLive2DModelFinish()
	{
		// GetLoadingLive2DModel reads this flag and returns false from here on.
		loadingLive2DModel = false;
	}
	public bool GetLoadingLive2DModel()
	{
		return loadingLive2DModel;
	}
	// Add By Network
	IEnumerator UpdateTapCount (string type)
	{
		// Sends one tap record of the given type; a failed result is only logged.
		Coroutine routineSetTapCount = StartCoroutine (Singleton<Communicate> .instance.SetTapCount (type));
		yield return routineSetTapCount;
		if (Singleton<Communicate> .instance.GetResult() != 1) 
		{
			Debug.Log ("UpdateTapCount Error" + ":" + type);
			yield break;
		}
	}
}
