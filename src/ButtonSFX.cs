using UnityEngine;

// Plays the button click when a button's handler calls OnClick, if sound effects are on.
public class ButtonSFX : MonoBehaviour {
	// The click, as the popup close handlers play it (PopupManager.LanguageClose, StoryClose).
	const int Click = 46;

	public void OnClick()
	{
		if (Global.isSFX && Global.SFX != null)
			Global.SFX.PlayOneShot(SoundManager.audioResource[Click]);
	}
}
