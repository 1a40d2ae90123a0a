using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// One start of the game in the test's data folder, with what it printed kept.
public static class Play
{
	public static readonly StringWriter Out = new StringWriter();
	public static readonly string Data = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
	private static GameServer server;

	static Play()
	{
		EngineHost.Output = Out;
	}

	// Save data as earlier runs left it: key, value, key, value...
	public static void Seed(params object[] pairs)
	{
		File.AppendAllLines(Path.Combine(Data, "PlayerPrefs.txt"),
			Enumerable.Range(0, pairs.Length / 2).Select(i => pairs[2 * i] + "\t" + pairs[2 * i + 1]));
	}

	// A time as SystemCtrl writes it.
	public static string Ago(double hours)
	{
		return Seconds.Ago(hours * 3600);
	}

	// A save past the tutorial (which buys the plant), on its fourth start.
	public static void Played()
	{
		Seed("StartupCount", 3, "tutorial", 1, "haveFurniture21", 1,
			"putItem0", 1, "putItem1", 40, "putItem2", 10, "putItem3", 30, "putItem4", 20);
	}

	// The home scene, with the server stand-in running.
	public static void Home()
	{
		if (Environment.GetEnvironmentVariable("GAME_SERVER") == null)
		{
			Server();
		}
		Player.Load("home");
	}

	public static void Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			Player.Run(command);
		}
	}

	public static List<string> Show()
	{
		return Player.Show();
	}

	public static string Label(string name)
	{
		return GameObject.Find(name)?.GetComponent<UILabel>().text;
	}

	public static bool Open(string name)
	{
		return GameObject.Find(name) != null;
	}

	public static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public static string Printed
	{
		get { return Out.ToString(); }
	}

	public static HomeCtrl HomeCtrl
	{
		get { return Player.Controller.GetComponent<HomeCtrl>(); }
	}

	public static SystemCtrl Save
	{
		get { return Singleton<SystemCtrl>.instance; }
	}

	// The server stand-in on a free loopback port, with its own settings, and the game pointed at it.
	public static void Server(string settings = null)
	{
		string folder = Path.Combine(Data, "server");
		Directory.CreateDirectory(Path.Combine(folder, "cdn"));
		foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "cdn")))
		{
			File.Copy(file, Path.Combine(folder, "cdn", Path.GetFileName(file)), true);
		}
		File.WriteAllText(Path.Combine(folder, "settings.json"), settings ?? File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "settings.json")));
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + port);
		StreamWriter log = new StreamWriter(new FileStream(Path.Combine(Data, "server.log"), FileMode.Append, FileAccess.Write, FileShare.ReadWrite)) { AutoFlush = true };
		server = new GameServer(port, folder, TextWriter.Synchronized(log));
	}

	// What the server stand-in printed, one line a request.
	public static string[] ServerLog
	{
		get
		{
			using (StreamReader r = new StreamReader(new FileStream(Path.Combine(Data, "server.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
			{
				return r.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries);
			}
		}
	}

	// Moves this process's local time zone so that the local hour is the one given (null: back).
	private static void LocalHour(int? hour)
	{
		int offset = ((hour.GetValueOrDefault() - DateTime.UtcNow.Hour) % 24 + 24) % 24;
		offset = offset > 14 ? offset - 24 : offset;
		Environment.SetEnvironmentVariable("TZ", hour == null ? null : "Etc/GMT" + (offset > 0 ? "-" : "+") + Math.Abs(offset));
		TimeZoneInfo.ClearCachedData();
	}

	// A restart at the given local hour (TZ=Etc/GMT±N), handing the restarted method what it
	// should find (Expected); the time zone is put back after.
	public static void RestartAt(int hour, string expected, Type testClass, string method)
	{
		LocalHour(hour);
		try
		{
			Assert.Equal(hour, DateTime.Now.Hour);
			File.WriteAllText(Path.Combine(Data, "expected"), expected);
			Launch.Restart(testClass, method);
		}
		finally
		{
			LocalHour(null);
		}
	}

	public static string[] Expected
	{
		get { return File.ReadAllText(Path.Combine(Data, "expected")).Split(' '); }
	}

	public static void NoErrors()
	{
		Assert.Empty(EngineHost.Errors);
	}

	public static void End()
	{
		server?.Dispose();
	}
}

// Rows of a list: the name of the row ("itemShop_3") whose name or price label reads the text.
public static class Rows
{
	public static string Find(string kind, string text)
	{
		for (int i = 0; GameObject.Find(kind + "_" + i) != null; i++)
		{
			if (Play.Label("itemName" + i) == text || Play.Label("itemPrice" + i) == text)
			{
				return kind + "_" + i;
			}
		}
		return null;
	}

	public static int Count(string kind)
	{
		int i = 0;
		while (GameObject.Find(kind + "_" + i) != null)
		{
			i++;
		}
		return i;
	}
}

public static class Seconds
{
	// A time the given seconds ago (negative: from now), as SystemCtrl writes it.
	public static string Ago(double seconds)
	{
		return System.DateTime.Now.AddSeconds(-seconds).ToBinary().ToString();
	}
}
