/*
 * Runs the main menu scene. Start picks which chapter scroll is shown (adventure when
 * Global.LevelType is 0, challenge when it is 1), starts the menu music, and then either plays the
 * intro with tap-to-start or, when Global.mainState says the player came back from a stage, jumps
 * straight to the chapter view. The static Global values carry the selected chapter, the scroll
 * positions, the level type and the stamina between this scene and others. A chapter's scroll
 * position comes from its number at 600 units per chapter. Touch handlers update Global, fade the
 * screen to black and then load the "Loading" or "LevelSelect" scene. ChapterUI and SettingMode
 * both read Global.LevelType, so it must be set before either is called.
 */
using System.Collections;
using System.Text;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainScene : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value when the scene reloads in the same run: ScrollPos centres on
    /// the latest chapter only the first time, and after that on Global.selectedChapter.
    /// </summary>
    private static bool bFirstOpen = true;
    private AudioSource audiosource;

    /// <summary>
    /// Found by the name "FadeBlack" in Start; each scene-loading coroutine tweens its alpha to 1
    /// over fadeDuration before the load.
    /// </summary>
    private UISprite fade;
    public float fadeDuration = 0.5f;


    /// <summary>
    /// Shared by every label ChapterUI writes; it is emptied with Remove before each use so no text
    /// carries over.
    /// </summary>
    private StringBuilder sb = new StringBuilder();
    /// <summary>
    /// Start replaces this value with the PopupManager component found on the "PopupManager"
    /// object, so every popup call goes to the scene's instance.
    /// </summary>
    private PopupManager popupManager = new PopupManager();

    private static bool wasPopup = false;
    /// <summary>
    /// Copied from Global.mainState in Start and not updated when TouchStart changes
    /// Global.mainState, so TouchStart's check against State.Intro sees how the scene was opened.
    /// </summary>
    private int mainState;
    private Vector3 scrollState; //프레임상에서 고정되어있는 값
    /// <summary>
    /// Clip offset that goes with scrollState; its x is the positive twin of the scroll's negative
    /// x, so the panel stays over the same content.
    /// </summary>
    private Vector3 offsetState;

    //챌린지
    private Vector3 ChallengeScrollState;
    /// <summary>
    /// Challenge counterparts of scrollState and offsetState, kept apart so switching modes does
    /// not overwrite the adventure values.
    /// </summary>
    private Vector3 ChallengeOffsetState;

    public BoxCollider2D startCollider;

    /// <summary>
    /// Static and found by name in Start, which hides it. GameObject.Find returns only active
    /// objects, so the banner must be active when the scene opens.
    /// </summary>
    public static GameObject BannerAD;
    public GameObject scene_1;
    public GameObject scene_2;
    public TweenPosition cameraAnim;
    public TweenPosition UIcameraAnim;
    public TweenPosition scrollTweenPos;
    public TweenPosition challengerScrollTweenPos;

    public Transform cloud;

    public TweenAlpha UpperUI;
    public TweenAlpha UnderUI;
    public GameObject button_Challenge;
    public GameObject overStamina;
    public Transform staminaGrid;
    public UILabel staminaText;
    public GameObject tapToStart;
    public Transform chapterScroll;
    public Transform challengerScroll;
    public TweenAlpha romoEffect;
    public UICenterOnChild Adventure_Scroll_Center;
    public UICenterOnChild Challenge_Scroll_Center;
    public UILabel totalRating;
    public UIGrid DotsGrid;

    public UILabel[] chapterRating;
    public UISprite[] staminas;
    public UIButton[] chapters;
    public UIButton[] challengeChapters;
    public UILabel[] challengeChapterRating;
    public TweenScale[] chapterDots;
    public UILabel txt_tapToStart;
    public GameObject wasteStaminaEffect;
    public GameObject chargeStaminaEffect;
    public GameObject Adventure_TotalStar;
    public GameObject Challenge_TotalStar;

    public UIButton btn_Challenge;
    public UIButton btn_Adventure;
    public UIButton btn_Mapeditor;
    public UILabel txt_Challenge;
    public UILabel txt_Adventure;
    public UILabel txt_Mapeditor;


    /// <summary>
    /// Set when the application loses focus; the next Update redraws the stamina slots once and
    /// clears it.
    /// </summary>
    private bool update;

    private void Start()
    {
        Global.bViewStoryGameScene = false;

        // Only the scroll for the current mode is turned on here; the other keeps whatever active
        // state the scene gives it.
        if (Global.LevelType == 0)
        {
            chapterScroll.gameObject.SetActive(true);
        }
        else if (Global.LevelType == 1)
        {
            challengerScroll.gameObject.SetActive(true);
        }

        BannerAD = GameObject.Find("BannerAD");
        BannerAD.SetActive(false);


        audiosource = MainSound.BGM;
        // Starts the menu track only after the prologue is finished and no clip is loaded yet, so
        // a track that is already playing is not restarted.
        if (Global.finishPrologue != 0 && audiosource.clip == null)
        {
            audiosource.enabled = Global.isBGM;
            audiosource.clip = SoundManager.audioResource[(int)Sound_BGM.Menu];
            audiosource.Play();
        }

        // If the source is disabled, it is enabled again only when Global.isBGM is true, and the
        // Menu clip is set at full volume.
        if (audiosource.enabled == false)
        {
            audiosource.enabled = Global.isBGM;
            audiosource.clip = SoundManager.audioResource[(int)Sound_BGM.Menu];
            audiosource.volume = 1f;
            audiosource.Play();
        }

        popupManager = GameObject.Find("PopupManager").GetComponent<PopupManager>();

        // A player who has not finished the prologue and cannot yet play level 1 of chapter 1 gets
        // the start collider only after the 11-second StartCollider wait; everyone else can tap at
        // once and only the tap-to-start fade waits. The coroutine is started by name so
        // StopCoroutine("StartCollider") can cancel it.
        if (Global.finishPrologue == 0 && !Data.pData.GetLevelAvailability(0, 1, 0))
        {
            startCollider.enabled = false;
            StartCoroutine("StartCollider");
        }
        else
        {
            StartCoroutine(StartTaptoStart());
            startCollider.enabled = true;
        }
        // Both camera animators are enabled here; each state branch below turns them off again and
        // places the cameras itself.
        UIcameraAnim.gameObject.GetComponent<Animator>().enabled = true;
        cameraAnim.gameObject.GetComponent<Animator>().enabled = true;
        scene_2.SetActive(false);
        mainState = Global.mainState;
        // Global.Language counts from 1, so language 1 uses Fonts[0].
        txt_tapToStart.bitmapFont = Global.Fonts[Global.Language - 1];
        txt_tapToStart.text = Global.Strings[0][34];

        fade = GameObject.Find("FadeBlack").GetComponent<UISprite>();

        if (mainState == (int) State.GameScene) // 스테이지에서 메인 화면으로 돌아오는 경우
        {
            // The UI tweens start 0.5 s after returning, against 1.2 s in TouchStart. scene_1 is
            // destroyed at once here, while TouchStart waits 3 s.
            UpperUI.enabled = true;
            UpperUI.delay = 0.5f;
            UnderUI.enabled = true;
            UnderUI.delay = 0.5f;
            tapToStart.SetActive(false);
            startCollider.enabled = false;
            scene_2.SetActive(true);
            UIcameraAnim.gameObject.GetComponent<Animator>().enabled = false;
            cameraAnim.gameObject.GetComponent<Animator>().enabled = false;
            cameraAnim.transform.position = new Vector3(0f, 40.39f, -15f);
            UIcameraAnim.transform.localPosition = new Vector3(0f, 14541f, 0f);
            Destroy(scene_1);
            romoEffect.enabled = true;
            StopCoroutine("StartCollider");
            ChapterUI();
            // The settings popup opens after a prologue or story with bViewStoryPopup set, or
            // after credits. Only one flag is then cleared, in the order prologue, credit, story,
            // so with both bViewPrologue and bViewCredit true the credit flag is still set on the
            // next return.
            if ((Global.bViewPrologue && Global.bViewStoryPopup) || Global.bViewCredit || (Global.bViewStory && Global.bViewStoryPopup))
            {
                popupManager.Settings();
                if (Global.bViewPrologue)
                {
                    Global.bViewPrologue = false;
                }
                else if (Global.bViewCredit)
                {
                    Global.bViewCredit = false;
                }
                else if (Global.bViewStory)
                {
                    Global.bViewStory = false;
                }
            }
            else
            {
                // With no popup to show, all three view flags are cleared together.
                Global.bViewPrologue = false;
                Global.bViewCredit = false;
                Global.bViewStory = false;
            }
        }
        else if (mainState == (int)State.Intro) // 게임 켰을때 인트로컷 보여주는 경우
        {
            tapToStart.SetActive(true);
            GameObject.Find("Black").GetComponent<TweenAlpha>().enabled = false;
            // Runs the intro at 100 times speed. WaitForSeconds counts scaled time, so Speed's
            // 10-second wait ends after about 0.1 s of real time, and most of the 11-second waits
            // started above also pass during the fast-forward.
            Time.timeScale = 100f;
            StartCoroutine(Speed());
            startCollider.enabled = true;
            scene_2.SetActive(true);
            ChapterUI();
            UIcameraAnim.gameObject.GetComponent<Animator>().enabled = false;
            cameraAnim.gameObject.GetComponent<Animator>().enabled = false;
            cameraAnim.transform.position = new Vector3(0f, 0f, -15f);
            UIcameraAnim.transform.localPosition = new Vector3(0f, 0f, 0f);
            romoEffect.enabled = true;
        }

        // Runs on every path; ScrollPos then decides from bFirstOpen which chapter to centre on.
        StaminaIndicator();
        ScrollPos();
        SettingMode();
    }

    /// <summary>
    /// Centres the current mode's scroll on a chapter: local x is -600 × (chapter − 1), clip offset
    /// x is +600 × (chapter − 1), and y is fixed at -35. For chapter 3 that gives x -1200 and
    /// offset 1200. The first call uses the latest chapter for the current mode; later calls use
    /// Global.selectedChapter for either mode.
    /// </summary>
    public void ScrollPos()
    {
        if (bFirstOpen)
        {
            bFirstOpen = false;
            if (Global.LevelType == 0)
            {
                Global.scrollState = new Vector3(-600f * (Global.nLatestChapter - 1f), -35f, -1f);
                Global.offsetState = new Vector2(600f * (Global.nLatestChapter - 1), -35f);
                scrollState = Global.scrollState;
                offsetState = Global.offsetState;
                chapterScroll.localPosition = new Vector3(scrollState.x, -35f, scrollState.z);
                chapterScroll.gameObject.GetComponent<UIPanel>().clipOffset = new Vector3(offsetState.x, -35f, offsetState.z);
            }
            else if (Global.LevelType == 1)
            {
                Global.scrollState = new Vector3(-600f * (Global.nLatestChallengeChapter - 1f), -35f, -1f);
                Global.offsetState = new Vector2(600f * (Global.nLatestChallengeChapter - 1), -35f);
                ChallengeScrollState = Global.scrollState;
                ChallengeOffsetState = Global.offsetState;
                challengerScroll.localPosition = new Vector3(ChallengeScrollState.x, -35f, ChallengeScrollState.z);
                challengerScroll.gameObject.GetComponent<UIPanel>().clipOffset = new Vector3(ChallengeOffsetState.x, -35f, ChallengeOffsetState.z);
            }
        }
        else
        {
            // After the first open both modes take their position from Global.selectedChapter,
            // which ChapterPressed and OnClickChapter set.
            Global.scrollState = new Vector3(-600f * (Global.selectedChapter - 1f), -35f, -1f);
            Global.offsetState = new Vector2(600f * (Global.selectedChapter - 1), -35f);

            if (Global.LevelType == 0)
            {
                scrollState = Global.scrollState;
                offsetState = Global.offsetState;
                chapterScroll.localPosition = new Vector3(scrollState.x, -35f, scrollState.z);
                chapterScroll.gameObject.GetComponent<UIPanel>().clipOffset = new Vector3(offsetState.x, -35f, offsetState.z);
            }
            else if (Global.LevelType == 1)
            {
                ChallengeScrollState = Global.scrollState;
                ChallengeOffsetState = Global.offsetState;
                challengerScroll.localPosition = new Vector3(ChallengeScrollState.x, -35f, ChallengeScrollState.z);
                challengerScroll.gameObject.GetComponent<UIPanel>().clipOffset = new Vector3(ChallengeOffsetState.x, -35f, ChallengeOffsetState.z);
            }
        }
    }

    /// <summary>
    /// Marks the active mode: its label turns opaque black and its button opaque, while the other
    /// two labels and buttons drop to half alpha. Adventure turns on every chapter dot.
    /// </summary>
    public void SettingMode()
    {
        if (Global.LevelType == 0)
        {
            Adventure_TotalStar.SetActive(true);
            Challenge_TotalStar.SetActive(false);
            // The dots grid is enabled in both modes; only the number of dots shown differs.
            DotsGrid.enabled = true;
            txt_Adventure.color = new Color(0f, 0f, 0f, 1f);
            btn_Adventure.defaultColor = new Color(1f, 1f, 1f, 1f);
            txt_Challenge.color = new Color(1f, 1f, 1f, 0.5f);
            btn_Challenge.defaultColor = new Color(1f, 1f, 1f, 0.5f);
            txt_Mapeditor.color = new Color(1f, 1f, 1f, 0.5f);
            btn_Mapeditor.defaultColor = new Color(1f, 1f, 1f, 0.5f);
            for (int i = 0; i < chapterDots.Length; i++)
            {
                chapterDots[i].gameObject.SetActive(true);
            }
        }
        else if (Global.LevelType == 1)
        {
            Adventure_TotalStar.SetActive(false);
            Challenge_TotalStar.SetActive(true);
            DotsGrid.enabled = true;
            txt_Adventure.color = new Color(1f, 1f, 1f, 0.5f);
            btn_Adventure.defaultColor = new Color(1f, 1f, 1f, 0.5f);
            txt_Challenge.color = new Color(0f, 0f, 0f, 1f);
            btn_Challenge.defaultColor = new Color(1f, 1f, 1f, 1f);
            txt_Mapeditor.color = new Color(1f, 1f, 1f, 0.5f);
            btn_Mapeditor.defaultColor = new Color(1f, 1f, 1f, 0.5f);

            for (int i = 0; i < chapterDots.Length; i++)
            {
                // Dots from the challenge chapter count on are hidden. Dots hidden here are
                // turned back on when Adventure mode is chosen.
                if (i >= challengeChapters.Length)
                {
                    chapterDots[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Ends the intro fast-forward started in Start, setting the time scale back to 1 and enabling
    /// the "Black" fade tween that Start disabled.
    /// </summary>
    private IEnumerator Speed()
    {
        yield return new WaitForSeconds(10f);
        Time.timeScale = 1f;
        GameObject.Find("Black").GetComponent<TweenAlpha>().enabled = true;
    }

    /// <summary>
    /// Used when the start collider is already on: after 11 s it only begins the tap-to-start fade.
    /// </summary>
    private IEnumerator StartTaptoStart()
    {
        yield return new WaitForSeconds(11f);
        tapToStart.GetComponent<TweenAlpha>().enabled = true;
    }

    /// <summary>
    /// Tutorial path: after 11 s it fades in tap-to-start and enables the collider. TouchStart and
    /// the return-from-stage branch stop it by name.
    /// </summary>
    private IEnumerator StartCollider()
    {
        yield return new WaitForSeconds(11f);
        tapToStart.GetComponent<TweenAlpha>().enabled = true;
        startCollider.enabled = true;
    }

    private void Update()
    {
        // Drifts the clouds left at 0.5 units per second of scaled time and snaps them back to (0,
        // -6.95, -2) once local x reaches -41.6, so the strip loops.
        cloud.transform.Translate(-0.5f * Time.deltaTime, 0f, 0f);
        if (cloud.transform.localPosition.x <= -41.6f)
        {
            cloud.transform.localPosition = new Vector3(0f, -6.95f, -2f);
        }

        // UpdateStamina clears Global.bGetStamina only when stamina is not infinite. With infinite
        // stamina it is called every frame for as long as the flag stays set.
        if (Global.bGetStamina)
        {
            UpdateStamina();
        }

        if (update)
        {
            StaminaIndicator();
            update = false;
        }

        // Escape opens the exit popup only when Global.loadedObjects is empty.
        if (Input.GetKeyDown(KeyCode.Escape) && Global.loadedObjects.Count == 0)
        {
            popupManager.ExitPopup();
        }
    }

    /// <summary>
    /// Forces adventure mode, chapter 1, level 1, loads level "1_1" and sets its terrain index to
    /// selectedChapter − 1, which is 0, before fading to the loading scene.
    /// </summary>
    private void StartTutorial()
    {
        Global.LevelType = 0;
        Global.selectedChapter = 1;
        Global.selectedLevel = 1;
        Global.activeLevel = (Level_EX)Level_IO.LoadLevel_Game("1_1");
        Global.activeLevel.nTerrain = Global.selectedChapter - 1;
        Global.sCurrentFile = "1_1";
        Global.fSaveCamScale = Global.fCamScale;
        StartCoroutine(StartLoadLevel_Game());
    }

    /// <summary>
    /// Fades the prologue music to silence and the screen to black over fadeDuration (0.5 s by
    /// default), then loads the "Loading" scene.
    /// </summary>
    private IEnumerator StartLoadLevel_Game()
    {
        TweenVolume.Begin(PrologueSound.BGM.gameObject, fadeDuration, 0f);
        TweenAlpha.Begin(fade.gameObject, fadeDuration, 1f);
        yield return new WaitForSeconds(fadeDuration);
        SceneManager.LoadScene("Loading");
    }

    /// <summary>
    /// Global.mainState is set first, so a later return to this scene takes the GameScene branch of
    /// Start even when the tutorial is launched here.
    /// </summary>
    public void TouchStart()
    {
        Global.mainState = (int)State.GameScene;

        // Same condition as in Start: a player without the prologue and without level 1-1 goes
        // straight into the tutorial and skips the menu.
        if (Global.finishPrologue == 0 && !Data.pData.GetLevelAvailability(0, 1, 0))
        {
            StartTutorial();
            return;
        }

        UpperUI.enabled = true;
        UpperUI.delay = 1.2f;
        UnderUI.enabled = true;
        UnderUI.delay = 1.2f;
        tapToStart.SetActive(false);
        startCollider.enabled = false;
        // The animators are turned off before the TweenPosition components are enabled, so the
        // tweens alone move the cameras.
        UIcameraAnim.gameObject.GetComponent<Animator>().enabled = false;
        cameraAnim.gameObject.GetComponent<Animator>().enabled = false;
        scene_2.SetActive(true);
        ChapterUI();
        if (PrologueSound.BGM.enabled)
        {
            PrologueSound.BGM.GetComponent<TweenVolume>().enabled = true;
        }
        cameraAnim.enabled = true;
        UIcameraAnim.enabled = true;
        romoEffect.enabled = true;
        StopCoroutine("StartCollider");
        // The notice popup appears only if the scene opened in the intro state and the player has
        // not chosen bDoNotAsk.
        if (!Global.bDoNotAsk && mainState == (int)State.Intro)
        {
            popupManager.UpdateNoticePopup();
        }
        Destroy(scene_1,3f);
    }

    /// <summary>
    /// Treats the button's transform position as a screen point and compares its world x with the
    /// negative of the screen's top-right world x. Only a button within 0.1 of that value counts;
    /// for other buttons only Global.nMode changes.
    /// </summary>
    public void OnClickChapter(ChapterInformation pressed)
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(pressed.transform.position);
        Vector2 pos2 = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
        Global.nMode = Global.Mode.Game;
        if (pos.x > -(pos2.x + 0.1f) && pos.x < -(pos2.x - 0.1f))
        {
            Global.mainState = (int)State.GameScene;
            Global.fSaveCamScale = Global.fCamScale;
            // Chapter 0 is handled here with a fixed scroll of (0, -35, -1); every other chapter
            // goes through ChapterPressed, which also checks the lock.
            if (pressed.ChapterNum != 0)
            {
                ChapterPressed(pressed);
                return;
            }
            if (Global.isSFX)
            {
                Global.SFX.PlayOneShot(SoundManager.audioResource[(int)Sound_Eff.UI_Pop]);
            }
            Global.selectedChapter = 1;
            // The "LatestChapter" key is written whatever Global.LevelType is.
            PlayerPrefs.SetInt("LatestChapter", Global.selectedChapter);
            Global.scrollState = new Vector3(0f, -35f, -1f);
            Global.offsetState = new Vector2(0f, -35f);
            StartCoroutine(LevelSelect());
        }
    }

    /// <summary>
    /// ChapterNum counts from 0, so ChapterNum 2 gives chapter 3, scroll x -1200 and offset x 1200.
    /// A locked chapter plays the fail sound, shows the lock popup and changes no state.
    /// </summary>
    private void ChapterPressed(ChapterInformation chapterinfo)
    {
        int chapter = chapterinfo.ChapterNum + 1;
        if (chapterinfo.isLock)
        {
            if (Global.isSFX)
            {
                Global.SFX.PlayOneShot(SoundManager.audioResource[(int)Sound_Eff.UI_Fail]);
            }
            popupManager.ChapterLock(chapterinfo.ChapterNum, Global.LevelType);
            return;
        }
        if (Global.isSFX)
        {
            Global.SFX.PlayOneShot(SoundManager.audioResource[(int)Sound_Eff.UI_Pop]);
        }
        Global.selectedChapter = chapter;
        PlayerPrefs.SetInt("LatestChapter", Global.selectedChapter);
        Global.scrollState = new Vector3(-600f * (chapter - 1f), -35f, -1f);
        Global.offsetState = new Vector2(600f * (chapter - 1), -35f);
        StartCoroutine(LevelSelect());
    }

    /// <summary>
    /// Fades to black over fadeDuration and only then loads "LevelSelect", so the scene change is
    /// hidden.
    /// </summary>
    private IEnumerator LevelSelect()
    {
        TweenAlpha.Begin(fade.gameObject, fadeDuration, 1f);
        yield return new WaitForSeconds(fadeDuration);
        SceneManager.LoadScene("LevelSelect");
    }

    private IEnumerator StartLoadEditor()
    {
        TweenAlpha.Begin(fade.gameObject, fadeDuration, 1f);
        yield return new WaitForSeconds(fadeDuration);
        SceneManager.LoadScene("Loading");
    }

    /// <summary>
    /// Starts a new, empty map in editor mode with the file name "None". Only the local mainState
    /// is set here; Global.mainState is left as it was.
    /// </summary>
    public void LoadEditor()
    {
        Global.nMode = Global.Mode.MapEditor_New;
        mainState = (int)State.GameScene;
        Global.activeLevel = new Level_EX();
        Global.activeLevel.Init();
        Global.sCurrentFile = "None";
        StartCoroutine(StartLoadEditor());
    }

    /// <summary>
    /// Lights slots one by one, adding a charge effect to each, instead of redrawing them all. It
    /// does nothing while timed or permanent infinite stamina is active.
    /// </summary>
    public void UpdateStamina()
    {
        if (!Data.pData.IsInfStamina() && !Data.pData.IsPermInfStamina())
        {
            // At or below the cap, only the slots gained since Global.currentStamina are changed;
            // slots already lit keep their state.
            if (Data.pData.GetStamina() <= Data.staminaMax)
            {
                overStamina.SetActive(false);
                staminaGrid.localPosition = new Vector3(0f, 0f, 0f);
                // Slots are filled from the end of the array, so with staminaMax 5 and
                // currentStamina 3, intLastStamina is 2 and staminas[1] is the slot that lights
                // up when stamina reaches 4.
                int intLastStamina = Data.staminaMax - Global.currentStamina;
                // Walks down from the slot above the last shown value to the new empty-slot count,
                // lighting every slot that stamina gained since the last refresh.
                for (int intCurrentStamina = Data.staminaMax - Data.pData.GetStamina(); intLastStamina - 1 >= intCurrentStamina; --intLastStamina)
                {
                    staminas[intLastStamina - 1].color = new Color(1f, 1f, 1f, 1f);
                    staminas[intLastStamina - 1].transform.FindChild("Glow").gameObject.SetActive(true);
                    GameObject chargeStamina = Instantiate(chargeStaminaEffect);
                    chargeStamina.transform.SetParent(staminas[intLastStamina - 1].transform);
                    chargeStamina.transform.localPosition = new Vector3(-5.5f, -8.5f, 0f);
                    chargeStamina.transform.localScale = new Vector3(1f, 1f, 1f);
                }
            }
            else if (Data.pData.GetStamina() > Data.staminaMax)
            {
                overStamina.SetActive(true);
                staminaGrid.localPosition = new Vector3(-43f, 0f, 0f);
                staminaText.text = "+" + (Data.pData.GetStamina() - Data.staminaMax);
                for (int index = 0; index < staminas.Length; ++index)
                {
                    staminas[index].color = new Color(1f, 1f, 1f, 1f);
                    staminas[index].transform.FindChild("Glow").gameObject.SetActive(true);
                }
            }
            // Saving the shown value is what lets the next call compute only the new slots; the
            // flag that triggered this call is then cleared.
            Global.currentStamina = Data.pData.GetStamina();
            Global.bGetStamina = false;
            Global.tempRefreshStamina = true;
        }
    }

    /// <summary>
    /// 스태미너 현재 상태 바꾸기
    /// </summary>
    private void StaminaIndicator()
    {
        // Full redraw from the current stamina, used on Start and after focus loss. With
        // staminaMax 5 and stamina 2, slots 0 to 2 are at half alpha without glow, and slots 3 and
        // 4 are lit.
        if (Data.pData.GetStamina() < Data.staminaMax)
        {
            overStamina.SetActive(false);
            staminaGrid.localPosition = new Vector3(0f, 0f, 0f);
            // Dims the first staminaMax minus stamina slots and lights the rest, the same
            // end-first order UpdateStamina relies on.
            int dimmed = Data.staminaMax - Data.pData.GetStamina();
            for (int i = 0; i < staminas.Length; i++)
            {
                staminas[i].color = new Color(1f, 1f, 1f, i < dimmed ? 0.5f : 1f);
                staminas[i].transform.FindChild("Glow").gameObject.SetActive(i >= dimmed);
            }
        }
        else if (Data.pData.GetStamina() == Data.staminaMax)
        {
            overStamina.SetActive(false);
            staminaGrid.localPosition = new Vector3(0f, 0f, 0f);
            for (int i = 0; i < staminas.Length; i++)
            {
                staminas[i].color = new Color(1f, 1f, 1f, 1f);
                staminas[i].transform.FindChild("Glow").gameObject.SetActive(true);
            }
        }
        else if (Data.pData.GetStamina() > Data.staminaMax)
        {
            // The over-cap view matches UpdateStamina's: the grid is shifted and the label reads
            // "+" plus the amount above Data.staminaMax.
            overStamina.SetActive(true);
            staminaGrid.localPosition = new Vector3(-43f, 0f, 0f);
            staminaText.text = "+" + (Data.pData.GetStamina() - Data.staminaMax);
            for (int i = 0; i < staminas.Length; i++)
            {
                staminas[i].color = new Color(1f, 1f, 1f, 1f);
                staminas[i].transform.FindChild("Glow").gameObject.SetActive(true);
            }
        }
        //이전 스태미너 저장
        Global.currentStamina = Data.pData.GetStamina();
    }

    /// <summary>
    /// Fills the chapter buttons for the current mode: the total stars, then each chapter as
    /// "earned/max", where max is the chapter's level count × 3, so 10 levels give "/30". Chapter 0
    /// is always unlocked.
    /// </summary>
    public void ChapterUI()
    {
        if (Global.LevelType == 0)
        {
            sb.Remove(0, sb.Length);
            totalRating.bitmapFont = Global.Fonts[Global.Language - 1];
            totalRating.text = sb.Append(Data.pData.GetTotalRating(Global.LevelType)).ToString();
            chapters[0].isEnabled = true;
            chapters[0].gameObject.transform.FindChild("img_Lock").gameObject.SetActive(false);
            chapters[0].gameObject.transform.FindChild("txt_Chapter").gameObject.SetActive(true);

            sb.Remove(0, sb.Length);
            chapterRating[0].bitmapFont = Global.Fonts[Global.Language - 1];
            chapterRating[0].text = sb.AppendFormat("{0}/{1}", Data.pData.GetChapterRating(0,Global.LevelType), Global.chapterLevelCount[0][0] * 3).ToString();
            // Each chapter from index 1 on is unlocked in Data as soon as the chapter before it is
            // all clear, so calling this method can change saved progress before availability is
            // read. The loop runs to chapters.Length, so chapterRating needs at least as many
            // entries.
            for (int i = 1; i < chapters.Length; i++)
            {
                if (Data.pData.isChapterAllClear(i - 1,0))
                {
                    Data.pData.UnlockChapter(i, Global.LevelType);
                }

                chapterRating[i].bitmapFont = Global.Fonts[Global.Language - 1];

                // ChapterPressed reads the isLock flag set here to decide between opening the
                // chapter and showing the lock popup.
                if (Data.pData.GetChapterAvailability(i, Global.LevelType))
                {
                    chapters[i].GetComponent<ChapterInformation>().isLock = false;
                    chapters[i].gameObject.transform.FindChild("img_Lock").gameObject.SetActive(false);
                    chapters[i].gameObject.transform.FindChild("txt_Chapter").gameObject.SetActive(true);
                    chapters[i].GetComponent<UISprite>().spriteName = "Btn_Area" + (i + 1);
                    chapters[i].normalSprite = "Btn_Area" + (i + 1);
                    chapters[i].hoverSprite = "Btn_Area" + (i + 1);
                    chapters[i].pressedSprite = "Btn_Area" + (i + 1);
                    
                    sb.Remove(0, sb.Length);
                    chapterRating[i].text = sb.AppendFormat("{0}/{1}", Data.pData.GetChapterRating(i, Global.LevelType), Global.chapterLevelCount[i][0] * 3).ToString();

                }
                else
                {
                    chapters[i].GetComponent<ChapterInformation>().isLock = true;
                    chapters[i].GetComponent<UISprite>().spriteName = "Btn_Area" + (i + 1) + "_Locked";
                    chapters[i].normalSprite = "Btn_Area" + (i + 1) + "_Locked";
                    chapters[i].hoverSprite = "Btn_Area" + (i + 1) + "_Locked";
                    chapters[i].pressedSprite = "Btn_Area" + (i + 1) + "_Locked";
                    chapters[i].gameObject.transform.FindChild("img_Lock").gameObject.SetActive(true);
                    chapters[i].gameObject.transform.FindChild("txt_Chapter").gameObject.SetActive(false);
                   
                    sb.Remove(0, sb.Length);
                    // A locked chapter has its rating label's parent hidden, so it shows no score.
                    chapterRating[i].transform.parent.gameObject.SetActive(false);
                }
            }
        }
        else if(Global.LevelType == 1)
        {
            // Same steps for challenge mode, using challengeChapters, challengeChapterRating and
            // sprites prefixed "Btn_Challenge_Area".
            sb.Remove(0, sb.Length);
            totalRating.bitmapFont = Global.Fonts[Global.Language - 1];
            totalRating.text = sb.Append(Data.pData.GetTotalRating(Global.LevelType)).ToString();
            challengeChapters[0].isEnabled = true;
            challengeChapters[0].gameObject.transform.FindChild("img_Lock").gameObject.SetActive(false);
            challengeChapters[0].gameObject.transform.FindChild("txt_Chapter").gameObject.SetActive(true);

            sb.Remove(0, sb.Length);
            challengeChapterRating[0].bitmapFont = Global.Fonts[Global.Language - 1];
            challengeChapterRating[0].text = sb.AppendFormat("{0}/{1}", Data.pData.GetChapterRating(0, Global.LevelType), Global.chapterLevelCount[0][0] * 3).ToString();
            for (int i = 1; i < challengeChapters.Length; i++)
            {
                if (Data.pData.isChapterAllClear(i - 1, 1))
                {
                    Data.pData.UnlockChapter(i, Global.LevelType);
                }

                challengeChapterRating[i].bitmapFont = Global.Fonts[Global.Language - 1];

                if (Data.pData.GetChapterAvailability(i, Global.LevelType))
                {
                    challengeChapters[i].GetComponent<ChapterInformation>().isLock = false;
                    challengeChapters[i].gameObject.transform.FindChild("img_Lock").gameObject.SetActive(false);
                    challengeChapters[i].gameObject.transform.FindChild("txt_Chapter").gameObject.SetActive(true);
                    challengeChapters[i].GetComponent<UISprite>().spriteName = "Btn_Challenge_Area" + (i + 1);
                    challengeChapters[i].normalSprite = "Btn_Challenge_Area" + (i + 1);
                    challengeChapters[i].hoverSprite = "Btn_Challenge_Area" + (i + 1);
                    challengeChapters[i].pressedSprite = "Btn_Challenge_Area" + (i + 1);

                    sb.Remove(0, sb.Length);
                    challengeChapterRating[i].text = sb.AppendFormat("{0}/{1}", Data.pData.GetChapterRating(i, Global.LevelType), Global.chapterLevelCount[i][0] * 3).ToString();

                }
                else
                {
                    challengeChapters[i].GetComponent<ChapterInformation>().isLock = true;
                    challengeChapters[i].GetComponent<UISprite>().spriteName = "Btn_Challenge_Area" + (i + 1) + "_Locked";
                    challengeChapters[i].normalSprite = "Btn_Challenge_Area" + (i + 1) + "_Locked";
                    challengeChapters[i].hoverSprite = "Btn_Challenge_Area" + (i + 1) + "_Locked";
                    challengeChapters[i].pressedSprite = "Btn_Challenge_Area" + (i + 1) + "_Locked";
                    challengeChapters[i].gameObject.transform.FindChild("img_Lock").gameObject.SetActive(true);
                    challengeChapters[i].gameObject.transform.FindChild("txt_Chapter").gameObject.SetActive(false);

                    sb.Remove(0, sb.Length);
                    challengeChapterRating[i].transform.parent.gameObject.SetActive(false);

                }
            }
        }
    }

    public void ExitGame()
    {
        // In the editor, Application.Quit has no effect.
        Application.Quit();
    }

    /// <summary>
    /// Chooses by the clicked object's name. Challenge mode opens only once adventure chapter index
    /// 4, the fifth chapter, is all clear; otherwise a notice popup appears. Clicking the mode
    /// already active does nothing.
    /// </summary>
    public void ChangeGameMode(GameObject pressed)
    {
        if (pressed.name == "btn_Challenge")
        {
            if (!Data.pData.isChapterAllClear(4, 0))
            {
                popupManager.NoticePopup(pressed);
                return;
            }

            if (Global.LevelType != 1)
            {
                // The new scroll fades in from alpha 0 while the old one is hidden, and its
                // centring component is turned off and on to restart it.
                challengerScroll.GetComponent<TweenAlpha>().from = 0f;
                challengerScroll.GetComponent<TweenAlpha>().to = 1f;
                challengerScroll.GetComponent<TweenAlpha>().ResetToBeginning();
                challengerScroll.GetComponent<TweenAlpha>().enabled = true;
                challengerScroll.gameObject.SetActive(true);
                chapterScroll.gameObject.SetActive(false);
                Challenge_Scroll_Center.enabled = false;
                Challenge_Scroll_Center.enabled = true;
                // The new mode is saved before SettingMode and ChapterUI run, because both read
                // Global.LevelType. The scroll is placed at the latest challenge chapter, so
                // chapter 2 gives x -600.
                Global.LevelType = 1;
                PlayerPrefs.SetInt("LevelType", Global.LevelType);
                Global.scrollState = new Vector3(-600f * (Global.nLatestChallengeChapter - 1f), -35f, -1f);
                Global.offsetState = new Vector2(600f * (Global.nLatestChallengeChapter - 1), -35f);
                ChallengeScrollState = Global.scrollState;
                ChallengeOffsetState = Global.offsetState;
                challengerScroll.localPosition = new Vector3(ChallengeScrollState.x, -35f, ChallengeScrollState.z);
                challengerScroll.gameObject.GetComponent<UIPanel>().clipOffset = new Vector3(ChallengeOffsetState.x, -35f, ChallengeOffsetState.z);
                SettingMode();
                ChapterUI();
            }
        }
        else if (pressed.name == "btn_Adventure")
        {
            // Adventure mode has no unlock check; it mirrors the challenge switch using
            // nLatestChapter and chapterScroll.
            if (Global.LevelType != 0)
            {
                chapterScroll.GetComponent<TweenAlpha>().from = 0f;
                chapterScroll.GetComponent<TweenAlpha>().to = 1f;
                chapterScroll.GetComponent<TweenAlpha>().ResetToBeginning();
                chapterScroll.GetComponent<TweenAlpha>().enabled = true;
                chapterScroll.gameObject.SetActive(true);
                challengerScroll.gameObject.SetActive(false);
                Adventure_Scroll_Center.enabled = false;
                Adventure_Scroll_Center.enabled = true;
                Global.LevelType = 0;
                PlayerPrefs.SetInt("LevelType", Global.LevelType);
                Global.scrollState = new Vector3(-600f * (Global.nLatestChapter - 1f), -35f, -1f);
                Global.offsetState = new Vector2(600f * (Global.nLatestChapter - 1), -35f);
                scrollState = Global.scrollState;
                offsetState = Global.offsetState;
                chapterScroll.localPosition = new Vector3(scrollState.x, -35f, scrollState.z);
                chapterScroll.gameObject.GetComponent<UIPanel>().clipOffset = new Vector3(offsetState.x, -35f, offsetState.z);
                SettingMode();
                ChapterUI();
            }
        }
    }

    /// <summary>
    /// Turns the active mode's UICenterOnChild off and on again, restarting the centring of its
    /// scroll.
    /// </summary>
    public void ChildOnCenter()
    {
        if (Global.LevelType == 0)
        {
            Adventure_Scroll_Center.enabled = false;
            Adventure_Scroll_Center.enabled = true;
        }
        else if (Global.LevelType == 1)
        {
            Challenge_Scroll_Center.enabled = false;
            Challenge_Scroll_Center.enabled = true;
        }
    }

    private IEnumerator HideUI(GameObject scroll)
    {
        yield return new WaitForSeconds(0.5f);
        scroll.SetActive(false);
    }

    /// <summary>
    /// Only losing focus sets the flag, and the next Update redraws the stamina slots in full
    /// through StaminaIndicator.
    /// </summary>
    private void OnApplicationFocus(bool bFocus)
    {
        if (bFocus == false)
            update = true;
    }
}
