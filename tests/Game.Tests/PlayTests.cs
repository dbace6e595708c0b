using System;
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
	// Playing a level in GameScene from the host's scene table: the layout, drawing, the fox's contacts, the result,
	// retries, hints, tutorials and the replay.
	public class PlayTests
	{
		// A new player's start run past PreLoad, then level `level` of chapter 1 entered as level select leaves it
		// (mode, chapter, level, the level read by Level_IO from `file`, else its own file, or `data`), with the
		// title tapped and the loading frame gone. `before` changes the player's data first; `type` 1 is challenge 1's level.
		GameEngine Play(int level, string file = null, Level_EX data = null, Global.Mode mode = Global.Mode.Game, Action before = null, int type = 0)
		{
			Fresh();
			Do("run 3");
			before?.Invoke();
			Global.nMode = mode;
			Global.LevelType = type;
			Global.selectedChapter = 1;
			Global.selectedLevel = level;
			Global.activeLevel = data ?? (Level_EX)Level_IO.LoadLevel_Game(file ?? "1_" + level);
			SceneManager.LoadScene("GameScene");
			Do("run 1", "call GameEngine GameEngine.FadeoutTitle GameEngine/LoadingPanel", "call GameEngine GameEngine.RemoveLoadingFrame GameEngine/LoadingPanel");
			return Find("GameEngine").GetComponent<GameEngine>();
		}

		static void Do(params string[] commands)
		{
			TestGame.Do(commands);
			Assert.Empty(EngineHost.Errors);
		}

		static bool Active(string path) => Find(path)?.activeInHierarchy == true;
		static int Count(string name) => EngineHost.RootObjects.Count(g => g.name == name);

		// Plays with the fox touching each object path in turn (the scene's name of several is the first still there).
		static void PlayThrough(params string[] touched)
		{
			Do("call GameEngine GameEngine.TogglePlay", "run 1.5");
			foreach (var other in touched) Do((other.StartsWith("Spikes") ? "collide" : "trigger") + " Player(Clone)_0 " + other, "run 0.2");
			Do("run 3");
		}

		[Fact]
		public void EnteringALevelPlacesItsObjectsOnTheGridAndShowsTheStageWithItsSavedStars()
		{
			Play(1, before: () => Data.pData.SetLevelClear(0, 0, 2, 0));
			Assert.Equal(new Vector3(2, -8, 0), Find("Player(Clone)_0").transform.position);    // cell (6, 10)
			Assert.Equal(new Vector3(13, -8, 0), Find("Goal(Clone)_2").transform.position);    // cell (17, 10)
			Assert.Equal(8, Count("Brick(Clone)_1"));
			Assert.Equal(3, Count("Star(Clone)_3"));
			Assert.Equal(1, Count("StartBackground(Clone)"));    // the first tutorial's own background
			Assert.True(Active("StageInformation/Backgrounds0(Clone)"));
			Assert.Equal("1 - 1", Text("GameEngine/stageNum"));
			Assert.Equal(S(1, 1), Text("GameEngine/title"));
			Assert.Equal(S(0, 73), Text("GameEngine/txt_Difficulties"));
			Assert.Equal("Img_Diff_Indicator_Easy", Sprite("GameEngine/img_Difficulties"));
			Assert.Equal(new[] { true, true, false }, new[] { 0, 1, 2 }.Select(i => Sprite("GameEngine/stars" + i) == "Img_Star"));
		}

		[Fact]
		public void DrawingSpendsAnInkPerStrokeWarnsWhenItIsSpentAndErasingAStrokeGivesItBack()
		{
			var engine = Play(6, "1_2");   // a level without a tutorial
			Do("call GameEngine GameEngine.ToggleInk_temp GameEngine/ToggleRed", "drag 300 400 500 300");
			Assert.True(Count("RedInk(Clone)_0") > 5);
			Assert.Equal("2", Text("GameEngine/ToggleRed/Text"));
			Assert.InRange(engine.InkRemain_bar.fillAmount, 0.5f, 0.99f);   // dots spent from the stroke's allowance
			Do("drag 300 200 500 100", "drag 300 600 500 500");
			Assert.Equal("0", Text("GameEngine/ToggleRed/Text"));
			Assert.False(Active("GameEngine/notEnoughStroke"));
			Do("touch 400 400");
			Assert.True(Active("GameEngine/notEnoughStroke"));
			Assert.Equal(0, Count("RedInk(Clone)_3"));

			Do("call GameEngine GameEngine.ToggleInk_temp GameEngine/ToggleGameEraser", "touch 300 200");
			Assert.Equal(0, Count("RedInk(Clone)_1"));
			Assert.Equal("1", Text("GameEngine/ToggleRed/Text"));
		}

		[Fact]
		public void PlayingRunsTheFoxScriptWhoseContactsCollectStarsAndItemsDieOnSpikesAndWarp()
		{
			// Test-played from the editor, where a warp carries its linked exit's position in its name.
			var level = new Level_EX();
			level.Init();
			foreach (var (x, type) in new[] { (3, 0), (6, 3), (7, 3), (8, 55), (9, 56), (10, 57), (11, 5), (12, 5) })
				level.addObject(x, 10, type);
			level.LinkObjects(new[] { 5, 5, level.addObject(5, 5, 14) }, new[] { 20, 5, level.addObject(20, 5, 15) });
			Play(6, data: level, mode: Global.Mode.MapEditor_Play);
			var fox = Find("Player(Clone)_0");
			Do("call GameEngine GameEngine.TogglePlay", "run 1.5");
			Assert.True(GameEngine.bGameStart);

			Do("trigger Player(Clone)_0 Star(Clone)_3", "run 0.1");
			Assert.Single(GameEngine.nStars);
			Assert.Equal(1, Count("Star(Clone)_3"));
			Do("trigger Player(Clone)_0 Magnet(Clone)_55", "run 0.1");
			Assert.True(GameEngine.bMagnet && Active("Player(Clone)_0/magnetEffect"));
			Assert.Equal(0, Count("Magnet(Clone)_55"));
			Do("trigger Player(Clone)_0/magnetEffect Star(Clone)_3", "run 1");   // the aura pulls the star in
			Assert.Equal(fox.transform.position, Find("Star(Clone)_3").transform.position);

			Do("trigger Player(Clone)_0 Shield(Clone)_56", "collide Player(Clone)_0 Spikes(Clone)_5", "run 0.1");
			Assert.True(fox.activeSelf && Active("Player(Clone)_0/Shield"));   // the shield takes the hit
			Do("run 1");
			Assert.False(Active("Player(Clone)_0/Shield") || GameEngine.bShield);

			Do("trigger Player(Clone)_0 RestoreGravity(Clone)_57", "run 0.1");
			Assert.Equal(9.81f, Physics2D.gravity.y);
			Do("trigger Player(Clone)_0 WarpEnter(Clone)_14_16_-3", "run 0.1");
			Assert.Equal(new Vector3(16, -3, 0), fox.transform.position);

			Do("collide Player(Clone)_0 Spikes(Clone)_5", "run 0.1");   // the second spike, with no shield
			Assert.True(GameEngine.playerDeath);
			Assert.False(fox.activeSelf);
		}

		[Fact]
		public void AClearSavesTheBestRatingSpendsStaminaAndShowsTheStarsAndTheChapterCount()
		{
			Play(6, "1_2");
			int stamina = Data.pData.GetStamina();
			PlayThrough("Star(Clone)_3", "Star(Clone)_3", "Goal(Clone)_2");
			Assert.True(Active("GameEngine/Result_Clear"));
			Assert.Equal(new[] { "Img_Star", "Img_Star", "Img_Star_Gray" }, new[] { 1, 2, 3 }.Select(i => Sprite("GameEngine/Result_Clear/resultStarUI_" + i)));
			Assert.Equal("1 - 6", Text("GameEngine/clearPanel/txt_stage"));
			Assert.Equal("2/54", Text("GameEngine/Result_Clear/ChapterReward_Panel/TotalStar"));
			Assert.Equal(stamina - 1, Data.pData.GetStamina());
			Player_IO.Load();
			Assert.Equal(2, Data.pData.GetLevelRating(0, 5, 0));
			Assert.True(Data.pData.GetLevelAvailability(0, 6, 0));

			Do("call GameEngine GameEngine.Restart_Fresh", "run 1");
			PlayThrough("Star(Clone)_3", "Goal(Clone)_2");
			Assert.Equal("Img_Star_Gray", Sprite("GameEngine/Result_Clear/resultStarUI_2"));
			Assert.Equal(2, Data.pData.GetLevelRating(0, 5, 0));   // the best is kept
		}

		// A challenge clear is weighed against the challenge level's own rating, not the adventure level's of the same number;
		// Next on the clear of the last challenge level (no challenge chapter follows) loads no level.
		[Fact]
		public void AChallengeClearOpensTheRewardPanelByItsOwnRatingAndNextEndsAtTheLastChallengeLevel()
		{
			Play(1, type: 1, before: () => Data.pData.SetLevelClear(0, 0, 3, 0));
			PlayThrough("Star(Clone)_3", "Goal(Clone)_2");
			Assert.True(Active("GameEngine/Result_Clear/ChapterReward_Panel"));
			Assert.Equal(0, Find("GameEngine/Result_Clear/ChapterReward_Panel").GetComponent<ChapterReward>().getStar);
			Assert.Equal((1, 3), (Data.pData.GetLevelRating(0, 0, 1), Data.pData.GetLevelRating(0, 0, 0)));

			(Global.selectedChapter, Global.selectedLevel) = (Global.challengeLevelCount.Length, 18);   // as on the last one's clear
			Do("call GameEngine GameEngine.NextLevel GameEngine/nextButton", "run 1");
			Assert.Equal((2, 18, 1), (Global.selectedChapter, Global.selectedLevel, PlayerPrefs.GetInt("LatestPlayChallengeChapter", 1)));
		}

		[Fact]
		public void ASpikeFailsTheLevelWithItsPanelAndRepeatedFailsOfferTheHintByAVideo()
		{
			Play(6, "1_2");
			PlayThrough("Spikes(Clone)_5");
			Assert.True(Active("GameEngine/Result_Fail"));
			Assert.Equal("1 - 6", Text("GameEngine/Result_Fail/txt_stage"));
			Assert.True(Active("GameEngine/failHintTextBox"));
			Assert.False(Active("Player(Clone)_0"));
			Assert.Null(Find("UI_Camera/HintADPopup(Clone)"));
			// Each fail and each retry counts; the third count on passes the capacity.
			Do("call GameEngine GameEngine.Restart_Fresh", "run 1");
			PlayThrough("Spikes(Clone)_5");
			Assert.Null(Find("UI_Camera/HintADPopup(Clone)"));
			Do("call GameEngine GameEngine.Restart_Fresh", "run 1");
			Assert.Equal(S(0, 71), Text("UI_Camera/HintADPopup(Clone)/HintAD_Title"));
		}

		[Fact]
		public void RetriesKeepOrClearTheStrokesTheMenuPausesAndSwitchesSoundAndAClearLeadsOn()
		{
			Play(2);   // the drawing tutorial
			Do("call GameEngine GameEngine.ToggleInk_temp GameEngine/ToggleWhite", "drag 300 400 500 300");
			int dots = Count("BlackInk(Clone)_0");
			PlayThrough("Spikes(Clone)_5");
			Do("call GameEngine GameEngine.RetryMode");
			Assert.True(Active("GameEngine/SelectRetry"));   // with strokes drawn the player chooses
			Do("call GameEngine GameEngine.Restart_Dirty", "run 1");
			Assert.False(Active("GameEngine/Result_Fail"));
			Assert.True(Active("Spikes(Clone)_5") && Active("Player(Clone)_0"));
			Assert.Equal(dots, Count("BlackInk(Clone)_0"));
			Assert.Equal("2", Text("GameEngine/ToggleWhite/Text"));
			Do("call GameEngine GameEngine.Restart_Fresh", "run 1");
			Assert.Equal(0, Count("BlackInk(Clone)_0"));
			Assert.Equal("3", Text("GameEngine/ToggleWhite/Text"));

			Do("call GameEngine GameEngine.HomeButton");
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal("1 - 2", Text("GameEngine/HomePopup/txt_StageNum"));
			Do("call GameEngine GameEngine.BGMOnOff GameEngine/HomePopup/btn_BGM", "call GameEngine GameEngine.SFXOnOff GameEngine/HomePopup/btn_Sound");
			Assert.Equal(("Btn_BGM_Off", "Btn_SoundOff"), (Sprite("GameEngine/HomePopup/btn_BGM"), Sprite("GameEngine/HomePopup/btn_Sound")));
			Assert.Equal(("False", "False"), (PlayerPrefs.GetString("BGM"), PlayerPrefs.GetString("SFX")));
			Assert.False(Find("BGM").GetComponent<AudioSource>().enabled);
			Do("call GameEngine GameEngine.Back GameEngine/HomePopup", "run 0.5");
			Assert.False(Active("GameEngine/HomePopup"));
			Assert.Equal(1f, Time.timeScale);
			Do("call GameEngine GameEngine.GameSpeed", "run 0.1");
			Assert.Equal((3f, "Btn_Speed_3"), (Time.timeScale, Sprite("GameEngine/speedButton")));

			PlayThrough("Goal(Clone)_2");
			Do("call GameEngine GameEngine.NextLevel GameEngine/nextButton", "run 1");
			Assert.Equal("1 - 3", Text("GameEngine/stageNum"));
			Assert.Equal(3, PlayerPrefs.GetInt("LatestPlayStage"));
			Do("call GameEngine GameEngine.Exit", "run 1");
			Assert.Equal("LevelSelect", SceneManager.GetActiveScene().name);
		}

		// Next past the tutorials loads chapter 1's following levels from their own files: 1-4 opens with its help panel
		// on its first page and its own inks, and the first level without a tutorial, 1-6, spends a stamina point on its clear.
		[Fact]
		public void NextFromTheLastTutorialPlaysOnThroughChapterOneAndAPlainLevelSpendsStamina()
		{
			Play(3);
			for (int level = 4; level <= 6; level++)
			{
				PlayThrough("Goal(Clone)_2");
				Do("call GameEngine GameEngine.NextLevel GameEngine/nextButton", "run 3", "call GameEngine GameEngine.FadeoutTitle GameEngine/LoadingPanel", "call GameEngine GameEngine.RemoveLoadingFrame GameEngine/LoadingPanel");
				Assert.Equal("1 - " + level, Text("GameEngine/stageNum"));
				if (level == 4) Assert.True(Active("TutorialManager/tutoPanel") && !Active("TutorialManager/TutorialImage_2") && Text("GameEngine/ToggleWhite/Text") == "2");
				if (level == 6) Assert.False(Active("TutorialManager/tutoPanel") || Active("TutorialManager/text"));   // no tutorial here
			}
			int stamina = Data.pData.GetStamina();
			PlayThrough("Star(Clone)_3", "Goal(Clone)_2");
			Assert.Equal(stamina - 1, Data.pData.GetStamina());
		}

		[Fact]
		public void AHintSpendsAnItemOnceAndMarksTheLevelAndWithoutItemsLeadsToTheShop()
		{
			var engine = Play(6, "1_2", before: () => Data.pData.AddItem(0, 1));
			Do("call GameEngine GameEngine.HintPopup");   // the first time the hint tutorial explains it
			Assert.Equal(S(5, 38), Text("UI_Camera/HintTutorial(Clone)/txt_Tuto_1"));
			Assert.Equal("True", PlayerPrefs.GetString("HintTutorial"));
			Do("key Escape", "run 0.1");
			Assert.Equal("1", Text("GameEngine/hintPopup/txt_SolutionEA"));
			Do("call GameEngine GameEngine.UseHint", "run 0.5");
			Assert.False(Active("GameEngine/hintPopup"));
			Assert.True(Active("GameEngine/hintImage"));
			Assert.Equal("Btn_LVS_On", Sprite("GameEngine/menuButtons2"));
			Player_IO.Load();
			Assert.Equal(0, Data.pData.GetItemCount(0));
			Assert.True(Data.pData.CheckHintPurchace(0, 5, 0));
			Do("call GameEngine GameEngine.HintPopup");   // bought: only shown and hidden
			Assert.False(Active("GameEngine/hintImage"));
			Assert.Equal("Btn_LVS_Off", Sprite("GameEngine/menuButtons2"));

			Do("call GameEngine GameEngine.HintRetry GameEngine/failHintTextBox");
			Assert.Equal(S(0, 7), Text("GameEngine/infficientHint/txt_PopupTitle"));
			Do("call GameEngine GameEngine.BuyHint", "run 0.5");
			Assert.True(Active("UI_Camera/ShopPopup(Clone)"));
		}

		[Fact]
		public void TheFirstThreeLevelsTeachPlayingDrawingAndErasingStepByStep()
		{
			Play(1);
			Do("run 3");
			Assert.Equal(S(5, 1), Text("TutorialManager/text"));
			Assert.True(Active("TutorialManager/indicator") && !Active("TutorialManager/tutoPanel"));
			Assert.True(Active("GameEngine/TogglePlay"));   // the play screen's other controls are hidden
			Assert.False(Active("GameEngine/ToggleWhite") || Active("GameEngine/ToggleGameEraser") || Active("GameEngine/speedButton"));

			Play(2);
			Do("run 6");
			Assert.Equal(S(5, 3), Text("TutorialManager/text"));   // choose the ink
			Do("call GameEngine GameEngine.ToggleInk_temp GameEngine/ToggleWhite");
			Assert.Equal(S(5, 4), Text("TutorialManager/text"));   // draw
			Do("drag 300 400 500 300", "run 1");
			Assert.Equal(S(5, 5), Text("TutorialManager/text"));   // play

			Play(3);
			Assert.True(Count("BlackInk(Clone)_0") > 10);   // the level draws a line of its own
			Do("run 7");
			Assert.Equal(S(5, 7), Text("TutorialManager/text"));   // take the eraser
			Do("call GameEngine GameEngine.ToggleInk_temp GameEngine/ToggleGameEraser");
			Assert.Equal(S(5, 8), Text("TutorialManager/text"));
			Do("touch 154 421", "run 1");   // the line at (4.5, -8.5), seen by the level camera at (18, -10.2)
			Assert.Equal(0, Count("BlackInk(Clone)_0"));
			Assert.Equal(S(5, 9), Text("TutorialManager/text"));
			Do("call GameEngine GameEngine.ToggleInk_temp GameEngine/ToggleGameEraser");
			Assert.Equal(S(5, 10), Text("TutorialManager/text"));
			Assert.True(Active("GameEngine/GuideImage"));
		}

		[Fact]
		public void APlayIsRecordedAndItsReplayAndScreenshotGoToTheReplayAndSharingServices()
		{
			var engine = Play(6, "1_2", before: () => Global.isRecording = true);
			Everyplay.Calls.Clear();
			SPShareUtility.Shared.Clear();
			PlayThrough("Star(Clone)_3", "Goal(Clone)_2");
			Assert.Equal(new[] { "StartRecording", "TakeThumbnail", "StopRecording" }, Everyplay.Calls);
			Assert.True(Active("GameEngine/replayPanel"));
			Assert.NotNull(engine.GetComponent<ReplayVideo>().mySpriteRenderer.sprite2D);   // the thumbnail
			Do("call GameEngine GameEngine.ViewMyVideo", "call GameEngine GameEngine.EveryplayHome", "call GameEngine GameEngine.ShareScreenshot");
			Assert.Equal(("1-6", S(1, 6), 1), ((string)Everyplay.Metadata["level"], (string)Everyplay.Metadata["level_name"], (int)Everyplay.Metadata["score"]));
			Assert.Equal(new[] { "PlayLastRecording", "ShowWithPath /feed/game" }, Everyplay.Calls.Where(c => !c.StartsWith("SetMetadata")).Skip(3));
			Assert.StartsWith("Media+image: Share Your Solution!", Assert.Single(SPShareUtility.Shared));
		}

		// GameEngine selects an ink by its button's name (Global.btnname) at the start, after erasing and after a retry.
		[Fact]
		public void TheFirstInkWithAnAmountIsSelectedAtTheStartAndStaysSelectedAfterErasingAndRetrying()
		{
			var level = new Level_EX();
			level.Init();
			level.nInkAmount[0] = 0;   // no white
			level.addObject(3, 10, 0);
			Play(6, data: level);
			Assert.False(Active("GameEngine/ToggleWhite"));
			Assert.True(Active("GameEngine/ToggleBlue/Shine"));
			Do("drag 300 400 500 300");
			Assert.True(Count("BlueInk(Clone)_0") > 5);
			Do("call GameEngine GameEngine.ToggleInk_temp GameEngine/ToggleGameEraser", "call GameEngine GameEngine.ToggleInk_temp GameEngine/ToggleGameEraser");
			Assert.True(Active("GameEngine/ToggleBlue/selectEffect_1"));
			Do("call GameEngine GameEngine.Restart_Fresh", "run 1", "drag 300 400 500 300");
			Assert.True(Count("BlueInk(Clone)_0") > 5);
			Assert.Equal("2", Text("GameEngine/ToggleBlue/Text"));
		}

		// HintRetry marks the retry to start with the hint; the hint is bought once, not again on every later retry.
		[Fact]
		public void ARetryWithTheHintSpendsOneItemAndLaterRetriesSpendNone()
		{
			Play(6, "1_2", before: () => { Data.pData.AddItem(0, 2); Global.bIsFirstHint = true; });
			PlayThrough("Spikes(Clone)_5");
			Do("call GameEngine GameEngine.HintRetry GameEngine/failHintTextBox", "run 1");
			Assert.True(Active("GameEngine/hintImage") && Data.pData.CheckHintPurchace(0, 5, 0));
			Assert.Equal(1, Data.pData.GetItemCount(0));
			PlayThrough("Spikes(Clone)_5");
			Do("call GameEngine GameEngine.Restart_Fresh", "run 1");
			Assert.Equal(1, Data.pData.GetItemCount(0));
		}
	}
}
