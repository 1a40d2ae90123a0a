/*
 * Runs the home screen's state and interface: the scene objects and the serialized prefabs,
 * sprites and data assets, the time-of-day background and music, the speech balloons, tapping and
 * feeding the cat, cleaning, and a set of dialogs. The yes/no, OK and basic dialogs share one
 * message-label name, so each open first destroys any label left by another dialog. Some choices
 * pass through fields set in advance: DialogYesNoOpen stores a type that DialogYesNoSelectYes
 * reads later. The shop and flyer cases also read buyShopItemID, buyShopItemPrice or setSupplyID,
 * which must be set before Yes is pressed. The GetDialogDrawing, GetMenuEnable and GetBlack*
 * queries each check a different set of roots and overlays and report whether any of them is
 * active.
 */
using UnityEngine;
using System;

public partial class HomeCtrl : MonoBehaviour {

    private const string strBuyForcePlant = "（鉢植えを買ってみようかな……）";
    private const float waitTalkAfter = 2.5f;

    /// <summary>
    /// Built by SetTalkMsg from the message it is given, with each backslash pair replaced by a
    /// line break. It starts empty.
    /// </summary>
    private string strTalkMsg = string.Empty;
    private int cmTweenDir = 1;
    private int telephoneTweenDir = 1;
    private float visitorAlpha = 1f;
    /// <summary>
    /// These public fields are serialized by Unity, so they are filled in the Inspector rather than
    /// in code.
    /// </summary>
    public Sprite[] PutItemSprite;
    public Sprite[] PutVisitItemSprite;
    /// <summary>
    /// Cleaning sets both of these cleaning sprites to full alpha when dust is present.
    /// </summary>
    private UISprite uiSpriteCleanAi;
    private UISprite uiSpriteCleanAkari;
    private UISprite uiSpriteStandVisitResponse;
    private UISprite uiSpriteFurnitureTable;
    private UISprite uiSpriteFurnitureObje;
    private UISprite uiSpriteFurnitureFloor;
    private UISprite uiSpriteFurnitureWall;
    private UISprite uiSpriteFurnitureFrame;
    private UISprite uiSpriteLure;
    private UISprite uiSpriteBackground;
    private UISprite uiSpriteBackgroundFrame;
    private UISprite uiSpriteVisitor;
    private UILabel uiLabelBtnConfigAdvice;
    private GameObject objManual2L;
    private GameObject objManual3L;
    private GameObject objManual3R;
    private GameObject objManual4L;
    /// <summary>
    /// setTimeZone swaps the sprites on these two renderers when the time zone changes.
    /// </summary>
    private SpriteRenderer spriteRendererBg;
    private SpriteRenderer spriteRendererFrame;


    // フレームレート30モードかどうか
    private bool fastMode = false;

    // 現在の時間帯
    private int timeZoneMars = 0;
    /// <summary>
    /// The music band is tracked apart from the background zone: 1 covers hours 6 to 11, 2 covers
    /// 12 to 17, and 3 covers the rest. Both fields start at 0, which matches no zone or band, so
    /// the first setTimeZone call always sets the sprites and starts a track.
    /// </summary>
    private int timeZoneMarsBgm = 0;

    public GameObject PrefabItem;
    public GameObject PrefabItemImage;
    public GameObject PrefabItemLabel;
    public GameObject PrefabItemStar;
    public GameObject PrefabItemStarEmpty;
    public GameObject PrefabItemGiftIcon;
    public GameObject PrefabItemGiftDetail;
    public GameObject PrefabLabelMenu;
    /// <summary>
    /// Each of the three dialog-open methods clones this prefab to carry its message text.
    /// </summary>
    public GameObject PrefabLabelMsg;

    /// <summary>
    /// SetTalkMsg, SetTalkMsgLeft and SetTalkMsgCat each reset their own timer to 0 when a new line
    /// starts.
    /// </summary>
    private float timeTalk = 0f;
    private float timeTalkLeft = 0f;
    private float timeTalkCat = 0f;
    /// <summary>
    /// Fetched on demand: SetTalkMsg calls initTalkMsg when this field is still null.
    /// </summary>
    private UILabel uiLabelTalkMsg;
    private UILabel uiLabelAnnounce;
    private float initAnnounceX;
    private int announceIndex = 0;
    private Camera worldCamera;

    private int itemCount = 0;


    private GameObject objPresentIcon;
    private GameObject objSpriteVisitor;
    private GameObject objButtonConfigManual;
    private GameObject objButtonConfigSocial;
    private GameObject objButtonConfigOfficialWebSite;
    private GameObject objButtonConfigReview;
    private GameObject objButtonConfigAdvice;
    private GameObject objButtonConfigSupport;
    private GameObject objButtonShop;
    private GameObject objButtonMakeover;
    private GameObject objButtonChange;
    private GameObject objButtonAlbum;
    private GameObject objButtonAdvice;
    private GameObject objButtonConfig;
    private GameObject objLabelBtnConfigAdvice;
    private GameObject objLabelBtnConfigSupport;
    private GameObject objLive2DCanvasCat;
    private GameObject objLive2DCanvasStandAi;
    private GameObject objTelephoneMark;
    private GameObject objImageCM;
    private GameObject objImageTV;
    private GameObject objTVHologram;
    private GameObject objScrollView;
    private GameObject objScrollViewGift;
    /// <summary>
    /// These ten UI roots are the ones GetDialogDrawing checks. GetMenuEnable checks seven of them.
    /// </summary>
    private GameObject objUIRootMenu;
    private GameObject objUIRootScrollView;
    private GameObject objUIRootDialogTV;
    private GameObject objUIRootDialogYesNo;
    private GameObject objUIRootDialogOk;
    private GameObject objUIRootDialogBasic;
    private GameObject objUIRootConfig;
    private GameObject objUIRootGift;
    private GameObject objBase;
    private GameObject objBaseLong;
    private GameObject objBaseGift;
    private GameObject objCameraScrollView;

    /// <summary>
    /// objBlack, objBlackBeforeStand and objBlackBeforeCat are overlays. The GetBlack* queries
    /// combine them with the dialog roots in different ways.
    /// </summary>
    private GameObject objBlack;
    private GameObject objBlackBeforeStand;
    private GameObject objBlackBeforeCat;
    private GameObject objTitleScrollView;
    private GameObject objSupply;
    private GameObject objCategorySupply;
    private GameObject objMakeoverTable;
    private GameObject objMakeoverWall;
    private GameObject objMakeoverFloor;
    private GameObject objMakeoverCounter;
    private GameObject objMakeoverObje;
    /// <summary>
    /// The active state of this object is the only sign of dust used here. CleanCheck and Cleaning
    /// both test it before starting the cleaning scene.
    /// </summary>
    private GameObject objDust1;

    private bool flagCM = false;

    private GameObject objDialogYesNoMsg;
    private GameObject objDialogOkMsg;
    private GameObject objDialogBasicMsg;
    private GameObject objMsgHead_DialogTV;
    private GameObject objTvCm;
    private GameObject objButtonGiftGet;
    /// <summary>
    /// Cleaning sets this to true for the length of the cleaning scene.
    /// </summary>
    private bool disableStand = false;
    /// <summary>
    /// SetDrawStillID hides this overlay when it is given -1.
    /// </summary>
    private GameObject objBlackBefore;
    private GameObject objLure;
    private GameObject objPresentWindow;
    private GameObject objCustomer1Baloon;
    private GameObject objStandVisitResponseBaloon;

    /// <summary>
    /// DialogYesNoOpen writes this field and DialogYesNoSelectYes reads it. A dialog closed with
    /// DialogYesNoClose leaves the old value in place until the next open overwrites it.
    /// </summary>
    private int typeDialogYesNo = 0;

    private GameObject objSupplyName;
    private GameObject objSupplyCountRight;
    private GameObject objSupplyImage;
    private GameObject objPtScrollView;

    private GameObject objBlackDialogOk;
    private GameObject objBlackDialogYesNo;
    private GameObject objBlackDialogBasic;
    private GameObject objBlackCurtain;
    private GameObject objTalkLeft;
    private GameObject objTalkCat;

    private GameObject objCategorySupplyEmpty;
    private GameObject objFurniturePowerSum;
    private GameObject objCategoryBase;
    private GameObject objCategoryPop;
    private UISprite uiSpriteCategorySupply;
    private UISprite uiSpriteMakeoverTable;
    private UISprite uiSpriteMakeoverWall;
    private UISprite uiSpriteMakeoverFloor;
    private UISprite uiSpriteMakeoverCounter;
    private UISprite uiSpriteMakeoverObje;
    private UISprite uiSpriteCategorySupplyImage;
    private UISprite uiSpriteMakeoverImageTable;
    private UISprite uiSpriteMakeoverImageWall;
    private UISprite uiSpriteMakeoverImageFloor;
    private UISprite uiSpriteMakeoverImageCounter;
    private UISprite uiSpriteMakeoverImageObje;
    private UIButton uiButtonCategorySupply;
    private UIButton uiButtonMakeoverTable;
    private UIButton uiButtonMakeoverWall;
    private UIButton uiButtonMakeoverFloor;
    private UIButton uiButtonMakeoverCounter;
    private UIButton uiButtonMakeoverObje;

    /// <summary>
    /// These index lists hold sorted orders. After a furniture purchase, sortFurniture(false) is
    /// called so the rebuilt shop uses the new ownership.
    /// </summary>
    private int[] sortedVisitItem;
    private int[] sortedFurnitureTable;
    private int[] sortedFurnitureWall;
    private int[] sortedFurnitureFloor;
    private int[] sortedFurnitureCounter;
    private int[] sortedFurnitureObje;
    private int[] sortedShopItem;

    private int selectPoint = 0;

    /// <summary>
    /// This stays false for ordinary opens. The purchase and flyer paths in DialogYesNoSelectYes
    /// set it just before rebuilding the list.
    /// </summary>
    private bool skipScrollViewPos = false;
    private UILabel uiLabelPtValueGift;
    private UILabel uiLabelPtValueScrollView;
    private int indexShop;

    private int[] indexRank;

    private int[] listRankE;
    private int[] listRankD;
    private int[] listRankC;
    private int[] listRankB;
    private int[] listRankA;
    private int[] listRankS;


    /// <summary>
    /// The left and cat balloons keep their own text, timer and end flag, so each balloon's
    /// progress is tracked separately from the main balloon.
    /// </summary>
    private string strTalkMsgLeft;
    private string strTalkMsgCat;
    private UILabel uiLabelTalkMsgLeft;
    private UILabel uiLabelTalkMsgCat;
    /// <summary>
    /// Each setter clears its own end flag when it starts a new line.
    /// </summary>
    private bool flagEndMsg = false;
    private bool flagEndMsgLeft = false;
    private bool flagEndMsgCat = false;
    private int firstRequest = 0;

    private GameObject objBaseDialogYesNo;
    private GameObject objBaseDialogOk;
    private GameObject objBaseDialogBasic;
    private GameObject objMsgRequestReview;
    private GameObject objMsgRequestResist;
    private GameObject objMsgFooter;
    private GameObject objMsgFooterReview;
    private GameObject objMsgFooterResist;
    /// <summary>
    /// DialogBasicOpen clears this flag and PressDialogBasic sets it, so a true value always
    /// belongs to the basic dialog currently open.
    /// </summary>
    private bool pressDialogBasic = false;
    private float waitCleanCheck;
    private float waitCatStaminaCheck;
    private float waitCMCheck;
    private float waitCheckCustomer;
    private float waitCheckVisitorCondition = 0f;
    private System.TimeSpan timeSpanVisitor;
    private double waitTimeVisitor;
    private float waitCheckTimeZone;
    private float waitCheckArrow;
    private float waitCheckCatEnough;
    private float waitCheckCleanAi;
    private float waitCheckCleanAkari;

    /// <summary>
    /// Case 1 of DialogYesNoSelectYes reads both fields. They must hold the chosen item and its
    /// price before that dialog is confirmed.
    /// </summary>
    private int buyShopItemID;
    private int buyShopItemPrice = 0;
    /// <summary>
    /// Cleaning sets this to 6 when dust is present, and GetTimeClean returns it.
    /// </summary>
    private float timeClean = 0f;
    private int setFurnitureID = 0;
    /// <summary>
    /// Case 3 of DialogYesNoSelectYes places this visit item and removes one from the stock, so it
    /// must be set before the flyer dialog is confirmed.
    /// </summary>
    private int setSupplyID = 0;
    private GameObject objArrowL;
    private GameObject objArrowR;
    private GameObject objArrowU;
    private GameObject objArrowD;

    private float waitPressItemStand = 0f;

    /// <summary>
    /// A value above 0 means a tutorial is running. Buying item 10021 during a tutorial sets it to
    /// 2.
    /// </summary>
    private int tutorial = 0;
    private bool skipPressMenuCloseIconDefault = false;
    private WebViewAmoad webViewAmoad;
    private UIScrollView uiScrollView;
    private UIPanel uiPanel;
    private UIScrollView uiScrollViewGift;
    private UIPanel uiPanelGift;
    private int animAi;
    private int animAkari;
    private int pageManual = 0;
    private GameObject objScrollViewManual;
    private GameObject objCategorySupplyName;
    private GameObject objMakeoverNameTable;
    private GameObject objMakeoverNameWall;
    private GameObject objMakeoverNameFloor;
    private GameObject objMakeoverNameCounter;
    private GameObject objMakeoverNameObje;
    private UISprite[] uiSpriteManualPage;
    private UILabel uiLabelManualOptionMsg;
    private GameObject objUIRootManual;
    private GameObject objUIRootManualOption;
    private GameObject objButtonMenu;
    private UISprite uiSpriteButtonMenu;
    private UIButton uiButtonMenu;
    private UILabel uiLabelMenu;
    private bool loadingLive2DModel = false;

    private bool enableResponseVisitor = false;
    private bool tvFirstMsg = false;

    private int firstGet;
    /// <summary>
    /// objTalk is the main balloon used by SetTalkMsg. objTalkLeft and objTalkCat are the other
    /// two.
    /// </summary>
    private GameObject objStand;
    private Vector3 posStandInit;
    private GameObject objTalk;
    private UISprite uiSpriteTalk;

    /// <summary>
    /// Checks the ten UI roots in a fixed order and returns true at the first active one.
    /// activeInHierarchy is also false when a parent is inactive, so a root under a hidden parent
    /// does not count.
    /// </summary>
    public bool GetDialogDrawing()
    {
        if (objUIRootManualOption.activeInHierarchy)
        {
            return true;
        }
        if (objUIRootManual.activeInHierarchy)
        {
            return true;
        }
        if (objUIRootMenu.activeInHierarchy)
        {
            return true;
        }
        if (objUIRootScrollView.activeInHierarchy)
        {
            return true;
        }
        if (objUIRootDialogTV.activeInHierarchy)
        {
            return true;
        }
        if (objUIRootDialogYesNo.activeInHierarchy)
        {
            return true;
        }
        if (objUIRootDialogOk.activeInHierarchy)
        {
            return true;
        }
        if (objUIRootDialogBasic.activeInHierarchy)
        {
            return true;
        }

        if (objUIRootConfig.activeInHierarchy)
        {
            return true;
        }
        if (objUIRootGift.activeInHierarchy)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reads the local clock hour and sets the background zone and the music band separately. At
    /// 17:30, for example, hour 17 selects zone 4 (sunset sprites), while 12 ≤ 17 &lt; 18 selects
    /// band 2 (cl03_bgm02). At 18:00 the zone becomes 5 and the band becomes 3.
    /// </summary>
    private void setTimeZone()
    {
        // Hours 7 and 8 match none of the explicit ranges and fall through to the final else,
        // which is zone 2.
        System.DateTime today = System.DateTime.Now;

        /*
         時間帯は
        ７時〜９時--朝
        ９時〜１７時--明るい昼
        １７時〜１８時--夕方
        １８時〜４時--暗い夜
        ４時〜７時--明け方
         */

        if (today.Hour >= 9 && today.Hour < 17) {
            // Each branch writes the sprites only when the zone changes, so calling this
            // repeatedly leaves the background untouched within one zone.
            if (this.timeZoneMars != 3)
            {
                this.timeZoneMars = 3;
                this.spriteRendererBg.sprite = this.SpriteBgDay;
                this.spriteRendererFrame.sprite = this.SpriteFrameDay;
            }
        }
        else if (today.Hour >= 17 && today.Hour < 18) {
            if (this.timeZoneMars != 4)
            {
                this.timeZoneMars = 4;
                this.spriteRendererBg.sprite = this.SpriteBgSunset;
                this.spriteRendererFrame.sprite = this.SpriteFrameSunset;
            }
        }
        else if (today.Hour >= 18 || today.Hour < 4) {
            if (this.timeZoneMars != 5)
            {
                this.timeZoneMars = 5;
                this.spriteRendererBg.sprite = this.SpriteBgNight;
                this.spriteRendererFrame.sprite = this.SpriteFrameNight;
            }
        }
        else if (today.Hour >= 4 && today.Hour < 7) {
            if (this.timeZoneMars != 1)
            {
                this.timeZoneMars = 1;
                this.spriteRendererBg.sprite = this.SpriteBgSunrise;
                this.spriteRendererFrame.sprite = this.SpriteFrameMorning;
            }
        }
        else{
            if (this.timeZoneMars != 2)
            {
                this.timeZoneMars = 2;
                // Zone 2 pairs the day background with the morning frame. Zone 1 pairs the sunrise
                // background with the same morning frame.
                this.spriteRendererBg.sprite = this.SpriteBgDay;
                this.spriteRendererFrame.sprite = this.SpriteFrameMorning;
            }
        }

        //BGM
        if (today.Hour >= 6 && today.Hour < 12)
        {
            if (this.timeZoneMarsBgm != 1)
            {
                this.timeZoneMarsBgm = 1;
                // The track starts only when the band changes, so repeated calls within one band
                // do not restart the music.
                Singleton<SoundPlayerBgm>.instance.playMusic("cl03_bgm01");
            }
        }
        else if (today.Hour >= 12 && today.Hour < 18)
        {
            if (this.timeZoneMarsBgm != 2)
            {
                this.timeZoneMarsBgm = 2;
                Singleton<SoundPlayerBgm>.instance.playMusic("cl03_bgm02");
            }
        }
        else
        {
            if (this.timeZoneMarsBgm != 3)
            {
                this.timeZoneMarsBgm = 3;
                Singleton<SoundPlayerBgm>.instance.playMusic("cl03_bgm03");
            }
        }
    }

    /// <summary>
    /// Builds list 2, the list that the purchase path rebuilds, and shows it with the black
    /// overlay. While objBlack is active, GetBlackCat and GetBlackEnable both return true.
    /// </summary>
    public void CallShop()
    {
        Singleton<SoundPlayerVoiceCat>.instance.playSound("cl03_voice10");

        this.setScrollView(2);
        this.objUIRootScrollView.SetActive(true);
        this.objBlack.SetActive(true);
    }

    /// <summary>
    /// Returns timeClean as it stands. Cleaning sets it to 6 when dust is present.
    /// </summary>
    public float GetTimeClean()
    {
        return this.timeClean;
    }

    public void TapCat()
    {
        // The cat reacts only when stamina is at least 10 or a visitor response is enabled;
        // otherwise tapping offers to feed it.
        if (Singleton<SystemCtrl>.instance.GetCatStamina() >= 10 || this.enableResponseVisitor)
        {
            // The integer Range excludes its upper bound, so rnd is 8 to 11. Values below 10 get a
            // leading zero, e.g. 8 gives "cl03_voice08" and 11 gives "cl03_voice11".
            int rnd = UnityEngine.Random.Range(8, 12);

            if (rnd < 10)
            {
                Singleton<SoundPlayerVoiceCat>.instance.playSound("cl03_voice0" + rnd);
            }
            else
            {
                Singleton<SoundPlayerVoiceCat>.instance.playSound("cl03_voice" + rnd);
            }
            // With integer arguments Random.Range excludes its upper bound, so the motion index is
            // 0 to 4.
            LAppLive2DManager.Instance.SetMotion("Live2D_Canvas_Cat", "null", UnityEngine.Random.Range(0, 5), 2);

        }
        else
        {
            Singleton<SoundPlayerSE>.instance.playSound("cl03_se03");
            Singleton<SoundPlayerVoiceCat>.instance.playSound("cl03_voice07");
            this.DialogYesNoOpen("アリア社長にごはんをあげる？", 0);
        }
    }
   

    /// <summary>
    /// Starts at 0. SetDrawStillID stores any id, and GetDrawStillID returns it.
    /// </summary>
    private int drawStillID = 0;
    public void SetDrawStillID(int id)
    {
        // An id of -1 also hides the black overlay shown before the still.
        if (id == -1)
        {
            objBlackBefore.SetActive(false);
        }

        this.drawStillID = id;
    }

    public int GetDrawStillID()
    {
        return drawStillID;
    }

    /// <summary>
    /// Cleaning sets the object, chair and table renderers to alpha 0 for the cleaning scene.
    /// </summary>
    private SpriteRenderer spriteRendererLure;
    private SpriteRenderer spriteRendererFurnitureTable;
    private SpriteRenderer spriteRendererFurnitureFloor;
    private SpriteRenderer spriteRendererFurnitureWall;
    private SpriteRenderer spriteRendererFurnitureObje;
    private SpriteRenderer spriteRendererFurnitureCounter;
    private SpriteRenderer spriteRendererChair;
    private SpriteRenderer spriteRendererStand;
    private int doTutorial = 0;

    /// <summary>
    /// Indexes the furniture array directly, so an id outside the array's bounds throws
    /// IndexOutOfRangeException.
    /// </summary>
    public int GetFurniturePower(int id)
    {
        return furniture[id].power;
    }

    public void DialogYesNoOpen(string value, int type)
    {
        // FindObjectsOfTypeAll also returns inactive objects, so labels left in a closed dialog
        // are removed too. This keeps a single "LabelMsgForDialog" label among all three dialog
        // kinds.
        GameObject[] allObjects = Resources.FindObjectsOfTypeAll<GameObject>();
        foreach (GameObject go in allObjects)
        {
            if (go.name.Contains("LabelMsgForDialog") == true)
            {
                // Destroy takes effect at the end of the frame. The search runs before the new
                // label is renamed, so the label created below is not caught by it.
                Destroy(go);
            }
        }

        GameObject objMsgYesNoDialog = Instantiate(PrefabLabelMsg);
        {
            UILabel uiLabelYesNoDialog = objMsgYesNoDialog.GetComponent<UILabel>();
            // Depth 11002 draws the text above the dialog body.
            uiLabelYesNoDialog.depth = 11002;
            uiLabelYesNoDialog.text = value;
            objMsgYesNoDialog.transform.parent = objBaseDialogYesNo.transform;
            // Each dialog type places its label at its own offset: (0,-20) here, (0,-10) for the
            // basic dialog and (-25,-15) for the OK dialog.
            objMsgYesNoDialog.transform.localPosition = new Vector3(0f, -20f);
            // Setting transform.parent keeps the world transform by changing the local values, so
            // the local position and scale are set again after reparenting.
            objMsgYesNoDialog.transform.localScale = new Vector3(1f, 1f);
            // The fixed name lets the next dialog open find and destroy this label.
            objMsgYesNoDialog.name = "LabelMsgForDialog";

            // The type is kept until Yes is pressed: 0 feeds the cat, 1 buys from the shop, 3
            // places a flyer, and 5 does nothing.
            typeDialogYesNo = type;
            objUIRootDialogYesNo.SetActive(true);
        }
    }

    /// <summary>
    /// Closes the dialog without acting on the stored type, and plays a different sound from the
    /// Yes path.
    /// </summary>
    public void DialogYesNoClose()
    {
        Singleton<SoundPlayerSE>.instance.playSound("cl03_se02");
        objUIRootDialogYesNo.SetActive(false);
    }

    public void DialogYesNoSelectYes()
    {
        Debug.Log("DialogYesNoSelectYes");

        Singleton<SoundPlayerSE>.instance.playSound("cl03_se01");
        // The dialog is hidden before the switch runs, so an OK dialog opened by a case appears
        // after the yes/no dialog is gone.
        objUIRootDialogYesNo.SetActive(false);

        switch (typeDialogYesNo)
        {
            //アリア社長にごはんをあげる選択肢
            case 0:
                // The meal time is recorded before either outcome is chosen, so it is set on every
                // feeding.
                Singleton<SystemCtrl>.instance.SetCatEatTime();
                int plusPt = 500;
                string doSomethingButtonMsg = string.Empty;

                //通常お礼
                if (UnityEngine.Random.Range(0, 100) < 50) {
                    Singleton<SoundPlayerVoiceCat>.instance.playSound("cl03_voice08");
                    Singleton<SystemCtrl>.instance.SetCatStamina(19);
                    doSomethingButtonMsg = "アリア社長は満腹になりました。";
                }else {
                    Singleton<SoundPlayerVoiceCat>.instance.playSound("cl03_voice09");
                    Singleton<SystemCtrl>.instance.SetCatStamina(29);
                    plusPt = 1000;
                    doSomethingButtonMsg = "アリア社長は超満腹になりました。";
                }
                // The message is built from plusPt, so it always matches the amount added on the
                // next lines.
                doSomethingButtonMsg += "\nお礼に" + plusPt + "ptをもらいました。";
                this.DialogOkOpen(doSomethingButtonMsg);
                Singleton<SystemCtrl>.instance.AddPt(plusPt);

                break;
            //ショップから購入
            case 1:
                Debug.Log("ShopBuy!");

                Singleton<SoundPlayerVoiceCat>.instance.playSound("cl03_voice11");

                // Ids below 10000 are visit items, added one at a time. Ids from 10000 up are
                // furniture, numbered by the remainder, e.g. 10021 becomes furniture 21.
                if (this.buyShopItemID < 10000)
                {
                    Debug.Log("p10");
                    // For a visit item priced at 300, for example, the count goes up by 1 and
                    // AddPt receives -300.
                    Singleton<SystemCtrl>.instance.AddHaveVisitItem(buyShopItemID, 1);
                    Debug.Log("p20");
                    Singleton<SystemCtrl>.instance.AddPt(-buyShopItemPrice);
                }
                else
                {
                    Singleton<SystemCtrl>.instance.SetHaveFurniture(this.buyShopItemID % 10000);
                    Singleton<SystemCtrl>.instance.AddPt(-buyShopItemPrice);

                    // The furniture lists are re-sorted so the rebuilt shop reflects the new
                    // ownership.
                    this.sortFurniture(false);
                    // Buying 10021 closes the shop instead of rebuilding it. The tutorial moves to
                    // step 2 only if one is running.
                    if (this.buyShopItemID == 10021)
                    {
                        if (this.tutorial > 0)
                        {
                            this.tutorial = 2;
                        }
                        this.PressCloseScrollView();
                        return;
                    }
                }

                // The shop is rebuilt after a purchase. The skip flag keeps the scroll position
                // where the player was.
                this.skipScrollViewPos = true;
                this.setScrollView(2);

                break;

            case 5:
                break;

            //チラシくばる
            case 3:
                // The flyer is placed first, then one is taken from the stock, then the lure
                // display and list are refreshed.
                Singleton<SystemCtrl>.instance.SetPutVisitItem(this.setSupplyID);
                Singleton<SystemCtrl>.instance.AddHaveVisitItem(this.setSupplyID, -1);
                this.setLure();
                this.skipScrollViewPos = true;
                this.setScrollView(4);
                break;
            default:
                break;
        }
    }

    public void DialogBasicOpen(string value)
    {
        // The pressed flag is cleared on every open, so a press only counts for the dialog
        // currently shown.
        pressDialogBasic = false;

        // Same cleanup as in DialogYesNoOpen, so only one dialog label remains.
        GameObject[] allObjects = Resources.FindObjectsOfTypeAll<GameObject>();
        foreach (GameObject go in allObjects)
        {
            if (go.name.Contains("LabelMsgForDialog") == true)
            {
                Destroy(go);
            }
        }

        GameObject objMsgDialogBasic = Instantiate(PrefabLabelMsg);
        {
            UILabel uiLabelDialogBasic = objMsgDialogBasic.GetComponent<UILabel>();
            uiLabelDialogBasic.depth = 11002;
            uiLabelDialogBasic.text = value;
            objMsgDialogBasic.transform.parent = objBaseDialogBasic.transform;
            objMsgDialogBasic.transform.localPosition = new Vector3(0f, -10f);
            objMsgDialogBasic.transform.localScale = new Vector3(1f, 1f);
            objMsgDialogBasic.name = "LabelMsgForDialog";

            // Unlike the other two dialogs, opening this one plays no sound. DialogBasicClose
            // hides it again.
            objUIRootDialogBasic.SetActive(true);
        }
    }

    /// <summary>
    /// pressDialogBasic is left unchanged here. Only the next DialogBasicOpen clears it.
    /// </summary>
    public void DialogBasicClose()
    {
        objUIRootDialogBasic.SetActive(false);
    }

    /// <summary>
    /// Records the press only. The dialog stays open until DialogBasicClose is called.
    /// </summary>
    public void PressDialogBasic()
    {
        pressDialogBasic = true;
    }

    public void DialogOkOpen(string value)
    {
        Debug.Log("DialogOkOpen:" + value);
        GameObject[] allObjects = Resources.FindObjectsOfTypeAll<GameObject>();
        foreach (GameObject go in allObjects)
        {
            if (go.name.Contains("LabelMsgForDialog") == true)
            {
                Destroy(go);
            }
        }

        GameObject objMsgDialogOk = Instantiate(PrefabLabelMsg);
        {
            UILabel uiLabelDialogOk = objMsgDialogOk.GetComponent<UILabel>();
            uiLabelDialogOk.depth = 11002;
            uiLabelDialogOk.text = value;
            objMsgDialogOk.transform.parent = objBaseDialogOk.transform;
            objMsgDialogOk.transform.localPosition = new Vector3(-25f, -15f);
            objMsgDialogOk.transform.localScale = new Vector3(1f, 1f);
            objMsgDialogOk.name = "LabelMsgForDialog";
            objUIRootDialogOk.SetActive(true);
            Debug.Log("DialogOkOpen End");
        }
    }

    /// <summary>
    /// DialogOkClose and DialogOkButton differ only in their sound (cl03_se02 or cl03_se01). Both
    /// close through DialogOkCloseProcess, so the TV follow-up runs either way.
    /// </summary>
    public void DialogOkClose()
    {
        Singleton<SoundPlayerSE>.instance.playSound("cl03_se02");
        this.DialogOkCloseProcess();
    }

    public void DialogOkButton()
    {
        Singleton<SoundPlayerSE>.instance.playSound("cl03_se01");
        this.DialogOkCloseProcess();
    }

    private void DialogOkCloseProcess()
    {
        // Closing by either button passes through here. If the TV's first message was pending,
        // closing it opens the TV.
        objUIRootDialogOk.SetActive(false);

        // The flag is cleared before PressTV is called, so closing a later OK dialog does not open
        // the TV again.
        if (this.tvFirstMsg) {
            this.tvFirstMsg = false;
            PressTV();
        }
    }

    public void PressLure()
    {
        int putID = Singleton<SystemCtrl>.instance.GetPutVisitItem();

        // Ids outside 0 to 50, and a lure whose use count has reached its durationCount, both fall
        // back to entry 0's comments.
        if (putID < 0 || putID >= 51)
        {
            putID = 0;
        }
        else
        {
            // For example, if the placed item's durationCount is 3 and the lure count has reached
            // 3, the comment comes from entry 0.
            if (Singleton<SystemCtrl>.instance.GetLureCount() >= this.visitItem[putID].durationCount)
            {
                putID = 0;
            }
        }

        int standID = Singleton<SystemCtrl>.instance.GetStand();

        // Only stands 0 and 1 have comments; any other value uses 0.
        if (standID < 0 || standID >= 2)
        {
            standID = 0;
        }
        // The comment array is indexed by stand, so stand 1 with item 4 reads
        // visitItem[4].comment[1].
        this.SetTalkMsg(this.visitItem[putID].comment[standID]);
    }

    /// <summary>
    /// Calling CleanCheck when no dust is showing leaves the clean time unchanged. Calling Cleaning
    /// directly records the time in that case too.
    /// </summary>
    public void CleanCheck()
    {
        // Cleaning starts only while dust is showing.
        if (this.objDust1.activeInHierarchy)
        {
            this.Cleaning();
        }
    }

    public void Cleaning()
    {
        // The clean time is recorded even when no dust is present.
        Singleton<SystemCtrl>.instance.SetCleanTime();
        if (this.objDust1.activeInHierarchy)
        {
            if (UnityEngine.Random.Range(0, 2) < 1)
            {
                Singleton<SoundPlayerSE>.instance.playSound("cl03_se06");
            }
            else
            {
                Singleton<SoundPlayerSE>.instance.playSound("cl03_se07");
            }
            // For the cleaning scene, which lasts timeClean (6), the stand is disabled, the
            // cleaning sprites are shown, the table, chair and object are made fully transparent,
            // and the cat is hidden.
            this.disableStand = true;
            this.uiSpriteCleanAi.alpha = 1.0f;
            this.uiSpriteCleanAkari.alpha = 1.0f;
            this.timeClean = 6f;
            this.spriteRendererFurnitureObje.color = new Color(1f, 1f, 1f, 0);
            this.spriteRendererChair.color = new Color(1f, 1f, 1f, 0);
            this.spriteRendererFurnitureTable.color = new Color(1f, 1f, 1f, 0);
            this.objLive2DCanvasCat.SetActive(false);
        }
    }

    /// <summary>
    /// Unlike GetDialogDrawing, this does not count the manual, the manual option or the basic
    /// dialog.
    /// </summary>
    public bool GetMenuEnable()
    {

        if (objUIRootMenu.activeInHierarchy) {
            return true;
        }
        if (objUIRootScrollView.activeInHierarchy) {
            return true;
        }
        if (objUIRootDialogTV.activeInHierarchy) {
            return true;
        }
        if (objUIRootDialogYesNo.activeInHierarchy) {
            return true;
        }
        if (objUIRootDialogOk.activeInHierarchy) {
            return true;
        }
        if (objUIRootConfig.activeInHierarchy) {
            return true;
        }
        if (objUIRootGift.activeInHierarchy) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The dialog checks here include the basic dialog but not the TV dialog.
    /// </summary>
    public bool GetBlackStand()
    {
        if (objBlackBeforeStand.activeInHierarchy)
        {
            return true;
        }
        if (objUIRootDialogOk.activeInHierarchy)
        {
            return true;
        }
        if (objUIRootDialogYesNo.activeInHierarchy)
        {
            return true;
        }
        if (objUIRootDialogBasic.activeInHierarchy)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Checks the same overlays and dialogs as GetBlackStand, plus objBlack. While the shop from
    /// CallShop is open, this returns true even if GetBlackStand returns false.
    /// </summary>
    public bool GetBlackCat()
    {
        if (objBlack.activeInHierarchy)
        {
            return true;
        }
        if (objBlackBeforeStand.activeInHierarchy)
        {
            return true;
        }
        if (objUIRootDialogOk.activeInHierarchy)
        {
            return true;
        }
        if (objUIRootDialogYesNo.activeInHierarchy)
        {
            return true;
        }
        if (objUIRootDialogBasic.activeInHierarchy)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true for everything GetBlackCat counts and also for objBlackBeforeCat.
    /// </summary>
    public bool GetBlackEnable()
    {
        if (objUIRootDialogOk.activeInHierarchy)
        {
            return true;
        }
        if (objUIRootDialogYesNo.activeInHierarchy)
        {
            return true;
        }
        if (objUIRootDialogBasic.activeInHierarchy)
        {
            return true;
        }
        if (objBlack.activeInHierarchy)
        {
            return true;
        }
        if (objBlackBeforeCat.activeInHierarchy)
        {
            return true;
        }
        if (objBlackBeforeStand.activeInHierarchy)
        {
            return true;
        }

        return false;
    }


    public void initTalkMsg()
    {
        // GameObject.Find returns only active objects, so TalkMsg must be active when this runs.
        // Otherwise objWindow is null and the next line throws.
        var objWindow = GameObject.Find("TalkMsg");
        this.uiLabelTalkMsg = objWindow.GetComponent<UILabel>();
    }

    public void SetTalkMsg(string msg)
    {
        // Any stand voice still playing is stopped so it does not carry over into the new line.
        Singleton<SoundPlayerVoiceStand>.instance.stopSound();
        this.flagEndMsg = false;
        this.timeTalk = 0f;
        this.strTalkMsg = msg;

        //<<>> \ to \n
        this.strTalkMsg = string.Empty;
        // Each backslash together with the character after it becomes a line break, for at most 8
        // breaks.
        for (int i=0; i<8; i++)
        {
            // Substring(backIndex + 2) drops the backslash and the character after it. For
            // example, the input a, backslash, n, b becomes "a" + "\n" + "b". A backslash must be
            // followed by a character, because one at the very end would make Substring go past
            // the end and throw.
            int backIndex = msg.IndexOf('\\');

            if (backIndex >=0)
            {
                this.strTalkMsg += msg.Substring(0, backIndex);
                this.strTalkMsg += "\n";
                msg = msg.Substring(backIndex + 2, msg.Length - backIndex - 2);
            }
            else
            {
                this.strTalkMsg += msg;
                break;
            }
        }

        if (this.uiLabelTalkMsg == null)
        {
            this.initTalkMsg();
        }


        // The length is measured after conversion, so line breaks count. A converted message of 52
        // characters uses size 30, and one of 51 uses size 40.
        if (this.strTalkMsg.Length > 51)
        {
            this.uiLabelTalkMsg.fontSize = 30;
        }
        else
        {
            this.uiLabelTalkMsg.fontSize = 40;
        }

        // Only one of the three speech balloons is shown at a time; the same holds for the other
        // two setters.
        this.objTalk.SetActive(true);
        this.objTalkLeft.SetActive(false);
        this.objTalkCat.SetActive(false);
    }
    public void SetTalkMsgLeft(string msg)
    {
        this.flagEndMsgLeft = false;
        this.timeTalkLeft = 0f;
        this.strTalkMsgLeft = msg;
        // This setter does no backslash conversion and measures the raw message. Its label must
        // already be assigned, because there is no fallback lookup here.
        if (msg.Length > 51)
        {
            this.uiLabelTalkMsgLeft.fontSize = 30;
        }
        else
        {
            this.uiLabelTalkMsgLeft.fontSize = 40;
        }

        this.objTalk.SetActive(false);
        this.objTalkLeft.SetActive(true);
        this.objTalkCat.SetActive(false);
    }

    /// <summary>
    /// The cat balloon changes no font size, so it keeps whatever size its label already has.
    /// </summary>
    public void SetTalkMsgCat(string msg)
    {
        this.flagEndMsgCat = false;
        this.timeTalkCat = 0f;
        this.strTalkMsgCat = msg;
        this.objTalk.SetActive(false);
        this.objTalkLeft.SetActive(false);
        this.objTalkCat.SetActive(true);
    }

    //データ
    public TextAsset DataStand;
    public TextAsset DataVisitor;
    public TextAsset DataFurniture;
    public TextAsset DataVisitItem;
    public TextAsset DataAlbum;
    Stand[] stand;

    Visitor[] visitor;
    Furniture[] furniture;
    VisitItem[] visitItem;
    Album[] album;

    /// <summary>
    /// setTimeZone picks one frame and one background from these. The day background serves both
    /// zone 2 and zone 3.
    /// </summary>
    public Sprite SpriteFrameMorning;
    public Sprite SpriteFrameDay;
    public Sprite SpriteFrameSunset;
    public Sprite SpriteFrameNight;
    public Sprite SpriteBgSunrise;
    public Sprite SpriteBgDay;
    public Sprite SpriteBgSunset;
    public Sprite SpriteBgNight;

    public Sprite[] VisitorResponseStand;
    public Sprite[] VisitorSprite;
    private SpriteRenderer spriteRendererVisitor;

    private GameObject objGoodsTable;
    private GameObject objGoodsWall;
    private GameObject objGoodsFloor;
    private GameObject objGoodsCounter;
    private GameObject objGoodsObje;

    public GameObject PrefabHomeStandIcons;
    public GameObject PrefabHomeAlbumIcons;

    private UIAtlas uiAtlasHomeAlbumIcons;

    public UIAtlas uiAtlasVisitItemIcons;
    public UIAtlas uiAtlasFurnitureIcons;

    private Texture2D still;

    private int bannerCount = 0;
}
