/*
 * Holds the game's player state in memory and mirrors most changes to PlayerPrefs under fixed
 * keys, so values set through its Set, Add and Del methods survive restarts. The constructor reads
 * every saved key back, writes defaults for timestamps that are missing on a first launch, counts
 * launches and grants fixed starting furniture. Timestamps are stored as the string form of
 * DateTime.ToBinary and read back with FromBinary. Item power, visitor factor, the popup setting
 * and the home and ap flags live only in memory and reset on each run. The class also sets screen
 * orientation and frame rate, configures ads, plays the movie, and shows the message and error
 * dialogs under UI Root.
 */
using System;
using UnityEngine;

public class SystemCtrl
{
	private int goneReview;
        
	private int goneResist;

	private int enablePopup;

	private DateTime coolDownTime;

	private int coolDownSec;

	private int stand;

	private int pt;

	private int[] putItem;

	private int[] putItemPower;

	private int[] haveVisitItem;

	private int[] haveFurniture;

	private int[] haveStill;

	private int[] viewStill;

	private DateTime cleanTime;
    private int catStamina;

	private DateTime catEatTime;

	private DateTime watchCMTime;

	private int visiter;

	private DateTime visitTime;

	private int[] gift;

	private int giftCount;

	private int[] giftRecord;

	private int putVisitItem;

	private DateTime putVisitItemTime;

	private int lureCount;

	private int tvTapCount;

	private int visitorFactor = 100;

	private GameObject systemCtrlObj;

	private static string guid;

	private static int init;

	private bool homeInit;

	private bool ad;

	private bool apInit;

	private int startupCount;

	private int initNcmb;

	private bool adInitialized;

	private int pressVisitor;

	private int tutorial;

	public SystemCtrl()
	{
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.orientation = ScreenOrientation.AutoRotation;
		// A missing int key reads as 0, so a first launch starts with every counter, flag and
		// owned-item slot at 0.
		this.tvTapCount = PlayerPrefs.GetInt("tvTapCount");
		this.goneReview = PlayerPrefs.GetInt("goneReview");
		this.goneResist = PlayerPrefs.GetInt("goneResist");
		this.tutorial = PlayerPrefs.GetInt("tutorial");
		this.pressVisitor = PlayerPrefs.GetInt("pressVisitor");
		this.haveFurniture = new int[51];
		for (int i = 0; i < 51; i++)
		{
			this.haveFurniture[i] = PlayerPrefs.GetInt("haveFurniture" + i);
		}
		this.lureCount = PlayerPrefs.GetInt("lureCount");
		this.putVisitItem = PlayerPrefs.GetInt("putVisitItem");
		string putVisitItemTimeText = PlayerPrefs.GetString("putVisitItemTime");
		// An empty string means the key was never saved; SetPutVisitItem(0) then stamps the
		// current time and also zeroes the lure count that was just loaded.
		if (putVisitItemTimeText != string.Empty)
		{
			this.putVisitItemTime = DateTime.FromBinary(Convert.ToInt64(putVisitItemTimeText));
		}
		else
		{
			this.SetPutVisitItem(0);
		}
		// The still arrays have 41 slots, but their accessors accept only ids 1 to 40, so slot 0
		// is never set.
		this.haveStill = new int[41];
		this.viewStill = new int[41];
		for (int j = 0; j < 41; j++)
		{
			this.haveStill[j] = PlayerPrefs.GetInt("haveStill" + j);
			this.viewStill[j] = PlayerPrefs.GetInt("viewStill" + j);
		}
		this.coolDownSec = PlayerPrefs.GetInt("coolDownSec");
		string coolDownTimeText = PlayerPrefs.GetString("coolDonwTime");
		if (coolDownTimeText != string.Empty)
		{
			this.coolDownTime = DateTime.FromBinary(Convert.ToInt64(coolDownTimeText));
		}
		else
		{
			// On a first launch the cool-down ends 16 seconds from now.
			this.SetCoolDownTime(DateTime.Now.AddSeconds(16.0));
		}
		this.pt = PlayerPrefs.GetInt("pt");
		this.giftCount = PlayerPrefs.GetInt("giftCount");
		this.gift = new int[128];
		for (int k = 0; k < 128; k++)
		{
			this.gift[k] = PlayerPrefs.GetInt("gift" + k);
		}
		this.giftRecord = new int[26];
		for (int l = 0; l < 26; l++)
		{
			this.giftRecord[l] = PlayerPrefs.GetInt("giftRecord" + l);
		}
		// Item power starts at 0 on every launch and is never read from PlayerPrefs.
		this.putItemPower = new int[5];
		for (int m = 0; m < 5; m++)
		{
			this.putItemPower[m] = 0;
		}
		this.visiter = PlayerPrefs.GetInt("visiter");
		string visitTimeText = PlayerPrefs.GetString("visitTime");
		if (visitTimeText != string.Empty)
		{
			this.visitTime = DateTime.FromBinary(Convert.ToInt64(visitTimeText));
		}
		else
		{
			this.SetVisitTime(DateTime.Now);
		}
		this.haveVisitItem = new int[51];
		this.haveFurniture = new int[51];
		for (int n = 0; n < 51; n++)
		{
			this.haveVisitItem[n] = PlayerPrefs.GetInt("haveVisitItem" + n);
		}
		for (int i = 0; i < 51; i++)
		{
			this.haveFurniture[i] = PlayerPrefs.GetInt("haveFurniture" + i);
		}
		this.stand = PlayerPrefs.GetInt("stand");
		this.putItem = new int[5];
		for (int i = 0; i < 5; i++)
		{
			this.putItem[i] = PlayerPrefs.GetInt("putItem" + i);
		}
		string watchCMTimeText = PlayerPrefs.GetString("watchCMTime");
		if (watchCMTimeText != string.Empty)
		{
			this.watchCMTime = DateTime.FromBinary(Convert.ToInt64(watchCMTimeText));
		}
		else
		{
			// On a first launch the ad-watch time is set 24 hours in the past.
			this.SetWatchCMTime(DateTime.Now.AddHours(-24.0));
		}
		string catEatTimeText = PlayerPrefs.GetString("catEatTime");
		if (catEatTimeText != string.Empty)
		{
			this.catEatTime = DateTime.FromBinary(Convert.ToInt64(catEatTimeText));
			this.catStamina = PlayerPrefs.GetInt("catStamina");
		}
		else
		{
			// On a first launch the cat counts as fed now with stamina 19; the saved stamina is
			// read only when an eat time exists.
			this.SetCatEatTime();
			this.SetCatStamina(19);
		}
		string cleanTimeText = PlayerPrefs.GetString("cleanTime");
		if (cleanTimeText != string.Empty)
		{
			this.cleanTime = DateTime.FromBinary(Convert.ToInt64(cleanTimeText));
		}
		else
		{
			// With no saved clean time the current time is kept in memory only; the key is written
			// only by SetCleanTime.
			this.cleanTime = DateTime.Now;
		}
		this.initNcmb = PlayerPrefs.GetInt("initNcmb");
		Debug.Log("initNcmb:" + this.initNcmb);
		this.startupCount = PlayerPrefs.GetInt("StartupCount");
		// Only the first launch, while the count is still 0, writes the starting items 1, 40, 10,
		// 30 and 20 into the five slots; the count is then raised and saved, so after the first
		// launch it reads 1.
		if (this.startupCount <= 0)
		{
			this.SetPutItem(0, 1);
			this.SetPutItem(1, 40);
			this.SetPutItem(2, 10);
			this.SetPutItem(3, 30);
			this.SetPutItem(4, 20);
		}
		this.startupCount++;
		PlayerPrefs.SetInt("StartupCount", this.startupCount);
		this.homeInit = false;
		// init and guid are static, so they are shared by every instance; their setters also
		// persist them.
		init = PlayerPrefs.GetInt("init");
		guid = PlayerPrefs.GetString("guid");

		// trophie is static as well, so its 16 values are shared and reloaded by each
		// construction.
		for (int i = 0; i < 16; i++)
		{
			trophie[i] = PlayerPrefs.GetInt("trophie" + i);
		}
        
		Application.targetFrameRate = 30;
		// Furniture 0, 1, 10, 20, 30 and 40 are marked owned on every launch, not only the first.
		SetHaveFurniture(0);
		SetHaveFurniture(1);
		SetHaveFurniture(10);
		SetHaveFurniture(20);
		SetHaveFurniture(30);
		SetHaveFurniture(40);
	}
    static int[] trophie = new int[16];

	public float GetiOSVersion()
	{
        return -1f;
	}

	public int GetGoneReview()
	{
		return this.goneReview;
	}

	public int GetGoneResist()
	{
		return this.goneResist;
	}

	public void SetGoneReview()
	{
		this.goneReview = 1;
		PlayerPrefs.SetInt("goneReview", 1);
	}

	public void SetGoneResist()
	{
		this.goneResist = 1;
		PlayerPrefs.SetInt("goneResist", 1);
	}

	public int GetEnablePopup()
	{
		return this.enablePopup;
	}

	public void SetEnablePopup(int value)
	{
		this.enablePopup = value;
	}

	public int GetTvTapCount()
	{
		return this.tvTapCount;
	}

	public void SetTvTapCount()
	{
		this.tvTapCount++;
		PlayerPrefs.SetInt("tvTapCount", this.tvTapCount);
	}

	public int GetHaveFurniture(int id)
	{
		// Ids outside 0 to 50 read as not owned, and the setter ignores them.
		if (id < 0 || id >= 51)
		{
			return 0;
		}
		return this.haveFurniture[id];
	}

	public void SetHaveFurniture(int id)
	{
		if (id < 0 || id >= 51)
		{
			return;
		}
		this.haveFurniture[id] = 1;
		PlayerPrefs.SetInt("haveFurniture" + id, 1);
	}

	public int GetLureCount()
	{
		return this.lureCount;
	}

	public void SetLureCount()
	{
		this.lureCount++;
		PlayerPrefs.SetInt("lureCount", this.lureCount);
	}

	public int GetPutVisitItem()
	{
		return this.putVisitItem;
	}

	public DateTime GetPutVisitItemTime()
	{
		return this.putVisitItemTime;
	}

	public void SetPutVisitItem(int id)
	{
		// Placing a visit item also resets the lure count and restarts the placement timer from
		// now.
		this.lureCount = 0;
		PlayerPrefs.SetInt("lureCount", 0);
		this.putVisitItem = id;
		this.putVisitItemTime = DateTime.Now;
		PlayerPrefs.SetInt("putVisitItem", this.putVisitItem);
		PlayerPrefs.SetString("putVisitItemTime", this.putVisitItemTime.ToBinary().ToString());
	}

	public int GetHaveVisitItem(int id)
	{
		if (id < 0 || id >= 51)
		{
			return 0;
		}
		return this.haveVisitItem[id];
	}

	public void AddHaveVisitItem(int id, int count)
	{
		if (id < 0 || id >= 51)
		{
			return;
		}
		// count is added as given, so a negative value lowers the stock; no lower bound is
		// applied.
		this.haveVisitItem[id] += count;
		PlayerPrefs.SetInt("haveVisitItem" + id, this.haveVisitItem[id]);
	}

	public int GetViewStill(int id)
	{
		// Id 0 is rejected here, as is anything above 40.
		if (id <= 0 || id >= 41)
		{
			return 0;
		}
		return this.viewStill[id];
	}

	public void SetViewStill(int id)
	{
		if (id <= 0 || id >= 41)
		{
			return;
		}
		this.viewStill[id] = 1;
		PlayerPrefs.SetInt("viewStill" + id, 1);
	}

	public int GetHaveStill(int id)
	{
		if (id <= 0 || id >= 41)
		{
			return 0;
		}
		return this.haveStill[id];
	}

	public void SetHaveStill(int id)
	{
		if (id <= 0 || id >= 41)
		{
			return;
		}
		this.haveStill[id] = 1;
		PlayerPrefs.SetInt("haveStill" + id, 1);
	}

	public double GetCoolDownSec()
	{
		return this.coolDownSec;
	}

	public void SetCoolDownSec(int value)
	{
		this.coolDownSec = value;
		PlayerPrefs.SetInt("coolDownSec", this.coolDownSec);
	}

	public DateTime GetCoolDownTime()
	{
		return this.coolDownTime;
	}

	public void SetCoolDownTime(DateTime dateTime)
	{
		this.coolDownTime = dateTime;
		PlayerPrefs.SetString("coolDonwTime", this.coolDownTime.ToBinary().ToString());
	}

	public int GetPt()
	{
		return this.pt;
	}

	public void AddPt(int value)
	{
		this.pt += value;
		PlayerPrefs.SetInt("pt", this.pt);
	}

	/// <summary>
	/// Counts gifts already moved into the records by DelGift plus those still pending.
	/// </summary>
	public int GetGiftRecordTotal()
	{
		int total = 0;
		for (int i = 0; i < 26; i++)
		{
			total += this.giftRecord[i];
		}
		return total + this.giftCount;
	}

	public int GetGiftRecord(int visitorID)
	{
		// There is no range check, so visitorID must be 0 to 25.
		return this.giftRecord[visitorID];
	}

	public int GetGiftRecordTotal(int visitorID)
	{
		// Valid ids are 1 to 25; the result is that visitor's recorded gifts plus matches among
		// the pending ones, scanning at most 128 entries.
		if (visitorID <= 0 || visitorID >= 26)
		{
			return 0;
		}
		int total = this.giftRecord[visitorID];
		for (int i = 0; i < this.giftCount; i++)
		{
			if (i >= 128)
			{
				break;
			}
			if (this.gift[i] == visitorID)
			{
				total++;
			}
		}
		return total;
	}

	public int GetGiftCount()
	{
		return this.giftCount;
	}

	public int GetGiftVisitorID(int index)
	{
		if (index < 0 || index >= 128)
		{
			return 0;
		}
		return this.gift[index];
	}

	public void DelGift()
	{
		// Moves each pending gift into its visitor's record and then empties the pending list;
		// each gift[i] must be 0 to 25 to index giftRecord.
		for (int i = 0; i < this.giftCount; i++)
		{
			this.giftRecord[this.gift[i]]++;
			PlayerPrefs.SetInt("giftRecord" + this.gift[i], this.giftRecord[this.gift[i]]);
		}
		this.giftCount = 0;
		PlayerPrefs.SetInt("giftCount", 0);
		for (int j = 0; j < 128; j++)
		{
			this.gift[j] = 0;
			PlayerPrefs.SetInt("gift" + j, 0);
		}
	}

	public void AddGift(int visitorID)
	{
		// The pending list holds 128 entries, and when it is full the count stays at 128 and the
		// gift is dropped. A negative count is reset first, so the gift lands in slot 0.
		if (this.giftCount < 0)
		{
			this.giftCount = 0;
		}
		else if (this.giftCount >= 128)
		{
			this.giftCount = 128;
			return;
		}
		this.gift[this.giftCount] = visitorID;
		PlayerPrefs.SetInt("gift" + this.giftCount, visitorID);
		this.giftCount++;
		PlayerPrefs.SetInt("giftCount", this.giftCount);
	}

	public void SetPutItemPower(int point, int value)
	{
		if (point < 0 || point >= 5)
		{
			return;
		}
		this.putItemPower[point] = value;
	}

	public void SetVisitorFactor(int value)
	{
		this.visitorFactor = value;
	}
    
	public void PlayMovie()
	{
		// The movie is read from the persistent data folder under the same file name that
		// TitleCtrl requests from the server.
		string movieFileName = Singleton<Communicate>.instance.GetMovieFileName();
		string path = Application.persistentDataPath + "/" + movieFileName;
		Handheld.PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.CancelOnInput);
	}

	public int GetPutItemPowerSum()
	{
		int sum = 0;
		for (int i = 0; i < 5; i++)
		{
			sum += this.putItemPower[i];
		}
		return sum;
	}

	public double GetWaitTimeVisitor()
	{
		int powerSum = 0;
		for (int i = 0; i < 5; i++)
		{
			powerSum += this.putItemPower[i];
		}
		// The base wait is 10000 / visitorFactor, less 4 per power point, floored at 60: factor
		// 100 with power 5 gives 100 - 20 = 80, and power 15 gives 40, which is raised to 60.
		double waitTime = 10000f / this.visitorFactor * 1f - powerSum * 4f;
		if (waitTime < 60.0)
		{
			waitTime = 60.0;
		}
		return waitTime;
	}

	public DateTime GetVisitTime()
	{
		return this.visitTime;
	}

	public void SetVisitTime(DateTime time)
	{
		this.visitTime = time;
		PlayerPrefs.SetString("visitTime", this.visitTime.ToBinary().ToString());
	}

	public int GetVisiter()
	{
		return this.visiter;
	}

	public void SetVisiter(int id)
	{
		this.visiter = id;
		PlayerPrefs.SetInt("visiter", id);
	}

	public int GetStand()
	{
		return this.stand;
	}

	public void SetStand(int value)
	{
		// Only 0 and 1 are kept; any other value is stored as 0.
		if (value < 0 || value >= 2)
		{
			value = 0;
		}
		this.stand = value;
		PlayerPrefs.SetInt("stand", value);
	}

	public int GetPutItem(int index)
	{
		if (index < 0 || index >= 5)
		{
			return 0;
		}
		return this.putItem[index];
	}

	public void SetPutItem(int index, int value)
	{
		if (index < 0 || index >= 5)
		{
			return;
		}
		this.putItem[index] = value;
		PlayerPrefs.SetInt("putItem" + index, value);
	}

	public DateTime GetWatchCMTime()
	{
		return this.watchCMTime;
	}

	public void SetWatchCMTime(DateTime date)
	{
		this.watchCMTime = date;
		PlayerPrefs.SetString("watchCMTime", this.watchCMTime.ToBinary().ToString());
	}

	public int GetCatStamina()
	{
		// Stamina drops to 0 once 21600 seconds (6 hours) have passed since the last feed, and the
		// reset is saved at the moment it is read.
		if (this.catStamina > 0 && (DateTime.Now - this.catEatTime).TotalSeconds >= 21600.0)
		{
			this.SetCatStamina(0);
		}
		return this.catStamina;
	}

	public void SetCatStamina(int value)
	{
		this.catStamina = value;
		PlayerPrefs.SetInt("catStamina", value);
	}

	public DateTime GetCatEatTime()
	{
		return this.catEatTime;
	}

	public void SetCatEatTime()
	{
		this.catEatTime = DateTime.Now;
		PlayerPrefs.SetString("catEatTime", this.catEatTime.ToBinary().ToString());
	}

	public DateTime GetCleanTime()
	{
		return this.cleanTime;
	}

	public void SetCleanTime()
	{
		this.cleanTime = DateTime.Now;
		PlayerPrefs.SetString("cleanTime", this.cleanTime.ToBinary().ToString());
	}

	public int GetInitNcmb()
	{
		return this.initNcmb;
	}

	public void SetInitNcmb()
	{
		this.initNcmb = 1;
		PlayerPrefs.SetInt("initNcmb", 1);
	}

	public int GetStartupCount()
	{
		return this.startupCount;
	}

	public void adInterstitialShow()
	{
		ADGUnitySDK_i.showInterADG();
	}

	public void adInit()
	{
		// Later calls return at once, so the SDK is configured, initialised and loaded only once
		// per instance.
		if (this.adInitialized)
		{
			return;
		}
		ADGUnitySDK.IOSLocationID = "IOS_BANNER_LOCATION_ID";
		ADGUnitySDK.AndroidLocationID = "ANDROID_BANNER_LOCATION_ID";
		ADGUnitySDK.AdType = "SP";
		ADGUnitySDK.X = 0.0f;
		ADGUnitySDK.Y = 0.0f;
		ADGUnitySDK.Horizontal = "LEFT";
		ADGUnitySDK.Vertical = "BOTTOM";
		ADGUnitySDK.Margin = new int[]
		{
			10,
			0,
			0,
			10
		};
		ADGUnitySDK.MessageObjName = "Main Camera";
		ADGUnitySDK.IsIOSEasyPosition = true;
		ADGUnitySDK_i.IOSInterLocationID = "IOS_INTERSTITIAL_LOCATION_ID";
		ADGUnitySDK_i.AndroidInterLocationID = "ANDROID_INTERSTITIAL_LOCATION_ID";
		ADGUnitySDK_i.BackgroundType = 1;
		ADGUnitySDK_i.CloseButtonType = 1;
		ADGUnitySDK_i.Span = 0;
		ADGUnitySDK_i.IsPercentage = false;
		ADGUnitySDK_i.IsPreventAccidentClick = false;
		ADGUnitySDK_i.MessageObjName = "Main Camera";
		ADGUnitySDK_i.initInterADG();
		ADGUnitySDK_i.loadInterADG();
		this.adInitialized = true;
	}

	public void adDraw(bool flag)
	{
        flag = false;
        if (flag) {
            ADGUnitySDK.showADG();
        } else {
            ADGUnitySDK.hideADG();
        }
    }

	public bool GetApInit()
	{
		return this.apInit;
	}

	public void SetApInit()
	{
		this.apInit = true;
	}

	public int GetPressVisitor()
	{
		return this.pressVisitor;
	}

	public void SetPressVisitor(int value)
	{
		this.pressVisitor = value;
		PlayerPrefs.SetInt("pressVisitor", value);
	}

	public int GetTutorial()
	{
		return this.tutorial;
	}

	public void SetTutorial()
	{
		this.tutorial = 1;
		PlayerPrefs.SetInt("tutorial", 1);
	}

	public bool GetHomeInit()
	{
		return this.homeInit;
	}

	public void SetHomeInit()
	{
		this.homeInit = true;
	}

	public void SetDialog(string msg)
	{
		// Needs UI Root with children Dialog (holding DialogLabel) and DialogCollider. FindChild
		// finds them even while they are inactive, and both are then shown.
		GameObject dialog = GameObject.Find("UI Root").transform.FindChild("Dialog").gameObject;
		dialog.SetActive(true);
		UILabel dialogLabel = dialog.transform.FindChild("DialogLabel").gameObject.GetComponent<UILabel>();
		dialogLabel.text = string.Empty + msg;
		GameObject dialogCollider = GameObject.Find("UI Root").transform.FindChild("DialogCollider").gameObject;
		dialogCollider.SetActive(true);
	}

	public void SetError(int err_cd, string err_msg)
	{
		GameObject error = GameObject.Find("UI Root").transform.FindChild("Error").gameObject;
		error.SetActive(true);
		UILabel errorLabel = error.transform.FindChild("ErrorLabel").gameObject.GetComponent<UILabel>();
		// For example, code 3 with message "Busy" shows "ErrorCode:3" with "Busy" on the line
		// below.
		errorLabel.text = "ErrorCode:" + err_cd + "\n" + err_msg;
	}

	public int GetInit()
	{
		return init;
	}

	public void SetInit()
	{
		init = 1;
		PlayerPrefs.SetInt("init", 1);
	}

	public string GetGuid()
	{
		return guid;
	}

	public void SetGuid(string value)
	{
		guid = value;
		PlayerPrefs.SetString("guid", value);
	}

	public void Init()
	{
		// The SystemCtrl GameObject is created only once per instance.
		if (this.systemCtrlObj == null)
		{
			this.systemCtrlObj = new GameObject("SystemCtrl");
		}
	}
}
