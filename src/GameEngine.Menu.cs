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
    public static List<GameObject> gDots = new List<GameObject>();
    public static List<List<GameObject>> gStrokes = new List<List<GameObject>>();
    public static List<GameObject> gMapObjects = new List<GameObject>();
    public static TriggerMap triggerMap = new TriggerMap();
    public static int[] ink_cnt = new int[9];
    public static bool bShield = false;
    public static bool bMagnet = false;
    public static bool bRainbow = false;
    public static bool bEraseRainbow = false;
    private static int nRainbowID = -1;
    public static List<bool> bBlueStar = new List<bool>();
    private static List<LineRenderer> StrokeRenderers = new List<LineRenderer>();
    public static int currentSlot = 0;
    public static List<GameObject> loadedObjects = new List<GameObject>();

    public void Start_CamMove()
    {
        if (this.startCam)
        {
            // The camera pans left by camSpeed each call until x drops below 18. Then it snaps to
            // fX_Reset, fades in the draw phase and stops.
            if (this.Campos.x >= 18f)
            {
                this.Campos.x -= this.camSpeed;
                this.LevelCam.GetComponent<Transform>().position = this.Campos;
            }
            else if (this.Campos.x <= 18f)
            {
                this.Campos.x = this.fX_Reset;
                this.LevelCam.GetComponent<Transform>().position = this.Campos;
                this.drawPhase.GetComponent<TweenAlpha>().from = 0f;
                this.drawPhase.GetComponent<TweenAlpha>().to = 1f;
                this.drawPhase.GetComponent<TweenAlpha>().ResetToBeginning();
                this.drawPhase.GetComponent<TweenAlpha>().enabled = true;
                this.startCam = false;
            }
        }
    }

    /// <summary>
    /// Waits for the end of the frame so the new time scale starts on the next frame rather than
    /// part way through this one.
    /// </summary>
    private IEnumerator ChangeTimeScale(float scale)
    {
        yield return new WaitForEndOfFrame();
        Time.timeScale = scale;
    }

    public void GameSpeed()
    {
        // Toggles between 1× and 3× speed, changing every button sprite state so hover or press
        // cannot show the old icon.
        if (!this.bSpeed)
        {
            this.speedButton.GetComponent<UISprite>().spriteName = "Btn_Speed_3";
            this.speedButton.normalSprite = "Btn_Speed_3";
            this.speedButton.hoverSprite = "Btn_Speed_3";
            this.speedButton.pressedSprite = "Btn_Speed_3";
            this.speedButton.disabledSprite = "Btn_Speed_3";
            StartCoroutine(this.ChangeTimeScale(3f));
            this.bSpeed = true;
        }
        else if (this.bSpeed)
        {
            this.speedButton.GetComponent<UISprite>().spriteName = "Btn_Speed_1";
            this.speedButton.normalSprite = "Btn_Speed_1";
            this.speedButton.hoverSprite = "Btn_Speed_1";
            this.speedButton.pressedSprite = "Btn_Speed_1";
            this.speedButton.disabledSprite = "Btn_Speed_1";
            StartCoroutine(this.ChangeTimeScale(1f));
            this.bSpeed = false;
        }
    }

    public void Back(GameObject parent)
    {
        parent.transform.FindChild("btn_Close").GetComponent<ButtonSFX>().OnClick();
        parent.transform.FindChild("btn_Close").GetComponent<UIButton>().enabled = false;
        Global.bQuestion = false;
        // Assumes the popup being closed is the last one pushed onto loadedObjects. Calling this
        // with an empty list throws, and closing popups out of order leaves the wrong entry
        // behind.
        loadedObjects.RemoveAt(loadedObjects.Count - 1);
        // Opening a popup may have changed the time scale, so closing restores it from bSpeed: 3
        // when fast, 1 when normal.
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
        // With ignoreTimeScale false the fade runs on scaled time, so at speed 3 the visible fade
        // is about three times quicker than 0.2 s. FadePopup's WaitForSeconds is also scaled, so
        // the two stay in step.
        parent.GetComponent<TweenAlpha>().ignoreTimeScale = false;
        parent.GetComponent<TweenAlpha>().ResetToBeginning();
        parent.GetComponent<TweenAlpha>().enabled = true;
        StartCoroutine(FadePopup(0.2f, parent));
        // Drawing is enabled again only when no popups remain open.
        if (loadedObjects.Count == 0)
        {
            bDraw = true;
        }
    }

    /// <summary>
    /// Deactivates the popup only after the fade has finished, so it does not vanish mid-tween.
    /// </summary>
    private IEnumerator FadePopup(float time, GameObject parent)
    {
        yield return new WaitForSeconds(time);
        parent.SetActive(false);
    }

    public void HintPopup()
    {
        this.bFlashHint = true;
        // Chapter and level are 1-based in Global, while the purchase record is indexed from 0.
        if (Data.pData.CheckHintPurchace(Global.selectedChapter - 1, Global.selectedLevel - 1, Global.LevelType))
        {
            // A hint already bought for this level just toggles the overlay and button sprite; no
            // item is spent.
            if (this.bHintOn)
            {
                this.menuButtons[2].GetComponent<UIButton>().normalSprite = "Btn_LVS_Off";
                this.menuButtons[2].GetComponent<UIButton>().disabledSprite = "Btn_LVS_Off";
                this.menuButtons[2].GetComponent<UIButton>().hoverSprite = "Btn_LVS_Off";
                this.menuButtons[2].GetComponent<UIButton>().pressedSprite = "Btn_LVS_Off";
                this.menuButtons[2].GetComponent<UISprite>().spriteName = "Btn_LVS_Off";
                this.bHintOn = false;
                this.OnHint();
            }
            else
            {
                this.menuButtons[2].GetComponent<UIButton>().normalSprite = "Btn_LVS_On";
                this.menuButtons[2].GetComponent<UIButton>().disabledSprite = "Btn_LVS_On";
                this.menuButtons[2].GetComponent<UIButton>().hoverSprite = "Btn_LVS_On";
                this.menuButtons[2].GetComponent<UIButton>().pressedSprite = "Btn_LVS_On";
                this.menuButtons[2].GetComponent<UISprite>().spriteName = "Btn_LVS_On";
                this.bHintOn = true;
                this.OnHint();
            }
        }
        else if (!Global.bIsFirstHint)
        {
            this.tutorialManager.HintTutorial();
        }
        else
        {
            this.menuButtons[2].transform.FindChild("Glow").gameObject.SetActive(false);
            this.hintPopup.transform.FindChild("btn_Close").GetComponent<UIButton>().enabled = true;
            this.hintUseButton.enabled = true;
            // Pushed onto loadedObjects so Back can pop it; drawing stays off until the stack
            // empties.
            loadedObjects.Add(this.hintPopup);
            this.EraseClose();
            this.bDraw = false;
            this.hintPopup.transform.FindChild("txt_SolutionEA").GetComponent<UILabel>().bitmapFont = Global.Fonts[Global.Language - 1];
            this.hintPopup.transform.FindChild("txt_SolutionEA").GetComponent<UILabel>().text = Data.pData.GetItemCount(0).ToString();
            this.hintPopup.GetComponent<TweenAlpha>().from = 0f;
            this.hintPopup.GetComponent<TweenAlpha>().to = 1f;
            this.hintPopup.GetComponent<TweenAlpha>().duration = 0.2f;
            this.hintPopup.GetComponent<TweenAlpha>().ResetToBeginning();
            this.hintPopup.GetComponent<TweenAlpha>().enabled = true;
            this.hintPopup.SetActive(true);
        }
    }

    private void CheckRetryMode()
    {
        // Retry mode 1 needs more than one ink and at least one drawn stroke; any other state
        // gives mode 0.
        if (this.totalInk > 1 && GameEngine.gStrokes.Count > 0)
        {
            Global.retryMode = 1;
        }
        else
        {
            Global.retryMode = 0;
        }
    }

    /// <summary>
    /// Flips the checkbox independently of selectRetry.
    /// </summary>
    public void RetryModeFix(GameObject check)
    {
        if (!this.bCheckedRetry)
        {
            this.bCheckedRetry = true;
        }
        else
        {
            this.bCheckedRetry = false;
        }
        check.SetActive(this.bCheckedRetry);
    }

    /// <summary>
    /// selectRetry and bCheckedRetry are always set opposite here, and the check mark shows
    /// selectRetry's new value.
    /// </summary>
    public void RetryModeOnOff(GameObject check)
    {
        if (this.selectRetry)
        {
            this.selectRetry = false;
            this.bCheckedRetry = true;
        }
        else
        {
            this.selectRetry = true;
            this.bCheckedRetry = false;
        }
        check.SetActive(this.selectRetry);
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
        // Stored as the bool's string form, "True" or "False".
        PlayerPrefs.SetString("BGM", Global.isBGM.ToString());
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
        PlayerPrefs.SetString("SFX", Global.isSFX.ToString());
    }

    public void HintRetry(GameObject button)
    {
        // Hint items are item index 0. The count is only compared here, and nothing is spent until
        // UseHint.
        if (Data.pData.GetItemCount(0) >= this.hintPrice)
        {
            this.bHintRetry = true;
            Restart_Fresh();
            // The button name tells the analytics which scene the retry came from. Any other name
            // restarts but logs nothing.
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
            this.HintInfficient();
        }
    }

    public void UseHint()
    {
        if (Data.pData.GetItemCount(0) >= this.hintPrice)
        {
            this.bFlashHint = true;
            // This runs before the purchase below, so on the first-hint tutorial path the item is
            // still spent and the hint marked as bought.
            if (!Global.bIsFirstHint)
            {
                this.tutorialManager.HintTutorial();
            }
            else if (loadedObjects.Count > 0)
            {
                this.hintUseButton.enabled = false;
                this.Back(this.hintPopup);
                this.bHintRetry = false;
            }
            else
            {
                this.bHintRetry = false;
            }
            if (Global.LevelType == 0)
            {
                Global.FirebaseLog("Goods", "Stage_Hint", "Chapter: " + getStageString());
            }
            else if (Global.LevelType == 1)
            {
                Global.FirebaseLog("Goods", "Stage_Hint", "ChallengeChapter: " + getStageString());
            }
            this.bDraw = true;
            this.bHintOn = true;
            this.failHintTextBox.gameObject.SetActive(false);
            this.hintTextBox.gameObject.SetActive(false);
            this.OnHint();
            this.menuButtons[2].transform.FindChild("Glow").gameObject.SetActive(false);
            this.menuButtons[2].GetComponent<UIButton>().normalSprite = "Btn_LVS_On";
            this.menuButtons[2].GetComponent<UIButton>().disabledSprite = "Btn_LVS_On";
            this.menuButtons[2].GetComponent<UIButton>().hoverSprite = "Btn_LVS_On";
            this.menuButtons[2].GetComponent<UIButton>().pressedSprite = "Btn_LVS_On";
            this.menuButtons[2].GetComponent<UISprite>().spriteName = "Btn_LVS_On";
            // Spends one item, records the level's hint as bought, then saves. After this,
            // HintPopup only toggles the overlay for this level.
            Data.pData.UseItem(0);
            Data.pData.PurchaceHint(Global.selectedChapter - 1, Global.selectedLevel - 1, Global.LevelType);
            Player_IO.Save();
        }
        else
        {
            this.HintInfficient();
        }
    }

    /// <summary>
    /// Shows or hides the hint image and dark backdrop to match bHintOn, with the sound only when
    /// showing.
    /// </summary>
    private void OnHint()
    {
        if (this.bHintOn)
        {
            if (Global.isSFX)
            {
                Global.SFX.PlayOneShot(SoundManager.audioResource[58]);
            }
            this.hintImage.gameObject.SetActive(true);
            this.hintBlack.SetActive(true);
        }
        else
        {
            this.hintImage.gameObject.SetActive(false);
            this.hintBlack.gameObject.SetActive(false);
        }
    }

    public void HintInfficient()
    {
        this.infficientHint.transform.FindChild("txt_PopupTitle").GetComponent<UILabel>().bitmapFont = Global.Fonts[Global.Language - 1];
        this.infficientHint.transform.FindChild("txt_Description").GetComponent<UILabel>().bitmapFont = Global.Fonts[Global.Language - 1];
        this.infficientHint.transform.FindChild("txt_Buy").GetComponent<UILabel>().bitmapFont = Global.Fonts[Global.Language - 1];
        this.infficientHint.transform.FindChild("txt_PopupTitle").GetComponent<UILabel>().text = Global.Strings[0][7];
        this.infficientHint.transform.FindChild("txt_Description").GetComponent<UILabel>().text = Global.Strings[0][22];
        this.infficientHint.transform.FindChild("txt_Buy").GetComponent<UILabel>().text = Global.Strings[0][23];
        this.infficientHint.transform.FindChild("btn_Close").GetComponent<UIButton>().enabled = true;
        // Pushed onto the popup stack like the hint popup, so Back or BuyHint must pop it.
        loadedObjects.Add(this.infficientHint);
        this.EraseClose();
        this.bDraw = false;
        this.infficientHint.GetComponent<TweenAlpha>().from = 0f;
        this.infficientHint.GetComponent<TweenAlpha>().to = 1f;
        this.infficientHint.GetComponent<TweenAlpha>().duration = 0.2f;
        this.infficientHint.GetComponent<TweenAlpha>().ResetToBeginning();
        this.infficientHint.GetComponent<TweenAlpha>().enabled = true;
        this.infficientHint.SetActive(true);
    }

    public void BuyHint()
    {
        // Pops this popup's entry before opening the shop, as it is hidden directly rather than
        // through Back.
        loadedObjects.RemoveAt(loadedObjects.Count - 1);
        this.infficientHint.SetActive(false);
        this.popupManager.Shop(1);
    }

    public void FollowFoxFire()
    {
        // The companion starts following only beyond 2 units. The Lerp factor grows with the
        // distance past that, so at 4 units it moves deltaTime × 2 of the way each frame.
        float distance = Vector3.Distance(Fox_Fire.transform.position, @Fox.transform.position);
        if (distance > 2f)
        {
            Fox_Fire.transform.position = Vector3.Lerp(Fox_Fire.transform.position, @Fox.transform.position, Time.deltaTime * (distance - 2f));
        }
        // At zero horizontal velocity the previous facing is kept. Otherwise the sign of x scale
        // mirrors the sprite to the direction of travel.
        if (@Fox.GetComponent<Rigidbody2D>().velocity.x != 0f)
        {
            if (@Fox.GetComponent<Rigidbody2D>().velocity.x > 0f)
            {
                Fox_Fire.transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
            }
            else
            {
                Fox_Fire.transform.localScale = new Vector3(-0.15f, 0.15f, 0.15f);
            }
        }
    }

    public void FoxFireColor()
    {
        if (Fox_Fire.activeInHierarchy)
        {
            // Ink indices 0 to 5 each set one colour on the sprite, particles and child Circle.
            // Any other index keeps the current colour but still fires the Change trigger.
            switch (this.nCurrentInk)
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

    private void CheckFailHint()
    {
        // The ad is only offered when the player owns no hint items, has not bought this level's
        // hint, hints are allowed here, and a reward video is already loaded.
        if (Data.pData.GetItemCount(0) == 0 && !Data.pData.CheckHintPurchace(Global.selectedChapter - 1, Global.selectedLevel - 1, Global.LevelType) && this.bHintAble && Global.pTP_ADMOB.RewardVideoIsLoaded())
        {
            // Elapsed time since the last ad hint, in DateTime ticks (100 ns each), so
            // nHintCoolTime must be in ticks too: one minute is 600,000,000.
            long elapsedTicks = DateTime.Now.Ticks - Global.nLastShowHint;
            // The fail counter only grows while every outer condition holds, so a player with
            // hints, a bought hint or no loaded video never builds up a stack. On reaching
            // nFailCapacity with the cool-down passed, the counter resets to 0 and the count
            // starts again.
            if (this.nFailStack >= Global.nFailCapacity && elapsedTicks >= Global.nHintCoolTime)
            {
                PopupManager.bViewStaminaAD = true;
                this.popupManager.HintAD();
                this.nFailStack = 0;
            }
            else
            {
                this.nFailStack++;
            }
        }
    }
}
