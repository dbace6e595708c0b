/*
 * Uses Escape to open and close an exit popup. A static timer keeps a held key from toggling the
 * popup every frame, and ExitGame quits the application.
 */
using UnityEngine;

public class TempManager : MonoBehaviour
{
	public static float backbuttonInterval = 0.5f;

	public static float intervalTimer;

	public GameObject ExitPopup;
	public static bool isPopup;

	void Start ()
	{
		isPopup = false;
		intervalTimer = backbuttonInterval;
	}

	void Update ()
	{

		// Unscaled time keeps the countdown running when timeScale is 0. Each toggle resets it to
		// 0.5 seconds, so a held key flips the popup at most every half second.
		intervalTimer -= Time.unscaledDeltaTime;

		if(intervalTimer <= 0f && Input.GetKey(KeyCode.Escape))
        {
            if(isPopup == false)
            {
            exitPopup();
			intervalTimer = backbuttonInterval;
            }
            else if(isPopup == true && intervalTimer <= 0f)
            {
                closePopup();
				intervalTimer = backbuttonInterval;
            }
			return;
		}
	}
    
    public void exitPopup()
    {
        ExitPopup.SetActive(true);
        ExitPopup.transform.localPosition = new Vector3(0f,0f,0f);
        isPopup = true;
    }

    public void closePopup()
    {
       ExitPopup.SetActive(false);
       ExitPopup.transform.localPosition = new Vector3(0f,0f,0f);
        isPopup = false;
    }

    public void ExitGame()
    {
        Application.Quit ();
    }
}
