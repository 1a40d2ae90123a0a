/*
 * Runs the home room's tap responses. A customer tap starts a long coroutine: the standing
 * character fades in, speech balloons alternate between it and the customer, then everything fades
 * out before a still or points are awarded. Furniture taps show per-item comments. The TV tap
 * opens a dialog that leads to a rewarded ad, a one-time reward or a movie. Stills are downloaded
 * on first use and drawn full-screen by OnGUI, and the tutorial chains talk and dialog coroutines
 * by yielding their Coroutine handles. Shared flags (enableResponseVisitor, tutorial,
 * disableStand, flagCM) keep these flows from overlapping.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;

using LitJson;

public partial class HomeCtrl : MonoBehaviour {

	private IEnumerator responseVisitor() {

		// The stand index picks the Live2D motion and greeting here, and the response sprite
		// below; any value other than 1 takes the second branch.
		int stand = Singleton<SystemCtrl>.instance.GetStand();

		//名前のところ

		if( stand == 1 )
		{
			//晃
			LAppLive2DManager.Instance.SetMotion("Live2D_Canvas_Stand", "tap_body", 3, 2);
			SetTalkMsg("あ お客様かな？");
		}
		else
		{
			LAppLive2DManager.Instance.SetMotion("Live2D_Canvas_Stand", "tap_body", 5, 2);
			SetTalkMsg("っと 誰か来たみたいですね");
		}

		yield return new WaitForSeconds (2.0f);

		SetTalkMsg(string.Empty);
		objTalk.SetActive (false);

		// disableStand stays true for the whole scene and is cleared only after the stand sprite
		// has faded out again.
		disableStand = true;

		yield return new WaitForSeconds (1.0f);

		// The response sprite is indexed by the current stand and starts fully transparent so the
		// loop below can fade it in.
		spriteRendererStand.sprite = VisitorResponseStand[Singleton<SystemCtrl>.instance.GetStand()];
		spriteRendererStand.color = new Color(1.0f,1.0f,1.0f, 0.0f);

		float alpha = 0.0f;

		// Fade-in: ten steps of 0.1 alpha, 0.04 s apart, take about 0.4 s; float accumulation ends
		// at or near 1.0.
		for (int i = 0; i < 10; i++) {
			alpha += 0.1f;
			spriteRendererStand.color = new Color(1.0f,1.0f,1.0f, alpha);

			yield return new WaitForSeconds (0.04f);
		}
		
		//キャラクターだけしか見えない状態

		//次の吹き出しがでます

		GameObject objSpriteBaloonStand = GameObject.Find("SpriteBaloonStand");
		GameObject objSpriteBaloonCustomer = GameObject.Find ("SpriteBaloonCustomer");
		
		// A negative x scale mirrors the stand's balloon.
		objSpriteBaloonStand.transform.localScale = new Vector3 (-1.0f, 1.0f, 1.0f);
		
		UISprite uiSpriteBaloonStand = objSpriteBaloonStand.GetComponent<UISprite>();
		UISprite uiSpriteBaloonCustomer = objSpriteBaloonCustomer.GetComponent<UISprite>();

		uiSpriteBaloonStand.alpha = 1.0f;
		uiSpriteBaloonCustomer.alpha = 0.0f;
		// baloon toggles 0,1,0,1,0, so the sprite names run f1,f2,f1,f2,f1 over five 0.2 s frames,
		// about one second per speaker turn.
		int baloon = 0;
		
		//アニメーションさせて
		for (int i = 0; i < 5; i++) {
			uiSpriteBaloonStand.spriteName = "f" + (baloon + 1);
			baloon++;
			if( baloon > 1 ) baloon = 0;
			yield return new WaitForSeconds (0.2f);
		}

		// Switching speakers makes one balloon opaque and the other transparent; the stand and the
		// customer take turns this way five times in all.
		uiSpriteBaloonStand.alpha = 0.0f;
		uiSpriteBaloonCustomer.alpha = 1.0f;
		baloon = 0;
		
		//アニメーションさせて
		for (int i = 0; i < 5; i++) {
			uiSpriteBaloonCustomer.spriteName = "f" + (baloon + 1);
			baloon++;
			if( baloon > 1 ) baloon = 0;
			yield return new WaitForSeconds (0.2f);
		}

		uiSpriteBaloonStand.alpha = 1.0f;
		uiSpriteBaloonCustomer.alpha = 0.0f;
		baloon = 0;
		
		//アニメーションさせて
		for (int i = 0; i < 5; i++) {
			uiSpriteBaloonStand.spriteName = "f" + (baloon + 1);
			baloon++;
			if( baloon > 1 ) baloon = 0;
			yield return new WaitForSeconds (0.2f);
		}
		
		//アニメーションさせて

		uiSpriteBaloonStand.alpha = 0.0f;
		uiSpriteBaloonCustomer.alpha = 1.0f;
		baloon = 0;
		
		for (int i = 0; i < 5; i++) {
			uiSpriteBaloonCustomer.spriteName = "f" + (baloon + 1);
			baloon++;
			if( baloon > 1 ) baloon = 0;
			yield return new WaitForSeconds (0.2f);
		}

		uiSpriteBaloonStand.alpha = 1.0f;
		uiSpriteBaloonCustomer.alpha = 0.0f;
		baloon = 0;
		
		//アニメーションさせて
		for (int i = 0; i < 5; i++) {
			uiSpriteBaloonStand.spriteName = "f" + (baloon + 1);
			baloon++;
			if( baloon > 1 ) baloon = 0;
			yield return new WaitForSeconds (0.2f);
		}

		uiSpriteBaloonStand.alpha = 0.0f;
		uiSpriteBaloonCustomer.alpha = 0.0f;

		yield return new WaitForSeconds (1.0f);

		//アリアキャラクター削除
		visitorAlpha = 1.0f;
		
		// visitorAlpha is a field, so the visitor's fade-out state is kept after the coroutine;
		// ten 0.1 steps bring it from 1 to about 0.
		for (int i = 0; i < 10; i++) {
			visitorAlpha -= 0.1f;
			spriteRendererVisitor.color = new Color(1.0f,1.0f,1.0f, visitorAlpha);
			yield return new WaitForSeconds (0.04f);
		}

		//最初の状態を再現する

		uiSpriteBaloonStand.alpha = 1.0f;
		uiSpriteBaloonCustomer.alpha = 0.0f;
		baloon = 0;
		
		//アニメーションさせて
		for (int i = 0; i < 5; i++) {
			uiSpriteBaloonStand.spriteName = "f" + (baloon + 1);
			baloon++;
			if( baloon > 1 ) baloon = 0;
			yield return new WaitForSeconds (0.2f);
		}
		
		//アニメーションさせて
		
		uiSpriteBaloonStand.alpha = 0.0f;
		uiSpriteBaloonCustomer.alpha = 0.0f;

		yield return new WaitForSeconds (1.0f);

		// The same ten-step timing as the fade-in, run in reverse on the stand sprite.
		alpha = 1.0f;
		
		for (int i = 0; i < 10; i++) {
			alpha -= 0.1f;
			spriteRendererStand.color = new Color(1.0f,1.0f,1.0f, alpha);


			yield return new WaitForSeconds (0.04f);
		}

		yield return new WaitForSeconds (1.0f);

		disableStand = false;

		yield return new WaitForSeconds (1.0f);

		// Clearing the flag here, before any reward, means a new customer tap is accepted from
		// this point on.
		enableResponseVisitor = false;
		
		//おねだり判定
		if( checkVisitorCondition() > 0 )
		{
			// A positive condition value is stored as the owned still and ends the coroutine, so a
			// still replaces the point reward.
			Singleton<SoundPlayerSE>.instance.playSound ("cl03_se05");
			Singleton<SystemCtrl>.instance.SetHaveStill( checkVisitorCondition() );

			DialogOkOpen("アルバムに写真が追加されました。");


			Singleton<SystemCtrl>.instance.SetPressVisitor (1);
			yield break ;
		}
		
		//ポイント処理をする
		if( Singleton<SystemCtrl>.instance.GetVisiter() < 0 || Singleton<SystemCtrl>.instance.GetVisiter() >= 26 )
		{
			// Indices outside 0..25 receive no points, but the press is still recorded.
			Singleton<SystemCtrl>.instance.SetPressVisitor (1);
			yield break;
		}
		
		string msg = string.Empty;
		// This default is overwritten in both branches below.
		float fPoint = 50.0f;

		//おきゃくさんでプレゼント無しなら普通は消えているので
		if( visitItem[visitor[Singleton<SystemCtrl>.instance.GetVisiter()].visitorItem].name == "-" )
		{
			// An unnamed visitor gets a generated name: the fixed prefix followed by the index,
			// for example index 3 ends in "3".
			string name = visitor[Singleton<SystemCtrl>.instance.GetVisiter()].name;
			if( name == "-" )
			{
				name = "観光客" + Singleton<SystemCtrl>.instance.GetVisiter();
			}
			
			// Points are pt times the gift-count factor, truncated by the int cast. For example,
			// pt 30 × 1.25 = 37.5 shows and adds 37.
			fPoint = visitor[Singleton<SystemCtrl>.instance.GetVisiter()].pt * getGiftCountFactor(Singleton<SystemCtrl>.instance.GetVisiter());
			msg = name + "から\n";
			msg += (int)fPoint + "ptをもらいました。";
			
			DialogOkOpen(msg);
			Singleton<SoundPlayerSE>.instance.playSound ("cl03_se04");
		}
		else
		{
			//観光歓の名前と　ポイントを取得して　その加算も
			fPoint = visitor[Singleton<SystemCtrl>.instance.GetVisiter()].pt * getGiftCountFactor(Singleton<SystemCtrl>.instance.GetVisiter());
			// This branch uses the visitor's name as is, with no fallback for "-".
			msg = visitor[Singleton<SystemCtrl>.instance.GetVisiter()].name + "から\n";
			msg += (int)fPoint + "ptをもらいました。";
			
			DialogOkOpen(msg);
			Singleton<SoundPlayerSE>.instance.playSound ("cl03_se04");
		}

		// The amount added is the same truncated value shown in the dialog.
		Singleton<SystemCtrl>.instance.AddPt ((int)fPoint);
		Singleton<SystemCtrl>.instance.SetPressVisitor (1);
	}
	
	//お客さん押した
	public void PressCustomer1()
	{
		// Taps are ignored while a visitor sequence is running.
		if( enableResponseVisitor ) return ;

		// Index 0 and anything from 26 up are rejected here.
		if( Singleton<SystemCtrl>.instance.GetVisiter() <= 0 || Singleton<SystemCtrl>.instance.GetVisiter() >= 26 ) return; 

		//観光客の場合も同じ
		if( visitor[Singleton<SystemCtrl>.instance.GetVisiter()].name == "-" ) return ;
		
		//おきゃくさんじゃない場合はかえる
		GameObject objCustomer1 = GameObject.Find ("Customer1");
		// The customer object must exist and be active in the hierarchy.
		if( objCustomer1 == null ) return ;
		if( objCustomer1.activeInHierarchy == false ) return ;

		SpriteRenderer spRenderer = objCustomer1.GetComponent<SpriteRenderer>();
		// An alpha below 0.9 means the customer is still fading, so the tap is ignored.
		if( spRenderer.color.a < 0.9f ) return ;
		
		// The flag is set before the coroutine starts, so a second tap in the same frame is
		// already rejected.
		enableResponseVisitor = true;
		StartCoroutine(responseVisitor());
		
	}
	public void PressCustomer2()
	{
		Debug.Log ("PressCustomer2");
	}

	public void PressObje()
	{
		Singleton<SoundPlayerSE>.instance.playSound ("cl03_se03");
		//テーブルが変わるごとに挨拶が違う

		//ランダムで挨拶が違うように

		if (Singleton<SystemCtrl>.instance.GetPutItem (4) == 20) {
			// The integer Range excludes its upper bound, so rand is 0 or 1 and the generic line
			// appears half the time when item 20 is placed.
			int rand = UnityEngine.Random.Range (0, 2);
			if( rand == 0 )
			{
				SetTalkMsg ("模様替えしてみようかな");
				return;
			}
		}
		
		// Slots are 0 table, 1 wall, 2 floor, 3 counter, 4 this object; the comment is indexed
		// first by the placed furniture id and then by the stand.
		SetTalkMsg(furniture[Singleton<SystemCtrl>.instance.GetPutItem(4)].comment[Singleton<SystemCtrl>.instance.GetStand()]);
	}
	public void PressFloor()
	{
		Singleton<SoundPlayerSE>.instance.playSound ("cl03_se03");
		//テーブルが変わるごとに挨拶が違う
		if (Singleton<SystemCtrl>.instance.GetPutItem (2) == 10) {
			int rand = UnityEngine.Random.Range (0, 2);
			if( rand == 0 )
			{
				SetTalkMsg ("模様替えしてみようかな");
				return;
			}
		}
		SetTalkMsg(furniture[Singleton<SystemCtrl>.instance.GetPutItem(2)].comment[Singleton<SystemCtrl>.instance.GetStand()]);
	}
	public void PressTable()
	{
		Singleton<SoundPlayerSE>.instance.playSound ("cl03_se03");
		//テーブルが変わるごとに挨拶が違う
		if (Singleton<SystemCtrl>.instance.GetPutItem (0) == 0) {
			int rand = UnityEngine.Random.Range (0, 2);
			if( rand == 0 )
			{
				SetTalkMsg ("模様替えしてみようかな");
				return;
			}
		}
		SetTalkMsg(furniture[Singleton<SystemCtrl>.instance.GetPutItem(0)].comment[Singleton<SystemCtrl>.instance.GetStand()]);
	}
	public void PressWall()
	{
		Singleton<SoundPlayerSE>.instance.playSound ("cl03_se03");
		//テーブルが変わるごとに挨拶が違う
		if (Singleton<SystemCtrl>.instance.GetPutItem (1) == 40) {
			int rand = UnityEngine.Random.Range (0, 2);
			if( rand == 0 )
			{
				SetTalkMsg ("模様替えしてみようかな");
				return;
			}
		}
		SetTalkMsg(furniture[Singleton<SystemCtrl>.instance.GetPutItem(1)].comment[Singleton<SystemCtrl>.instance.GetStand()]);
	}
	public void PressCounter()
	{
		Singleton<SoundPlayerSE>.instance.playSound ("cl03_se03");
		//テーブルが変わるごとに挨拶が違う
		if (Singleton<SystemCtrl>.instance.GetPutItem (3) == 30) {
			// For the counter, Range(0, 3) gives 0, 1 or 2, so the generic line appears one time
			// in three.
			int rand = UnityEngine.Random.Range (0, 3);
			if( rand == 0 )
			{
				SetTalkMsg ("模様替えしてみようかな");
				return;
			}
		}
		SetTalkMsg(furniture[Singleton<SystemCtrl>.instance.GetPutItem(3)].comment[Singleton<SystemCtrl>.instance.GetStand()]);
	}
	public void PressTV()
	{
		// The TV is unavailable during a visitor sequence, while timeClean is positive, or during
		// the tutorial.
		if (enableResponseVisitor) return;
		if( timeClean > 0.0f ) return ; 
		if( tutorial > 0 ) return ;

		// A second tap while the dialog is open closes it instead.
		if( objUIRootDialogTV.activeInHierarchy )
		{
			PressTVClose();
			return;
		}

		Singleton<SoundPlayerSE>.instance.playSound ("cl03_se03");
		Singleton<SystemCtrl>.instance.SetTvTapCount ();

		// After SetTvTapCount, a count of 1 or less shows the instructions dialog instead of the
		// TV dialog.
		if (Singleton<SystemCtrl>.instance.GetTvTapCount () <= 1) {
			DialogOkOpen("トレーラーを見た後は×ボタンで戻れます\n（※CMによっては×ボタンが見えづらい場合があります）");
			tvFirstMsg = true;
			return;
		}

		objTVHologram.SetActive (true);

		UILabel uilabel = objMsgHead_DialogTV.GetComponent<UILabel> ();
		
		// flagCM selects between the regular TV panel and the ad panel with its present window.
		if (flagCM == false) {
			uilabel.text = "テレビがはじまりそうです。";	
			
			objPresentWindow.SetActive(false);
			
			objImageCM.SetActive (false);
			objImageTV.SetActive (true);
		} else {
			uilabel.text = "CMがはじまりそうです。";	
			
			objPresentWindow.SetActive(true);
			
			objImageCM.SetActive (true);
			objImageTV.SetActive (false);
		}

		objMsgHead_DialogTV.SetActive (true);
		objMsgFooter.SetActive (true);
		
		// The review and registration prompts are hidden on each open.
		objMsgFooterReview.SetActive (false);
		objMsgRequestReview.SetActive (false);
		objMsgFooterResist.SetActive(false);
		objMsgRequestResist.SetActive(false);

		objPresentIcon.GetComponent<UISprite>().spriteName = "visititem08";

		objBlackBeforeCat.SetActive(true);

		objUIRootDialogTV.SetActive (true);

	}
	public void PressTVClose()
	{
		Singleton<SoundPlayerSE>.instance.playSound ("cl03_se02");

		objTVHologram.SetActive (false);
		
		objBlackBeforeCat.SetActive(false);
		objUIRootDialogTV.SetActive (false);

	}
	public void PressTVYes()
	{
		//視聴音声を止めるためにここで一括処理
		Singleton<SoundPlayerSE>.instance.playSound ("cl03_se01");
		// PressTVClose runs between SetSoundSkip(true) and SetSoundSkip(false), so the skip
		// setting applies only to the sounds it triggers.
		Singleton<SoundPlayerSE>.instance.SetSoundSkip (true);
		PressTVClose ();
		Singleton<SoundPlayerSE>.instance.SetSoundSkip (false);
		
		Debug.Log ("firstRequest:"+firstRequest);
		
		//CM中はCMを開く
		if (firstRequest == 1) {
			Debug.Log ("review");
			//ポイント加算
			Singleton<SoundPlayerSE>.instance.SetSoundSkip (true);
			PressReview();
			Singleton<SoundPlayerSE>.instance.SetSoundSkip (false);
			firstGet = firstRequest;
			firstRequest = 0;
			
			objTvCm.SetActive(false);
			
			//ポイントを加算して
			Singleton<SystemCtrl>.instance.AddPt (20000);
			Singleton<SystemCtrl>.instance.SetGoneReview ();
			
			string msg = "おつかいポイントを20000pt入手しました";
			DialogOkOpen(msg);
			return;
		}
		
		if (firstRequest == 2) {
			Debug.Log ("resist");
			// Opens the external registration page, then grants furniture 28 and re-sorts the
			// furniture list.
			Application.OpenURL("http://promo.example/pre_regist/");
			
			firstGet = firstRequest;
			firstRequest = 0;
			
			objTvCm.SetActive(false);
			
			Singleton<SystemCtrl>.instance.SetHaveFurniture (28);
			sortFurniture(false);
			
			string msg = "アリシア人形を入手しました";
			DialogOkOpen(msg);
			return;
		}
		
		//常設のテレビか
		
		if (flagCM) {		//CMのはう

			//広告を見て貰えれば
			
			if( Advertisement.isReady() )
			{
				string zoneId = "rewardedVideoZone";
				// Only a Finished result grants the reward: the watch time is saved, flagCM is
				// cleared and one of visit item 8 is added. Failed and Skipped only log.
				var options = new ShowOptions { 
					pause = true,
					resultCallback = result => {
						switch(result){
						case ShowResult.Failed:
							Debug.LogError("The ad failed to be shown.");
							
							break;
						case ShowResult.Skipped:
							Debug.Log("The ad was skipped before reaching the end.");
							
							break;
						case ShowResult.Finished:
							Debug.Log("The ad was successfully shown.");
							
							string msg;
							Singleton<SystemCtrl>.instance.SetWatchCMTime(DateTime.Now);
							
							flagCM = false;
							objTvCm.SetActive(false);
							
							Singleton<SystemCtrl>.instance.AddHaveVisitItem(8,1);
							
							msg = visitItem[8].name + "を１個入手しました。";

							DialogOkOpen(msg);
							break;
						}
					}
				};
				
				Advertisement.Show(zoneId,options);
			}
		} else {
			//通常のビデオ再生する
			PlayMovie();
		}
	}
	private void PlayMovie()
	{
		// The ad is hidden and the talk balloon and voice are stopped before the movie plays;
		// DelayAdEnable shows the ad again after 5 s.
		Singleton<SystemCtrl>.instance.adDraw(false);
		SetTalkMsg(string.Empty);
		objTalk.SetActive (false);

		Singleton<SoundPlayerVoiceStand>.instance.stopSound();

		Singleton<SystemCtrl>.instance.PlayMovie();

		// Started by name, so this coroutine can also be stopped by that name.
		StartCoroutine ("DelayAdEnable");

		StartCoroutine(UpdateTapCount ("movie"));
	}
	private IEnumerator DelayAdEnable()
	{
		yield return new WaitForSeconds(5.0f);

		Singleton<SystemCtrl>.instance.adDraw(true);
	}
	

	public void PressGiftClose()
	{
		setMenuImage(0);
		Singleton<SoundPlayerSE>.instance.playSound ("cl03_se02");
		objBlack.SetActive (false);
		objUIRootGift.SetActive (false);
	}
	


	private void OnGUI()
	{
		if( still != null && drawStillID >= 0 )
		{
			// The still is drawn at 16:9 width for the screen height with integer math, centred
			// horizontally. For example, a height of 720 gives a width of 1280, and on a 1136-wide
			// screen x = (1136 - 1280) / 2 = -72, cropping both sides. The +1 covers a rounding
			// gap.
			GUI.DrawTexture(new Rect((Screen.width-Screen.height*1920/1080)/2,0,Screen.height*1920/1080+1,Screen.height), still);
		}
	}
	public void SetStill(int id)
	{
		// Stills the player does not own are ignored.
		if( Singleton<SystemCtrl>.instance.GetHaveStill (id) <= 0 ) return ;

		string path = string.Empty;
		string filename = string.Empty;

		// An id of -1 sets drawStillID to -1, which stops OnGUI from drawing.
		if (id == -1) {
			drawStillID = id;
			return;
		}else if (id < 10) {
			// Ids are zero-padded to three digits: 7 gives still_007.png, 42 gives still_042.png,
			// 123 gives still_123.png.
			filename = "/still_00"+id+".png";
		} else if (id < 100) {
			filename = "/still_0"+id+".png";
		} else {
			filename = "/still_"+id+".png";
		}
		
		path = Application.persistentDataPath + filename;
		//ネットで取得してくる
		string url="http://" + Communicate.ipAddress + "/cdn"+filename;

		GameObject objLoadingCtrl = GameObject.Find("LoadingCtrl");

		LoadingCtrl loading = objLoadingCtrl.GetComponent<LoadingCtrl>();

		// PlayerPrefs is keyed by the URL; a value of 0 or less triggers a download, otherwise the
		// cached file is drawn directly.
		if( PlayerPrefs.GetInt(url) <= 0 )
		{
			// The finish flag is reset and the loading indicator shown before the download
			// coroutine starts.
			Singleton<Communicate>.instance.GetContentsFinish = false;
			loading.SetNowLoading (true);
			StartCoroutine(GetContents(url,path,id));
		}
		else
		{
			drawStill (path,id);
		}
	}
	private IEnumerator GetContents( string url,string path,int stillID)
	{
		// Yielding the Communicate coroutine's handle delays drawStill until the download
		// coroutine has ended.
		Coroutine routineGetContents = StartCoroutine(Singleton<Communicate>.instance.GetContents(url));
			
		yield return routineGetContents;
			
		drawStill (path,stillID);
	}
	private void drawStill( string path,int stillID)
	{
		// Nothing is shown while the file is missing, for example when a download failed.
		if( !File.Exists(path) ) return ;
		// The bytes are read only after the existence check, so a failed download leaves the
		// previous still in place.
		byte[] readBinary = File.ReadAllBytes(path);
		
		Singleton<SystemCtrl>.instance.adDraw(false);
		
		// LoadImage refills the existing still texture, which OnGUI draws once drawStillID is 0 or
		// more.
		still.LoadImage(readBinary);
		drawStillID = stillID;
		
		objBlackBefore.SetActive(true);
		
		
		if( Singleton<SystemCtrl>.instance.GetViewStill(stillID) >= 0 )
		{
			Singleton<SystemCtrl>.instance.SetViewStill(stillID);
		}
	}

	private void setBanner()
	{
	}
	
	public int GetTutorial()
	{
		return tutorial;
	}
	
	public IEnumerator Tutorial()
	{
		// A non-zero tutorial value blocks the TV until it is reset to 0 at the end of this
		// coroutine.
		tutorial = 1;
		
		Singleton<SystemCtrl>.instance.SetTutorial ();
		
		yield return new WaitForSeconds (1.0f);
		
		LAppLive2DManager.Instance.SetMotion ("Live2D_Canvas_Stand", "tap_body", 4, 2);
		// The second AutoTalk argument chooses the balloon: 0 for the main speaker, 1 for the left
		// one, 2 for the cat.
		Coroutine coroutineTalk = StartCoroutine(AutoTalk("なんかお店の中寂しくなったね～",0));
		yield return coroutineTalk;
		
		LAppLive2DManager.Instance.SetMotion ("Live2D_Canvas_Stand_Ai", "tap_body", 0, 2);
		LAppLive2DManager.Instance.SetExpression ("Live2D_Canvas_Stand_Ai", "ai_f002");
		coroutineTalk = StartCoroutine(AutoTalk("ここの前のアクアアルタの後の大掃除\nはりきりすぎちゃいましたね……",1));
		yield return coroutineTalk;
		
		LAppLive2DManager.Instance.SetExpression ("Live2D_Canvas_Stand_Ai", "ai_f001");
		
		LAppLive2DManager.Instance.SetMotion ("Live2D_Canvas_Stand", "tap_body", 4, 2);
		coroutineTalk = StartCoroutine(AutoTalk("時間あるときにお買い物行かないとだね",0));
		yield return coroutineTalk;
		
		coroutineTalk = StartCoroutine(AutoTalk("ぷいぷいにゅっ！",2));
		yield return coroutineTalk;
		
		LAppLive2DManager.Instance.SetMotion ("Live2D_Canvas_Stand", "tap_body", 4, 2);
		coroutineTalk = StartCoroutine(AutoTalk("えっ？ 買い物は任せろって……",0));
		yield return coroutineTalk;
		
		LAppLive2DManager.Instance.SetMotion ("Live2D_Canvas_Stand", "tap_body", 4, 2);
		coroutineTalk = StartCoroutine(AutoTalk("アリア社長が\nおつかいに行ってくれるんですか？",0));
		yield return coroutineTalk;
		
		coroutineTalk = StartCoroutine(AutoTalk("ぷいにゅっ！",2));
		yield return coroutineTalk;
		
		objTalkCat.SetActive(false);
		Singleton<SoundPlayerSE>.instance.playSound ("cl03_se03");
		DialogBasicOpen("おつかいポイントがあれば\nアリア社長がお買い物に行ってくれます");
		// AutoDialogBasic is started by name and returns once pressDialogBasic is true, so each
		// dialog waits for the player.
		Coroutine coroutineDialogBasic = StartCoroutine("AutoDialogBasic");
		yield return coroutineDialogBasic;
		
		DialogBasicOpen("おつかいポイントは\nお店に来るお客さんから\nもらうことができます。");
		coroutineDialogBasic = StartCoroutine("AutoDialogBasic");
		yield return coroutineDialogBasic;
		
		DialogBasicOpen("さっそくお買い物をお願いしてみましょう");
		coroutineDialogBasic = StartCoroutine("AutoDialogBasic");
		yield return coroutineDialogBasic;
		
		
		DialogBasicClose();
		
		// Stamina and eat time are set before PressShop opens the shop for the first purchase.
		Singleton<SystemCtrl>.instance.SetCatStamina (19);
		
		Singleton<SystemCtrl>.instance.SetCatEatTime();
		
		PressShop();
		
		//鉢植えを選択するまで停止する
		
		
		for (; ; ) {
			// Polls every 0.1 s with no timeout until furniture 21 is owned.
			if (Singleton<SystemCtrl>.instance.GetHaveFurniture (21) >= 1) { 
				break;
			}
			yield return new WaitForSeconds (0.1f);
		}
		
		yield return new WaitForSeconds (1.0f);
		
		LAppLive2DManager.Instance.SetMotion ("Live2D_Canvas_Stand_Ai", "tap_body", 0, 2);
		LAppLive2DManager.Instance.SetExpression ("Live2D_Canvas_Stand_Ai", "ai_f002");
		
		coroutineTalk = StartCoroutine(AutoTalk("あの 灯里さん 鉢植えもいいんですけど 他にもっと必要なものがあるような……",1));
		yield return coroutineTalk;
		
		LAppLive2DManager.Instance.SetMotion ("Live2D_Canvas_Stand", "tap_body", 4, 2);
		LAppLive2DManager.Instance.SetExpression ("Live2D_Canvas_Stand", "AKARI_f002");
		coroutineTalk = StartCoroutine(AutoTalk("そ それもそうだね。\nなんでだろう。",0));
		yield return coroutineTalk;
		
		LAppLive2DManager.Instance.SetMotion ("Live2D_Canvas_Stand", "tap_body", 4, 2);
		coroutineTalk = StartCoroutine(AutoTalk("なんか誘われるように\n選んじゃったけど……",0));
		yield return coroutineTalk;
		
		DialogBasicOpen("こんな風にARIAカンパニーで働く\n彼女たちの選択に\nほんの少しだけ干渉して、");
		coroutineDialogBasic = StartCoroutine("AutoDialogBasic");
		yield return coroutineDialogBasic;
		
		DialogBasicOpen("家具を揃えたり、\nお客さん用のおもてなし品を\n設置したりしてみてください。");
		coroutineDialogBasic = StartCoroutine("AutoDialogBasic");
		yield return coroutineDialogBasic;
		
		DialogBasicOpen("特定のお客さんが\n何度も足を運んでくれれば、\n思い出の欠片を入手できるかもしれません");
		coroutineDialogBasic = StartCoroutine("AutoDialogBasic");
		yield return coroutineDialogBasic;
		
		DialogBasicOpen("くわしい遊びかたは\n右上のメニューボタンから\nいつでもご覧になれます");
		coroutineDialogBasic = StartCoroutine("AutoDialogBasic");
		yield return coroutineDialogBasic;
		
		
		
		DialogBasicClose();
		
		UISprite uiSpriteBlackCurtain = objBlackCurtain.GetComponent<UISprite>();
		
		uiSpriteBlackCurtain.alpha = 0.0f;
		objBlackCurtain.SetActive(true);
		
		// The curtain reaches full black in 100 steps of 0.01 alpha, at least one second, since
		// each step waits at least one frame.
		for (int i = 0; i < 100; i++) {
			uiSpriteBlackCurtain.alpha += 0.01f;
			yield return new WaitForSeconds (0.01f);
		}
		
		LAppLive2DManager.Instance.SetExpression ("Live2D_Canvas_Stand", "AKARI_f001");
		
		// The cat is repositioned and the second character hidden while the screen is black.
		objLive2DCanvasCat.transform.localPosition = new Vector3(-8.57f,-2.3f,-1.0f);
		objLive2DCanvasCat.transform.localScale = new Vector3(0.3f,1.0f,0.3f);
		
		objLive2DCanvasStandAi.SetActive(false);
		objTalk.SetActive(false);
		
		yield return new WaitForSeconds (1.0f);
		
		// Alpha is set to exactly 1 before fading out, removing any float drift from the fade-in.
		uiSpriteBlackCurtain.alpha = 1.0f;
		
		for (int i = 0; i < 100; i++) {
			uiSpriteBlackCurtain.alpha -= 0.01f;
			yield return new WaitForSeconds (0.01f);
		}
		
		objBlackCurtain.SetActive(false);
		
		tutorial = 0;
		
	}
	
	public IEnumerator AutoTalk( string msg , int point)
	{
		switch (point) {
		case 0: SetTalkMsg(msg);break;
		case 1: SetTalkMsgLeft(msg);break;
		case 2: SetTalkMsgCat(msg);break;
		}
		
		// Waits up to 40 × 0.1 s = 4 s, or less if the end flag for the chosen balloon is set. Any
		// point value other than 0, 1 or 2 shows no message and waits the full 4 s.
		for (int i  =0 ; i < 40 ; i++ ) {
			if( point == 0 && flagEndMsg ) break;
			if( point == 1 && flagEndMsgLeft ) break;
			if( point == 2 && flagEndMsgCat ) break;
			
			yield return new WaitForSeconds (0.1f);
		}
		
		// waitTalkAfter adds a pause after every line.
		yield return new WaitForSeconds (waitTalkAfter);
	}
	
	public IEnumerator AutoDialogBasic()
	{
		// Returns at the first check if pressDialogBasic is already true; otherwise polls every
		// 0.1 s with no timeout.
		for (;;) {
			if( pressDialogBasic )
			{
				break;
			}
			
			yield return new WaitForSeconds (0.1f);
		}
	}

}
