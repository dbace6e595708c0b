/*
 * Runs the in-level tutorials. StartTutorial checks the mode, chapter and level, then either
 * starts a guided walkthrough for chapter 1 levels 1–3 or fills a paged panel with sprites and
 * localized text. Open and Close animate that panel with alpha, position and scale tweens, and
 * turn engine.bDraw off and back on. The walkthrough moves forward through coroutine phases that
 * OnEventTutorial starts; nTutorialStage, set in StartTutorial, picks which stage its events
 * drive, and the selectInk, bDrawDone and drawInk flags keep a step from firing twice. A separate
 * two-page hint popup is created from a prefab on demand. Each panel or popup pushes onto
 * GameEngine.loadedObjects when it opens and pops the last entry when it closes, so opens and
 * closes must pair in stack order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour 
{
    /// <summary>
    /// Looked up by the scene object name "GameEngine"; Open, Close and both stage coroutines look
    /// it up again instead of trusting this cached value.
    /// </summary>
    GameEngine engine;

	/// <summary>
	/// These three tweens share one panel: Open plays alpha 0→1, scale 0→1 and a slide to the
	/// centre, and Close plays all three in reverse.
	/// </summary>
	public TweenAlpha Tuto;
	public TweenPosition TutoPos;
	public TweenScale TutoScale;
	
	/// <summary>
	/// Layout for the paged panel: image/text pair 1 is page 0, pair 2 is page 1 and pair 3 is page
	/// 2; only one pair is active at a time.
	/// </summary>
	public GameObject nextButton_Right;
	public GameObject nextButton_Left;
	public UISprite TutorialImage_1;
	public UISprite TutorialImage_2;
	public UISprite TutorialImage_3;
	public UILabel TutorialText_1;
	public UILabel TutorialText_2;
	public UILabel TutorialText_3;
	public UIButton confirm;
	public GameObject HintTuto;
	
	/// <summary>
	/// totalPage holds the index of the last page, not a page count: totalPage 1 means pages 0 and
	/// 1.
	/// </summary>
	int totalPage;
	int currentPage;
	
    public int phase;
    /// <summary>
    /// The walkthrough moves this pointer onto the button the player should press next, using that
    /// button's world position.
    /// </summary>
    public Transform indicator;
    public TweenAlpha black;
    public GameObject anim;
    public UILabel text;
    /// <summary>
    /// Buttons indexed 0, 5 and 11 are the ones the walkthrough highlights; SetDefaultColor maps
    /// them to TogglePlay, ToggleWhite and ToggleGameEraser.
    /// </summary>
    public UIButton[] buttons;
    public GameObject tutoPanel;
    public GameObject animationTutorial;
    public UIGrid menuButtonsGrid;

    /// <summary>
    /// Set to 0 for the animated walkthrough and 1 for the panel tutorial.
    /// </summary>
    int nTutorialType;
    /// <summary>
    /// Picks the switch case in OnEventTutorial: 0 drives Stage_2_Tutorial and 1 drives
    /// Stage_3_Tutorial. Levels that never set it keep the default 0.
    /// </summary>
    int nTutorialStage;
    /// <summary>
    /// Lets Open delay the sound only on the first open.
    /// </summary>
    bool bFirstOpen;

    /// <summary>
    /// Same last-index rule as totalPage, here for the hint popup.
    /// </summary>
    int hintTotalPage;
    int hintCurrentPage;

    /// <summary>
    /// These references point into the most recently created hint popup and are replaced each time
    /// HintTutorial runs.
    /// </summary>
    GameObject hintPage_1;
    GameObject hintPage_2;
    UILabel hintText_1;
    UILabel hintText_2;
    GameObject hintNext;
    GameObject hintPrevious;

    /// <summary>
    /// Progress markers for the walkthrough; OnEventTutorial reads selectInk, bDrawDone and drawInk
    /// to ignore repeated events.
    /// </summary>
    public int selectInkPhase = 0;
    public int selectErasePhase = 0;
    public int drawInk = 0;
    public bool selectInk = false;
    public bool bDrawDone = false;

    // Use this for initialization
    void Start () 
	{
		// Global.Fonts is indexed by Language - 1, so Language 1 selects the first font;
		// HintTutorial uses the same mapping.
		TutorialText_1.bitmapFont = Global.Fonts[Global.Language - 1];
		TutorialText_2.bitmapFont = Global.Fonts[Global.Language - 1];
		TutorialText_3.bitmapFont = Global.Fonts[Global.Language - 1];

        text.bitmapFont = Global.Fonts[Global.Language - 1];

        // GetComponent is called on the result of GameObject.Find, so a scene without an object
        // named "GameEngine" makes this line throw.
        engine = GameObject.Find("GameEngine").GetComponent<GameEngine>();
    }

    public void StartTutorial()
    {
        // Tutorials run only in Game mode, for LevelType 0, and while the static
        // GameEngine.bTutorial flag is set; otherwise nothing is activated.
        if (Global.nMode == Global.Mode.Game && Global.LevelType == 0 && GameEngine.bTutorial)
        {
            // Chapter 1 levels 1–3 use the animated overlay driven by the stage coroutines below.
            if ((Global.selectedChapter == 1 && Global.selectedLevel == 1) ||
                (Global.selectedChapter == 1 && Global.selectedLevel == 2) ||
                (Global.selectedChapter == 1 && Global.selectedLevel == 3))
            {
                animationTutorial.SetActive(true);
                nTutorialType = 0;
            }
            else
            {
                // Every other level activates tutoPanel here, but only the chapter/level pairs
                // matched below give it a sprite and text.
                tutoPanel.SetActive(true);
                nTutorialType = 1;
            }

            if(Global.selectedChapter == 1)
            {
                if(Global.selectedLevel == 1)
                {  
                    // No stage is set here, so nTutorialStage keeps its default of 0, and
                    // OnEventTutorial's case 0 also requires level 2, so events on level 1 change
                    // nothing.
                    StartCoroutine(Stage_1_Tutorial());
                }
                else if(Global.selectedLevel == 2)
                {
                    // Stage 0 routes later OnEventTutorial calls to Stage_2_Tutorial phases 1 and
                    // 2.
                    nTutorialStage = 0;
                    StartCoroutine(Stage_2_Tutorial(0));
                }
                else if(Global.selectedLevel == 3)
                {
                    // Level 3 begins directly at phase 1. Setting bDrawDone to true makes
                    // OnEventTutorial's phase-1 branch (which needs !bDrawDone) skip, so this
                    // phase is not started a second time.
                    bDrawDone = true;
                    nTutorialStage = 1;
                    selectErasePhase = 1;
                    StartCoroutine(Stage_3_Tutorial(1));
                }
                else if(Global.selectedLevel == 4)
                {
                    // Two-page layout: the last index is 1 and the panel opens on page 0, so only
                    // the right arrow is shown at first.
                    totalPage = 1;
                    currentPage = 0;

                    nextButton_Right.SetActive(true);
                    // These listeners are added each time this branch runs; NextButton and
                    // PreviousButton then move currentPage between the two image/text pairs.
                    EventDelegate.Add(nextButton_Right.GetComponent<UIButton>().onClick, delegate () { NextButton(); });
                    EventDelegate.Add(nextButton_Left.GetComponent<UIButton>().onClick, delegate () { PreviousButton(); });
                    TutorialImage_1.spriteName = "Tuto_InkAmount1";
                    TutorialImage_2.spriteName = "Tuto_InkAmount2";
                    // Row 5 of Global.Strings holds the tutorial texts. The panel pages use
                    // indices 11–37, the walkthrough 1–10 and the hint popup 38–39.
                    TutorialText_1.text = Global.Strings[5][11];
                    TutorialText_2.text = Global.Strings[5][12];
                }
                else if(Global.selectedLevel == 5)
                {
                    TutorialImage_1.spriteName = "Tuto_BlueInk";
                    TutorialText_1.text = Global.Strings[5][13];
                }
                else if(Global.selectedLevel == 10)
                {
                    TutorialImage_1.spriteName = "Tuto_RedInk";
                    TutorialText_1.text = Global.Strings[5][14];
                }
                else if(Global.selectedLevel == 15)
                {
                    TutorialImage_1.spriteName = "Tuto_Marimo";
                    TutorialText_1.text = Global.Strings[5][15];
                }
            }
            else if(Global.selectedChapter == 2)
            {
                if(Global.selectedLevel == 1)
                {
                    TutorialImage_1.spriteName = "Tuto_StarKey";
                    TutorialText_1.text = Global.Strings[5][16];
                }
                else if(Global.selectedLevel == 3)
                {
                    totalPage = 1;
                    currentPage = 0;

                    nextButton_Right.SetActive(true);
                    EventDelegate.Add(nextButton_Right.GetComponent<UIButton>().onClick, delegate () { NextButton(); });
                    EventDelegate.Add(nextButton_Left.GetComponent<UIButton>().onClick, delegate () { PreviousButton(); });
                    TutorialImage_1.spriteName = "Tuto_YellowInk1";
                    TutorialImage_2.spriteName = "Tuto_YellowInk2";
                    TutorialText_1.text = Global.Strings[5][17];
                    TutorialText_2.text = Global.Strings[5][18];
                }
                else if(Global.selectedLevel == 5)
                {
                    TutorialImage_1.spriteName = "Tuto_CloneAmount";
                    TutorialText_1.text = Global.Strings[5][19];
                }
                else if(Global.selectedLevel == 7)
                {
                    TutorialImage_1.spriteName = "Tuto_GreenInk";
                    TutorialText_1.text = Global.Strings[5][20];
                }
                else if(Global.selectedLevel == 9)
                {
                    TutorialImage_1.spriteName = "Tuto_OrangeInk";
                    TutorialText_1.text = Global.Strings[5][21];
                }
                else if(Global.selectedLevel == 15)
                {
                    TutorialImage_1.spriteName = "Tuto_Blackhole";
                    TutorialText_1.text = Global.Strings[5][22];
                }
            }
            else if(Global.selectedChapter == 3)
            {
                if(Global.selectedLevel == 1)
                {
                    TutorialImage_1.spriteName = "Tuto_Wormhole";
                    TutorialText_1.text = Global.Strings[5][23];
                }
                else if(Global.selectedLevel == 6)
                {
                    TutorialImage_1.spriteName = "Tuto_MagnetItem";
                    TutorialText_1.text = Global.Strings[5][24];
                }
                else if(Global.selectedLevel == 9)
                {
                    TutorialImage_1.spriteName = "Tuto_ShieldItem";
                    TutorialText_1.text = Global.Strings[5][25];
                }
                else if(Global.selectedLevel == 12)
                {
                    TutorialImage_1.spriteName = "Tuto_GravityReverseItem";
                    TutorialText_1.text = Global.Strings[5][26];
                }
            }
            else if(Global.selectedChapter == 4)
            {
                if(Global.selectedLevel == 1)
                {
                    totalPage = 1;
                    currentPage = 0;

                    nextButton_Right.SetActive(true);
                    EventDelegate.Add(nextButton_Right.GetComponent<UIButton>().onClick, delegate () { NextButton(); });
                    EventDelegate.Add(nextButton_Left.GetComponent<UIButton>().onClick, delegate () { PreviousButton(); });
                    TutorialImage_1.spriteName = "Tuto_UnderWater1";
                    TutorialImage_2.spriteName = "Tuto_UnderWater2";
                    TutorialText_1.text = Global.Strings[5][27];
                    TutorialText_2.text = Global.Strings[5][28];
                }
                else if(Global.selectedLevel == 6)
                {
                    TutorialImage_1.spriteName = "Tuto_BlueWaterOrb";
                    TutorialText_1.text = Global.Strings[5][29];
                }
                else if(Global.selectedLevel == 11)
                {
                    TutorialImage_1.spriteName = "Tuto_GreenWaterOrb";
                    TutorialText_1.text = Global.Strings[5][30];
                }
            }
            else if(Global.selectedChapter == 5)
            {
                if(Global.selectedLevel == 1)
                {
                    totalPage = 1;
                    currentPage = 0;

                    nextButton_Right.SetActive(true);
                    EventDelegate.Add(nextButton_Right.GetComponent<UIButton>().onClick, delegate () { NextButton(); });
                    EventDelegate.Add(nextButton_Left.GetComponent<UIButton>().onClick, delegate () { PreviousButton(); });
                    TutorialImage_1.spriteName = "Tuto_RedStar1";
                    TutorialImage_2.spriteName = "Tuto_RedStar2";
                    TutorialText_1.text = Global.Strings[5][31];
                    TutorialText_2.text = Global.Strings[5][32];
                }
                else if(Global.selectedLevel == 4)
                {
                    totalPage = 1;
                    currentPage = 0;

                    nextButton_Right.SetActive(true);
                    EventDelegate.Add(nextButton_Right.GetComponent<UIButton>().onClick, delegate () { NextButton(); });
                    EventDelegate.Add(nextButton_Left.GetComponent<UIButton>().onClick, delegate () { PreviousButton(); });
                    TutorialImage_1.spriteName = "Tuto_BlackStar1";
                    TutorialImage_2.spriteName = "Tuto_BlackStar2";
                    TutorialText_1.text = Global.Strings[5][33];
                    TutorialText_2.text = Global.Strings[5][34];
                }
                else if(Global.selectedLevel == 7)
                {
                    TutorialImage_1.spriteName = "Tuto_WhiteBar";
                    TutorialText_1.text = Global.Strings[5][35];
                }
                else if(Global.selectedLevel == 10)
                {
                    TutorialImage_1.spriteName = "Tuto_YellowBar";
                    TutorialText_1.text = Global.Strings[5][36];
                }
                else if(Global.selectedLevel == 13)
                {
                    TutorialImage_1.spriteName = "Tuto_BarSwitch";
                    TutorialText_1.text = Global.Strings[5][37];
                }
            }

            // All three sprites are resized to their native size, including ones this level left
            // unchanged.
            TutorialImage_1.MakePixelPerfect();
            TutorialImage_2.MakePixelPerfect();
            TutorialImage_3.MakePixelPerfect();
        }
    }
	
	public void PreviousButton()
	{
		// Only pages 1..totalPage can go back, so on page 0 the index is unchanged and only the
		// arrows are refreshed.
		if(currentPage > 0 && currentPage <= totalPage)
		{
			currentPage--;
			if(currentPage == 0)
			{
				TutorialImage_1.gameObject.SetActive(true);
				TutorialImage_2.gameObject.SetActive(false);
				TutorialImage_3.gameObject.SetActive(false);
				
				TutorialText_1.gameObject.SetActive(true);
				TutorialText_2.gameObject.SetActive(false);
				TutorialText_3.gameObject.SetActive(false);
			}
			else if(currentPage == 1)
			{
				TutorialImage_1.gameObject.SetActive(false);
				TutorialImage_2.gameObject.SetActive(true);
				TutorialImage_3.gameObject.SetActive(false);
				
				TutorialText_1.gameObject.SetActive(false);
				TutorialText_2.gameObject.SetActive(true);
				TutorialText_3.gameObject.SetActive(false);
			}
		}
		// The arrows are refreshed even when the page did not change, so they always match
		// currentPage.
		ArrowIndicate();
	}	
	
	public void NextButton()
	{
		// No upper bound is checked here; on a two-page layout ArrowIndicate hides the right arrow
		// at page 1, so the player cannot press past the last page.
		if(currentPage >= 0)
		{
			currentPage++;
			// Example with totalPage 1: page 0 → 1 shows pair 2, then ArrowIndicate sees
			// currentPage == totalPage, hides the right arrow and shows the left one.
			if(currentPage == 1)
			{
				TutorialImage_1.gameObject.SetActive(false);
				TutorialImage_2.gameObject.SetActive(true);
				TutorialImage_3.gameObject.SetActive(false);
				
				TutorialText_1.gameObject.SetActive(false);
				TutorialText_2.gameObject.SetActive(true);
				TutorialText_3.gameObject.SetActive(false);
			}
			else if(currentPage == 2)
			{
				TutorialImage_1.gameObject.SetActive(false);
				TutorialImage_2.gameObject.SetActive(false);
				TutorialImage_3.gameObject.SetActive(true);
				
				TutorialText_1.gameObject.SetActive(false);
				TutorialText_2.gameObject.SetActive(false);
				TutorialText_3.gameObject.SetActive(true);
			}
		}
		ArrowIndicate();
	}	
	
	/// <summary>
	/// Middle pages show both arrows, the last page shows only the left arrow and page 0 shows only
	/// the right. Checks run in this order, so with totalPage 0 the second branch matches first and
	/// hides the right arrow.
	/// </summary>
	void ArrowIndicate()
	{
		if(currentPage < totalPage && currentPage > 0)
		{
			nextButton_Right.SetActive(true);
			nextButton_Left.SetActive(true);
		}
		else if(currentPage == totalPage)
		{
			nextButton_Right.SetActive(false);
			nextButton_Left.SetActive(true);
		}
		else if(currentPage == 0)
		{
			nextButton_Right.SetActive(true);
			nextButton_Left.SetActive(false);
		}
	}	

    IEnumerator OpenSound()
    {
        // On the first open, the sound plays 1.5 s after the call instead of at once.
        yield return new WaitForSeconds(1.5f);
        if (Global.isSFX)
            Global.SFX.PlayOneShot(SoundManager.audioResource[57]);  //openTuto

        yield return null;
    }

	public void Open()
	{
        // bFirstOpen is never cleared here, so every later open plays the sound immediately.
        if (!bFirstOpen)
        {
            StartCoroutine("OpenSound");
            bFirstOpen = true;
        }
        else if (Global.isSFX)
            Global.SFX.PlayOneShot(SoundManager.audioResource[57]);  //openTuto


        // Close disables this button, so each Open must enable it again.
        tutoPanel.transform.FindChild("btn_Close").GetComponent<UIButton>().enabled = true;

        // Close pops the last entry of this list, which expects the tutorial panel to still be on
        // top when it closes.
        GameEngine.loadedObjects.Add(tutoPanel);
		engine = GameObject.Find("GameEngine").GetComponent<GameEngine>();
		
		Tuto.gameObject.SetActive(true);
		// from/to are set each time because Close reverses them. The duration is not set here, so
		// it keeps the 0.5 s that Close sets.
		Tuto.from = 0f;
		Tuto.to = 1f;
		Tuto.ResetToBeginning();
		Tuto.enabled = true;
		
		// These six chapter/level pairs grow the panel from (240,-315) and every other level from
		// (315,-315). Close tests the same list so the panel shrinks back to the same point, so
		// both lists must stay identical.
		if((Global.selectedChapter == 1 && Global.selectedLevel == 4) || (Global.selectedChapter == 2 && Global.selectedLevel == 1) ||
		   (Global.selectedChapter == 2 && Global.selectedLevel == 3) || (Global.selectedChapter == 2 && Global.selectedLevel == 5) ||
		   (Global.selectedChapter == 2 && Global.selectedLevel == 7) || (Global.selectedChapter == 2 && Global.selectedLevel == 9))
		{
			TutoPos.to = new Vector3(0f, 0f, 0f);
			TutoPos.from = new Vector3(240f, -315f, 0f);
			TutoPos.ResetToBeginning();
			TutoPos.enabled = true;	
		}
		else
		{
			TutoPos.to = new Vector3(0f, 0f, 0f);
			TutoPos.from = new Vector3(315f, -315f, 0f);
			TutoPos.ResetToBeginning();
			TutoPos.enabled = true;	
		}
		
		TutoScale.to = new Vector3(1f, 1f, 1f);
		TutoScale.from = new Vector3(0f, 0f, 0f);
		TutoScale.ResetToBeginning();
		TutoScale.enabled = true;
		
		// Drawing is blocked while the panel is open; Close sets it back to true.
		engine.bDraw = false;
	}
	
	public void Close()
	{
		// The close sound is triggered through ButtonSFX, then the UIButton is disabled so it
		// handles no more clicks until Open enables it again.
		tutoPanel.transform.FindChild("btn_Close").GetComponent<ButtonSFX>().OnClick();
		tutoPanel.transform.FindChild("btn_Close").GetComponent<UIButton>().enabled = false;

		// Removes the last entry regardless of which object it is.
		GameEngine.loadedObjects.RemoveAt(GameEngine.loadedObjects.Count - 1);

		engine = GameObject.Find("GameEngine").GetComponent<GameEngine>();
		
		Tuto.from = 1f;
		Tuto.to = 0f;
		// This duration stays set for later Open calls, which do not change it.
		Tuto.duration = 0.5f;
		Tuto.ResetToBeginning();
		Tuto.enabled = true;
		
		if((Global.selectedChapter == 1 && Global.selectedLevel == 4) || (Global.selectedChapter == 2 && Global.selectedLevel == 1) ||
		   (Global.selectedChapter == 2 && Global.selectedLevel == 3) || (Global.selectedChapter == 2 && Global.selectedLevel == 5) ||
		   (Global.selectedChapter == 2 && Global.selectedLevel == 7) || (Global.selectedChapter == 2 && Global.selectedLevel == 9))
		{
			TutoPos.from = new Vector3(0f, 0f, 0f);
			TutoPos.to = new Vector3(240f, -315f, 0f);
            // The delay is cleared so the reverse slide starts at once; Open leaves delay
            // unchanged.
            TutoPos.delay = 0;
            TutoPos.ResetToBeginning();
			TutoPos.enabled = true;	
		}
		else
		{
			TutoPos.from = new Vector3(0f, 0f, 0f);
			TutoPos.to = new Vector3(315f, -315f, 0f);
            TutoPos.delay = 0;
            TutoPos.ResetToBeginning();
			TutoPos.enabled = true;	
		}
		
		TutoScale.from = new Vector3(1f, 1f, 1f);
		TutoScale.to = new Vector3(0f, 0f, 0f);
        TutoScale.delay = 0;
        TutoScale.ResetToBeginning();
		TutoScale.enabled = true;
		
		// Drawing is turned on unconditionally, whatever its value was before Open.
		engine.bDraw = true;
	}
	
	/// <summary>
	/// Generic callback that hides whichever object it is given.
	/// </summary>
	public void AnimationInactive(GameObject panel)
	{
		panel.SetActive(false);
	}
	public void InActive()
	{
		// Hides the panel only when its alpha is exactly 0, so a call at the end of the fade-in
		// (alpha 1) leaves it visible.
		if(Tuto.gameObject.GetComponent<UIPanel>().alpha == 0)
		{
			Tuto.gameObject.SetActive(false);
		}
	}	
	
	public void HintTutorial()
	{
		// A new copy of the prefab is made on every call; its child references below replace the
		// ones from any earlier popup.
		GameObject popup = (GameObject)Instantiate(HintTuto);
		// SetParent keeps the world transform by default, so local scale and position are reset
		// next to place the popup at the camera origin at unit scale.
		popup.transform.SetParent(GameObject.Find("UI_Camera").transform);
		
		popup.transform.localScale = new Vector3(1f, 1f, 1f);
		popup.transform.localPosition = new Vector3(0f, 0f, 0f);
        // Two pages, indices 0 and 1, starting on 0 with the left arrow hidden.
        hintTotalPage = 1;
        hintCurrentPage = 0;

        // The labels are direct children of the popup, while the page images sit under its
        // TutorialPanel child.
        hintText_1 = popup.transform.FindChild("txt_Tuto_1").GetComponent<UILabel>();
        hintText_2 = popup.transform.FindChild("txt_Tuto_2").GetComponent<UILabel>();
        hintText_1.bitmapFont = Global.Fonts[Global.Language - 1];
        hintText_2.bitmapFont = Global.Fonts[Global.Language - 1];
        hintText_1.text = Global.Strings[5][38];
        hintText_2.text = Global.Strings[5][39];
        hintText_1.gameObject.SetActive(true);
        hintText_2.gameObject.SetActive(false);

        hintPage_1 = popup.transform.FindChild("TutorialPanel").transform.FindChild("img_Tuto_1").gameObject;
        hintPage_2 = popup.transform.FindChild("TutorialPanel").transform.FindChild("img_Tuto_2").gameObject;
        hintPage_2.SetActive(false);

        hintNext = popup.transform.FindChild("btn_Right").gameObject;
        hintPrevious = popup.transform.FindChild("btn_Left").gameObject;
        hintPrevious.SetActive(false);

        // HintTutoClose removes the last entry of this list, expecting this popup to still be on
        // top.
        GameEngine.loadedObjects.Add(popup);
        

        // Because the popup is new, each button gets exactly one listener. The close listener
        // captures this popup instance.
        EventDelegate.Add(hintNext.GetComponent<UIButton>().onClick, delegate () { HintNextButton(); });
        EventDelegate.Add(hintPrevious.GetComponent<UIButton>().onClick, delegate () { HintPreviousButton(); });
        EventDelegate.Add(popup.transform.FindChild("btn_Close").GetComponent<UIButton>().onClick, delegate () { HintTutoClose(popup); });

        engine.bDraw = false;

        // Stores the flag as the string "True" (bool.ToString) under the "HintTutorial" key.
        Global.bIsFirstHint = true;
        PlayerPrefs.SetString("HintTutorial", Global.bIsFirstHint.ToString());
    }

    public void HintTutoClose(GameObject popup)
    {
        // Pops the stack before the fade starts; the close button is disabled straight after, so a
        // second click does not pop again.
        GameEngine.loadedObjects.RemoveAt(GameEngine.loadedObjects.Count - 1);

        popup.transform.FindChild("btn_Close").GetComponent<ButtonSFX>().OnClick();
        popup.transform.FindChild("btn_Close").GetComponent<UIButton>().enabled = false;
        popup.GetComponent<TweenAlpha>().from = 1f;
        popup.GetComponent<TweenAlpha>().to = 0f;
        popup.GetComponent<TweenAlpha>().ResetToBeginning();
        popup.GetComponent<TweenAlpha>().enabled = true;
        // When engine.bHintRetry is set, the popup only fades out and the flag is cleared;
        // otherwise engine.HintPopup is called first. In both cases the popup is destroyed after
        // 0.5 s so the fade can run.
        if(engine.bHintRetry)
        {
            Destroy(popup, 0.5f);
            engine.bHintRetry = false;
            
        }
        else
        {
            engine.HintPopup();
            Destroy(popup, 0.5f);
        }
        
    }

    public void HintPreviousButton()
    {
        // Same paging rule as PreviousButton, applied to the hint popup's two pages.
        if (hintCurrentPage > 0 && hintCurrentPage <= hintTotalPage)
        {
            hintCurrentPage--;
            if (hintCurrentPage == 0)
            {
                hintPage_1.gameObject.SetActive(true);
                hintPage_2.gameObject.SetActive(false);

                hintText_1.gameObject.SetActive(true);
                hintText_2.gameObject.SetActive(false);
            }
            else if (hintCurrentPage == 1)
            {
                hintPage_1.gameObject.SetActive(false);
                hintPage_2.gameObject.SetActive(true);

                hintText_1.gameObject.SetActive(false);
                hintText_2.gameObject.SetActive(true);
            }
        }
        HintArrowIndicate();
    }

    public void HintNextButton()
    {
        if (hintCurrentPage >= 0)
        {
            hintCurrentPage++;
            // Page 1 shows the second image and text. Reaching page 2 hides both pairs, but with
            // hintTotalPage 1 the right arrow is hidden at page 1, so the button cannot take the
            // player there.
            if (hintCurrentPage == 1)
            {
                hintPage_1.gameObject.SetActive(false);
                hintPage_2.gameObject.SetActive(true);

                hintText_1.gameObject.SetActive(false);
                hintText_2.gameObject.SetActive(true);
            }
            else if (hintCurrentPage == 2)
            {
                hintPage_1.gameObject.SetActive(false);
                hintPage_2.gameObject.SetActive(false);

                hintText_1.gameObject.SetActive(false);
                hintText_2.gameObject.SetActive(false);
            }
        }
        HintArrowIndicate();
    }

    /// <summary>
    /// Same arrow rule as ArrowIndicate, using the hint popup's counters and arrows.
    /// </summary>
    void HintArrowIndicate()
    {
        if (hintCurrentPage < hintTotalPage && hintCurrentPage > 0)
        {
            hintNext.SetActive(true);
            hintPrevious.SetActive(true);
        }
        else if (hintCurrentPage == hintTotalPage)
        {
            hintNext.SetActive(false);
            hintPrevious.SetActive(true);
        }
        else if (hintCurrentPage == 0)
        {
            hintNext.SetActive(true);
            hintPrevious.SetActive(false);
        }
    }

    /// <summary>
    /// The phase parameter hides the public phase field. Each branch checks the chapter and level
    /// again, so events raised on other levels do nothing.
    /// </summary>
    public void OnEventTutorial(int phase)
    {
        switch(nTutorialStage)
        {
            case 0:
                // Phase 0 on level 2 runs once because selectInk is set before the next step
                // starts.
                if (phase == 0 && !selectInk && Global.selectedChapter == 1 && Global.selectedLevel == 2)
                {
                    selectInk = true;
                    selectInkPhase = 2;
                    StartCoroutine(Stage_2_Tutorial(1));
                }
                else if (phase == 1 && !bDrawDone && Global.selectedChapter == 1 && Global.selectedLevel == 2)
                {
                    anim.SetActive(false);
                    bDrawDone = true;
                    StartCoroutine(Stage_2_Tutorial(2));
                }
                break;

            case 1:
                // Needs !bDrawDone and drawInk 0, but StartTutorial sets bDrawDone to true for
                // level 3, so this branch does not fire after it runs.
                if (phase == 1 && !bDrawDone && drawInk == 0 && Global.selectedChapter == 1 && Global.selectedLevel == 3)
                {
                    drawInk = 1;
                    selectErasePhase = 1;
                    StartCoroutine(Stage_3_Tutorial(1));
                }

                else if(phase == 2 && Global.selectedChapter == 1 && Global.selectedLevel == 3)
                {
                    selectErasePhase = 2;
                    StartCoroutine(Stage_3_Tutorial(2));
                }
                else if (phase == 3 && Global.selectedChapter == 1 && Global.selectedLevel == 3)
                {
                    StartCoroutine(Stage_3_Tutorial(3));
                }
                else if( phase == 4 && Global.selectedChapter == 1 && Global.selectedLevel == 3)
                {
                    selectErasePhase = 3;
                    StartCoroutine(Stage_3_Tutorial(4));
                }
                break;
        }
    }

    IEnumerator Stage_1_Tutorial()
    {
        // All walkthrough buttons are hidden, then only the first is shown, disabled and at half
        // alpha, until the wait below ends.
        for (int a = 0; a < buttons.Length; a++ )
        {
            buttons[a].gameObject.SetActive(false);
        }
        buttons[0].gameObject.SetActive(true);
        buttons[0].enabled = false;
        buttons[0].defaultColor = new Color(1, 1, 1, 0.5f);

        text.gameObject.SetActive(true);
        // The text fades in after a 2 s tween delay, and the 3 s wait below makes the pointer and
        // the enabled button appear after it.
        text.GetComponent<TweenAlpha>().delay = 2;
        text.GetComponent<TweenAlpha>().from = 0;
        text.GetComponent<TweenAlpha>().to = 1;
        text.GetComponent<TweenAlpha>().enabled = true;
        text.text = Global.Strings[5][1];

        yield return new WaitForSeconds(3);

        indicator.gameObject.SetActive(true);
        indicator.transform.position = buttons[0].transform.position;

        // Enabling the button's alpha tween makes it stand out once it can be pressed.
        buttons[0].GetComponent<TweenAlpha>().enabled = true;
        buttons[0].enabled = true;

        yield return null;
    }

    /// <summary>
    /// Starts the animated overlay's alpha tween and hides the panel.
    /// </summary>
    public void TutorialPlay()
    {
        animationTutorial.GetComponent<TweenAlpha>().enabled = true;
        tutoPanel.SetActive(false);
    }

    public IEnumerator Stage_2_Tutorial(int phase)
    {
        // Phase 0 runs when StartTutorial starts; phases 1 and 2 run when OnEventTutorial reports
        // ink selection and drawing.
        engine = GameObject.Find("GameEngine").GetComponent<GameEngine>();

        switch (phase)
        {
            case 0:
                // Every walkthrough button is locked and dimmed to alpha 0.5; later steps enable
                // one button at a time.
                for (int a = 0; a < buttons.Length; a++)
                {
                    buttons[a].enabled = false;
                    buttons[a].defaultColor = new Color(1, 1, 1, 0.5f);
                }

                // Puts the engine's first button into a still state: its scale tween is stopped,
                // scale reset to 1, the cap shown and the particle and shine hidden.
                engine.selectEffect_1.SetActive(false);
                engine.buttons[0].GetComponent<TweenScale>().enabled = false;
                engine.buttons[0].transform.localScale = new Vector3(1, 1, 1);
                engine.buttons[0].transform.FindChild("Img_Cap").gameObject.SetActive(true);
                engine.buttons[0].transform.FindChild("Particle").gameObject.SetActive(false);
                engine.buttons[0].transform.FindChild("Shine").gameObject.SetActive(false);
                engine.buttons[0].transform.FindChild("Shine").GetComponent<UISprite>().alpha = 0;


                yield return new WaitForSeconds(3);

                text.gameObject.SetActive(true);
                text.GetComponent<TweenAlpha>().delay = 0;
                text.GetComponent<TweenAlpha>().from = 0;
                text.GetComponent<TweenAlpha>().to = 1;
                // ResetToBeginning rewinds each tween so enabling it replays from the from value;
                // this is done for every text fade below.
                text.GetComponent<TweenAlpha>().ResetToBeginning();
                text.GetComponent<TweenAlpha>().enabled = true;
                text.text = Global.Strings[5][2];

                yield return new WaitForSeconds(3);

                // The dark overlay fades from 0 to 0.5 as the ink button (buttons[5]) is unlocked
                // and marked by the pointer.
                black.delay = 0;
                black.from = 0;
                black.to = 0.5f;

                black.ResetToBeginning();
                black.enabled = true;

                text.GetComponent<TweenAlpha>().delay = 0;
                text.GetComponent<TweenAlpha>().from = 0;
                text.GetComponent<TweenAlpha>().to = 1;
                text.GetComponent<TweenAlpha>().ResetToBeginning();
                text.GetComponent<TweenAlpha>().enabled = true;
                text.text = Global.Strings[5][3];

                buttons[5].enabled = true;
                buttons[5].GetComponent<TweenAlpha>().enabled = true;
                indicator.gameObject.SetActive(true);
                indicator.position = buttons[5].transform.position;
                selectInkPhase = 1;
                break;
            case 1:
                indicator.gameObject.SetActive(false);
                // The engine toggles the ink, then the overlay clears over 0.2 s and the drawing
                // animation is shown.
                engine.ToggleInk();

                text.GetComponent<TweenAlpha>().delay = 0;
                text.GetComponent<TweenAlpha>().from = 0;
                text.GetComponent<TweenAlpha>().to = 1;
                text.GetComponent<TweenAlpha>().ResetToBeginning();
                text.GetComponent<TweenAlpha>().enabled = true;
                text.text = Global.Strings[5][4];

                black.delay = 0;
                black.duration = 0.2f;
                black.from = 0.5f;
                black.to = 0;

               
                black.ResetToBeginning();
                black.enabled = true;


                anim.SetActive(true);
                break;
            case 2:
                // After a 0.5 s pause everything is dimmed again and only buttons[0] is unlocked
                // and marked.
                yield return new WaitForSeconds(0.5f);
                for (int a = 0; a < buttons.Length; a++)
                {
                    buttons[a].enabled = false;
                    buttons[a].defaultColor = new Color(1, 1, 1, 0.5f);
                }
                buttons[0].enabled = true;
                buttons[0].GetComponent<TweenAlpha>().enabled = true;
                indicator.gameObject.SetActive(true);
                indicator.transform.position = buttons[0].transform.position;

                text.gameObject.SetActive(true);
                text.GetComponent<TweenAlpha>().delay = 0;
                text.GetComponent<TweenAlpha>().from = 0;
                text.GetComponent<TweenAlpha>().to = 1;
                text.GetComponent<TweenAlpha>().ResetToBeginning();
                text.GetComponent<TweenAlpha>().enabled = true;
                text.text = Global.Strings[5][5];


                black.delay = 0;
                // The duration is set back to 0.5 s because phase 1 left it at 0.2 s.
                black.duration = 0.5f;
                black.from = 0;
                black.to = 0.5f;

                black.ResetToBeginning();
                black.enabled = true;
                break;
        }
    }

    public IEnumerator Stage_3_Tutorial(int phase)
    {
        // Phase 1 starts from StartTutorial; phases 2–4 come from OnEventTutorial stage 1.
        engine = GameObject.Find("GameEngine").GetComponent<GameEngine>();

        switch(phase)
        {
            case 1:
                for (int a = 0; a < buttons.Length; a++)
                {
                    buttons[a].enabled = false;
                    buttons[a].defaultColor = new Color(1, 1, 1, 0.5f);
                }

                yield return new WaitForSeconds(2f);

                text.gameObject.SetActive(true);
                text.GetComponent<TweenAlpha>().delay = 0f;
                text.GetComponent<TweenAlpha>().from = 0;
                text.GetComponent<TweenAlpha>().to = 1;
                text.GetComponent<TweenAlpha>().ResetToBeginning();
                text.GetComponent<TweenAlpha>().enabled = true;
                text.text = Global.Strings[5][6];

                // Drawing is enabled while the buttons stay locked, before the overlay darkens for
                // the eraser step.
                engine.bDraw = true;

                yield return new WaitForSeconds(4f);

                // black.duration is not set in this phase, so it keeps whatever value the tween
                // last had.
                black.delay = 0;
                black.from = 0;
                black.to = 0.5f;

                black.ResetToBeginning();
                black.enabled = true;

                text.GetComponent<TweenAlpha>().delay = 0;
                text.GetComponent<TweenAlpha>().from = 0;
                text.GetComponent<TweenAlpha>().to = 1;
                text.GetComponent<TweenAlpha>().ResetToBeginning();
                text.GetComponent<TweenAlpha>().enabled = true;
                text.text = Global.Strings[5][7];

                    // Only the eraser button (buttons[11]) is unlocked, and the pointer is placed
                    // on it.
                    buttons[11].enabled = true;
                    buttons[11].GetComponent<TweenAlpha>().enabled = true;
                    indicator.gameObject.SetActive(true);
                    indicator.position = buttons[11].transform.position;

                break;

            case 2:
                // The engine's delete label is hidden and the eraser locked, while the overlay
                // clears over 1 s.
                indicator.gameObject.SetActive(false);
                engine.txt_Delete.gameObject.SetActive(false);
                buttons[11].enabled = false;

                black.delay = 0;
                black.duration = 1;
                black.from = 0.5f;
                black.to = 0;

                black.ResetToBeginning();
                black.enabled = true;

                text.GetComponent<TweenAlpha>().delay = 0;
                text.GetComponent<TweenAlpha>().from = 0;
                text.GetComponent<TweenAlpha>().to = 1;
                text.GetComponent<TweenAlpha>().ResetToBeginning();
                text.GetComponent<TweenAlpha>().enabled = true;
                text.text = Global.Strings[5][8];
                break;
            case 3:
                // After 0.5 s the pointer and the eraser unlock come back for the next step.
                yield return new WaitForSeconds(0.5f);
                indicator.gameObject.SetActive(true);
                indicator.position = buttons[11].transform.position;
                buttons[11].enabled = true;

                text.GetComponent<TweenAlpha>().delay = 0f;
                text.GetComponent<TweenAlpha>().from = 0;
                text.GetComponent<TweenAlpha>().to = 1;
                text.GetComponent<TweenAlpha>().ResetToBeginning();
                text.GetComponent<TweenAlpha>().enabled = true;
                text.text = Global.Strings[5][9];

                    break;

            case 4:

                // Restart unlocks all buttons at full opacity, ending the step-by-step locks.
                Restart();

                indicator.gameObject.SetActive(false);

                text.GetComponent<TweenAlpha>().delay = 0f;
                text.GetComponent<TweenAlpha>().from = 0;
                text.GetComponent<TweenAlpha>().to = 1;
                text.GetComponent<TweenAlpha>().ResetToBeginning();
                text.GetComponent<TweenAlpha>().enabled = true;
                text.text = Global.Strings[5][10];
                engine.GuideImage.gameObject.SetActive(true);

                // After 3 s the text fades out (1→0).
                yield return new WaitForSeconds(3);

                text.GetComponent<TweenAlpha>().delay = 0f;
                text.GetComponent<TweenAlpha>().from = 1;
                text.GetComponent<TweenAlpha>().to = 0;
                text.GetComponent<TweenAlpha>().ResetToBeginning();
                text.GetComponent<TweenAlpha>().enabled = true;

                // The delete label is made active again but with its component disabled and alpha
                // 0, so it stays invisible.
                engine.txt_Delete.gameObject.SetActive(true);
                engine.txt_Delete.enabled = false;
                engine.txt_Delete.GetComponent<UILabel>().alpha = 0;
                break;
        }
    }

    /// <summary>
    /// Undoes the walkthrough lock: every button is enabled and returned to full opacity.
    /// </summary>
    public void Restart()
    {
        for (int a = 0; a < buttons.Length; a++)
        {
            buttons[a].enabled = true;
            buttons[a].defaultColor = new Color(1, 1, 1, 1);
        }
    }

    /// <summary>
    /// Matches the exact object name; any other name leaves every button unchanged.
    /// </summary>
    public void SetDefaultColor(GameObject obj)
    {
        if(obj.gameObject.name == "ToggleWhite")
        {
            buttons[5].defaultColor = new Color(1, 1, 1, 1);
        }
        else if(obj.gameObject.name == "TogglePlay")
        {
            buttons[0].defaultColor = new Color(1, 1, 1, 1);
        }
        else if(obj.gameObject.name == "ToggleGameEraser")
        {
            buttons[11].defaultColor = new Color(1, 1, 1, 1);
        }
    }
}
