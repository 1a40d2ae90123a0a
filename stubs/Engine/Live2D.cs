// Stand-in for Live2D (the character-model plug-in) and its sample's LAppLive2DManager and
// LAppModelProxy. Motions and expressions are printed as "[live2d] ..." lines; a model is
// loaded (its path recorded) in the frame after UpdateModel asks for it, and then the home
// controller is told that loading has finished.
using UnityEngine;

namespace Live2D
{
	public static class ModelLoader
	{
		internal static void Load(LAppModelProxy proxy)
		{
			proxy.loadedPath = proxy.path;
			EngineHost.Print("[live2d] load " + proxy.path);
		}
	}
}

public class LAppLive2DManager
{
	private static LAppLive2DManager instance;

	public static LAppLive2DManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new LAppLive2DManager();
			}
			return instance;
		}
	}

	public void SetMotion(string canvas, string group, int no, int priority)
	{
		EngineHost.Print("[live2d] motion " + canvas + " " + group + " " + no);
	}

	public void SetExpression(string canvas, string expression)
	{
		EngineHost.Print("[live2d] expression " + canvas + " " + expression);
	}

	public void UpdateModel()
	{
		foreach (LAppModelProxy proxy in Resources.FindObjectsOfTypeAll<LAppModelProxy>())
		{
			proxy.reload = true;
		}
	}
}

public class LAppModelProxy : MonoBehaviour
{
	public string path;
	public string loadedPath;
	internal bool reload;

	private void Update()
	{
		if (!reload)
		{
			return;
		}
		reload = false;
		Live2D.ModelLoader.Load(this);
		GameObject home = GameObject.Find("HomeCtrl");
		if (home != null)
		{
			home.SendMessage("SetLoadLive2DModelFinish");
		}
	}
}
