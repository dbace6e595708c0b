/*
 * Each frame, shows the stamina cooldown as minutes and seconds. A text box pops in while the
 * player has at least 25 cash and hides when they have less.
 */
using UnityEngine;
using System;
using Assets.Scripts;

public class LackStaminaTimer : MonoBehaviour
{
    public UILabel Timer;
    public GameObject textBox;

	void Update()
	{
        TimeSpan timeSpan = TimeSpan.FromTicks(Data.staminaCooltime);
        // Only the minutes and seconds parts are shown, so a cooldown of 1 h 5 min reads "05:00".
        Timer.text = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);

        if(Data.pData.GetCash() >= 25)
        {
            if(!textBox.activeInHierarchy)
            {
                textBox.SetActive(true);
                // Scale is set to zero and the tween restarted, so the box grows in from nothing
                // each time it appears.
                textBox.transform.localScale = new Vector3(0,0,0);
                textBox.GetComponent<TweenScale>().ResetToBeginning();
                textBox.GetComponent<TweenScale>().enabled = true;
            }
        }
        else
        {
            if(textBox.activeInHierarchy)
            {
                textBox.SetActive(false);
            }
        }
    }
}
