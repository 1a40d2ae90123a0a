/*
 * Talks to a game server's HTTP API through Unity coroutines. Each request posts form fields plus
 * a checksum that makeChksum builds from a JSON copy of the same fields, waits for the reply, and
 * copies result, err_cd and the returned data into fields read by the getters. The calls share
 * state and need a set order: Resist creates a guid and saves it in PlayerPrefs, Login sends that
 * guid to get sess and ott, and every later call sends sess and the current ott and then replaces
 * ott and cs with the reply's values. It also picks a movie file from the OS version and downloads
 * files to persistent storage.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Security.Cryptography;
using System;
using LitJson;
using System.IO;

public class Communicate{
	private int open_review = 0;	//口コミ投稿画面の出現:1　表示しない:0
	private int open_resist = 0;	//事前登録画面の出現:1	表示しない:0
	private GameObject commObj = null;
	/// <summary>
	/// Sent with every request and also part of the checksummed JSON, so both copies carry the same
	/// value.
	/// </summary>
	private string version = "1.0.0";	//クライアントのバージョン
	private string cs = string.Empty;	//クライアントの生成するチェックサム
	private string sess = string.Empty;
	/// <summary>
	/// Read when a request is built and overwritten from the reply afterwards, so two coroutines
	/// running at once would both send the same value.
	/// </summary>
	private int ott = 0;
	private int result = 0;
	private int err_cd = 0;
	/// <summary>
	/// Time of the last successful real login; Login reuses sess for 30 minutes after this.
	/// </summary>
	private DateTime sessTime;
	private string guid = string.Empty;
	private int user_id = 0;
	private string bannerURL = string.Empty;
	private string bannerLink = string.Empty;
	/// <summary>
	/// Host and port for every API URL, taken from the GAME_SERVER environment variable and falling
	/// back to a loopback address when it is unset.
	/// </summary>
	public static readonly string ipAddress = Environment.GetEnvironmentVariable("GAME_SERVER") ?? "127.0.0.1:18080";
	//アナウンスリスト要素数
	private const int ANNOUNCE_LIST_LENGTH = 8;
	//デフォルトアナウンス
	private const string DEFAULT_ANNOUNCE = "映画公式サイトで上映劇場情報が確認できます";
	//アナウンスリスト
	private string[] announceList = new string[ANNOUNCE_LIST_LENGTH];

	/// <summary>
	/// Set to true by GetContents on every exit path, whether there is no network, an error or a
	/// success, so a caller can poll it to wait for the download to end.
	/// </summary>
	public bool GetContentsFinish;	// Download

	public Communicate(){
		//各種初期化処理
		for (int i = 0; i<ANNOUNCE_LIST_LENGTH; i++) {
			announceList[i] = string.Empty;
		}

		version = "1.0.0";
		cs = string.Empty;
		sess = string.Empty;
		ott = 0;
		sessTime = System.DateTime.Now;
		// Starting 24 hours back makes the 30-minute reuse check in Login fail until a real login
		// sets the time.
		sessTime = sessTime.AddHours(-24);
		result = 0;
		err_cd = 0;
		guid = string.Empty;
	}	// Constractor

	#region 口コミ・事前登録関連
	/// <summary>
	/// 口コミ投稿画面を出すかどうか
	/// </summary>
	/// <returns>口コミ投稿画面の出現:1　　表示しない:0</returns>
	public int GetOpenReview(){
		return this.open_review;
	}	// GetOpenReview

	/// <summary>
	/// 事前登録画面を出すかどうか
	/// </summary>
	/// <returns>事前登録画面の出現:1　　表示しない:0</returns>
	public int GetOpenResist(){
		return this.open_resist;
	}	// GetOpenResist

	#endregion

	#region ゲームﾎｰﾑ
	/// <summary>
	/// バナー画像URL
	/// </summary>
	/// <returns>banner_url</returns>
	public string GetBannerURL(){
		return this.bannerURL;
	}	// GetBannerURL

	/// <summary>
	/// バナー画像ﾘﾝｸ先URL
	/// </summary>
	/// <returns>banner_link</returns>
	public string GetBannerLink(){
		return this.bannerLink;
	}	// GetBannerLink

	/// <summary>
	/// アナウンスリスト要素数取得処理
	/// </summary>
	/// <returns>ANNOUNCE_LIST_LENGTH</returns>
	public int GetAnnounceListLength(){
		return ANNOUNCE_LIST_LENGTH;
	}
	#endregion

    public int GetUserID()
    {
        return user_id;
    }

    /// <summary>
    /// エラー情報取得
    /// </summary>
    public int GetErrCd(){
		return err_cd;
	}	// GetErrCd

	public string GetGuid(){
		return guid;
	}	// GetGuid

	/// <summary>
	/// APIから成功か否かを返す。ネットワークに接続しなかったらデフォルト値0が返る。
	/// </summary>
	/// <returns>1:成功 0:失敗</returns>
	public int GetResult(){
		return result;
	}	// GetResult


	/// <summary>
	/// Collider制御
	/// </summary>
	public void SetCollider(bool enable){
		GameObject ui_root = GameObject.Find("UI Root");
	
		if (ui_root == null)
			return;
		
		// If "UI Root" or its "Collider" child is missing, the method returns without changing
		// anything.
		GameObject collider = ui_root.transform.FindChild("Collider")?.gameObject;
		
		if (collider == null)
			return;
		
		collider.SetActive(enable);
	}	// SetCollider


	public void Init(){
		// Creates the object only once, so repeated Init calls do not add duplicates.
		if (commObj == null){
			commObj = new GameObject("Communicate");
		}	
	}	// Init


	public IEnumerator Resist() {
		int platform_id = 2; // Androidの場合は 2
		result = 0;
		err_cd = 0;

		if (Application.internetReachability == NetworkReachability.NotReachable ){
			yield break;
		}


		string urlResist = "http://" + ipAddress + "/api/regist";

		WWWForm wwwForm = new WWWForm();
		// A new guid is made on every call, so calling Resist again tries to register a new
		// identity, and it is only stored when the server accepts it.
		guid = Guid.NewGuid().ToString();
		wwwForm.AddField("guid", guid);
		wwwForm.AddField("platform_id", platform_id);
		wwwForm.AddField("version", version);
		
		// The checksum covers a JSON copy of the same three values, so a field added to the form
		// must also be added to the query object.
		string jsonQuery = JsonMapper.ToJson(new DataResistQuery{ guid=guid, platform_id=platform_id, version=version });
		
		wwwForm.AddField("cs", makeChksum(jsonQuery) );
		WWW gettext = new WWW( urlResist, wwwForm );

		yield return gettext;

		DataResistResult data = JsonMapper.ToObject<DataResistResult>(gettext.text);
		
		result = data.result;
		err_cd = data.err_cd;

		cs = data.cs;

		// Error code 40002 is treated as an existing registration, so the guid is saved in both
		// cases and Login can read it from PlayerPrefs.
		if ( data.result == 1 || ( data.result == 0 && data.err_cd == 40002 ) ){
			//成功 または　２重登録
			PlayerPrefs.SetString("guid", guid);
		}
	}	// Resist

	public void LoginForce() {
		// Clearing sess makes the next Login skip the cached-session shortcut and ask the server
		// for a new session.
		sess = string.Empty;
	}

	// Login
	public IEnumerator Login() {
		int intelligence = 0;
		result = 0;
		err_cd = 0;

		// ネットの接続状態を確認する
		if (Application.internetReachability == NetworkReachability.NotReachable ){
			// ネットワークに繋がっていない
			yield break;
		}


		// Example: after a real login at minute 0, Login calls up to minute 29 return result 1
		// with no request; reuse does not refresh sessTime, so the window always counts from the
		// last real login.
		if (sess != string.Empty && sessTime.AddMinutes(30) > System.DateTime.Now){
			result = 1;
			yield break;
		}


		string urlLogin = "http://" + ipAddress + "/api/login";

		WWWForm wwwFormLogin = new WWWForm();
		// Empty if Resist has never succeeded on this device, because PlayerPrefs then has no
		// "guid" entry.
		wwwFormLogin.AddField("guid", PlayerPrefs.GetString("guid"));
		wwwFormLogin.AddField("version", version);
		wwwFormLogin.AddField("intelligence", intelligence);
		
		string jsonQuery = JsonMapper.ToJson(new DataLoginQuery{guid = PlayerPrefs.GetString("guid"), version = version, intelligence = intelligence});
		wwwFormLogin.AddField("cs", makeChksum(jsonQuery));
		
		WWW gettext = new WWW(urlLogin, wwwFormLogin);
		yield return gettext;

		DataLoginResult dataLoginResult = JsonMapper.ToObject<DataLoginResult>(gettext.text);
		
		user_id = dataLoginResult.user_id;
		result = dataLoginResult.result;
		err_cd = dataLoginResult.err_cd;
		sess = dataLoginResult.sess;
		ott = dataLoginResult.ott;
		cs = dataLoginResult.cs;
		// sess and ott are copied even on failure; only a successful login restarts the 30-minute
		// window.
		if (result == 1){
			sessTime = System.DateTime.Now;	// the session is used again for 30 minutes
		}
	}	// Login


	/// <summary>
	/// アナウンスメント取得処理
	/// </summary>
	/// <returns>アナウンスメント(成功時：アナウンスメント　失敗時：デフォルトアナウンスメント)</returns>
	/// <param name="index">アナウンスメントのインデックス</param>
	public string GetAnnounce(int index){
		// An index inside 0..7 returns the stored entry, which can be an empty string when the
		// server sent fewer than eight; only an out-of-range index gets the default text.
		if (0 > index || ANNOUNCE_LIST_LENGTH <= index){
			//保持しているアナウンスの数に満たない場合はデフォルトアナウンスを返す
			return DEFAULT_ANNOUNCE;
		}
		
		return announceList[index];
	}

	/// <summary>
	/// ゲームホーム情報を取得
	/// </summary>
	public IEnumerator Gamehome(){

		result = 0;
		err_cd = 0;

		//ネットワークチェック
		if (Application.internetReachability == NetworkReachability.NotReachable ){
			yield break;
		}

		// The list is cleared only after the network check passes, so going offline keeps the
		// previous announcements.
		for (int i = 0; i<ANNOUNCE_LIST_LENGTH; i++) {
			announceList[i] = string.Empty; //初期化
		}
		
		announceList[0] = DEFAULT_ANNOUNCE;//初期アナウンスをセット
		
		string url = "http://" + ipAddress + "/api/gamehome";
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("sess", sess);
		wwwForm.AddField("ott", ott);
		wwwForm.AddField("version", version);
		
		string jsonQuery = JsonMapper.ToJson(new DataGamehomeQuery{ sess = sess, ott = ott, version = version });
		
		wwwForm.AddField("cs", makeChksum(jsonQuery));
		WWW gettext = new WWW(url, wwwForm);
		
		yield return gettext;
		
		JsonData data = JsonMapper.ToObject(gettext.text);

		// The reply must hold a numeric "result"; int.Parse throws on anything else and the
		// coroutine stops.
		result = int.Parse(data["result"].ToString());
		if (data["result"].ToString() == "1"){

			//アナウンスを新しく作成し直し
			for (int i = 0; i < data["announce"].Count; i++) {

				// The server may send more entries than the list holds; only the first eight are
				// kept.
				if (i >= ANNOUNCE_LIST_LENGTH) {
					break;
				}

				Debug.Log("announce" + i + ":" + data["announce"][i]);
				announceList[i] = data["announce"][i].ToString();

			}


			// ゲームホーム、バナーのランダム表示
			var random = UnityEngine.Random.Range (0, 2);
			// Range(0, 2) returns 0 or 1, so each branch is taken about half the time on a
			// successful reply.
			if (random == 0) {
				// ローカルのバナー
				bannerURL = "http://203.0.113.20/cdn/banner" + UnityEngine.Random.Range(1, 4) + ".png"; // 1 ～ 3
				bannerLink = "http://www.partner-site.example";
			} else {
				// サーバにあるバナー
				JSONObject json = new JSONObject(gettext.text);
				JSONObject jsonBanner = json.GetField("banner");
				// The server sends banner_img and banner_link as Base64 of UTF-8 text, and they
				// are decoded here into plain URL strings.
				bannerURL = Encoding.UTF8.GetString( System.Convert.FromBase64String( jsonBanner.GetField("banner_img").str ));
				bannerLink = Encoding.UTF8.GetString( System.Convert.FromBase64String( jsonBanner.GetField("banner_link").str ));
				Debug.Log("From Server");
			}

		}else{
			err_cd = int.Parse(data["err_cd"].ToString());
		}
		// ott and cs are read on both success and failure, so every reply must carry them.
		ott = int.Parse(data["ott"].ToString());
		cs = data["cs"].ToString();
		
		Debug.Log("Gamehome End");
	}	// Gamehome


	/// <summary>
	/// 口コミ投稿枠・事前登録枠を表示するかどうかの判定を行う API
	/// </summary>
	/// <returns>The popup on off.</returns>
	public IEnumerator GetPopupOnOff(){
		
		result = 0;
		err_cd = 0;
		
		//ネットワークチェック
		if (Application.internetReachability == NetworkReachability.NotReachable ){
			yield break;
		}
		
		string url = "http://" + ipAddress + "/api/get_popup_on_off";
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("sess", sess);
		wwwForm.AddField("ott", ott);
		wwwForm.AddField("version", version);
		
		string jsonQuery = JsonMapper.ToJson(new DataGetPopupOnOffQuery{ sess = sess, ott = ott, version = version });
		
		wwwForm.AddField("cs", makeChksum(jsonQuery));
		WWW gettext = new WWW(url, wwwForm);
		
		yield return gettext;
		
		JsonData data = JsonMapper.ToObject(gettext.text);
		
		result = int.Parse(data["result"].ToString());
		if (data["result"].ToString() == "1"){
			
			// The popup flags change only on a successful reply; on failure they keep their
			// earlier values, which start at 0.
			open_review = int.Parse(data["popup_review"].ToString());
			open_resist = int.Parse(data["popup_pre_regist"].ToString());
			
			Debug.Log("open_review:" + open_review);
			Debug.Log("open_resist:" + open_resist);
		}else{
			err_cd = int.Parse(data["err_cd"].ToString());
		}
		ott = int.Parse(data["ott"].ToString());
		cs = data["cs"].ToString();
		
		Debug.Log("GetPopupOnOff End");
	}	// GetPopupOnOff

	/// <summary>
	/// SetGoal
	/// 
	/// 口コミ投稿完了後に呼ぶAPIです。
	/// </summary>
	public IEnumerator SetGoal(){
		//ネットワークチェック
		if (Application.internetReachability == NetworkReachability.NotReachable ){
			yield break;
		}
		// Unlike Login and Gamehome, this call neither resets nor sets result or err_cd; it only
		// takes ott and cs from the reply.
		string url = "http://" + ipAddress + "/api/set_goal";
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("sess", sess);
		wwwForm.AddField("ott", ott);
		wwwForm.AddField("version", version);

		string jsonQuery = JsonMapper.ToJson(new DataSetGoalQuery{ sess = sess, ott = ott, version = version });
		wwwForm.AddField("cs", makeChksum(jsonQuery));
		WWW gettext = new WWW(url, wwwForm);
		yield return gettext;
		JsonData data = JsonMapper.ToObject(gettext.text);
		if (data["result"].ToString() == "0"){
		}
		ott = int.Parse(data["ott"].ToString());
		cs = data["cs"].ToString();
	}	// SetGoal

	/// <summary>
	/// SetHaveAlbum
	/// 
	/// 所持済アルバム数を送信
	/// </summary>
	/// <param name="albumCount">Album count.</param>
	public IEnumerator SetHaveAlbum(int albumCount ){
		//ネットワークチェック
		if (Application.internetReachability == NetworkReachability.NotReachable ){
			yield break;
		}
		string url = "http://" + ipAddress + "/api/set_have_album";
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("sess", sess);
		wwwForm.AddField("ott", ott);
		wwwForm.AddField("version", version);
		// have_album must also appear in the checksummed query object, as it does below, or the
		// checksum would not cover it.
		wwwForm.AddField("have_album", albumCount);

		string jsonQuery = JsonMapper.ToJson(new DataSetHaveAlbumQuery{ sess = sess, ott = ott, version = version, have_album = albumCount});
		wwwForm.AddField("cs", makeChksum(jsonQuery));
		WWW gettext = new WWW(url, wwwForm);
		yield return gettext;
		JsonData data = JsonMapper.ToObject(gettext.text);

		if (data["result"].ToString() == "0"){
		}
		ott = int.Parse(data["ott"].ToString());
		cs = data["cs"].ToString();
	}	// SetHaveAlbum

	/// <summary>
	/// タップ回数を送信
	/// 二指回転=03 二指移動=04
	/// </summary>
	/// <returns>The tap coount.</returns>
	/// <param name="type_cd">Type_cd.</param>
	public IEnumerator SetTapCount(string type_cd){
		//ネットワークチェック
		if (Application.internetReachability == NetworkReachability.NotReachable ){
			yield break;
		}
		string url = "http://" + ipAddress + "/api/set_tap_cnt";
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("sess", sess);
		wwwForm.AddField("ott", ott);
		wwwForm.AddField("version", version);
		wwwForm.AddField("type_cd", type_cd);
		// cnt is always 1, so each call reports a single tap of the given type_cd.
		wwwForm.AddField("cnt", 1);
		
		string jsonQuery = JsonMapper.ToJson(new DataSetTapCntQuery{ sess = sess, ott = ott, version = version, type_cd=type_cd, cnt=1});
		wwwForm.AddField("cs", makeChksum(jsonQuery));
		WWW gettext = new WWW(url, wwwForm);
		yield return gettext;
		JsonData data = JsonMapper.ToObject(gettext.text);
		if (data["result"].ToString() == "0"){
		}
		ott = int.Parse(data["ott"].ToString());
		cs = data["cs"].ToString();
	}	// SetTapCount

	/// <summary>
	/// Sends the purchase's signed JSON and signature unchanged and keeps only ott and cs from the
	/// reply; result and err_cd keep their earlier values.
	/// </summary>
	public IEnumerator SavePurchaseAndroid(string saveOriginalJson, string saveSignature ){
		//ネットワークチェック
		if (Application.internetReachability == NetworkReachability.NotReachable ){
			yield break;
		}
		
		WWWForm wwwFormPurchase = new WWWForm();
		wwwFormPurchase.AddField("sess", sess);
		wwwFormPurchase.AddField("ott", ott);
		wwwFormPurchase.AddField("signed_data", saveOriginalJson);
		wwwFormPurchase.AddField("signature", saveSignature);
		wwwFormPurchase.AddField("version", version);

		string jsonQuery = JsonMapper.ToJson(new DataSavePurchaseAndroidQuery{
			sess = sess,
			ott = ott,
			signed_data = saveOriginalJson,
			signature = saveSignature,
			version = version});
		wwwFormPurchase.AddField("cs", makeChksum(jsonQuery.ToString()));
		
		string urlSavePurchase = "http://" + ipAddress + "/api/set_receipt_gp";

		WWW gettext = new WWW( urlSavePurchase, wwwFormPurchase );
		yield return gettext;
		DataSavePurchaseResult dataSavePurchaseResult = JsonMapper.ToObject <DataSavePurchaseResult>(gettext.text);
		ott = dataSavePurchaseResult.ott;
		cs = dataSavePurchaseResult.cs;
	}	// SavePurchaseAndroid


	public IEnumerator SavePurchaseIphone(string receipt ){
		//ネットワークチェック
		if (Application.internetReachability == NetworkReachability.NotReachable ){
			yield break;
		}
		
		WWWForm wwwFormPurchase = new WWWForm();
		wwwFormPurchase.AddField("sess", sess);
		wwwFormPurchase.AddField("ott", ott);
		wwwFormPurchase.AddField("receipt", receipt);
		wwwFormPurchase.AddField("version", version);
		
		string jsonQuery = JsonMapper.ToJson(new DataSavePurchaseIphoneQuery{
			sess = sess,
			ott = ott,
			receipt = receipt,
			version = version});
		wwwFormPurchase.AddField("cs", makeChksum(jsonQuery.ToString()));
		
		// Same flow as the Android method, but with a single receipt string and its own endpoint.
		string urlSavePurchase = "http://" + ipAddress + "/api/set_receipt_as";
		
		WWW gettext = new WWW( urlSavePurchase, wwwFormPurchase );
		yield return gettext;
		DataSavePurchaseResult dataSavePurchaseResult = JsonMapper.ToObject <DataSavePurchaseResult>(gettext.text);
		ott = dataSavePurchaseResult.ott;
		cs = dataSavePurchaseResult.cs;
	}	// SavePurchaseIphone


	/// <summary>
	/// Checks a checksum string against a JSON string: it sums the string's characters, XORs the
	/// sum with 0x4801, adds key_value0 * 13 + 9717, masks to 16 bits, and compares the result with
	/// characters 1 to 4 read as a four-digit base-16 number. Each character's value is its code
	/// minus '0'.
	/// </summary>
	public bool diffChksum(string str_encoded_json, string user_posted_csum){
		bool result = false;

		//端末の送ったチェックサムよ、短すぎよ！
		if (user_posted_csum.Length < 8){
			return result;
		}
		int SEQ_INIT = 0x4801;	// 18433
	    int SEQ_INCREMENT = 0x0d;	// 13
      	int SEQ_BASE = 0x25f5;	// 9717
      	int seq_supply = 0;
      	int iStr_encoded_json_length = str_encoded_json.Length;

      	//文字列の合計をとる
      	char[] temp_char = str_encoded_json.ToCharArray();
      	for ( int e = 0 ; e < iStr_encoded_json_length ; ++e ){
        	seq_supply += temp_char[e];
      	}

      	seq_supply = seq_supply ^ SEQ_INIT;

    	temp_char = user_posted_csum.ToCharArray();
      	// Example: for "12345678", key_value0 = 1 * 16 + 7 = 23, which adds 23 * 13 + 9717 = 10016
      	// to the XORed sum.
      	int key_value0 = ( temp_char[0] - 0x30 ) * 16 + temp_char[6] - 0x30;
      	int key_value1 = ( temp_char[1] - 0x30 ) * 16 * 16 * 16 + ( temp_char[2] - 0x30 ) * 16 * 16;

      	seq_supply = seq_supply + ( key_value0 * SEQ_INCREMENT + SEQ_BASE );

      	seq_supply = seq_supply & 0xffff;
    	//(seq_supply、ユーザが送ってきた、POSTされた文字列)チェック
		int user_posted_8bit = key_value1 + ( temp_char[3] - 0x30 ) * 16 + ( temp_char[4] - 0x30 );
		if ( user_posted_8bit == seq_supply ){
			result = true;
		}

		return result;
	}	// diffChksum

  	/// <summary>
	/// APIに渡すチェックサム生成処理
	/// </summary>
	/// <returns>APIに渡すチェックサム文字列</returns>
	/// <param name="str_encoded_json">APIに送る全てのkey & parameter</param>
	private string makeChksum(string str_encoded_json){

		int SEQ_INIT = 0x4801;	// 18433
		int SEQ_INCREMENT = 0x0B;	// 11
		int SEQ_BASE = 0x2327;	// 8999

		// -小文字16進4桁のランダムなkey を上位2桁と末位2桁と最後にintへ変換）key seedを上位2桁と末位2桁生成
		int key_base = UnityEngine.Random.Range (0, 65536);	//文字列の合計に影響する。
		int key_seed = UnityEngine.Random.Range (0, 65536);	//文字列の合計には影響しない。
		
		int iStr_encoded_json_length = str_encoded_json.Length;

		int csum = 0;

		//文字列の合計をとる
		char[] temp_char = str_encoded_json.ToCharArray();

		for (int i = 0; i < iStr_encoded_json_length; ++i) {
			csum += temp_char[i];
		}
		csum = csum ^ SEQ_INIT;

		// key_baseの末位2桁をint変換してSEQ_INCREMENTを掛けて、SEQ_BASEたす。
		int temp = (key_base & 0xff) * SEQ_INCREMENT + SEQ_BASE;

		temp = temp & 0xffff;

		temp = csum + temp;

		// 16ビット数の形にする
		temp = temp & 0xffff;

		// key_seedの下位2桁目を9～12ビット目へ
		int result = (key_seed & 0xf0) << 4;

		// key_seedの最下位桁を1～4ビット目へ
		result |= key_seed & 0x0f;

		// key_baseの下位2桁目を最上位桁へ
		result |= (key_base & 0xf0) << 24;

		// key_baseの最下位桁を5～8ビット目へ
		result |= (key_base & 0x0f) << 4;

		// チェックサムを中央の4桁へ
		result |= temp << 12;

		// 16進数に変換
		return result.ToString("X8");
	}	// makeChksum



	// Movie Setting
	public string GetMovieFileName() {
		// Example: "Android OS 4.4.2 / API-19" becomes "Android OS 4" after the split at the first
		// dot, its first numeric word is 4, and since 4 < 5 the smaller file is returned.
		string mode = SystemInfo.operatingSystem;
		mode = mode.Split(new Char[]{'.'})[0]; //バージョンアップ時に、一桁増えるかもしれないので配列で。
		string[] modeStr = mode.Split(' ');
		
		// The first word that is a number: "Android OS 10 / API-29 (QKQ1.190910...)" has no dot after 10.
		mode = Array.Find(modeStr, s => int.TryParse(s, out _)) ?? "0";

		// When no word parses as a number, "0" is used, which also selects the smaller file.
		int nowVer = int.Parse(mode);

		if (nowVer < 5){
			return "pv_1024_4m.mp4";
		}
		return "pv_1024.mp4";
	}	// GetMovieFileName

	/// <summary>
	/// サムネイルをmp4からphpを通して取る
	/// </summary>
	/// <param name="url">URL.</param>
	public IEnumerator GetContents(string url) {

		if (Application.internetReachability == NetworkReachability.NotReachable ){
			GetContentsFinish = true;
			yield break;
		}

		WWW www = new WWW(url);
		// Waits one frame per loop and logs progress as a whole percentage, e.g. progress 0.423 is
		// logged as 43.
		while (!www.isDone) {
			Debug.Log( Mathf.CeilToInt(www.progress * 100) ); // (%)
			yield return null;
		}
		if ( !string.IsNullOrEmpty(www.error) ) {
			// エラー時はなにもしない
			Debug.Log("DL Error");
			Debug.Log(www.error);
		} else {
			Debug.Log("DL Succeed !");
			// 動画保存
			System.IO.File.WriteAllBytes(Application.persistentDataPath + "/" + Path.GetFileName(www.url), www.bytes);

			Debug.Log("Download End");
			// The PlayerPrefs key is the full URL, so each URL is marked on its own, and only
			// after its file is written.
			PlayerPrefs.SetInt(url, 1); // DLを閲覧したという証を残す
		}
		GetContentsFinish = true;
	}	// GetContents

}	// Communicate
