/*
 * Runs the level-select scene in two modes chosen by Global.nMode. In game mode, Start reads the
 * level names for the selected chapter or challenge set from Resources, sorts them by number and
 * spawns buttons through a coroutine with lock, star and highlight states taken from Data.pData.
 * It also fills the rating labels and draws the stamina slots. In editor mode it lists xml files
 * from a folder on disk instead. A click either checks stamina, records the latest-played stage in
 * Global and PlayerPrefs and fades into the Loading scene, or opens the MapEditor scene. Update
 * redraws stamina when Global.bGetStamina is set or after focus was lost.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using Assets.Scripts;

public class LevelManager : MonoBehaviour
{
	[Serializable]
	public class LevelInfo
	{
		public string LevelText;
	}

	public class TextAssetComparer: IComparer<TextAsset>
	{
		/// <summary>
		/// Splits each name on '_' and '.', left-pads the second piece with zeros to 10 characters,
		/// joins the pieces and compares the strings, so the order is numeric. For example, "A_2"
		/// and "A_10" become "A0000000002" and "A0000000010", which puts 2 first. Each name needs a
		/// second piece of at most 10 characters; otherwise the index or the negative padding count
		/// throws.
		/// </summary>
		public int Compare(TextAsset x, TextAsset y)
		{
			string[] temp_x = x.name.Split('_', '.');
			string[] temp_y = y.name.Split('_', '.');

			int num_x_length = 10 - temp_x[1].Length;
			int num_y_length = 10 - temp_y[1].Length;

			temp_x[1] = temp_x[1].Insert(0, new string('0', num_x_length));
			temp_y[1] = temp_y[1].Insert(0, new string('0', num_y_length));

			string x_str = string.Join(string.Empty, temp_x);
			string y_str = string.Join(string.Empty, temp_y);

			return x_str.CompareTo(y_str);
		}
	}

	public class LevelNumberComparer: IComparer<FileInfo>
	{
		/// <summary>
		/// Same padding as TextAssetComparer, but FileInfo.Name keeps the extension, so "A_2.xml"
		/// becomes "A0000000002xml". Every file in the folder is compared, including ones that are
		/// not xml.
		/// </summary>
		public int Compare (FileInfo x, FileInfo y)
		{
			string[] temp_x = x.Name.Split('_', '.');
			string[] temp_y = y.Name.Split('_', '.');

			int num_x_length = 10 - temp_x[1].Length;
			int num_y_length = 10 - temp_y[1].Length;

			temp_x[1] = temp_x[1].Insert(0, new string('0', num_x_length));
			temp_y[1] = temp_y[1].Insert(0, new string('0', num_y_length));

			string x_str = string.Join(string.Empty, temp_x);
			string y_str = string.Join(string.Empty, temp_y);

			return x_str.CompareTo(y_str);
		}
	}

	private AudioSource audiosource;
	private bool bLocked = false;
	private UISprite fade;
	/// <summary>
	/// Set when the application loses focus; the next Update in game mode redraws the stamina slots
	/// and clears it.
	/// </summary>
	private bool update = false;
	/// <summary>
	/// In game mode this is replaced by the component on the scene's PopupManager object.
	/// </summary>
	private PopupManager popupManager = new PopupManager();
	/// <summary>
	/// Reused for the rating labels; DataUI empties it before each use.
	/// </summary>
	private StringBuilder sb = new StringBuilder();

	public static GameObject BannerAD;
    public AudioClip mainBGM;
	public GameObject levelbutton;
	public Transform Spacer;
	public List<LevelInfo> levellist = new List<LevelInfo>();
	public UILabel chapterNum;
	public UILabel totalRating;
	public UILabel chapterRating;
	public UILabel chapterTitle;
	public UISprite[] staminas = new UISprite[5];
	public GameObject overStamina;
	public Transform staminaGrid;
	public GameObject Arcade_Reward;
	public GameObject Challenge_Stars;
	public AudioClip buttonSound;
	public GameObject AdventureStar;
	public GameObject ChallengeStar;
    public GameObject AdventureStar_Under;
    public GameObject ChallengeStar_Under;
	public GameObject wasteStaminaEffect;
	public GameObject chargeStaminaEffect;
    public GameObject ViewStory;

	private List<GameObject> buttonList = new List<GameObject>();
	/// <summary>
	/// Index of the last unlocked button before the first locked one, recorded once through
	/// bLocked.
	/// </summary>
	private int nLatestOpenLevel = -1;
    public float fadeDuration = 0.5f;

	void Start()
	{
        Global.bViewStoryGameScene = false;

		audiosource = MainSound.BGM;	// 게임 시작 BGM은 유지 되어야 한다.
		// Starts the menu music only when the prologue is unfinished and nothing is loaded yet, so
		// music already playing from the previous scene carries on.
		if (Global.finishPrologue == 0 && audiosource.clip == null)
		{
			audiosource.enabled = Global.isBGM;
			audiosource.clip = SoundManager.audioResource[67];
			audiosource.Play();
		}
		// A disabled source is re-enabled according to the BGM setting and restarted at full
		// volume with the same clip.
		if (!audiosource.enabled)
		{
			audiosource.enabled = Global.isBGM;
			audiosource.clip = SoundManager.audioResource[67];
			audiosource.volume = 1f;	
			audiosource.Play();
		}

		// fade and popupManager are looked up only here, so the fade coroutines and popups depend
		// on game mode.
		if (Global.nMode == Global.Mode.Game) {
            BannerAD = GameObject.Find("BannerAD");
            BannerAD.SetActive(false);
			FillList_Game();
            DataUI();
            popupManager = GameObject.Find("PopupManager").GetComponent<PopupManager>();
            fade = GameObject.Find("FadeBlack").GetComponent<UISprite>();
		} else {
			FillList_Editor();
		}
        // Adventure levels show the selected chapter's backdrop, and its y offset depends on the
        // chapter. Chapters outside 1–5 get no backdrop.
        if (Global.LevelType == 0)
        {
			Arcade_Reward.SetActive(true);
			Challenge_Stars.SetActive(false);
			AdventureStar.SetActive(true);
			ChallengeStar.SetActive(false);
            AdventureStar_Under.SetActive(true);
            ChallengeStar_Under.SetActive(false);
			switch (Global.selectedChapter)
			{
			case 1:
				GameObject background_1 = (GameObject)Instantiate(Resources.Load("Prefabs/SelectBackground_1"), new Vector3(
					0f,
					0f,
					0f), Quaternion.identity);
				break;
			case 2:
				GameObject background_2 = (GameObject)Instantiate(Resources.Load("Prefabs/SelectBackground_2"), new Vector3(
					0f,
					0f,
					0f), Quaternion.identity);
				break;
			case 3:
				GameObject background_3 = (GameObject)Instantiate(Resources.Load("Prefabs/SelectBackground_3"), new Vector3(
					0f,
					0.9f,
					0f), Quaternion.identity);
				break;
			case 4:
				GameObject background_4 = (GameObject)Instantiate(Resources.Load("Prefabs/SelectBackground_4"), new Vector3(
					0f,
					1.33f,
					0f), Quaternion.identity);
				break;
			case 5:
				GameObject background_5 = (GameObject)Instantiate(Resources.Load("Prefabs/SelectBackground_5"), new Vector3(
					0f,
					0.9f,
					0f), Quaternion.identity);
				break;
			}
        }
        else if (Global.LevelType == 1)
        {
			Arcade_Reward.SetActive(false);
			Challenge_Stars.SetActive(true);
			ChallengeStar.SetActive(true);
			AdventureStar.SetActive(false);
            AdventureStar_Under.SetActive(false);
            ChallengeStar_Under.SetActive(true);
			// The int overload excludes the upper bound, so challenge sets pick one of backdrops 1
			// to 5.
			int backgroundNum = UnityEngine.Random.Range(1, 6);
			switch (backgroundNum)
			{
			case 1:
				GameObject background_1 = (GameObject)Instantiate(Resources.Load("Prefabs/SelectBackground_1"), new Vector3(
					0f,
					0f,
					0f), Quaternion.identity);
				break;
			case 2:
				GameObject background_2 = (GameObject)Instantiate(Resources.Load("Prefabs/SelectBackground_2"), new Vector3(
					0f,
					0f,
					0f), Quaternion.identity);
				break;
			case 3:
				GameObject background_3 = (GameObject)Instantiate(Resources.Load("Prefabs/SelectBackground_3"), new Vector3(
					0f,
					0.9f,
					0f), Quaternion.identity);
				break;
			case 4:
				GameObject background_4 = (GameObject)Instantiate(Resources.Load("Prefabs/SelectBackground_4"), new Vector3(
					0f,
					1.33f,
					0f), Quaternion.identity);
				break;
			case 5:
				GameObject background_5 = (GameObject)Instantiate(Resources.Load("Prefabs/SelectBackground_5"), new Vector3(
					0f,
					0.9f,
					0f), Quaternion.identity);
				break;
			}
        }

        if (Global.LevelType == 0)
        {
            ViewStory.SetActive(true);
        }
        else
        {
            ViewStory.SetActive(false);
        }

        // 프롤로그나 크레딧, 첫 접속일 경우에는 팝업이 화면을 가리지 않도록 한다.
        if ((Global.bViewPrologue && Global.bViewStoryPopup) || Global.bViewCredit || (Global.bViewStory && Global.bViewStoryPopup))
        {
            popupManager.Settings();
            // Only the first flag that is set in this chain is cleared; for example, when both the
            // prologue and credit flags are set, the credit flag survives until the next visit.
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
            Global.bViewPrologue = false;   // 프롤로그 보기를 거부했을 경우에 프롤로그를 다시 시청할지를 결정하는 변수. 거부했어도 뷰가 있었기 때문에 여기서 뷰를 초기화 시켜줌.
            Global.bViewCredit = false;
            Global.bViewStory = false;
        }

        // The menu state is set before the stamina slots are drawn.
        Global.mainState = 2;
        StaminaIndicator();

        // For an adventure chapter above 1 whose story entry is still 0, an optional story popup
        // appears. For example, chapter 3 checks bViewStories[1] and passes 2 to the popup.
        if (Global.selectedChapter > 1 && Global.LevelType == 0 && Global.bViewStories[Global.selectedChapter-2] == 0)
        {
            Global.bViewStoryPopup = false; // 뷰를 강제하지 않는 팝업으로 함.
            popupManager.ViewStory(Global.selectedChapter-1);
        }
	}

	private List<LevelInfo> getLevelList_Game()
	{
        List<LevelInfo> list = new List<LevelInfo>();

		//스테이지 json파일 정렬을 위한 코드
		string path = null;

        // A LevelType other than 0 or 1 leaves path null.
        if (Global.LevelType == 0)
        {
			path = "Levels/Chapter" + Global.selectedChapter + "/";
        }
        else if (Global.LevelType == 1)
        {
			path = "Levels/Challenge" + Global.selectedChapter + "/";
        }

        TextAsset[] levelObjs = Resources.LoadAll<TextAsset>(path);
		// Resources.LoadAll gives no numeric order, so the comparer sorts "_2" before "_10".
		Array.Sort(levelObjs, new TextAssetComparer());
		foreach (TextAsset levelnum in levelObjs) {
            LevelInfo temp = new LevelInfo();
            // TextAsset.name has no extension, so later splits yield the name and number pieces
            // only.
            temp.LevelText = levelnum.name;
			list.Add(temp);
		}

		return list;
	}

	private List<LevelInfo> getLevelList_Editor()
	{
        List<LevelInfo> list = new List<LevelInfo>();

		string fileLocation;
		//On handheld devices, levels are listed from the data folder, where Level_IO saves them
		if (SystemInfo.deviceType == DeviceType.Handheld) {
			fileLocation = Application.dataPath;
		}
		else {
			fileLocation = Application.persistentDataPath;
		}
		
		var info = new DirectoryInfo(fileLocation + "/Levels/");
		FileInfo[] listxml = info.Exists ? info.GetFiles() : new FileInfo[0];   // no folder until the first save
		
		//스테이지 json파일 정렬을 위한 코드
		Array.Sort(listxml, new LevelNumberComparer());
		
		// Sorting happens before this extension filter, so non-xml files in the folder must also
		// match the comparer's name format.
		foreach (FileInfo levelnum in listxml)
		{
			if(levelnum.Extension.Contains("xml"))
            {
                LevelInfo temp = new LevelInfo(); 
                temp.LevelText = levelnum.Name;               
				list.Add(temp);
			}
		}
		
		return list;
	}

	private void FillList_Game()
	{
		levellist = getLevelList_Game();
		
		StartCoroutine(CreateLevelButton_Game());
	}

	private void FillList_Editor()
	{
		levellist = getLevelList_Editor();
		
		CreateLevelButton_Editor();
	}

    private IEnumerator CreateLevelButton_Game()
    {
        // Button spacing and origin scale inversely with the saved camera scale; for example, a
        // scale of 5 doubles the 2.4 offset to 4.8.
        float scale = 10f / Global.fSaveCamScale;
        float offset = 2.4f * scale;
        float x_pos = -14.35f * scale;
        float y_pos = -2;

        // The loop runs to the chapter's configured level count, and indices without a loaded file
        // create no button.
        for (int i = 0; i < Global.chapterLevelCount[Global.selectedChapter - 1][0]; i++)
        {
            if (i < levellist.Count)
            {
                // Groups of three run diagonally downward, and each group starts two columns
                // further right. For example, i=0,1,2 sit at column 0,1,2 and row 2,1,0, and i=3
                // returns to row 2 at column 2. The i/17 term shifts the row phase from index 17
                // on, so i=17 lands in row 2 rather than row 0.
                CreateLevelButton(i, x_pos + (i/3*2 + i%3) * offset, y_pos + (2 - (i + i/17) % 3) * offset);
            }
			// Runs after each spawn, so the latest-played button takes its selected look as soon
			// as it exists.
			HighlightLevel();
            yield return new WaitForSeconds(0.03f);
        }
    }

	private void CreateLevelButton_Editor()
	{
		for (int i = 0; i < levellist.Count; i++)
		{
            // The editor list builds at most the first 30 files.
            if (i < 30)
            {
                CreateLevelButton(i,  0f, 0f);
            }
		}
	}

    private void CreateLevelButton(int i, float x, float y)
    {
        GameObject level = (GameObject)Instantiate(levelbutton, new Vector3(x, y, -1), Quaternion.identity);
        LevelButton button = level.GetComponent<LevelButton>();
        // Global.Language is 1-based, so the font index is Language - 1.
        button.LevelText.bitmapFont = Global.Fonts[Global.Language - 1];
        string filename = levellist[i].LevelText;
        string[] splitstring = filename.Split('_', '.');

        if (Global.nMode == Global.Mode.Game)
        {
            buttonList.Add(level);
            level.transform.SetParent(GameObject.Find("UI_Camera").transform);
            level.transform.localScale = new Vector3(1f, 1f, 1f);

            // For resource names, the second piece is the level number, which becomes the label.
            button.LevelText.text = splitstring[1];
            button.stageNum = i;
            // stageNum is the zero-based position in the sorted list, and the lock and rating
            // lookups use the same index.
            button.unlocked = Data.pData.GetLevelAvailability(Global.selectedChapter - 1, i, Global.LevelType);
            if (button.unlocked == true)
            {
                level.transform.FindChild("LevelButton").GetComponent<UIButton>().isEnabled = true;
                button.img_Lock.SetActive(false);
                button.LevelText.gameObject.SetActive(true);
				button.Star1.SetActive(true);
				button.Star2.SetActive(true);
				button.Star3.SetActive(true);
            }
            else
            {
                level.transform.FindChild("LevelButton").GetComponent<UIButton>().isEnabled = false;
                button.img_Lock.SetActive(true);
                button.LevelText.gameObject.SetActive(false);
				button.Star1.SetActive(false);
				button.Star2.SetActive(false);
				button.Star3.SetActive(false);
                
                // Only the first locked button records nLatestOpenLevel; for example, if level 5
                // is the first locked one, the value is 4.
                if (!bLocked)
                {
                    bLocked = true;
                    nLatestOpenLevel = i - 1;
                }
            }
            
			string starType = null;
			if (Global.LevelType == 0)
			{
				starType = "Img_Star";
			}
			else if (Global.LevelType == 1)
			{
				starType = "Img_Star_Challenge";
			}

			// A rating of 0–3 fills that many stars with the mode's star sprite and grays the
			// rest. Any other value keeps the prefab's sprites.
			if (Data.pData.GetLevelRating(Global.selectedChapter - 1, i, Global.LevelType) == 0)
			{
				button.Star1.GetComponent<UISprite>().spriteName = "Img_Star_Gray";
				button.Star2.GetComponent<UISprite>().spriteName = "Img_Star_Gray";
				button.Star3.GetComponent<UISprite>().spriteName = "Img_Star_Gray";
			}
			else if (Data.pData.GetLevelRating(Global.selectedChapter - 1, i, Global.LevelType) == 1)
			{
				button.Star1.GetComponent<UISprite>().spriteName = starType;
				button.Star2.GetComponent<UISprite>().spriteName = "Img_Star_Gray";
				button.Star3.GetComponent<UISprite>().spriteName = "Img_Star_Gray";
			}
			else if (Data.pData.GetLevelRating(Global.selectedChapter - 1, i, Global.LevelType) == 2)
			{
				button.Star1.GetComponent<UISprite>().spriteName = starType;
				button.Star2.GetComponent<UISprite>().spriteName = starType;
				button.Star3.GetComponent<UISprite>().spriteName = "Img_Star_Gray";
			}
			else if (Data.pData.GetLevelRating(Global.selectedChapter - 1, i, Global.LevelType) == 3)
			{
				button.Star1.GetComponent<UISprite>().spriteName = starType;
				button.Star2.GetComponent<UISprite>().spriteName = starType;
				button.Star3.GetComponent<UISprite>().spriteName = starType;
			}

            // The lambda captures this call's filename and button object, so each button loads its
            // own level.
            EventDelegate.Add(level.transform.FindChild("LevelButton").GetComponent<UIButton>().onClick, () => LoadLevel_Game(filename, level));
        }
        else
        {
            // With worldPositionStays set to false, the button keeps its local layout under
            // Spacer, and enabling the UIGrid arranges it. The label shows name and number on two
            // lines.
            level.transform.SetParent(Spacer, false);
            Spacer.GetComponent<UIGrid>().enabled = true;
            button.LevelText.text = splitstring[0] + "\n" + splitstring[1];
            button.img_Lock.SetActive(false);
            EventDelegate.Add(level.transform.FindChild("LevelButton").GetComponent<UIButton>().onClick, () => LoadLevel_MapEditor(filename));
        }
    }
	
    // 게임 내로 진입할 경우의 처리.
	private IEnumerator StartLoadLevel_Game() {
        // Music volume and screen alpha fade together over fadeDuration before the Loading scene
        // replaces this one.
        TweenVolume.Begin(audiosource.gameObject, fadeDuration, 0f);
        TweenAlpha.Begin(fade.gameObject, fadeDuration, 1f);
        yield return new WaitForSeconds(fadeDuration);
        SceneManager.LoadScene("Loading");
    }

	private void LoadLevel_Game(string filename, GameObject pressed)
	{
		
		// Infinite stamina lets the level open even at zero stamina; otherwise at least one point
		// is required.
		if (Data.pData.GetStamina() > 0 || Data.pData.IsInfStamina())
		{
			Global.activeLevel = (Level_EX)Level_IO.LoadLevel_Game(filename);
			if (Global.LevelType == 0)
			{
				// Adventure levels take their terrain from the chapter index; challenge levels
				// keep what the file set.
				Global.activeLevel.nTerrain = Global.selectedChapter - 1;
			}
			Global.selectedLevel = pressed.GetComponent<LevelButton>().stageNum + 1; //제작된 엑셀 데이터 수치(길이)를 맞추기 위해
            // Adventure and challenge progress use separate Global fields and PlayerPrefs keys, so
            // HighlightLevel can mark each mode's last level independently.
            if (Global.LevelType == 0)
            {
                Global.nLatestStage = Global.selectedLevel;
                PlayerPrefs.SetInt("LatestPlayStage", Global.nLatestStage);
                Global.nLatestChapter = Global.selectedChapter;
                PlayerPrefs.SetInt("LatestPlayChapter", Global.nLatestChapter);
            }
            else if (Global.LevelType == 1)
            {
                Global.nLatestChallengeStage = Global.selectedLevel;
                PlayerPrefs.SetInt("LatestPlayStage_Ch", Global.nLatestChallengeStage);
                Global.nLatestChallengeChapter = Global.selectedChapter;
                PlayerPrefs.SetInt("LatestPlayChallengeChapter", Global.nLatestChallengeChapter);
            }
			Global.sCurrentFile = filename;
            // Turning off every button's collider stops a second click from starting another load
            // during the fade.
            for (int i = 0; i < buttonList.Count; i++)
            {
                buttonList[i].transform.FindChild("LevelButton").GetComponent<BoxCollider2D>().enabled = false;
            }
            StartCoroutine(StartLoadLevel_Game());
		}
		else
		{
            popupManager.LackStaminaPopup();
		}
	}

    // 맵 제작 툴로 진입해 맵을 수정할 경우의 처리.
	private void LoadLevel_MapEditor(string filename)
	{
		Global.activeLevel = (Level_EX)Level_IO.LoadLevel(filename);
		// New objects take ids after the loaded ones.
		Global.activeLevel.SetObjectCount(Global.activeLevel.layout.SelectMany(c => c.column).Where(c => c != null).SelectMany(c => c.Objects).Select(o => o.id + 1).DefaultIfEmpty(0).Max());
		Global.sCurrentFile = filename;
        // The edit mode is set before the scene switch so the MapEditor scene knows an existing
        // file is being edited.
        Global.nMode = Global.Mode.MapEditor_Edit;
		SceneManager.LoadScene("MapEditor");
	}

    private IEnumerator StartBack() {
        // The screen fades to black before Main loads, and the music is left playing.
        TweenAlpha.Begin(fade.gameObject, fadeDuration, 1f);
        yield return new WaitForSeconds(fadeDuration);
        Global.mainState = (int)State.GameScene;
        SceneManager.LoadScene("Main");
    }
	
	public void Back()
	{
        if (Global.nMode == Global.Mode.Game)
        {
            StartCoroutine(StartBack());
        }
        else
        {
            // Outside game mode, Back only acts from the MapEditorLevel scene and switches without
            // a fade, since fade is only found in game mode.
            if(SceneManager.GetActiveScene().name == "MapEditorLevel")
            {
                Global.mainState = (int)State.GameScene;
                SceneManager.LoadScene("Loading");
            }
        }
	}

	private void HighlightLevel()
	{
        if (Global.nMode == Global.Mode.Game)
        {
            if (Global.LevelType == 0)
            {
				for (int i = 0; i < buttonList.Count; i++)
				{
					// The stored stage is 1-based and stageNum is 0-based, hence the - 1. Only the
					// mode's latest chapter gets a highlight.
					if (Global.nLatestChapter == Global.selectedChapter && buttonList[i].GetComponent<LevelButton>().stageNum == Global.nLatestStage - 1)
					{
						buttonList[i].transform.FindChild("LevelButton").GetComponent<UISprite>().spriteName = "Btn_Stage_Selected";
						buttonList[i].transform.FindChild("LevelButton").GetComponent<UIButton>().normalSprite = "Btn_Stage_Selected";
						buttonList[i].transform.FindChild("LevelButton").GetComponent<UIButton>().hoverSprite = "Btn_Stage_Selected";
						buttonList[i].transform.FindChild("LevelButton").GetComponent<UIButton>().disabledSprite = "Btn_Stage_Selected";
						buttonList[i].transform.FindChild("LevelButton").GetComponent<UIButton>().pressedSprite = "Btn_Stage_Selected";
                        buttonList[i].transform.FindChild("Particle").gameObject.SetActive(true);
					}
				}
            }
            else if (Global.LevelType == 1)
            {
                for (int i = 0; i < buttonList.Count; i++)
                {
                    if (Global.nLatestChallengeChapter == Global.selectedChapter && buttonList[i].GetComponent<LevelButton>().stageNum == Global.nLatestChallengeStage - 1)
                    {
                        buttonList[i].transform.FindChild("LevelButton").GetComponent<UISprite>().spriteName = "Btn_Stage_Selected";
                        buttonList[i].transform.FindChild("LevelButton").GetComponent<UIButton>().normalSprite = "Btn_Stage_Selected";
                        buttonList[i].transform.FindChild("LevelButton").GetComponent<UIButton>().hoverSprite = "Btn_Stage_Selected";
                        buttonList[i].transform.FindChild("LevelButton").GetComponent<UIButton>().disabledSprite = "Btn_Stage_Selected";
                        buttonList[i].transform.FindChild("LevelButton").GetComponent<UIButton>().pressedSprite = "Btn_Stage_Selected";
                        buttonList[i].transform.FindChild("Particle").gameObject.SetActive(true);
                    }
                }
            }
        }
	}

	void OnApplicationFocus(bool bFocus)
	{
		// Only losing focus raises the flag; regaining focus does nothing here.
		if (!bFocus)
		{
			update = true;
		}
    }

    public void UpdateStamina()
    {
		// Infinite stamina of either kind leaves the slots as they are and keeps the flags set.
		if (!Data.pData.IsInfStamina() && !Data.pData.IsPermInfStamina())
		{
			if (Data.pData.GetStamina() <= Data.staminaMax)
			{
				overStamina.SetActive(false);
				staminaGrid.localPosition = new Vector3(0f, 0f, 0f);
				// Slots fill from the end toward index 0, so the loop lights only the newly filled
				// ones. For example, with a max of 5 and stamina rising from 2 to 4, it lights
				// indices 2 and 1 and adds the charge effect; a drop in stamina lights none.
				int intLastStamina = Data.staminaMax - Global.currentStamina;
				int intCurrentStamina = Data.staminaMax - Data.pData.GetStamina();

				for (int i = intLastStamina - 1; i >= intCurrentStamina; i--)
				{
					staminas[i].color = new Color(1f, 1f, 1f, 1f);
					staminas[i].transform.FindChild("Glow").gameObject.SetActive(true);
					GameObject chargeStamina = (GameObject)Instantiate(chargeStaminaEffect);
					chargeStamina.transform.SetParent(staminas[i].transform);
					chargeStamina.transform.localPosition = new Vector3(-5.5f, -8.5f, 0);
					chargeStamina.transform.localScale = new Vector3(1, 1, 1);
				}
			}
			else if (Data.pData.GetStamina() > Data.staminaMax)
			{
				// Above the max, every slot is lit, the grid shifts left 43 units, and the surplus
				// appears as "+N".
				overStamina.SetActive(true);
				staminaGrid.localPosition = new Vector3(-43f, 0f, 0f);
				overStamina.transform.FindChild("txt_OverStamina").GetComponent<UILabel>().text = "+" + (Data.pData.GetStamina() - Data.staminaMax);
				for (int i = 0; i < staminas.Length; i++)
				{
					staminas[i].color = new Color(1f, 1f, 1f, 1f);
					staminas[i].transform.FindChild("Glow").gameObject.SetActive(true);
				}
			}
            // Storing the shown value lets the next call light only what has changed.
            Global.currentStamina = Data.pData.GetStamina();
            Global.bGetStamina = false;
			Global.tempRefreshStamina = true;
		}
    }

    private void StaminaIndicator()
    {
		if (Data.pData.GetStamina() < Data.staminaMax)
		{
			overStamina.SetActive(false);
			staminaGrid.localPosition = new Vector3(0, 0, 0);
			// Dims the first (max - stamina) slots and lights the rest.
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
			staminaGrid.localPosition = new Vector3(0, 0, 0);
			for (int i = 0; i < staminas.Length; i++)
			{
				staminas[i].color = new Color(1f, 1f, 1f, 1f);
				staminas[i].transform.FindChild("Glow").gameObject.SetActive(true);
			}
		}
		else if (Data.pData.GetStamina() > Data.staminaMax)
		{
			overStamina.SetActive(true);
			staminaGrid.localPosition = new Vector3(-43f, 0f, 0f);
			overStamina.transform.FindChild("txt_OverStamina").GetComponent<UILabel>().text = "+" + (Data.pData.GetStamina() - Data.staminaMax);
			for (int i = 0; i < staminas.Length; i++)
			{
				staminas[i].color = new Color(1f, 1f, 1f, 1f);
				staminas[i].transform.FindChild("Glow").gameObject.SetActive(true);
			}
		}
        // Records the drawn value as the baseline that UpdateStamina compares against.
        Global.currentStamina = Data.pData.GetStamina();
    }

    private void DataUI()
    {
        // The builder is emptied before each label because it is shared across calls.
        sb.Remove(0, sb.Length);
        totalRating.bitmapFont = Global.Fonts[Global.Language - 1];
		totalRating.text = sb.Append(Data.pData.GetTotalRating(Global.LevelType)).ToString();
        sb.Remove(0, sb.Length);
        chapterRating.bitmapFont = Global.Fonts[Global.Language - 1];
		// The denominator is three stars per level; for example, 20 levels gives "x/60".
		chapterRating.text = sb.AppendFormat("{0}/{1}", Data.pData.GetChapterRating(Global.selectedChapter - 1, Global.LevelType), Global.chapterLevelCount[Global.selectedChapter - 1][0] * 3).ToString();
        if (Global.LevelType == 0)
        {
            chapterNum.bitmapFont = Global.Fonts[Global.Language - 1];
            // Adventure text sits at chapter*2+2 for the title and chapter*2+3 for the number; for
            // chapter 1 these are entries 4 and 5. Challenge entries are 14 further on.
            chapterNum.text = Global.Strings[3][Global.selectedChapter * 2 + 3];
            chapterTitle.bitmapFont = Global.Fonts[Global.Language - 1];
            chapterTitle.text = Global.Strings[3][Global.selectedChapter * 2 + 2];
        }
        else if (Global.LevelType == 1)
        {
            chapterNum.bitmapFont = Global.Fonts[Global.Language - 1];
            chapterNum.text = Global.Strings[3][Global.selectedChapter * 2 + 17];
            chapterTitle.bitmapFont = Global.Fonts[Global.Language - 1];
            chapterTitle.text = Global.Strings[3][Global.selectedChapter * 2 + 16];
        }
	}

	private void Update()
	{
        // Stamina refresh runs only in game mode, where the stamina widgets are set up.
        if (Global.nMode == Global.Mode.Game)
        {
            if (Global.bGetStamina)
            {
				UpdateStamina();
            }
			if (update)
			{
				StaminaIndicator();
				update = false;
			}
        }
	}

    public void StoryScene()
    {
        StartCoroutine(StartLoadStory());
    }


    private IEnumerator StartLoadStory() {
        // For an adventure chapter above 1, this opens the story of the previous chapter, using
        // the same chapter-2 index that Start checks in bViewStories. Otherwise it replays the
        // prologue.
        if (Global.selectedChapter > 1 && Global.LevelType==0)
        {
            TweenVolume.Begin(audiosource.gameObject, fadeDuration, 0f);
            TweenAlpha.Begin(fade.gameObject, fadeDuration, 1f);
            // The build index is saved so the story scene can return here.
            Global.nPreviousScene = SceneManager.GetActiveScene().buildIndex;
            Global.nViewStoryChapter = Global.selectedChapter - 2;
            Global.bViewStory = false;
            Global.bViewStoryPopup = false;
            yield return new WaitForSeconds(fadeDuration);
            SceneManager.LoadScene("StoryScene");
        }
        else
        {
            TweenVolume.Begin(audiosource.gameObject, fadeDuration, 0f);
            TweenAlpha.Begin(fade.gameObject, fadeDuration, 1f);
            // Both branches clear bViewStoryPopup before the wait, so the return trip treats the
            // view as requested by the player.
            Global.nPreviousScene = SceneManager.GetActiveScene().buildIndex;
            Global.bViewPrologue = true;    // 강제적으로 프롤로그를 볼 수 있는 변수.
            Global.bViewStoryPopup = false;
            yield return new WaitForSeconds(fadeDuration);
            SceneManager.LoadScene("Prologue");
        }
    }
}
