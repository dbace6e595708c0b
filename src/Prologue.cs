/*
 * Plays a prologue as a run of scene objects, showing one at a time with a text box that fades in,
 * a caption and a hold time for each scene, and then loads either "Main" or the scene the player
 * came from. Start picks the font, shows scene 0 and starts the background music held by
 * PrologueSound. NextScene starts the ChangeScene coroutine, which fades the text out, plays a
 * transition, advances prologueProgress and calls CurrentScene, which in turn calls PrologueText
 * to set the next hold time. Skip, also reached by holding Escape, fades to black and goes to the
 * same destination as the last scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Prologue : MonoBehaviour
{
    //For playing the sounds of the prologue scenes    
    AudioSource audiosource = new AudioSource();

    //Call all of the sound clips
    public AudioClip prologuBGM;
        

    //Duration trigger
    public float sceneFadeDuration = 1.5f;
    public float fadeDuration = 1.5f;

    //For change scene
    public GameObject[] Scenes;
    public GameObject[] ChangeScenes;

    public UILabel prologueText;
    public TweenAlpha textBox;
    public TweenAlpha next;
    public UIPanel skip;
    public UISprite fade;

    private int prologueProgress;
    private bool skipped;
    private float time;
    public bool bBackPressed = false;
    // Use this for initialization
    void Start ()
	{
        // Global.Language is treated as 1-based, so language 1 uses Fonts[0].
        prologueText.bitmapFont = Global.Fonts[Global.Language - 1];
		prologueProgress = 0;
		CurrentScene ();

		if(Global.isBGM)
		{
            // Relies on PrologueSound.BGM having already been assigned by a PrologueSound
            // instance; it is a static field and is null until then.
            PrologueSound.BGM.clip = SoundManager.audioResource[0];
            PrologueSound.BGM.enabled = false;
            PrologueSound.BGM.volume = 1;
            PrologueSound.BGM.enabled = true;
            PrologueSound.BGM.Play();
		}

        Global.loadedObjects.Clear();

    }

    void Update ()
    {
        Backbutton();
    }

    void CurrentScene()
	{
		for(int i=0; i<Scenes.Length; i++)
		{
			Scenes[i].SetActive (false);
		}
		// prologueProgress must be a valid index into Scenes; ChangeScene only increments it while
		// it is below Scenes.Length - 1.
		Scenes [prologueProgress].SetActive (true);
		if (prologueProgress == 0)
		{
            // The first scene waits 6 seconds before the text box fades in; later scenes fade it
            // in at once.
            textBox.delay = 6;
            textBox.from = 0;
            textBox.to = 1;
			textBox.ResetToBeginning ();
			textBox.enabled = true;
        }
		else
		{
            textBox.delay = 0;
            textBox.from = 0;
            textBox.to = 1;
			textBox.ResetToBeginning ();
			textBox.enabled = true;
		}
		// Sets `time`, which ChangeScene waits on before fading the text out.
		PrologueText ();
	}

	public void NextScene()
	{
		// Hiding the next button means it cannot be pressed again while this transition runs.
		next.gameObject.SetActive (false);
		StartCoroutine(ChangeScene());
	}

	public void Skip()
	{
        // The skipped flag makes the fade-out and scene load start at most once, even when Skip is
        // called every frame from Backbutton.
        if (!skipped)
        {
            skipped = true;
            skip.gameObject.SetActive (false);
			next.gameObject.SetActive (false);
            StartCoroutine(SkipFadeOut());
		}
    }

    IEnumerator SkipFadeOut()
	{
        // Music fades only when finishPrologue is nonzero; otherwise it keeps playing, and the
        // PrologueSound object survives the scene load.
        if(Global.finishPrologue != 0)
        {
            TweenVolume.Begin(PrologueSound.BGM.gameObject, fadeDuration, 0);
        }

        TweenAlpha.Begin(fade.gameObject, fadeDuration, 1.0f);
		yield return new WaitForSeconds(fadeDuration);

        // Same choice of destination as at the end of ChangeScene: the first viewing goes to
        // "Main", a replay returns to the stored previous scene in the GAME state with the music
        // turned off.
        if (!Global.bViewPrologue)
		{
			SceneManager.LoadScene("Main");
        }
        else
		{
            PrologueSound.BGM.enabled = false;
            Global.mainState = MainState.GAME;
            SceneManager.LoadScene(Global.nPreviousScene);
        }
    }

	IEnumerator ChangeScene()
	{
		// Waits for the hold time of the current scene, for example 12 seconds on scene 0, then
		// fades the text box from 1 to 0.
		yield return new WaitForSeconds(time);
		textBox.delay = 0;
		textBox.from = 1;
		textBox.to = 0;
		textBox.ResetToBeginning ();
		textBox.enabled = true;

		// Scene 5 runs its own Animator "Next" trigger and a 2 second music fade instead of a
		// ChangeScenes object, so ChangeScenes is only indexed for the other scenes.
		if (prologueProgress == 5)
		{
			Scenes [prologueProgress].GetComponent<Animator> ().SetTrigger ("Next");
            if(Global.finishPrologue != 0)
            {
                TweenVolume.Begin(PrologueSound.BGM.gameObject, 2.0f, 0);
            }
		}
		else
		{
            ChangeScenes[prologueProgress].SetActive(true);
			yield return new WaitForSeconds(sceneFadeDuration);
		}

		if (prologueProgress < Scenes.Length-1)
		{
			prologueProgress++;
			CurrentScene ();
		}
		else
		{
			// This 2 second wait matches the length of the music fade started for scene 5.
			yield return new WaitForSeconds (2.0f);
			if(!Global.bViewPrologue)
			{
                SceneManager.LoadScene("Main");
			}
			else
			{
                PrologueSound.BGM.enabled = false;
                Global.mainState = MainState.GAME;
                SceneManager.LoadScene(Global.nPreviousScene);
            }
		}
	}

	void PrologueText()
	{
		// Scene n shows Global.Strings[2][n + 1], so scene 0 uses entry 1. Any index above 5
		// leaves both the time and the text unchanged.
		switch(prologueProgress)
		{
			case 0:
				time = 12.0f;
				prologueText.text = Global.Strings [2] [prologueProgress+1];
				break;
			case 1:
				time = 7.0f;
				prologueText.text =  Global.Strings [2] [prologueProgress+1];
				break;
			case 2:
				time = 2.0f;
				prologueText.text = Global.Strings [2] [prologueProgress+1];
				break;
			case 3:
				time = 2.0f;
				prologueText.text =  Global.Strings [2] [prologueProgress+1];
				break;
			case 4:
				time = 2.0f;
				prologueText.text = Global.Strings [2] [prologueProgress+1];
				break;
			case 5:
				time = 2.5f;
				prologueText.text =  Global.Strings [2] [prologueProgress+1];
				break;

		}
	}

    public void Backbutton()
    {
        // GetKey stays true on every frame while Escape is held, so Skip is attempted each frame;
        // the skipped check limits it to one run.
        if(Input.GetKey(KeyCode.Escape))
        {
            if(!bBackPressed)
            {
                if(!skipped)
                {
                    Skip();
                }
            }
        }
        else
        {
            bBackPressed = false;
        }
    }
}
