// Stand-in for the NGUI user-interface plug-in: the widgets, buttons, sliders, tweens and event delegates the game's UI uses.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] int mDepth;
	[SerializeField] Color mColor = Color.white;

	public int depth { get { return mDepth; } set { mDepth = value; } }
	public virtual Color color { get { return mColor; } set { mColor = value; } }
}

public class UIBasicSprite : UIWidget
{
	[SerializeField] float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text { get { return mText; } set { mText = value; } }
}

public class UIButtonColor : MonoBehaviour
{
	[SerializeField] Color mDefaultColor = Color.white;

	public Color defaultColor { get { return mDefaultColor; } set { mDefaultColor = value; } }
}

public class UIButton : UIButtonColor
{
	/// <summary>The button whose onClick delegates are running, null otherwise.</summary>
	public static UIButton current;

	public Color disabledColor = Color.gray;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// Sent by the touch handling when the button is tapped.
	void OnClick()
	{
		if (!enabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar
{
}

/// <summary>Plays once forward over one second of real time when enabled or played, then disables itself.</summary>
public abstract class UITweener : MonoBehaviour
{
	float mFactor;

	public void Play()
	{
		mFactor = 0f;
		enabled = true;
		Sample(0f);
	}

	void Update()
	{
		mFactor = Mathf.Clamp01(mFactor + Time.unscaledDeltaTime);
		Sample(mFactor);
		if (mFactor >= 1f) enabled = false;
	}

	protected abstract void Sample(float factor);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Sample(float factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget == null) return;
		Color c = widget.color;
		c.a = Mathf.Lerp(from, to, factor);
		widget.color = c;
	}
}

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	/// <summary>Replaces the list's content with one delegate for the callback and returns it.</summary>
	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	/// <summary>Runs each delegate of the list in order.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			EventDelegate del = list[i];
			if (del != null && del.mCallback != null) del.mCallback();
		}
	}
}
