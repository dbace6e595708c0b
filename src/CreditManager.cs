/*
 * Runs the credits scene. Start plays the prologue BGM when music is on and fills each credit
 * label with a localized string. Each frame, Update handles the Escape key, scrolls a looping
 * cloud to the left and moves the credits up until the end marker arrives. Exit fades the screen
 * and the music, then loads the previous scene after half a second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class CreditManager : MonoBehaviour
{
    public UILabel[] Credits;

    public GameObject closeButton;

    public Transform Cloud;
    public GameObject scroll;
    public Transform end;

    public bool bBackPressed = false;

	// Use this for initialization
	void Start ()
	{
		if(Global.isBGM)
	    {
	    	// 브금 재생
	        PrologueSound.BGM.clip = SoundManager.audioResource[0];
	        PrologueSound.BGM.GetComponent<AudioSource>().enabled = false;
	        PrologueSound.BGM.GetComponent<AudioSource>().volume = 1f;
	        PrologueSound.BGM.GetComponent<AudioSource>().enabled = true;
	        PrologueSound.BGM.Play();
	    }

	    for(int i=0;i<Credits.Length;i++)
	    {
	    	Credits[i].bitmapFont = Global.Fonts[Global.Language - 1];
			// Credit label i reads string i + 1 of table 9, so entry 0 of that table is never
			// used.
			Credits[i].text = Global.Strings[9][i + 1];
	    }
	}

void Update()
    {
        Backbutton();

        Cloud.transform.Translate(-0.5f * Time.deltaTime, 0.0f, 0.0f);

        // The cloud moves left at 0.5 units per second. At x = -41.6 it jumps back to a fixed
        // start point, which makes the loop.
        if(Cloud.transform.localPosition.x <= -41.60f) Cloud.transform.localPosition = new Vector3(0.0f,-6.95f, -2.0f);

        Scrolling();
    }

    public void Exit(GameObject pressed)
    {
    	pressed.GetComponent<UIButton>().enabled = false;
        // The 0.5-second fade to black matches the delay in CreditClose, and the music fades out
        // in 0.4 s before the scene changes.
        TweenAlpha.Begin(GameObject.Find("FadeBlack"), 0.5f, 1);
        TweenVolume.Begin(PrologueSound.BGM.gameObject, 0.4f, 0);
        StartCoroutine(CreditClose());
    }

    IEnumerator CreditClose()
    {
        yield return new WaitForSeconds(0.5f);

        SceneManager.LoadScene(Global.nPreviousScene);
    }

    public void Backbutton()
    {
        if(Input.GetKey (KeyCode.Escape))
        {
            // bBackPressed latches while Escape is held, so holding the key calls Exit only once.
            // Releasing the key clears the latch.
            if(bBackPressed == false)
            {
                bBackPressed = true;
                Exit(closeButton);
            }
        }
        else
        {
            bBackPressed = false;
        }
    }

    void Scrolling()
    {
        // The credits rise at 1.2 units per second until the end marker reaches local y 0, then
        // they stay put.
        if(end.transform.localPosition.y >= 0.0f)
        {
            scroll.transform.Translate(0.0f, 0.0f, 0.0f);
            end.transform.Translate(0.0f, 0.0f, 0.0f);
        }
        else
        {
            scroll.transform.Translate(0.0f, Time.deltaTime * 1.2f, 0.0f);
            end.transform.Translate(0.0f, Time.deltaTime * 1.2f, 0.0f);
        }
    }
}
