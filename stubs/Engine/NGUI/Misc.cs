// Stand-in for NGUI's layout and input helpers (UIGrid, UIProgressBar, UIInput, UICenterOnChild, UIAnchor,
// UIDragScrollView): they hold their values; nothing is laid out, dragged or typed.
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
}

public class UIProgressBar : UIWidgetContainer
{
	public Transform thumb;
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	string mValue = "";

	// The typed text; setting it also shows it on the label.
	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (label != null)
				label.text = mValue;
		}
	}
}

public class UICenterOnChild : MonoBehaviour
{
}

public class UIAnchor : MonoBehaviour
{
}

public class UIDragScrollView : MonoBehaviour
{
}
