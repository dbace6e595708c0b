// The scene table: for each scene that src/ loads, the root objects that the scripts look up by name
// (GameObject.Find, or a script's static set in its Start), with the game's components on them, and the few
// values a scene holds that the scripts rely on but cannot compute (array sizes, chapter numbers). The rest
// of every scene is left to the engine's placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	// Build order: SceneManager.LoadScene(int) and Global.nPreviousScene (a build index) use these indices.
	public static readonly string[] BuildOrder = {
		"PreLoad", "Prologue", "Main", "LevelSelect", "Loading", "GameScene", "StoryScene", "Credit", "MapEditor", "MapEditorLevel" };

	static Type[] T(params Type[] types) => types;

	// In every scene: the cameras, and the popup layer that PopupManager.Awake and the network callbacks find.
	static readonly (string name, Type[] types)[] Common = {
		("Main Camera", T(typeof(Camera))),
		("UI_Camera", T(typeof(Camera))),
		("FadeBlack", T(typeof(UISprite))),
		("PopupManager", T(typeof(PopupManager))),
	};

	static readonly Dictionary<string, (string name, Type[] types)[]> Objects = new Dictionary<string, (string, Type[])[]>
	{
		// "GameObject" and "PreLoad" keep themselves (StartPreLoad); so do the two music sources (their Start).
		["PreLoad"] = new[] {
			("GameObject", T(typeof(CustomNetwork), typeof(ThirdParty_ADMob), typeof(ThirdParty_GPS), typeof(ThirdParty_UnityIAP), typeof(RequestNetwork), typeof(AudioSource))),
			("PreLoad", T(typeof(StartPreLoad))),
			("MainSound", T(typeof(AudioSource), typeof(MainSound))),
			("PrologueSound", T(typeof(AudioSource), typeof(PrologueSound))),
		},
		["Prologue"] = new[] { ("PrologueManager", T(typeof(Prologue))), ("next", T(typeof(TweenAlpha), typeof(ToggleNext))) },
		["Main"] = new[] {
			("MainScene", T(typeof(MainScene))),
			("StringManager", T(typeof(StringManager))),
			("ScrollSnapping", T(typeof(ScrollSnapping))),   // at the carousel's centre: chapters enter it
			("LogoTitle", T(typeof(LogoTitleSound))),
			("BannerAD", T()),
			("Black", T(typeof(UISprite), typeof(TweenAlpha))),
			("Stamina", T(typeof(StaminaUI))),
			("btn_ShowAD", T(typeof(UIButton), typeof(ADButtonAlarm))),
		},
		["LevelSelect"] = new[] {
			("LevelManager", T(typeof(LevelManager))),
			("BackButton", T(typeof(LevelSelectBackPos))),
			("BannerAD", T()),
			("Stamina", T(typeof(StaminaUI))),
			("btn_ShowAD", T(typeof(UIButton), typeof(ADButtonAlarm))),
			("Arcade_Reward", T(typeof(ChapterReward))),   // the chapter reward panel, shown for adventure chapters
		},
		["Loading"] = new[] { ("Loading", T(typeof(Loading))), ("StageInformation", T()) },
		["GameScene"] = new[] {
			("GameEngine", T(typeof(AudioSource), typeof(GameEngine), typeof(ReplayVideo))),
			("BGM", T(typeof(AudioSource), typeof(BGMPlayer))),   // the level's music, switched by the pause menu
			("StageInformation", T()),
			("TutorialManager", T(typeof(Tutorial))),
			("StringManager", T(typeof(StringManager))),
			("Stamina", T(typeof(StaminaUI))),
		},
		["StoryScene"] = new[] { ("StoryScene", T(typeof(AudioSource), typeof(StoryScene), typeof(StoryStringManager))) },
		["Credit"] = new[] { ("CreditManager", T(typeof(CreditManager))) },
		// Destroy.Start takes its sound source from "GameEngine" while editing.
		["MapEditor"] = new[] {
			("MapEditor", T(typeof(AudioSource), typeof(MapEditor))),
			("GameEngine", T(typeof(AudioSource))),
			("txt_GridStat", T(typeof(UILabel))),
		},
		["MapEditorLevel"] = new[] { ("LevelManager", T(typeof(LevelManager))) },
	};

	// EngineHost.SceneBuilder: builds the named scene's objects; the engine then fills their fields and wakes them.
	public static void Build(string scene)
	{
		if (!Objects.TryGetValue(scene, out var list))
		{
			Debug.LogError("No scene named " + scene + " in the host's table");
			return;
		}
		var made = new Dictionary<string, GameObject>();
		foreach (var (name, types) in Common) made[name] = EngineHost.CreateSceneObject(name, types);
		foreach (var (name, types) in list) made[name] = EngineHost.CreateSceneObject(name, types);
		made["Main Camera"].tag = "MainCamera";
		int chapters = Global.chapterLevelCount.Length, challenges = Global.challengeLevelCount.Length;
		switch (scene)
		{
			case "Main":
				var main = made["MainScene"].GetComponent<MainScene>();
				var buttons = Chapters(Elements<UIButton>(main, "chapters", chapters));
				for (int i = 0; i < chapters; i++) buttons[i].name = "Chapter_" + (i + 1);   // ScrollSnapping knows them by name
				Elements<UILabel>(made["StringManager"].GetComponent<StringManager>(), "MainSceneString", Global.Strings[3].Length - 1);
				var challengeButtons = Chapters(Elements<UIButton>(main, "challengeChapters", challenges));
				// ChapterUI hides a locked chapter's rating by its label's parent: a holder on the chapter's button.
				Elements<UILabel>(main, "chapterRating", chapters, i => buttons[i].transform.Find("Rating"));
				Elements<UILabel>(main, "challengeChapterRating", challenges, i => challengeButtons[i].transform.Find("Rating"));
				Elements<TweenScale>(main, "chapterDots", chapters);
				Elements<UISprite>(main, "staminas", Data.staminaMax);
				break;
			case "Prologue":
				var prologue = made["PrologueManager"].GetComponent<Prologue>();
				Elements<GameObject>(prologue, "Scenes", 6);          // six captions (Prologue.PrologueText)
				Elements<GameObject>(prologue, "ChangeScenes", 5);    // a transition after each but the last
				break;
			case "Loading":
				var loading = made["Loading"].GetComponent<Loading>();
				Elements<UISprite>(loading, "stars", 3);
				Elements<GameObject>(loading, "Backgrounds", chapters);
				Elements<GameObject>(loading, "ChallengeBackgrounds", challenges);
				break;
			case "GameScene":
				var engine = made["GameEngine"].GetComponent<GameEngine>();
				// The result panels go by the names that GameEngine's back key and banner switch match.
				engine.ResultClear = engine.transform.Find("Result_Clear").gameObject;
				engine.ResultFail = engine.transform.Find("Result_Fail").gameObject;
				// The chapter reward panel sits hidden in the clear result, which shows it after ClearResult saved the rating.
				var reward = engine.transform.Find("Result_Clear/ChapterReward_Panel");
				engine.ChapterReward_Panel = reward.GetComponent<UIPanel>();
				reward.gameObject.SetActive(false);
				reward.GetComponent<ChapterReward>();
				foreach (var star in new[] { "resultStarUI_1", "resultStarUI_2", "resultStarUI_3" })   // and its three stars
					typeof(GameEngine).GetField(star).SetValue(engine, engine.transform.Find("Result_Clear/" + star).GetComponent<UISprite>());
				Elements<UISprite>(engine, "stars", 3);
				Elements<GameObject>(engine, "Backgrounds", chapters);
				Elements<GameObject>(engine, "ChallengeBackgrounds", challenges);
				var tutorial = made["TutorialManager"].GetComponent<Tutorial>();
				tutorial.HintTuto = Resources.Load<GameObject>("Prefabs/HintTutorial");   // Backbutton knows its clone by name
				// The help panel and the guide start hidden, with their parts: StartTutorial, Open, the page arrows and the
				// guide's steps show them, and the panel opens on its first page.
				foreach (var hidden in new[] { "tutoPanel", "animationTutorial", "text", "indicator", "anim", "Tuto", "nextButton_Right", "nextButton_Left",
					"TutorialImage_2", "TutorialImage_3", "TutorialText_2", "TutorialText_3" })
					tutorial.transform.Find(hidden).gameObject.SetActive(false);
				// The ink buttons, eraser and play button go by name (ToggleInk_temp, Tutorial.SetDefaultColor); each
				// colour draws dots of its own prefab (white's is "BlackInk"), which carries the eraser's Destroy script.
				string[] inks = { "White", "Blue", "Red", "Yellow", "Green", "Orange" };
				for (int i = 0; i < inks.Length; i++)
				{
					engine.buttons[i] = engine.transform.Find("Toggle" + inks[i]).GetComponent<UIButton>();
					engine.ink[i] = Resources.Load<Destroy>("Prefabs/" + (i == 0 ? "Black" : inks[i]) + "Ink").transform;
				}
				engine.eraser = engine.transform.Find("ToggleGameEraser").GetComponent<UIButton>();
				engine.play = engine.transform.Find("TogglePlay").GetComponent<UIButton>();
				// The tutorial's controls are these (Tutorial.SetDefaultColor): [0] play, [1]-[4] speed, retry, hint
				// (bHintAble reads [3]) and menu, [5]-[10] the inks in button order, [11] the eraser.
				tutorial.buttons = new[] { "TogglePlay", "speedButton", "playPhaseRetry", "menuButtons2", "menuButtons0" }.Concat(inks.Select(i => "Toggle" + i))
					.Append("ToggleGameEraser").Select(b => engine.transform.Find(b).GetComponent<UIButton>()).ToArray();
				// The level camera is the main one, which drawing and erasing read, at the default scale and where
				// CameraMove's reset stands it (StartCamera then sets its x).
				engine.LevelCam = made["Main Camera"].GetComponent<Camera>();
				engine.LevelCam.orthographicSize = Global.fCamScale;
				engine.LevelCam.transform.position = new Vector3(18f, -10.2f, -15f);
				// The popups and notices that the scripts show with SetActive(true) start hidden.
				foreach (var hidden in new[] { "HomePopup", "hintPopup", "infficientHint", "SelectRetry", "notEnoughStroke",
					"hintTextBox", "failHintTextBox", "hintImage", "hintBlack", "GuideImage" })
					engine.transform.Find(hidden).gameObject.SetActive(false);
				// The retry-mode checks are shown and hidden by their parent: a toggle on each result panel.
				foreach (var check in new[] { "retryModeCheck_Clear", "retryModeCheck_Fail", "retryModeCheck_Menu" })
					typeof(GameEngine).GetField(check).SetValue(engine, engine.transform.Find("RetryToggle" + check.Substring(14) + "/" + check).gameObject);
				break;
			case "StoryScene":
				// One story a chapter, hidden until StoryScene shows the chosen one.
				foreach (var story in Elements<GameObject>(made["StoryScene"].GetComponent<StoryScene>(), "Stories", Global.bViewStories.Length))
					story.SetActive(false);
				break;
			case "Credit":
				var credits = made["CreditManager"].GetComponent<CreditManager>();
				Elements<UILabel>(credits, "Credits", Math.Max(0, (Global.Strings?[9]?.Length ?? 1) - 1));
				credits.transform.Find("end").localPosition = new Vector3(0f, -1.2f * credits.Credits.Length, 0f);   // the roll's end, a line a second
				break;
			case "MapEditor":
				var editor = made["MapEditor"].GetComponent<MapEditor>();
				Elements<GameObject>(editor, "backGrounds", 10);   // terrains 0-9
				editor.cursorTexture = new Texture2D[Enum.GetValues(typeof(Global.ObjectState)).Length];   // a cursor per tool code
				editor.LevelCam = made["Main Camera"].GetComponent<Camera>();   // panned by ToggleCamera; placing reads Camera.main
				// The value buttons (inks 0-5, clone count, width), each with the text input that setValue_temp reads.
				var values = Elements<UIButton>(editor, "buttons", 8);
				string[] inputs = { "ToggleWhiteInput", "ToggleBlueInput", "ToggleRedInput", "ToggleYellowInput", "ToggleGreenInput", "ToggleOrangeInput", "CloneInput", "WidthInput" };
				for (int i = 0; i < 8; i++) values[i].transform.Find(inputs[i]).GetComponent<UIInput>();
				// The tool and setting buttons that ToggleEditObject_temp, ModifyDrag, ModifyGravity and ModifyMap tell by name.
				foreach (var button in new[] { "TogglePlayer", "ToggleBlock", "ToggleBluePortal", "ToggleStar", "ToggleEraser", "ToggleWarp_Enter",
					"ToggleWarp_Out", "LinkObjects", "MinusDrag", "PlusDrag", "MinusGravity", "PlusGravity", "MinusMap", "PlusMap" })
					editor.transform.Find(button);
				// The terrain list's tools (ToggleTerrains), which ToggleEditObject also tells by name: the ObjectState
				// names past those buttons, some spelled otherwise.
				var spelled = new Dictionary<string, string> { ["angleBlock_right"] = "AngleBlock_Right", ["angleBlock_left"] = "AngleBlock_Left",
					["angleBlock_downright"] = "AngleBlock_DownRight", ["angleBlock_downleft"] = "AngleBlock_DownLeft", ["Spring"] = "ToggleSpring",
					["spike_air"] = "air_spike", ["Gravity"] = "ToggleGravity", ["Yellowbar_DiagLeft"] = "YellowBar_DiagLeft",
					["Yellowbar_DiagRight"] = "YellowBar_DiagRight", ["BrickCracked_1"] = "BrickCracked", ["BrickCracked_2"] = "BrickCracked2" };
				foreach (var tool in Enum.GetNames(typeof(Global.ObjectState)).Skip(5).Except(new[] { "warp_enter", "warp_out", "LinkObjects" }))
					editor.transform.Find("terrainList/" + (spelled.TryGetValue(tool, out var name) ? name : tool.Replace("minus", "-")));
				break;
		}
	}

	// Chapter buttons carry their 0-based chapter number; all but the first start locked (MainScene.ChapterUI updates it).
	static UIButton[] Chapters(UIButton[] buttons)
	{
		for (int i = 0; i < buttons.Length; i++)
		{
			var info = buttons[i].GetComponent<ChapterInformation>();
			info.ChapterNum = i;
			info.isLock = i > 0;
		}
		return buttons;
	}

	// Sets a script's array field to n scene objects named after the field (field0, field1, ...), children of
	// the script's object or of parent(i).
	internal static T[] Elements<T>(Component owner, string field, int n, Func<int, Transform> parent = null) where T : UnityEngine.Object
	{
		var array = new T[n];
		for (int i = 0; i < n; i++)
		{
			var child = (parent == null ? owner.transform : parent(i)).Find(field + i);
			array[i] = typeof(T) == typeof(GameObject) ? (T)(UnityEngine.Object)child.gameObject : (T)(UnityEngine.Object)child.GetComponent(typeof(T));
		}
		owner.GetType().GetField(field).SetValue(owner, array);
		return array;
	}
}
