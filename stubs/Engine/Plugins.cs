// Stand-in for the ad plug-ins (Unity Ads, ADG banner and interstitial, the AMoAd web view) and
// the share plug-in (SocialConnector). What the device would show is printed as "[ad] ..." or
// "[share] ..." lines. A rewarded ad plays at once to its end; none of them pays anything.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isReady()
		{
			return true;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			EngineHost.Print("[ad] rewarded video " + zoneId);
			options.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}

public static class ADGUnitySDK
{
	public static string IOSLocationID;
	public static string AndroidLocationID;
	public static string AdType;
	public static float X;
	public static float Y;
	public static string Horizontal;
	public static string Vertical;
	public static int[] Margin;
	public static string MessageObjName;
	public static bool IsIOSEasyPosition;

	public static void showADG()
	{
		EngineHost.Print("[ad] banner shown " + AndroidLocationID);
	}

	public static void hideADG()
	{
		EngineHost.Print("[ad] banner hidden");
	}
}

public static class ADGUnitySDK_i
{
	public static string IOSInterLocationID;
	public static string AndroidInterLocationID;
	public static int BackgroundType;
	public static int CloseButtonType;
	public static int Span;
	public static bool IsPercentage;
	public static bool IsPreventAccidentClick;
	public static string MessageObjName;
	private static bool loaded;

	public static void initInterADG()
	{
		EngineHost.Print("[ad] interstitial init " + AndroidInterLocationID);
	}

	public static void loadInterADG()
	{
		loaded = true;
		EngineHost.Print("[ad] interstitial load");
	}

	public static void showInterADG()
	{
		EngineHost.Print(loaded ? "[ad] interstitial shown" : "[ad] interstitial not loaded");
	}
}

public class WebViewAmoad : MonoBehaviour
{
	public bool visible;

	public void VisibilityEnable()
	{
		visible = true;
		EngineHost.Print("[ad] web view shown");
	}

	public void VisibilityDisable()
	{
		visible = false;
		EngineHost.Print("[ad] web view hidden");
	}
}

public static class SocialConnector
{
	public static void Share(string text, string url, string textureUrl)
	{
		EngineHost.Print("[share] " + text + " " + url);
	}
}
