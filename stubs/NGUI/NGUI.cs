// Replacement for NGUI (the UI kit): widget state only, nothing is drawn. A click is SendMessage("OnClick")
// on the clicked object, as NGUI's UICamera sends it.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public float alpha { get { return color.a; } set { color.a = Mathf.Clamp01(value); } }

	public void SetDimensions(int w, int h) { width = w; height = h; }
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = "";
	public Font trueTypeFont;
}

public class UIAtlas : MonoBehaviour { }

public class UISprite : UIWidget
{
	public string spriteName = "";
	public UIAtlas atlas;
}

public class UIButton : MonoBehaviour
{
	public string normalSprite = "";
}

public class UIToggle : MonoBehaviour
{
	public bool value;
}

public class UIProgressBar : MonoBehaviour
{
	float current;
	public float value { get { return current; } set { current = Mathf.Clamp01(value); } }
}

public class UISpriteAnimation : MonoBehaviour
{
	bool playing = true;
	public bool isPlaying { get { return playing; } }
	public void Play() { playing = true; }
	public void Pause() { playing = false; }
}

/// <summary>Centres its scroll list on this item; the list position is not kept, so it only reports.</summary>
public class UICenterOnClick : MonoBehaviour
{
	public void center() { Debug.Log("[ui] centred on " + name); }
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;

	void OnClick() { if (onClick != null) onClick(gameObject); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}
}
