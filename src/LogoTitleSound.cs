using UnityEngine;

public class LogoTitleSound : MonoBehaviour {

    public void SoundPlay()
    {
        // The logo sound plays only when BGM and SFX are both on, the prologue has been finished,
        // and mainState is Intro.
        if(Global.isBGM && Global.finishPrologue != 0 && Global.mainState == (int)State.Intro && Global.isSFX)
        {
            Global.SFX.PlayOneShot(SoundManager.audioResource[66], 0.5f);
        }
    }
}
