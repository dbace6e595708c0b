/*
 * Tests for the menus and story screens. They drive scenes through TestGame's text commands ("run"
 * seconds, "call", "press", "trigger", "key", "quit") and check scene names, label texts, sprite
 * names and active flags by object path, along with PlayerPrefs and Data.pData. Most tests begin
 * with Menu, which brings a new player to the main menu past the first level. A few call Fresh
 * directly to watch the start, the prologue or the update notice. EngineHost.Version is static
 * state shared between tests, so the test that changes it puts it back in a finally block.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
	// The menus and story screens, driven through the host's scene table against the server stand-in.
	public class ScreenTests
	{
		// A player past the tutorial (level 1-1 cleared with the given stars) on the main menu, the update notice closed.
		string Menu(short stars = 3)
		{
			// Fresh returns a folder string. Menu passes it on so a test can "quit" and call
			// Fresh(folder) to restart on the same saved data.
			string folder = Fresh();
			// Three seconds after the start the scene is Prologue (see the prologue test). Skip
			// leads from there to Main.
			Do("run 3", "call PrologueManager Prologue.Skip", "run 3");
			// The clear is saved before TouchStart. Without it TouchStart sends a new player to
			// the Loading screen for level 1-1 instead of the menu.
			Data.pData.SetLevelClear(0, 0, stars, 0);
			// Twelve seconds is when tapToStart shows in the TouchStart test. TouchStart then
			// opens the update notice, which is closed so the menu is free for input.
			Do("run 12", "call MainScene MainScene.TouchStart", "run 2", "press UI_Camera/UpdateNoticePopup(Clone)/UpdateNotice_Exit", "run 1");
			return folder;
		}

		/// <summary>
		/// This checks activeSelf, unlike PlayTests' activeInHierarchy, so a child under an
		/// inactive parent still counts as active. A missing path gives false.
		/// </summary>
		static bool Active(string path) => Find(path) != null && Find(path).activeSelf;
		/// <summary>
		/// Path prefix for the children of the settings popup under UI_Camera; the paths built from
		/// it end in a button or panel name.
		/// </summary>
		const string Settings = "UI_Camera/SettingPopup(Clone)/";

		[Fact]
		public void PrologueCaptionsStepWithNextSceneAndEscapeSkipsToMain()
		{
			Fresh();
			Do("run 3");
			Assert.Equal("Prologue", Scene);
			Assert.Equal(S(2, 1), Text("PrologueManager/prologueText"));
			// Each 16-second run waits out a caption's transition. NextScene moves to the second
			// caption and swaps Scenes0 for Scenes1.
			Do("call PrologueManager Prologue.NextScene", "run 16");
			Assert.Equal(S(2, 2), Text("PrologueManager/prologueText"));
			Assert.True(Active("PrologueManager/Scenes1"));
			Assert.False(Active("PrologueManager/Scenes0"));
			// The toggle's UnHideToggle is a second route to the next caption, reaching the third
			// caption text.
			Do("call next ToggleNext.UnHideToggle", "run 16");
			Assert.Equal(S(2, 3), Text("PrologueManager/prologueText"));
			Do("key Escape", "run 2");
			Assert.Equal("Main", Scene);
			Assert.Empty(EngineHost.Errors);
		}

		[Fact]
		public void TouchStartSendsANewPlayerToTheTutorialLevelThroughLoading()
		{
			Fresh();
			// This is Menu's path without the saved clear, so the player still counts as new at
			// TouchStart.
			Do("run 3", "call PrologueManager Prologue.Skip", "run 3", "run 12");
			Assert.True(Active("MainScene/tapToStart"));
			Assert.Equal(S(0, 34), Text("MainScene/txt_tapToStart"));
			// After 0.6 seconds the Loading scene shows 1-1's number, title, easy difficulty and a
			// gray first star, since no rating is saved; one more second reaches GameScene.
			Do("call MainScene MainScene.TouchStart", "run 0.6");
			Assert.Equal("Loading", Scene);
			Assert.Equal("1 - 1", Text("Loading/stageNum"));
			Assert.Equal(S(1, 1), Text("Loading/title"));
			Assert.Equal(S(0, 73), Text("Loading/txt_Difficulties"));
			Assert.Equal("Img_Diff_Indicator_Easy", Sprite("Loading/img_Difficulties"));
			Assert.Equal("Img_Star_Gray", Sprite("Loading/stars0"));
			// The file name is "chapter_level", the same form PlayTests builds as "1_" + level.
			Assert.Equal("1_1", Global.sCurrentFile);
			Assert.Empty(EngineHost.Errors);
			Do("run 1");
			Assert.Equal("GameScene", Scene);
			// The exit popup opened in a level goes on the level's popup stack, which its No pops.
			Do("call PopupManager PopupManager.ExitPopup", "press UI_Camera/ExitPopup(Clone)/btn_No", "run 1");
			Assert.Null(Find("UI_Camera/ExitPopup(Clone)"));
			// Once the popup is gone, Global.loadedObjects holds nothing.
			Assert.Empty(Global.loadedObjects);
		}

		[Fact]
		public void MainMenuShowsChapterLocksStaminaAndRefusesTheClosedChallenge()
		{
			Menu();
			Assert.Equal("3", Text("MainScene/totalRating"));
			Assert.Equal("3/54", Text("MainScene/Chapter_1/Rating/chapterRating0"));
			Assert.Equal("Btn_Area2_Locked", Sprite("MainScene/Chapter_2"));
			Assert.Equal("+10", Text("MainScene/staminaText"));   // 15 stamina, 5 slots
			Assert.True(Active("MainScene/overStamina"));
			Assert.Equal(S(3, 1), Text("StringManager/MainSceneString0"));

			// Triggering the snapper with Chapter_2 grows dot 1 to 1.4, so the dots count chapters
			// from zero.
			Do("trigger ScrollSnapping MainScene/Chapter_2");
			Assert.Equal(new Vector3(1.4f, 1.4f, 1.4f), Find("MainScene/chapterDots1").GetComponent<TweenScale>().to);

			// Chapter 2 refuses because chapter 1 has only 3 of its 54 stars, so the lock popup
			// shows its not-cleared panel.
			Do("call MainScene MainScene.OnClickChapter MainScene/Chapter_2");
			Assert.Equal(S(0, 11), Text("UI_Camera/AreaLockPopup(Clone)/AreaLockStrings4"));
			Assert.True(Active("UI_Camera/AreaLockPopup(Clone)/Area_NotClear"));
			Do("press UI_Camera/AreaLockPopup(Clone)/Area_btn_Exit", "run 1");
			Assert.Null(Find("UI_Camera/AreaLockPopup(Clone)"));

			// Challenge mode is closed as well: a notice opens and LevelType stays 0 (adventure).
			Do("call MainScene MainScene.ChangeGameMode MainScene/btn_Challenge");
			Assert.Equal(S(0, 58), Text("UI_Camera/NoticePopup(Clone)/txt_Description"));
			Assert.Equal(0, Global.LevelType);
			Do("press UI_Camera/NoticePopup(Clone)/btn_Yes", "run 1");

			Do("call MainScene MainScene.OnClickChapter MainScene/Chapter_1", "run 1");
			Assert.Equal("LevelSelect", Scene);
			Assert.Empty(EngineHost.Errors);
		}

		[Fact]
		public void LevelSelectListsTheChapterWithLocksStarsStaminaBackAndStoryReplay()
		{
			// With 1-1 cleared on 2 stars, the first button shows two lit stars and one gray star,
			// and level 2 is open.
			Menu(2);
			Do("call MainScene MainScene.OnClickChapter MainScene/Chapter_1", "run 2");
			// The level buttons are the LevelButton components among UI_Camera's direct children.
			var buttons = Find("UI_Camera").transform.Cast<Transform>().Select(t => t.GetComponent<LevelButton>()).Where(b => b != null).ToArray();
			Assert.Equal(18, buttons.Length);   // the chapter's 18 level files
			// Only the cleared level and the one after it are unlocked; buttons 2 to 17 are
			// locked.
			Assert.Equal(Enumerable.Range(0, 18).Select(i => i < 2), buttons.Select(b => b.unlocked));
			Assert.Equal("1", buttons[0].LevelText.text);
			Assert.Equal(new[] { "Img_Star", "Img_Star", "Img_Star_Gray" }, new[] { buttons[0].Star1, buttons[0].Star2, buttons[0].Star3 }.Select(s => s.GetComponent<UISprite>().spriteName));
			Assert.True(buttons[2].img_Lock.activeSelf);
			Assert.Equal("2/54", Text("LevelManager/chapterRating"));
			Assert.Equal(S(3, 4), Text("LevelManager/chapterTitle"));

			// The story replay opened from level select returns there on Skip, not to Main.
			Do("call LevelManager LevelManager.StoryScene", "run 1");
			Assert.Equal("Prologue", Scene);
			Do("call PrologueManager Prologue.Skip", "run 2");
			Assert.Equal("LevelSelect", Scene);
			Do("call LevelManager LevelManager.Back", "run 1");
			Assert.Equal("Main", Scene);
			Assert.False(Active("MainScene/tapToStart"));   // back from a level screen: no intro

			Do("call MainScene MainScene.OnClickChapter MainScene/Chapter_1", "run 2");
			// Stamina is drained to zero through UseStamina. The press then stays on LevelSelect
			// with the lack-of-stamina popup, and one added point lets the same press load.
			for (int i = Data.pData.GetStamina(); i > 0; i--) Data.pData.UseStamina();
			Do("press UI_Camera/levelbutton(Clone)/LevelButton", "run 1");
			Assert.Equal("LevelSelect", Scene);
			Assert.Equal(S(0, 62), Text("UI_Camera/LackStamina(Clone)/LackStamina_Title"));
			Data.pData.AddStamina(1);
			Do("press UI_Camera/levelbutton(Clone)/LevelButton", "run 0.6");
			Assert.Equal("Loading", Scene);
			Assert.Equal(new[] { "Img_Star", "Img_Star" }, new[] { 0, 1 }.Select(i => Sprite("Loading/stars" + i)));
			// Pressing a level button records it in PlayerPrefs as the latest stage, 1 here.
			Assert.Equal(1, PlayerPrefs.GetInt("LatestPlayStage"));
			Assert.Empty(EngineHost.Errors);
		}

		[Fact]
		public void LoadEditorGoesThroughLoadingToTheMapEditorAndExitGameQuits()
		{
			Menu();
			// The editor goes through the same Loading scene, which shows "MapEditor" as the stage
			// and an empty title.
			Do("call MainScene MainScene.LoadEditor", "run 0.6");
			Assert.Equal("MapEditor", Text("Loading/stageNum"));
			Assert.Equal(string.Empty, Text("Loading/title"));
			Do("run 1");
			Assert.Equal("MapEditor", Scene);

			// Menu is called again to restart from a fresh player before ExitGame, which sets the
			// host's quit flag.
			Menu();
			Do("call MainScene MainScene.ExitGame");
			Assert.True(EngineHost.QuitRequested);
		}

		[Fact]
		public void StoriesAndThePrologueReplayFromTheSettingsStoryListAndReturnToIt()
		{
			Menu();
			// Settings, then the options menu, then the prologue button opens the story list that
			// ViewStory's index picks from.
			Do("call PopupManager PopupManager.Settings", "press " + Settings + "Setting_btn_Setting", "press " + Settings + "Setting_btn_Prologue", "run 1");
			Do("call PopupManager PopupManager.ViewStory 0", "run 1");
			Assert.Equal("Prologue", Scene);
			Do("call PrologueManager Prologue.Skip", "run 2");
			Assert.Equal("Main", Scene);
			Assert.True(Active(Settings + "StoryChapters"));

			// Index 2 opens StoryScene and marks it as viewed in two places: bViewStories[1] and
			// the "ChapterStory_2" pref.
			Do("call PopupManager PopupManager.ViewStory 2", "run 1");
			Assert.Equal("StoryScene", Scene);
			Assert.Equal(S(3, 8), Text("StoryScene/ChapterName"));
			Assert.Equal(S(15, 6), Text("StoryScene/Dialogue"));
			Assert.Equal(1, Global.bViewStories[1]);
			Assert.Equal(1, PlayerPrefs.GetInt("ChapterStory_2"));
			Do("run 2");
			Assert.True(Active("StoryScene/Stories1"));
			// Change moves to the next dialogue line. End returns to Main with the story list
			// still open.
			Do("call StoryScene StoryStringManager.Change", "run 1");
			Assert.Equal(S(15, 7), Text("StoryScene/Dialogue"));
			Do("call StoryScene StoryStringManager.End", "run 2");
			Assert.Equal("Main", Scene);
			Assert.True(Active(Settings + "StoryChapters"));
			Assert.Empty(EngineHost.Errors);
		}

		[Fact]
		public void CreditsScrollAndExitReturnsToTheSettings()
		{
			Menu();
			Do("call PopupManager PopupManager.Settings", "press " + Settings + "Setting_btn_Setting", "press " + Settings + "Setting_btn_Credit", "run 1");
			Assert.Equal("Credit", Scene);
			Assert.Equal(S(9, 1), Text("CreditManager/Credits0"));
			var end = Find("CreditManager/end").transform;
			// The end marker's starting height is taken before the run, so the change measures two
			// seconds of scrolling.
			float start = end.localPosition.y;
			Do("run 2");
			Assert.InRange(end.localPosition.y - start, 2.3f, 2.5f);   // 1.2 a second
			Do("call CreditManager CreditManager.Exit CreditManager/closeButton", "run 1");
			Assert.Equal("Main", Scene);
			Assert.True(Active(Settings + "SettingMenu2"));   // back on the options
			Assert.Empty(EngineHost.Errors);
		}

		[Fact]
		public void SettingsShowTheProfileSaveTheOptionsAndChangeTheLanguage()
		{
			string folder = Menu();
			Data.pData.playData["TotalPlayed"] = 90000;   // 25 hours
			Do("call PopupManager PopupManager.Settings", "press " + Settings + "Setting_btn_Profile");
			Assert.True(Active(Settings + "SettingMenu1"));
			Assert.Equal("0", Text(Settings + "totalClearStage"));
			// 90000 seconds is exactly 25h 0m. Only the hours and minutes are checked, so seconds
			// played during the test do not matter.
			Assert.StartsWith("25h:00m:", Text(Settings + "totalPlayTime"));
			Do("press " + Settings + "Setting_btn_ProfileBack", "run 1", "press " + Settings + "Setting_btn_Setting");
			Assert.False(Active(Settings + "SettingMenu1"));
			Assert.Equal(S(0, 44) + Data.pData.GetUUID(), Text(Settings + "Setting_txt_UserInformation"));
			// Each toggle is pressed once from its default. BGM, SFX and Push end off while Record
			// ends on, so Record starts off. Their pref keys differ from the button names: Record
			// is "Recording", Push is "Notification".
			foreach (var b in new[] { "BGM", "SFX", "Record", "Push" }) Do("press " + Settings + "Setting_btn_" + b);
			Assert.Equal("Btn_Setting_Off", Sprite(Settings + "Setting_btn_BGM"));
			Assert.Equal(new[] { "False", "False", "True", "False" }, new[] { "BGM", "SFX", "Recording", "Notification" }.Select(k => PlayerPrefs.GetString(k)));
			Assert.False(MainSound.BGM.enabled);
			Do("press " + Settings + "Resolution_Low");
			Assert.Equal("Btn_option_medium_round_on", Sprite(Settings + "Resolution_Low"));
			// The Low button stores 2 as the resolution.
			Assert.Equal(2, PlayerPrefs.GetInt("Resolution"));

			Do("press " + Settings + "Setting_btn_Contact");
			Assert.StartsWith("mailto:", EngineHost.OpenedUrls.Last());
			// After the Twitter share and three seconds the cash reads 30 and the share reward
			// panel is hidden. The reward's own popup is closed with Yes.
			Do("press " + Settings + "Setting_btn_Share", "press " + Settings + "btn_ShareTwitter", "run 3");
			Assert.Equal(30, Data.pData.GetCash());
			Assert.False(Active(Settings + "ShareReward"));
			Do("press UI_Camera/GetPopup(Clone)/btn_Yes", "run 1");

			// The first language button stores language 1 and reloads the scene. The tap-to-start
			// label, S(0, 34) before, now comes from that language's table.
			Do("press " + Settings + "Setting_btn_Language", "press " + Settings + "Setting_btn_Languages0", "run 2");
			Assert.Equal(1, PlayerPrefs.GetInt("Language"));
			Assert.Equal("T0_34", Text("MainScene/txt_tapToStart"));   // table of language 1
			Assert.Equal("한국어", Text(Settings + "Setting_txt_Language"));   // the reloaded scene reopened the options
			Assert.Empty(EngineHost.Errors);

			// After a restart: the exit popup's promotions (language 1) open their links, the options show the saved music.
			Do("quit");
			// Restarting on the same folder keeps the saved language and the BGM and SFX choices
			// made above.
			Fresh(folder);
			// Escape on the start screen opens the exit popup. Its two promotion buttons each open
			// a different Play Store app page.
			Do("run 3", "key Escape", "press UI_Camera/ExitPopup(Clone)/btn_Promotion_1", "press UI_Camera/ExitPopup(Clone)/btn_Promotion_2");
			Assert.Equal(2, EngineHost.OpenedUrls.Distinct().Count(u => u.StartsWith("https://play.google.com/store/apps/details?id=")));
			Do("press UI_Camera/ExitPopup(Clone)/btn_No", "run 1", "call PopupManager PopupManager.Settings", "press " + Settings + "Setting_btn_Setting");
			Assert.Equal(("Btn_Setting_Off", "Btn_Setting_Off"), (Sprite(Settings + "Setting_btn_BGM"), Sprite(Settings + "Setting_btn_SFX")));
		}

		[Fact]
		public void UpdateNoticeRemembersDoNotAskAndEscapeOpensTheExitPopup()
		{
			Fresh();
			Do("run 3", "call PrologueManager Prologue.Skip", "run 3");
			Data.pData.SetLevelClear(0, 0, 3, 0);
			// This is Menu's path stopped one second after TouchStart, so the update notice is
			// still open.
			Do("run 12", "call MainScene MainScene.TouchStart", "run 1");
			const string notice = "UI_Camera/UpdateNoticePopup(Clone)/";
			Assert.Equal(S(0, 61), Text(notice + "UpdateNotice_Ask"));
			Assert.Equal("spr_En", Find("UI_Camera/UpdateNoticePopup(Clone)").GetComponent<UpdateNotice>().img.sprite2D.name);
			// Ticking the check box saves "DoNotAsk" as "True" and shows the check mark.
			Do("press " + notice + "UpdateNotice_CheckButton");
			Assert.True(Active(notice + "UpdateNotice_CheckButton/Check"));
			Assert.Equal("True", PlayerPrefs.GetString("DoNotAsk"));
			Do("press " + notice + "UpdateNotice_Exit", "run 1");

			// Escape opens the exit popup. No closes it without quitting; a second Escape and Yes
			// set the quit flag.
			Do("key Escape");
			Assert.Equal(S(0, 9), Text("UI_Camera/ExitPopup(Clone)/txt_Description"));
			Do("press UI_Camera/ExitPopup(Clone)/btn_No", "run 1");
			Assert.Null(Find("UI_Camera/ExitPopup(Clone)"));
			Assert.False(EngineHost.QuitRequested);
			Do("key Escape", "press UI_Camera/ExitPopup(Clone)/btn_Yes");
			Assert.True(EngineHost.QuitRequested);
		}

		[Fact]
		public void ANewerClientOnTheServerHoldsTheStartOnTheNewVersionNotice()
		{
			EngineHost.Version = "0.9";   // the server stand-in names 1.0
			// The finally block restores the version even when an assertion fails, since every
			// later Fresh would otherwise stop at this notice.
			try
			{
				Fresh();
				Do("run 3", "run 3");
				// After six seconds the start is still on PreLoad, where a matching version would
				// have reached the Prologue.
				Assert.Equal("PreLoad", Scene);
				Assert.Equal(S(0, 46), Text("UI_Camera/NoticePopup(Clone)/txt_Description"));
				Do("press UI_Camera/NoticePopup(Clone)/btn_Yes");
				// Yes on the new-version notice opens a Play Store page.
				Assert.Contains("play.google.com", EngineHost.OpenedUrls.Last());
			}
			finally { EngineHost.Version = "1.0"; }
		}

		// Chapters open when the one before is fully cleared; the challenge mode when chapter 5 is.
		[Fact]
		public void ChaptersAndTheChallengeModeOpenWhenTheChapterBeforeIsCleared()
		{
			// Every level of chapters 1 to 5 is cleared with 3 stars, using
			// chapterLevelCount[c][0] as the level count. That gives 5 × 18 × 3 = 270 stars in
			// all, the total checked below.
			Menu();
			for (int c = 0; c < 5; c++)
				for (int l = 0; l < Global.chapterLevelCount[c][0]; l++) Data.pData.SetLevelClear(c, l, 3, 0);
			Do("call MainScene MainScene.ChangeGameMode MainScene/btn_Adventure");   // same mode: nothing changes
			Assert.Equal("Btn_Area2_Locked", Sprite("MainScene/Chapter_2"));
			Do("call MainScene MainScene.ChangeGameMode MainScene/btn_Challenge");
			Assert.Null(Find("UI_Camera/NoticePopup(Clone)"));
			// Challenge mode now opens without the notice and saves LevelType 1; switching back to
			// Adventure sets Global.LevelType to 0.
			Assert.Equal(1, PlayerPrefs.GetInt("LevelType"));
			Assert.True(Active("MainScene/Challenge_TotalStar"));
			Assert.Equal("0/54", Text("MainScene/challengeChapters0/Rating/challengeChapterRating0"));
			Do("call MainScene MainScene.ChangeGameMode MainScene/btn_Adventure");
			Assert.Equal(0, Global.LevelType);
			// Chapter 5 shows its unlocked sprite because chapter 4 is fully cleared.
			Assert.Equal("Btn_Area5", Sprite("MainScene/Chapter_5"));
			Assert.Equal("270", Text("MainScene/totalRating"));
		}

		// The meter dims the spent slots from the first, lights them all at the maximum and shows the surplus above it.
		[Fact]
		public void StaminaMeterDimsSpentSlotsAndShowsTheSurplus()
		{
			Menu();
			for (int i = 0; i < 12; i++) Data.pData.UseStamina();   // 3 left
			EngineHost.SetFocus(false);
			Do("run 0.1");
			// With 3 of 5 slots filled, slots 0 and 1 dim to alpha 0.5 while slots 2 to 4 stay at
			// 1. With no surplus, the over-maximum label is hidden.
			Assert.Equal(new[] { 0.5f, 0.5f, 1f, 1f, 1f }, Enumerable.Range(0, 5).Select(i => Find("MainScene/staminas" + i).GetComponent<UISprite>().color.a));
			Assert.False(Active("MainScene/staminas0/Glow"));
			Assert.False(Active("MainScene/overStamina"));
			Data.pData.AddStamina(1);   // one point charged: its slot lights
			Do("run 0.1");
			Assert.Equal(1f, Find("MainScene/staminas1").GetComponent<UISprite>().color.a);
			Assert.Equal(0.5f, Find("MainScene/staminas0").GetComponent<UISprite>().color.a);
			// Four more points bring stamina from 4 to 8, three above the five slots, so the meter
			// shows "+3".
			Data.pData.AddStamina(4);
			Do("run 0.1");
			Assert.True(Active("MainScene/overStamina"));
			Assert.Equal("+3", Text("MainScene/staminaText"));
		}
	}
}
