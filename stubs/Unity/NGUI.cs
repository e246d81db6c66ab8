// Stand-in for the NGUI interface kit (global namespace): widgets keep their state, grids lay
// out their children, events are called by the host as a player's clicks.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width = 100, height = 100;
	public virtual Texture mainTexture { get; set; }

	/// <summary>Sizes the widget to its texture, when it has one.</summary>
	public void MakePixelPerfect()
	{
		if (mainTexture == null) return;
		width = mainTexture.width;
		height = mainTexture.height;
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	public int maxWidth;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UITexture : UIWidget { }

public class UIInput : MonoBehaviour
{
	public string value = "";
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}

public class UIToggle : MonoBehaviour
{
	public bool value;
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f, cellHeight = 200f;
	public bool horizontal;

	/// <summary>Lays the active children out in a row or a column, one cell apart.</summary>
	public void Reposition()
	{
		int i = 0;
		for (int c = 0; c < transform.childCount; c++)
		{
			Transform t = transform.GetChild(c);
			if (!t.gameObject.activeSelf) continue;
			t.localPosition = horizontal ? new Vector3(i * cellWidth, 0f) : new Vector3(0f, -i * cellHeight);
			i++;
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	/// <summary>Scrolls the content back to its start.</summary>
	public void ResetPosition() => transform.localPosition = Vector3.zero;
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public VoidDelegate onClick;
	public BoolDelegate onPress;

	public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		go.name = prefab.name;
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}
}

public class UIFont : MonoBehaviour
{
	public Font dynamicFont = new Font();
	public Material material => dynamicFont.material;
}

public class TweenPosition : MonoBehaviour
{
	public Vector3 from, to;
	public float duration = 1f, delay;
	float elapsed;
	bool playing;

	public void ResetToBeginning()
	{
		elapsed = 0f;
		transform.localPosition = from;
	}

	public void PlayForward() => playing = true;

	void Update()
	{
		if (!playing) return;
		elapsed += Time.deltaTime;
		float t = duration > 0f ? (elapsed - delay) / duration : 1f;
		if (t < 0f) return;
		transform.localPosition = Vector3.Lerp(from, to, t);
		if (t >= 1f) playing = false;
	}
}

public static class UITooltip
{
	/// <summary>The text on show, or null while no tooltip is shown.</summary>
	public static string text { get; private set; }
	public static void Show(string tooltipText) => text = tooltipText;
	public static void Hide() => text = null;
}
