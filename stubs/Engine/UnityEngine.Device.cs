// Stand-in for the Unity engine's device side (UnityEngine): the data folder, PlayerPrefs,
// Resources, audio, movies and WWW. The data folder is the setting GAME_DATA_PATH (default
// ./data); PlayerPrefs live there in PlayerPrefs.txt, one "key<TAB>value" a line. What only the
// device could do (play a sound or a movie, open a page) is printed as one line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate;

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				path = Path.GetFullPath(string.IsNullOrEmpty(path) ? "data" : path);
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static void OpenURL(string url)
		{
			EngineHost.Print("[url] " + url);
		}
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
							{
								values[line.Substring(0, tab)] = line.Substring(tab + 1);
							}
						}
					}
				}
				return values;
			}
		}

		// A missing key gives 0 or "".
		public static int GetInt(string key)
		{
			int value;
			return Values.TryGetValue(key, out string text) && int.TryParse(text, out value) ? value : 0;
		}

		public static string GetString(string key)
		{
			return Values.TryGetValue(key, out string text) ? text : string.Empty;
		}

		public static void SetInt(string key, int value)
		{
			SetString(key, value.ToString());
		}

		// Every change is written at once, so a restart reads back what was set.
		public static void SetString(string key, string value)
		{
			Values[key] = value;
			File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "\t" + kv.Value));
		}
	}

	public static class Resources
	{
		// The Resources folder beside the program (the example copies the project's Resources folder there).
		private static string Folder
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		// Loads name.* from the Resources folder: text as a TextAsset, audio as an AudioClip.
		public static Object Load(string path)
		{
			string file = Directory.Exists(Folder) ? Directory.GetFiles(Folder, path + ".*").FirstOrDefault() : null;
			if (file == null)
			{
				return null;
			}
			if (Path.GetExtension(file) == ".wav")
			{
				return new AudioClip(path, File.ReadAllBytes(file));
			}
			return new TextAsset { name = path, text = File.ReadAllText(file) };
		}

		// Every live object, inactive ones too.
		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			return GameObject.all.OfType<T>().Concat(GameObject.all.SelectMany(g => g.components).OfType<T>()).ToArray();
		}

		// Loaded assets are not kept, so there is nothing to unload.
		public static void UnloadUnusedAssets()
		{
		}
	}

	public class AudioClip : Object
	{
		internal readonly string resource;
		internal readonly float[] samples;
		internal readonly int frequency;

		// A PCM wave file: 16-bit or 8-bit samples, the first channel kept.
		internal AudioClip(string resource, byte[] wav)
		{
			name = this.resource = resource;
			int channels = BitConverter.ToInt16(wav, 22);
			frequency = BitConverter.ToInt32(wav, 24);
			int bytes = BitConverter.ToInt16(wav, 34) / 8;
			int count = Math.Max(0, (wav.Length - 44) / (bytes * channels));
			samples = new float[count];
			for (int i = 0; i < count; i++)
			{
				int at = 44 + i * bytes * channels;
				samples[i] = bytes == 2 ? BitConverter.ToInt16(wav, at) / 32768f : (wav[at] - 128) / 128f;
			}
		}

		public float length
		{
			get { return frequency > 0 ? (float)samples.Length / frequency : 0f; }
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		private bool playing;
		private double startedAt;

		public void Play()
		{
			playing = true;
			startedAt = EngineHost.now;
			EngineHost.Print("[audio] " + (clip == null ? "(no clip)" : clip.resource) + (loop ? " (loop)" : string.Empty));
		}

		public void Stop()
		{
			playing = false;
		}

		public bool isPlaying
		{
			get { return playing && clip != null && (loop || EngineHost.now - startedAt <= clip.length); }
		}

		// Seconds into the clip.
		public float time
		{
			get
			{
				if (!playing || clip == null || clip.length <= 0f)
				{
					return 0f;
				}
				double t = EngineHost.now - startedAt;
				return (float)(loop ? t % clip.length : Math.Min(t, clip.length));
			}
		}

		// The samples now playing.
		public void GetOutputData(float[] samples, int channel)
		{
			int at = isPlaying ? (int)(time * clip.frequency) : int.MaxValue / 2;
			for (int i = 0; i < samples.Length; i++)
			{
				samples[i] = clip != null && at + i < clip.samples.Length ? clip.samples[at + i] : 0f;
			}
		}
	}

	public static class Handheld
	{
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			EngineHost.Print("[movie] " + path + (File.Exists(path) ? " (" + new FileInfo(path).Length + " bytes)" : " (missing)"));
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}
	}

	// A real HTTP GET, or a form POST when given a WWWForm. The request is made when the WWW is
	// created, so it is done by the time a coroutine yields it.
	public class WWW
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (form != null)
				{
					request.Content = new FormUrlEncodedContent(form.fields);
				}
				using (HttpResponseMessage response = client.Send(request))
				using (MemoryStream body = new MemoryStream())
				{
					response.Content.ReadAsStream().CopyTo(body);
					bytes = body.ToArray();
					if (!response.IsSuccessStatusCode)
					{
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public string url { get; private set; }

		public byte[] bytes { get; private set; } = new byte[0];

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		public string error { get; private set; }

		public bool isDone
		{
			get { return true; }
		}

		public float progress
		{
			get { return 1f; }
		}

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}
	}
}
