// Stand-in for NGUI (the UI plug-in): widgets, panels, scroll views, buttons and event delegates,
// with the members the game's scripts call. A click is the message "OnClick" sent to an object;
// an enabled UIButton on it runs its onClick delegates with UIButton.current set.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		Center,
		Top,
		TopRight
	}

	public int depth;
	public int width = 100;
	public int height = 100;
	public Color color = Color.white;
	public Pivot pivot;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
	public UIAtlas atlas;
}

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Outline
	}

	public string text = string.Empty;
	public int fontSize;
	public int spacingX;
	public Color gradientTop = Color.white;
	public Color gradientBottom = Color.white;
	public Effect effectStyle;
	public Color effectColor = Color.black;
}

public class UIAtlas : MonoBehaviour
{
}

public class UIPanel : MonoBehaviour
{
	public Vector2 clipOffset;
	public float width;
	public float height;
	public float alpha = 1f;
}

public class UIScrollView : MonoBehaviour
{
	// The box around the active widgets under the scroll view, in its own space.
	public Bounds bounds
	{
		get
		{
			List<float[]> boxes = new List<float[]>();
			Collect(transform, 0f, 0f, boxes);
			Bounds b = new Bounds();
			if (boxes.Count > 0)
			{
				float minX = boxes.Min(r => r[0]), minY = boxes.Min(r => r[1]);
				float maxX = boxes.Max(r => r[2]), maxY = boxes.Max(r => r[3]);
				b.size = new Vector3(maxX - minX, maxY - minY);
			}
			return b;
		}
	}

	// Moves the view back to its start: the drags are undone, so the clip offset is zero again.
	public void ResetPosition()
	{
		UIPanel panel = GetComponent<UIPanel>();
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(p.x + panel.clipOffset.x, p.y + panel.clipOffset.y, p.z);
		panel.clipOffset = new Vector2(0f, 0f);
	}

	// Nothing here springs back after a drag, so there is no spring to stop.
	public void DisableSpring()
	{
	}

	private static void Collect(Transform parent, float x, float y, List<float[]> boxes)
	{
		foreach (Transform child in parent.children.Where(c => c.gameObject.activeSelf))
		{
			float cx = x + child.localPosition.x;
			float cy = y + child.localPosition.y;
			UIWidget w = child.GetComponent<UIWidget>();
			if (w != null && w.enabled)
			{
				boxes.Add(new[] { cx - w.width / 2f, cy - w.height / 2f, cx + w.width / 2f, cy + w.height / 2f });
			}
			Collect(child, cx, cy, boxes);
		}
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToList())
		{
			d.target.GetType().GetMethod(d.methodName, Type.EmptyTypes).Invoke(d.target, null);
		}
	}
}

public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public bool isEnabled = true;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	private void OnClick()
	{
		if (!enabled || !isEnabled)
		{
			return;
		}
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = null;
		}
	}
}

// Scales the object back and forth between from and to, one way per duration.
public class TweenScale : MonoBehaviour
{
	public Vector3 from = new Vector3(1f, 1f, 1f);
	public Vector3 to = new Vector3(1f, 1f, 1f);
	public float duration = 1f;
	private float elapsed;

	private void Update()
	{
		elapsed += Time.deltaTime;
		float f = elapsed / duration % 2f;
		f = f > 1f ? 2f - f : f;
		transform.localScale = new Vector3(from.x + (to.x - from.x) * f, from.y + (to.y - from.y) * f, from.z + (to.z - from.z) * f);
	}
}
