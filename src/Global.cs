using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Firebase.Analytics;

/// <summary>
/// Game-wide state shared by every scene: string tables and fonts, progress and settings (saved to
/// PlayerPrefs by Data), the level tables, the object prefabs and the service objects. Nothing here
/// fills the prefabs, SFX or the services; the PreLoad scene's StartPreLoad does.
/// </summary>
public static class Global
{
	public enum Mode
	{
		Game, MapEditor_New, MapEditor_Edit, MapEditor_Play,
		Game_Camera, MapEditor_Edit_Camera, MapEditor_Play_Camera
	}

	/// <summary>Ink slots in button order (ToggleWhite, ToggleBlue, ... ToggleOrange).</summary>
	public enum Ink { BLACK, BLUE, RED, YELLOW, GREEN, ORANGE }

	/// <summary>
	/// Map editor tools. Each value is the object code that GameEngine.PlaceObject builds and the
	/// level file stores (Eraser 4 and LinkObjects 21 place nothing).
	/// </summary>
	public enum ObjectState
	{
		Player, Block, Portal, Star, Eraser, spike_up,
		spike_right, spike_down, spike_left, angleBlock_right, angleBlock_left, angleBlock_downright,
		angleBlock_downleft, Spring, warp_enter, warp_out, spike_45, spike_135,
		spike_225, spike_315, spike_air, LinkObjects, Gravity, Grass_1,
		Grass_2, Grass_3, Bush_1, Bush_2, Flower_1, Flower_2,
		Mushroom, Rock_1, Rock_2, Vine_1, Vine_2, Vine_3,
		Branch_1_Left, Branch_1_Right, Branch_2_Left, Branch_2_Right, CliffRock, BlueStar,
		Grass_1_45, Grass_1_minus45, Grass_2_45, Grass_2_minus45, Grass_3_45, Grass_3_minus45,
		Flower_1_45, Flower_1_minus45, CliffRock_1, CliffGrass_Left, CliffGrass_Right, Birds1,
		Birds2, Magnet, Shield, RestoreGravity, WaterJet_Horizontal_Right, WaterJet_Horizontal_Left,
		WaterJet_Vertical_Up, WaterJet_Vertical_Down, WaterOrb, WaterJet_Horizontal_Right_Off, WaterJet_Horizontal_Left_Off, WaterJet_Vertical_Up_Off,
		WaterJet_Vertical_Down_Off, WaterOrb2, RedStar, BlackStar, WhiteBar_Vertical, WhiteBar_Horizontal,
		WhiteBar_DiagLeft, WhiteBar_DiagRight, YellowBar_Vertical, YellowBar_Horizontal, Yellowbar_DiagLeft, Yellowbar_DiagRight,
		BarOrb, BrickCracked_1, BrickCracked_2, ReviveStar, CeilingGrass_1, CeilingGrass_2,
		CeilingSeaWeed, CliffRock_2, Coral_1, Coral_2, Coral_3, Coral_4,
		Coral_5, Coral_6, Coral_7, LightFlower_1, LightFlower_2, LightFlower_3,
		Rock_3, Rock_4, Rock_5, Root_1, Root_2, Root_Grass_1,
		Sea_Rock_1, Sea_Rock_2, Sea_Rock_3, Sea_Rock_4, SeaWeed_1, SeaWeed_2,
		SeaWeed_3, SeaWeed_4, SeaWeed_5, SeaWeed_6, Shattered_Rock_1, Shattered_Rock_2,
		Shattered_Rock_3, Shattered_Rock_4, ShellFish_1, ShellFish_2, Star_Rock, Diagonal_Round_DownLeft,
		Diagonal_Round_DownRight, Diagonal_Round_UpLeft, Diagonal_Round_UpRight, Diagonal_InRound_DownLeft, Diagonal_InRound_DownRight, Diagonal_InRound_UpLeft,
		Diagonal_InRound_UpRight
	}

	public delegate void CALLBACK_NONE();
	public delegate void CALLBACK_INT(int value);
	public delegate void CALLBACK_SPECIAL(int goodsNum, PopupInformation info, SpecialItems goodsInfo);

	// Strings[table][index]; filled by LoadStrings for the current language.
	public static string[][] Strings;
	// 1 = Korean, 2 = English; 0 until Data.LoadData reads it.
	public static int Language;
	// One font per language, indexed by Language - 1.
	public static UIFont[] Fonts;
	private const int LanguageCount = 2;

	// Level tables: one row per chapter. chapterLevelCount rows are {levels, unlock threshold};
	// ChapterData stores the threshold but chapters open when the previous one is fully cleared.
	public static int[][] chapterLevelCount = Table(5, 2, (c, i) => i == 0 ? 18 : 0);
	public static int[][] challengeLevelCount = Table(2, 2, (c, i) => i == 0 ? 18 : 0);
	// 1 easy, 2 medium, 3 hard (Loading and GameEngine show the label): six levels of each.
	public static int[][] levelDifficulties = Table(5, 18, (c, l) => l / 6 + 1);
	public static int[][] levelDifficulties_Challenge = Table(2, 18, (c, l) => l / 6 + 1);
	// Levels with a tutorial (Tutorial.StartTutorial): 1 = the animated ones, 1-1 to 1-3, which hide
	// menu button 3; 2 = a help panel; 0 = none (3 would hide button 3 without a tutorial).
	private static readonly int[][] tutorialPanels = {
		new int[] { 4, 5, 10, 15 }, new int[] { 1, 3, 5, 7, 9, 15 }, new int[] { 1, 6, 9, 12 },
		new int[] { 1, 6, 11 }, new int[] { 1, 4, 7, 10, 13 } };
	public static int[][] bIsTutorial = Table(5, 18, (c, l) =>
		c == 0 && l < 3 ? 1 : Array.IndexOf(tutorialPanels[c], l + 1) >= 0 ? 2 : 0);
	// Per chapter 1..5: 1 once its story was seen (PlayerPrefs "ChapterStory_n").
	public static int[] bViewStories = new int[5];

	// Selection and progress (chapters and levels are 1-based).
	public static int selectedChapter = 1, selectedLevel = 1;
	public static int nLatestChapter = 1, nLatestChallengeChapter = 1, nLatestStage = 1, nLatestChallengeStage = 1;
	public static int LevelType;		// 0 adventure, 1 challenge
	public static int currentLevel, btnSelected, retryMode, nViewStoryChapter, finishPrologue;
	public static int mainState;		// (int)State: 0 intro, 1 past the intro; LevelManager also sets 2
	public static int nPreviousScene;	// build index to return to after a story, prologue or credits
	public static Mode nMode = Mode.Game;
	public static Assets.Scripts.Level_EX activeLevel = new Assets.Scripts.Level_EX();	// its type tells Level_IO what to read
	public static List<GameObject> loadedObjects = new List<GameObject>();	// open popups, top last
	public static string btnname = string.Empty;
	public static string sCurrentFile = "None";
	public static string sUserID = string.Empty;
	public static int numItems = 1;		// item kinds in PlayerData; 0 = solution (hint)
	public static int currentStamina;

	// Settings (PlayerPrefs keys in Data.Init).
	public static bool isSFX = true, isBGM = true, isRecording;
	public static int bResolutionMode;	// quality: 0 medium, 1 high, 2 low
	public static bool bChangedResMode, bDoNotAsk, bIsFirstHint, bFinishReview;
	public static int nReviewCount, startTime;

	// Hint ad offer: after nFailCapacity fails, at most once per nHintCoolTime ticks.
	public static int nFailCapacity = 3;
	public static long nHintCoolTime = 600000000, nLastShowHint;

	// Flags handed between scenes.
	public static bool isShowBanner, bInGameBanner, bQuestion, bConnectNetwork, bGetStamina, tempRefreshStamina;
	public static bool bViewStory, bViewPrologue, bViewCredit, bViewStoryPopup, bViewStoryGameScene;
	public static bool isUpdateShop, isUpdateAcheive, bLoaded;
	public static Vector3 scrollState = new Vector3(0f, -35f, -1f);
	public static Vector2 offsetState = new Vector2(0f, -35f);
	public static float fCamScale = 10f, fSaveCamScale = 10f;

	// Sound and services.
	public static AudioSource SFX;
	public static ThirdParty_ADMob pTP_ADMOB;
	public static ThirdParty_GPS pTP_GPS;
	public static ThirdParty_UnityIAP pUnityIAP;
	public static CustomNetwork pNetwork;
	public static ServerState pServerState;

	// Prefabs that GameEngine.PlaceObject instantiates, and the player's fox fire.
	public static GameObject Orb;
	public static Transform Player, Goal, Brick, Star, Spike, AngleBrick_Right;
	public static Transform AngleBrick_Left, AngleBrick_DownRight, AngleBrick_DownLeft, SpringBall, Warp_In, Warp_Out;
	public static Transform AngleSpike, AirSpike, GravityBall, Grass_1, Grass_2, Grass_3;
	public static Transform Bush_1, Bush_2, Flower_1, Flower_2, Mushroom, Rock_1;
	public static Transform Rock_2, Vine_1, Vine_2, Vine_3, Branch_1, Branch_2;
	public static Transform CliffRock, BlueStar, AngleGrass_1, AngleGrass_2, AngleGrass_3, AngleFlower_1;
	public static Transform CliffRock_1, CliffGrass, Birds1, Birds2, Magnet, Shield;
	public static Transform RestoreGravity, WaterJet_Horizontal_Right, WaterJet_Horizontal_Left, WaterJet_Vertical_Up, WaterJet_Vertical_Down, WaterOrb;
	public static Transform WaterOrb2, RedStar, BlackStar, WhiteBar, YellowBar, BarOrb;
	public static Transform BrickCracked, ReviveStar, CeilingGrass_1, CeilingGrass_2, CeilingSeaWeed, CliffRock_2;
	public static Transform Coral_1, Coral_2, Coral_3, Coral_4, Coral_5, Coral_6;
	public static Transform Coral_7, LightFlower_1, LightFlower_2, LightFlower_3, Rock_3, Rock_4;
	public static Transform Rock_5, Root_1, Root_2, Root_Grass_1, Sea_Rock_1, Sea_Rock_2;
	public static Transform Sea_Rock_3, Sea_Rock_4, SeaWeed_1, SeaWeed_2, SeaWeed_3, SeaWeed_4;
	public static Transform SeaWeed_5, SeaWeed_6, Shattered_Rock_1, Shattered_Rock_2, Shattered_Rock_3, Shattered_Rock_4;
	public static Transform ShellFish_1, ShellFish_2, Star_Rock, Diagonal_Round_DownLeft, Diagonal_Round_DownRight, Diagonal_Round_UpLeft;
	public static Transform Diagonal_Round_UpRight, Diagonal_InRound_DownLeft, Diagonal_InRound_DownRight, Diagonal_InRound_UpLeft, Diagonal_InRound_UpRight;

	private static int[][] Table(int rows, int cols, Func<int, int, int> value)
	{
		int[][] t = new int[rows][];
		for (int r = 0; r < rows; r++)
		{
			t[r] = new int[cols];
			for (int c = 0; c < cols; c++)
				t[r][c] = value(r, c);
		}
		return t;
	}

	/// <summary>
	/// Reads Resources/Strings/Strings_{Language}: one entry a line, "table TAB index TAB text",
	/// with \n in the text for a line break. Also loads the fonts, once.
	/// </summary>
	public static void LoadStrings()
	{
		TextAsset asset = Resources.Load<TextAsset>("Strings/Strings_" + Language);
		List<string[]> entries = new List<string[]>();
		int tables = 0;
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.TrimEnd('\r').TrimStart('\uFEFF');
			if (line.Length == 0 || line[0] == '#')
				continue;
			string[] e = line.Split(new char[] { '\t' }, 3);
			entries.Add(e);
			tables = Math.Max(tables, int.Parse(e[0]) + 1);
		}
		int[] size = new int[tables];
		foreach (string[] e in entries)
			size[int.Parse(e[0])] = Math.Max(size[int.Parse(e[0])], int.Parse(e[1]) + 1);
		string[][] strings = new string[tables][];
		for (int t = 0; t < tables; t++)
			strings[t] = new string[size[t]];
		foreach (string[] e in entries)
			strings[int.Parse(e[0])][int.Parse(e[1])] = e.Length > 2 ? e[2].Replace("\\n", "\n") : string.Empty;
		Strings = strings;

		if (Fonts == null)
		{
			Fonts = new UIFont[LanguageCount];
			for (int n = 1; n <= LanguageCount; n++)
			{
				Fonts[n - 1] = Resources.Load<UIFont>("Fonts/Font_" + n);
				UnityEngine.Object.DontDestroyOnLoad(Fonts[n - 1]);
			}
		}
	}

	/// <summary>First run: Korean for a Korean system, else English; saved for Data.LoadData.</summary>
	public static void GetLocalLanguage()
	{
		Language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ko" ? 1 : 2;
		PlayerPrefs.SetInt("Language", Language);
	}

	/// <summary>
	/// First run: applies and saves the default quality level, the same setting that the options
	/// popup changes (PopupManager.SetGraphicQuality).
	/// </summary>
	public static void SetResolution()
	{
		bResolutionMode = 0;
		PlayerPrefs.SetInt("Resolution", bResolutionMode);
		QualitySettings.SetQualityLevel(bResolutionMode);
	}

	public static void FirebaseLog(string eventName, string param1, string param2)
	{
		FirebaseAnalytics.LogEvent(eventName, param1 ?? string.Empty, param2 ?? string.Empty);
	}

	/// <summary>
	/// The server's save is about to replace this device's (CustomNetwork, change of account), so
	/// the progress kept beside it in PlayerPrefs goes back to the start.
	/// </summary>
	public static void DataReset()
	{
		selectedChapter = selectedLevel = 1;
		nLatestChapter = nLatestChallengeChapter = nLatestStage = nLatestChallengeStage = 1;
		finishPrologue = 0;
		foreach (string key in new string[] { "LatestChapter", "LatestStage", "LatestPlayChapter",
			"LatestPlayChallengeChapter", "LatestPlayStage", "LatestPlayStage_Ch" })
			PlayerPrefs.SetInt(key, 1);
		PlayerPrefs.SetInt("bFinishPrologue", finishPrologue);
		for (int i = 0; i < bViewStories.Length; i++)
		{
			bViewStories[i] = 0;
			PlayerPrefs.SetInt("ChapterStory_" + (i + 1), 0);
		}
	}

	/// <summary>The server names the current client; any other version is asked to update.</summary>
	public static void CheckClientVersion(string version)
	{
		if (version == Application.version)
			return;
		GameObject popups = GameObject.Find("PopupManager");
		if (popups != null)
			popups.GetComponent<PopupManager>().NewVersionNoticePopup();
	}
}
