/*
 * Runs the game against a local server and checks the requests each start sends and their order,
 * the popups and rewards that the settings switch on, the announcement ticker, still downloads and
 * the checksums on requests and answers. Tests that span several starts seed PlayerPrefs, rewrite
 * the settings file and pass Launch.Restart the name of the private method that holds the next
 * checks. Log lines are read as a path, a space and the url-encoded form, then " -> " and the JSON
 * answer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using LitJson;
using UnityEngine;
using Xunit;

public class ServerTests
{
	/// <summary>
	/// Settings_ fills the three placeholders with plain Replace, because string.Format would throw
	/// on the JSON's own unescaped braces.
	/// </summary>
	private const string Settings = "{\"announce\":[{0}],\"banner_img\":\"http://b.example/b.png\",\"banner_link\":\"http://b.example\",\"popup_review\":{1},\"popup_pre_regist\":{2}}";

	private static string Settings_(string announce, int review, int resist)
	{
		return Settings.Replace("{0}", announce).Replace("{1}", review.ToString()).Replace("{2}", resist.ToString());
	}

	/// <summary>
	/// For "/api/login guid=a%20b&amp;cs=0f -&gt; {}" this gives guid "a b" and cs "0f"; a pair
	/// without '=' or a repeated key throws.
	/// </summary>
	private static Dictionary<string, string> Form(string line)
	{
		return line.Split(' ')[1].Split('&').Select(p => p.Split('=')).ToDictionary(p => p[0], p => WebUtility.UrlDecode(p[1]));
	}

	[Fact]
	public void A_first_start_registers_later_ones_log_in_and_every_fifth_asks_for_a_review_or_a_pre_registration()
	{
		if (Launch.Fresh(this)) return;
		Play.Server(Settings_("", 1, 0));
		Play.Home();
		Play.Run("frames 15");
		string[] log = Play.ServerLog;
		// A first start registers before it logs in and walks the home calls in exactly this
		// order.
		Assert.Equal(new[] { "/api/regist", "/api/login", "/api/gamehome", "/api/set_have_album", "/api/get_popup_on_off" }, log.Select(l => l.Split(' ')[0]));
		Assert.Equal(Form(log[0])["guid"], PlayerPrefs.GetString("guid"));
		WWWForm form = new WWWForm();
		form.AddField("guid", Form(log[0])["guid"]);
		// A second regist with the same guid must get result 0 and err_cd 40002.
		string again = new WWW("http://" + Communicate.ipAddress + "/api/regist", form).text;
		Assert.Equal((0, 40002), ((int)JsonMapper.ToObject(again)["result"], (int)JsonMapper.ToObject(again)["err_cd"]));
		// StartupCount 4 makes the restarted run the fifth start.
		Play.Seed("StartupCount", 4);
		Launch.Restart(GetType(), nameof(FifthStart));
	}

	private void FifthStart()
	{
		Play.Home();
		Play.Run("frames 15");
		// Six lines came before this start: the five of the first start and the manual regist.
		string[] log = Play.ServerLog.Skip(6).ToArray();
		Assert.Equal("/api/login", log[0].Split(' ')[0]);
		Assert.Equal(PlayerPrefs.GetString("guid"), Form(log[0])["guid"]);
		Assert.Contains("\"result\":1", log[0]);
		Assert.Equal((true, true, false), (Play.Open("UI Root_Dialog_TV"), Play.Open("MsgRequestReview"), Play.Open("MsgHead_Dialog_TV")));
		int pt = Play.Save.GetPt();
		// Yes prints the store URL and adds 20000 pt to the pt read just before the press.
		Play.Run("call PressTVYes");
		Assert.Contains("[url] https://play.google.com/store/apps/details?id=", Play.Printed);
		Assert.Equal(("おつかいポイントを20000pt入手しました", pt + 20000), (Play.Label("LabelMsgForDialog"), Play.Save.GetPt()));
		// The settings now switch the review off and pre-registration on, and StartupCount 9 makes
		// the next run the tenth start.
		File.WriteAllText(Path.Combine(Play.Data, "server", "settings.json"), Settings_("", 0, 1));
		Play.Seed("StartupCount", 9);
		Launch.Restart(GetType(), nameof(TenthStart));
	}

	private void TenthStart()
	{
		Play.Home();
		Play.Run("frames 15");
		Assert.Equal((true, true, false), (Play.Open("UI Root_Dialog_TV"), Play.Open("MsgRequestResist"), Play.Open("MsgRequestReview")));
		Play.Run("call PressTVYes");
		Assert.Contains("[url] http://promo.example/pre_regist/", Play.Printed);
		// The pre-registration reward is one of furniture 28, announced as a doll.
		Assert.Equal(1, Play.Save.GetHaveFurniture(28));
		Assert.EndsWith("人形を入手しました", Play.Label("LabelMsgForDialog"));
		Play.NoErrors();
		File.WriteAllText(Path.Combine(Play.Data, "server", "settings.json"), Settings_("", 1, 0));
		Play.Seed("StartupCount", 14);
		Launch.Restart(GetType(), nameof(FifteenthStart));
	}

	// The review was taken on the fifth start: it is not asked for again.
	private void FifteenthStart()
	{
		Play.Home();
		Play.Run("frames 15");
		Assert.Equal((1, false), (Play.Save.GetGoneReview(), Play.Open("UI Root_Dialog_TV")));
	}

	[Fact]
	public void A_refused_login_ends_the_home_session_chain()
	{
		if (Launch.Fresh(this)) return;
		Play.Played();
		Play.Seed("guid", "not-registered");
		Play.Home();
		Play.Run("frames 15");
		// After the refused login nothing more is requested, and Communicate keeps the err_cd.
		Assert.Equal(new[] { "/api/login" }, Play.ServerLog.Select(l => l.Split(' ')[0]));
		Assert.Contains("Login Error", Play.Printed);
		Assert.Equal(40001, Singleton<Communicate>.instance.GetErrCd());
	}

	/// <summary>
	/// Runs one frame at a time and records the Announce text whenever it differs from the last one
	/// recorded, so frames showing "", "", "A", "A", "B" yield "", "A", "B"; the Count check keeps
	/// Last from throwing on the empty list.
	/// </summary>
	private static List<string> Ticker(int frames)
	{
		List<string> seen = new List<string>();
		for (int i = 0; i < frames; i++)
		{
			Play.Run("frames 1");
			if (seen.Count == 0 || seen.Last() != Play.Label("Announce"))
			{
				seen.Add(Play.Label("Announce"));
			}
		}
		return seen;
	}

	[Fact]
	public void The_ticker_fades_in_scrolls_and_cycles_through_the_announcements()
	{
		if (Launch.Fresh(this)) return;
		Play.Server(Settings_("\"一つ目のお知らせ\",\"二つ目のお知らせ\"", 0, 0));
		Play.Played();
		Play.Home();
		Play.Run("frames 50");
		Assert.InRange(Play.Find<UILabel>("Announce").alpha, 0.4f, 0.6f);
		// The label starts empty, shows both announcements, then wraps back to the first.
		Assert.Equal(new[] { "", "一つ目のお知らせ", "二つ目のお知らせ", "一つ目のお知らせ" }, Ticker(3500));
		File.WriteAllText(Path.Combine(Play.Data, "server", "settings.json"), Settings_("", 0, 0));
		Launch.Restart(GetType(), nameof(NoAnnouncements));
	}

	private void NoAnnouncements()
	{
		Play.Home();
		Assert.Equal(new[] { "", "映画公式サイトで上映劇場情報が確認できます" }, Ticker(3000));
	}

	[Fact]
	public void Announcements_stop_at_the_first_empty_one()
	{
		if (Launch.Fresh(this)) return;
		Play.Server(Settings_("\"一つ目\",\"\",\"三つ目\"", 0, 0));
		Play.Played();
		Play.Home();
		Assert.Equal(new[] { "", "一つ目" }, Ticker(3000));
	}

	[Fact]
	public void A_still_not_cached_yet_is_downloaded_from_the_cdn_then_shown_and_one_the_cdn_lacks_is_not()
	{
		if (Launch.Fresh(this)) return;
		Play.Played();
		Play.Seed("haveStill3", 1, "haveStill4", 1);
		Play.Server();
		// The CDN now lacks still 4 but still has still 3.
		File.Delete(Path.Combine(Play.Data, "server", "cdn", "still_004.png"));
		Play.Home();
		Play.Run("call PressAlbum", "click itemAlbum_4", "frames 2");
		// The missing still draws nothing, shows no loading screen and leaves its URL key in
		// PlayerPrefs at 0.
		Assert.Equal((-1, false, 0), (Play.HomeCtrl.GetDrawStillID(), Play.Open("NowLoading"), PlayerPrefs.GetInt("http://" + Communicate.ipAddress + "/cdn/still_004.png")));
		Play.Run("click itemAlbum_3");
		// Still 3 shows the loading screen first; two frames later it is drawn, saved to the data
		// folder and marked 1 under its URL.
		Assert.Equal((-1, true), (Play.HomeCtrl.GetDrawStillID(), Play.Open("NowLoading")));
		Play.Run("frames 2");
		Assert.Equal((3, false), (Play.HomeCtrl.GetDrawStillID(), Play.Open("NowLoading")));
		Assert.True(File.Exists(Path.Combine(Play.Data, "still_003.png")));
		Assert.Contains("/cdn/still_003.png -> ", string.Join("\n", Play.ServerLog));
		Assert.Equal(1, PlayerPrefs.GetInt("http://" + Communicate.ipAddress + "/cdn/still_003.png"));
		Play.NoErrors();
	}

	[Fact]
	public void The_other_server_calls_and_the_checksums()
	{
		if (Launch.Fresh(this)) return;
		Play.Played();
		Play.Home();
		Communicate comm = Singleton<Communicate>.instance;
		Play.Run("frames 15");
		// Each call gets two frames before the next starts, so the answers reach the log in call
		// order.
		foreach (System.Collections.IEnumerator call in new[] { comm.SetGoal(), comm.SavePurchaseAndroid("{\"orderId\":\"1\"}", "signature"), comm.SavePurchaseIphone("receipt-data") })
		{
			Play.HomeCtrl.StartCoroutine(call);
			Play.Run("frames 2");
		}
		// After LoginForce set_goal is refused with 40003 until Login runs again.
		comm.LoginForce();
		foreach (System.Collections.IEnumerator call in new[] { comm.SetGoal(), comm.Login(), comm.SetGoal() })
		{
			Play.HomeCtrl.StartCoroutine(call);
			Play.Run("frames 2");
		}
		string[] log = Play.ServerLog;
		// Skips the first five lines and reduces each later one to path, result and err_cd, such
		// as "/api/set_goal 1 0".
		string[] calls = log.Skip(5).Select(l => l.Split(' ')[0] + " " + JsonMapper.ToObject(l.Split(" -> ")[1])["result"] + " " + JsonMapper.ToObject(l.Split(" -> ")[1])["err_cd"]).ToArray();
		Assert.Equal(new[] { "/api/set_goal 1 0", "/api/set_receipt_gp 0 50001", "/api/set_receipt_as 0 50001", "/api/set_goal 0 40003", "/api/login 1 0", "/api/set_goal 1 0" }, calls);
		// Each request's cs decodes to the character sum of its query, and each answer's cs must
		// match its unsigned text.
		Assert.All(log, line => Assert.Equal(SumOfQuery(line), Decode(Form(line)["cs"])));
		Assert.All(log, line => Assert.True(comm.diffChksum(Unsigned(line), Answer(line)["cs"].ToString())));
		// One added space, or a made-up cs, must fail the match.
		Assert.False(comm.diffChksum(Unsigned(log[0]) + " ", Answer(log[0])["cs"].ToString()));
		Assert.False(comm.diffChksum(Unsigned(log[0]), "1234"));
		// An OS string such as "OS 12.4.1" gives "OS 12" before the first dot, then 12.
		int major = int.Parse(SystemInfo.operatingSystem.Split('.')[0].Split(' ').Last());
		Assert.Equal(Environment.OSVersion.Version.Major, major);
		Assert.Equal(major < 5 ? "pv_1024_4m.mp4" : "pv_1024.mp4", comm.GetMovieFileName());
		SystemInfo.operatingSystem = "Android OS 10 / API-29 (QKQ1.190910.002/V11.0.6.0.QFKMIXM)";
		Assert.Equal("pv_1024.mp4", comm.GetMovieFileName());
		Play.NoErrors();
	}

	private static JsonData Answer(string line)
	{
		return JsonMapper.ToObject(line.Split(" -> ")[1]);
	}

	// The answer as the server signed it, before its cs was added.
	private static string Unsigned(string line)
	{
		// Cuts ,"cs":"..." with its value, so {"result":1,"cs":"0a1b"} becomes {"result":1}; cs
		// can't be the first field, as the leading comma is cut too.
		string answer = line.Split(" -> ")[1];
		return answer.Replace(",\"cs\":\"" + Answer(line)["cs"] + "\"", string.Empty);
	}

	// The sum of the characters of the request's query, as JSON, by the Data*Query class of its path.
	private static int SumOfQuery(string line)
	{
		// "/api/set_tap_cnt" loses "/api/" and becomes "SetTapCnt", naming DataSetTapCntQuery.
		string name = string.Concat(line.Split(' ')[0].Substring(5).Split('_').Select(w => char.ToUpper(w[0]) + w.Substring(1)));
		name = new Dictionary<string, string> { { "Regist", "Resist" }, { "SetTapCnt", "SetTapCnt" }, { "SetReceiptGp", "SavePurchaseAndroid" }, { "SetReceiptAs", "SavePurchaseIphone" } }
			.TryGetValue(name, out string other) ? other : name;
		Type type = typeof(Communicate).Assembly.GetType("Data" + name + "Query");
		object query = Activator.CreateInstance(type);
		Dictionary<string, string> form = Form(line);
		foreach (FieldInfo f in type.GetFields())
		{
			// Public fields are filled from same-named form fields, with int fields parsed; a
			// field missing from the form throws.
			f.SetValue(query, f.FieldType == typeof(int) ? (object)int.Parse(form[f.Name]) : form[f.Name]);
		}
		return JsonMapper.ToJson(query).Sum(c => (int)c) & 0xffff;
	}

	// makeChksum's layout: key digits first and seventh, the sum in digits two to five.
	private static int Decode(string cs)
	{
		uint v = Convert.ToUInt32(cs, 16);
		// For "12345678" the key is 0x17, from the 1 and the 7, and temp is 0x2345.
		int key = (int)(((v >> 28) & 0xf) << 4 | ((v >> 4) & 0xf));
		int temp = (int)((v >> 12) & 0xffff);
		// Masking wraps a negative difference back into 16 bits before the XOR.
		return ((temp - ((key * 0x0b + 0x2327) & 0xffff)) & 0xffff) ^ 0x4801;
	}
}
