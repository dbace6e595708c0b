/*
 * Runs the in-level screen of GameEngine: stamina pips on the result screen, star icons, Everyplay
 * metadata, saving a cleared level, camera placement and drag-scrolling, the back key, banner ads,
 * localized labels, the level background and the retry flow. The list loadedObjects acts as a
 * stack of open panels, and its last entry decides what Backbutton closes and whether
 * BannerHandler shows or hides the banner. ResultStamina sets bFinishStaminaEffect when its
 * animation ends, and only then does StaminaIndicator redraw the pips each call. StartCamera fills
 * x_bound and fX_Reset, which Update_Camera and CameraMove then use as the camera's right limit
 * and reset x. CreateBackground sets bTutorial, which FadeoutTitle and RemoveLoadingFrame read to
 * choose between tutorial and normal play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Assets.Scripts;

using Com.LuisPedroFonseca.ProCamera2D;
using System.Runtime.Serialization.Json;

	public partial class GameEngine : MonoBehaviour
	{
        /// <summary>
        /// Coroutine that animates the stamina pips after a level result, spends one pip with an
        /// effect after 2.5 seconds, then waits 2 more seconds and sets bFinishStaminaEffect so
        /// StaminaIndicator can take over the display.
        /// </summary>
        public IEnumerator ResultStamina()
        {
            // Counts the empty pips, which fill the lowest indices. With staminaMax 5 and
            // currentStamina 3 this is 2, so pips 0 and 1 are dimmed and pips 2 to 4 are lit.
            int inactive_stamina = Data.staminaMax - currentStamina;

            // Stamina equal to the maximum also takes this branch and gives inactive_stamina 0, so
            // every pip starts lit.
            if(currentStamina <= Data.staminaMax)
            {
                overStamina.SetActive(false);
                for(int i = 0; i < Data.staminaMax; i++)
                {
                    if(i < inactive_stamina)
                    {
                        // Alpha 0.5 with the Glow child turned off marks an empty pip, and alpha 1
                        // with Glow on marks a full one. StaminaIndicator uses the same pair.
                        staminas[i].color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
                        staminas[i].transform.FindChild("Glow").gameObject.SetActive(false);
                    }
                    else
                    {
                        staminas[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                        staminas[i].transform.FindChild("Glow").gameObject.SetActive(true);
                    }
                }

                yield return new WaitForSeconds(2.5f);

                // The pip at index inactive_stamina is the lowest lit one. Dimming it after the
                // wait shows one stamina being spent. With staminaMax 5 and currentStamina 3, pip
                // 2 goes dark and the waste effect plays on it.
                staminas[inactive_stamina].color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
                staminas[inactive_stamina].transform.FindChild("Glow").gameObject.SetActive(false);

                // The effect is parented to the pip and reset to local zero position and unit
                // scale, so it sits exactly on the pip whatever the prefab's own transform holds.
                GameObject wasteEffect = Instantiate(wasteStaminaEffect);
                wasteEffect.transform.SetParent(staminas[inactive_stamina].transform);
                wasteEffect.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                wasteEffect.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }
            else if(currentStamina > Data.staminaMax)
            {
                // Above the maximum, every pip stays lit and the surplus is shown as a label. With
                // staminaMax 5 and currentStamina 7 the label reads "+2".
                overStamina.SetActive(true);
                overStamina.transform.FindChild("txt_OverStamina").GetComponent<UILabel>().text = "+" + (currentStamina - Data.staminaMax);
                for(int i = 0; i < staminas.Length; i++)
                {
                    staminas[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                    staminas[i].transform.FindChild("Glow").gameObject.SetActive(true);
                }

                yield return new WaitForSeconds(2.5f);

                // After the wait, the label is rewritten from the stored stamina rather than
                // currentStamina, so a stored value of 6 changes "+2" to "+1".
                overStamina.transform.FindChild("txt_OverStamina").GetComponent<UILabel>().text = "+" + (Data.pData.GetStamina() - Data.staminaMax);

                // The second waste effect prefab is attached to the surplus label's object rather
                // than to a pip.
                GameObject wasteEffect = Instantiate(wasteStaminaEffect_2);
                wasteEffect.transform.SetParent(overStamina.transform);
                wasteEffect.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                wasteEffect.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            }

            // This extra pause lets the waste effect play before StaminaIndicator starts redrawing
            // the pips from stored data.
            yield return new WaitForSeconds(2f);
            bFinishStaminaEffect = true;
        }

        /// <summary>
        /// Redraws the pips from the stored stamina, but only once ResultStamina has finished.
        /// Before that flag is set the call changes nothing, so it cannot overwrite the animation.
        /// </summary>
        void StaminaIndicator()
        {
            if(bFinishStaminaEffect)
            {
                // Every pip is lit first, then the lowest ones are dimmed, so pips left dim by an
                // earlier call are restored. With staminaMax 5 and stored stamina 3, pips 0 and 1
                // end dim and 2 to 4 stay lit.
                if(Data.pData.GetStamina() < Data.staminaMax)
                {
                    overStamina.SetActive(false);
                    for (int i = 0; i < staminas.Length; i++)
                    {
                        staminas[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                        staminas[i].transform.FindChild("Glow").gameObject.SetActive(true);
                    }
                    for(int i = 0; i < Data.staminaMax - Data.pData.GetStamina(); i++)
                    {
                        staminas[i].color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
                        staminas[i].transform.FindChild("Glow").gameObject.SetActive(false);
                    }
                }
                else if(Data.pData.GetStamina() == Data.staminaMax)
                {
                    overStamina.SetActive(false);
                    for (int i = 0; i < staminas.Length; i++)
                    {
                        staminas[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                        staminas[i].transform.FindChild("Glow").gameObject.SetActive(true);
                    }
                }
                else if(Data.pData.GetStamina() > Data.staminaMax)
                {
                    overStamina.SetActive(true);
                    overStamina.transform.FindChild("txt_OverStamina").GetComponent<UILabel>().text = "+" + (Data.pData.GetStamina() - Data.staminaMax);
                    for (int i = 0; i < staminas.Length; i++)
                    {
                        staminas[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                        staminas[i].transform.FindChild("Glow").gameObject.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// Attaches level metadata to the last Everyplay recording and then plays it. A LevelType
        /// other than 0 or 1 sets no metadata but still plays the recording.
        /// </summary>
        public void ViewMyVideo()
        {
            if (Global.LevelType == 0)
            {
                Everyplay.SetMetadata("level", Global.selectedChapter + "-" + Global.selectedLevel);
                // Level names sit in one flat table with 18 entries per chapter, indexed by
                // selectedLevel + (selectedChapter - 1) * 18. Chapter 2 level 5 reads entry 23,
                // the same entry LoadInformation uses for the title.
                Everyplay.SetMetadata("level_name", Global.Strings[1][Global.selectedLevel + (Global.selectedChapter - 1) * 18]);
                // Both score keys get the number of stars collected in the current attempt.
                Everyplay.SetMetadata("score", nStars.Count);
                Everyplay.SetMetadata("score_num", nStars.Count);
            }
            else if (Global.LevelType == 1)
            {
                // Challenge levels use the "[CHALLENGE] " prefix and read their names from string
                // table 14 instead of table 1.
                Everyplay.SetMetadata("level", "[CHALLENGE] " + Global.selectedChapter + "-" + Global.selectedLevel);
                Everyplay.SetMetadata("Level_name", Global.Strings[14][Global.selectedLevel + (Global.selectedChapter - 1) * 18]);
                Everyplay.SetMetadata("score", nStars.Count);
                Everyplay.SetMetadata("score_num", nStars.Count);
            }

            Everyplay.PlayLastRecording();
        }

        /// <summary>
        /// Sets only the level tag, using the challenge prefix for any LevelType other than 0, and
        /// then opens the game's Everyplay feed.
        /// </summary>
        public void EveryplayHome()
        {
            if (Global.LevelType == 0)
            {
                Everyplay.SetMetadata("level", Global.selectedChapter + "-" + Global.selectedLevel);
            }
            else
            {
                Everyplay.SetMetadata("level", "[CHALLENGE] " + Global.selectedChapter + "-" + Global.selectedLevel);
            }

            Everyplay.ShowWithPath("/feed/game");
        }

        /// <summary>
        /// Sets the three star icons from the number of stars collected. An uncollected star gets
        /// alpha 0.4 and a collected one alpha 1. A count above 3 changes nothing.
        /// </summary>
        void GetStar()
        {
            if (nStars.Count == 0)
            {
                starUI_1.color = new Color(1.0f, 1.0f, 1.0f, 0.4f);
                starUI_2.color = new Color(1.0f, 1.0f, 1.0f, 0.4f);
                starUI_3.color = new Color(1.0f, 1.0f, 1.0f, 0.4f);
            }
            else if(nStars.Count == 1)
            {
				// Only the star that matches the current count has its Animator enabled here. At
				// two stars that is starUI_2, while starUI_1 just gets full colour.
				starUI_1.gameObject.GetComponent<Animator>().enabled = true;
                starUI_1.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                starUI_2.color = new Color(1.0f, 1.0f, 1.0f, 0.4f);
                starUI_3.color = new Color(1.0f, 1.0f, 1.0f, 0.4f);
            }
            else if(nStars.Count == 2)
            {
				starUI_2.gameObject.GetComponent<Animator>().enabled = true;
                starUI_1.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                starUI_2.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                starUI_3.color = new Color(1.0f, 1.0f, 1.0f, 0.4f);
            }
			else if(nStars.Count == 3)
			{
				starUI_3.gameObject.GetComponent<Animator>().enabled = true;
                starUI_1.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                starUI_2.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                starUI_3.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			}
        }

        /// <summary>
        /// Records a level clear, but only in normal Game mode. The stats save and the first-clear
        /// check both come before SetLevelClear, because that call overwrites the values they read.
        /// </summary>
        public void ClearResult()
        {
            if (Global.nMode == Global.Mode.Game)
            {
                // Saves the stage-cleared counter on every call, so a level replayed and cleared
                // again is also counted.
                Data.SaveData("TotalStagesCleared");

                // Chapter and level are stored 1-based in Global and passed 0-based here. This
                // call takes LevelType first, while GetLevelRating and SetLevelClear take it last.
                if (!Data.pData.isLevelClear(Global.LevelType, Global.selectedChapter - 1, Global.selectedLevel - 1))
                {
                    if (Global.LevelType == 0)
                    {
                        Global.FirebaseLog("Game", "Level_First_Clear", "Chapter: " + getStageString());
                    }
                    else
                    {
                        Global.FirebaseLog("Game", "Level_First_Clear", "ChallengeChapter: " + getStageString());
                    }
                }

                // The previous rating is read from the slot of the current LevelType, so a challenge
                // level is compared against its own rating.
                if (nStars.Count > Data.pData.GetLevelRating(Global.selectedChapter - 1, Global.selectedLevel - 1, Global.LevelType))
                {
                    ChapterReward_Panel.gameObject.SetActive(true);
                    ChapterReward_Panel.GetComponent<ChapterReward>().getStar = Data.pData.GetLevelRating(Global.selectedChapter - 1, Global.selectedLevel - 1, Global.LevelType);
                }
                
                // Stores the new star count as the level's rating. The count is cast to short for
                // the save data.
                Data.pData.SetLevelClear(Global.selectedChapter - 1, Global.selectedLevel - 1, (short)nStars.Count, Global.LevelType);
                // Writes the player data out right after the update, so the clear is saved even if
                // the session ends on this screen.
                Player_IO.Save();
            }
        }

        /// <summary>
        /// Moves the three cameras only when the screen is not in its default aspect. With bReset
        /// false the cameras replay their position tweens from the start. With bReset true they
        /// jump straight to fixed positions.
        /// </summary>
        void CameraMove(bool bReset)
        {
            if (!bDefaultAspect)
            {
                // Each camera object is expected to carry a TweenPosition component. These calls
                // do not check for null.
                TweenPosition LevelCam_TP = LevelCam.GetComponent<TweenPosition>();
                TweenPosition UICam_TP = UICam.GetComponent<TweenPosition>();
                TweenPosition BackCam_TP = BackCam.GetComponent<TweenPosition>();
                if (!bReset)
                {
                    LevelCam_TP.enabled = true;
                    // Only x changes, and the tween's y and z stay as they were.
                    LevelCam_TP.from.x = fX_Reset;
                    LevelCam_TP.to.x = fX_Reset;
                    // ResetToBeginning replays each tween from its from value, so repeated calls
                    // give the same motion each time.
                    LevelCam_TP.ResetToBeginning();

                    UICam_TP.enabled = true;
                    UICam_TP.ResetToBeginning();

                    BackCam_TP.enabled = true;
                    BackCam_TP.ResetToBeginning();
                }
                else
                {
                    // The level camera snaps to x = fX_Reset, the clamped start position
                    // StartCamera stored, at the same y and z used by the background camera.
                    LevelCam.transform.position = new Vector3(fX_Reset, -10.2f, -15);
                    UICam.transform.localPosition = new Vector3(0.6f, -1f, 0);
                    BackCam.transform.position = new Vector3(18, -10.2f, -15);

                    bReset = false;
                }
            }
        }

        void OnApplicationFocus(bool hasFocus)
        {
        }

        void OnApplicationPause(bool pauseStatus)
        {
        }

        /// <summary>
        /// Called every frame. bBackPressed stays set while Escape is held, so one press runs one
        /// back action; releasing the key clears it for the next press.
        /// </summary>
        public void Backbutton()
        {
            if (Input.GetKey(KeyCode.Escape))
            {
                if (!bBackPressed)
                {
                    bBackPressed = true;

                    // With no panel open, the back key goes to HomeButton. Otherwise only the most
                    // recently added panel in loadedObjects is handled.
                    if (loadedObjects.Count == 0)
                    {
                        HomeButton();
                    }
                    else
                    {
                        GameObject obj = loadedObjects[loadedObjects.Count - 1];

                        // The cases match names exactly. Panels created with Instantiate carry
                        // Unity's "(Clone)" suffix, and panels placed in the scene do not. Any
                        // name not listed falls through to Back(obj).
                        switch (obj.name)
                        {
                            case "Result_Fail":
                                Exit();
                                break;
                            case "Result_Clear":
                                Exit();
                                break;
                            case "PopupTutorial":
                                tutorialManager.Close();
                                break;
                            case "HintTutorial(Clone)":
                                tutorialManager.HintTutoClose(obj);
                                break;
                            case "NoticePopup(Clone)":
                                // The notice popup is closed through its close button's handler,
                                // with the btn_Close child passed in, so it follows the same path
                                // as a tap on that button.
                                popupManager.ExitButton(obj.transform.FindChild("btn_Close"));
                                break;
                            default:
                                Back(obj);
                                break;
                        }
                    }
                }
            }
            else
            {
                bBackPressed = false;
            }
        }

        /// <summary>
        /// Sets banner ad visibility from the top panel in loadedObjects, and does nothing for
        /// players who have bought the game. Each branch checks Global.isShowBanner first, so
        /// calling it every frame does not repeat show or hide requests.
        /// </summary>
        public void BannerHandler()
        {
            if (!Data.pData.PurchasedGame())
            {
                if (loadedObjects.Count > 0)
                {
                    switch (loadedObjects[loadedObjects.Count - 1].name)
                    {
                        // The listed popups and result screens show the banner. Settings, shop,
                        // review, the tutorial popup and ShowADPopup hide it. A top panel not
                        // listed leaves the banner as it is.
                        case "AreaLockPopup(Clone)":
                            if (!Global.isShowBanner)
                            {
                                adMob.ShowBanner();
                                // The BannerAD object follows whatever Global.isShowBanner holds
                                // after the ad call.
                                BannerAD.SetActive(Global.isShowBanner);
                            }
                            break;
                        case "ExitPopup(Clone)":
                            if (!Global.isShowBanner)
                            {
                                adMob.ShowBanner();
                                BannerAD.SetActive(Global.isShowBanner);
                            }
                            break;
                        case "GetPopup(Clone)":
                            if (!Global.isShowBanner)
                            {
                                adMob.ShowBanner();
                                BannerAD.SetActive(Global.isShowBanner);
                            }
                            break;
                        case "InfficientPopup(Clone)":
                            if (!Global.isShowBanner)
                            {
                                adMob.ShowBanner();
                                BannerAD.SetActive(Global.isShowBanner);
                            }
                            break;
                        case "NoticePopup(Clone)":
                            if (!Global.isShowBanner)
                            {
                                adMob.ShowBanner();
                                BannerAD.SetActive(Global.isShowBanner);
                            }
                            break;
                        case "QuestionPopup(Clone)":
                            if (!Global.isShowBanner)
                            {
                                adMob.ShowBanner();
                                BannerAD.SetActive(Global.isShowBanner);
                            }
                            break;
                        case "SettingPopup(Clone)":
                            if (Global.isShowBanner)
                            {
                                adMob.HideBanner();
                                BannerAD.SetActive(Global.isShowBanner);
                            }
                            break;
                        case "ShopPopup(Clone)":
                            if (Global.isShowBanner)
                            {
                                adMob.HideBanner();
                                BannerAD.SetActive(Global.isShowBanner);
                            }
                            break;
                        case "StaminaPopup(Clone)":
                            if (!Global.isShowBanner)
                            {
                                adMob.ShowBanner();
                                BannerAD.SetActive(Global.isShowBanner);
                            }
                            break;
                        case "Result_Clear":
                            if (!Global.isShowBanner)
                            {
                                adMob.ShowBanner();
                                BannerAD.SetActive(Global.isShowBanner);
                            }
                            break;
                        case "Result_Fail":
                            if (!Global.isShowBanner)
                            {
                                adMob.ShowBanner();
                                BannerAD.SetActive(Global.isShowBanner);
                            }
                            break;
                        case "Select_Retry":
                            if (!Global.isShowBanner)
                            {
                                adMob.ShowBanner();
                                BannerAD.SetActive(Global.isShowBanner);
                            }
                            break;
                        case "Hint_Popup":
                            if (!Global.isShowBanner)
                            {
                                adMob.ShowBanner();
                                BannerAD.SetActive(Global.isShowBanner);
                            }
                            break;
                        case "HomePopup":
                            if (!Global.isShowBanner)
                            {
                                adMob.ShowBanner();
                                BannerAD.SetActive(Global.isShowBanner);
                            }
                            break;
                        case "HintInfficientPopup":
                            if (!Global.isShowBanner)
                            {
                                adMob.ShowBanner();
                                BannerAD.SetActive(Global.isShowBanner);
                            }
                            break;
                        case "ReviewPopup(Clone)":
                            if (Global.isShowBanner)
                            {
                                adMob.HideBanner();
                                BannerAD.SetActive(Global.isShowBanner);
                            }
                            break;
                        case "PopupTutorial":
                            if (Global.isShowBanner)
                            {
                                adMob.HideBanner();
                                BannerAD.SetActive(Global.isShowBanner);
                            }
                            break;
							case "LackStamina(Clone)":
                            if (!Global.isShowBanner)
                            {
                                    adMob.ShowBanner();
                                    BannerAD.SetActive(Global.isShowBanner);

	                            }
                            break;
                    	case "HintADPopup(Clone)":
                            if (!Global.isShowBanner)
							{
                                    adMob.ShowBanner();
                                    BannerAD.SetActive(Global.isShowBanner);

                            }
                            break;
                        case "ShowADPopup(Clone)":
                            if (Global.isShowBanner)
                            {
                                    adMob.HideBanner();
                                    BannerAD.SetActive(Global.isShowBanner);

                            }
                            break;
                        case "ChapterReward(Clone)":
                            if (!Global.isShowBanner)
                            {
                                    adMob.ShowBanner();
                                    BannerAD.SetActive(Global.isShowBanner);

                            }
                            break;
                    }
                }
                else if (bGameStart)
                {
                    if (!Global.bInGameBanner)
                    {
                            adMob.IngameBanner();
                            BannerAD.SetActive(false);

                    }
                }
                else
                {
                    // With no panel open before the game starts, any shown banner is hidden.
                    if (Global.isShowBanner)

                    {
                            adMob.HideBanner();
                            BannerAD.SetActive(Global.isShowBanner);

                    }
                }
            }
        }

        /// <summary>
        /// Sets localized fonts and strings on the HUD and result labels, then fills in the stage
        /// number, difficulty, title and earned stars for the selected level. The level details are
        /// filled in only in Game mode.
        /// </summary>
        void LoadInformation()
        {
            // Global.Language is 1-based, so language 1 uses Fonts[0].
            HomePopup.transform.FindChild("txt_StageNum").GetComponent<UILabel>().bitmapFont = Global.Fonts[Global.Language - 1];
            HomePopup.transform.FindChild("txt_StageTitle").GetComponent<UILabel>().bitmapFont = Global.Fonts[Global.Language - 1];
            clearPanel.transform.FindChild("txt_stage").GetComponent<UILabel>().bitmapFont = Global.Fonts[Global.Language - 1];
            ResultFail.transform.FindChild("txt_stage").GetComponent<UILabel>().bitmapFont = Global.Fonts[Global.Language - 1];
            buttons[6].gameObject.transform.FindChild("Text").gameObject.GetComponent<UILabel>().bitmapFont = Global.Fonts[Global.Language - 1];
            stageNum.bitmapFont = Global.Fonts[Global.Language - 1];
            title.bitmapFont = Global.Fonts[Global.Language - 1];
            txt_ClearCheckbox.bitmapFont = Global.Fonts[Global.Language - 1];
            txt_FailCheckbox.bitmapFont = Global.Fonts[Global.Language - 1];

            txt_ClearCheckbox.text = Global.Strings[4][4];
            txt_FailCheckbox.text = Global.Strings[4][4];
            txt_Loading.text = Global.Strings[0][34];

            if (Global.nMode == Global.Mode.Game)
            {
                // The shared StringBuilder sb is emptied before use, so text from an earlier call
                // is not kept.
                sb.Remove(0, sb.Length);
                stageNum.text = sb.AppendFormat("{0} - {1}", Global.selectedChapter, Global.selectedLevel).ToString();

                txt_Difficulties.bitmapFont = Global.Fonts[Global.Language - 1];

                if (Global.LevelType == 0)
                {
                    // The difficulty table is indexed 0-based by chapter and level. Values 1 to 3
                    // pick easy, medium or hard. Any other value leaves the sprite and text
                    // unchanged.
                    switch (Global.levelDifficulties[Global.selectedChapter - 1][Global.selectedLevel - 1])
                    {
                        case 1:
                            img_Difficulties.spriteName = "Img_Diff_Indicator_Easy";
                            txt_Difficulties.text = Global.Strings[0][73];
                            break;
                        case 2:
                            img_Difficulties.spriteName = "Img_Diff_Indicator_Medium";
                            txt_Difficulties.text = Global.Strings[0][74];
                            break;
                        case 3:
                            img_Difficulties.spriteName = "Img_Diff_Indicator_Hard";
                            txt_Difficulties.text = Global.Strings[0][75];
                            break;
                    }

                    // MakePixelPerfect resizes the indicator to the native size of the sprite just
                    // chosen, since the three sprites can differ in size.
                    img_Difficulties.MakePixelPerfect();

                    // Normal titles use 18 entries per chapter. Chapter 3 level 4 reads
                    // Strings[1][40]. Chapters beyond 5 leave the title unchanged.
                    switch (Global.selectedChapter)
                    {
                        case 1:
                            title.text = Global.Strings[1][Global.selectedLevel];
                            break;
                        case 2:
                            title.text = Global.Strings[1][18 + Global.selectedLevel];
                            break;
                        case 3:
                            title.text = Global.Strings[1][36 + Global.selectedLevel];
                            break;
                        case 4:
                            title.text = Global.Strings[1][54 + Global.selectedLevel];
                            break;
                        case 5:
                            title.text = Global.Strings[1][72 + Global.selectedLevel];
                            break;
                    }

                    // With a rating r above 0, only stars 0 to r-1 are set to gold. Higher stars
                    // keep whatever sprite they already had. The gray reset below runs only when
                    // the rating is 0.
                    if (Data.pData.GetLevelRating(Global.selectedChapter - 1, Global.selectedLevel - 1, Global.LevelType) > 0)
                    {
                        for (int i = 0; i < Data.pData.GetLevelRating(Global.selectedChapter - 1, Global.selectedLevel - 1, Global.LevelType); i++)
                        {
                            stars[i].spriteName = "Img_Star";
                            stars[i].transform.FindChild("Glow").gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < stars.Length; i++)
                        {
                            stars[i].spriteName = "Img_Star_Gray";
                            stars[i].transform.FindChild("Glow").gameObject.SetActive(false);
                        }
                    }
                }
                else if (Global.LevelType == 1)
                {
                    switch (Global.levelDifficulties_Challenge[Global.selectedChapter - 1][Global.selectedLevel - 1])
                    {
                        case 1:
                            img_Difficulties.spriteName = "Img_Diff_Indicator_Easy";
                            txt_Difficulties.text = Global.Strings[0][73];
                            break;
                        case 2:
                            img_Difficulties.spriteName = "Img_Diff_Indicator_Medium";
                            txt_Difficulties.text = Global.Strings[0][74];
                            break;
                        case 3:
                            img_Difficulties.spriteName = "Img_Diff_Indicator_Hard";
                            txt_Difficulties.text = Global.Strings[0][75];
                            break;
                    }

                    img_Difficulties.MakePixelPerfect();

                    // Challenge titles come from string table 14 and are set only for chapters 1
                    // and 2.
                    switch (Global.selectedChapter)
                    {
                        case 1:
                            title.text = Global.Strings[14][Global.selectedLevel];
                            break;
                        case 2:
                            title.text = Global.Strings[14][18 + Global.selectedLevel];
                            break;
                    }

                    if (Data.pData.GetLevelRating(Global.selectedChapter - 1, Global.selectedLevel - 1, Global.LevelType) > 0)
                    {
                        for (int i = 0; i < Data.pData.GetLevelRating(Global.selectedChapter - 1, Global.selectedLevel - 1, Global.LevelType); i++)
                        {
                            // Challenge stars use their own star and glow sprites, so earned
                            // challenge stars look different from normal ones.
                            stars[i].spriteName = "Img_Star_Challenge";
                            stars[i].transform.FindChild("Glow").gameObject.SetActive(true);
                            stars[i].transform.FindChild("Glow").GetComponent<UISprite>().spriteName = "Img_StarGlow_Challenge";
                        }
                    }
                    else
                    {
                        for (int i = 0; i < stars.Length; i++)
                        {
                            stars[i].spriteName = "Img_Star_Gray";
                            stars[i].transform.FindChild("Glow").gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles a tap on the title overlay. In Game mode it stops drawing and starts any
        /// tutorial. Then it disables the overlay's collider so it cannot be tapped again, and
        /// starts its fade.
        /// </summary>
        public void FadeoutTitle(GameObject pressed)
        {
            if (Global.nMode == Global.Mode.Game)
            {
                bDraw = false;

                // bTutorial is set by CreateBackground, so the background must be created before
                // the title is tapped.
                if (bTutorial)
                {
                    tutorialManager.StartTutorial();
                }

                // A tutorial level without an animation tutorial opens the tutorial panel with a
                // 2-second duration and a 1.5-second delay on position and scale.
                if (bTutorial && !bAnimationTutorial)
                {
                    tutorialManager.Tuto.duration = 2f;
                    tutorialManager.TutoPos.delay = 1.5f;
                    tutorialManager.TutoScale.delay = 1.5f;
                    tutorialManager.Open();
                }
            }

            pressed.GetComponent<BoxCollider2D>().enabled = false;
            pressed.GetComponent<TweenAlpha>().enabled = true;
        }

        /// <summary>
        /// Hides the loading frame. Drawing is turned back on only for levels that are not
        /// tutorials, so tutorial levels keep it off.
        /// </summary>
        public void RemoveLoadingFrame(GameObject obj)
        {
            if (!bTutorial)
                bDraw = true;

            // Guide stages show the guide image, except on level 3 of any chapter.
            if(guideStage && Global.selectedLevel != 3)
            {
                GuideImage.gameObject.SetActive(true);
            }

            obj.SetActive(false);
        }

        /// <summary>
        /// Sets bTutorial from the tutorial table for normal Game-mode levels, then creates the
        /// background prefab at (18, -9, 0). x = 18 is also the lowest x the level camera may
        /// reach.
        /// </summary>
        void CreateBackground()
        {
            if (Global.nMode == Global.Mode.Game && Global.LevelType == 0)
            {
                // A table value of 3 leaves bTutorial as it was. Any other value becomes a bool,
                // so 0 gives false and any other number gives true.
                if (Global.bIsTutorial[Global.selectedChapter - 1][Global.selectedLevel - 1] != 3)
                    bTutorial = Convert.ToBoolean(Global.bIsTutorial[Global.selectedChapter - 1][Global.selectedLevel - 1]);
            }

            if (bTutorial)
            {
                // The first level of chapter 1 uses the start background. Other tutorial levels
                // use their chapter's tutorial background, and chapters beyond 5 create none.
                if (Global.selectedChapter == 1 && Global.selectedLevel == 1)
                {
                    Instantiate(Resources.Load("Prefabs/StartBackground"), new Vector3(18, -9, 0), Quaternion.identity);
                }
                else
                {
                    if (Global.selectedChapter == 1)
                    {
                        Instantiate(Resources.Load("Prefabs/Tuto_Background_1"), new Vector3(18, -9, 0), Quaternion.identity);
                    }
                    else if(Global.selectedChapter == 2)
                    {
                        Instantiate(Resources.Load("Prefabs/Tuto_Background_2"), new Vector3(18, -9, 0), Quaternion.identity);
                    }
                    else if (Global.selectedChapter == 3)
                    {
                        Instantiate(Resources.Load("Prefabs/Tuto_Background_3"), new Vector3(18, -9, 0), Quaternion.identity);
                    }
                    else if (Global.selectedChapter == 4)
                    {
                        Instantiate(Resources.Load("Prefabs/Tuto_Background_4"), new Vector3(18, -9, 0), Quaternion.identity);
                    }
                    else if(Global.selectedChapter == 5)
                    {
                        Instantiate(Resources.Load("Prefabs/Tuto_Background_5"), new Vector3(18, -9, 0), Quaternion.identity);
                    }
                }
            }
            else
            {
                // Levels that are not tutorials pick the background from the level's terrain
                // number. Values 0 to 4 give the normal backgrounds, 5 to 9 the tutorial ones, 10
                // the start background, and any other value the first normal background.
                switch (Global.activeLevel.nTerrain)
                {
                    case 0:
                        Instantiate(Resources.Load("Prefabs/Background"), new Vector3(18, -9, 0), Quaternion.identity);
                        break;
                    case 1:
                        Instantiate(Resources.Load("Prefabs/Background_2"), new Vector3(18, -9, 0), Quaternion.identity);
                        break;
                    case 2:
                        Instantiate(Resources.Load("Prefabs/Background_3"), new Vector3(18, -9, 0), Quaternion.identity);
                        break;
                    case 3:
                        Instantiate(Resources.Load("Prefabs/Background_4"), new Vector3(18, -9, 0), Quaternion.identity);
                        break;
                    case 4:
                        Instantiate(Resources.Load("Prefabs/Background_5"), new Vector3(18, -9, 0), Quaternion.identity);
                        break;
                    case 5:
                        Instantiate(Resources.Load("Prefabs/Tuto_Background_1"), new Vector3(18, -9, 0), Quaternion.identity);
                        break;
                    case 6:
                        Instantiate(Resources.Load("Prefabs/Tuto_Background_2"), new Vector3(18, -9, 0), Quaternion.identity);
                        break;
                    case 7:
                        Instantiate(Resources.Load("Prefabs/Tuto_Background_3"), new Vector3(18, -9, 0), Quaternion.identity);
                        break;
                    case 8:
                        Instantiate(Resources.Load("Prefabs/Tuto_Background_4"), new Vector3(18, -9, 0), Quaternion.identity);
                        break;
                    case 9:
                        Instantiate(Resources.Load("Prefabs/Tuto_Background_5"), new Vector3(18, -9, 0), Quaternion.identity);
                        break;
                    case 10:
                        Instantiate(Resources.Load("Prefabs/StartBackground"), new Vector3(18, -9, 0), Quaternion.identity);
                        break;
                    default:
                        Instantiate(Resources.Load("Prefabs/Background"), new Vector3(18, -9, 0), Quaternion.identity);
                        break;
                }
            }
        }

        /// <summary>
        /// Switches between play mode and its free-camera mode, for both normal play and map editor
        /// play. Any other mode is left as it is.
        /// </summary>
        public void ToggleCamera()
        {
            switch (Global.nMode)
            {
                case Global.Mode.Game:
                    Global.nMode = Global.Mode.Game_Camera;
                    break;
                case Global.Mode.Game_Camera:
                    Global.nMode = Global.Mode.Game;
                    break;
                case Global.Mode.MapEditor_Play:
                    Global.nMode = Global.Mode.MapEditor_Play_Camera;
                    break;
                case Global.Mode.MapEditor_Play_Camera:
                    Global.nMode = Global.Mode.MapEditor_Play;
                    break;
            }
        }

        /// <summary>
        /// Called once per frame. After the game starts, the camera follows the fox on x only.
        /// Before that, a single-finger or mouse drag scrolls it. In both cases x is clamped to 18
        /// through x_bound.
        /// </summary>
        void Update_Camera()
        {
            if (bGameStart)
            {
                Campos = LevelCam.GetComponent<Transform>().position;
                Campos.x = Fox.position.x;
                // With x_bound = 33, a fox at x = 10 puts the camera at 18, and a fox at x = 40
                // puts it at 33.
                if (Campos.x < 18)
                {
                    Campos.x = 18;
                }
                else if (Campos.x > x_bound)
                {
                    Campos.x = x_bound;
                }
                LevelCam.GetComponent<Transform>().position = Campos;
            }
            else
            {
                // Two or more touches turn off drag scrolling.
                if (Input.touchCount <= 1)
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        lastpos = LevelCam.ScreenToWorldPoint(Input.mousePosition);
                        startmove = true;
                    }
                    else if (Input.GetMouseButtonUp(0))
                    {
                        startmove = false;
                    }

                    if (startmove)
                    {
                        Vector3 curpos = LevelCam.ScreenToWorldPoint(Input.mousePosition);
                        // The drag distance in world units is halved and applied in the opposite
                        // direction. Dragging 4 units left moves the camera 2 units right.
                        Campos = LevelCam.GetComponent<Transform>().position + new Vector3((lastpos.x - curpos.x) / 2, 0);
                        if (Campos.x < 18)
                        {
                            Campos.x = 18;
                        }
                        else if (Campos.x > x_bound)
                        {
                            Campos.x = x_bound;
                        }
                        LevelCam.GetComponent<Transform>().position = Campos;
                        // lastpos is read again after the camera moves, because ScreenToWorldPoint
                        // depends on the camera position. Keeping the old value would count the
                        // same drag again on the next frame.
                        lastpos = LevelCam.ScreenToWorldPoint(Input.mousePosition);
                    }
                }
            }
        }

        /// <summary>
        /// Starts a retry. Without the retry selector, bRestartDirty follows the mode from
        /// CheckRetryMode and bRestartFresh always restarts fresh. With the selector, mode 1 opens
        /// the SelectRetry panel so the player can choose.
        /// </summary>
        public void RetryMode()
        {
            Global.isUpdateAcheive = true;
            
            if (!selectRetry)
            {
                if (bRestartDirty)
                {
                        CheckRetryMode();

                        if (Global.retryMode == 0)
                        {
                                // Time.timeScale is set to 0 before each restart, which freezes
                                // time-based game updates.
                                Time.timeScale = 0;
                                Restart_Fresh();
                        }
                        else if (Global.retryMode == 1)
                        {
                                Time.timeScale = 0;
                                Restart_Dirty();
                        }
                }
                else if (bRestartFresh)
                {
                        Time.timeScale = 0;
                        Restart_Fresh();
                }
            }
            else
            {
                CheckRetryMode();

                if (Global.retryMode == 0)
                {
                        Time.timeScale = 0;
                        Restart_Fresh();
                }
                else if (Global.retryMode == 1)
                {
                        Time.timeScale = 0;
                        bDraw = false;
                        retryModeCheck_Retry.SetActive(bCheckedRetry);
                        // SelectRetry is pushed onto loadedObjects, so Backbutton and
                        // BannerHandler treat it as the top panel.
                        loadedObjects.Add(SelectRetry);
                        SelectRetry.SetActive(true);
                        SelectRetry.transform.FindChild("btn_Close").GetComponent<UIButton>().enabled = true;
                        // The fade-in is rewound and re-enabled so the panel fades in every time
                        // it opens, not only the first time.
                        SelectRetry.GetComponent<TweenAlpha>().ResetToBeginning();
                        SelectRetry.GetComponent<TweenAlpha>().enabled = true;
                }
            }
        }

        /// <summary>
        /// Sets the camera limits for the active level and places the level camera at its right
        /// limit. x_bound is the level width minus 27, so a width of 60 gives 33.
        /// </summary>
        public void StartCamera()
        {
            x_bound = Global.activeLevel.width - 27;
            // fX_Reset is the fox's x clamped to [18, x_bound]. CameraMove returns the camera
            // there later.
            fX_Reset = Fox.position.x;
            if (fX_Reset < 18)
            {
                fX_Reset = 18;
            }
            else if (fX_Reset > x_bound)
            {
                fX_Reset = x_bound;
            }

            Campos = LevelCam.GetComponent<Transform>().position;
            Campos.x = x_bound;
            LevelCam.GetComponent<Transform>().position = Campos;

            // The start view is used only when the level is wider than 45 units, so that x_bound
            // exceeds 18. In that case the draw-phase panel is made invisible and startCam is set.
            if(Campos.x > 18)
            {
                drawPhase.GetComponent<UIPanel>().alpha = 0;
                startCam = true;
            }
        }
    }
