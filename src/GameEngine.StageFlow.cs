/*
 * Runs the lifecycle of one stage: retrying it in place, removing drawn strokes and refunding ink,
 * moving on to the next level or chapter, leaving for the level select or the editor, and showing
 * the clear and fail results. The methods share state on GameEngine and Global: static flags such
 * as stageClear, playerDeath and bGameStart, the star list nStars, the stroke lists gStrokes and
 * StrokeRenderers, the ink counts ink_cnt, and the level held in Global.activeLevel. Order matters
 * in several places. ResetMap logs the last attempt's outcome before it clears those flags.
 * NextLevel loads the next level data before StartNextLevel fades and reloads the game scene.
 * StageClear starts ResultStarAnimation, which reads nStars.Count after its delays.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using Firebase.Analytics;
using Assets.Scripts;

public partial class GameEngine : MonoBehaviour
{

		/// <summary>
		/// Rebuilds the current level for a retry without reloading the scene. It logs the retry,
		/// destroys the map objects, fox and fire, resets every UI and power-up flag, then lays the
		/// level out again from Global.activeLevel.
		/// </summary>
		public void ResetMap()
		{		
				loadedObjects.Clear();

				// LevelType 0 logs under a "Chapter:" prefix and 1 under "ChallengeChapter:"; any
				// other value logs nothing.
				if (Global.LevelType == 0)
				{
						// The event is picked from flags that still hold the previous attempt's
						// result, and stageClear takes priority over playerDeath. Both flags are
						// set to false further down, so moving this logging below that point would
						// log every retry as a plain one.
						if (GameEngine.stageClear)
								Global.FirebaseLog("Game", "Stage_Clear_Retry", "Chapter: " + getStageString());
						else if (GameEngine.playerDeath)
								Global.FirebaseLog("Game", "Stage_Fail_Retry", "Chapter: " + getStageString());
						else
								Global.FirebaseLog("Game", "Stage_Retry", "Chapter: " + getStageString());
						if (bHintOn)
								Global.FirebaseLog("Goods", "Stage_Retry_Use_Hint", "Chapter: " + getStageString());
				}
				else if(Global.LevelType == 1)
				{
						if (GameEngine.stageClear)
								Global.FirebaseLog("Game", "Stage_Clear_Retry", "ChallengeChapter: " + getStageString());
						else if (GameEngine.playerDeath)
								Global.FirebaseLog("Game", "Stage_Fail_Retry", "ChallengeChapter: " + getStageString());
						else
								Global.FirebaseLog("Game", "Stage_Retry", "ChallengeChapter: " + getStageString());
						if (bHintOn)
								Global.FirebaseLog("Goods", "Stage_Retry_Use_Hint", "ChallengeChapter: " + getStageString());
				}
				// Retries count toward the fail hint, an interval ad and the saved "TotalRetries"
				// value before the board is rebuilt.
				CheckFailHint();
				Global.pTP_ADMOB.ShowIntervalAD();
				Data.SaveData("TotalRetries");
				// HomeButton pauses at timeScale 0, so a retry from the pause menu has to resume
				// time here.
				Time.timeScale = 1f;
				
		Physics2D.gravity = new Vector2(0, -9.81f);

				// ToggleCamera is called only while one of the two camera modes is active.
				if(Global.nMode == Global.Mode.Game_Camera || Global.nMode == Global.Mode.MapEditor_Edit_Camera)
						ToggleCamera();

        // Map objects are destroyed before the list is cleared, because clearing it first would
        // drop the references this loop needs.
        foreach (GameObject obj in gMapObjects) {
            Destroy(obj);
        }

        gMapObjects.Clear();

        triggerMap.Clear();

        bCloneBars.Clear();

        Destroy(GameEngine.Fox.gameObject);
		
				Destroy(FoxFire);
	
        nStars.Clear();

        bGameStart = false;
        playerDeath = false;
        stageClear = false;
				bDraw = true;
				
				bResultFade = false;

				// The fox fire is shown only when there is ink. The next check then hides it for
				// chapter 1 of normal levels whatever the ink.
				if(totalInk > 0)
						Fox_Fire.SetActive(true);

				if(Global.selectedChapter == 1 && Global.LevelType == 0)
						Fox_Fire.SetActive(false);

        CameraMove(true);

        ResultClear.SetActive(false);
        ResultFail.SetActive(false);
			
				//Initial Variable//
				bSpeed = false;
				// The sprite name and all four button states are set, so the speed button shows
				// its first state however it is touched.
				speedButton.GetComponent<UISprite>().spriteName = "Btn_Speed_1";
				speedButton.normalSprite = "Btn_Speed_1";
				speedButton.hoverSprite = "Btn_Speed_1";
				speedButton.pressedSprite = "Btn_Speed_1";
				speedButton.disabledSprite = "Btn_Speed_1";
				for(int idx = 0; idx < menuButtons.Length; idx++)
						menuButtons [idx].GetComponent<UIButton>().enabled = true;
				for (int idx =0; idx < playButtons.Length; idx++)
						playButtons[idx].GetComponent<UIButton>().enabled = true;
				//Set Phase
				playPhase.SetActive(bGameStart);
				drawPhase.SetActive(true);

				//Initial Position	
				drawPhase.GetComponent<UIPanel>().alpha = 1;
				playPhase.GetComponent<TweenAlpha>().ResetToBeginning();
				drawPhase.GetComponent<TweenAlpha>().ResetToBeginning();

				// The retry selector is hidden and its alpha set to 0, so it fades in from fully
				// transparent the next time it appears.
				SelectRetry.SetActive(false);
				SelectRetry.GetComponent<UIPanel>().alpha = 0;
				selectEffect_2.SetActive(false);
				selectEffect_3.SetActive(false);
				selectEffect_4.SetActive(false);
				  
				bmenuOpen = false;
				bRainbow = false;
				bMagnet = false;
				bShield = false;
				rainbowOpen = false;
				bSelectedRainbow = false;
				bFinishStaminaEffect = false;
				// rainbowButtons follows rainbowOpen, which was just set to false.
				rainbowButtons.SetActive(rainbowOpen);
				time = 0.1f;
				//Set Visual Payoff//
				hintTextBox.gameObject.SetActive(false);
				failHintTextBox.ResetToBeginning();
				failHintTextBox.enabled = true;

				ResultClear.GetComponent<TweenAlpha>().ResetToBeginning();
				ResultClear.GetComponent<TweenAlpha>().enabled = true;
				ResultFail.GetComponent<TweenAlpha>().ResetToBeginning();
				ResultFail.GetComponent<TweenAlpha>().enabled = true;
				
				// The stars go back to gray with their animators off, so the next clear animates
				// them from empty.
				starUI_1.gameObject.GetComponent<Animator>().enabled = false;
				starUI_2.gameObject.GetComponent<Animator>().enabled = false;
				starUI_3.gameObject.GetComponent<Animator>().enabled = false;
				resultStarAnim_1.enabled = false;
				resultStarAnim_2.enabled = false;
				resultStarAnim_3.enabled = false;
				resultStarUI_1.spriteName = "Img_Star_Gray";
				resultStarUI_2.spriteName = "Img_Star_Gray";
				resultStarUI_3.spriteName = "Img_Star_Gray";
				playPhaseRetry.enabled = true;
				// The chapter reward panel gets its alpha, position and timer reset so it can play
				// again from the start.
				ChapterReward_Panel.alpha = 0;	
				ChapterReward_Pos.position = new Vector3(0, 125, 0);
				ChapterReward_Panel.GetComponent<ChapterReward>().CalculateTime = 0;

				//Initial Tutorial//
				if(bTutorial)
						tutorialManager.Restart();
				//Initial Guide//
			
				if(guideStage)
						GuideImage.gameObject.SetActive(true);
				
				Everyplay.StopRecording();
				// RemoveStroke lowers nCloneMax when a yellow, green or orange rainbow stroke is
				// erased, and this line restores the level's value.
				nCloneMax = Global.activeLevel.nCloneCount;	
				// GoalTrigger is destroyed only if it exists, so a reset before any goal was
				// created does not fail here.
				if(GoalTrigger != null)
						Destroy(GoalTrigger.gameObject);

				// Builds the board again from the level data; the ink selection that follows
				// depends on the buttons this leaves in place.
				loadlayout(Global.activeLevel);
				// btnname is set to the current ink's button name before ToggleInk, so the current
				// ink stays selected after the rebuild.
				Global.btnname = buttons[nCurrentInk].name;
				ToggleInk();
				black.enabled = true;

				// For players who have not purchased the game, the banner flags are cleared and
				// the banner is hidden. Exit repeats the same steps.
				if(!Data.pData.PurchasedGame()){
						Global.bInGameBanner = false;	
						Global.isShowBanner = false;
						adMob.HideBanner();
						BannerAD.SetActive(Global.isShowBanner);		
				}
				// Re-evaluates the reward ad button after each reset, since the cooldown and
				// stamina may have changed.
				CheckReawrdAD();
				// When a hint was used for this retry, it is applied again to the rebuilt board.
				if(bHintRetry)
						UseHint();
				// Chapter and level are 1-based in Global and passed 0-based here. For example,
				// chapter 2 level 5 checks indices 1 and 4. The flash starts only while the hint
				// for this stage is unpurchased.
				if(!Data.pData.CheckHintPurchace(Global.selectedChapter - 1, Global.selectedLevel - 1, Global.LevelType))
						StartCoroutine("HintFlash");
				// Stops the ResultStamina coroutine that StageClear starts by name. Stopping by
				// string works only on a coroutine that was started by the same string.
				if(Global.nMode == Global.Mode.Game && !Data.pData.IsInfStamina() && bHintAble)
						StopCoroutine("ResultStamina");
				// The popup is found by the name Unity gives its instance. While it is open,
				// drawing stays disabled.
				if(GameObject.Find("HintADPopup(Clone)") != null)
						bDraw = false;
		}
		/// <summary>
		/// Waits 30 seconds of scaled time, so the wait does not progress while the game is paused
		/// at timeScale 0, and then lights the glow on menuButtons[2].
		/// </summary>
		IEnumerator HintFlash()
		{
				yield return new WaitForSeconds(30);
				// ResetMap starts this coroutine on every retry, so several can be waiting at
				// once. The flag keeps the glow from being set again while bFlashHint stays true.
				if(!bFlashHint)
				{
						menuButtons[2].transform.FindChild("Glow").gameObject.SetActive(true);
						bFlashHint = true;
				}
		}

		/// <summary>
		/// Removes every drawn stroke and refills each ink from the level's starting amounts.
		/// </summary>
		public void ClearStrokes()
		{
				foreach (List<GameObject> strokes in gStrokes) 
				{
						foreach (GameObject stroke in strokes) {
								Destroy(stroke);
						}
				}
				// gStrokes, StrokeRenderers and bCloneCount are cleared together, so indices stay
				// aligned across the three lists.
				gStrokes.Clear();
				StrokeRenderers.Clear();
				bCloneCount.Clear();


				// Each ink slot is copied from nInkAmount at the same index. For example, an
				// amount of 4 for a slot means 4 strokes of that ink are available again.
				for (int idx = 0; idx < ink_cnt.Length; idx++)
						ink_cnt [idx] = Global.activeLevel.nInkAmount [idx];
		}
		/// <summary>
		/// Erases the stroke group at index. type is the stroke object's name with Unity's
		/// "(Clone)" suffix, and an unknown name changes nothing. An ordinary stroke refunds one
		/// unit of its ink. The rainbow stroke refunds nothing and sets bEraseRainbow instead.
		/// </summary>
		public static void RemoveStroke (string type, int index)
		{
				bool bactive = false;
				switch (type) {
				// Example: erasing a "BlueInk(Clone)" stroke at index 3 while nRainbowID is 5 adds
				// one to the blue count. If nRainbowID were 3, it would set bEraseRainbow, and
				// nRainbowID would then become -1.
				case "BlackInk(Clone)":

						if (index != nRainbowID) {
								ink_cnt [(int)Global.Ink.BLACK]++;
						} else {
								bEraseRainbow = true;
						}
						bactive = true;
						break;

				case "BlueInk(Clone)":

						if (index != nRainbowID) {
								ink_cnt [(int)Global.Ink.BLUE]++;
						} else {
								bEraseRainbow = true;
						}
						bactive = true;
						break;

				case "RedInk(Clone)":
						if (index != nRainbowID) {
								ink_cnt [(int)Global.Ink.RED]++;
						} else {
								bEraseRainbow = true;
						}
						bactive = true;
						break;
				// For yellow, green and orange, erasing the rainbow stroke also lowers nCloneMax
				// by one.
				case "YellowInk(Clone)":

						if (index != nRainbowID) {
								ink_cnt [(int)Global.Ink.YELLOW]++;
						} else {
				nCloneMax--;
								bEraseRainbow = true;
						}
						bactive = true;
						break;
				case "GreenInk(Clone)":
						if (index != nRainbowID) {
								ink_cnt [(int)Global.Ink.GREEN]++;
						} else {
				nCloneMax--;
								bEraseRainbow = true;
						}
						bactive = true;
						break;
				case "OrangeInk(Clone)":
						if (index != nRainbowID) {
								ink_cnt [(int)Global.Ink.ORANGE]++;
						} else {
				nCloneMax--;
								bEraseRainbow = true;
						}
						bactive = true;
						break;
				}

				// Strokes are destroyed only for a recognised type, so an unknown name leaves
				// gStrokes untouched.
				if (bactive) {
						if (index == nRainbowID) {
								// nRainbowID is cleared only after the switch, so every case above
								// still compares against the old id.
								nRainbowID = -1;
						}

						foreach (GameObject stroke in gStrokes [index]) {
							Destroy(stroke);
						}
			
			// The entry is emptied and its renderer set to null rather than removed, which keeps
			// every other stroke's index unchanged.
			gStrokes [index].Clear ();
			StrokeRenderers [index] = null;

					}
		}

		/// <summary>
		/// Fades the screen to opaque over fadeDuration, shows an interval ad and reloads the game
		/// scene. The caller must already have set Global.activeLevel.
		/// </summary>
		IEnumerator StartNextLevel()
		{
				TweenAlpha.Begin(fade.gameObject, fadeDuration, 1.0f);
				yield return new WaitForSeconds(fadeDuration);

				Global.pTP_ADMOB.ShowIntervalAD();

				if(Global.LevelType == 0)
				{
						// Only normal levels set their terrain from the chapter, 0-based;
						// challenge levels keep what the loaded level holds.
						Global.activeLevel.nTerrain = Global.selectedChapter - 1;
				}

				SceneManager.LoadScene("GameScene");
		}

		/// <summary>
		/// Moves on after a clear. The last level of the last normal chapter shows the ending
		/// story. Otherwise it needs stamina or infinite stamina. The level count comes from the
		/// table of the level type, and the last challenge chapter leads to no next chapter.
		/// </summary>
		public void NextLevel(GameObject pressed)
		{
				// maxChapter is the number of chapters in the table for the level type. Any other
				// type leaves it at 0.
				int maxChapter = 0;
				if(Global.LevelType == 0)
						maxChapter = Global.chapterLevelCount.Length;
				else if(Global.LevelType == 1)
						maxChapter = Global.challengeLevelCount.Length;
				// Each chapter row keeps its last level number at [0]. For example, with 18 there,
				// levels 1 to 17 advance within the chapter and level 18 moves on to the next
				// chapter.
				int[][] levelCount = Global.LevelType == 1 ? Global.challengeLevelCount : Global.chapterLevelCount;
				///////////////////////////////
				
				//Last level of sequence//
				if(Global.selectedChapter == maxChapter && Global.selectedLevel == 18 && Global.LevelType == 0)
				{
						Global.bViewStoryPopup = false;
						Global.bViewStoryGameScene = true;
						popupManager.ViewStory(5);
				}
				/////////////////////////
				
				//Check Stamina//
				else if(Data.pData.GetStamina() > 0 || Data.pData.IsInfStamina())
				{
							// Example: chapter 3, level 7 becomes level 8, and the file "3_8" is
							// loaded.
							if(Global.selectedLevel < levelCount[Global.selectedChapter - 1][0])
							{
									pressed.GetComponent<ButtonSFX>().OnClick();
									pressed.GetComponent<UIButton>().enabled = false;
									Global.selectedLevel++;
									if(Global.LevelType == 0)
									{
											Global.nLatestStage = Global.selectedLevel;
											PlayerPrefs.SetInt("LatestPlayStage", Global.nLatestStage);
									}
									else if(Global.LevelType == 1)
									{
											Global.nLatestChallengeStage = Global.selectedLevel;
											PlayerPrefs.SetInt("LatestPlayStage_Ch", Global.nLatestChallengeStage);
									}
									// Level files are named "chapter_level".
									string Filename = Global.selectedChapter + "_" + Global.selectedLevel;
									Global.activeLevel = (Level_EX)Level_IO.LoadLevel_Game(Filename);
									loadedObjects.Clear();
									StartCoroutine(StartNextLevel());

							} 
							else if(Global.selectedLevel == levelCount[Global.selectedChapter - 1][0] && Global.selectedChapter < maxChapter)
							{

									pressed.GetComponent<ButtonSFX>().OnClick();
									pressed.GetComponent<UIButton>().enabled = false;
									Global.selectedChapter++;
									// "LatestChapter" is saved for both level types; the
									// type-specific keys follow.
									PlayerPrefs.SetInt("LatestChapter", Global.selectedChapter);
									if(Global.LevelType == 0)
									{
											Global.nLatestChapter = Global.selectedChapter;
											PlayerPrefs.SetInt("LatestPlayChapter", Global.nLatestChapter);
											Global.selectedLevel = 1;
											Global.nLatestStage = Global.selectedLevel;
											PlayerPrefs.SetInt("LatestPlayStage", Global.nLatestStage);
									}
									else if(Global.LevelType == 1)
									{
											Global.nLatestChallengeChapter = Global.selectedChapter;
											PlayerPrefs.SetInt("LatestPlayChallengeChapter", Global.nLatestChallengeChapter);
											Global.selectedLevel = 1;
											Global.nLatestChallengeStage = Global.selectedLevel;
											PlayerPrefs.SetInt("LatestPlayStage_Ch", Global.nLatestChallengeStage);
									}
									string Filename = Global.selectedChapter + "_" + Global.selectedLevel;
									Global.activeLevel = (Level_EX)Level_IO.LoadLevel_Game(Filename);
									loadedObjects.Clear();
									// After the increment, selectedChapter - 2 is the chapter just
									// finished. For example, going from chapter 2 to 3 checks
									// bViewStories[1] and shows story 2. The story path does not
									// start StartNextLevel here.
									if(Global.bViewStories[Global.selectedChapter - 2] == 0 && Global.LevelType == 0)
									{
											Global.bViewStoryGameScene = true;
											popupManager.ViewStory(Global.selectedChapter - 1);
									}
									else
								StartCoroutine(StartNextLevel());

							}
				}
				//Lack of Stamina//
				else // if left Stamina <= 0
				{
						// Without stamina only the popup is shown, and the selection stays as it
						// was.
						popupManager.LackStaminaPopup();
				}
				//////////////////

		}

		/// <summary>
		/// Fades out and shows an interval ad. Game and Game_Camera return to the level select with
		/// the mode set back to Game; every other mode returns to the editor in edit mode.
		/// </summary>
		IEnumerator StartExit()
		{
				TweenAlpha.Begin (fade.gameObject, fadeDuration, 1.0f);
				yield return new WaitForSeconds (fadeDuration);

				Global.pTP_ADMOB.ShowIntervalAD ();

				if (Global.nMode == Global.Mode.Game || Global.nMode == Global.Mode.Game_Camera) {
						Global.nMode = Global.Mode.Game;
						SceneManager.LoadScene ("LevelSelect");
				} else {
						Global.nMode = Global.Mode.MapEditor_Edit;
						SceneManager.LoadScene ("MapEditor");
				}
		}

	/// <summary>
	/// Opens the pause popup: it stops time, closes the eraser, blocks drawing and syncs the
	/// popup's toggles and labels with the current settings.
	/// </summary>
	public void HomeButton()
	{
		HomePopup.transform.FindChild("btn_Close").GetComponent<UIButton>().enabled = true;
		loadedObjects.Add(HomePopup);
		audiosource.loop = false;
		// Time is stopped here and restored by ResetMap or Exit.
		Time.timeScale = 0f;
		EraseClose();
		bDraw = false;
		retryModeCheck_Menu.SetActive(selectRetry);

		// Each sound toggle gets its sprite and all four button states, so it shows the saved
		// setting however it is touched.
		if (Global.isBGM)
		{
			HomePopup.transform.FindChild("btn_BGM").GetComponent<UISprite>().spriteName = "Btn_BGM_On";
			HomePopup.transform.FindChild("btn_BGM").GetComponent<UIButton>().normalSprite = "Btn_BGM_On";
			HomePopup.transform.FindChild("btn_BGM").GetComponent<UIButton>().hoverSprite = "Btn_BGM_On";
			HomePopup.transform.FindChild("btn_BGM").GetComponent<UIButton>().pressedSprite = "Btn_BGM_On";
			HomePopup.transform.FindChild("btn_BGM").GetComponent<UIButton>().disabledSprite = "Btn_BGM_On";
		}
		else
		{
			HomePopup.transform.FindChild("btn_BGM").GetComponent<UISprite>().spriteName = "Btn_BGM_Off";
			HomePopup.transform.FindChild("btn_BGM").GetComponent<UIButton>().normalSprite = "Btn_BGM_Off";
			HomePopup.transform.FindChild("btn_BGM").GetComponent<UIButton>().hoverSprite = "Btn_BGM_Off";
			HomePopup.transform.FindChild("btn_BGM").GetComponent<UIButton>().pressedSprite = "Btn_BGM_Off";
			HomePopup.transform.FindChild("btn_BGM").GetComponent<UIButton>().disabledSprite = "Btn_BGM_Off";
		}
		
		if (Global.isSFX)
		{
			HomePopup.transform.FindChild("btn_Sound").GetComponent<UISprite>().spriteName = "Btn_SoundOn";
			HomePopup.transform.FindChild("btn_Sound").GetComponent<UIButton>().normalSprite = "Btn_SoundOn";
			HomePopup.transform.FindChild("btn_Sound").GetComponent<UIButton>().hoverSprite = "Btn_SoundOn";
			HomePopup.transform.FindChild("btn_Sound").GetComponent<UIButton>().pressedSprite = "Btn_SoundOn";
			HomePopup.transform.FindChild("btn_Sound").GetComponent<UIButton>().disabledSprite = "Btn_SoundOn";		
		}
		else
		{
			HomePopup.transform.FindChild("btn_Sound").GetComponent<UISprite>().spriteName = "Btn_SoundOff";
			HomePopup.transform.FindChild("btn_Sound").GetComponent<UIButton>().normalSprite = "Btn_SoundOff";
			HomePopup.transform.FindChild("btn_Sound").GetComponent<UIButton>().hoverSprite = "Btn_SoundOff";
			HomePopup.transform.FindChild("btn_Sound").GetComponent<UIButton>().pressedSprite = "Btn_SoundOff";
			HomePopup.transform.FindChild("btn_Sound").GetComponent<UIButton>().disabledSprite = "Btn_SoundOff";		

		}

		HomePopup.transform.FindChild("txt_StageNum").GetComponent<UILabel>().text = stageNum.text;
		HomePopup.transform.FindChild("txt_StageTitle").GetComponent<UILabel>().text = title.text;

		HomePopup.GetComponent<TweenAlpha>().from = 0;
		HomePopup.GetComponent<TweenAlpha>().to = 1;
		HomePopup.GetComponent<TweenAlpha>().duration = 0.2f;
		// The fade must ignore the time scale because timeScale is 0 at this point; otherwise the
		// popup would never fade in.
		HomePopup.GetComponent<TweenAlpha>().ignoreTimeScale = true;
		HomePopup.GetComponent<TweenAlpha>().ResetToBeginning();
		HomePopup.GetComponent<TweenAlpha>().enabled = true;
		HomePopup.SetActive(true);
	}

		/// <summary>
		/// Leaves the stage by way of StartExit's fade.
		/// </summary>
		public void Exit()
		{	
			// The exit is logged only after a clear.
			if(stageClear)
			{
				if(Global.LevelType == 0)
					Global.FirebaseLog("Game", "Stage_Exit", "Chapter: " + getStageString());
				else if(Global.LevelType == 1)
					Global.FirebaseLog("Game", "Stage_Exit", "ChallengeChapter: " + getStageString());
			}

			if(!Data.pData.PurchasedGame()){
					Global.bInGameBanner = false;	
					Global.isShowBanner = false;
					adMob.HideBanner();
					BannerAD.SetActive(Global.isShowBanner);
			}
			Global.SFX.Stop();
			// WaitForSeconds in StartExit runs on scaled time, so time has to be running again or
			// the fade wait would never end after a pause.
			Time.timeScale = 1;
			Everyplay.StopRecording();
			bGameStart = false;
			StartCoroutine(StartExit());	
	}
	
	public void RemainInk_Bar()
	{
			if(startdraw == true){
					InkBar_obj.SetActive(true);
					// The bar fills in proportion to the ink left. For example, 30 left of 120
					// allowed gives a fill of 0.25.
					InkRemain_bar.fillAmount = (float)remaining_ink / (float)allowed_ink;
			}
			else
					InkBar_obj.SetActive(false);
	}
	
	/// <summary>
	/// Waits 1.2 seconds of scaled time before asking for a review.
	/// </summary>
	IEnumerator ReviewPopup()
	{
			yield return new WaitForSeconds(1.2f);
			popupManager.ReviewQuestionPopup();
	}

	/// <summary>
	/// Shows the result screen's reward ad button only when the network is connected and a reward
	/// video is loaded.
	/// </summary>
	public void CheckReawrdAD()
	{
				// Global.bConnectNetwork is read right after this call.
				checkNetwork.CheckNetwork();

				if(Global.bConnectNetwork){
						if(Global.pTP_ADMOB.RewardVideoIsLoaded()){
								// With infinite stamina, the button depends on the cooldown alone
								// and is shown once it reaches 0 or less.
								if(Data.pData.IsInfStamina()|| Data.pData.IsPermInfStamina()){
										if(Data.GetRewardCoolDown() <= 0)
												Result_ADButton.SetActive(true);
										else if(Data.GetRewardCoolDown() > 0)
												Result_ADButton.SetActive(false);
								}
								else if(!Data.pData.IsInfStamina() && !Data.pData.IsPermInfStamina()){
								// Without infinite stamina, either an expired cooldown or stamina
								// below the maximum shows the button. For example, 3 stamina under
								// a maximum of 5 shows it even during a cooldown.
								if(Data.GetRewardCoolDown() <= 0 || Data.pData.GetStamina() < Data.staminaMax)
										Result_ADButton.SetActive(true);
								else if(Data.GetRewardCoolDown() > 0 && Data.pData.GetStamina() >= Data.staminaMax)
										Result_ADButton.SetActive(false);
						}
			}
			else{
							// When no video is loaded, the button is hidden and a new reward ad is
							// requested.
							Result_ADButton.SetActive(false);
				Global.pTP_ADMOB.RequestRewardAD();
							
						}
				}
				else
						Result_ADButton.SetActive(false);
	}
	
	/// <summary>
	/// Handles a clear: it locks the play buttons, logs the result, spends stamina and fades out
	/// the play panel, then starts the star animation.
	/// </summary>
	public void StageClear()
	{
			for(int idx =0; idx < playButtons.Length; idx++)
					playButtons[idx].GetComponent<UIButton>().enabled = false;

			Global.isUpdateAcheive = true;
		
		if(Global.LevelType == 0)
				{
						Global.FirebaseLog("Game", "Stage_Clear", "Chapter: " + getStageString() + "/Star: " + nStars.Count);
						if(bHintOn)
								Global.FirebaseLog("Goods", "Stage_Clear_Use_Hint", "Chapter: " + getStageString());
				}
				else if(Global.LevelType == 1)
				{
						Global.FirebaseLog("Game", "Stage_Clear", "ChallengeChapter: " + getStageString() + "/Star: " + nStars.Count);
						if(bHintOn)
								Global.FirebaseLog("Goods", "Stage_Clear_Use_Hint", "ChallengeChapter: " + getStageString());
				}
				// Stamina is read here, before the Data.UseStamina call below, so the value from
				// before the clear is kept.
				currentStamina = Data.pData.GetStamina();
				//Initial Variable//
				bSpeed = false;
				retryModeCheck_Clear.SetActive(selectRetry);
				if(bReviewPoint)
						StartCoroutine(ReviewPopup());
				if(Global.LevelType == 0)
				{
						// Clearing chapter 1 level 1 for the first time saves the prologue as
						// finished.
						if(Global.selectedChapter == 1 && Global.selectedLevel == 1 && Global.finishPrologue == 0)
						{
								Global.finishPrologue = 1;
								PlayerPrefs.SetInt("bFinishPrologue", Global.finishPrologue);
						}
				}
				if(Time.timeScale != 1)
						Time.timeScale = 1;
				// bResultFade keeps the play panel's fade from restarting. ResetMap clears it for
				// the next attempt.
				if(!bResultFade)
				{
						clearPanel.transform.FindChild("txt_stage").GetComponent<UILabel>().text = stageNum.text;
						bResultFade = true;
						playPhase.GetComponent<TweenAlpha>().from = 1;
						playPhase.GetComponent<TweenAlpha>().to = 0;
						playPhase.GetComponent<TweenAlpha>().duration = 0.5f;
						playPhase.GetComponent<TweenAlpha>().ResetToBeginning();
						playPhase.GetComponent<TweenAlpha>().enabled = true;
				}
				// Without a recording, the replay panel is hidden and the clear panel is centred.
				if(!Global.isRecording)
				{
						replayPanel.SetActive(false);
						clearPanel.transform.localPosition = new Vector3(0,0,0);
				}
				// Stamina is spent only in Game mode, without infinite stamina and outside the
				// tutorial.
				if(Global.nMode == Global.Mode.Game && !Data.pData.IsInfStamina() && !bTutorial)
				{
						Data.UseStamina();
						StartCoroutine("ResultStamina");
				}
				else if(Global.nMode == Global.Mode.Game && bTutorial)
				{
						// In the tutorial no stamina is spent, and the stamina effect is marked as
						// finished right away.
						bFinishStaminaEffect = true;
				}

				// Global.Language is 1-based, while the font array starts at 0.
				Result_ADText.bitmapFont = Global.Fonts[Global.Language - 1];
				Result_ADText.text = Global.Strings[0][76];
				
			StartCoroutine(ResultStarAnimation());
	}
	
	/// <summary>
	/// Shows the fail result when playerDeath is set. Calling it again can show the panel again,
	/// but the play panel's fade runs only once per attempt.
	/// </summary>
	public void FailStage()
	{
		// The fail hint box appears only when hints are allowed and this stage's hint is not
		// purchased.
		if(playerDeath)
		{
			retryModeCheck_Fail.SetActive(selectRetry);
			loadedObjects.Add(ResultFail);
			ResultFail.SetActive(playerDeath);
		if(bHintAble && !Data.pData.CheckHintPurchace(Global.selectedChapter - 1, Global.selectedLevel - 1, Global.LevelType))
		{
			failHintTextBox.gameObject.SetActive(true);
			failHintTextBox.ResetToBeginning();
			failHintTextBox.enabled = true;
		}
		}
		// The sound, stage label and fade run only on the first call after a death, because
		// bResultFade is then set.
		if(playerDeath && !bResultFade)
		{
				if(Time.timeScale != 1)
						Time.timeScale = 1;
				bSpeed = false;
				if(Global.isSFX)
					Global.SFX.PlayOneShot(SoundManager.audioResource[28]);
				ResultFail.transform.FindChild("txt_stage").GetComponent<UILabel>().text = stageNum.text;
				bResultFade = true;
				playPhase.GetComponent<TweenAlpha>().from = 1;
				playPhase.GetComponent<TweenAlpha>().to = 0;
				playPhase.GetComponent<TweenAlpha>().duration = 0.5f;
				playPhase.GetComponent<TweenAlpha>().ResetToBeginning();
				playPhase.GetComponent<TweenAlpha>().enabled = true;
		}
		// CheckFailHint runs on every call, even when playerDeath is false.
		CheckFailHint();
	}
	
	/// <summary>
	/// Shares the replay thumbnail with a fixed caption and logs the share.
	/// </summary>
	public void ShareScreenshot()
	{
		GetComponent<ReplayVideo>().ShareThumbnail("Share Your Solution!", "#StellarFox");
		Global.FirebaseLog("ShareReplayThumbnail", null, null);
	}
	
	/// <summary>
	/// Reveals the clear result after delays in scaled time (0.6 s, then 1.1 s), which run because
	/// StageClear set timeScale to 1. It then fills one star every 0.1 s up to nStars.Count. For 0
	/// to 2 stars it offers the hint when hints are allowed and unpurchased; 3 stars never show it,
	/// and counts above 3 fill no stars.
	/// </summary>
	IEnumerator ResultStarAnimation()
	{
		yield return new WaitForSeconds(0.6f);

		// Normal and challenge levels use different filled-star sprites.
		if(Global.LevelType == 0)
			starName = "Img_Star";
		else if(Global.LevelType == 1)
			starName = "Img_Star_Challenge";
		if(Global.isRecording)
		{
			GetComponent<ReplayVideo>().RecordingStopped();
		}
		loadedObjects.Add(ResultClear);
		ResultClear.SetActive(true);
	  
		if(Global.isSFX)
		Global.SFX.PlayOneShot(SoundManager.audioResource[21]);
		yield return new WaitForSeconds(1.1f);
		// With no stars, none are filled and only the hint check runs.
		if(GameEngine.nStars.Count == 0)
		{
			if(bHintAble && !Data.pData.CheckHintPurchace(Global.selectedChapter - 1, Global.selectedLevel - 1, Global.LevelType))
			{
				hintTextBox.gameObject.SetActive(true);
				hintTextBox.ResetToBeginning();
				hintTextBox.enabled = true;
				CheckFailHint();
			}
		}
		else if (GameEngine.nStars.Count == 1)
		{
			// Example for 1 star: the first star fills, the other two stay gray, and the hint
			// check follows 0.1 s later.
			if(Global.isSFX){
			Global.SFX.PlayOneShot(SoundManager.audioResource[31]);
					}
			resultStarAnim_1.enabled = true;
			resultStarUI_1.spriteName = starName;
			resultStarUI_2.spriteName = "Img_Star_Gray";
			resultStarUI_3.spriteName = "Img_Star_Gray";
			yield return new WaitForSeconds(0.1f);
			if(bHintAble && !Data.pData.CheckHintPurchace(Global.selectedChapter - 1, Global.selectedLevel - 1, Global.LevelType))
			{
				hintTextBox.gameObject.SetActive(true);
				hintTextBox.ResetToBeginning();
				hintTextBox.enabled = true;
				CheckFailHint();
			}
		}
		else if (GameEngine.nStars.Count == 2)
		{
			// For 2 stars: the first star fills, then the second 0.1 s later, while the third
			// stays gray.
			if(Global.isSFX){
			Global.SFX.PlayOneShot(SoundManager.audioResource[32]);
					}
			
			resultStarAnim_1.enabled = true;
			resultStarUI_1.spriteName = starName;
			yield return new WaitForSeconds(0.1f);
			resultStarAnim_2.enabled = true;
			resultStarUI_2.spriteName = starName;
			resultStarUI_3.spriteName = "Img_Star_Gray";
			yield return new WaitForSeconds(0.1f);
		if(bHintAble && !Data.pData.CheckHintPurchace(Global.selectedChapter - 1, Global.selectedLevel - 1, Global.LevelType))
			{
				hintTextBox.gameObject.SetActive(true);
				hintTextBox.ResetToBeginning();
				hintTextBox.enabled = true;
				CheckFailHint();
			}
		}
		else if (GameEngine.nStars.Count == 3)
		{
			// For 3 stars every star fills 0.1 s apart, and no hint is offered.
			if(Global.isSFX){
			Global.SFX.PlayOneShot( SoundManager.audioResource[33]);
					}
			resultStarAnim_1.enabled = true;
			resultStarUI_1.spriteName = starName;
			yield return new WaitForSeconds(0.1f);
			resultStarAnim_2.enabled = true;
			resultStarUI_2.spriteName = starName;
			yield return new WaitForSeconds(0.1f);
			resultStarAnim_3.enabled = true;
			resultStarUI_3.spriteName = starName;
			yield return null;
		}
		StopCoroutine(ResultStarAnimation());
	}

}
