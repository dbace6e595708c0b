/*
 * Runs the in-level menu and popup controls of the partial GameEngine MonoBehaviour: the intro
 * camera pan, the game-speed, music and sound toggles, hint buying and display, the retry-mode
 * checkboxes, the fail-hint ad offer, and a follower effect that trails the Fox and takes its
 * color from the current ink. Each popup opened here is pushed onto the static loadedObjects list
 * and turns drawing off. Back pops the last entry, restores the time scale from bSpeed, fades the
 * popup out and turns drawing back on only once the list is empty. Spending a hint takes item 0,
 * records the purchase for the current chapter, level and level type, and saves.
 */
using Assets.Scripts;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameEngine : MonoBehaviour
{
    public static List<bool> bCloneCount = new List<bool>();
    public static List<bool> bCloneBars = new List<bool>();
    public static bool bStrokeErase = false;
    /// <summary>
    /// The static lists and flags below live for the whole run rather than per instance, so
    /// anything that reads them sees whatever the previous level left in them.
    /// </summary>
    public static List<GameObject> gDots = new List<GameObject>();
    public static List<List<GameObject>> gStrokes = new List<List<GameObject>>();
    public static List<GameObject> gMapObjects = new List<GameObject>();
    public static TriggerMap triggerMap = new TriggerMap();
    /// <summary>
    /// Fixed at nine entries; nothing here resizes it.
    /// </summary>
    public static int[] ink_cnt = new int[9];
    public static bool bShield = false;
    public static bool bMagnet = false;
    public static bool bRainbow = false;
    public static bool bEraseRainbow = false;
    private static int nRainbowID = -1;
    public static List<bool> bBlueStar = new List<bool>();
    private static List<LineRenderer> StrokeRenderers = new List<LineRenderer>();
    public static int currentSlot = 0;
    /// <summary>
    /// Stack of open popups. HintPopup and HintInfficient push onto it. Back and BuyHint remove the
    /// last entry, whichever popup that is. Drawing is re-enabled only when it is empty.
    /// </summary>
    public static List<GameObject> loadedObjects = new List<GameObject>();

    /// <summary>
    /// Each call moves the camera left by camSpeed while Campos.x is at least 18. Once it drops
    /// below 18, it snaps x to fX_Reset, fades drawPhase in and clears startCam, so later calls do
    /// nothing. Example: x = 18.5 and camSpeed = 1 gives 17.5; the next call takes the reset
    /// branch.
    /// </summary>
    public void Start_CamMove()
    {
        if (startCam)
        {
            if (Campos.x >= 18f)
            {
                Campos.x -= camSpeed;
                LevelCam.GetComponent<Transform>().position = Campos;
            }
            else if (Campos.x <= 18f)
            {
                Campos.x = fX_Reset;
                LevelCam.GetComponent<Transform>().position = Campos;
                drawPhase.GetComponent<TweenAlpha>().from = 0f;
                drawPhase.GetComponent<TweenAlpha>().to = 1f;
                drawPhase.GetComponent<TweenAlpha>().ResetToBeginning();
                drawPhase.GetComponent<TweenAlpha>().enabled = true;
                startCam = false;
            }
        }
    }

    /// <summary>
    /// The new scale is applied only after the current frame has finished rendering, not at the
    /// moment of the call.
    /// </summary>
    private IEnumerator ChangeTimeScale(float scale)
    {
        yield return new WaitForEndOfFrame();
        Time.timeScale = scale;
    }

    /// <summary>
    /// Toggles between speed 1 and speed 3. bSpeed flips at once, even though the time scale
    /// changes at the end of the frame. Back relies on bSpeed to restore the matching scale.
    /// </summary>
    public void GameSpeed()
    {
        if (!bSpeed)
        {
            // All four button states get the same sprite, so the button looks the same whether
            // hovered, pressed or disabled.
            speedButton.GetComponent<UISprite>().spriteName = "Btn_Speed_3";
            speedButton.normalSprite = "Btn_Speed_3";
            speedButton.hoverSprite = "Btn_Speed_3";
            speedButton.pressedSprite = "Btn_Speed_3";
            speedButton.disabledSprite = "Btn_Speed_3";
            StartCoroutine(ChangeTimeScale(3f));
            bSpeed = true;
        }
        else if (bSpeed)
        {
            speedButton.GetComponent<UISprite>().spriteName = "Btn_Speed_1";
            speedButton.normalSprite = "Btn_Speed_1";
            speedButton.hoverSprite = "Btn_Speed_1";
            speedButton.pressedSprite = "Btn_Speed_1";
            speedButton.disabledSprite = "Btn_Speed_1";
            StartCoroutine(ChangeTimeScale(1f));
            bSpeed = false;
        }
    }

    /// <summary>
    /// Needs at least one entry in loadedObjects, because RemoveAt(Count - 1) throws on an empty
    /// list.
    /// </summary>
    public void Back(GameObject parent)
    {
        parent.transform.FindChild("btn_Close").GetComponent<ButtonSFX>().OnClick();
        // The close button stays disabled until HintPopup or HintInfficient enable it again when
        // they reopen a popup.
        parent.transform.FindChild("btn_Close").GetComponent<UIButton>().enabled = false;
        Global.bQuestion = false;
        loadedObjects.RemoveAt(loadedObjects.Count - 1);
        // The time scale is set directly here rather than through ChangeTimeScale, so it takes
        // effect immediately.
        if (bSpeed)
        {
            Time.timeScale = 3f;
        }
        else
        {
            Time.timeScale = 1f;
        }
        parent.GetComponent<TweenAlpha>().from = 1f;
        parent.GetComponent<TweenAlpha>().to = 0f;
        parent.GetComponent<TweenAlpha>().duration = 0.2f;
        // The tween and FadePopup's WaitForSeconds both run on scaled time, so they end together.
        // At speed 3, the 0.2 s fade takes about 0.067 real seconds.
        parent.GetComponent<TweenAlpha>().ignoreTimeScale = false;
        parent.GetComponent<TweenAlpha>().ResetToBeginning();
        parent.GetComponent<TweenAlpha>().enabled = true;
        StartCoroutine(FadePopup(0.2f, parent));
        if (loadedObjects.Count == 0)
        {
            bDraw = true;
        }
    }

    private IEnumerator FadePopup(float time, GameObject parent)
    {
        yield return new WaitForSeconds(time);
        parent.SetActive(false);
    }

    /// <summary>
    /// If this level's hint is already bought, the call toggles the overlay and the button sprite.
    /// Otherwise it runs the hint tutorial while bIsFirstHint is false, and after that it opens the
    /// hint popup.
    /// </summary>
    public void HintPopup()
    {
        bFlashHint = true;
        // Chapter and level are turned into zero-based indices here, the same way UseHint and
        // CheckFailHint do.
        if (Data.pData.CheckHintPurchace(Global.selectedChapter - 1, Global.selectedLevel - 1, Global.LevelType))
        {
            if (bHintOn)
            {
                menuButtons[2].GetComponent<UIButton>().normalSprite = "Btn_LVS_Off";
                menuButtons[2].GetComponent<UIButton>().disabledSprite = "Btn_LVS_Off";
                menuButtons[2].GetComponent<UIButton>().hoverSprite = "Btn_LVS_Off";
                menuButtons[2].GetComponent<UIButton>().pressedSprite = "Btn_LVS_Off";
                menuButtons[2].GetComponent<UISprite>().spriteName = "Btn_LVS_Off";
                bHintOn = false;
                OnHint();
            }
            else
            {
                menuButtons[2].GetComponent<UIButton>().normalSprite = "Btn_LVS_On";
                menuButtons[2].GetComponent<UIButton>().disabledSprite = "Btn_LVS_On";
                menuButtons[2].GetComponent<UIButton>().hoverSprite = "Btn_LVS_On";
                menuButtons[2].GetComponent<UIButton>().pressedSprite = "Btn_LVS_On";
                menuButtons[2].GetComponent<UISprite>().spriteName = "Btn_LVS_On";
                bHintOn = true;
                OnHint();
            }
        }
        else if (!Global.bIsFirstHint)
        {
            tutorialManager.HintTutorial();
        }
        else
        {
            menuButtons[2].transform.FindChild("Glow").gameObject.SetActive(false);
            hintPopup.transform.FindChild("btn_Close").GetComponent<UIButton>().enabled = true;
            hintUseButton.enabled = true;
            loadedObjects.Add(hintPopup);
            EraseClose();
            bDraw = false;
            // Global.Language is 1-based, so its font is found at index Language - 1.
            hintPopup.transform.FindChild("txt_SolutionEA").GetComponent<UILabel>().bitmapFont = Global.Fonts[Global.Language - 1];
            // Shows how many hint items (item 0) the player owns.
            hintPopup.transform.FindChild("txt_SolutionEA").GetComponent<UILabel>().text = Data.pData.GetItemCount(0).ToString();
            hintPopup.GetComponent<TweenAlpha>().from = 0f;
            hintPopup.GetComponent<TweenAlpha>().to = 1f;
            hintPopup.GetComponent<TweenAlpha>().duration = 0.2f;
            hintPopup.GetComponent<TweenAlpha>().ResetToBeginning();
            hintPopup.GetComponent<TweenAlpha>().enabled = true;
            hintPopup.SetActive(true);
        }
    }

    /// <summary>
    /// retryMode becomes 1 only when totalInk is more than 1 and at least one stroke exists. A
    /// single ink, or no strokes, gives 0.
    /// </summary>
    private void CheckRetryMode()
    {
        if (totalInk > 1 && GameEngine.gStrokes.Count > 0)
        {
            Global.retryMode = 1;
        }
        else
        {
            Global.retryMode = 0;
        }
    }

    /// <summary>
    /// Flips bCheckedRetry and shows the check object to match.
    /// </summary>
    public void RetryModeFix(GameObject check)
    {
        if (!bCheckedRetry)
        {
            bCheckedRetry = true;
        }
        else
        {
            bCheckedRetry = false;
        }
        check.SetActive(bCheckedRetry);
    }

    /// <summary>
    /// Flips selectRetry and sets bCheckedRetry to the opposite of its new value. The check object
    /// follows selectRetry.
    /// </summary>
    public void RetryModeOnOff(GameObject check)
    {
        if (selectRetry)
        {
            selectRetry = false;
            bCheckedRetry = true;
        }
        else
        {
            selectRetry = true;
            bCheckedRetry = false;
        }
        check.SetActive(selectRetry);
    }

    public void BGMOnOff(UIButton button)
    {
        if (Global.isBGM)
        {
            Global.isBGM = false;
            button.GetComponent<UISprite>().spriteName = "Btn_BGM_Off";
            button.normalSprite = "Btn_BGM_Off";
            button.hoverSprite = "Btn_BGM_Off";
            button.pressedSprite = "Btn_BGM_Off";
            button.disabledSprite = "Btn_BGM_Off";
        }
        else
        {
            Global.isBGM = true;
            button.GetComponent<UISprite>().spriteName = "Btn_BGM_On";
            button.normalSprite = "Btn_BGM_On";
            button.hoverSprite = "Btn_BGM_On";
            button.pressedSprite = "Btn_BGM_On";
            button.disabledSprite = "Btn_BGM_On";
        }
        // Stored as the text of the bool, "True" or "False".
        PlayerPrefs.SetString("BGM", Global.isBGM.ToString());
        // Both players are told about the change after the flag and the stored value are updated,
        // so they read the new setting.
        BGMPlayer.BGMStatus();
        BackgroundEffects.BGMStatus();
    }

    public void SFXOnOff(UIButton button)
    {
        if (Global.isSFX)
        {
            Global.isSFX = false;
            button.GetComponent<UISprite>().spriteName = "Btn_SoundOff";
            button.normalSprite = "Btn_SoundOff";
            button.hoverSprite = "Btn_SoundOff";
            button.pressedSprite = "Btn_SoundOff";
            button.disabledSprite = "Btn_SoundOff";
        }
        else
        {
            Global.isSFX = true;
            button.GetComponent<UISprite>().spriteName = "Btn_SoundOn";
            button.normalSprite = "Btn_SoundOn";
            button.hoverSprite = "Btn_SoundOn";
            button.pressedSprite = "Btn_SoundOn";
            button.disabledSprite = "Btn_SoundOn";
        }
        // No player is notified here; OnHint checks Global.isSFX each time before it plays a
        // sound.
        PlayerPrefs.SetString("SFX", Global.isSFX.ToString());
    }

    /// <summary>
    /// Needs at least hintPrice hint items. With fewer, it opens the insufficient-hint popup
    /// instead.
    /// </summary>
    public void HintRetry(GameObject button)
    {
        if (Data.pData.GetItemCount(0) >= hintPrice)
        {
            // The flag is set before Restart_Fresh runs, so it is already true during the restart.
            bHintRetry = true;
            Restart_Fresh();
            // Only these two button names are logged; any other name restarts without a log entry.
            if (button.name == "Hint_TextBox")
            {
                Global.FirebaseLog("Goods", "Hint_Retry", "Clear Scene");
            }
            else if (button.name == "btn_HintRetry")
            {
                Global.FirebaseLog("Goods", "Hint_Retry", "Fail Scene");
            }
        }
        else
        {
            HintInfficient();
        }
    }

    /// <summary>
    /// Once the item count is at least hintPrice, every branch goes on to show the hint, take an
    /// item, record the purchase and save. This includes the tutorial branch.
    /// </summary>
    public void UseHint()
    {
        if (Data.pData.GetItemCount(0) >= hintPrice)
        {
            bFlashHint = true;
            if (!Global.bIsFirstHint)
            {
                tutorialManager.HintTutorial();
            }
            else if (loadedObjects.Count > 0)
            {
                hintUseButton.enabled = false;
                // Back removes the last entry in loadedObjects, whatever it is, and fades
                // hintPopup.
                Back(hintPopup);
                bHintRetry = false;
            }
            else
            {
                bHintRetry = false;
            }
            // Only level types 0 and 1 are logged.
            if (Global.LevelType == 0)
            {
                Global.FirebaseLog("Goods", "Stage_Hint", "Chapter: " + getStageString());
            }
            else if (Global.LevelType == 1)
            {
                Global.FirebaseLog("Goods", "Stage_Hint", "ChallengeChapter: " + getStageString());
            }
            bDraw = true;
            bHintOn = true;
            failHintTextBox.gameObject.SetActive(false);
            hintTextBox.gameObject.SetActive(false);
            OnHint();
            menuButtons[2].transform.FindChild("Glow").gameObject.SetActive(false);
            menuButtons[2].GetComponent<UIButton>().normalSprite = "Btn_LVS_On";
            menuButtons[2].GetComponent<UIButton>().disabledSprite = "Btn_LVS_On";
            menuButtons[2].GetComponent<UIButton>().hoverSprite = "Btn_LVS_On";
            menuButtons[2].GetComponent<UIButton>().pressedSprite = "Btn_LVS_On";
            menuButtons[2].GetComponent<UISprite>().spriteName = "Btn_LVS_On";
            // The item is used and the purchase recorded before Save, so both changes are written
            // in the same save.
            Data.pData.UseItem(0);
            Data.pData.PurchaceHint(Global.selectedChapter - 1, Global.selectedLevel - 1, Global.LevelType);
            Player_IO.Save();
        }
        else
        {
            HintInfficient();
        }
    }

    /// <summary>
    /// The overlay and its black backdrop follow bHintOn, and the sound plays only when it turns on
    /// with SFX enabled.
    /// </summary>
    private void OnHint()
    {
        if (bHintOn)
        {
            if (Global.isSFX)
            {
                Global.SFX.PlayOneShot(SoundManager.audioResource[58]);
            }
            hintImage.gameObject.SetActive(true);
            hintBlack.SetActive(true);
        }
        else
        {
            hintImage.gameObject.SetActive(false);
            hintBlack.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Relabels the popup in the current language, re-enables its close button, pushes it onto
    /// loadedObjects, stops drawing and fades it in over 0.2 s.
    /// </summary>
    public void HintInfficient()
    {
        infficientHint.transform.FindChild("txt_PopupTitle").GetComponent<UILabel>().bitmapFont = Global.Fonts[Global.Language - 1];
        infficientHint.transform.FindChild("txt_Description").GetComponent<UILabel>().bitmapFont = Global.Fonts[Global.Language - 1];
        infficientHint.transform.FindChild("txt_Buy").GetComponent<UILabel>().bitmapFont = Global.Fonts[Global.Language - 1];
        infficientHint.transform.FindChild("txt_PopupTitle").GetComponent<UILabel>().text = Global.Strings[0][7];
        infficientHint.transform.FindChild("txt_Description").GetComponent<UILabel>().text = Global.Strings[0][22];
        infficientHint.transform.FindChild("txt_Buy").GetComponent<UILabel>().text = Global.Strings[0][23];
        infficientHint.transform.FindChild("btn_Close").GetComponent<UIButton>().enabled = true;
        loadedObjects.Add(infficientHint);
        EraseClose();
        bDraw = false;
        infficientHint.GetComponent<TweenAlpha>().from = 0f;
        infficientHint.GetComponent<TweenAlpha>().to = 1f;
        infficientHint.GetComponent<TweenAlpha>().duration = 0.2f;
        infficientHint.GetComponent<TweenAlpha>().ResetToBeginning();
        infficientHint.GetComponent<TweenAlpha>().enabled = true;
        infficientHint.SetActive(true);
    }

    /// <summary>
    /// Pops the last entry and hides the popup at once, with no fade, before opening the shop.
    /// bDraw is not restored here.
    /// </summary>
    public void BuyHint()
    {
        loadedObjects.RemoveAt(loadedObjects.Count - 1);
        infficientHint.SetActive(false);
        popupManager.Shop(1);
    }

    /// <summary>
    /// The follower moves only when it is more than 2 units from the Fox, and the Lerp factor grows
    /// with the distance beyond 2. Example: distance 5 and deltaTime 0.02 give t = 0.06, so it
    /// covers 6% of the gap. Lerp clamps t at 1, so a very large gap makes it jump straight onto
    /// the Fox.
    /// </summary>
    public void FollowFoxFire()
    {
        float distance = Vector3.Distance(Fox_Fire.transform.position, Fox.transform.position);
        if (distance > 2f)
        {
            Fox_Fire.transform.position = Vector3.Lerp(Fox_Fire.transform.position, Fox.transform.position, Time.deltaTime * (distance - 2f));
        }
        // A negative x scale mirrors the sprite when moving left. With zero horizontal speed it
        // keeps its last facing.
        if (Fox.GetComponent<Rigidbody2D>().velocity.x != 0f)
        {
            if (Fox.GetComponent<Rigidbody2D>().velocity.x > 0f)
            {
                Fox_Fire.transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
            }
            else
            {
                Fox_Fire.transform.localScale = new Vector3(-0.15f, 0.15f, 0.15f);
            }
        }
    }

    /// <summary>
    /// Ink values 0 to 5 each set a matching color on the sprite, the particles and the Circle
    /// child. Any other value keeps the current color, but the Change trigger still fires.
    /// </summary>
    public void FoxFireColor()
    {
        if (Fox_Fire.activeInHierarchy)
        {
            switch (nCurrentInk)
            {
                case 0:
                    Fox_Fire.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f);
                    Fox_Fire.GetComponent<ParticleSystem>().startColor = new Color(1f, 1f, 1f);
                    Fox_Fire.transform.FindChild("Circle").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f);
                    break;
                case 1:
                    Fox_Fire.GetComponent<SpriteRenderer>().color = new Color(0f, 1f, 1f);
                    Fox_Fire.GetComponent<ParticleSystem>().startColor = new Color(0f, 1f, 1f);
                    Fox_Fire.transform.FindChild("Circle").GetComponent<SpriteRenderer>().color = new Color(0f, 1f, 1f);
                    break;
                case 2:
                    Fox_Fire.GetComponent<SpriteRenderer>().color = new Color(1f, 0f, 0f);
                    Fox_Fire.GetComponent<ParticleSystem>().startColor = new Color(1f, 0f, 0f);
                    Fox_Fire.transform.FindChild("Circle").GetComponent<SpriteRenderer>().color = new Color(1f, 0f, 0f);
                    break;
                case 3:
                    Fox_Fire.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 0f);
                    Fox_Fire.GetComponent<ParticleSystem>().startColor = new Color(1f, 1f, 0f);
                    Fox_Fire.transform.FindChild("Circle").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 0f);
                    break;
                case 4:
                    Fox_Fire.GetComponent<SpriteRenderer>().color = new Color(0f, 1f, 0f);
                    Fox_Fire.GetComponent<ParticleSystem>().startColor = new Color(0f, 1f, 0f);
                    Fox_Fire.transform.FindChild("Circle").GetComponent<SpriteRenderer>().color = new Color(0f, 1f, 0f);
                    break;
                case 5:
                    Fox_Fire.GetComponent<SpriteRenderer>().color = new Color(1f, 0.3f, 0f);
                    Fox_Fire.GetComponent<ParticleSystem>().startColor = new Color(1f, 0.3f, 0f);
                    Fox_Fire.transform.FindChild("Circle").GetComponent<SpriteRenderer>().color = new Color(1f, 0.3f, 0f);
                    break;
            }
            Fox_Fire.GetComponent<Animator>().SetTrigger("Change");
        }
    }

    /// <summary>
    /// The ad offer is considered only when the player has no hint items, this level's hint is
    /// unbought, bHintAble is set and a rewarded video is loaded. If any of these fails, nFailStack
    /// is left unchanged.
    /// </summary>
    private void CheckFailHint()
    {
        if (Data.pData.GetItemCount(0) == 0 && !Data.pData.CheckHintPurchace(Global.selectedChapter - 1, Global.selectedLevel - 1, Global.LevelType) && bHintAble && Global.pTP_ADMOB.RewardVideoIsLoaded())
        {
            // DateTime ticks are 100 ns each, so nHintCoolTime is also measured in ticks: one
            // second is 10,000,000.
            long elapsedTicks = DateTime.Now.Ticks - Global.nLastShowHint;
            // With nFailCapacity 3, the counter goes 0, 1, 2, 3. The popup shows once it reaches 3
            // and the cooldown has passed, then the counter resets to 0. While the cooldown is
            // still running, the counter keeps growing past capacity.
            if (nFailStack >= Global.nFailCapacity && elapsedTicks >= Global.nHintCoolTime)
            {
                PopupManager.bViewStaminaAD = true;
                popupManager.HintAD();
                nFailStack = 0;
            }
            else
            {
                nFailStack++;
            }
        }
    }
}
