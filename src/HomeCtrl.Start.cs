/*
 * Prepares the home scene when Unity first starts this component. It caches scene objects and
 * components into HomeCtrl fields, parses the visitor, stand, furniture, visit-item and album CSV
 * text assets into arrays, and derives index lists from them. Each CSV skips its first line as a
 * header and reads fields by column position. The parsed data feeds later steps in a fixed order:
 * visit items and furniture are sorted first, the shop list sortedShopItem is built from those
 * sorted indices, and the put-item slots then read furniture power and sprites. After that the
 * method applies saved state from SystemCtrl, may start the Tutorial coroutine, and finally starts
 * gameHome.
 */
using UnityEngine;
using System;

// ライブ２ＤはLive2DCanvasの値でポジションを調整する。
// 他は親の値

public partial class HomeCtrl : MonoBehaviour
{
	void Start()
	{
		// GameObject.Find returns only active objects, so every object named in this block must be
		// active when the scene starts. If one is missing, the call returns null and the chained
		// GetComponent throws, which ends Start early.
		GameObject objWebView = GameObject.Find("WebViewAmoad");
		webViewAmoad = objWebView.GetComponent<WebViewAmoad>();
		spriteRendererStand = GameObject.Find("StandResponse").GetComponent<SpriteRenderer>();
		spriteRendererChair = GameObject.Find("Chair").GetComponent<SpriteRenderer>();
		spriteRendererLure = GameObject.Find("Lure").GetComponent<SpriteRenderer>();
		spriteRendererFurnitureTable = GameObject.Find("Furniture_Table").GetComponent<SpriteRenderer>();
		spriteRendererFurnitureFloor = GameObject.Find("Furniture_Floor").GetComponent<SpriteRenderer>();
		spriteRendererFurnitureObje = GameObject.Find("Furniture_Obje").GetComponent<SpriteRenderer>();
		spriteRendererFurnitureWall = GameObject.Find("Furniture_Wall").GetComponent<SpriteRenderer>();
		spriteRendererFurnitureCounter = GameObject.Find("Furniture_Counter").GetComponent<SpriteRenderer>();
		objLive2DCanvasCat = GameObject.Find("Live2D_Canvas_Cat");

		Debug.Log("HomeCtrl Start");

		// Seven slots, filled from ManualPage0 through ManualPage6 in the scene scan below; a page
		// missing from the scene leaves its slot null.
		uiSpriteManualPage = new UISprite[7];

		int i;
		int j;
		string[]	rowStr;

		setBanner();
		Singleton<SoundPlayerVoiceStand>.instance.initHomeCtrl();

		// indexRank holds one fill counter per frequency rank, from 0 for E up to 5 for S; each
		// counter is also the next free slot in that rank's list.
		indexRank = new int[6];
		for(i = 0; i < 6; i++) {
			indexRank[i] = 0;
		}
		// Each rank list has 26 slots and stores visitor indices. Slots past a rank's counter stay
		// 0, so the counter, not the array length, tells how many entries are real.
		listRankE = new int[26];
		listRankD = new int[26];
		listRankC = new int[26];
		listRankB = new int[26];
		listRankA = new int[26];
		listRankS = new int[26];
		for(i = 0; i < 26; i++) {
			listRankE[i] = 0;
			listRankD[i] = 0;
			listRankC[i] = 0;
			listRankB[i] = 0;
			listRankA[i] = 0;
			listRankS[i] = 0;
		}

		fastMode = false;
		Destroy(GameObject.Find("ButtonFast"));
		
		// Width is computed in integers as height times 1920 divided by 1080, plus one. For a
		// 1080-pixel-high screen that gives 1921, and for 720 it gives 1282400/1080 = 1280, plus
		// one = 1281; the division truncates before the one is added.
		still = new Texture2D(Screen.height * 1920 / 1080 + 1, Screen.height);
		drawStillID = -1;
		SetStill(drawStillID);

		string dataStr;
		string[] lineStr;
		// RemoveEmptyEntries drops blank lines, including the empty piece between \r and \n in
		// CRLF text. It also drops empty fields, so a row with an empty cell between two commas
		// shifts every later column left by one.
		System.StringSplitOptions SplitOptions = StringSplitOptions.RemoveEmptyEntries;
		char[]	sepaLine = {'\n','\r'};
		char[]	sepaComma = {','};

		uiAtlasHomeAlbumIcons = PrefabHomeAlbumIcons.GetComponent<UIAtlas>();

		ChangeStand();

		// The visitor SpriteRenderer is fetched before checkVisitorClean runs, and it is given its
		// sprite from VisitorSprite further down.
		GameObject g = GameObject.Find("Customer1");
		spriteRendererVisitor = g.GetComponent<SpriteRenderer>();
		checkVisitorClean();

		objGoodsTable = GameObject.Find("Goods_Table");
		objGoodsWall = GameObject.Find("Goods_Wall");
		objGoodsFloor = GameObject.Find("Goods_Floor");
		objGoodsCounter = GameObject.Find("Goods_Counter");
		objGoodsObje = GameObject.Find("Goods_Obje");

		dataStr = DataVisitor.text;
	
		lineStr = dataStr.Split(sepaLine, SplitOptions);

		Debug.Log("HomeCtrl p20");

		// Row 0 is a header and is skipped. The array gets lineStr.Length slots, one more than the
		// data rows, so its last slot stays null. A file with fewer than two lines leaves visitor
		// unassigned.
		if (lineStr.Length >= 2)
		{
			visitor = new Visitor[lineStr.Length];
			for (i = 0; i < lineStr.Length; i++)
			{
				if (i > 0)
				{
					visitor[i - 1] = new Visitor();
					rowStr = lineStr[i].Split(sepaComma, SplitOptions);
					visitor[i - 1].name = rowStr[0];
					visitor[i - 1].frequency = int.Parse(rowStr[1]);
					// frequency picks the rank list: 0 goes to E, 1 to D and so on up to 5 for S.
					// For example, file row 3 (visitor index 2) with frequency 4 is written to
					// listRankA[indexRank[4]], and indexRank[4] then grows by one. A frequency
					// outside 0..5 is kept on the visitor but placed in no rank list.
					switch (visitor[i - 1].frequency)
					{
						case 0:
							listRankE[indexRank[0]] = i - 1;
							indexRank[0]++;
							break;
						case 1:
							listRankD[indexRank[1]] = i - 1;
							indexRank[1]++;
							break;
						case 2:
							listRankC[indexRank[2]] = i - 1;
							indexRank[2]++;
							break;
						case 3:
							listRankB[indexRank[3]] = i - 1;
							indexRank[3]++;
							break;
						case 4:
							listRankA[indexRank[4]] = i - 1;
							indexRank[4]++;
							break;
						case 5:
							listRankS[indexRank[5]] = i - 1;
							indexRank[5]++;
							break;
					}
					visitor[i - 1].pt = int.Parse(rowStr[2]);
					visitor[i - 1].visitorItem	= int.Parse(rowStr[3]);
					
					// Columns 4 onward hold eight pairs of still ID and still condition, read
					// alternately, so the last field read is column 19. A visitor row therefore
					// needs at least 20 fields; with fewer, indexing rowStr throws
					// IndexOutOfRangeException.
					int cnt = 4;
					for( j = 0; j < 8; j++) {
						visitor[i - 1].stillID[j] = int.Parse(rowStr[cnt]);++cnt;
						visitor[i - 1].stillCondition[j] = int.Parse(rowStr[cnt]);++cnt;
					}
				}
			}
		}

		dataStr = DataStand.text;
		lineStr = dataStr.Split(sepaLine, SplitOptions);
		// Unlike the other tables, there is no two-line check here. A header-only file yields a
		// one-slot array with nothing filled in, and as above the last slot is always null.
		stand = new Stand[lineStr.Length];
		for (i = 0; i < lineStr.Length; i++)
		{
			if (i > 0) {
				stand[i - 1] = new Stand();
				rowStr = lineStr[i].Split(sepaComma, SplitOptions);
				stand[i - 1].name = rowStr[0];
				stand[i - 1].path = rowStr[1];
			}
		}

		dataStr = DataFurniture.text;
		lineStr = dataStr.Split(sepaLine, SplitOptions);
		// cntPoint counts furniture per placement point 0..4 so that each sortedFurniture array
		// can be sized exactly. A point outside that range is stored on the item but counted
		// nowhere.
		int[] cntPoint = new int[5];
		for (j = 0; j < 5; j++)
		{
			cntPoint[j] = 0;
		}
		if (lineStr.Length >= 2)
		{
			furniture = new Furniture[lineStr.Length];
			for (i = 0; i < lineStr.Length; i++)
			{
				if (i > 0)
				{
					furniture[i - 1] = new Furniture();
					rowStr = lineStr[i].Split(sepaComma, SplitOptions);
					furniture[i - 1].sortNo = int.Parse(rowStr[0]);
					furniture[i - 1].name = rowStr[1];
					furniture[i - 1].text = rowStr[2];
					furniture[i - 1].power = int.Parse(rowStr[3]);
					furniture[i - 1].point = int.Parse(rowStr[4]);
					furniture[i - 1].price = int.Parse(rowStr[5]);

					if ((furniture[i - 1].point >= 0) && (furniture[i - 1].point < 5))
					{
						cntPoint[furniture[i - 1].point]++;
					}

					// Columns 6 and 7 are the item's two comment strings, so a furniture row needs
					// at least 8 fields.
					int cnt = 6;
					for (j = 0; j < 2; j++) {
						furniture[i - 1].comment[j] = rowStr[cnt];++cnt;
					}
				}
			}
			// Point maps to array as 0 table, 1 wall, 2 floor, 3 counter and 4 obje, the same slot
			// numbers GetPutItem is read with further down. All five arrays are sized before
			// sortFurniture(true) runs.
			sortedFurnitureTable = new int[cntPoint[0]];
			sortedFurnitureWall = new int[cntPoint[1]];
			sortedFurnitureFloor = new int[cntPoint[2]];
			sortedFurnitureCounter = new int[cntPoint[3]];
			sortedFurnitureObje = new int[cntPoint[4]];
			sortFurniture(true);
		}
		dataStr = DataVisitItem.text;
		lineStr = dataStr.Split(sepaLine, SplitOptions);
		if (lineStr.Length >= 2)
		{
			visitItem = new VisitItem[lineStr.Length];
			for (i = 0; i < lineStr.Length; i++)
			{
				if (i > 0)
				{
					visitItem[i - 1] = new VisitItem();
					rowStr = lineStr[i].Split(sepaComma, SplitOptions);
					visitItem[i - 1].sortNo = int.Parse(rowStr[0]);
					visitItem[i - 1].name = rowStr[1];
					visitItem[i - 1].durationCount = int.Parse(rowStr[2]);
					visitItem[i - 1].specialTarget = int.Parse(rowStr[3]);
					visitItem[i - 1].specialValue = int.Parse(rowStr[4]);
					visitItem[i - 1].power = int.Parse(rowStr[5]);
					visitItem[i - 1].price = int.Parse(rowStr[6]);
					visitItem[i - 1].notForSale = int.Parse(rowStr[7]);
					// Columns 8 and 9 are the two comments, so a visit-item row needs at least 10
					// fields.
					for (j = 0; j < 2; j++) {
						visitItem[i - 1].comment[j] = rowStr[8 + j];
					}
				}
			}

			// sortedVisitItem starts as the identity order 0..n-1 over the n data rows. The two
			// bubble sorts below rearrange these indices and never move the visitItem entries
			// themselves.
			sortedVisitItem = new int[lineStr.Length - 1];
			for (i = 0; i < (lineStr.Length - 1); i++)
			{
				sortedVisitItem[i] = i;
			}
			// This is a bubble sort by ascending sortNo that stops at the first pass with no swap.
			// Example: with sortNo 30, 10 and 20 for items 0, 1 and 2, the first pass turns
			// [0,1,2] into [1,0,2] and then [1,2,0]; the second pass swaps nothing and ends the
			// loop. The cap of 1024 passes fully sorts up to 1025 entries, since n entries need at
			// most n-1 passes. Equal sortNo values are never swapped, so ties keep file order.
			for (j = 0; j < (8 * 128); j++)
			{
				bool	swapFlag;

				swapFlag = false;
				for (i = 1; i < (lineStr.Length - 1); i++)
				{
					if (visitItem[sortedVisitItem[i - 1]].sortNo > visitItem[sortedVisitItem[i]].sortNo)
					{
						int	tmp;

						tmp = sortedVisitItem[i - 1];
						sortedVisitItem[i - 1] = sortedVisitItem[i];
						sortedVisitItem[i] = tmp;
						swapFlag = true;
					}
				}
				if (swapFlag == false)
				{
					break;
				}
			}
			// A second bubble sort moves every item named "-" behind all named ones. It swaps only
			// a "-" that is followed by a non-"-", so each group keeps the sortNo order from the
			// first sort.
			for (j = 0; j < (8 * 128); j++)
			{
				bool	swapFlag;

				swapFlag = false;
				for (i = 1; i < (lineStr.Length - 1); i++)
				{
					if ((visitItem[sortedVisitItem[i - 1]].name == "-") && (visitItem[sortedVisitItem[i]].name != "-"))
					{
						int	tmp;

						tmp = sortedVisitItem[i - 1];
						sortedVisitItem[i - 1] = sortedVisitItem[i];
						sortedVisitItem[i] = tmp;
						swapFlag = true;
					}
				}
				if (swapFlag == false)
				{
					break;
				}
			}
		}

		dataStr = DataAlbum.text;
		lineStr = dataStr.Split(sepaLine, SplitOptions);
		if (lineStr.Length >= 2)
		{
			// Only the first column, the name, is read for each album row, and the array again has
			// one trailing null slot.
			album = new Album[lineStr.Length];
			for (i = 0; i < lineStr.Length; i++)
			{
				if (i > 0)
				{
					album[i - 1] = new Album();
					rowStr = lineStr[i].Split(sepaComma, SplitOptions);
					album[i - 1].name = rowStr[0];
				}
			}
		}

		// sortedShopItem gathers the shop listing in display order, and indexShop ends as the
		// number of filled slots. Visit items are stored as their plain index and furniture as
		// index plus 10000, so a value of 10000 or more marks furniture; for example, furniture 7
		// is stored as 10007.
		indexShop = 0;
		sortedShopItem = new int[102];
		// Only the first 51 entries of the sorted order are examined, so sortedVisitItem must have
		// at least 51 entries. An index is listed when it is in 1..50, notForSale is 0 or less and
		// sortNo is below 1000, so index 0 is never listed. Since "-" items were sorted to the
		// end, they are reached only when fewer than 51 named items precede them.
		for (i = 0; i < 51; i++)
		{
			if ((sortedVisitItem[i] > 0) && (sortedVisitItem[i] < 51))
			{
				if ((visitItem[sortedVisitItem[i]].notForSale <= 0) && (visitItem[sortedVisitItem[i]].sortNo < 1000))
				{
					sortedShopItem[indexShop] = sortedVisitItem[i];
					indexShop++;
				}
			}
		}
		// Furniture is appended one category at a time in the order table, wall, floor, counter,
		// obje, each in its sortedFurniture order. An entry is listed when its index is in 1..50,
		// its sortNo is below 1000 and its price is above 0.
		for (i = 0; i < sortedFurnitureTable.Length; i++)
		{
			if ((sortedFurnitureTable[i] > 0) && (sortedFurnitureTable[i] < 51))
			{
				if ((furniture[sortedFurnitureTable[i]].sortNo < 1000) && (furniture[sortedFurnitureTable[i]].price > 0))
				{
					sortedShopItem[indexShop] = sortedFurnitureTable[i] + 10000;
					indexShop++;
				}
			}
		}
		for (i = 0; i < sortedFurnitureWall.Length; i++)
		{
			if ((sortedFurnitureWall[i] > 0) && (sortedFurnitureWall[i] < 51))
			{
				if ((furniture[sortedFurnitureWall[i]].sortNo < 1000) && (furniture[sortedFurnitureWall[i]].price > 0))
				{
					sortedShopItem[indexShop] = sortedFurnitureWall[i] + 10000;
					indexShop++;
				}
			}
		}
		for (i = 0; i < sortedFurnitureFloor.Length; i++)
		{
			if ((sortedFurnitureFloor[i] > 0) && (sortedFurnitureFloor[i] < 51))
			{
				if ((furniture[sortedFurnitureFloor[i]].sortNo < 1000) && (furniture[sortedFurnitureFloor[i]].price > 0))
				{
					sortedShopItem[indexShop] = sortedFurnitureFloor[i] + 10000;
					indexShop++;
				}
			}
		}
		for (i = 0; i < sortedFurnitureCounter.Length; i++)
		{
			if ((sortedFurnitureCounter[i] > 0) && (sortedFurnitureCounter[i] < 51))
			{
				if ((furniture[sortedFurnitureCounter[i]].sortNo < 1000) && (furniture[sortedFurnitureCounter[i]].price > 0))
				{
					sortedShopItem[indexShop] = sortedFurnitureCounter[i] + 10000;
					indexShop++;
				}
			}
		}
		for (i = 0; i < sortedFurnitureObje.Length; i++)
		{
			if ((sortedFurnitureObje[i] > 0) && (sortedFurnitureObje[i] < 51))
			{
				if ((furniture[sortedFurnitureObje[i]].sortNo < 1000) && (furniture[sortedFurnitureObje[i]].price > 0))
				{
					sortedShopItem[indexShop] = sortedFurnitureObje[i] + 10000;
					indexShop++;
				}
			}
		}
		// sortFurniture is called again, with false, only after the shop list has read all five
		// sortedFurniture arrays.
		sortFurniture(false);

		objStand = GameObject.Find("Live2D_Canvas_Stand");
		posStandInit = objStand.transform.localPosition;
		disableStand = false;
		
		// Resources.FindObjectsOfTypeAll also returns inactive objects, unlike GameObject.Find, so
		// hidden dialogs and menus can be resolved in this scan; it can also return prefab assets
		// and other non-scene objects. Matching is by name only, so when two objects share a name
		// the one met last wins, and a name that is not found leaves its field unset.
		GameObject[] rootObjs = Resources.FindObjectsOfTypeAll<GameObject>();
		foreach (GameObject o in rootObjs)
		{
			if (o.name == "UI Root_Menu")
			{
				objUIRootMenu = o;
			}
			else if (o.name == "UI Root_ScrollView")
			{
				objUIRootScrollView = o;
			}
			else if (o.name == "UI Root_Dialog_TV")
			{
				objUIRootDialogTV = o;
			}
			else if (o.name == "UI Root_Dialog_YesNo")
			{
				objUIRootDialogYesNo = o;
			}
			else if (o.name == "UI Root_Dialog_Ok")
			{
				objUIRootDialogOk = o;
			}
			else if (o.name == "UI Root_Dialog_Basic")
			{
				objUIRootDialogBasic = o;
			}
			else if (o.name == "UI Root_Config")
			{
				objUIRootConfig = o;
			}
			else if (o.name == "UI Root_Gift")
			{
				objUIRootGift = o;
			}
			else if (o.name == "UI Root_Manual")
			{
				objUIRootManual = o;
			}
			else if (o.name == "UI Root_ManualOption")
			{
				objUIRootManualOption = o;
			}
			else if ((o.name == "ButtonYes") || (o.name == "ButtonNo"))
			{
				GameObject g2;
				UILabel	uiLabel;
				
				g2 = Instantiate(PrefabItemLabel);
				uiLabel = g2.GetComponent<UILabel>();
				uiLabel.fontSize = 48;
				uiLabel.depth = 11002;
				uiLabel.spacingX = 0;
				if (o.name == "ButtonYes")
				{
					uiLabel.text = "はい";
				}
				else
				{
					uiLabel.text = "いいえ";
				}
				// The parent is set before the local position and scale, so both values are
				// relative to the button.
				g2.transform.parent = o.transform;
				g2.transform.localPosition = new Vector3(0.0f, -2.5f);
				g2.transform.localScale = new Vector3(1.0f, 1.0f);
				g2.name = "LabelYN" + o.name;
			}
			else if (o.name == "PresentIcon")
			{
				objPresentIcon = o;
			}
			else if (o.name == "MsgRequestReview")
			{
				objMsgRequestReview = o;
			}
			else if (o.name == "MsgRequestResist")
			{
				objMsgRequestResist = o;
			}
			else if (o.name == "MsgFooter")
			{
				objMsgFooter = o;
			}
			else if (o.name == "MsgFooterReview")
			{
				objMsgFooterReview = o;
			}
			else if (o.name == "MsgFooterResist")
			{
				objMsgFooterResist = o;
			}
			else if (o.name == "SpriteCleanAi")
			{
				uiSpriteCleanAi = o.GetComponent<UISprite>();
			}
			else if (o.name == "SpriteCleanAkari")
			{
				uiSpriteCleanAkari = o.GetComponent<UISprite>();
			}
			else if (o.name == "SpriteVisitor")
			{
				objSpriteVisitor = o;
			}
			else if (o.name == "SpriteStandVisitResponse")
			{
				uiSpriteStandVisitResponse = o.GetComponent<UISprite>();
			}
			else if (o.name == "SpriteFurnitureTable")
			{
				uiSpriteFurnitureTable = o.GetComponent<UISprite>();
			}
			else if (o.name == "SpriteFurnitureObje")
			{
				uiSpriteFurnitureObje = o.GetComponent<UISprite>();
			}
			else if (o.name == "SpriteFurnitureFloor")
			{
				uiSpriteFurnitureFloor = o.GetComponent<UISprite>();
			}
			else if (o.name == "SpriteFurnitureWall")
			{
				uiSpriteFurnitureWall = o.GetComponent<UISprite>();
			}
			else if (o.name == "SpriteFurnitureFrame")
			{
				uiSpriteFurnitureFrame = o.GetComponent<UISprite>();
			}
			else if (o.name == "SpriteLure")
			{
				uiSpriteLure = o.GetComponent<UISprite>();
			}
			else if (o.name == "SpriteBackground")
			{
				uiSpriteBackground = o.GetComponent<UISprite>();
			}
			else if (o.name == "SpriteBackgroundFrame")
			{
				uiSpriteBackgroundFrame = o.GetComponent<UISprite>();
			}
			else if (o.name == "SpriteVisitor")
			{
				uiSpriteVisitor = o.GetComponent<UISprite>();
			}
			else if (o.name == "Base_Dialog_YesNo")
			{
				objBaseDialogYesNo = o;
			}
			else if (o.name == "Base_Dialog_Ok")
			{
				objBaseDialogOk = o;
			}
			else if (o.name == "Base_Dialog_Basic_Msg")
			{
				objBaseDialogBasic = o;
			}
			else if (o.name == "ButtonManual")
			{
				objButtonConfigManual = o;
			}
			else if (o.name == "ButtonSocial")
			{
				objButtonConfigSocial = o;
			}
			else if (o.name == "ButtonOfficialWebSite")
			{
				objButtonConfigOfficialWebSite = o;
			}
			else if (o.name == "ButtonReview")
			{
				objButtonConfigReview = o;
			}
			else if (o.name == "ButtonConfigAdvice")
			{
				objButtonConfigAdvice = o;
			}
			else if (o.name == "ButtonSupport")
			{
				objButtonConfigSupport = o;
			}
			else if (o.name == "LabelBtnConfigAdvice")
			{
				objLabelBtnConfigAdvice = o;
				uiLabelBtnConfigAdvice = o.GetComponent<UILabel>();
			}
			else if (o.name == "LabelBtnConfigSupport")
			{
				objLabelBtnConfigSupport = o;
			}
			else if (o.name == "ButtonShop")
			{
				objButtonShop = o;
			}
			else if (o.name == "ButtonMakeover")
			{
				objButtonMakeover = o;
			}
			else if (o.name == "ButtonChange")
			{
				objButtonChange = o;
			}
			else if (o.name == "ButtonAlbum")
			{
				objButtonAlbum = o;
			}
			else if (o.name == "ButtonAdvice")
			{
				objButtonAdvice = o;
			}
			else if (o.name == "ButtonConfig")
			{
				objButtonConfig = o;
			}
			else if (o.name == "ButtonMenu")
			{
				objButtonMenu = o;
				uiSpriteButtonMenu = o.GetComponent<UISprite>();
				uiButtonMenu = o.GetComponent<UIButton>();
			}
			else if (o.name == "LabelMenu")
			{
				uiLabelMenu = o.GetComponent<UILabel>();
			}
			else if (o.name == "ManualOption_Msg")
			{
				uiLabelManualOptionMsg = o.GetComponent<UILabel>();
			}
			else if (o.name == "Manual2_L")
			{
				objManual2L = o;
			}
			else if (o.name == "Manual3_L")
			{
				objManual3L = o;
			}
			else if (o.name == "Manual3_R")
			{
				objManual3R = o;
			}
			else if (o.name == "Manual4_L")
			{
				objManual4L = o;
			}
			else if (o.name == "ManualPage0")
			{
				uiSpriteManualPage[0] = o.GetComponent<UISprite>();
			}
			else if (o.name == "ManualPage1")
			{
				uiSpriteManualPage[1] = o.GetComponent<UISprite>();
			}
			else if (o.name == "ManualPage2")
			{
				uiSpriteManualPage[2] = o.GetComponent<UISprite>();
			}
			else if (o.name == "ManualPage3")
			{
				uiSpriteManualPage[3] = o.GetComponent<UISprite>();
			}
			else if (o.name == "ManualPage4")
			{
				uiSpriteManualPage[4] = o.GetComponent<UISprite>();
			}
			else if (o.name == "ManualPage5")
			{
				uiSpriteManualPage[5] = o.GetComponent<UISprite>();
			}
			else if (o.name == "ManualPage6")
			{
				uiSpriteManualPage[6] = o.GetComponent<UISprite>();
			}
			else if (o.name == "ScrollView_Manual")
			{
				objScrollViewManual = o;
			}
			else if (o.name == "Arrow_L")
			{
				objArrowL = o;
			}
			else if (o.name == "Arrow_R")
			{
				objArrowR = o;
			}
			else if (o.name == "Arrow_U")
			{
				objArrowU = o;
			}
			else if (o.name == "Arrow_D")
			{
				objArrowD = o;
			}
			else if (o.name == "ScrollView")
			{
				objScrollView = o;
			}
			else if (o.name == "ScrollView_Gift")
			{
				objScrollViewGift = o;
			}
			else if (o.name == "Image_CM")
			{
				objImageCM = o;
			}
			else if (o.name == "Image_TV")
			{
				objImageTV = o;
			}
			else if (o.name == "TV_Hologram")
			{
				objTVHologram = o;
			}
			else if (o.name == "Base")
			{
				objBase = o;
			}
			else if (o.name == "BaseLong")
			{
				objBaseLong = o;
			}
			else if (o.name == "Base_Gift")
			{
				objBaseGift = o;
			}
			else if (o.name == "Camera_ScrollView")
			{
				objCameraScrollView = o;
			}
			else if (o.name == "BlackCurtain")
			{
				objBlackCurtain = o;
			}
			else if (o.name == "Black")
			{
				objBlack = o;
			}
			else if (o.name == "BlackBeforeStand")
			{
				objBlackBeforeStand = o;
			}
			else if (o.name == "BlackBeforeCat")
			{
				objBlackBeforeCat = o;
			}
			else if (o.name == "Black_Dialog_YesNo")
			{
				objBlackDialogYesNo = o;
			}
			else if (o.name == "Black_Dialog_Ok")
			{
				objBlackDialogOk = o;
			}
			else if (o.name == "Black_Dialog_Basic")
			{
				objBlackDialogBasic = o;
			}
			else if (o.name == "Title_ScrollView")
			{
				objTitleScrollView = o;
			}
			else if (o.name == "Supply")
			{
				objSupply = o;
			}
			else if (o.name == "CategorySupplyName")
			{
				objCategorySupplyName = o;
			}
			else if (o.name == "MakeoverNameTable")
			{
				objMakeoverNameTable = o;
			}
			else if (o.name == "MakeoverNameFloor")
			{
				objMakeoverNameFloor = o;
			}
			else if (o.name == "MakeoverNameWall")
			{
				objMakeoverNameWall = o;
			}
			else if (o.name == "MakeoverNameCounter")
			{
				objMakeoverNameCounter = o;
			}
			else if (o.name == "MakeoverNameObje")
			{
				objMakeoverNameObje = o;
			}
			else if (o.name == "CategoryBase")
			{
				objCategoryBase = o;
			}
			else if (o.name == "CategoryPop")
			{
				objCategoryPop = o;
			}
			else if (o.name == "FurniturePowerSum")
			{
				objFurniturePowerSum = o;
			}
			else if (o.name == "CategorySupply")
			{
				objCategorySupply = o;
				uiSpriteCategorySupply = o.GetComponent<UISprite>();
				uiButtonCategorySupply = o.GetComponent<UIButton>();
			}
			else if (o.name == "MakeoverTable")
			{
				objMakeoverTable = o;
				uiSpriteMakeoverTable = o.GetComponent<UISprite>();
				uiButtonMakeoverTable = o.GetComponent<UIButton>();
			}
			else if (o.name == "MakeoverWall")
			{
				objMakeoverWall = o;
				uiSpriteMakeoverWall = o.GetComponent<UISprite>();
				uiButtonMakeoverWall = o.GetComponent<UIButton>();
			}
			else if (o.name == "MakeoverFloor")
			{
				objMakeoverFloor = o;
				uiSpriteMakeoverFloor = o.GetComponent<UISprite>();
				uiButtonMakeoverFloor = o.GetComponent<UIButton>();
			}
			else if (o.name == "MakeoverCounter")
			{
				objMakeoverCounter = o;
				uiSpriteMakeoverCounter = o.GetComponent<UISprite>();
				uiButtonMakeoverCounter = o.GetComponent<UIButton>();
			}
			else if (o.name == "MakeoverObje")
			{
				objMakeoverObje = o;
				uiSpriteMakeoverObje = o.GetComponent<UISprite>();
				uiButtonMakeoverObje = o.GetComponent<UIButton>();
			}
			else if (o.name == "CategorySupplyImage")
			{
				uiSpriteCategorySupplyImage = o.GetComponent<UISprite>();
			}
			else if (o.name == "MakeoverImageTable")
			{
				uiSpriteMakeoverImageTable = o.GetComponent<UISprite>();
			}
			else if (o.name == "MakeoverImageWall")
			{
				uiSpriteMakeoverImageWall = o.GetComponent<UISprite>();
			}
			else if (o.name == "MakeoverImageFloor")
			{
				uiSpriteMakeoverImageFloor = o.GetComponent<UISprite>();
			}
			else if (o.name == "MakeoverImageCounter")
			{
				uiSpriteMakeoverImageCounter = o.GetComponent<UISprite>();
			}
			else if (o.name == "MakeoverImageObje")
			{
				uiSpriteMakeoverImageObje = o.GetComponent<UISprite>();
			}
			else if (o.name == "Live2D_Canvas_Stand_Ai")
			{
				objLive2DCanvasStandAi = o;
			}
			else if (o.name == "Dust1")
			{
				objDust1 = o;
			}
			else if (o.name == "Dialog_Basic_Msg")
			{
				objDialogBasicMsg = o;
			}
			else if (o.name == "Dialog_YesNo_Msg")
			{
				objDialogYesNoMsg = o;
			}
			else if (o.name == "Dialog_Ok_Msg")
			{
				objDialogOkMsg = o;
			}
			else if (o.name == "MsgHead_Dialog_TV")
			{
				objMsgHead_DialogTV = o;
			}
			else if (o.name == "SpriteTVMark")
			{
				objTvCm = o;
			}
			else if (o.name == "Telephone_Mark")
			{
				objTelephoneMark = o;
			}
			else if (o.name == "PtValue_Gift")
			{
				uiLabelPtValueGift = o.GetComponent<UILabel>();
			}
			else if (o.name == "PtValue_ScrollView")
			{
				uiLabelPtValueScrollView = o.GetComponent<UILabel>();
			}
			else if (o.name == "Button_GiftGet")
			{
				objButtonGiftGet = o;
			}
			else if (o.name == "BlackBefore")
			{
				objBlackBefore = o;
			}
			else if (o.name == "SupplyName")
			{
				objSupplyName = o;
			}
			else if (o.name == "SupplyCountRight")
			{
				objSupplyCountRight = o;
			}
			else if (o.name == "SupplyImage")
			{
				objSupplyImage = o;
			}
			else if (o.name == "Pt_ScrollView")
			{
				objPtScrollView = o;
			}
			else if (o.name == "Lure")
			{
				objLure = o;
			}
			else if (o.name == "PresentWindow")
			{
				objPresentWindow = o;
			}
			else if (o.name == "BackGround")
			{
				spriteRendererBg = o.GetComponent<SpriteRenderer>();
			}
			else if (o.name == "BgFrame")
			{
				spriteRendererFrame = o.GetComponent<SpriteRenderer>();
			}
			else if (o.name == "Customer1_Baloon")
			{
				objCustomer1Baloon = o;
			}
			else if (o.name == "Stand_VisitResponse_Baloon")
			{
				objStandVisitResponseBaloon = o;
			}
			else if (o.name == "Talk_Left")
			{
				objTalkLeft = o;
			}
			else if (o.name == "Talk_Cat")
			{
				objTalkCat = o;
			}
			else if (o.name == "TalkMsg_Left")
			{
				uiLabelTalkMsgLeft = o.GetComponent<UILabel>();
			}
			else if (o.name == "TalkMsg_Cat")
			{
				uiLabelTalkMsgCat = o.GetComponent<UILabel>();
			}
			else if (o.name == "CategorySupplyEmpty")
			{
				objCategorySupplyEmpty = o;
			}
			else if (o.name == "Talk")
			{
				objTalk = o;
			}
			else if (o.name == "ButtonOk")
			{
				// ButtonOk gets a label the same way, with the text ＯＫ. Its UIDragScrollView is
				// then disabled, so the label prefab must carry that component or the call throws.
				GameObject g2;
				UILabel uiLabel;

				g2 = Instantiate(PrefabItemLabel);
				uiLabel = g2.GetComponent<UILabel>();
				uiLabel.fontSize = 48;
				uiLabel.depth = 11002;
				uiLabel.spacingX = 0;
				uiLabel.text = "ＯＫ";
				g2.transform.parent = o.transform;
				g2.transform.localPosition = new Vector3(1.0f, -1.0f);
				g2.transform.localScale = new Vector3(1.0f, 1.0f);
				g2.GetComponent<UIDragScrollView>().enabled = false;
				g2.name = "Label_ButtonOk";
			}
		}

		{
			GameObject g2;
			
			g2 = Instantiate(PrefabItemLabel);

			// The fields used from here on (stand visit response sprite, ScrollView, Talk,
			// telephone mark, stand Ai canvas, gift scroll view) come from the scan above and are
			// dereferenced without null checks.
			uiSpriteStandVisitResponse.alpha = 0.0f;

			uiScrollView = objScrollView.GetComponent<UIScrollView>();
			uiPanel = objScrollView.GetComponent<UIPanel>();

			// initTalkMsg runs while objTalk is still active; afterwards the talk sprite is fully
			// opaque but the object is hidden.
			uiSpriteTalk = objTalk.GetComponent<UISprite>();
			initTalkMsg();
			uiSpriteTalk.alpha = 1.0f;
			objTalk.SetActive(false);

			// The telephone mark is shown only when GetGiftCount returns 1 or more.
			if (Singleton<SystemCtrl>.instance.GetGiftCount() >= 1)
			{
				objTelephoneMark.SetActive(true);
			}
			else
			{
				objTelephoneMark.SetActive(false);
			}

			firstRequest = 0;
			// A tutorial value of 0 or less starts the tutorial. The stand Ai canvas is shown, the
			// cat canvas gets its own local position and scale, cat eat time and stamina 19 are
			// set, 600 points are added, and the Tutorial coroutine is started by name. Any
			// positive value skips all of this and hides the stand Ai canvas.
			if (Singleton<SystemCtrl>.instance.GetTutorial() <= 0)
			{
				objLive2DCanvasStandAi.SetActive(true);
				objLive2DCanvasCat.transform.localPosition = new Vector3(0.2f, -4.0f, -5.9f);
				objLive2DCanvasCat.transform.localScale = new Vector3(0.4f, 1.0f, 0.4f);
				Singleton<SystemCtrl>.instance.SetCatEatTime();
				Singleton<SystemCtrl>.instance.SetCatStamina(19);
				objTalk.SetActive(false);
				Singleton<SystemCtrl>.instance.AddPt(600);
				doTutorial = 1;
			
				StartCoroutine("Tutorial");
			}
			else
			{
				doTutorial = 0;
				objLive2DCanvasStandAi.SetActive(false);
			}

			// Each of the five put-item slots pushes the power of the furniture it holds back into
			// SystemCtrl. GetPutItem must return a valid furniture index, and furniture must have
			// been parsed above.
			for (i = 0; i < 5; i++) {
				Singleton<SystemCtrl>.instance.SetPutItemPower( i, furniture[Singleton<SystemCtrl>.instance.GetPutItem(i)].power);
			}

			// Visitor ids outside 0..25 fall back to sprite 0: -1 and 26 both show
			// VisitorSprite[0], while 5 shows VisitorSprite[5]. The 26-id range matches the 26
			// slots of each rank list.
			if ((Singleton<SystemCtrl>.instance.GetVisiter() < 0) || (Singleton<SystemCtrl>.instance.GetVisiter() >= 26)) {
				spriteRendererVisitor.sprite = VisitorSprite[0];
			}
			else {
				spriteRendererVisitor.sprite = VisitorSprite[Singleton<SystemCtrl>.instance.GetVisiter()];
			}
			// When enableResponseVisitor is already true, the visitor starts fully transparent,
			// with 0 stored in visitorAlpha and in the renderer color.
			if (enableResponseVisitor == true) {
				visitorAlpha = 0.0f;
				spriteRendererVisitor.color	= new Color(1.0f, 1.0f, 1.0f, visitorAlpha);
			}
			setVisitFactor();

			waitTimeVisitor = Singleton<SystemCtrl>.instance.GetWaitTimeVisitor();
			
			GameObject go = GameObject.Find("Main Camera");
			worldCamera	= go.GetComponent<Camera>();
			// The orthographic size shrinks as the screen gets wider. For 1920×1080 the aspect is
			// about 1.778, giving (331 − 177.8) / 18 ≈ 8.51; for 1024×768 the aspect is about
			// 1.333, giving (331 − 133.3) / 18 ≈ 10.98. Without the float casts, 1920/1080 would
			// truncate to 1.
			worldCamera.orthographicSize = (331.0f - 100.0f * ( (float) Screen.width / (float) Screen.height)) / 18.0f;
			
			announceIndex = 0;
			
			go = GameObject.Find("Announce");
			uiLabelAnnounce = go.GetComponent<UILabel>();
			// initAnnounceX keeps the announce label's local x as it stands at this point in
			// Start.
			initAnnounceX = uiLabelAnnounce.transform.localPosition.x;
			Singleton<SystemCtrl>.instance.adInit();
			Singleton<SystemCtrl>.instance.adDraw(true);
	
			// Sprites are indexed directly by the stored put-item id, so each id must lie inside
			// PutItemSprite. The slots are read in the order table 0, wall 1, obje 4, counter 3,
			// floor 2, and each goes to its own renderer.
			int putItem;
			{
				// table
				putItem = Singleton<SystemCtrl>.instance.GetPutItem(0);
				spriteRendererFurnitureTable.sprite	= PutItemSprite[putItem];
				// wall
				putItem = Singleton<SystemCtrl>.instance.GetPutItem(1);
				spriteRendererFurnitureWall.sprite	= PutItemSprite[putItem];
				// obje
				putItem = Singleton<SystemCtrl>.instance.GetPutItem(4);
				spriteRendererFurnitureObje.sprite	= PutItemSprite[putItem];
				// counter
				putItem = Singleton<SystemCtrl>.instance.GetPutItem(3);
				spriteRendererFurnitureCounter.sprite	= PutItemSprite[putItem];
				// floor
				putItem = Singleton<SystemCtrl>.instance.GetPutItem(2);
				spriteRendererFurnitureFloor.sprite	= PutItemSprite[putItem];
	
				timeZoneMars = 0;
				timeZoneMarsBgm = 0;
				setTimeZone();
				
				setLure();
				
				// The gift scroll view and panel are cached here, before the main loop starts.
				uiScrollViewGift = objScrollViewGift.GetComponent<UIScrollView>();
				uiPanelGift = objScrollViewGift.GetComponent<UIPanel>();
				
				Debug.Log("HomeCtrl Start End");
				// gameHome is started last, after every field above is set. Because it is started
				// with a string, StopCoroutine with the same name can end it.
				StartCoroutine("gameHome"); // ゲームループ
			}
		}
	}
}
