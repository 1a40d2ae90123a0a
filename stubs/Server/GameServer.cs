// Stand-in for the game's server, on 127.0.0.1. It answers the /api/ calls that Communicate
// makes with the JSON fields Communicate reads, keeps users by guid and one session per login,
// and gives a new one-time token (ott) in every answer; a call whose sess or ott is not the
// current one is refused. Receipts are kept and answered as unpaid. /cdn/NAME serves the files
// of its cdn folder; announcements, banner and popup flags come from its settings.json.
// Users, sessions and receipts live in memory while it runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using LitJson;

public sealed class GameServer : IDisposable
{
	private sealed class User
	{
		public int id;
		public int haveAlbum;
		public bool goal;
		public readonly Dictionary<string, int> taps = new Dictionary<string, int>();
	}

	private sealed class Session
	{
		public User user;
		public int ott;
	}

	private readonly HttpListener listener = new HttpListener();
	private readonly string folder;
	private readonly TextWriter log;
	private readonly Dictionary<string, User> users = new Dictionary<string, User>();
	private readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
	private readonly List<string> receipts = new List<string>();
	private readonly Random random = new Random();

	// folder holds settings.json and cdn/.
	public GameServer(int port, string folder, TextWriter log)
	{
		this.folder = folder;
		this.log = log;
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Dispose()
	{
		listener.Close();
	}

	private void Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			try
			{
				Handle(context);
			}
			catch (Exception e)
			{
				log.WriteLine(context.Request.Url.AbsolutePath + " -> 500 " + e.Message);
				context.Response.StatusCode = 500;
			}
			context.Response.Close();
		}
	}

	private void Handle(HttpListenerContext context)
	{
		string path = context.Request.Url.AbsolutePath;
		byte[] body;
		if (path.StartsWith("/cdn/"))
		{
			// A doubled slash after /cdn/ names the same file.
			string file = Path.Combine(folder, "cdn", Path.GetFileName(path.Substring(5).TrimStart('/')));
			if (!File.Exists(file))
			{
				log.WriteLine(path + " -> 404");
				context.Response.StatusCode = 404;
				return;
			}
			body = File.ReadAllBytes(file);
			log.WriteLine(path + " -> " + body.Length + " bytes");
		}
		else
		{
			string text = new StreamReader(context.Request.InputStream).ReadToEnd();
			Dictionary<string, string> form = text.Split('&', StringSplitOptions.RemoveEmptyEntries)
				.Select(p => p.Split('=', 2))
				.ToDictionary(p => WebUtility.UrlDecode(p[0]), p => WebUtility.UrlDecode(p.Length > 1 ? p[1] : string.Empty));
			string answer;
			lock (users)
			{
				answer = Answer(path, form);
			}
			log.WriteLine(path + " " + text + " -> " + answer);
			body = Encoding.UTF8.GetBytes(answer);
			context.Response.ContentType = "application/json";
		}
		context.Response.OutputStream.Write(body, 0, body.Length);
	}

	private string Answer(string path, Dictionary<string, string> form)
	{
		JsonData a = new JsonData();
		a["result"] = 1;
		a["err_cd"] = 0;
		string guid = Field(form, "guid");
		if (path == "/api/regist")
		{
			// A second regist of one guid is refused with 40002.
			if (guid == string.Empty || users.ContainsKey(guid))
			{
				Refuse(a, 40002);
			}
			else
			{
				users[guid] = new User { id = users.Count + 1 };
			}
			a["ott"] = NewOtt();
			return Sign(a);
		}
		if (path == "/api/login")
		{
			a["user_id"] = 0;
			a["sess"] = string.Empty;
			a["ott"] = NewOtt();
			if (!users.ContainsKey(guid))
			{
				Refuse(a, 40001);
				return Sign(a);
			}
			string sess = Guid.NewGuid().ToString("N");
			sessions[sess] = new Session { user = users[guid], ott = (int)a["ott"] };
			a["user_id"] = users[guid].id;
			a["sess"] = sess;
			return Sign(a);
		}
		Session session;
		if (!sessions.TryGetValue(Field(form, "sess"), out session))
		{
			Refuse(a, 40003);
			a["ott"] = NewOtt();
			return Sign(a);
		}
		bool ottOk = Field(form, "ott") == session.ott.ToString();
		session.ott = NewOtt();
		a["ott"] = session.ott;
		if (!ottOk)
		{
			Refuse(a, 40004);
			return Sign(a);
		}
		JsonData settings = JsonMapper.ToObject(File.ReadAllText(Path.Combine(folder, "settings.json")));
		switch (path)
		{
			case "/api/gamehome":
				JsonData announce = new JsonData();
				announce.SetJsonType(JsonType.Array);
				foreach (JsonData line in settings["announce"])
				{
					announce.Add((string)line);
				}
				a["announce"] = announce;
				a["banner"] = new JsonData();
				a["banner"]["banner_img"] = Base64((string)settings["banner_img"]);
				a["banner"]["banner_link"] = Base64((string)settings["banner_link"]);
				break;
			case "/api/get_popup_on_off":
				a["popup_review"] = (int)settings["popup_review"];
				a["popup_pre_regist"] = (int)settings["popup_pre_regist"];
				break;
			case "/api/set_goal":
				session.user.goal = true;
				break;
			case "/api/set_have_album":
				session.user.haveAlbum = int.Parse(Field(form, "have_album"));
				break;
			case "/api/set_tap_cnt":
				string type = Field(form, "type_cd");
				session.user.taps[type] = (session.user.taps.TryGetValue(type, out int count) ? count : 0) + int.Parse(Field(form, "cnt"));
				a["cnt"] = session.user.taps[type];
				break;
			case "/api/set_receipt_gp":
			case "/api/set_receipt_as":
				// Kept, and answered as unpaid: no store here can confirm a payment.
				receipts.Add(path == "/api/set_receipt_gp" ? Field(form, "signed_data") : Field(form, "receipt"));
				Refuse(a, 50001);
				a["paid"] = 0;
				break;
			default:
				Refuse(a, 40400);
				break;
		}
		return Sign(a);
	}

	private static string Field(Dictionary<string, string> form, string name)
	{
		return form.TryGetValue(name, out string value) ? value : string.Empty;
	}

	private static void Refuse(JsonData a, int errCd)
	{
		a["result"] = 0;
		a["err_cd"] = errCd;
	}

	private int NewOtt()
	{
		return random.Next(1, 100000000);
	}

	private static string Base64(string s)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
	}

	// The answer's checksum "cs", in the layout Communicate.diffChksum reads: the key in
	// characters 0 and 6, the sum in characters 1 to 4, one hex digit a character from '0'.
	private string Sign(JsonData a)
	{
		string json = a.ToJson();
		int key = random.Next(0, 256);
		int seq = ((json.Sum(c => (int)c) ^ 0x4801) + key * 0x0d + 0x25f5) & 0xffff;
		char[] cs =
		{
			Digit(key >> 4), Digit(seq >> 12), Digit(seq >> 8), Digit(seq >> 4), Digit(seq),
			Digit(random.Next(16)), Digit(key), Digit(random.Next(16))
		};
		a["cs"] = new string(cs);
		return a.ToJson();
	}

	private static char Digit(int value)
	{
		return (char)('0' + (value & 0xf));
	}
}
