/*
 * Sets up a drawing-puzzle stage when the scene starts. It reads the global selection (mode,
 * chapter, level and level type), builds the background and level layout, and resets the per-stage
 * flags. It then shapes the ink, hint, tutorial, guide and result UI to fit the level. Start runs
 * these steps in a fixed order: the layout is placed before the fire prefab and clone count are
 * used, and inks are chosen only after LoadInformation has run. The static loadlayout fills static
 * fields shared with the rest of the class, clearing them before each pass.
 */
using System.Collections.Generic;
using FyberPlugin;
using UnityEngine;
using Assets.Scripts;

public partial class GameEngine : MonoBehaviour
{
    private BezierCurve bCurve = new BezierCurve();
    /// <summary>
    /// Curve helper fed one point at a time through Stack_DrawDots; when that call returns true,
    /// Curve holds rows of x, y and two further values, which Start passes on to checkTouch.
    /// </summary>
    private NMath_CR cCurve = new NMath_CR();
    private System.Text.StringBuilder sb = new System.Text.StringBuilder();

    /// <summary>
    /// Taken from the scene object named "GameObject" in Start, the same object that supplies the
    /// ADMob component.
    /// </summary>
    private RequestNetwork checkNetwork;
    private ThirdParty_ADMob adMob;

    /// <summary>
    /// Static, so other scripts can reach it; Start sets it each time from the AudioSource on this
    /// object.
    /// </summary>
    public static AudioSource audiosource;
    private PopupManager popupManager;

    //광고
    public GameObject BannerAD;
    public Tutorial tutorialManager;

    //지우개
    public GameObject deleteBlack; //지우개 사용시 바뀌는 검정색 배경

    public TweenAlpha txt_Delete;

    //잉크 바
    public GameObject InkBar_obj;   //잉크바 전체 오브젝트
    public UISprite InkRemain_bar;  //남은 잉크

    public GameObject drawPhase;
    public GameObject playPhase;

    //stamina
    public GameObject stamina;

    /// <summary>
    /// Looked up by the name "FadeBlack" in Start rather than assigned in the inspector.
    /// </summary>
    UISprite fade;  //play phase 페이드 효과
    public float fadeDuration = 0.5f;

    public TweenAlpha black;    //menu phase 페이드 효과

    /// <summary>
    /// Instantiated in Start from Resources "Prefabs/Fox_Fire"; hidden in story chapter 1 and on
    /// stages whose total ink is zero.
    /// </summary>
    public static GameObject Fox_Fire; //Fox의 곁을 맴도는 불꽃

    public GameObject selectEffect_1;
    public GameObject selectEffect_2;
    public GameObject selectEffect_3;
    public GameObject selectEffect_4;

    public GameObject rainbowButtons;
    public Transform[] ink = new Transform[9];
    public UIButton[] buttons = new UIButton[9];
    public UIButton eraser;

    public UIButton play; //start Button

    public UIButton playPhaseRetry; //play Phase의 Retry

    public TweenScale hintTextBox;  //play phase에서 나오는 설명 텍스트 
    public TweenScale failHintTextBox; //play phase에서 뜨는 실패했을 때 텍스트
    public GameObject HomePopup;    //Home 버튼 옆에 팝업창
    /// <summary>
    /// Start reskins entry 2 to "Btn_LVS_Off" in every sprite state when the hint for this stage
    /// has already been bought.
    /// </summary>
    public GameObject[] menuButtons = new GameObject[9];

    //speed 버튼
    public UIButton speedButton;

    //hint 버튼
    public UIButton hintUseButton;

    public GameObject notEnoughStroke;

    //replay 버튼
    public GameObject replayPanel;

    //clear,fail 버튼
    public GameObject LetterboxGradient;
    public GameObject clearPanel;

    //stage clear에 뜨는 unity stars (HD모드에서)별(4,3 비율일때 4 : 300  16,9 1비율일때 1: 250)
    public static List<int> nStars; //별갯수 by call 에 있음 
    public UISprite starUI_1;
    public UISprite starUI_2;
    public UISprite starUI_3;

    public UISprite resultStarUI_1;
    public UISprite resultStarUI_2;
    public UISprite resultStarUI_3;

    public Animator resultStarAnim_1;
    public Animator resultStarAnim_2;
    public Animator resultStarAnim_3;
    bool bResulStar = false;
    bool bResultFade = false;
    public GameObject ResultFail;
    public GameObject ResultClear;
    public GameObject SelectRetry;
    public GameObject nextButton;


    public UILabel noStamina_temp;
    public UILabel Result_ADText;
    public GameObject Result_ADButton; //광고 봤을때 넥스트로 넘어가는 버튼

    //메뉴 꺼짐, 켜짐
    bool bmenuOpen = false;

    //그리기 가능
    public bool bDraw = false;
    public GameObject drawingThings;

    //무지개선 선택
    bool bSelectedRainbow = false;

    //해당 스테이지 기록있나?
    bool bIsRecord = false;

    bool bLineDraw;

    //힌트 관련
    public GameObject hintPopup;

    public GameObject hintBlack;
    public GameObject infficientHint;
    public UIGrid inkGrid;
    public GameObject LoadingPanel;

    public GameObject[] playButtons;    //방향 버튼
    public GameObject overStamina;  //스태미나 초과 팝업

    public Transform staminaGrid;
    public UISprite[] staminas = new UISprite[5];
    public UILabel[] itemEA = new UILabel[3];   //아이템 갯수
    public GameObject[] buyItem = new GameObject[3];
    public UIButton[] itemButtons = new UIButton[3];

    public UIPanel ChapterReward_Panel;
    public Transform ChapterReward_Pos;
    public UILabel txt_ClearCheckbox;
    public UILabel txt_FailCheckbox;

    public GameObject[] rainbowInk = new GameObject[6];

    //chapter background
    public GameObject[] Backgrounds;

    public GameObject[] ChallengeBackgrounds;

    //test
    public UILabel stageNum;
    public UILabel title;
    public UISprite[] stars;

    public UILabel txt_Loading;
    public UILabel txt_Difficulties;
    public UISprite img_Difficulties;

    //튜토리얼 폰이미지
    public SpriteRenderer hintImage;

    private bool bHintAble;

    int nCurrentInk = 0;

    /// <summary>
    /// Fox and FoxFire are set to null at the start of loadlayout before any objects are placed;
    /// GoalTrigger is only read after placement to set the goal's state.
    /// </summary>
    public static GameObject FoxFire;
    public static Transform Fox;
    public static Transform GoalTrigger;

    public static Vector3 position;

    public static bool bGameStart = false;

    bool warning;

    public bool startdraw = false;

    /// <summary>
    /// Ink budget copied into remaining_ink when the scripted tutorial stroke is drawn in Start.
    /// </summary>
    int allowed_ink = 400;

    Vector3 prevPos = new Vector3(99999, 99999);

    int nPrevInk = 0;

    /// <summary>
    /// Copied from the level's clone count in Start; zero or less hides clone button 6 and shifts
    /// the drawing tools and stars left.
    /// </summary>
    public static int nCloneMax;
    bool rainbowOpen = false;

    int remaining_ink = 0;

    Vector3 drawPos;

    int drawCount = 0;
    bool bFlashHint = false;
    bool bStrokeStart = true;
    bool bNewStroke = true;
    bool bCloneAdded = false;

    float time = 0.1f;

    /// <summary>
    /// Sum of the positive counts in ink slots 0 to 5; when it is zero the fire and the drawing
    /// tools are hidden.
    /// </summary>
    int totalInk;

    /// <summary>
    /// Set only on level 18 of story chapters 1 to 3, while the review is unfinished and that
    /// chapter is not fully cleared.
    /// </summary>
    bool bReviewPoint = false;

    string starName;

    public static bool playerDeath = false;
    public static bool stageClear = false;

    public GameObject retryModeCheck_Clear;
    public GameObject retryModeCheck_Fail;
    public GameObject retryModeCheck_Menu;
    public GameObject retryModeCheck_Retry;

    bool bAnimationTutorial;

    bool bRainbowAvailable = true;

    Sprite img;
    Sprite GuideImg;
    public SpriteRenderer GuideImage;
    bool guideStage = false;

    Vector3[] tutorialInkPos;

    public Camera LevelCam;
    public Camera BackCam;
    public Camera UICam;
    float fX_Reset;

    bool isPopup = false;

    public GameObject Stars;

    public static Cell currentCell;

    int currentStamina;

    public GameObject wasteStaminaEffect;
    public GameObject wasteStaminaEffect_2;
    public GameObject chargeStaminaEffect;

    bool bFinishStaminaEffect = false;
    public bool bBackPressed = false;

    #region Memchek용

    int nFailStack = 0;

    #endregion

    private float perspectiveZoomSpeed = 0.5f;        // The rate of change of the field of view in perspective mode.
    private float orthoZoomSpeed = 0.1f;      // The rate of change of the orthographic size in orthographic mode.
    float camSpeed = 0.3f;

    public static bool bTutorial = false;
    bool startmove = false;
    Vector3 lastpos;
    Vector3 Campos;
    float x_bound;

    bool bRestartFresh;
    bool bRestartDirty;

    bool startCam = false;

    bool bSpeed;

    bool bHintOn = false;

    bool bCheckedRetry = false;

    public bool bHintRetry;
    int hintPrice = 1;

    private bool selectRetry = true;

    /// <summary>
    /// Turns false when the screen is narrower than 16:9.
    /// </summary>
    private bool bDefaultAspect = true;

    // Use this for initialization
    #region Start

    void Start()
    {
        if (Global.bViewStoryGameScene)
        {
            Global.bViewStoryGameScene = false;
        }

        audiosource = GetComponent<AudioSource>();
        checkNetwork = GameObject.Find("GameObject").GetComponent<RequestNetwork>();


        // 1.7777778 is 16/9; a 4:3 screen (aspect 1.333) falls below it, so it shows the letterbox
        // gradient and turns on the stars' anchor.
        if (Camera.main.aspect < 1.7777778f)
        {
            LetterboxGradient.SetActive(true);
            bDefaultAspect = false;

            Stars.GetComponent<UIAnchor>().enabled = true;
        }

        // Players who have not bought the game get a full-screen ad requested, and the in-game
        // banner is flagged off and hidden.
        if (Data.pData.PurchasedGame() == false)
        {
            Global.pTP_ADMOB.RequestFrontAD();

            Global.bInGameBanner = false;
            Global.pTP_ADMOB.HideBanner();
        }

        // Restores normal speed so that a time scale left over from an earlier scene does not
        // carry into this stage.
        Time.timeScale = 1.0f;
        bTutorial = false;

        if (Global.nMode == Global.Mode.Game)
        {
            // Story levels pick the background by chapter (chapter 1 uses Backgrounds[0]), so
            // selectedChapter must be 1 or more; challenge levels always use the first challenge
            // background, and other level types get none here.
            if (Global.LevelType == 0)
            {
                GameObject newBg = GameObject.Instantiate(Backgrounds[Global.selectedChapter - 1]) as GameObject;
                newBg.transform.SetParent(GameObject.Find("StageInformation").transform);
                newBg.transform.localPosition = new Vector3(0, 0, 0);
                newBg.transform.localScale = new Vector3(1, 1, 1);
            }
            else if (Global.LevelType == 1)
            {
                GameObject newBg = GameObject.Instantiate(ChallengeBackgrounds[0]) as GameObject;
                newBg.transform.SetParent(GameObject.Find("StageInformation").transform);
                newBg.transform.localPosition = new Vector3(0, 0, 0);
                newBg.transform.localScale = new Vector3(1, 1, 1);
            }
        }

        CreateBackground();

        // Sets fixed downward gravity, stops colliders on layers 10 and 8 from hitting each other,
        // and limits input to one touch so a single finger drives drawing.
        Physics2D.gravity = new Vector2(0.0f, -9.81f);
        Physics2D.IgnoreLayerCollision(10, 8);
        Input.multiTouchEnabled = false;

        // Must run before Fox_Fire is created and before FoxFire is used by the tutorial stroke
        // below.
        loadlayout(Global.activeLevel);

        adMob = GameObject.Find("GameObject").GetComponent<ThirdParty_ADMob>();
        popupManager = GameObject.Find("PopupManager").GetComponent<PopupManager>();

        Fox_Fire = Instantiate(Resources.Load("Prefabs/Fox_Fire")) as GameObject;

        
        if (Global.selectedChapter == 1 && Global.LevelType == 0)
        {
            Fox_Fire.SetActive(false);
        }

        nCloneMax = Global.activeLevel.nCloneCount;

        ClearStrokes();

        nCurrentInk = 0;
        nPrevInk = 0;
        nStars = new List<int>();
        nStars.Clear();
        bGameStart = false;
        stageClear = false;
        playerDeath = false;
        bRainbow = false;
        bMagnet = false;
        bShield = false;
        bSelectedRainbow = false;

        // bGameStart was just reset to false, so the play phase starts hidden and the draw phase
        // remains.
        playPhase.SetActive(bGameStart);
        selectEffect_1.SetActive(false);
        selectEffect_2.SetActive(false);
        selectEffect_3.SetActive(false);
        selectEffect_4.SetActive(false);

        fade = GameObject.Find("FadeBlack").GetComponent<UISprite>();

        LoadInformation();

        ResultClear.SetActive(false);
        ResultFail.SetActive(false);

        if (nCloneMax <= 0)
        {
            drawingThings.transform.localPosition = new Vector3(-90, 0, 0);
            buttons[6].gameObject.SetActive(false);
            Stars.transform.localPosition = new Vector3(-535, 0, 0);
        }

        // Hides every ink slot with a count below 1 and selects the first slot that has ink
        // through Global.btnname and ToggleInk, then clears bDraw so selecting it does not start
        // drawing. With counts {0, 3, 0, 2, …}, buttons 0 and 2 are hidden and button 1 is
        // selected; the grid is re-enabled to close the gaps.
        bool firstDraw = false;
        for (int i = 0; i < 6; ++i)
        {
            if (ink_cnt[i] < 1)
            {
                buttons[i].gameObject.SetActive(false);
            }
            else if (firstDraw == false)
            {
                Global.btnname = buttons[i].name;
                ToggleInk();
                bDraw = false;
                firstDraw = true;
            }

            inkGrid.enabled = true;
        }

        totalInk = 0;

        for (int i = 0; i < 6; ++i)
        {
            if (ink_cnt[i] > 0)
            {
                totalInk += ink_cnt[i];
            }
        }

        if (totalInk <= 0)
        {
            Fox_Fire.SetActive(false);
            drawingThings.SetActive(false);
        }

        // Tutorial value 3 hides menu button 3, which later leaves bHintAble false for this stage.
        if ((Global.nMode == Global.Mode.Game) && (Global.bIsTutorial[Global.selectedChapter - 1][Global.selectedLevel - 1] == 3))
        {
            tutorialManager.buttons[3].gameObject.SetActive(false);
            tutorialManager.menuButtonsGrid.enabled = true;
        }

        // Runs only if one of the calls made since bTutorial was reset near the top has set it
        // true.
        if (bTutorial && Global.nMode == Global.Mode.Game)
        {
            if (Global.bIsTutorial[Global.selectedChapter - 1][Global.selectedLevel - 1] == 1)
                tutorialManager.buttons[3].gameObject.SetActive(false);

            else if (Global.bIsTutorial[Global.selectedChapter - 1][Global.selectedLevel - 1] == 2)
                tutorialManager.buttons[3].gameObject.SetActive(true);


            // Story levels 1-1 to 1-3 are animation tutorials: every tutorial button is disabled
            // and drawn at half alpha, and button 4 is hidden.
            if ((Global.selectedChapter == 1 && Global.selectedLevel == 1) || (Global.selectedChapter == 1 && Global.selectedLevel == 2) || (Global.selectedChapter == 1 && Global.selectedLevel == 3))
            {
                bAnimationTutorial = true;

                for (int i = 0; i < tutorialManager.buttons.Length; ++i)
                {
                    tutorialManager.buttons[i].enabled = false;
                    tutorialManager.buttons[i].defaultColor = new Color(1.0f, 1.0f, 1.0f, 0.5f);
                }

                tutorialManager.buttons[4].gameObject.SetActive(false);
                tutorialManager.menuButtonsGrid.enabled = true;
            }

            else
            {
                bAnimationTutorial = false;

                tutorialManager.buttons[4].gameObject.SetActive(true);
                tutorialManager.menuButtonsGrid.enabled = true;
            }
        }

        // On story level 1-3 a stroke through four fixed points is drawn for the player: a new
        // stroke is opened, the ink budget is filled, and RemoveInk runs before the points are fed
        // in.
        if (Global.LevelType == 0 && Global.selectedChapter == 1 && Global.selectedLevel == 3)
        {
            tutorialInkPos = new Vector3[4];
            tutorialInkPos[0] = new Vector3(0f, -16.5f);
            tutorialInkPos[1] = new Vector3(4.5f, -8.5f);
            tutorialInkPos[2] = new Vector3(13.0f, -4.8f);
            tutorialInkPos[3] = new Vector3(25.0f, -5.7f);

            AddStroke();
            remaining_ink = allowed_ink;

            RemoveInk();

            for (int i = 0; i < tutorialInkPos.Length; ++i)
            {
                int mode;
                bool bEnd;

                // The first point opens the curve (mode 0), the last closes it (mode 1) and ends
                // the stroke, and the middle points extend it (mode 2); a point that yields no curve
                // segment is skipped.
                if (i == 0)
                {
                    mode = 0; 
                    bEnd = false;
                }
                else if (i == tutorialInkPos.Length - 1)
                {
                    mode = 1; 
                    bEnd = true;
                }
                else
                {
                    mode = 2; 
                    bEnd = false;
                }

                if (cCurve.Stack_DrawDots(tutorialInkPos[i], mode) == false)
                    continue;

                // Each curve row gives a position (columns 0 and 1) and two more values for
                // checkTouch; bEnd is true only for rows produced by the last point, so only they
                // close the stroke.
                for (int j = 0; j < cCurve.Curve.GetLength(0); ++j)
                {
                    checkTouch(new Vector3((float)cCurve.Curve[j, 0], (float)cCurve.Curve[j, 1], 0.0f), (float)cCurve.Curve[j, 2], (float)cCurve.Curve[j, 3], bEnd);
                }
            }

            // Needs FoxFire to have been set while the layout was placed; its particles are turned
            // off after the scripted stroke.
            FoxFire.GetComponent<FoxfireParticle>().ToggleParticle(false);
        }

        if (Global.nMode == Global.Mode.Game || Global.nMode == Global.Mode.Game_Camera)
        {
            if (Data.pData.CheckHintPurchace(Global.selectedChapter - 1, Global.selectedLevel - 1, Global.LevelType))
            {
                menuButtons[2].GetComponent<UIButton>().normalSprite = "Btn_LVS_Off";
                menuButtons[2].GetComponent<UIButton>().disabledSprite = "Btn_LVS_Off";
                menuButtons[2].GetComponent<UIButton>().hoverSprite = "Btn_LVS_Off";
                menuButtons[2].GetComponent<UIButton>().pressedSprite = "Btn_LVS_Off";
                menuButtons[2].GetComponent<UISprite>().spriteName = "Btn_LVS_Off";
            }
        }

        // Each inactive ink in slots 0 to 5 hides its matching rainbow button, and the rainbow
        // grid is re-enabled to lay out the buttons that remain.
        for (int i = 0; i < 6; ++i)
        {
            if (Global.activeLevel.bActiveInk[i] == false)
            {
                rainbowInk[i].SetActive(false);
                rainbowButtons.transform.FindChild("Grid").gameObject.GetComponent<UIGrid>().enabled = true;
            }
        }

        nRainbowID = -1;


        retryModeCheck_Clear.transform.parent.gameObject.SetActive(false);
        retryModeCheck_Fail.transform.parent.gameObject.SetActive(false);
        retryModeCheck_Menu.transform.parent.gameObject.SetActive(false);

        // Read after the tutorial settings above, so a hidden button 3 disables hints. The image
        // path is the chapter and level, for example "HintImages/2-7", or
        // "ChallengeHintImages/2-7" for challenge levels.
        bHintAble = tutorialManager.buttons[3].gameObject.activeInHierarchy;

      

        if (bHintAble)
        {
            if(Global.LevelType == 0)
                img = Resources.Load("HintImages/" + Global.selectedChapter + "-" + Global.selectedLevel, typeof(Sprite)) as Sprite;
            else if (Global.LevelType == 1)
                img = Resources.Load("ChallengeHintImages/" + Global.selectedChapter + "-" + Global.selectedLevel, typeof(Sprite)) as Sprite;

            hintImage.sprite = img;
        }

        // Guide-line images are used only on story levels 1-3 and 1-4.
        if (Global.LevelType == 0 && Global.selectedChapter == 1 && Global.selectedLevel > 2 && Global.selectedLevel < 5)
        {
            GuideImg = Resources.Load("GuideLine/" + Global.selectedChapter + "-" + Global.selectedLevel, typeof(Sprite)) as Sprite;
            GuideImage.sprite = GuideImg;
            guideStage = true;
        }

        StartCamera();

        loadedObjects.Clear();

        if (!Global.bFinishReview && Global.LevelType == 0 && ((Global.selectedChapter == 1) || (Global.selectedChapter == 2) || (Global.selectedChapter == 3)))
        {
            if (Global.selectedLevel == 18)
            {
                if (!Data.pData.isChapterAllClear(Global.selectedChapter - 1, Global.LevelType))
                {
                    bReviewPoint = true;
                }
            }
        }

        // On story level 5-18 the next button uses the movie sprite in every state.
        if (Global.selectedChapter == 5 && Global.LevelType == 0 && Global.selectedLevel == 18)
        {
            nextButton.GetComponent<UISprite>().spriteName = "Btn_Movie_Yellow";
            nextButton.GetComponent<UIButton>().disabledSprite = "Btn_Movie_Yellow";
            nextButton.GetComponent<UIButton>().hoverSprite = "Btn_Movie_Yellow";
            nextButton.GetComponent<UIButton>().normalSprite = "Btn_Movie_Yellow";
            nextButton.GetComponent<UIButton>().pressedSprite = "Btn_Movie_Yellow";
        }

        CheckReawrdAD();
    }
    #endregion

    #region loadlayout

    /// <summary>
    /// Static, so it also clears the shared item flags, the blue-star list and the trigger map
    /// before placing objects. Grid cell (x, y) maps to world (x - 4, -(y - 2)): cell (0, 0) lands
    /// at (-4, 2) and cell (4, 2) at (0, 0), so grid rows grow downward while world y grows upward.
    /// Null cells are skipped, and each object in a cell is placed at that cell's point.
    /// </summary>
    public static void loadlayout(Level_EX level)
    {
        Fox = null;
        FoxFire = null;
        bShield = false;
        bRainbow = false;
        bMagnet = false;
        bBlueStar.Clear();
        triggerMap.Clear();
        for (int y = 0; y < level.height; ++y)
        {
            for (int x = 0; x < level.width; ++x)
            {
                currentCell = level.GetCell(x, y);

                if (currentCell == null)
                {
                    continue;
                }

                int rx = x - 4;
                int ry = -(y - 2);

                for (int i = 0; i < currentCell.nObjectCount; ++i)
                {
                    PlaceObject(currentCell.Objects[i].type, rx, ry);
                }
            }
        }

        // If placement recorded any blue star, the goal's collider is turned off and it plays
        // "BlackHole"; otherwise it plays "Idle" with the collider on. Any exception here, such as
        // when GoalTrigger was never set, is caught and ignored, so layout loading still finishes.
        try
        {
            if (bBlueStar.Count > 0)
            {
                GoalTrigger.GetComponent<CircleCollider2D>().enabled = false;
                GoalTrigger.GetComponent<Animator>().SetTrigger("BlackHole");
            }

            else
            {
                GoalTrigger.GetComponent<Animator>().SetTrigger("Idle");
                GoalTrigger.GetComponent<CircleCollider2D>().enabled = true;
            }
        }

        catch
        {
        }
    }

    #endregion
}
