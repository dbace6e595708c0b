/*
 * Plays the story cutscene for the chapter index in Global.nViewStoryChapter. Start sets the title
 * labels, marks the chapter as viewed, seeks the music and fades it in, and the StartStory
 * coroutine then turns on that chapter's story object. Skip, reached from the Escape key or called
 * from outside, runs End once, which fades to black and loads the next scene based on Global
 * flags.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StoryScene : MonoBehaviour
{
	public GameObject StoryInfo;
	public UILabel ChapterNum;
	public UILabel ChapterName;
	public GameObject[] Stories;
	public GameObject fade;
	public GameObject skip;

	public bool skipped = false;
	public bool bBackPressed = false;

	void Start()
	{
		Global.pTP_ADMOB.HideBanner();

		Global.loadedObjects.Clear();

		ChapterNum.bitmapFont = Global.Fonts[Global.Language-1];
		ChapterName.bitmapFont = Global.Fonts[Global.Language-1];

		if (Global.nViewStoryChapter < 4)
		{
			// Chapter index n reads entries 2n+6 and 2n+7 of string table 3; for index 1, the name
			// comes from 8 and the number from 9. Only indices 0 to 3 have a title card, and index
			// 4 hides the info panel instead.
			ChapterName.text = Global.Strings [3] [(Global.nViewStoryChapter + 1) * 2 + 4];
			ChapterNum.text = Global.Strings [3] [(Global.nViewStoryChapter + 1) * 2 + 5];
		}
		else
		{
			StoryInfo.SetActive(false);
		}
		StartCoroutine( StartStory());
		// The viewed flag is kept in memory and in PlayerPrefs under a 1-based key, so index 0 is
		// stored as "ChapterStory_1".
		Global.bViewStories[Global.nViewStoryChapter] = 1;
		PlayerPrefs.SetInt("ChapterStory_" + (Global.nViewStoryChapter+1), 1);
		// Each chapter starts the AudioSource at its own offset and tweens the volume to 1 over 2
		// seconds. Any other index leaves the time and volume unchanged.
		switch (Global.nViewStoryChapter)
		{
			case 0:
			gameObject.GetComponent<AudioSource>().time = 66.242f;
			TweenVolume.Begin (gameObject, 2.0f, 1.0f);
			break;
			case 1:
			gameObject.GetComponent<AudioSource>().time = 43.616f;
			TweenVolume.Begin (gameObject, 2.0f, 1.0f);
			break;
			case 2:
			gameObject.GetComponent<AudioSource>().time = 100.208f;
			TweenVolume.Begin (gameObject, 2.0f, 1.0f);
			break;
			case 3:
			gameObject.GetComponent<AudioSource>().time = 140.224f;
			TweenVolume.Begin (gameObject, 2.0f, 1.0f);
			break;
			case 4:
			gameObject.GetComponent<AudioSource>().time = 93.424f;
			TweenVolume.Begin (gameObject, 2.0f, 1.0f);
			break;
		}
	}

	void Update()
	{
        Backbutton();
	}

	IEnumerator StartStory()
	{
		if (Global.nViewStoryChapter < 4)
		{
		// Chapters with a title card wait 2 seconds so the card shows before the story; index 4
		// starts at once.
		yield return new WaitForSeconds(2.0f);
		}
		Stories[Global.nViewStoryChapter].SetActive(true);
	}

	public void Hide(GameObject obj)
	{
		obj.SetActive(false);
	}

	IEnumerator End()
	{
		TweenAlpha.Begin(fade, 0.8f, 1.0f);
		TweenVolume.Begin(gameObject, 0.8f, 0.0f);
		// Both tweens take 0.8 seconds, so the 1 second wait lets them finish before the scene
		// changes.
		yield return new WaitForSeconds(1.0f);

		// From the game flow, chapter 5 goes to LevelSelect and every other chapter goes to
		// GameScene. For LevelType 0 the terrain is set to the chapter minus one. Otherwise the
		// previous scene is reloaded.
		if (Global.bViewStoryGameScene == true)
		{
			if (Global.LevelType == 0)
			{
				Global.activeLevel.nTerrain = Global.selectedChapter - 1;
			}
			if (Global.selectedChapter == 5)
			{
				SceneManager.LoadScene ("LevelSelect");
			}
			else
			{
				SceneManager.LoadScene ("GameScene");
			}
		}
		else
		{
			SceneManager.LoadScene (Global.nPreviousScene);
		}
	}

	public void Backbutton()
	{
		if(Input.GetKey(KeyCode.Escape))
		{
			// Escape calls Skip every frame it is held, and the skipped flag keeps End from
			// starting more than once.
			if(bBackPressed == false && skipped == false)
			{
				Skip();
			}
		}
		else
		{
			bBackPressed = false;
		}
	}

	public void Skip()
	{
		if(skipped == false)
		{
			skipped = true;
			skip.gameObject.SetActive(false);
			StartCoroutine( End());
		}
	}
}
