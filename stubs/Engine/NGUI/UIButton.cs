// Stand-in for NGUI's buttons and event delegates (EventDelegate, UIWidgetContainer, UIButtonColor,
// UIButton): Press() runs a button's onClick delegates when the button is enabled and its object active;
// the button's sprite follows its normal/disabled sprite names. Nothing is drawn or touched.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public void Execute()
	{
		if (mCallback != null)
			mCallback();
	}

	// Adds the callback unless the same one is already in the list; returns its delegate.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null || callback == null)
			return null;
		foreach (EventDelegate d in list)
			if (d != null && d.mCallback == callback)
				return d;
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	// Runs each delegate in order; one that throws is logged and the rest still run.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate del = list[i];
			if (del == null)
				continue;
			try
			{
				del.Execute();
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
			}
		}
	}
}

public class UIWidgetContainer : MonoBehaviour
{
}

public class UIButtonColor : UIWidgetContainer
{
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	Color mDefaultColor = Color.white;

	// The colour of the widget on the button's object while the button is usable.
	public Color defaultColor
	{
		get { return mDefaultColor; }
		set
		{
			mDefaultColor = value;
			UIWidget w = Existing<UIWidget>();
			if (w != null && IsUsable())
				w.color = value;
		}
	}

	protected virtual bool IsUsable()
	{
		return enabled;
	}

	// A component already on this object (never a new placeholder one).
	protected T Existing<T>() where T : Component
	{
		T[] found = GetComponents<T>();
		return found.Length > 0 ? found[0] : null;
	}
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	string mNormalSprite;
	bool mUsable = true;

	// Shown by the button's sprite while the button is usable.
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			if (isEnabled)
				SetSprite(value);
		}
	}

	// False while the component is disabled or the button has been switched off.
	public bool isEnabled
	{
		get { return enabled && mUsable; }
		set
		{
			mUsable = value;
			SetSprite(isEnabled ? mNormalSprite : disabledSprite);
		}
	}

	protected override bool IsUsable()
	{
		return isEnabled;
	}

	// A click: runs onClick when the button is usable and its object active. Returns whether it ran.
	public bool Press()
	{
		if (!isEnabled || !gameObject.activeInHierarchy)
			return false;
		EventDelegate.Execute(onClick);
		return true;
	}

	void SetSprite(string sprite)
	{
		UISprite s = Existing<UISprite>();
		if (s != null && !string.IsNullOrEmpty(sprite))
			s.spriteName = sprite;
	}
}
