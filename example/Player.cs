// The host's part: loads a scene and runs the commands a player would give, one a line:
// frames N, call METHOD [ARG], click NAME, drag NAME DX DY, show.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Player
{
	public static GameObject Controller { get; private set; }

	// Builds the scene and runs its first frame, so its Start has run.
	public static void Load(string scene)
	{
		Controller = Scenes.Build(scene);
		EngineHost.Frame();
	}

	public static void Run(string line)
	{
		string[] w = line.Trim().Split(' ');
		GameObject target = w.Length > 1 ? GameObject.Find(w[1]) : null;
		switch (w[0])
		{
			case "frames":
				EngineHost.Frames(int.Parse(w[1]));
				return;
			case "call":
				Controller.SendMessage(w[1], w.Length < 3 ? null : int.TryParse(w[2], out int n) ? (object)n : w[2]);
				return;
			case "show":
				Show().ForEach(EngineHost.Output.WriteLine);
				return;
			case "click":
			case "drag":
				if (target == null)
				{
					EngineHost.Output.WriteLine("[error] no active object " + w[1]);
				}
				else if (w[0] == "click")
				{
					target.SendMessage("OnClick");
				}
				else
				{
					// As a finger drag moves a scroll view: the view moves and its clip offset follows back.
					Vector3 p = target.transform.localPosition;
					UIPanel panel = target.GetComponent<UIPanel>();
					float dx = float.Parse(w[2]), dy = float.Parse(w[3]);
					target.transform.localPosition = new Vector3(p.x + dx, p.y + dy, p.z);
					panel.clipOffset = new Vector2(panel.clipOffset.x - dx, panel.clipOffset.y - dy);
				}
				return;
			default:
				EngineHost.Output.WriteLine("[error] unknown command " + line);
				return;
		}
	}

	// One line per open UI root, shown label and shown sprite.
	public static List<string> Show()
	{
		List<string> lines = new List<string>();
		foreach (GameObject go in Resources.FindObjectsOfTypeAll<GameObject>().Where(g => g.activeInHierarchy))
		{
			UILabel label = go.GetComponent<UILabel>();
			SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
			if (go.name.StartsWith("UI Root"))
			{
				lines.Add("open " + go.name);
			}
			if (label != null && label.text != string.Empty)
			{
				lines.Add("label " + go.name + ": " + label.text.Replace("\n", "\\n"));
			}
			if (sprite != null && sprite.sprite != null)
			{
				lines.Add("sprite " + go.name + ": " + sprite.sprite.name + " a=" + sprite.color.a.ToString("0.##"));
			}
		}
		return lines;
	}
}
