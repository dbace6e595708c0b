/*
 * Builds and runs the game's modal popups on NGUI: notices, questions, rewards, settings, shop,
 * stamina and ad offers. Most of them are cloned from prefabs held in static fields. Each opener
 * clones its prefab under the UI camera, pushes it onto a popup list, sets the font and
 * string-table text for Global.Language, and wires its buttons. The list is
 * GameEngine.loadedObjects in GameScene and Global.loadedObjects elsewhere, and ExitButton later
 * pops its top entry and fades the popup out over 0.2 s. Purchases and ad rewards change
 * Data.pData, save with Player_IO.Save, and set one-shot flags such as bGem, which the following
 * GetPopup call reads and clears. Language and login changes reload the scene with bRestartPopup
 * set, so the next Awake reopens the settings popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using Fyber;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SA.Common.Pattern;
using GooglePlayGames;
using Assets.Scripts;

/// <summary>
/// Awake looks up objects named UI_Camera, FadeBlack and GameObject (the last carrying a
/// RequestNetwork) in every scene this component wakes in. A missing one makes the member access on
/// the null result throw there, before anything else is set up. The public methods are click
/// targets and entry points that other scripts call by reference.
/// </summary>
public class PopupManager : MonoBehaviour {

	/// <summary>
	/// Runs the connectivity check. ShareToSocial, Facebook, GoogleLogin and Shop call CheckNetwork
	/// on it and read Global.bConnectNetwork immediately after it returns.
	/// </summary>
	private RequestNetwork checkNetwork;

	/// <summary>
	/// The prefab references are static, so LoadPopups fills them once per process and instances in
	/// later scenes reuse them. exitPopup is the template that ExitPopup clones.
	/// </summary>
	public static GameObject exitPopup = null;
	/// <summary>
	/// Single-button notice template shared by many openers. Each one swaps only the title and
	/// description strings and wires Yes to ExitButton, except NewVersionNoticePopup, whose Yes
	/// opens the update page.
	/// </summary>
	public static GameObject noticePopup;
	/// <summary>
	/// Two-button template used by UnlockQuestionPopup and BuyQuestionPopup.
	/// </summary>
	public static GameObject questionPopup;
	public static GameObject getPopup;
	/// <summary>
	/// Template used by GemInfficientPopup and HintInfficientPopup. Both relabel its txt_Buy child.
	/// </summary>
	public static GameObject infficientPopup;

	/// <summary>
	/// AreaLockPopup is used by ChapterLock, SettingPopup by Settings, StaminaPopup by
	/// StaminaStatus, ShopPopup by Shop, reviewPopup by ReviewQuestionPopup and linkAccountPopup by
	/// LinkAccountQuestionPopup.
	/// </summary>
	public static GameObject AreaLockPopup;
	public static GameObject SettingPopup;
	public static GameObject StaminaPopup;
    public static GameObject ShopPopup;
     public static GameObject reviewPopup;
     public static GameObject linkAccountPopup;

     /// <summary>
     /// ShowADPopup is cloned by ADPopup. Other code checks for its clone by the name
     /// ShowADPopup(Clone).
     /// </summary>
     public static GameObject ShowADPopup;
     public static GameObject ChallengeOpen;

     /// <summary>
     /// UpdateNotice is cloned by UpdateNoticePopup, and LackStamina by LackStaminaPopup.
     /// HandleRewardAd later finds the LackStamina clone by name to close it.
     /// </summary>
     public static GameObject UpdateNotice;
	public static GameObject LackStamina;

     /// <summary>
     /// HintADPopup is cloned by HintAD. While its clone exists, ExitButton sets GameEngine.bDraw
     /// back to true.
     /// </summary>
     public static GameObject HintADPopup;

     public static GameObject ChapterReward;

     /// <summary>
     /// Full-screen sprite that is faded to alpha 1 over 0.5 s before each scene load in
     /// ApplyLanguage, LoginApply, StoryScene and Credit. Each of those waits the same 0.5 s, so
     /// the load starts only once the screen is covered.
     /// </summary>
     private UISprite fade;
     /// <summary>
     /// Parent of every cloned popup. After SetParent, each opener resets the local position to
     /// zero and the scale to one, so the prefab sits centred at unit scale under the camera.
     /// </summary>
     private Transform UI_Camera;

	/// <summary>
	/// Set by every case of HandleRewardAd and cleared in each Awake, so within a scene it tells
	/// whether an ad reward has been earned since that scene loaded.
	/// </summary>
	public static bool bViewStaminaAD = false;

	bool bBanner = false;

	/// <summary>
	/// Static, so the Resources.Load pass in LoadPopups runs only on the first Awake of the
	/// process; later scenes reuse the loaded prefabs.
	/// </summary>
	static bool bLoaded = false;
	/// <summary>
	/// Set just before a scene reload by ApplyLanguage and LoginApply. The next Awake sees it
	/// through RestartSettingPopup and opens Settings, which goes to the options page and clears
	/// it.
	/// </summary>
	public static bool bRestartPopup = false;
	/// <summary>
	/// Polled every frame by the Change coroutine. Change clears both flags before it waits, so
	/// whichever one becomes true afterwards decides whether ChangeAccount runs.
	/// </summary>
	public static bool bLoggedIn = false;
	public static bool bFailed = false;

	/// <summary>
	/// Raised while Shop builds goods rows, whenever a row has bSale. Shop then turns on the
	/// img_Best badge of the matching tab. They are only ever set to true here, so once a sale row
	/// has been built the badge also shows on later shop openings from this component.
	/// </summary>
	bool bGemBest = false;
	bool bSolutionBest = false;
	bool bStaminaBest = false;
     bool bSpecialBest = false;

	/// <summary>
	/// One-shot flags that tell the next GetPopup which reward rows to show. Callers set them just
	/// before calling GetPopup, and GetPopup clears each flag it uses. bAd and the three bInfinity
	/// flags are read and cleared only on the purchase path, when isBuy is true.
	/// </summary>
	public bool bGem = false;
	public bool bSolution = false;
	public bool bStamina = false;
	public bool bAd = false;
     public bool bInfinity_One = false;
     public bool bInfinity_Perm = false;
     public bool bInfinity_Package = false;

	/// <summary>
	/// Index of the ad-removal entry in Data.specialShop. RemoveAD searches for it before each
	/// purchase and keeps the previous value (0 at start) when the pid is not in the list.
	/// </summary>
	int nRemoveAD = 0;

     /// <summary>
     /// Set when StaminaStatus opens the real stamina popup rather than the infinite-stamina
     /// notice; nothing in this class clears it.
     /// </summary>
     public bool bOpenStaminaPopup = false;

	int chapter_unlock_price;

     /// <summary>
     /// Order matters: prefabs must be loaded and UI_Camera and fade found before
     /// RestartSettingPopup runs, because Settings clones its popup under UI_Camera. bViewStaminaAD
     /// is reset for the new scene.
     /// </summary>
     void Awake(){
         if (!bLoaded) {
             LoadPopups();
             bLoaded = true;
         }

         // GameObject.Find only returns active objects, so these three objects must be active when
         // the scene wakes, not just present.
         UI_Camera = GameObject.Find ("UI_Camera").transform;
         fade = GameObject.Find ("FadeBlack").GetComponent<UISprite> ();
         checkNetwork = GameObject.Find("GameObject").GetComponent<RequestNetwork>();
         
         bViewStaminaAD = false;
         RestartSettingPopup ();
     }

     /// <summary>
     /// The paths are relative to a Resources folder. A missing prefab leaves its field null, and
     /// the matching opener then throws at Instantiate, before any popup is pushed.
     /// </summary>
     void LoadPopups(){ //Load All Popups

         exitPopup = Resources.Load<GameObject>("Prefabs/Popups/ExitPopup");
         noticePopup = Resources.Load<GameObject> ("Prefabs/Popups/NoticePopup");
         questionPopup = Resources.Load<GameObject> ("Prefabs/Popups/QuestionPopup");
         getPopup = Resources.Load<GameObject> ("Prefabs/Popups/GetPopup");
         infficientPopup = Resources.Load<GameObject> ("Prefabs/Popups/InfficientPopup");

         AreaLockPopup = Resources.Load<GameObject> ("Prefabs/Popups/AreaLockPopup");
         SettingPopup = Resources.Load<GameObject> ("Prefabs/Popups/SettingPopup");
         StaminaPopup = Resources.Load<GameObject> ("Prefabs/Popups/StaminaPopup");
         ShopPopup = Resources.Load<GameObject> ("Prefabs/Popups/ShopPopup");
         reviewPopup = Resources.Load<GameObject> ("Prefabs/Popups/ReviewPopup");
         linkAccountPopup = Resources.Load<GameObject> ("Prefabs/Popups/LinkAccountPopup");

         ShowADPopup = Resources.Load<GameObject> ("Prefabs/Popups/ShowADPopup");
         ChallengeOpen = Resources.Load<GameObject> ("Prefabs/Popups/ChallengeOpenPopup");

         UpdateNotice = Resources.Load<GameObject> ("Prefabs/Popups/UpdateNoticePopup");
		LackStamina = Resources.Load<GameObject> ("Prefabs/Popups/LackStamina");

         HintADPopup = Resources.Load<GameObject>("Prefabs/Popups/HintADPopup");

         ChapterReward = Resources.Load<GameObject>("Prefabs/Popups/ChapterReward");

     }

     /// <summary>
     /// Destroys the first entry of Global.loadedObjects and then quits. Where Application.Quit is
     /// ignored, as in the editor, the game keeps running without that object.
     /// </summary>
     public void QuitGame(){
         Destroy (Global.loadedObjects [0]);
         Application.Quit (); 
     }

     /// <summary>
     /// Shared close routine. pressed must be a direct child of the popup root, and the root must
     /// carry the TweenAlpha. It pops the last entry of the scene's popup list instead of searching
     /// for this popup, so it is correct only while the closing popup is on top. The button is
     /// disabled first, so a second tap during the fade cannot pop another entry.
     /// </summary>
     public void ExitButton(Transform pressed){

         pressed.GetComponent<ButtonSFX> ().OnClick ();
         pressed.GetComponent<UIButton> ().enabled = false;

         // The list chosen here has to match the one the opener pushed to; every opener uses the
         // same scene-name test.
         if (SceneManager.GetActiveScene().name == "GameScene") {
             GameEngine.loadedObjects.RemoveAt (GameEngine.loadedObjects.Count - 1);
         } else {
             Global.loadedObjects.RemoveAt (Global.loadedObjects.Count - 1);
         }

         // Fades from opaque to clear. ResetToBeginning before enabling restarts the tween even if
         // it already played when the popup faded in.
         pressed.parent.GetComponent<TweenAlpha> ().from = 1f;
         pressed.parent.GetComponent<TweenAlpha> ().to = 0f;
         pressed.parent.GetComponent<TweenAlpha> ().duration = 0.2f;
         pressed.parent.GetComponent<TweenAlpha> ().ResetToBeginning ();
         pressed.parent.GetComponent<TweenAlpha> ().enabled = true;

         // Clears the purchase-confirm flag, so closing an unanswered BuyQuestionPopup does not
         // make the next Buy* call spend without asking.
         Global.bQuestion = false;

         // While any HintADPopup clone exists, closing any popup sets GameEngine.bDraw back to
         // true. That needs an object named GameEngine in the scene.
         if (GameObject.Find ("HintADPopup(Clone)") != null) {
             GameObject.Find ("GameEngine").GetComponent<GameEngine> ().bDraw = true;
         }

         // The 0.2 s delay equals the fade duration set above, so the popup is destroyed just as
         // it becomes invisible.
         Destroy (pressed.parent.gameObject, 0.2f);

     }

     /// <summary>
     /// Restores Time.timeScale to 1 before the usual close; LinkAccountQuestionPopup is the opener
     /// here that sets it to 0.
     /// </summary>
     public void ExitVersionCheck(Transform pressed){

         Time.timeScale = 1.0f;
         ExitButton (pressed);

     }

     /// <summary>
     /// Pushed onto the same list that ExitButton pops: GameEngine.loadedObjects in GameScene,
     /// Global.loadedObjects elsewhere.
     /// </summary>
     public void ExitPopup(){
         GameObject PopupObject = Instantiate (exitPopup) as GameObject;
         PopupInformation Info = PopupObject.GetComponent<PopupInformation> ();
         PopupObject.transform.SetParent (UI_Camera);
         PopupObject.transform.localPosition = new Vector3 (0f, 0f, 0f);
         PopupObject.transform.localScale = new Vector3 (1f, 1f, 1f);

         if (SceneManager.GetActiveScene ().name == "GameScene") {
             GameEngine.loadedObjects.Add (PopupObject);
         } else {
             Global.loadedObjects.Add (PopupObject);
         }

         // Global.Language 1 shows the promotion panel, wires both promotion buttons and raises
         // the description to y 190. Every other language hides the panel and puts the description
         // at y 65.
         if (Global.Language == 1) {
             Info.Exit_Ads.SetActive (true);
             PopupObject.transform.FindChild ("txt_Description").transform.localPosition = new Vector3 (0f, 190f, 0f);
             EventDelegate.Add (Info.Exit_Promotion_1.onClick, () => {
                 PromotionLink(Info.Exit_Promotion_1.gameObject);
             });
             EventDelegate.Add (Info.Exit_Promotion_2.onClick, () => {
                 PromotionLink(Info.Exit_Promotion_2.gameObject);
             });
         } else {
             Info.Exit_Ads.SetActive (false);
             PopupObject.transform.FindChild ("txt_Description").transform.localPosition = new Vector3 (0f, 65f, 0f);
         }

         // Global.Language is one-based, and fonts are indexed Language - 1, so Language 1 uses
         // Fonts[0]. A Language of 0 would index -1 and throw here, as it would in every opener.
         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];
             
         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().text = Global.Strings [0] [8];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().text = Global.Strings [0] [9];

         // Yes quits through QuitGame. No closes through ExitButton, which pops this popup because
         // it was the last one pushed.
         EventDelegate.Add (Info.btn_Yes.onClick, () => {
             QuitGame();
         });
         EventDelegate.Add (Info.btn_No.onClick, () => {
             ExitButton(Info.btn_No.transform);
         });
     }

     /// <summary>
     /// Dispatches on the pressed button's GameObject name, logging a Firebase event before opening
     /// the matching store page. Any other name does nothing.
     /// </summary>
     public void PromotionLink(GameObject pressed){
         if (pressed.name == "btn_Promotion_1") {
             Global.FirebaseLog("Promotion_1", string.Empty, string.Empty);
             Application.OpenURL ("https://play.google.com/store/apps/details?id=com.EvleNex.ThisCell");
         } else if (pressed.name == "btn_Promotion_2") {
             Global.FirebaseLog("Promotion_2", string.Empty, string.Empty);
             Application.OpenURL ("https://play.google.com/store/apps/details?id=com.Zalvovex.MasterOfGrab");
         }
     }

     /// <summary>
     /// Unlike the other openers, this one loads its prefab from Resources on every call instead of
     /// using a static field filled by LoadPopups.
     /// </summary>
     public void CheckPermission(){
         GameObject SystemNotice = Resources.Load<GameObject> ("Prefabs/Popups/PermissionNotice");

         GameObject PopupObject = Instantiate (SystemNotice) as GameObject;
         PopupInformation Info = PopupObject.GetComponent<PopupInformation> ();
         PopupObject.transform.SetParent (UI_Camera);
         PopupObject.transform.localPosition = new Vector3 (0f, 0f, 0f);
         PopupObject.transform.localScale = new Vector3 (1f, 1f, 1f);

         if (SceneManager.GetActiveScene ().name == "GameScene") {
             GameEngine.loadedObjects.Add (PopupObject);
         } else {
             Global.loadedObjects.Add (PopupObject);
         }

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];
         PopupObject.transform.FindChild ("txt_Description_1").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];
         PopupObject.transform.FindChild ("txt_Description_2").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().text = Global.Strings [0] [54];
         PopupObject.transform.FindChild ("txt_Description_1").GetComponent<UILabel> ().text = Global.Strings [0] [55];
         PopupObject.transform.FindChild ("txt_Description_2").GetComponent<UILabel> ().text = Global.Strings [0] [56];

         // The two Yes handlers run in the order they were added: first the permission check on
         // the object named PreLoad, which must carry StartPreLoad, then the close.
         EventDelegate.Add (Info.btn_Yes.onClick, () => {
             GameObject.Find("PreLoad").GetComponent<StartPreLoad>().CheckAndroidPermissions();
         });

         EventDelegate.Add (Info.btn_Yes.onClick, () => {
             ExitButton(Info.btn_Yes.transform);
         });

         // Hides the banner ad while the permission notice is up; this method does not show it
         // again.
         Global.pTP_ADMOB.HideBanner ();
     }


     /// <summary>
     /// Chooses the description by the pressed button's GameObject name, and names must match
     /// exactly, including the literal btn_Languae. Every case uses title entry 7. For an unmatched
     /// name both labels get the current font but keep the prefab's text.
     /// </summary>
     public void NoticePopup(GameObject pressed){
         GameObject PopupObject = Instantiate (noticePopup) as GameObject;
         PopupInformation Info = PopupObject.GetComponent<PopupInformation> ();
         PopupObject.transform.SetParent (UI_Camera);
         PopupObject.transform.localPosition = new Vector3 (0f, 0f, 0f);
         PopupObject.transform.localScale = new Vector3 (1f, 1f, 1f);

         if (SceneManager.GetActiveScene ().name == "GameScene") {
             GameEngine.loadedObjects.Add (PopupObject);
         } else {
             Global.loadedObjects.Add (PopupObject);
         }

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];

         if (pressed.gameObject.name == "btn_MapEditor") {
             PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().text = Global.Strings [0] [7];
             PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().text = Global.Strings [0] [10];
         } else if (pressed.gameObject.name == "btn_WatchAD") {
             PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().text = Global.Strings [0] [7];
             PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().text = Global.Strings [0] [24];
         }else if (pressed.gameObject.name == "btn_Languae") {
             PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().text = Global.Strings [0] [7];
             PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().text = Global.Strings [0] [26];
         }else if (pressed.gameObject.name == "btn_NextStage") {
             PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().text = Global.Strings [0] [7];
             PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().text = Global.Strings [0] [39];
         } else if (pressed.gameObject.name == "btn_Challenge") {
             PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().text = Global.Strings [0] [7];
             PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().text = Global.Strings [0] [58];
         }

         EventDelegate.Add (Info.btn_Yes.onClick, () => {
             ExitButton(Info.btn_Yes.transform);
         });
     }

     /// <summary>
     /// The same notice as NoticePopup's btn_NextStage case (entry 39), for callers that have no
     /// button to pass.
     /// </summary>
     public void UpdateSoonPopup(){
         GameObject PopupObject = Instantiate (noticePopup) as GameObject;
         PopupInformation Info = PopupObject.GetComponent<PopupInformation> ();
         PopupObject.transform.SetParent (UI_Camera);
         PopupObject.transform.localPosition = new Vector3 (0f, 0f, 0f);
         PopupObject.transform.localScale = new Vector3 (1f, 1f, 1f);

         if (SceneManager.GetActiveScene ().name == "GameScene") {
             GameEngine.loadedObjects.Add (PopupObject);
         } else {
             Global.loadedObjects.Add (PopupObject);
         }

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().text = Global.Strings [0] [7];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().text = Global.Strings [0] [39];

         EventDelegate.Add (Info.btn_Yes.onClick, () => {
             ExitButton(Info.btn_Yes.transform);
         });
     }

     /// <summary>
     /// Notice with entry 39 plus the story panel. The view-story button calls ViewStory(5), which
     /// StoryScene maps to story chapter index 4. The description is moved up to y 180 to make room
     /// for the panel.
     /// </summary>
     public void UpdateChapter(){
         GameObject PopupObject = Instantiate (noticePopup) as GameObject;
         PopupInformation Info = PopupObject.GetComponent<PopupInformation> ();
         PopupObject.transform.SetParent (UI_Camera);
         PopupObject.transform.localPosition = new Vector3 (0f, 0f, 0f);
         PopupObject.transform.localScale = new Vector3 (1f, 1f, 1f);

         if (SceneManager.GetActiveScene ().name == "GameScene") {
             GameEngine.loadedObjects.Add (PopupObject);
         } else {
             Global.loadedObjects.Add (PopupObject);
         }

         PopupObject.transform.FindChild ("txt_Description").transform.localPosition = new Vector3 (0f, 180f, 0f);
         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().text = Global.Strings [0] [7];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().text = Global.Strings [0] [39];

         Info.txt_ViewStory.bitmapFont = Global.Fonts [Global.Language - 1];
         Info.txt_ViewStory.text = Global.Strings [0] [80];

         Info.Story.SetActive (true);

         EventDelegate.Add (Info.btn_ViewStory.onClick, () => {
             ViewStory(5);
         });

         EventDelegate.Add (Info.btn_Yes.onClick, () => {
             ExitButton(Info.btn_Yes.transform);
         });
     }

	/// <summary>
	/// Offers five ways to get stamina: share, like the page, the shop on the special tab
	/// (Shop(0)), the shop on the stamina tab (Shop(2)), and a rewarded ad. Each button logs a
	/// NoStamina Firebase event, and No closes the popup.
	/// </summary>
	public void LackStaminaPopup(){
		GameObject PopupObject = Instantiate (LackStamina) as GameObject;
		PopupInformation Info = PopupObject.GetComponent<PopupInformation> ();

		PopupObject.transform.SetParent (UI_Camera);
		PopupObject.transform.localPosition = new Vector3 (0f, 0f, 0f);
		PopupObject.transform.localScale = new Vector3 (1f, 1f, 1f);

		if (SceneManager.GetActiveScene ().name == "GameScene") {
			GameEngine.loadedObjects.Add (PopupObject);
		} else {
			Global.loadedObjects.Add (PopupObject);
		}

		Info.LackStamina_Title.bitmapFont = Global.Fonts [Global.Language-1];
		Info.LackStamina_Description_1.bitmapFont = Global.Fonts [Global.Language-1];
		Info.LackStamina_Description_2.bitmapFont = Global.Fonts [Global.Language-1];
		Info.LackStamina_Timer.bitmapFont = Global.Fonts [Global.Language-1];
		Info.LackStamina_Text_Share.bitmapFont = Global.Fonts [Global.Language-1];
		Info.LackStamina_Text_Like.bitmapFont = Global.Fonts [Global.Language-1];
		Info.LackStamina_Text_Shop.bitmapFont = Global.Fonts [Global.Language-1];
		Info.LackStamina_Text_AD.bitmapFont = Global.Fonts [Global.Language-1];

         Info.LackStamina_btn_ShopInfinity.transform.FindChild ("txt_GoShop").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];

		Info.LackStamina_Title.text = Global.Strings [0] [62]; 
         
		Info.LackStamina_Description_1.text = Global.Strings [0] [63];
		Info.LackStamina_Description_2.text = Global.Strings [0] [64];
         
		Info.LackStamina_Text_Share.text = Global.Strings [0] [65];
		Info.LackStamina_Text_Like.text = Global.Strings [0] [66];
		Info.LackStamina_Text_Shop.text = Global.Strings [0] [32];
		Info.LackStamina_Text_AD.text = Global.Strings [0] [31];

         Info.LackStamina_btn_ShopInfinity.transform.FindChild ("txt_GoShop").GetComponent<UILabel> ().text = Global.Strings [0] [68];


         // Share and Like are one-time rewards. Once claimed, their buttons are hidden, and
         // enabling the UIGrid makes it lay out the remaining buttons again without a gap.
         if (Data.pData.CheckShared ()) {
             Info.LackStamina_btn_Share.gameObject.SetActive (false);
             Info.Lackstamina_Grid.enabled = true;
         }
         if (Data.pData.CheckLiked()) {
             Info.LackStamina_btn_Like.gameObject.SetActive (false);
             Info.Lackstamina_Grid.enabled = true;
         }

         Global.FirebaseLog("NoStamina", "Popup_Enter", string.Empty);

         // The share sheet opens first. The reward coroutine starts only while no share is
         // recorded, so taps after the first reward grant nothing more. The button is hidden right
         // away, before the 2 s reward delay in ShareReward ends.
         EventDelegate.Add (Info.LackStamina_btn_Share.onClick, () => {
             SPShareUtility.ShareMedia("Share Stellar Fox!", Global.Strings[8][Global.Language]);

             if(!Data.pData.CheckShared()){
                 StartCoroutine(ShareReward());
             }

             Info.LackStamina_btn_Share.gameObject.SetActive (false);
             Info.Lackstamina_Grid.enabled = true;

             Global.FirebaseLog("NoStamina", "Share", string.Empty);
         });
         // Facebook checks the network and, on the first visit, starts the like reward. The button
         // is hidden here even when Facebook shows the disconnect notice instead.
         EventDelegate.Add (Info.LackStamina_btn_Like.onClick, () => {
             Facebook(Info);

             Info.LackStamina_btn_Like.gameObject.SetActive (false);
             Info.Lackstamina_Grid.enabled = true;

             Global.FirebaseLog("NoStamina", "Like_Facebook", string.Empty);
         });
         EventDelegate.Add (Info.LackStamina_btn_ShopInfinity.onClick, () => {
             Shop(0);
             Global.FirebaseLog("NoStamina", "EnterShop_Event", string.Empty);
         });
		EventDelegate.Add (Info.LackStamina_btn_Shop.onClick, () => {
			Shop(2);
             Global.FirebaseLog("NoStamina", "EnterShop_Common", string.Empty);
		});
		// WatchAdtoStamina plays the stamina ad only while stamina is below Data.staminaMax. At or
		// above that, it opens a NoticePopup chosen by this button's GameObject name.
		EventDelegate.Add (Info.LackStamina_btn_AD.onClick, () => {
			WatchAdtoStamina(Info.LackStamina_btn_AD.gameObject);
             Global.FirebaseLog("NoStamina", "ViewStaminaAD", string.Empty);
		});
		EventDelegate.Add (Info.btn_No.onClick, () => {
			ExitButton(Info.btn_No.transform);
		});
	}

     /// <summary>
     /// Yes opens the update page through ConnectUpdatePage and does not close or pop this notice,
     /// so it stays on screen and on the popup list.
     /// </summary>
     public void NewVersionNoticePopup(){
         GameObject PopupObject = Instantiate (noticePopup) as GameObject;
         PopupInformation Info = PopupObject.GetComponent<PopupInformation> ();
         PopupObject.transform.SetParent (UI_Camera);
         PopupObject.transform.localPosition = new Vector3 (0f, 0f, 0f);
         PopupObject.transform.localScale = new Vector3 (1f, 1f, 1f);

         if (SceneManager.GetActiveScene ().name == "GameScene") {
             GameEngine.loadedObjects.Add (PopupObject);
         } else {
             Global.loadedObjects.Add (PopupObject);
         }

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().text = Global.Strings [0] [7];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().text = Global.Strings [0] [46];

         EventDelegate.Add (Info.btn_Yes.onClick, () => {
             ConnectUpdatePage(Info.btn_Yes.transform);
         });
     }

     /// <summary>
     /// Shown by Shop when Global.isUpdateShop is false; the network check is skipped in that case.
     /// </summary>
     public void NotLoadedShop(){
         GameObject PopupObject = Instantiate (noticePopup) as GameObject;
         PopupInformation Info = PopupObject.GetComponent<PopupInformation> ();
         PopupObject.transform.SetParent (UI_Camera);
         PopupObject.transform.localPosition = new Vector3 (0f, 0f, 0f);
         PopupObject.transform.localScale = new Vector3 (1f, 1f, 1f);

         if (SceneManager.GetActiveScene ().name == "GameScene") {
             GameEngine.loadedObjects.Add (PopupObject);
         } else {
             Global.loadedObjects.Add (PopupObject);
         }

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().text = Global.Strings [0] [7];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().text = Global.Strings [0] [78];

         EventDelegate.Add (Info.btn_Yes.onClick, () => {
             ExitButton(Info.btn_Yes.transform);
         });
     }

     /// <summary>
     /// Plays a sound and shows the selected chapter's star progress with a single reward row. Type
     /// 0 shows value as gems and type 1 as solutions. Any other type leaves both rows as the
     /// prefab has them.
     /// </summary>
     public void ChapterRewardPopup(int type, int value){
         if (Global.isSFX) {
             Global.SFX.PlayOneShot (SoundManager.audioResource [60]);
         }

         GameObject PopupObject = Instantiate (ChapterReward) as GameObject;
         PopupInformation Info = PopupObject.GetComponent<PopupInformation> ();
         PopupObject.transform.SetParent (UI_Camera);
         PopupObject.transform.localPosition = new Vector3 (0f, 0f, 0f);
         PopupObject.transform.localScale = new Vector3 (1f, 1f, 1f);

         if (SceneManager.GetActiveScene ().name == "GameScene") {
             GameEngine.loadedObjects.Add (PopupObject);
         } else {
             Global.loadedObjects.Add (PopupObject);
         }

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language - 1];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language - 1];

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().text = Global.Strings [0] [79];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().text = Global.Strings [0] [36];

         Info.Total_Star.bitmapFont = Global.Fonts [Global.Language - 1];

         // Progress is the stars earned over three stars per level of the chapter, with
         // Global.selectedChapter one-based. Example: a chapter of 10 levels with 18 stars shows
         // 18/30 and a fill amount of 0.6.
         Info.Total_Star.text = Data.pData.GetChapterRating (Global.selectedChapter - 1, Global.LevelType) + "/" + (Global.chapterLevelCount [Global.selectedChapter - 1] [0] * 3);
         Info.RewardProgress.fillAmount = (float)Data.pData.GetChapterRating (Global.selectedChapter - 1, Global.LevelType) / (float)(Global.chapterLevelCount [Global.selectedChapter - 1] [0] * 3);


         switch (type) {
             case 0:
                 Info.ChapterReward_Gem.SetActive (true);
                 Info.ChapterReward_Solution.SetActive (false);
                 Info.ChapterReward_Gem.transform.FindChild ("txt_EA").GetComponent<UILabel> ().text = "x" + value;

                 break;
             case 1:
                 Info.ChapterReward_Gem.SetActive (false);
                 Info.ChapterReward_Solution.SetActive (true);
                 Info.ChapterReward_Solution.transform.FindChild ("txt_EA").GetComponent<UILabel> ().text = "x" + value;
                 break;
         }

         EventDelegate.Add (Info.btn_Yes.onClick, () => {
             ExitButton (Info.btn_Yes.transform);
         });
     }

     /// <summary>
     /// Shown by ShareToSocial, Facebook, GoogleLogin and Shop whenever Global.bConnectNetwork is
     /// false after CheckNetwork.
     /// </summary>
     public void DisconnectNetwork(){
         GameObject PopupObject = Instantiate (noticePopup) as GameObject;
         PopupInformation Info = PopupObject.GetComponent<PopupInformation> ();
         PopupObject.transform.SetParent (UI_Camera);
         PopupObject.transform.localPosition = new Vector3 (0f, 0f, 0f);
         PopupObject.transform.localScale = new Vector3 (1f, 1f, 1f);

         if (SceneManager.GetActiveScene ().name == "GameScene") {
             GameEngine.loadedObjects.Add (PopupObject);
         } else {
             Global.loadedObjects.Add (PopupObject);
         }

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().text = Global.Strings [0] [7];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().text = Global.Strings [0] [25];

         EventDelegate.Add (Info.btn_Yes.onClick, () => {
             ExitButton(Info.btn_Yes.transform);
         });
     }

     /// <summary>
     /// Unlike the other notices, the description comes from table 7 (entry 11), not table 0.
     /// </summary>
     public void ADNotLoaded (){
         GameObject PopupObject = Instantiate (noticePopup) as GameObject;
         PopupInformation Info = PopupObject.GetComponent<PopupInformation> ();
         PopupObject.transform.SetParent (UI_Camera);
         PopupObject.transform.localPosition = new Vector3 (0f, 0f, 0f);
         PopupObject.transform.localScale = new Vector3 (1f, 1f, 1f);

         if (SceneManager.GetActiveScene ().name == "GameScene") {
             GameEngine.loadedObjects.Add (PopupObject);
         } else {
             Global.loadedObjects.Add (PopupObject);
         }

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().text = Global.Strings [0] [7];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().text = Global.Strings[7][11];

         EventDelegate.Add (Info.btn_Yes.onClick, () => {
             ExitButton(Info.btn_Yes.transform);
         });
     }

     public void LackStars(){
         GameObject PopupObject = Instantiate (noticePopup) as GameObject;
         PopupInformation Info = PopupObject.GetComponent<PopupInformation> ();
         PopupObject.transform.SetParent (UI_Camera);
         PopupObject.transform.localPosition = new Vector3 (0f, 0f, 0f);
         PopupObject.transform.localScale = new Vector3 (1f, 1f, 1f);

         if (SceneManager.GetActiveScene ().name == "GameScene") {
             GameEngine.loadedObjects.Add (PopupObject);
         } else {
             Global.loadedObjects.Add (PopupObject);
         }

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().text = Global.Strings [0] [7];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().text = Global.Strings[0][77];

         EventDelegate.Add (Info.btn_Yes.onClick, () => {
             ExitButton(Info.btn_Yes.transform);
         });
     }

     /// <summary>
     /// Pauses the game by setting Time.timeScale to 0 before building the popup. Each answer has
     /// two handlers that run in order: first CHANGE_PLAYER_DATA (true for Yes, false for No), then
     /// the close.
     /// </summary>
     public void LinkAccountQuestionPopup(){
         Time.timeScale = 0.0f;
         GameObject PopupObject = Instantiate (linkAccountPopup) as GameObject;
         PopupInformation Info = PopupObject.GetComponent<PopupInformation> ();
         PopupObject.transform.SetParent (UI_Camera);
         PopupObject.transform.localPosition = new Vector3 (0f, 0f, 0f);
         PopupObject.transform.localScale = new Vector3 (1f, 1f, 1f);

         if (SceneManager.GetActiveScene().name == "GameScene") {
             GameEngine.loadedObjects.Add (PopupObject);
         }else{
             Global.loadedObjects.Add (PopupObject);
         }

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];
         Info.LinkAccount_txt_Description_1.bitmapFont = Global.Fonts [Global.Language-1];
         Info.LinkAccount_txt_Description_2.bitmapFont = Global.Fonts [Global.Language-1];
         Info.LinkAccount_txt_Yes.bitmapFont = Global.Fonts [Global.Language-1];
         Info.LinkAccount_txt_No.bitmapFont = Global.Fonts [Global.Language-1];

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().text = Global.Strings [0] [7];
         Info.LinkAccount_txt_Description_1.text = Global.Strings[0][47];
         Info.LinkAccount_txt_Description_2.text = Global.Strings[0][48];
         Info.LinkAccount_txt_Yes.text = Global.Strings[0][50];
         Info.LinkAccount_txt_No.text = Global.Strings[0][49];

         EventDelegate.Add (Info.LinkAccount_btn_Yes.onClick, () => {
             Global.pNetwork.CHANGE_PLAYER_DATA(true);
         });
         EventDelegate.Add (Info.LinkAccount_btn_Yes.onClick, () => {
             ExitButton(Info.btn_No.transform);
         });
         EventDelegate.Add (Info.LinkAccount_btn_No.onClick, () => {
             Global.pNetwork.CHANGE_PLAYER_DATA(false);
         });
         EventDelegate.Add (Info.LinkAccount_btn_No.onClick, () => {
             ExitButton(Info.btn_No.transform);
         });
     }

     public void UnlockQuestionPopup(int chapter, int price, int type){
         GameObject PopupObject = Instantiate (questionPopup) as GameObject;
         PopupInformation Info = PopupObject.GetComponent<PopupInformation> ();
         PopupObject.transform.SetParent (UI_Camera);
         PopupObject.transform.localPosition = new Vector3 (0f, 0f, 0f);
         PopupObject.transform.localScale = new Vector3 (1f, 1f, 1f);

         if (SceneManager.GetActiveScene().name == "GameScene") {
             GameEngine.loadedObjects.Add (PopupObject);
         }else{
             Global.loadedObjects.Add (PopupObject);
         }

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().text = Global.Strings [0] [7];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().text = Global.Strings [0] [15];

         EventDelegate.Add (Info.btn_No.onClick, () => {
             ExitButton(Info.btn_No.transform);
         });
     }

     /// <summary>
     /// Second step of the two-step purchase. Type 0, 1 and 2 route Yes back to BuyGem, BuySolution
     /// and BuyStamina with the same goodsNum and the shop's PopupInformation. The caller sets
     /// Global.bQuestion right after this returns, so the repeated Buy* call takes the spending
     /// branch. price is not read here.
     /// </summary>
     public void BuyQuestionPopup(int type, int goodsNum, int price, PopupInformation info){
         GameObject PopupObject = Instantiate (questionPopup) as GameObject;
         PopupInformation Info = PopupObject.GetComponent<PopupInformation> ();
         PopupObject.transform.SetParent (UI_Camera);
         PopupObject.transform.localPosition = new Vector3 (0f, 0f, 0f);
         PopupObject.transform.localScale = new Vector3 (1f, 1f, 1f);

         if (SceneManager.GetActiveScene().name == "GameScene") {
             GameEngine.loadedObjects.Add (PopupObject);
         }else{
             Global.loadedObjects.Add (PopupObject);
         }

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language - 1];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language - 1];

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().text = Global.Strings [0] [7];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().text = Global.Strings [0] [15];

         if (type == 0) {
             EventDelegate.Add (Info.btn_Yes.onClick, () => {
                 BuyGem (goodsNum, info, Info.btn_Yes);
             });
         } else if (type == 1) {
             EventDelegate.Add (Info.btn_Yes.onClick, () => {
                 BuySolution (goodsNum, info, Info.btn_Yes);
             });
         }else if (type == 2) {
             EventDelegate.Add (Info.btn_Yes.onClick, () => {
                 BuyStamina (goodsNum, info, Info.btn_Yes);
             });
         }

         EventDelegate.Add (Info.btn_No.onClick, () => {
             ExitButton(Info.btn_No.transform);
         });
     }

     /// <summary>
     /// Yes goes to ConnectReview, which pops and fades this popup itself. No first records the
     /// decline through Data.ReviewCount and then closes through ExitButton.
     /// </summary>
     public void ReviewQuestionPopup(){
         GameObject Popup = Instantiate (reviewPopup) as GameObject;
         PopupInformation Info = Popup.GetComponent<PopupInformation> ();
         Popup.transform.SetParent (UI_Camera);
         Popup.transform.localPosition = new Vector3 (0f, 0f, 0f);
         Popup.transform.localScale = new Vector3 (1f, 1f, 1f);

         if (SceneManager.GetActiveScene().name == "GameScene") {
             GameEngine.loadedObjects.Add (Popup);
         }else{
             Global.loadedObjects.Add (Popup);
         }

         Popup.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];
         Popup.transform.FindChild ("txt_Description").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];

         Popup.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().text = Global.Strings [0] [7];
         Popup.transform.FindChild ("txt_Description").GetComponent<UILabel> ().text = Global.Strings [0] [40];

         EventDelegate.Add (Info.btn_Yes.onClick, () => {
             ConnectReview(Popup);
         });

         EventDelegate.Add (Info.btn_No.onClick, () => {
             Data.ReviewCount();
         });

         EventDelegate.Add (Info.btn_No.onClick, () => {
             ExitButton(Info.btn_No.transform);
         });
     }

     /// <summary>
     /// Reward summary. Only flagged rows appear, each showing "x " plus its amount, and each used
     /// flag is cleared. With isBuy the description is entry 16. Otherwise it is chosen per flag in
     /// the order gem, solution, stamina, so the last flagged type wins, and isAlone false replaces
     /// it with entry 36. Example: bGem and bStamina set, isBuy false, isAlone true: both rows
     /// show, with description entry 18.
     /// </summary>
     public void GetPopup(int gem, int solution, int stamina, bool isBuy, bool isAlone){

         if (Global.isSFX) {
             Global.SFX.PlayOneShot (SoundManager.audioResource [60]);
         }

         GameObject PopupObject = Instantiate (getPopup) as GameObject;
         PopupInformation Info = PopupObject.GetComponent<PopupInformation> ();
         PopupObject.transform.SetParent (UI_Camera);
         PopupObject.transform.localPosition = new Vector3 (0f, 0f, 0f);
         PopupObject.transform.localScale = new Vector3 (1f, 1f, 1f);

         if (SceneManager.GetActiveScene().name == "GameScene") {
             GameEngine.loadedObjects.Add (PopupObject);
         }else{
             Global.loadedObjects.Add (PopupObject);
         }

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];
         Info.txt_Item_Descript.bitmapFont = Global.Fonts [Global.Language-1];
         Info.txt_Desript.bitmapFont = Global.Fonts [Global.Language-1];

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().text = Global.Strings [0] [7];
         Info.txt_Desript.text = Global.Strings [0] [16];

         // The plain description label is hidden and the item panel shown, so only
         // txt_Item_Descript appears above the reward rows.
         Info.txt_Desript.gameObject.SetActive (false);
         Info.Item.SetActive(true);

         // The item rows are: 0 gem, 1 solution, 2 stamina, 3 ad removal, 4 one-day infinity, 5
         // permanent infinity. This mapping is taken from the flags that switch each one on.
         if (isBuy) {
             
             Info.txt_Item_Descript.text = Global.Strings [0] [16];

             if (bGem) {
                 Info.Items [0].transform.FindChild ("txt_EA").GetComponent<UILabel> ().text = "x " + gem;
                 Info.Items [0].SetActive (true);
                 bGem = false;
             }
             if (bSolution) {
                 Info.Items [1].transform.FindChild ("txt_EA").GetComponent<UILabel> ().text = "x " + solution;
                 Info.Items [1].SetActive (true);
                 bSolution = false;
             }
             if (bStamina) {
                 Info.Items [2].transform.FindChild ("txt_EA").GetComponent<UILabel> ().text = "x " + stamina;
                 Info.Items [2].SetActive (true);
                 bStamina = false;
             }
             if (bAd) {
                 Info.Items [3].SetActive (true);
                 bAd = false;
             }
             if (bInfinity_One) {
                 Info.Items [4].SetActive (true);
                 bInfinity_One = false;
             }
             if (bInfinity_Perm) {
                 Info.Items [5].SetActive (true);
                 bInfinity_Perm = false;
             }
             // The package flag turns on rows 3 and 5 together, the same rows that bAd and
             // bInfinity_Perm show separately.
             if (bInfinity_Package) {
                 Info.Items [3].SetActive (true);
                 Info.Items [5].SetActive (true);
                 bInfinity_Package = false;
             }
         }else{
             if (bGem) {
                 Info.txt_Item_Descript.text = Global.Strings [0] [17];

                 Info.Items [0].transform.FindChild ("txt_EA").GetComponent<UILabel> ().text = "x " + gem;
                 Info.Items [0].SetActive (true);
                 bGem = false;
             }
             if (bSolution) {
                 Info.txt_Item_Descript.text = Global.Strings [0] [19];
                 Info.Items [1].transform.FindChild ("txt_EA").GetComponent<UILabel> ().text = "x " + solution;
                 Info.Items [1].SetActive (true);
                 bSolution = false;
             }
             if (bStamina) {
                 Info.txt_Item_Descript.text = Global.Strings [0] [18];
                 Info.Items [2].transform.FindChild ("txt_EA").GetComponent<UILabel> ().text = "x " + stamina;
                 Info.Items [2].SetActive (true);
                 bStamina = false;
             }

             // isAlone false overrides whatever the flags chose, giving a single shared
             // description for a multi-item reward.
             if(!isAlone){
                 Info.txt_Item_Descript.text = Global.Strings[0][36];
             }
         }

         // Enabling the grid makes it reposition the rows that were just activated.
         Info.ItemGrid.enabled = true;

         EventDelegate.Add (Info.btn_Yes.onClick, () => {
             ExitButton(Info.btn_Yes.transform);
         });

     }

     /// <summary>
     /// Offers the gem shop when cash is short. With no shop clone, Yes closes this popup and opens
     /// Shop(3) on the gem tab. With an active shop, Yes closes and switches that shop to its gem
     /// tab. If a shop clone exists but is inactive, Yes gets no handler.
     /// </summary>
     public void GemInfficientPopup(){
         GameObject PopupObject = Instantiate (infficientPopup) as GameObject;
         PopupInformation Info = PopupObject.GetComponent<PopupInformation> ();
         PopupObject.transform.SetParent (UI_Camera);
         PopupObject.transform.localPosition = new Vector3 (0f, 0f, 0f);
         PopupObject.transform.localScale = new Vector3 (1f, 1f, 1f);

         if (SceneManager.GetActiveScene().name == "GameScene") {
             GameEngine.loadedObjects.Add (PopupObject);
         } else {
             Global.loadedObjects.Add (PopupObject);
         }

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];
         PopupObject.transform.FindChild ("txt_Buy").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().text = Global.Strings [0] [7];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().text = Global.Strings [0] [20];
         PopupObject.transform.FindChild ("txt_Buy").GetComponent<UILabel> ().text = Global.Strings [0] [35];
         // The buy label moves to y -180 and the gem icon is hidden, adapting the shared prefab
         // for this message.
         PopupObject.transform.FindChild ("txt_Buy").transform.localPosition = new Vector3 (0f, -180f, 0f);

         PopupObject.transform.FindChild ("img_gem").gameObject.SetActive (false);

         // Handler order matters: ExitButton pops the top of the list, so it must run before Shop
         // pushes the new shop popup.
         if (GameObject.Find ("ShopPopup(Clone)") == null) {
             EventDelegate.Add (Info.btn_Yes.onClick, () => {
                 ExitButton(Info.btn_Yes.transform);
             });
             EventDelegate.Add (Info.btn_Yes.onClick, () => {
                 Shop(3);
             });
         } else {
             if (GameObject.Find ("ShopPopup(Clone)").activeInHierarchy) {
                 EventDelegate.Add (Info.btn_Yes.onClick, () => {
                     ExitButton(Info.btn_Yes.transform);
                 });
                 EventDelegate.Add (Info.btn_Yes.onClick, () => {
                     GemTab(GameObject.Find ("ShopPopup(Clone)").GetComponent<PopupInformation> ());
                 });
             }
         }

         EventDelegate.Add (Info.btn_No.onClick, () => {
             ExitButton(Info.btn_No.transform);
         });
     }

     /// <summary>
     /// Yes opens the shop on the solution tab without closing this popup, so the shop is pushed on
     /// top of it; No closes.
     /// </summary>
     public void HintInfficientPopup(){
         GameObject PopupObject = Instantiate (infficientPopup) as GameObject;
         PopupInformation Info = PopupObject.GetComponent<PopupInformation> ();
         PopupObject.transform.SetParent (UI_Camera);
         PopupObject.transform.localPosition = new Vector3 (0f, 0f, 0f);
         PopupObject.transform.localScale = new Vector3 (1f, 1f, 1f);

         if (SceneManager.GetActiveScene().name == "GameScene") {
             GameEngine.loadedObjects.Add (PopupObject);
         } else {
             Global.loadedObjects.Add (PopupObject);
         }

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language - 1];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language - 1];
         PopupObject.transform.FindChild ("txt_Buy").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language - 1];

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().text = Global.Strings [0] [7];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().text = Global.Strings [0] [22];
         PopupObject.transform.FindChild ("txt_Buy").GetComponent<UILabel> ().text = Global.Strings [0] [23];

         EventDelegate.Add (Info.btn_Yes.onClick, () => {
             Shop(1);
         });
         EventDelegate.Add (Info.btn_No.onClick, () => {
             ExitButton(Info.btn_No.transform);
         });
     }

     /// <summary>
     /// Close path for the settings root. It always pops Global.loadedObjects, matching Settings,
     /// which pushes there in every scene. Like ExitButton, it disables the button, fades over 0.2
     /// s and destroys after the same delay.
     /// </summary>
     public void SettingClose(GameObject parent, UIButton pressed){
         pressed.GetComponent<ButtonSFX> ().OnClick ();
         pressed.GetComponent<UIButton> ().enabled = false;

         Global.loadedObjects.RemoveAt (Global.loadedObjects.Count - 1);

         parent.GetComponent<TweenAlpha> ().from = 1f;
         parent.GetComponent<TweenAlpha> ().to = 0f;
         parent.GetComponent<TweenAlpha> ().duration = 0.2f;
         parent.GetComponent<TweenAlpha> ().ResetToBeginning ();
         parent.GetComponent<TweenAlpha> ().enabled = true;

         Destroy (parent, 0.2f);
     }

     /// <summary>
     /// Builds the settings root and wires all its buttons. Submenus are child panels in
     /// Info.SettingMenu that are shown and pushed onto Global.loadedObjects instead of being
     /// cloned. As used below, 1 is profile, 2 options, 3 share, 4 language and 5 the story chapter
     /// list.
     /// </summary>
     public void Settings(){
         GameObject Popup = Instantiate (SettingPopup) as GameObject;
         PopupInformation Info = Popup.GetComponent<PopupInformation> ();
         Popup.transform.SetParent (UI_Camera);
         Popup.transform.localPosition = new Vector3 (0f, 0f, 0f);
         Popup.transform.localScale = new Vector3 (1f, 1f, 1f);

         Global.loadedObjects.Add (Popup);

         // The like and share reward badges show only while those rewards are unclaimed.
         Info.LikeFacebook.SetActive (!Data.pData.CheckLiked ());
         Info.ShareReward.SetActive (!Data.pData.CheckShared ());

         // SettingStrings[i] takes table 6 entry i + 1, so table 6 needs at least one more entry
         // than the array has elements.
         for (int i = 0; i < Info.SettingStrings.Length; i++) {

             Info.SettingStrings [i].text = Global.Strings [6] [i + 1];
             Info.SettingStrings [i].bitmapFont = Global.Fonts [Global.Language-1];
         }

         // SettingStrings_2 pairs labels per toggle: 0 with 4 (BGM), 1 with 5 (SFX), 2 with 6
         // (recording), 3 with 7 (push), and Options dims one of each pair. Labels 0–3 take entry
         // 1, 4–7 entry 2, and 10–11 entry 27. Labels 8–9 and 12–15 are filled after the loop,
         // with 13–15 being the low, medium and high quality labels.
         for (int i = 0; i < Info.SettingStrings_2.Length; i++) {
             Info.SettingStrings_2 [i].bitmapFont = Global.Fonts [Global.Language-1];

             if (i < 4) {
                 Info.SettingStrings_2 [i].text = Global.Strings [0] [1];
             } else if (i >= 4 && i < 8) {
                 Info.SettingStrings_2 [i].text = Global.Strings [0] [2];
             } else if (i >= 10 && i < 12) {
                 Info.SettingStrings_2 [i].text = Global.Strings [0] [27];
             }
         }

         Info.Setting_txt_Title.bitmapFont = Global.Fonts [Global.Language-1];
         Info.Setting_txt_Title.text = Global.Strings [0] [41];
         Info.SettingStrings_2 [8].text = Global.Strings [0] [28];
         Info.SettingStrings_2 [9].text = Global.Strings [0] [29];
         Info.SettingStrings_2 [12].text = Global.Strings [6] [27];
         Info.SettingStrings_2 [13].text = Global.Strings [6] [30];
         Info.SettingStrings_2 [14].text = Global.Strings [6] [29];
         Info.SettingStrings_2 [15].text = Global.Strings [6] [28];

         EventDelegate.Add (Info.Setting_btn_Profile.onClick, () => {
             Profile(Info);
         });

         EventDelegate.Add (Info.Setting_btn_Setting.onClick, () => {
             Options(Info);
         });

         EventDelegate.Add (Info.Setting_btn_Contact.onClick, () => {
             Contact();
         });

         EventDelegate.Add (Info.Setting_btn_Facebook.onClick, () => {
             Facebook(Info);
         });

         EventDelegate.Add (Info.Setting_btn_EveryPlay.onClick, () => {
             EveryPlay();
         });

         EventDelegate.Add (Info.Setting_btn_Share.onClick, () => {
             Share(Info);
         });

         EventDelegate.Add (Info.Setting_btn_GooglePlay.onClick, () => {
             GoogleAchivement();
         });

         EventDelegate.Add (Info.Setting_btn_Exit.onClick, () => {
             SettingClose(Popup, Info.Setting_btn_Exit);
         });

         EventDelegate.Add (Info.Setting_btn_LoginFacebook.onClick, () => {
             FacebookConnect();
         });

         EventDelegate.Add (Info.Setting_btn_ProfileBack.onClick, () => {
             SettingBackButton(Info);
         });

         EventDelegate.Add (Info.Setting_btn_BGM.onClick, () => {
             BGMOnOff(Info.Setting_btn_BGM.GetComponent<UISprite>(), Info.Setting_btn_BGM.GetComponent<UIButton>(), Info);
         });

         EventDelegate.Add (Info.Setting_btn_SFX.onClick, () => {
             SFXOnOff(Info.Setting_btn_SFX.GetComponent<UISprite>(), Info.Setting_btn_SFX.GetComponent<UIButton>(), Info);
         });

         EventDelegate.Add (Info.Setting_btn_Record.onClick, () => {
             VideoRecordingOnOff(Info.Setting_btn_Record.GetComponent<UISprite>(), Info.Setting_btn_Record.GetComponent<UIButton>(), Info);
         });

         EventDelegate.Add (Info.Setting_btn_Push.onClick, () => {
             Push(Info.Setting_btn_Push.GetComponent<UISprite>(), Info.Setting_btn_Push.GetComponent<UIButton>(), Info);
         });

         EventDelegate.Add (Info.Setting_btn_Language.onClick, () => {
             LanguagePopup(Info);
         });

         EventDelegate.Add (Info.Setting_btn_LanguageClose.onClick, () => {
             LanguageClose(Info);
         });

         EventDelegate.Add (Info.Setting_btn_StoryClose.onClick, () => {
             StoryClose(Info);
         });


        EventDelegate.Add(Info.Setting_btn_Quality_High.onClick, () => {
             SetGraphicQuality(Info.Setting_btn_Quality_High.gameObject, Info);
        });
        EventDelegate.Add(Info.Setting_btn_Quality_Medium.onClick, () => {
             SetGraphicQuality(Info.Setting_btn_Quality_Medium.gameObject, Info);
        });
        EventDelegate.Add(Info.Setting_btn_Quality_Low.onClick, () => {
             SetGraphicQuality(Info.Setting_btn_Quality_Low.gameObject, Info);
        });

         // Restore is wired only on iOS. Elsewhere the button is disabled and every state sprite
         // is set to Btn_Setting_4, the sprite also used for unselected language buttons.
         if (Application.platform == RuntimePlatform.IPhonePlayer) {
             EventDelegate.Add (Info.Setting_btn_Restore.onClick, () => {
                 Restore(Info);
             });
         } else {
             Info.Setting_btn_Restore.enabled = false;
             Info.Setting_btn_Restore.normalSprite = "Btn_Setting_4";
             Info.Setting_btn_Restore.disabledSprite = "Btn_Setting_4";
             Info.Setting_btn_Restore.hoverSprite = "Btn_Setting_4";
             Info.Setting_btn_Restore.pressedSprite = "Btn_Setting_4";
             Info.Setting_btn_Restore.GetComponent<UISprite> ().spriteName = "Btn_Setting_4";
         }

         EventDelegate.Add (Info.Setting_btn_Google.onClick, () => {
             GoogleLogin(Info.Setting_btn_Google, Info);
         });

         EventDelegate.Add (Info.Setting_btn_Credit.onClick, () => {
             Credit();
         });

         EventDelegate.Add (Info.Setting_btn_Prologue.onClick, () => {
             SelectStoryChapter(Info);
         });

         EventDelegate.Add (Info.Setting_btn_OptionBack.onClick, () => {
             SettingBackButton(Info);
         });

         EventDelegate.Add (Info.Setting_btn_ShareBack.onClick, () => {
             SettingBackButton(Info);
         });

         EventDelegate.Add (Info.Setting_btn_ShareFacebook.onClick, () => {
             ShareToSocial(Info.Setting_btn_ShareFacebook.gameObject);
         });

         EventDelegate.Add (Info.Setting_btn_ShareTwitter.onClick, () => {
             ShareToSocial(Info.Setting_btn_ShareTwitter.gameObject);
         });

         EventDelegate.Add (Info.Setting_btn_ShareInstagram.onClick, () => {
             ShareToSocial(Info.Setting_btn_ShareInstagram.gameObject);
         });

         EventDelegate.Add (Info.Setting_btn_ShareEtc.onClick, () => {
             ShareToSocial(Info.Setting_btn_ShareEtc.gameObject);
         });


         // Reopens the popup at the page the player came from. When Global.bViewCredit is set
         // (Credit sets it) the options page opens. When a prologue or story flag is set, the
         // options page opens with the story list on top. After a language or login reload the
         // options page opens, and bRestartPopup is cleared so this happens once.
         if (Global.bViewCredit) {
             Options (Info);
         }

         if (Global.bViewPrologue || Global.bViewStory) {
             Options (Info);
             SelectStoryChapter (Info);
         }

         if (bRestartPopup) {
             Options (Info);
             bRestartPopup = false;
         }
     }

	/// <summary>
	/// Marks the chosen button selected and disabled, and the others normal and enabled, then
	/// starts ApplyLanguage. btn is not read. languageNum is zero-based, one less than
	/// Global.Language.
	/// </summary>
	public void SelectLanguage(UIButton btn, PopupInformation info, int languageNum){

		for (int i = 0; i < info.Setting_btn_Languages.Length; i++) {
			if (i == languageNum) {
				info.Setting_btn_Languages [i].GetComponent<UISprite> ().spriteName = "Btn_Setting_2";
				info.Setting_btn_Languages [i].normalSprite = "Btn_Setting_2";
				info.Setting_btn_Languages [i].hoverSprite = "Btn_Setting_2";
				info.Setting_btn_Languages [i].pressedSprite = "Btn_Setting_2";
				info.Setting_btn_Languages [i].disabledSprite = "Btn_Setting_2";

				info.Setting_btn_Languages [i].enabled = false;
			}else{
				info.Setting_btn_Languages [i].GetComponent<UISprite> ().spriteName = "Btn_Setting_4";
				info.Setting_btn_Languages [i].normalSprite = "Btn_Setting_4";
				info.Setting_btn_Languages [i].hoverSprite = "Btn_Setting_4";
				info.Setting_btn_Languages [i].pressedSprite = "Btn_Setting_4";
				info.Setting_btn_Languages [i].disabledSprite = "Btn_Setting_4";

				info.Setting_btn_Languages [i].enabled = true;
			}
		}

		StartCoroutine (ApplyLanguage(languageNum));
	}

	/// <summary>
	/// Strings reload before the fade, and the scene reload comes after the 0.5 s wait. The list is
	/// cleared because the reload destroys every popup it refers to, and bRestartPopup makes the
	/// new scene's Awake reopen settings. Example: languageNum 1 sets Language to 2, so labels use
	/// Fonts[1].
	/// </summary>
	public IEnumerator ApplyLanguage(int languageNum){
		Global.Language = languageNum + 1;
		Data.LanguageChanged ();
		Global.LoadStrings ();
		TweenAlpha.Begin (fade.gameObject, 0.5f, 1.0f);
		yield return new WaitForSeconds (0.5f);
		bRestartPopup = true;
		Global.loadedObjects.Clear ();
		SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
	}

     /// <summary>
     /// Called from Awake after UI_Camera and fade are found, because Settings needs the camera as
     /// its parent.
     /// </summary>
     void RestartSettingPopup(){
         if (bRestartPopup) {
             Settings ();
         }
     }

     /// <summary>
     /// The language buttons' handlers are cleared and added anew every time the panel opens, so
     /// those of an earlier opening do not run again.
     /// </summary>
     public void LanguagePopup(PopupInformation info){
         // Highlights the current language, at index Language - 1, the same way SelectLanguage
         // highlights a new pick.
         for (int i = 0; i < info.Setting_btn_Languages.Length; i++) {
             if (i == Global.Language - 1) {
                 info.Setting_btn_Languages [i].GetComponent<UISprite> ().spriteName = "Btn_Setting_2";
                 info.Setting_btn_Languages [i].normalSprite = "Btn_Setting_2";
                 info.Setting_btn_Languages [i].hoverSprite = "Btn_Setting_2";
                 info.Setting_btn_Languages [i].pressedSprite = "Btn_Setting_2";
                 info.Setting_btn_Languages [i].disabledSprite = "Btn_Setting_2";

                 info.Setting_btn_Languages [i].enabled = false;
             }else{
                 info.Setting_btn_Languages [i].GetComponent<UISprite> ().spriteName = "Btn_Setting_4";
                 info.Setting_btn_Languages [i].normalSprite = "Btn_Setting_4";
                 info.Setting_btn_Languages [i].hoverSprite = "Btn_Setting_4";
                 info.Setting_btn_Languages [i].pressedSprite = "Btn_Setting_4";
                 info.Setting_btn_Languages [i].disabledSprite = "Btn_Setting_4";

                 info.Setting_btn_Languages [i].enabled = true;
             }
         }

         // Only the first two language buttons are wired, matching the two language names Options
         // can display.
         info.Setting_btn_Languages [0].onClick.Clear ();
         EventDelegate.Add (info.Setting_btn_Languages [0].onClick, () => {
             SelectLanguage(info.Setting_btn_Languages [0], info, 0);
         });
         info.Setting_btn_Languages [1].onClick.Clear ();
         EventDelegate.Add (info.Setting_btn_Languages [1].onClick, () => {
             SelectLanguage(info.Setting_btn_Languages [1], info, 1);
         });

         info.Setting_btn_LanguageClose.enabled = true;

         // The language panel is pushed so that LanguageClose can pop it, and it is activated
         // before the fade-in tween restarts from alpha 0.
         Global.loadedObjects.Add (info.SettingMenu [4]);
         info.SettingMenu [4].SetActive (true);

         info.SettingMenu [4].GetComponent<TweenAlpha> ().from = 0f;
         info.SettingMenu [4].GetComponent<TweenAlpha> ().to = 1f;
         info.SettingMenu [4].GetComponent<TweenAlpha> ().duration = 0.2f;
         info.SettingMenu [4].GetComponent<TweenAlpha> ().ResetToBeginning ();
         info.SettingMenu [4].GetComponent<TweenAlpha> ().enabled = true;
     }

     /// <summary>
     /// Disables its close button against double taps, fades the panel out, and deactivates it
     /// after 0.2 s through FadePopup, so the panel is kept for the next opening.
     /// </summary>
     public void LanguageClose(PopupInformation info){
         if( Global.isSFX ) {
             Global.SFX.PlayOneShot (SoundManager.audioResource [46]);
         }

         info.Setting_btn_LanguageClose.enabled = false;

         info.SettingMenu [4].GetComponent<TweenAlpha> ().from = 1f;
         info.SettingMenu [4].GetComponent<TweenAlpha> ().to = 0f;
         info.SettingMenu [4].GetComponent<TweenAlpha> ().duration = 0.2f;
         info.SettingMenu [4].GetComponent<TweenAlpha> ().ResetToBeginning ();
         info.SettingMenu [4].GetComponent<TweenAlpha> ().enabled = true;

         StartCoroutine (FadePopup (0.2f, info.SettingMenu [4]));

         // Popped immediately rather than after the fade, on the assumption that the language
         // panel is still the top entry.
         Global.loadedObjects.RemoveAt (Global.loadedObjects.Count - 1);
     }

     /// <summary>
     /// Opens the story list panel over the current page. Unlike Profile, Options and Share, it
     /// does not hide pages 1–3, so closing it reveals the page underneath.
     /// </summary>
     public void SelectStoryChapter(PopupInformation info){
         info.Setting_btn_StoryClose.enabled = true;

         Global.loadedObjects.Add (info.SettingMenu [5]);
         info.SettingMenu [5].SetActive (true);

         info.SettingMenu [5].GetComponent<TweenAlpha> ().from = 0f;
         info.SettingMenu [5].GetComponent<TweenAlpha> ().to = 1f;
         info.SettingMenu [5].GetComponent<TweenAlpha> ().duration = 0.2f;
         info.SettingMenu [5].GetComponent<TweenAlpha> ().ResetToBeginning ();
         info.SettingMenu [5].GetComponent<TweenAlpha> ().enabled = true;
     }

     /// <summary>
     /// Mirror of SelectStoryChapter, with the same fade-out, delayed deactivation and immediate
     /// pop as LanguageClose.
     /// </summary>
     public void StoryClose(PopupInformation info){
         if( Global.isSFX ) {
             Global.SFX.PlayOneShot (SoundManager.audioResource [46]);
         }

         info.Setting_btn_StoryClose.enabled = false;

         info.SettingMenu [5].GetComponent<TweenAlpha> ().from = 1f;
         info.SettingMenu [5].GetComponent<TweenAlpha> ().to = 0f;
         info.SettingMenu [5].GetComponent<TweenAlpha> ().duration = 0.2f;
         info.SettingMenu [5].GetComponent<TweenAlpha> ().ResetToBeginning ();
         info.SettingMenu [5].GetComponent<TweenAlpha> ().enabled = true;

         StartCoroutine (FadePopup (0.2f, info.SettingMenu [5]));

         Global.loadedObjects.RemoveAt (Global.loadedObjects.Count - 1);
     }

     /// <summary>
     /// Closes whichever settings page is on top of Global.loadedObjects, not necessarily the one
     /// whose back button was pressed; info is not read. The top entry needs a child named btn_Back
     /// and a TweenAlpha on itself.
     /// </summary>
     public void SettingBackButton(PopupInformation info){
         Global.loadedObjects [Global.loadedObjects.Count - 1].transform.FindChild ("btn_Back").GetComponent<ButtonSFX> ().OnClick ();
         Global.loadedObjects [Global.loadedObjects.Count - 1].transform.FindChild ("btn_Back").GetComponent<UIButton> ().enabled = false;

         Global.loadedObjects [Global.loadedObjects.Count - 1].GetComponent<TweenAlpha> ().from = 1f;
         Global.loadedObjects [Global.loadedObjects.Count - 1].GetComponent<TweenAlpha> ().to = 0f;
         Global.loadedObjects [Global.loadedObjects.Count - 1].GetComponent<TweenAlpha> ().duration = 0.2f;
         Global.loadedObjects [Global.loadedObjects.Count - 1].GetComponent<TweenAlpha> ().ResetToBeginning ();
         Global.loadedObjects [Global.loadedObjects.Count - 1].GetComponent<TweenAlpha> ().enabled = true;
             
         // The entry is passed to the coroutine before RemoveAt, so the right panel is deactivated
         // after the fade although it has already left the list.
         StartCoroutine(FadePopup(0.2f, Global.loadedObjects[Global.loadedObjects.Count-1]));
         Global.loadedObjects.RemoveAt (Global.loadedObjects.Count - 1);


     }

     /// <summary>
     /// Deactivates instead of destroying, so panels built into the settings prefab can be shown
     /// again. WaitForSeconds counts scaled time, so the delay stretches or halts with
     /// Time.timeScale.
     /// </summary>
     IEnumerator FadePopup(float time, GameObject parent){
         yield return new WaitForSeconds (time);

         parent.SetActive(false);
     }

     /// <summary>
     /// Shows the profile page and hides the options and share pages. The display name comes from
     /// Google Play Games when signed in, and is the literal "No Name" otherwise.
     /// </summary>
     public void Profile(PopupInformation info){
         info.Setting_txt_ProfileID.bitmapFont = Global.Fonts [Global.Language-1];

         if (Global.pTP_GPS.isLogin) {
             info.Setting_txt_ProfileID.text = ((PlayGamesPlatform)Social.Active).GetUserDisplayName ();
         } else {
             info.Setting_txt_ProfileID.text = "No Name";
         }

         info.Setting_btn_ProfileBack.enabled = true;

         Global.loadedObjects.Add (info.SettingMenu [1]);
         info.SettingMenu [1].SetActive (true);
         info.SettingMenu [2].SetActive (false);
         info.SettingMenu [3].SetActive (false);

         info.SettingMenu [1].GetComponent<TweenAlpha> ().from = 0f;
         info.SettingMenu [1].GetComponent<TweenAlpha> ().to = 1f;
         info.SettingMenu [1].GetComponent<TweenAlpha> ().duration = 0.2f;
         info.SettingMenu [1].GetComponent<TweenAlpha> ().ResetToBeginning ();
         info.SettingMenu [1].GetComponent<TweenAlpha> ().enabled = true;

         // The statistics come from Data.pData.playData by key. A missing key would throw here,
         // after the page has been pushed.
         info.totalRetry.text = Data.pData.playData["TotalRetries"].ToString();
         info.totalGetStars.text = Data.pData.playData["StarsCollected"].ToString();
         // TotalPlayed is in seconds. TotalHours is truncated to int, so hours keep counting past
         // a day instead of wrapping: 3725 s shows 01h:02m:05s, and 90000 s shows 25h:00m:00s.
         TimeSpan time = TimeSpan.FromSeconds ((double)Data.pData.playData["TotalPlayed"]);
         info.totalPlayTime.text = string.Format ("{0:D2}h:{1:D2}m:{2:D2}s",
             (int)time.TotalHours, 
             time.Minutes, 
             time.Seconds);
         info.totalClearStage.text = Data.pData.playData["TotalStagesCleared"].ToString ();
     }

     /// <summary>
     /// Options page. It fills the version and user lines, resets the restore button, pushes the
     /// page, and then redraws every toggle from the current globals, because the panel is reused
     /// and would otherwise keep the sprites of an earlier visit.
     /// </summary>
     public void Options(PopupInformation info){
         info.Setting_txt_UserInformation.bitmapFont = Global.Fonts [Global.Language-1];
         info.Setting_txt_Version.bitmapFont = Global.Fonts [Global.Language-1];
         info.Setting_txt_Version.text = Global.Strings [0] [53] + Application.version;

         if (Global.pTP_GPS.isLogin) {
             // Signed-in players see their display name and UUID separated by six spaces; others
             // see only the UUID.
             info.Setting_txt_UserInformation.text = Global.Strings [0] [43] + ((PlayGamesPlatform)Social.Active).GetUserDisplayName () + "      " + Global.Strings [0] [44] + Data.pData.GetUUID ();
         } else {
             info.Setting_txt_UserInformation.text = Global.Strings [0] [44] + Data.pData.GetUUID ().ToString ();
         }

         info.Setting_btn_OptionBack.enabled = true;

         info.RestoreButton.SetActive (true);
         info.Restored.SetActive (false);
         info.RestoreButton.transform.FindChild ("txt_On").gameObject.SetActive (true);

         Global.loadedObjects.Add (info.SettingMenu [2]);
         info.SettingMenu [1].SetActive (false);
         info.SettingMenu [2].SetActive (true);
         info.SettingMenu [3].SetActive (false);

         info.SettingMenu [2].GetComponent<TweenAlpha> ().from = 0f;
         info.SettingMenu [2].GetComponent<TweenAlpha> ().to = 1f;
         info.SettingMenu [2].GetComponent<TweenAlpha> ().duration = 0.2f;
         info.SettingMenu [2].GetComponent<TweenAlpha> ().ResetToBeginning ();
         info.SettingMenu [2].GetComponent<TweenAlpha> ().enabled = true;

         // Only language indices 0 and 1 have a name; any other value keeps the label's earlier
         // text.
         switch (Global.Language - 1) {
             case 0:
                 info.Setting_txt_Language.text = "한국어";
                 break;
             case 1:
                 info.Setting_txt_Language.text = "English";
                 break;
         }

         // Signed in, the Google button is disabled with the Btn_Setting_4 look and label 8 shows
         // entry 29. Signed out, it is enabled with Btn_Setting_2 and label 8 shows entry 28.
         if (Global.pTP_GPS.isLogin) {
             info.Setting_btn_Google.enabled = false;
             info.Setting_btn_Google.GetComponent<UISprite> ().spriteName = "Btn_Setting_4";
             info.Setting_btn_Google.normalSprite = "Btn_Setting_4";
             info.Setting_btn_Google.hoverSprite = "Btn_Setting_4";
             info.Setting_btn_Google.pressedSprite = "Btn_Setting_4";
             info.Setting_btn_Google.disabledSprite = "Btn_Setting_4";

             info.SettingStrings_2 [8].text = Global.Strings [0] [29];
         } else {
             info.Setting_btn_Google.enabled = true;
             info.Setting_btn_Google.GetComponent<UISprite> ().spriteName = "Btn_Setting_2";
             info.Setting_btn_Google.normalSprite = "Btn_Setting_2";
             info.Setting_btn_Google.hoverSprite = "Btn_Setting_2";
             info.Setting_btn_Google.pressedSprite = "Btn_Setting_2";
             info.Setting_btn_Google.disabledSprite = "Btn_Setting_2";

             info.SettingStrings_2 [8].text = Global.Strings [0] [28];
         }

         // Each toggle block sets the On or Off sprite for every button state. The active label of
         // its pair is drawn at full opacity and the other at half: label i for on, label i + 4
         // for off.
         if (Global.isBGM) {
             info.BGMButton.GetComponent<UISprite> ().spriteName = "Btn_Setting_On";
             info.BGMButton.normalSprite = "Btn_Setting_On";
             info.BGMButton.hoverSprite = "Btn_Setting_On";
             info.BGMButton.pressedSprite = "Btn_Setting_On";
             info.BGMButton.disabledSprite = "Btn_Setting_On";
             info.SettingStrings_2 [0].color = new Color (1f, 1f, 1f, 1f);
             info.SettingStrings_2 [4].color = new Color (1f, 1f, 1f, 0.5f);
         } else {
             info.BGMButton.GetComponent<UISprite> ().spriteName = "Btn_Setting_Off";
             info.BGMButton.normalSprite = "Btn_Setting_Off";
             info.BGMButton.hoverSprite = "Btn_Setting_Off";
             info.BGMButton.pressedSprite = "Btn_Setting_Off";
             info.BGMButton.disabledSprite = "Btn_Setting_Off";
             info.SettingStrings_2 [0].color = new Color (1f, 1f, 1f, 0.5f);
             info.SettingStrings_2 [4].color = new Color (1f, 1f, 1f, 1f);
         }

         if (Global.isSFX) {
             info.SFXButton.GetComponent<UISprite> ().spriteName = "Btn_Setting_On";
             info.SFXButton.normalSprite = "Btn_Setting_On";
             info.SFXButton.hoverSprite = "Btn_Setting_On";
             info.SFXButton.pressedSprite = "Btn_Setting_On";
             info.SFXButton.disabledSprite = "Btn_Setting_On";
             info.SettingStrings_2 [1].color = new Color (1f, 1f, 1f, 1f);
             info.SettingStrings_2 [5].color = new Color (1f, 1f, 1f, 0.5f);
         } else {
             info.SFXButton.GetComponent<UISprite> ().spriteName = "Btn_Setting_Off";
             info.SFXButton.normalSprite = "Btn_Setting_Off";
             info.SFXButton.hoverSprite = "Btn_Setting_Off";
             info.SFXButton.pressedSprite = "Btn_Setting_Off";
             info.SFXButton.disabledSprite = "Btn_Setting_Off";
             info.SettingStrings_2 [1].color = new Color (1f, 1f, 1f, 0.5f);
             info.SettingStrings_2 [5].color = new Color (1f, 1f, 1f, 1f);
         }

         if (Global.isRecording) {
             info.RecordingButton.GetComponent<UISprite> ().spriteName = "Btn_Setting_On";
             info.RecordingButton.normalSprite = "Btn_Setting_On";
             info.RecordingButton.hoverSprite = "Btn_Setting_On";
             info.RecordingButton.pressedSprite = "Btn_Setting_On";
             info.RecordingButton.disabledSprite = "Btn_Setting_On";
             info.SettingStrings_2 [2].color = new Color (1f, 1f, 1f, 1f);
             info.SettingStrings_2 [6].color = new Color (1f, 1f, 1f, 0.5f);
         } else {
             info.RecordingButton.GetComponent<UISprite> ().spriteName = "Btn_Setting_Off";
             info.RecordingButton.normalSprite = "Btn_Setting_Off";
             info.RecordingButton.hoverSprite = "Btn_Setting_Off";
             info.RecordingButton.pressedSprite = "Btn_Setting_Off";
             info.RecordingButton.disabledSprite = "Btn_Setting_Off";
             info.SettingStrings_2 [2].color = new Color (1f, 1f, 1f, 0.5f);
             info.SettingStrings_2 [6].color = new Color (1f, 1f, 1f, 1f);
         }

         if (Data.bNotify) {
             info.Setting_btn_Push.GetComponent<UISprite> ().spriteName = "Btn_Setting_On";
             info.Setting_btn_Push.normalSprite = "Btn_Setting_On";
             info.Setting_btn_Push.hoverSprite = "Btn_Setting_On";
             info.Setting_btn_Push.pressedSprite = "Btn_Setting_On";
             info.Setting_btn_Push.disabledSprite = "Btn_Setting_On";
             info.SettingStrings_2 [3].color = new Color (1f, 1f, 1f, 1f);
             info.SettingStrings_2 [7].color = new Color (1f, 1f, 1f, 0.5f);
         } else {
             info.Setting_btn_Push.GetComponent<UISprite> ().spriteName = "Btn_Setting_Off";
             info.Setting_btn_Push.normalSprite = "Btn_Setting_Off";
             info.Setting_btn_Push.hoverSprite = "Btn_Setting_Off";
             info.Setting_btn_Push.pressedSprite = "Btn_Setting_Off";
             info.Setting_btn_Push.disabledSprite = "Btn_Setting_Off";
             info.SettingStrings_2 [3].color = new Color (1f, 1f, 1f, 0.5f);
             info.SettingStrings_2 [7].color = new Color (1f, 1f, 1f, 1f);
         }
         
         // All three quality buttons are first drawn off and their labels dimmed, then the one
         // matching Global.bResolutionMode is lit.
         info.Setting_btn_Quality_High.GetComponent<UISprite> ().spriteName = "Btn_option_medium_round_off";
         info.Setting_btn_Quality_High.normalSprite = "Btn_option_medium_round_off";
         info.Setting_btn_Quality_High.hoverSprite = "Btn_option_medium_round_off";
         info.Setting_btn_Quality_High.pressedSprite = "Btn_option_medium_round_off";
         info.Setting_btn_Quality_High.disabledSprite = "Btn_option_medium_round_off";

         info.Setting_btn_Quality_Medium.GetComponent<UISprite> ().spriteName = "Btn_option_medium_rect_off";
         info.Setting_btn_Quality_Medium.normalSprite = "Btn_option_medium_rect_off";
         info.Setting_btn_Quality_Medium.hoverSprite = "Btn_option_medium_rect_off";
         info.Setting_btn_Quality_Medium.pressedSprite = "Btn_option_medium_rect_off";
         info.Setting_btn_Quality_Medium.disabledSprite = "Btn_option_medium_rect_off";

         info.Setting_btn_Quality_Low.GetComponent<UISprite> ().spriteName = "Btn_option_medium_round_off";
         info.Setting_btn_Quality_Low.normalSprite = "Btn_option_medium_round_off";
         info.Setting_btn_Quality_Low.hoverSprite = "Btn_option_medium_round_off";
         info.Setting_btn_Quality_Low.pressedSprite = "Btn_option_medium_round_off";
         info.Setting_btn_Quality_Low.disabledSprite = "Btn_option_medium_round_off";

        info.SettingStrings_2[13].color = new Color(1f, 1f, 1f, 0.5f);
        info.SettingStrings_2[14].color = new Color(1f, 1f, 1f, 0.5f);
        info.SettingStrings_2[15].color = new Color(1f, 1f, 1f, 0.5f);

        // Mode numbers are not in visual order: 0 lights Medium (label 14), 1 High (label 15) and
        // 2 Low (label 13). A value outside 0–2 leaves all three off.
        switch (Global.bResolutionMode){
            case 0:
                info.Setting_btn_Quality_Medium.GetComponent<UISprite> ().spriteName = "Btn_option_medium_rect_on";
                info.Setting_btn_Quality_Medium.normalSprite = "Btn_option_medium_rect_on";
                info.Setting_btn_Quality_Medium.hoverSprite = "Btn_option_medium_rect_on";
                info.Setting_btn_Quality_Medium.pressedSprite = "Btn_option_medium_rect_on";
                info.Setting_btn_Quality_Medium.disabledSprite = "Btn_option_medium_rect_on";
                info.SettingStrings_2 [14].color = new Color (1f, 1f, 1f, 1f);
                break;
            case 1:
                info.Setting_btn_Quality_High.GetComponent<UISprite> ().spriteName = "Btn_option_medium_round_on";
                info.Setting_btn_Quality_High.normalSprite = "Btn_option_medium_round_on";
                info.Setting_btn_Quality_High.hoverSprite = "Btn_option_medium_round_on";
                info.Setting_btn_Quality_High.pressedSprite = "Btn_option_medium_round_on";
                info.Setting_btn_Quality_High.disabledSprite = "Btn_option_medium_round_on";
                info.SettingStrings_2 [15].color = new Color (1f, 1f, 1f, 1f);
                break;
            case 2:
                info.Setting_btn_Quality_Low.GetComponent<UISprite> ().spriteName = "Btn_option_medium_round_on";
                info.Setting_btn_Quality_Low.normalSprite = "Btn_option_medium_round_on";
                info.Setting_btn_Quality_Low.hoverSprite = "Btn_option_medium_round_on";
                info.Setting_btn_Quality_Low.pressedSprite = "Btn_option_medium_round_on";
                info.Setting_btn_Quality_Low.disabledSprite = "Btn_option_medium_round_on";
                info.SettingStrings_2 [13].color = new Color(1f, 1f, 1f, 1f);
                break;
        }
   }

    /// <summary>
    /// Same off-then-on redraw as Options, keyed on the pressed GameObject's name. The mode goes to
    /// Data.ChangeResolution, is saved under the PlayerPrefs key Resolution, and is passed directly
    /// as the QualitySettings level index. An unmatched name leaves the mode unchanged but still
    /// saves and applies it.
    /// </summary>
    public void SetGraphicQuality(GameObject pressed, PopupInformation info){
        info.Setting_btn_Quality_High.GetComponent<UISprite> ().spriteName = "Btn_option_medium_round_off";
        info.Setting_btn_Quality_High.normalSprite = "Btn_option_medium_round_off";
        info.Setting_btn_Quality_High.hoverSprite = "Btn_option_medium_round_off";
        info.Setting_btn_Quality_High.pressedSprite = "Btn_option_medium_round_off";
        info.Setting_btn_Quality_High.disabledSprite = "Btn_option_medium_round_off";

        info.Setting_btn_Quality_Medium.GetComponent<UISprite> ().spriteName = "Btn_option_medium_rect_off";
        info.Setting_btn_Quality_Medium.normalSprite = "Btn_option_medium_rect_off";
        info.Setting_btn_Quality_Medium.hoverSprite = "Btn_option_medium_rect_off";
        info.Setting_btn_Quality_Medium.pressedSprite = "Btn_option_medium_rect_off";
        info.Setting_btn_Quality_Medium.disabledSprite = "Btn_option_medium_rect_off";

        info.Setting_btn_Quality_Low.GetComponent<UISprite> ().spriteName = "Btn_option_medium_round_off";
        info.Setting_btn_Quality_Low.normalSprite = "Btn_option_medium_round_off";
        info.Setting_btn_Quality_Low.hoverSprite = "Btn_option_medium_round_off";
        info.Setting_btn_Quality_Low.pressedSprite = "Btn_option_medium_round_off";
        info.Setting_btn_Quality_Low.disabledSprite = "Btn_option_medium_round_off"; 

        info.SettingStrings_2[13].color = new Color(1f, 1f, 1f, 0.5f);
        info.SettingStrings_2[14].color = new Color(1f, 1f, 1f, 0.5f);
        info.SettingStrings_2[15].color = new Color(1f, 1f, 1f, 0.5f);

        if( pressed.name == "Resolution_Low" ) {
            info.Setting_btn_Quality_Low.GetComponent<UISprite> ().spriteName = "Btn_option_medium_round_on";
            info.Setting_btn_Quality_Low.normalSprite = "Btn_option_medium_round_on";
            info.Setting_btn_Quality_Low.hoverSprite = "Btn_option_medium_round_on";
            info.Setting_btn_Quality_Low.pressedSprite = "Btn_option_medium_round_on";
            info.Setting_btn_Quality_Low.disabledSprite = "Btn_option_medium_round_on";
            info.SettingStrings_2 [13].color = new Color(1f, 1f, 1f, 1f);
            Global.bResolutionMode = 2;
        } else if( pressed.name == "Resolution_Medium" ) {
            info.Setting_btn_Quality_Medium.GetComponent<UISprite> ().spriteName = "Btn_option_medium_rect_on";
            info.Setting_btn_Quality_Medium.normalSprite = "Btn_option_medium_rect_on";
            info.Setting_btn_Quality_Medium.hoverSprite = "Btn_option_medium_rect_on";
            info.Setting_btn_Quality_Medium.pressedSprite = "Btn_option_medium_rect_on";
            info.Setting_btn_Quality_Medium.disabledSprite = "Btn_option_medium_rect_on";
            info.SettingStrings_2 [14].color = new Color (1f, 1f, 1f, 1f);
            Global.bResolutionMode = 0;
        } else if( pressed.name == "Resolution_High" ) {
            info.Setting_btn_Quality_High.GetComponent<UISprite> ().spriteName = "Btn_option_medium_round_on";
            info.Setting_btn_Quality_High.normalSprite = "Btn_option_medium_round_on";
            info.Setting_btn_Quality_High.hoverSprite = "Btn_option_medium_round_on";
            info.Setting_btn_Quality_High.pressedSprite = "Btn_option_medium_round_on";
            info.Setting_btn_Quality_High.disabledSprite = "Btn_option_medium_round_on";
            info.SettingStrings_2 [15].color = new Color (1f, 1f, 1f, 1f);
            Global.bResolutionMode = 1;
        } 
        Data.ChangeResolution ();
        PlayerPrefs.SetInt("Resolution", Global.bResolutionMode);
        QualitySettings.SetQualityLevel (Global.bResolutionMode);
    }

     /// <summary>
     /// Shows the share page, hides profile and options, and pushes it so that SettingBackButton
     /// can pop it.
     /// </summary>
     public void Share(PopupInformation info){
         info.Setting_btn_ShareBack.enabled = true;

         Global.loadedObjects.Add (info.SettingMenu [3]);
         info.SettingMenu [1].SetActive (false);
         info.SettingMenu [2].SetActive (false);
         info.SettingMenu [3].SetActive (true);

         info.SettingMenu [3].GetComponent<TweenAlpha> ().from = 0f;
         info.SettingMenu [3].GetComponent<TweenAlpha> ().to = 1f;
         info.SettingMenu [3].GetComponent<TweenAlpha> ().duration = 0.2f;
         info.SettingMenu [3].GetComponent<TweenAlpha> ().ResetToBeginning ();
         info.SettingMenu [3].GetComponent<TweenAlpha> ().enabled = true;
     }

	/// <summary>
	/// Network-gated. The share reward starts whenever no share is recorded, after any share call
	/// and whether or not the player completes the share. When offline, only the disconnect notice
	/// appears.
	/// </summary>
	public void ShareToSocial(GameObject pressed){
		checkNetwork.CheckNetwork ();

		if (Global.bConnectNetwork) {
			Texture2D SharingImage = Resources.Load<Texture2D> ("ShareImages/Img_ShareImage");

			// Dispatches on the button's GameObject name. An unmatched name shares nothing but
			// still reaches the reward check below.
			switch (pressed.gameObject.name) {
			case "btn_ShareFacebook":
				SPShareUtility.FacebookShare (Global.Strings [8] [Global.Language]);
				break;
			case "btn_ShareTwitter":
				SPShareUtility.TwitterShare (Global.Strings [8] [Global.Language]);
				break;
			case "btn_ShareInstagram":
				SPInstagram.Instance.Share(null, Global.Strings [8] [Global.Language]);
				break;
			case "btn_ShareEtc":
				SPShareUtility.ShareMedia("Share Stellar Fox!", Global.Strings[8][Global.Language]);
				break;
			default:
				break;
			}

			if(!Data.pData.CheckShared()){
				StartCoroutine(ShareReward());
			}
		} else {
			DisconnectNetwork ();
		}
	}

     /// <summary>
     /// After a 2 s wait, it grants 30 gems, records the share and saves before showing the reward,
     /// so the grant is stored even if the popup is never seen. bGem is set just before GetPopup,
     /// which reads and clears it.
     /// </summary>
     IEnumerator ShareReward(){
         yield return new WaitForSeconds (2.0f);
         Data.pData.AddCash (30);
         Data.pData.ShareGame ();
         Player_IO.Save ();

         bGem = true;
         GetPopup (30, 0, 0, false, true);

         // The settings popup may be closed by now, or never opened (the path from the stamina popup).
         GameObject settingPopup = GameObject.Find ("SettingPopup(Clone)");
         if (settingPopup != null)
             settingPopup.GetComponent<PopupInformation> ().ShareReward.SetActive (false);
     }

     /// <summary>
     /// Opens a mail draft to a fixed support address. The subject is fixed, and the body template
     /// appends the device model, the OS and the player's UUID. Both parts go through EscapeURL, so
     /// line breaks and non-ASCII text survive inside the mailto URL.
     /// </summary>
     public void Contact(){
         string email = "help@support.example";
         string subject = EscapeURL("버그 리포트 / 기타 문의사항");
         string body = EscapeURL("이 곳에 내용을 작성해주세요.\n\n\n\n________Device Model : " + SystemInfo.deviceModel
             + "\n\nDevice OS : " + SystemInfo.operatingSystem + "\n\nUserID : " + Data.pData.GetUUID() + "\n\n________");

		Application.OpenURL("mailto:"+email+"?subject=" + subject + "&body=" + body);
     }

	private string EscapeURL(string url) {
		return WWW.EscapeURL(url).Replace("+","%20");
	}

	/// <summary>
	/// When online, opens the page and, while no like is recorded, starts the reward; the reward
	/// does not wait for any confirmation from the page. When offline, only the disconnect notice
	/// appears.
	/// </summary>
	public void Facebook(PopupInformation Info){
         checkNetwork.CheckNetwork ();

         if (Global.bConnectNetwork) {
             Application.OpenURL ("https://www.facebook.com/stellarfoxrawple");

             if (!Data.pData.CheckLiked ()) {
                 StartCoroutine (FacebookLikeReward (Info));
             }
         } else {
             DisconnectNetwork ();
         }
	}

     /// <summary>
     /// After 1 s, grants 30 gems, records the like, saves, shows the reward, and hides the
     /// LikeFacebook badge of the popup whose Info was passed in.
     /// </summary>
     IEnumerator FacebookLikeReward(PopupInformation Info){
         yield return new WaitForSeconds (1.0f);
         
         Data.pData.AddCash (30);
         Data.pData.LikePage ();
         Player_IO.Save ();

         bGem = true;
         GetPopup (30, 0, 0, false, true);
         Info.LikeFacebook.SetActive (false);
     }

     /// <summary>
     /// Opens the Everyplay view; VideoRecordingOnOff only stores the recording preference.
     /// </summary>
     public void EveryPlay(){
         Everyplay.Show ();
     }

     public void GoogleAchivement(){
         Global.pTP_GPS.ShowAchieveBoard ();
     }

     public void FacebookConnect(){
     }

     /// <summary>
     /// Flips Global.isBGM and redraws the button and its label pair 0/4. The BGM source is enabled
     /// only when music is on, and the new value is stored under BGM as "True" or "False".
     /// </summary>
     public void BGMOnOff(UISprite Image_1, UIButton Image_2, PopupInformation info){
         if (Global.isBGM) {
             Image_1.spriteName = "Btn_Setting_Off";

             Image_2.normalSprite = "Btn_Setting_Off";
             Image_2.hoverSprite = "Btn_Setting_Off";
             Image_2.pressedSprite = "Btn_Setting_Off";
             Image_2.disabledSprite = "Btn_Setting_Off";

             info.SettingStrings_2 [0].color = new Color (1f, 1f, 1f, 0.5f);
             info.SettingStrings_2 [4].color = new Color (1f, 1f, 1f, 1f);

             Global.isBGM = false;
         }else{
             Image_1.spriteName = "Btn_Setting_On";

             Image_2.normalSprite = "Btn_Setting_On";
             Image_2.hoverSprite = "Btn_Setting_On";
             Image_2.pressedSprite = "Btn_Setting_On";
             Image_2.disabledSprite = "Btn_Setting_On";

             info.SettingStrings_2 [0].color = new Color (1f, 1f, 1f, 1f);
             info.SettingStrings_2 [4].color = new Color (1f, 1f, 1f, 0.5f);

             Global.isBGM = true;
         }

         MainSound.BGM.enabled = Global.isBGM;

         PlayerPrefs.SetString ("BGM", Global.isBGM.ToString());
     }

     /// <summary>
     /// Flips Global.isSFX with label pair 1/5 and stores it under SFX. Nothing is stopped here;
     /// sound calls in this class check Global.isSFX before PlayOneShot.
     /// </summary>
     public void SFXOnOff(UISprite Image_1, UIButton Image_2, PopupInformation info){
         if (Global.isSFX) {
             Image_1.spriteName = "Btn_Setting_Off";

             Image_2.normalSprite = "Btn_Setting_Off";
             Image_2.hoverSprite = "Btn_Setting_Off";
             Image_2.pressedSprite = "Btn_Setting_Off";
             Image_2.disabledSprite = "Btn_Setting_Off";

             info.SettingStrings_2 [1].color = new Color (1f, 1f, 1f, 0.5f);
             info.SettingStrings_2 [5].color = new Color (1f, 1f, 1f, 1f);

             Global.isSFX = false;
         }else{
             Image_1.spriteName = "Btn_Setting_On";

             Image_2.normalSprite = "Btn_Setting_On";
             Image_2.hoverSprite = "Btn_Setting_On";
             Image_2.pressedSprite = "Btn_Setting_On";
             Image_2.disabledSprite = "Btn_Setting_On";

             info.SettingStrings_2 [1].color = new Color (1f, 1f, 1f, 1f);
             info.SettingStrings_2 [5].color = new Color (1f, 1f, 1f, 0.5f);

             Global.isSFX = true;
         }

         PlayerPrefs.SetString ("SFX", Global.isSFX.ToString());
     }

     /// <summary>
     /// Flips Global.isRecording with label pair 2/6 and stores it under Recording as "True" or
     /// "False".
     /// </summary>
     public void VideoRecordingOnOff(UISprite Image_1, UIButton Image_2, PopupInformation info){
         if (Global.isRecording) {
             Image_1.spriteName = "Btn_Setting_Off";

             Image_2.normalSprite = "Btn_Setting_Off";
             Image_2.hoverSprite = "Btn_Setting_Off";
             Image_2.pressedSprite = "Btn_Setting_Off";
             Image_2.disabledSprite = "Btn_Setting_Off";

             info.SettingStrings_2 [2].color = new Color (1f, 1f, 1f, 0.5f);
             info.SettingStrings_2 [6].color = new Color (1f, 1f, 1f, 1f);

             Global.isRecording = false;
         }else{
             Image_1.spriteName = "Btn_Setting_On";

             Image_2.normalSprite = "Btn_Setting_On";
             Image_2.hoverSprite = "Btn_Setting_On";
             Image_2.pressedSprite = "Btn_Setting_On";
             Image_2.disabledSprite = "Btn_Setting_On";

             info.SettingStrings_2 [2].color = new Color (1f, 1f, 1f, 1f);
             info.SettingStrings_2 [6].color = new Color (1f, 1f, 1f, 0.5f);

             Global.isRecording = true;
         }

         PlayerPrefs.SetString ("Recording", Global.isRecording.ToString());
     }

     /// <summary>
     /// Draws the opposite of the current Data.bNotify for the button and label pair 3/7. Both
     /// branches then call Data.ChangeNotify, which is left to update and store the setting.
     /// </summary>
     public void Push(UISprite Image_1, UIButton Image_2, PopupInformation info){
         if (Data.bNotify) {
             Image_1.spriteName = "Btn_Setting_Off";

             Image_2.normalSprite = "Btn_Setting_Off";
             Image_2.hoverSprite = "Btn_Setting_Off";
             Image_2.pressedSprite = "Btn_Setting_Off";
             Image_2.disabledSprite = "Btn_Setting_Off";

             info.SettingStrings_2 [3].color = new Color (1f, 1f, 1f, 0.5f);
             info.SettingStrings_2 [7].color = new Color (1f, 1f, 1f, 1f);

             Data.ChangeNotify ();
         }else{
             Image_1.spriteName = "Btn_Setting_On";

             Image_2.normalSprite = "Btn_Setting_On";
             Image_2.hoverSprite = "Btn_Setting_On";
             Image_2.pressedSprite = "Btn_Setting_On";
             Image_2.disabledSprite = "Btn_Setting_On";

             info.SettingStrings_2 [3].color = new Color (1f, 1f, 1f, 1f);
             info.SettingStrings_2 [7].color = new Color (1f, 1f, 1f, 0.5f);

             Data.ChangeNotify ();
         }
     }

     /// <summary>
     /// Replays the Restored label's tween from the start, shows it, and hides the button's txt_On
     /// label. Options resets both each time the page reopens.
     /// </summary>
     public void Restore(PopupInformation info){
         info.Restored.GetComponent<TweenAlpha> ().ResetToBeginning ();
         info.Restored.GetComponent<TweenAlpha> ().enabled = true;
         info.Restored.SetActive (true);
         info.RestoreButton.transform.FindChild ("txt_On").gameObject.SetActive (false);
     }

     /// <summary>
     /// StartCoroutine runs Change up to its first yield immediately, so bLoggedIn and bFailed are
     /// cleared before LoginFromButton starts. Calling them in the other order could wipe a result
     /// already reported.
     /// </summary>
     public void GoogleLogin(UIButton button, PopupInformation info){
         checkNetwork.CheckNetwork ();

         if (Global.bConnectNetwork) {
             StartCoroutine (Change (button, info));
             Global.pTP_GPS.LoginFromButton (button, info);
         } else {
             DisconnectNetwork ();
         }
     }

     /// <summary>
     /// Waits frame by frame until bLoggedIn or bFailed becomes true. There is no timeout, so the
     /// wait lasts as long as neither is set or until this object is destroyed. Only a successful
     /// login continues to ChangeAccount.
     /// </summary>
     IEnumerator Change(UIButton button, PopupInformation info){
         Debug.Log ("Wait for Google Login");

         bFailed = false;
         bLoggedIn = false;

         while (!bLoggedIn) {
             if (bFailed || bLoggedIn) {
                 break;
             }
             yield return null;
         }

         Debug.Log ("Wait Finished");

         if (bLoggedIn) {
             ChangeAccount (button, info);
         }

         yield return true;
     }

     /// <summary>
     /// Asks the network layer whether an account already exists and reads IsAccount inside the
     /// callback, after IS_ACCOUNT has answered. If one exists, the player decides in
     /// LinkAccountQuestionPopup. Otherwise the current ID is logged and CHANGE_LOGIN runs. button
     /// and info are not read.
     /// </summary>
     void ChangeAccount(UIButton button, PopupInformation info){
         Global.pNetwork.IS_ACCOUNT (() => {
             if(Global.pNetwork.IsAccount()){
                 LinkAccountQuestionPopup();
             }else{
                 Debug.Log ("Change Login from (" + Data.pData.GetID () + ")");
                 Global.pNetwork.CHANGE_LOGIN ();
             }
         });
     }

     /// <summary>
     /// Returns Global.pTP_GPS.isLogin.
     /// </summary>
     public bool CheckChangeLogin(){
         if (Global.pTP_GPS.isLogin) {
             return true;
         } else {
             return false;
         }
     }

     /// <summary>
     /// In the PreLoad scene it destroys only the top popup and empties the list. Elsewhere it
     /// fades, sets bRestartPopup so settings reopen, and reloads the current scene. LoadScene
     /// completes on a later frame, so the list is still cleared before the new scene's Awake.
     /// </summary>
     public IEnumerator LoginApply(){
	    if(SceneManager.GetActiveScene().name == "PreLoad") {
             Destroy(Global.loadedObjects[Global.loadedObjects.Count - 1]);
             Global.loadedObjects.Clear();
         } else {
             TweenAlpha.Begin (fade.gameObject, 0.5f, 1.0f);
             yield return new WaitForSeconds(0.5f);
            
             bRestartPopup = true;
             SceneManager.LoadScene(SceneManager.GetActiveScene().name);
             Global.loadedObjects.Clear();
         }
     }

     /// <summary>
     /// Only starts the coroutine, so the caller returns before the fade and the scene change.
     /// </summary>
     public void ViewStory(int storyNum){
         StartCoroutine (StoryScene (storyNum));
     }

     /// <summary>
     /// Fades music and screen over 0.5 s and stores the current build index in
     /// Global.nPreviousScene. If the story list panel is the top popup, it sets
     /// Global.bViewStoryPopup. A storyNum outside 0–5 fades out without loading any scene.
     /// </summary>
     IEnumerator StoryScene(int storyNum){
         TweenVolume.Begin (MainSound.BGM.gameObject, 0.5f, 0.0f);
         TweenAlpha.Begin(fade.gameObject, 0.5f, 1.0f);
         Global.nPreviousScene = SceneManager.GetActiveScene ().buildIndex;

         if (Global.loadedObjects.Count > 0) {
             if (Global.loadedObjects [Global.loadedObjects.Count - 1].name == "StoryChapters") {
                 Global.bViewStoryPopup = true;
             }
         }

         yield return new WaitForSeconds (0.5f);

         // storyNum 0 is the prologue. 1–5 map to story chapters 0–4, so storyNum = chapter index + 1.
         switch (storyNum) {
             case 0:
                 Global.bViewPrologue = true;
                 SceneManager.LoadScene ("Prologue");
                 break;
             case 1:
                 Global.bViewStory = true;
                 Global.nViewStoryChapter = 0;
                 SceneManager.LoadScene ("StoryScene");
                 break;
             case 2:
                 Global.bViewStory = true;
                 Global.nViewStoryChapter = 1;
                 SceneManager.LoadScene ("StoryScene");
                 break;
             case 3:
                 Global.bViewStory = true;
                 Global.nViewStoryChapter = 2;
                 SceneManager.LoadScene ("StoryScene");
                 break;
             case 4:
                 Global.bViewStory = true;
                 Global.nViewStoryChapter = 3;
                 SceneManager.LoadScene ("StoryScene");
                 break;
             case 5:
                 Global.bViewStory = true;
                 Global.nViewStoryChapter = 4;
                 SceneManager.LoadScene ("StoryScene");
                 break;
         }
     }

     /// <summary>
     /// Same fade as StoryScene, then sets Global.bViewCredit, which Settings reads to reopen the
     /// options page. CreditScene clears the popup list before loading the Credit scene.
     /// </summary>
     public void Credit(){
         TweenVolume.Begin (MainSound.BGM.gameObject, 0.5f, 0.0f);
         TweenAlpha.Begin(fade.gameObject, 0.5f, 1.0f);
         Global.nPreviousScene = SceneManager.GetActiveScene ().buildIndex;

         Global.bViewCredit = true;
         StartCoroutine (CreditScene ());

     }

     IEnumerator CreditScene(){
         yield return new WaitForSeconds (0.5f);
         Global.loadedObjects.Clear ();
         SceneManager.LoadScene ("Credit");
     }

     /// <summary>
     /// Opens only when Global.isUpdateShop is true and the network check passes; otherwise it
     /// shows NotLoadedShop or DisconnectNetwork. Each opening builds a fresh row for every entry
     /// of the four Data shop lists, sets the Best badges, and picks a tab by type: 0 special, 1
     /// solution, 2 stamina, 3 gem.
     /// </summary>
     public void Shop(int type){
         checkNetwork.CheckNetwork ();

         if (Global.isUpdateShop) {
             if (Global.bConnectNetwork) {
                 GameObject PopupObject = Instantiate(ShopPopup) as GameObject;
                 PopupInformation Info = PopupObject.GetComponent<PopupInformation> ();
                 PopupObject.transform.SetParent(UI_Camera);
                 PopupObject.transform.localPosition = new Vector3(0f, 0f, 0f);
                 PopupObject.transform.localScale = new Vector3(1f, 1f, 1f);

                 if (SceneManager.GetActiveScene().name == "GameScene") {
                     GameEngine.loadedObjects.Add(PopupObject);
                 } else {
                     Global.loadedObjects.Add(PopupObject);
                 }

                 // Balance labels show gems, the count of item 0 (the item BuySolution adds to),
                 // and stamina.
                 Info.GemEA.text = Data.pData.GetCash().ToString();
                 Info.HintEA.text = Data.pData.GetItemCount(0).ToString();
                 Info.StaminaEA.text = Data.pData.GetStamina().ToString();

                 // ShopStrings[i] takes table 7 entry i + 1.
                 for (int i = 0; i < Info.ShopStrings.Length; i++) {
                     Info.ShopStrings [i].text = Global.Strings [7] [i + 1];
                     Info.ShopStrings [i].bitmapFont = Global.Fonts [Global.Language-1];
                 }

                 // Rows must be built before the badge checks below, because the Create* methods
                 // raise the *Best flags those checks read.
                 for(int i =0; i< Data.solutionShop.Count; i++){
                     CreateSolutionGoods (Info, i);
                 }
                 for(int i =0; i< Data.gemShop.Count; i++){
                     CreateGemGoods (Info, i);
                 }
                 for(int i =0; i< Data.staminaShop.Count; i++){
                     CreateStaminaGoods (Info, i);
                 }
                 for(int i =0; i< Data.specialShop.Count;i++){
                     CreateSpecialGoods (Info, i);
                 }

                 Info.Shop_txt_Title.bitmapFont = Global.Fonts [Global.Language-1];
                 Info.Shop_txt_Title.text = Global.Strings [0] [42];

                 // The first gem row is reused as the free-gem offer. It is titled with table 7
                 // entry 7 and gets an extra handler that plays rewarded video 0. Its buy button
                 // keeps the BuyGem handler that CreateGemGoods added, and both run.
                 Info.ShopGemGoods[0].transform.FindChild("txt_GoodsTitle").GetComponent<UILabel>().bitmapFont = Global.Fonts[Global.Language-1];
                 Info.ShopGemGoods[0].transform.FindChild("txt_GoodsTitle").GetComponent<UILabel>().text = Global.Strings[7][7];

                 Info.ShopGemGoods[0].transform.FindChild("txt_Price").GetComponent<UILabel>().bitmapFont = Global.Fonts[Global.Language-1];
                 EventDelegate.Add( Info.ShopGemGoods[0].transform.FindChild("btn_Buy").GetComponent<UIButton>().onClick, () => {
                     Global.pTP_ADMOB.RewardVideoShow(0);
                });

                 if (bGemBest) {
                     Info.ShopTab [2].transform.FindChild ("img_Best").gameObject.SetActive (true);
                 }

                 if (bSolutionBest) {
                     Info.ShopTab [0].transform.FindChild ("img_Best").gameObject.SetActive (true);
                 }
                 if (bStaminaBest) {
                     Info.ShopTab [1].transform.FindChild ("img_Best").gameObject.SetActive (true);
                 }
                 if (bSpecialBest) {
                     Info.ShopTab [3].transform.FindChild ("img_Best").gameObject.SetActive (true);
                 }

                 EventDelegate.Add (Info.ShopTab [0].onClick, () => {
                     LevelSolutionTab (Info);
                 });
                 EventDelegate.Add (Info.ShopTab [1].onClick, () => {
                     StaminaTab (Info);
                 });
                 EventDelegate.Add (Info.ShopTab [2].onClick, () => {
                     GemTab (Info);
                 });
                 EventDelegate.Add (Info.ShopTab [3].onClick, () => {
                     SpecialTab (Info);
                 });

                 EventDelegate.Add (Info.Shop_btn_Exit.onClick, () => {
                     ExitButton (Info.Shop_btn_Exit.transform);
                 });

                 // The special tab is selected first, and the switch then moves to the requested
                 // tab; any other type leaves the special tab showing.
                 SpecialTab (Info);

                 switch (type) {
                     case 0:
                         SpecialTab (Info);
                         break;
                     case 1:
                         LevelSolutionTab (Info);
                         break;
                     case 2:
                         StaminaTab (Info);
                         break;
                     case 3:
                         GemTab (Info);
                         break;
                 }
             } else {
                 DisconnectNetwork ();
             }
         } else {
             NotLoadedShop ();
         }
     }

     /// <summary>
     /// Builds one solution row for Data.solutionShop entry i, parented to the solution grid at
     /// 0.85 scale, with its name from table 12 entry i + 1. Rows after the first get a bonus flag
     /// of i × 10 percent (row 2 shows +20%), and the last row gets the Hottime badge.
     /// </summary>
     public void CreateSolutionGoods(PopupInformation info, int i){
         GameObject GoodsObject = Instantiate(info.GoodsPanel) as GameObject;
         ShopGoods GoodsInfo = GoodsObject.GetComponent<ShopGoods> ();

         GoodsObject.transform.SetParent(info.ShopSolutionGrid.transform);
         GoodsObject.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
         GoodsObject.transform.localPosition = new Vector3(0f, 0f, 0f);
         info.ShopSolutionGrid.enabled = true;

         GoodsInfo.txt_Goods_Name.bitmapFont = Global.Fonts [Global.Language-1];
         GoodsInfo.txt_Goods_EA.bitmapFont = Global.Fonts [Global.Language-1];
         GoodsInfo.txt_Goods_Price.bitmapFont = Global.Fonts [Global.Language-1];
         GoodsInfo.txt_Goods_Currency.bitmapFont = Global.Fonts [Global.Language-1];
         GoodsInfo.txt_Goods_Bonus.bitmapFont = Global.Fonts [Global.Language-1];
         GoodsInfo.txt_Goods_Discount.bitmapFont = Global.Fonts [Global.Language-1];
         GoodsInfo.txt_Goods_Timer.bitmapFont = Global.Fonts [Global.Language-1];

         GoodsInfo.txt_Goods_Currency.gameObject.SetActive (false);
         GoodsInfo.Goods_img_Currency.SetActive (true);
         GoodsInfo.Goods_BonusFlag.SetActive (false);

         // GoodsNum keeps the list index, so the buy handler charges and grants the matching
         // entry.
         GoodsInfo.GoodsNum = i;

         GoodsInfo.BuyType = Data.solutionShop[i].itemType;

         GoodsInfo.txt_Goods_Name.text = Global.Strings [12] [i+1];
         GoodsInfo.Goods_Img.spriteName = Data.solutionShop[i].imgName_1;
         GoodsInfo.Goods_BuyButton.GetComponent<UISprite>().spriteName = Data.solutionShop[i].buttonImgName;
         GoodsInfo.Goods_BuyButton.normalSprite = Data.solutionShop[i].buttonImgName;
         GoodsInfo.Goods_BuyButton.hoverSprite = Data.solutionShop[i].buttonImgName;
         GoodsInfo.Goods_BuyButton.pressedSprite = Data.solutionShop[i].buttonImgName;
         GoodsInfo.Goods_BuyButton.disabledSprite = Data.solutionShop[i].buttonImgName;

         GoodsInfo.txt_Goods_EA.text = "x " + Data.solutionShop [i].EA_1;
         GoodsInfo.txt_Goods_Price.text = Data.solutionShop [i].normalPrice.ToString();

         if (i == Data.solutionShop.Count - 1) {
             GoodsInfo.Goods_Hottime.SetActive (true);
         }
         if (i > 0) {
             GoodsInfo.Goods_BonusFlag.SetActive (true);
             GoodsInfo.txt_Goods_Bonus.text = "+" + i * 10 + "%";
         }

         // A sale row sets bSolutionBest, hides the plain price, and shows the normal and sale
         // prices on two lines in the discount label. Only a non-sale row hides the timer.
         if (Data.solutionShop [i].bSale) {
             bSolutionBest = true;

             GoodsInfo.Goods_Discount.SetActive (true);
             GoodsInfo.Goods_Sale.SetActive (true);
             GoodsInfo.txt_Goods_Price.gameObject.SetActive (false);
             GoodsInfo.txt_Goods_Discount.text = Data.solutionShop [i].normalPrice + "\n" + Data.solutionShop [i].salePrice;
         } else {
             GoodsInfo.Goods_Discount.SetActive (false);
             GoodsInfo.Goods_Sale.SetActive (false);
             GoodsInfo.txt_Goods_Price.gameObject.SetActive (true);
             GoodsInfo.txt_Goods_Timer.gameObject.SetActive (false);
         }

         // The handler goes through BuySolution, which asks for confirmation first unless
         // Global.bQuestion is already set.
         EventDelegate.Add (GoodsInfo.Goods_BuyButton.onClick, () => {
             BuySolution(GoodsInfo.GoodsNum, info, GoodsInfo.Goods_BuyButton);
         });
     }

     /// <summary>
     /// Same row layout as CreateSolutionGoods, but for Data.staminaShop and the stamina grid, with
     /// names from table 10. A sale here raises bStaminaBest, and the buy button goes to
     /// BuyStamina.
     /// </summary>
     public void CreateStaminaGoods(PopupInformation info, int i){
         GameObject GoodsObject = Instantiate(info.GoodsPanel) as GameObject;
         ShopGoods GoodsInfo = GoodsObject.GetComponent<ShopGoods> ();

         GoodsObject.transform.SetParent(info.ShopStaminaGrid.transform);
         GoodsObject.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
         GoodsObject.transform.localPosition = new Vector3(0f, 0f, 0f);
         info.ShopStaminaGrid.enabled = true;

         GoodsInfo.txt_Goods_Name.bitmapFont = Global.Fonts [Global.Language-1];
         GoodsInfo.txt_Goods_EA.bitmapFont = Global.Fonts [Global.Language-1];
         GoodsInfo.txt_Goods_Price.bitmapFont = Global.Fonts [Global.Language-1];
         GoodsInfo.txt_Goods_Currency.bitmapFont = Global.Fonts [Global.Language-1];
         GoodsInfo.txt_Goods_Bonus.bitmapFont = Global.Fonts [Global.Language-1];
         GoodsInfo.txt_Goods_Discount.bitmapFont = Global.Fonts [Global.Language-1];
         GoodsInfo.txt_Goods_Timer.bitmapFont = Global.Fonts [Global.Language-1];

         GoodsInfo.txt_Goods_Currency.gameObject.SetActive (false);
         GoodsInfo.Goods_img_Currency.SetActive (true);
         GoodsInfo.Goods_BonusFlag.SetActive (false);

         GoodsInfo.GoodsNum = i;

         GoodsInfo.BuyType = Data.staminaShop[i].itemType;

         GoodsInfo.txt_Goods_Name.text = Global.Strings [10] [i+1];
         GoodsInfo.Goods_Img.spriteName = Data.staminaShop[i].imgName_1;
         GoodsInfo.Goods_BuyButton.GetComponent<UISprite>().spriteName = Data.staminaShop[i].buttonImgName;
         GoodsInfo.Goods_BuyButton.normalSprite = Data.staminaShop[i].buttonImgName;
         GoodsInfo.Goods_BuyButton.hoverSprite = Data.staminaShop[i].buttonImgName;
         GoodsInfo.Goods_BuyButton.pressedSprite = Data.staminaShop[i].buttonImgName;
         GoodsInfo.Goods_BuyButton.disabledSprite = Data.staminaShop[i].buttonImgName;

         GoodsInfo.txt_Goods_EA.text = "x " + Data.staminaShop [i].EA_1;
         GoodsInfo.txt_Goods_Price.text = Data.staminaShop [i].normalPrice.ToString();

         if (i == Data.staminaShop.Count - 1) {
             GoodsInfo.Goods_Hottime.SetActive (true);
         }
         if (i > 0) {
             GoodsInfo.Goods_BonusFlag.SetActive (true);
             GoodsInfo.txt_Goods_Bonus.text = "+" + i * 10 + "%";
         }

         if (Data.staminaShop [i].bSale) {

             bStaminaBest = true;

             GoodsInfo.Goods_Discount.SetActive (true);
             GoodsInfo.Goods_Sale.SetActive (true);
             GoodsInfo.txt_Goods_Price.gameObject.SetActive (false);
             GoodsInfo.txt_Goods_Discount.text = Data.staminaShop [i].normalPrice + "\n" + Data.staminaShop [i].salePrice;
         } else {
             GoodsInfo.Goods_Discount.SetActive (false);
             GoodsInfo.Goods_Sale.SetActive (false);
             GoodsInfo.txt_Goods_Price.gameObject.SetActive (true);
             GoodsInfo.txt_Goods_Timer.gameObject.SetActive (false);
         }

         EventDelegate.Add (GoodsInfo.Goods_BuyButton.onClick, () => {
             BuyStamina(GoodsInfo.GoodsNum, info, GoodsInfo.Goods_BuyButton);
         });
     }

     /// <summary>
     /// Gem rows are bought with real money. The gem currency icon is hidden, the price label is
     /// centred at y -157 with width 150, and its text is the store's price tag for the row's pid
     /// instead of a gem cost. Names come from table 11, and a sale raises bGemBest.
     /// </summary>
     public void CreateGemGoods(PopupInformation info, int i){
         GameObject GoodsObject = Instantiate(info.GoodsPanel) as GameObject;
         ShopGoods GoodsInfo = GoodsObject.GetComponent<ShopGoods> ();

         GoodsObject.transform.SetParent(info.ShopGemGrid.transform);
         GoodsObject.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
         GoodsObject.transform.localPosition = new Vector3(0f, 0f, 0f);
         info.ShopGemGrid.enabled = true;

         GoodsInfo.txt_Goods_Name.bitmapFont = Global.Fonts [Global.Language-1];
         GoodsInfo.txt_Goods_EA.bitmapFont = Global.Fonts [Global.Language-1];
         GoodsInfo.txt_Goods_Price.bitmapFont = Global.Fonts [Global.Language-1];
         GoodsInfo.txt_Goods_Currency.bitmapFont = Global.Fonts [Global.Language-1];
         GoodsInfo.txt_Goods_Bonus.bitmapFont = Global.Fonts [Global.Language-1];
         GoodsInfo.txt_Goods_Discount.bitmapFont = Global.Fonts [Global.Language-1];
         GoodsInfo.txt_Goods_Timer.bitmapFont = Global.Fonts [Global.Language-1];

         GoodsInfo.Goods_img_Currency.SetActive (false);
         GoodsInfo.Goods_BonusFlag.SetActive (false);
         GoodsInfo.txt_Goods_Price.transform.localPosition = new Vector3 (0f, -157f, -1f);
         GoodsInfo.txt_Goods_Price.alignment = NGUIText.Alignment.Center;
         GoodsInfo.txt_Goods_Price.width = 150;

         GoodsInfo.GoodsNum = i;

         GoodsInfo.BuyType = Data.gemShop[i].itemType;

         GoodsInfo.txt_Goods_Name.text = Global.Strings [11] [i+1];
         GoodsInfo.Goods_Img.spriteName = Data.gemShop[i].imgName_1;
         GoodsInfo.Goods_BuyButton.GetComponent<UISprite>().spriteName = Data.gemShop[i].buttonImgName;
         GoodsInfo.Goods_BuyButton.normalSprite = Data.gemShop[i].buttonImgName;
         GoodsInfo.Goods_BuyButton.hoverSprite = Data.gemShop[i].buttonImgName;
         GoodsInfo.Goods_BuyButton.pressedSprite = Data.gemShop[i].buttonImgName;
         GoodsInfo.Goods_BuyButton.disabledSprite = Data.gemShop[i].buttonImgName;

         GoodsInfo.txt_Goods_EA.text = "x " + Data.gemShop [i].EA_1;
         GoodsInfo.txt_Goods_Price.text = Global.pUnityIAP.GetPriceTag(Data.gemShop[i].pid).ToString();

         if (i > 0) {
             GoodsInfo.Goods_BonusFlag.SetActive (true);
             GoodsInfo.txt_Goods_Bonus.text = "+" + i * 10 + "%";
         }
         if (i == Data.gemShop.Count - 1) {
             GoodsInfo.Goods_Hottime.SetActive (true);
         }

         if (Data.gemShop [i].bSale) {

             bGemBest = true;

             GoodsInfo.Goods_Discount.SetActive (true);
             GoodsInfo.Goods_Sale.SetActive (true);
             GoodsInfo.txt_Goods_Price.gameObject.SetActive (false);
             GoodsInfo.txt_Goods_Discount.text = Data.gemShop [i].normalPrice + "\n" + Data.gemShop [i].salePrice;
         } else {
             GoodsInfo.Goods_Discount.SetActive (false);
             GoodsInfo.Goods_Sale.SetActive (false);
             GoodsInfo.txt_Goods_Price.gameObject.SetActive (true);
             GoodsInfo.txt_Goods_Timer.gameObject.SetActive (false);
         }

         EventDelegate.Add (GoodsInfo.Goods_BuyButton.onClick, () => {
             BuyGem(GoodsInfo.GoodsNum, info, GoodsInfo.Goods_BuyButton);
         });
     }

     /// <summary>
     /// Updates the special rows after pid is bought: the bought row's button is disabled and
     /// relabelled, and rows the purchase supersedes are hidden. For the package every other row is
     /// hidden, for ad removal the package row, and for the permanent item the one-day and package
     /// rows. The one-day item only disables its own row, using table 7 entry 18.
     /// </summary>
     void CheckSpecialItem(string pid){
         switch (pid) {
             case "stellarfox_item_perfect_package":

                 for(int i = 0; i<Data.specialShop.Count; i++){
                     if(Data.specialShop[i].pid == pid){
                         // The row is found by the SpecialItem name that CreateSpecialGoods gave
                         // it. GameObject.Find only sees active rows, so the bought row must exist
                         // and be active here.
                         GameObject Specialitem = GameObject.Find ("SpecialItem" + i);
                         SpecialItems GoodsInfo = Specialitem.GetComponent<SpecialItems>();

                         GoodsInfo.Goods_BuyButton.enabled = false;
                         GoodsInfo.Goods_BuyButton.GetComponent<UISprite>().spriteName = "Btn_ShopList_Disabled";
                         GoodsInfo.Goods_BuyButton.normalSprite = "Btn_ShopList_Disabled";
                         GoodsInfo.Goods_BuyButton.hoverSprite = "Btn_ShopList_Disabled";
                         GoodsInfo.Goods_BuyButton.pressedSprite = "Btn_ShopList_Disabled";
                         GoodsInfo.Goods_BuyButton.disabledSprite = "Btn_ShopList_Disabled";

                         GoodsInfo.txt_Goods_Price.text = Global.Strings [7] [12];
                         GoodsInfo.txt_Goods_Price.transform.localPosition = new Vector3 (0f, -157f, 0f);
                         GoodsInfo.txt_Goods_Currency.gameObject.SetActive (false);
                     }
                     if (Data.specialShop [i].pid != pid) {
                         if(GameObject.Find("SpecialItem" + i) != null){
                             GameObject.Find("SpecialItem" + i).SetActive(false);
                         }
                     }
                 }
                 break;
             case "stellarfox_item_adremove":

                 for (int i = 0; i < Data.specialShop.Count; i++) {
                     if (Data.specialShop [i].pid == pid) {
                         GameObject Specialitem = GameObject.Find ("SpecialItem" + i);
                         SpecialItems GoodsInfo = Specialitem.GetComponent<SpecialItems>();

                         GoodsInfo.Goods_BuyButton.enabled = false;
                         GoodsInfo.Goods_BuyButton.GetComponent<UISprite>().spriteName = "Btn_ShopList_Disabled";
                         GoodsInfo.Goods_BuyButton.normalSprite = "Btn_ShopList_Disabled";
                         GoodsInfo.Goods_BuyButton.hoverSprite = "Btn_ShopList_Disabled";
                         GoodsInfo.Goods_BuyButton.pressedSprite = "Btn_ShopList_Disabled";
                         GoodsInfo.Goods_BuyButton.disabledSprite = "Btn_ShopList_Disabled";

                         GoodsInfo.txt_Goods_Price.text = Global.Strings [7] [12];
                         GoodsInfo.txt_Goods_Price.transform.localPosition = new Vector3 (0f, -157f, 0f);
                         GoodsInfo.txt_Goods_Currency.gameObject.SetActive (false);
                     }
                     if (Data.specialShop [i].pid == "stellarfox_item_perfect_package") {
                         if(GameObject.Find("SpecialItem" + i) != null){
                             GameObject.Find("SpecialItem" + i).SetActive(false);
                         }
                     }
                 }
                 break;
             case "stellarfox_item_infinity_energy_permanent":

                 for (int i = 0; i < Data.specialShop.Count; i++) {
                     if (Data.specialShop [i].pid == pid) {
                         GameObject Specialitem = GameObject.Find ("SpecialItem" + i);
                         SpecialItems GoodsInfo = Specialitem.GetComponent<SpecialItems>();

                         GoodsInfo.Goods_BuyButton.enabled = false;
                         GoodsInfo.Goods_BuyButton.GetComponent<UISprite>().spriteName = "Btn_ShopList_Disabled";
                         GoodsInfo.Goods_BuyButton.normalSprite = "Btn_ShopList_Disabled";
                         GoodsInfo.Goods_BuyButton.hoverSprite = "Btn_ShopList_Disabled";
                         GoodsInfo.Goods_BuyButton.pressedSprite = "Btn_ShopList_Disabled";
                         GoodsInfo.Goods_BuyButton.disabledSprite = "Btn_ShopList_Disabled";

                         GoodsInfo.txt_Goods_Price.text = Global.Strings [7] [12];
                         GoodsInfo.txt_Goods_Price.transform.localPosition = new Vector3 (0f, -157f, 0f);
                         GoodsInfo.txt_Goods_Currency.gameObject.SetActive (false);
                     }
                     if (Data.specialShop [i].pid == "stellarfox_item_infinity_energy_1day" || Data.specialShop [i].pid == "stellarfox_item_perfect_package") {

                         if (GameObject.Find ("SpecialItem" + i) != null) {
                             GameObject.Find ("SpecialItem" + i).SetActive (false);
                         }
                     }
                 }
                 break;
             case "stellarfox_item_infinity_energy_1day":
                 for (int i = 0; i < Data.specialShop.Count; i++) {
                     if (Data.specialShop [i].pid == pid) {
                         GameObject Specialitem = GameObject.Find ("SpecialItem" + i);
                         SpecialItems GoodsInfo = Specialitem.GetComponent<SpecialItems>();

                         GoodsInfo.Goods_BuyButton.enabled = false;
                         GoodsInfo.Goods_BuyButton.GetComponent<UISprite>().spriteName = "Btn_ShopList_Disabled";
                         GoodsInfo.Goods_BuyButton.normalSprite = "Btn_ShopList_Disabled";
                         GoodsInfo.Goods_BuyButton.hoverSprite = "Btn_ShopList_Disabled";
                         GoodsInfo.Goods_BuyButton.pressedSprite = "Btn_ShopList_Disabled";
                         GoodsInfo.Goods_BuyButton.disabledSprite = "Btn_ShopList_Disabled";

                         GoodsInfo.txt_Goods_Price.text = Global.Strings [7] [18];
                         GoodsInfo.txt_Goods_Price.transform.localPosition = new Vector3 (0f, -157f, 0f);
                         GoodsInfo.txt_Goods_Currency.gameObject.SetActive (false);
                     }
                 }
                 break;
             default:
                 break;
         }

         // Re-enabling the special grid makes it lay out again, closing the gaps left by hidden
         // rows; SpecialGrid is found by name.
         if (GameObject.Find ("ShopPopup(Clone)") != null) {
             GameObject.Find("SpecialGrid").GetComponent<UIGrid> ().enabled = true;
         }
     }

     /// <summary>
     /// Filters the rows before building. The starter pid never gets a row. Ad removal is skipped
     /// once the package is owned, the one-day item once the package or the permanent item is
     /// owned, the permanent item once the package is owned, and the package once ad removal or the
     /// permanent item is owned. Skipped rows still use up their index, so SpecialItem names can
     /// have gaps.
     /// </summary>
     public void CreateSpecialGoods(PopupInformation info, int i){

         switch( Data.specialShop[i].pid ) {
             case "stellarfox_item_starter":
                 return;
             case "stellarfox_item_adremove":
                 if (Data.pData.SICheckPurchased ("stellarfox_item_perfect_package")) {
                     return;
                 }
                 break;
             case "stellarfox_item_infinity_energy_1day":
                 if (Data.pData.SICheckPurchased ("stellarfox_item_perfect_package") || Data.pData.SICheckPurchased ("stellarfox_item_infinity_energy_permanent")) {
                     return;
                 }
                 break;
             case "stellarfox_item_infinity_energy_permanent":
                 if (Data.pData.SICheckPurchased ("stellarfox_item_perfect_package")) {
                     return;
                 }
                 break;
             case "stellarfox_item_perfect_package":
                 if (Data.pData.SICheckPurchased ("stellarfox_item_adremove") || Data.pData.SICheckPurchased ("stellarfox_item_infinity_energy_permanent")) {
                     return;
                 }
                 break;
                 
         }

		GameObject GoodsObject = Instantiate(info.SpecialPanel) as GameObject;
		SpecialItems GoodsInfo = GoodsObject.GetComponent<SpecialItems> ();

		GoodsObject.transform.SetParent(info.ShopSpecialGrid.transform);
		GoodsObject.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
		GoodsObject.transform.localPosition = new Vector3(0f, 0f, 0f);
         info.ShopSpecialGrid.enabled = true;

		GoodsInfo.txt_Goods_Name.bitmapFont = Global.Fonts [Global.Language-1];
		GoodsInfo.txt_Goods_GemEA.bitmapFont = Global.Fonts [Global.Language-1];
		GoodsInfo.txt_Goods_StaminaEA.bitmapFont = Global.Fonts [Global.Language-1];
		GoodsInfo.txt_Goods_SolutionEA.bitmapFont = Global.Fonts [Global.Language-1];
		GoodsInfo.txt_Goods_Price.bitmapFont = Global.Fonts [Global.Language-1];
		GoodsInfo.txt_Goods_Currency.bitmapFont = Global.Fonts [Global.Language-1];
		GoodsInfo.txt_Goods_DiscountPercent.bitmapFont = Global.Fonts [Global.Language-1];
		GoodsInfo.txt_Goods_Discount.bitmapFont = Global.Fonts [Global.Language-1];
		GoodsInfo.txt_Goods_Timer.bitmapFont = Global.Fonts [Global.Language-1];
         GoodsInfo.txt_Limited.bitmapFont = Global.Fonts [Global.Language - 1];
         GoodsInfo.txt_HotItem.bitmapFont = Global.Fonts [Global.Language - 1];

         // With fewer than four entries in Data.specialShop, the row stops forwarding drags to the
         // scroll view.
         if (Data.specialShop.Count < 4) {
             GoodsObject.GetComponent<UIDragScrollView> ().enabled = false;
         }

         // This name lets CheckSpecialItem find the row later with GameObject.Find.
         GoodsObject.name = "SpecialItem" + i;

		GoodsInfo.GoodsNum = i; 
		GoodsInfo.BuyType = Data.specialShop[i].itemType;

		GoodsInfo.Goods_Gem.spriteName = Data.specialShop[i].imgName_1;
		GoodsInfo.Goods_Solution.spriteName = Data.specialShop[i].imgName_2;
		GoodsInfo.Goods_Stamina.spriteName = Data.specialShop[i].imgName_3;

		GoodsInfo.Goods_BuyButton.GetComponent<UISprite>().spriteName = Data.specialShop[i].buttonImgName;
		GoodsInfo.Goods_BuyButton.normalSprite = Data.specialShop[i].buttonImgName;
		GoodsInfo.Goods_BuyButton.hoverSprite = Data.specialShop[i].buttonImgName;
		GoodsInfo.Goods_BuyButton.pressedSprite = Data.specialShop[i].buttonImgName;
		GoodsInfo.Goods_BuyButton.disabledSprite = Data.specialShop[i].buttonImgName;

		GoodsInfo.txt_Goods_GemEA.text = "x " + Data.specialShop [i].EA_1;
		GoodsInfo.txt_Goods_SolutionEA.text = "x " + Data.specialShop [i].EA_2;
		GoodsInfo.txt_Goods_StaminaEA.text = "x " + Data.specialShop [i].EA_3;

         GoodsInfo.txt_Goods_Price.text = Global.pUnityIAP.GetPriceTag(Data.specialShop[i].pid).ToString();
         GoodsInfo.txt_HotItem.text = Global.Strings [7] [19];

		// The bSpecial* flags choose which content icons the row shows; BillingSpecialSuccess uses
		// the same flags to decide what to grant.
		if (Data.specialShop [i].bSpecialAd) {
			GoodsInfo.removeAD.SetActive (true);
		} else {
			GoodsInfo.removeAD.SetActive (false);
		}
		if (Data.specialShop [i].bSpecialGem) {
			GoodsInfo.Goods_Gem.gameObject.SetActive (true);
		} else {
			GoodsInfo.Goods_Gem.gameObject.SetActive (false);
		}
		if (Data.specialShop [i].bSpecialSolution) {
			GoodsInfo.Goods_Solution.gameObject.SetActive (true);
		} else {
			GoodsInfo.Goods_Solution.gameObject.SetActive (false);
		}
		if (Data.specialShop [i].bSpecialStamina) {
			GoodsInfo.Goods_Stamina.gameObject.SetActive (true);
		} else {
			GoodsInfo.Goods_Stamina.gameObject.SetActive (false);
		}

		// Enabling the row's inner grid lays out only the content icons that were left active.
		GoodsInfo.goodsGrid.enabled = true;

		if (Data.specialShop [i].bSale) {

             bSpecialBest = true;

			GoodsInfo.Goods_Discount.SetActive (true);
			GoodsInfo.Goods_Sale.SetActive (true);
			GoodsInfo.txt_Goods_Price.gameObject.SetActive (false);
			GoodsInfo.txt_Goods_Discount.text = Data.specialShop [i].normalPrice + "\n" + Data.specialShop [i].salePrice;
		} else {
			GoodsInfo.Goods_Discount.SetActive (false);
			GoodsInfo.Goods_Sale.SetActive (false);
			GoodsInfo.txt_Goods_Price.gameObject.SetActive (true);
			GoodsInfo.txt_Goods_Timer.gameObject.SetActive (false);
		}

		// Per pid, this sets the name, badge and limited-offer label. An owned item gets a
		// disabled button and a fixed label instead of a buy handler. Only the package shows the
		// discount flag with its saleDiscount percent, and only an unowned package gets the
		// Hottime badge.
		switch (Data.specialShop [i].pid) {
         case "stellarfox_item_adremove":
                 GoodsInfo.txt_Goods_Name.text = Global.Strings [13] [1];
                 GoodsInfo.onlyRemoveAd.SetActive (true);
                 GoodsInfo.Goods_DiscountFlag.SetActive (false);
                 GoodsInfo.txt_Limited.gameObject.SetActive (false);

			if (Data.pData.SICheckPurchased (Data.specialShop [i].pid)) {
				GoodsInfo.Goods_BuyButton.enabled = false;
				GoodsInfo.Goods_BuyButton.GetComponent<UISprite>().spriteName = "Btn_ShopList_Disabled";
				GoodsInfo.Goods_BuyButton.normalSprite = "Btn_ShopList_Disabled";
				GoodsInfo.Goods_BuyButton.hoverSprite = "Btn_ShopList_Disabled";
				GoodsInfo.Goods_BuyButton.pressedSprite = "Btn_ShopList_Disabled";
				GoodsInfo.Goods_BuyButton.disabledSprite = "Btn_ShopList_Disabled";

				GoodsInfo.txt_Goods_Price.text = Global.Strings [7] [12];
                     GoodsInfo.txt_Goods_Price.transform.localPosition = new Vector3 (0f, -157f, 0f);
				GoodsInfo.txt_Goods_Currency.gameObject.SetActive (false);
			} else {
				EventDelegate.Add (GoodsInfo.Goods_BuyButton.onClick, () => {
					BuySpecial(GoodsInfo.GoodsNum, info, GoodsInfo);
				});
			}
             break;
         case "stellarfox_item_infinity_energy_1day":
                 GoodsInfo.txt_Goods_Name.text = Global.Strings [13] [5];
                 GoodsInfo.Infinity_One.SetActive (true);
                 GoodsInfo.Goods_DiscountFlag.SetActive (false);
                 GoodsInfo.txt_Limited.gameObject.SetActive (true);
                 GoodsInfo.txt_Limited.text = Global.Strings [7] [15];


                 if (Data.pData.SICheckPurchased (Data.specialShop [i].pid)) {
                     GoodsInfo.Goods_BuyButton.enabled = false;
                     GoodsInfo.Goods_BuyButton.GetComponent<UISprite>().spriteName = "Btn_ShopList_Disabled";
                     GoodsInfo.Goods_BuyButton.normalSprite = "Btn_ShopList_Disabled";
                     GoodsInfo.Goods_BuyButton.hoverSprite = "Btn_ShopList_Disabled";
                     GoodsInfo.Goods_BuyButton.pressedSprite = "Btn_ShopList_Disabled";
                     GoodsInfo.Goods_BuyButton.disabledSprite = "Btn_ShopList_Disabled";

                     GoodsInfo.txt_Goods_Price.text = Global.Strings [7] [18];
                     GoodsInfo.txt_Goods_Price.transform.localPosition = new Vector3 (0f, -157f, 0f);
                     GoodsInfo.txt_Goods_Currency.gameObject.SetActive (false);
                 } else {
                     EventDelegate.Add (GoodsInfo.Goods_BuyButton.onClick, () => {
                         BuySpecial(GoodsInfo.GoodsNum, info, GoodsInfo);
                     });
                 }
                 break;
         case "stellarfox_item_infinity_energy_permanent":
                 GoodsInfo.txt_Goods_Name.text = Global.Strings [13] [3];
                 GoodsInfo.Infinity_Perm.SetActive (true);
                 GoodsInfo.Goods_DiscountFlag.SetActive (false);
                 GoodsInfo.txt_Limited.gameObject.SetActive (true);
                 GoodsInfo.txt_Limited.text = Global.Strings [7] [16];


                 if (Data.pData.SICheckPurchased (Data.specialShop [i].pid)) {
                     GoodsInfo.Goods_BuyButton.enabled = false;
                     GoodsInfo.Goods_BuyButton.GetComponent<UISprite>().spriteName = "Btn_ShopList_Disabled";
                     GoodsInfo.Goods_BuyButton.normalSprite = "Btn_ShopList_Disabled";
                     GoodsInfo.Goods_BuyButton.hoverSprite = "Btn_ShopList_Disabled";
                     GoodsInfo.Goods_BuyButton.pressedSprite = "Btn_ShopList_Disabled";
                     GoodsInfo.Goods_BuyButton.disabledSprite = "Btn_ShopList_Disabled";

                     GoodsInfo.txt_Goods_Price.text = Global.Strings [7] [12];
                     GoodsInfo.txt_Goods_Price.transform.localPosition = new Vector3 (0f, -157f, 0f);
                     GoodsInfo.txt_Goods_Currency.gameObject.SetActive (false);
                 } else {
                     EventDelegate.Add (GoodsInfo.Goods_BuyButton.onClick, () => {
                         BuySpecial(GoodsInfo.GoodsNum, info, GoodsInfo);
                     });
                 }
                 break;
		case "stellarfox_item_perfect_package":
                 GoodsInfo.txt_Goods_Name.text = Global.Strings [13] [4];
                 GoodsInfo.Infinity_Package.SetActive (true);
                 GoodsInfo.txt_Limited.gameObject.SetActive (true);
                 GoodsInfo.txt_Limited.text = Global.Strings [7] [17];
                 GoodsInfo.Goods_DiscountFlag.SetActive (true);
                 GoodsInfo.txt_Goods_DiscountPercent.text = Data.specialShop [i].saleDiscount + "%\n" + Global.Strings [7] [14];

                 if (Data.pData.SICheckPurchased (Data.specialShop [i].pid)) {
                     GoodsInfo.Goods_BuyButton.enabled = false;
                     GoodsInfo.Goods_BuyButton.GetComponent<UISprite>().spriteName = "Btn_ShopList_Disabled";
                     GoodsInfo.Goods_BuyButton.normalSprite = "Btn_ShopList_Disabled";
                     GoodsInfo.Goods_BuyButton.hoverSprite = "Btn_ShopList_Disabled";
                     GoodsInfo.Goods_BuyButton.pressedSprite = "Btn_ShopList_Disabled";
                     GoodsInfo.Goods_BuyButton.disabledSprite = "Btn_ShopList_Disabled";

                     GoodsInfo.txt_Goods_Price.text = Global.Strings [7] [12];
                     GoodsInfo.txt_Goods_Price.transform.localPosition = new Vector3 (0f, -157f, 0f);
                     GoodsInfo.txt_Goods_Currency.gameObject.SetActive (false);

                     GoodsInfo.Goods_DiscountFlag.SetActive (false);
                 } else {
                     GoodsInfo.Goods_Hottime.SetActive (true);
                     EventDelegate.Add (GoodsInfo.Goods_BuyButton.onClick, () => {
                         BuySpecial(GoodsInfo.GoodsNum, info, GoodsInfo);
                     });
                 }
                 break;
		}
	}

     /// <summary>
     /// Two-step purchase paid in gems. The first call, with Global.bQuestion false, opens
     /// BuyQuestionPopup and sets bQuestion. Its Yes calls back here: the button is disabled, the
     /// sale or normal price is deducted, solutions are added, the data is saved and the reward
     /// shown. Example: with 100 gems, sale price 30 and EA_1 5, gems drop to 70 and item 0 rises
     /// by 5.
     /// </summary>
     public void BuySolution(int goodsNum, PopupInformation info, UIButton button){
         if (Data.solutionShop [goodsNum].bSale) {
             if (Data.pData.GetCash () >= Data.solutionShop [goodsNum].salePrice) {
                 if (Global.bQuestion) {
                     button.enabled = false;
                     Data.pData.UseCash (Data.solutionShop [goodsNum].salePrice);
                     Data.pData.AddItem (0, Data.solutionShop [goodsNum].EA_1);
                     Player_IO.Save ();
                     Global.bQuestion = false;
                     bSolution = true;
                     // The question popup is the top of the list by now, so this closes it through
                     // its own btn_Close; ExitButton also clears bQuestion again.
                     if (SceneManager.GetActiveScene ().name == "GameScene") {
                         ExitButton (GameEngine.loadedObjects [GameEngine.loadedObjects.Count - 1].transform.FindChild ("btn_Close").transform);
                     } else {
                         ExitButton (Global.loadedObjects [Global.loadedObjects.Count - 1].transform.FindChild ("btn_Close").transform);
                     }
                     GetPopup (0, Data.solutionShop [goodsNum].EA_1, 0, true, false);

                     Global.FirebaseLog("Buy", "SaleSolution_" + goodsNum, null);
                 } else {
                     BuyQuestionPopup (1, goodsNum, Data.solutionShop [goodsNum].salePrice, info);
                     Global.bQuestion = true;
                 }
             } else {
                 // A shortage opens GemInfficientPopup at either step, and nothing is charged.
                 GemInfficientPopup ();
             }
         } else {
             if (Data.pData.GetCash () >= Data.solutionShop [goodsNum].normalPrice) {
                 if (Global.bQuestion) {
                     button.enabled = false;
                     Data.pData.UseCash (Data.solutionShop [goodsNum].normalPrice);
                     Data.pData.AddItem (0, Data.solutionShop [goodsNum].EA_1);
                     Player_IO.Save ();
                     Global.bQuestion = false;
                     bSolution = true;
                     if (SceneManager.GetActiveScene ().name == "GameScene") {
                         ExitButton (GameEngine.loadedObjects [GameEngine.loadedObjects.Count - 1].transform.FindChild ("btn_Close").transform);
                     } else {
                         ExitButton (Global.loadedObjects [Global.loadedObjects.Count - 1].transform.FindChild ("btn_Close").transform);
                     }
                     GetPopup (0, Data.solutionShop [goodsNum].EA_1, 0, true, false);

                     Global.FirebaseLog("Buy", "Solution_" + goodsNum, null);
                 } else {
                     BuyQuestionPopup (1, goodsNum, Data.solutionShop [goodsNum].normalPrice, info);
                     Global.bQuestion = true;
                 }
             } else {
                 GemInfficientPopup ();
             }
         }

         // The shop's balance labels refresh on every path, including the question and shortage
         // paths where nothing changed.
         info.GemEA.text = Data.pData.GetCash ().ToString ();
         info.HintEA.text = Data.pData.GetItemCount (0).ToString ();
     }

     /// <summary>
     /// Same two-step flow as BuySolution, but for stamina, with EA_1 cast to short for AddStamina.
     /// While one-day or permanent infinite stamina is active, nothing is bought and StaminaStatus
     /// shows the infinite-stamina notice.
     /// </summary>
     public void BuyStamina(int goodsNum, PopupInformation info, UIButton button){
         if (!Data.pData.IsInfStamina () && !Data.pData.IsPermInfStamina()) {
             if (Data.staminaShop [goodsNum].bSale) {
                 if (Data.pData.GetCash () >= Data.staminaShop [goodsNum].salePrice) {
                     if (Global.bQuestion) {
                         button.enabled = false;
                         Data.pData.UseCash (Data.staminaShop [goodsNum].salePrice);
                         Data.pData.AddStamina ((short)Data.staminaShop [goodsNum].EA_1);
                         Player_IO.Save ();
                         Global.bQuestion = false;
                         bStamina = true;
                         if (SceneManager.GetActiveScene ().name == "GameScene") {
                             ExitButton (GameEngine.loadedObjects [GameEngine.loadedObjects.Count - 1].transform.FindChild ("btn_Close").transform);
                         } else {
                             ExitButton (Global.loadedObjects [Global.loadedObjects.Count - 1].transform.FindChild ("btn_Close").transform);
                         }
                         // Refreshes an open stamina popup's fill. With none open, GameObject.Find
                         // returns null and the resulting exception is swallowed by the empty
                         // catch.
                         try {
                             if (GameObject.Find ("StaminaPopup(Clone)").activeInHierarchy) {
                                 GameObject.Find ("StaminaPopup(Clone)").GetComponent<StaminaTimer> ().StaminaFill ();
                             }
                         } catch {
                         }
                         GetPopup (0, 0, Data.staminaShop [goodsNum].EA_1, true, false);

                         Global.FirebaseLog("Buy", "SaleStamina_" + goodsNum, null);
                     } else {
                         BuyQuestionPopup (2, goodsNum, Data.staminaShop [goodsNum].salePrice, info);
                         Global.bQuestion = true;
                     }
                 } else {
                     GemInfficientPopup ();
                 }
             } else {
                 if (Data.pData.GetCash () >= Data.staminaShop [goodsNum].normalPrice) {
                     if (Global.bQuestion) {
                         button.enabled = false;
                         Data.pData.UseCash (Data.staminaShop [goodsNum].normalPrice);
                         Data.pData.AddStamina ((short)Data.staminaShop [goodsNum].EA_1);
                         Player_IO.Save ();
                         Global.bQuestion = false;
                         bStamina = true;
                         if (SceneManager.GetActiveScene ().name == "GameScene") {
                             ExitButton (GameEngine.loadedObjects [GameEngine.loadedObjects.Count - 1].transform.FindChild ("btn_Close").transform);
                         } else {
                             ExitButton (Global.loadedObjects [Global.loadedObjects.Count - 1].transform.FindChild ("btn_Close").transform);
                         }
                         try {
                             if (GameObject.Find ("StaminaPopup(Clone)").activeInHierarchy) {
                                 GameObject.Find ("StaminaPopup(Clone)").GetComponent<StaminaTimer> ().StaminaFill ();
                             }
                         } catch {
                         }
                         GetPopup (0, 0, Data.staminaShop [goodsNum].EA_1, true, false);

                         Global.FirebaseLog("Buy", "Stamina_" + goodsNum, null);
                     } else {
                         BuyQuestionPopup (2, goodsNum, Data.staminaShop [goodsNum].normalPrice, info);
                         Global.bQuestion = true;
                     }
                 } else {
                     GemInfficientPopup ();
                 }
             }

             info.GemEA.text = Data.pData.GetCash ().ToString ();
             info.StaminaEA.text = Data.pData.GetStamina ().ToString ();
         }else if (Data.pData.IsInfStamina () || Data.pData.IsPermInfStamina()) {
             StaminaStatus ();
		}
     }

     /// <summary>
     /// Real-money purchase. It passes goodsNum and the success and failure callbacks to the IAP
     /// wrapper, with no confirmation step and no gem check; info and button are not read.
     /// </summary>
     public void BuyGem(int goodsNum, PopupInformation info, UIButton button){
         Global.pUnityIAP.Buy_Item (goodsNum, new Global.CALLBACK_INT (BillingSuccess), new Global.CALLBACK_NONE (BillingFailed));
     }

     /// <summary>
     /// Adds the row's EA_1 gems and saves locally before showing the reward, then syncs user data
     /// through the network layer.
     /// </summary>
     public void BillingSuccess(int goodsNum){
         Data.pData.AddCash (Data.gemShop [goodsNum].EA_1);
         Player_IO.Save ();

         bGem = true;
         GetPopup (Data.gemShop [goodsNum].EA_1, 0, 0, true, false);

         Global.pNetwork.SET_USER_DATA ();
     }

     public void BillingFailed(){
         PaymentFailedPopup ();
     }

     /// <summary>
     /// Notice with entry 21; both purchase-failure callbacks show it.
     /// </summary>
     public void PaymentFailedPopup(){
         GameObject PopupObject = Instantiate (noticePopup) as GameObject;
         PopupInformation Info = PopupObject.GetComponent<PopupInformation> ();
         PopupObject.transform.SetParent (UI_Camera);
         PopupObject.transform.localPosition = new Vector3 (0f, 0f, 0f);
         PopupObject.transform.localScale = new Vector3 (1f, 1f, 1f);

         if (SceneManager.GetActiveScene().name == "GameScene") {
             GameEngine.loadedObjects.Add (PopupObject);
         }else{
             Global.loadedObjects.Add (PopupObject);
         }

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language-1];

         PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().text = Global.Strings [0] [7];
         PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().text = Global.Strings [0] [21];

         EventDelegate.Add (Info.btn_Yes.onClick, () => {
             ExitButton(Info.btn_Yes.transform);
         });
     }

     /// <summary>
     /// Passes the row index, the shop info and the row's SpecialItems to the IAP wrapper, which
     /// hands them to the success callback.
     /// </summary>
     public void BuySpecial(int goodsNum, PopupInformation info, SpecialItems GoodsInfo){
         Global.pUnityIAP.Buy_Item_Special (goodsNum, info, GoodsInfo, new Global.CALLBACK_SPECIAL (BillingSpecialSuccess), new Global.CALLBACK_NONE (BillingSpecialFailed));
	}

     /// <summary>
     /// Buys the ad-removal item from outside the shop. It passes null for info and GoodsInfo,
     /// which makes BillingSpecialSuccess skip CheckSpecialItem.
     /// </summary>
     public void RemoveAD(){

         Global.FirebaseLog("RemoveBannerAD", "Clicked", string.Empty);

         for (int i = 0; i < Data.specialShop.Count; i++) {
             if (Data.specialShop [i].pid == "stellarfox_item_adremove") {
                 nRemoveAD = i;
                 break;
             }
         }

         Global.pUnityIAP.Buy_Item_Special (nRemoveAD, null, null, new Global.CALLBACK_SPECIAL (BillingSpecialSuccess), new Global.CALLBACK_NONE (BillingSpecialFailed));
     }

	/// <summary>
	/// Grants each content selected by the row's bSpecial* flags (gems EA_1, solutions EA_2,
	/// stamina EA_3) and sets the matching GetPopup flag. Example: an entry with bSpecialGem and an
	/// EA_1 of 500 adds 500 gems and shows the gem row. The infinity pids then switch on one-day or
	/// permanent infinite stamina.
	/// </summary>
	void BillingSpecialSuccess (int goodsNum, PopupInformation info, SpecialItems GoodsInfo){
		if (Data.specialShop [goodsNum].bSpecialGem) {
			Data.pData.AddCash (Data.specialShop [goodsNum].EA_1);
			bGem = true;
		}
		if (Data.specialShop [goodsNum].bSpecialSolution) {
			Data.pData.AddItem (0, Data.specialShop [goodsNum].EA_2);
			bSolution = true;
		}
		if (Data.specialShop [goodsNum].bSpecialStamina) {
			Data.pData.AddStamina ((short)Data.specialShop [goodsNum].EA_3);
			bStamina = true;
		}

		// Ad removal also records the ad-removal pid as bought, so any entry with bSpecialAd
		// counts as owning ad removal when CreateSpecialGoods filters rows. It then hides the
		// banner object of the current scene (Main, GameScene or LevelSelect) and the ad banner
		// itself.
		if (Data.specialShop [goodsNum].bSpecialAd) {
			Data.pData.BuyGame ();
			Data.pData.SIPurchaseSpcItem ("stellarfox_item_adremove");

             if (SceneManager.GetActiveScene ().name == "Main") {
                 MainScene.BannerAD.SetActive (false);
             } else if (SceneManager.GetActiveScene ().name == "GameScene") {
                 GameObject.Find ("GameEngine").GetComponent<GameEngine> ().BannerAD.SetActive (false);
             } else if (SceneManager.GetActiveScene ().name == "LevelSelect") {
                 LevelManager.BannerAD.SetActive (false);
             }
             Global.pTP_ADMOB.HideBanner ();

			bAd = true;
		}

         switch (Data.specialShop [goodsNum].pid) {
             case "stellarfox_item_infinity_energy_1day":
                 Data.pData.SetInfStamina (true);
                 Data.pData.SIPurchaseSpcItem (Data.specialShop [goodsNum].pid);
                 // Needs an object named Stamina with StaminaUI in the active scene; the same
                 // holds for the other two infinity cases.
                 GameObject.Find ("Stamina").GetComponent<StaminaUI> ().CheckInfinity ();
                 bInfinity_One = true;
                     
                 break;
             case "stellarfox_item_infinity_energy_permanent":
                 Data.pData.PurcPermInfStamina ();
                 Data.pData.SIPurchaseSpcItem (Data.specialShop [goodsNum].pid);
                 GameObject.Find ("Stamina").GetComponent<StaminaUI> ().CheckInfinity ();
                 bInfinity_Perm = true;

                 break;
             case "stellarfox_item_perfect_package":
                 Data.pData.PurcPermInfStamina ();
                 Data.pData.SIPurchaseSpcItem (Data.specialShop [goodsNum].pid);
                 GameObject.Find ("Stamina").GetComponent<StaminaUI> ().CheckInfinity ();
                 bInfinity_Package = true;

                 break;
         }

         GetPopup (Data.specialShop [goodsNum].EA_1, Data.specialShop [goodsNum].EA_2, Data.specialShop [goodsNum].EA_3, true, false);

         // Runs after the grant so the shop rows reflect the new ownership. RemoveAD buys without the shop.
         if (GoodsInfo != null)
             CheckSpecialItem (Data.specialShop [goodsNum].pid);

         // Records the bought pid (again for the cases above that already did), then saves and
         // syncs, after the reward popup is already showing.
         Data.pData.SIPurchaseSpcItem (Data.specialShop [goodsNum].pid);
         Player_IO.Save ();
         Global.pNetwork.SET_USER_DATA ();
     }

     public void BillingSpecialFailed(){
         PaymentFailedPopup ();


	}

     /// <summary>
     /// Shows ShopMenu[0], turns every tab sprite off and resizes it with MakePixelPerfect, then
     /// turns tab 0 on. Tab and menu indices pair up: 0 solution, 1 stamina, 2 gem, 3 special.
     /// </summary>
     public void LevelSolutionTab(PopupInformation info){
		info.ShopMenu [0].SetActive (true);
		info.ShopMenu [1].SetActive (false);
		info.ShopMenu [2].SetActive (false);
         info.ShopMenu[3].SetActive(false);

		for (int i = 0; i < info.ShopTab.Length; i++) {
			info.ShopTab [i].GetComponent<UISprite> ().spriteName = "Btn_ShopTab_Off";
			info.ShopTab [i].normalSprite = "Btn_ShopTab_Off";
			info.ShopTab [i].hoverSprite = "Btn_ShopTab_Off";
			info.ShopTab [i].pressedSprite = "Btn_ShopTab_Off";
             info.ShopTab[i].disabledSprite = "Btn_ShopTab_Off";
			info.ShopTab [i].GetComponent<UISprite> ().MakePixelPerfect ();
		}

		info.ShopTab [0].GetComponent<UISprite> ().spriteName = "Btn_ShopTab_On";
		info.ShopTab [0].normalSprite = "Btn_ShopTab_On";
		info.ShopTab [0].hoverSprite = "Btn_ShopTab_On";
		info.ShopTab [0].pressedSprite = "Btn_ShopTab_On";
         info.ShopTab[0].disabledSprite = "Btn_ShopTab_On";
		info.ShopTab [0].GetComponent<UISprite> ().MakePixelPerfect ();
	}

     /// <summary>
     /// Same switch for the stamina page, index 1.
     /// </summary>
     public void StaminaTab(PopupInformation info){
		info.ShopMenu [0].SetActive (false);
		info.ShopMenu [1].SetActive (true);
		info.ShopMenu [2].SetActive (false);
         info.ShopMenu[3].SetActive(false);

		for (int i = 0; i < info.ShopTab.Length; i++) {
			info.ShopTab [i].GetComponent<UISprite> ().spriteName = "Btn_ShopTab_Off";
			info.ShopTab [i].normalSprite = "Btn_ShopTab_Off";
			info.ShopTab [i].hoverSprite = "Btn_ShopTab_Off";
			info.ShopTab [i].pressedSprite = "Btn_ShopTab_Off";
             info.ShopTab[i].disabledSprite = "Btn_ShopTab_Off";
			info.ShopTab [i].GetComponent<UISprite> ().MakePixelPerfect ();
		}

		info.ShopTab [1].GetComponent<UISprite> ().spriteName = "Btn_ShopTab_On";
		info.ShopTab [1].normalSprite = "Btn_ShopTab_On";
		info.ShopTab [1].hoverSprite = "Btn_ShopTab_On";
		info.ShopTab [1].pressedSprite = "Btn_ShopTab_On";
         info.ShopTab[1].disabledSprite = "Btn_ShopTab_On";
		info.ShopTab [1].GetComponent<UISprite> ().MakePixelPerfect ();
	}

     /// <summary>
     /// Same switch for the gem page, index 2; GemInfficientPopup also calls it on an already open
     /// shop.
     /// </summary>
     public void GemTab(PopupInformation info){
		info.ShopMenu [0].SetActive (false);
		info.ShopMenu [1].SetActive (false);
		info.ShopMenu [2].SetActive (true);
         info.ShopMenu[3].SetActive(false);

		for (int i = 0; i < info.ShopTab.Length; i++) {
			info.ShopTab [i].GetComponent<UISprite> ().spriteName = "Btn_ShopTab_Off";
			info.ShopTab [i].normalSprite = "Btn_ShopTab_Off";
			info.ShopTab [i].hoverSprite = "Btn_ShopTab_Off";
			info.ShopTab [i].pressedSprite = "Btn_ShopTab_Off";
             info.ShopTab[i].disabledSprite = "Btn_ShopTab_Off";
			info.ShopTab [i].GetComponent<UISprite> ().MakePixelPerfect ();
		}

		info.ShopTab [2].GetComponent<UISprite> ().spriteName = "Btn_ShopTab_On";
		info.ShopTab [2].normalSprite = "Btn_ShopTab_On";
		info.ShopTab [2].hoverSprite = "Btn_ShopTab_On";
		info.ShopTab [2].pressedSprite = "Btn_ShopTab_On";
         info.ShopTab[2].disabledSprite = "Btn_ShopTab_On";
		info.ShopTab [2].GetComponent<UISprite> ().MakePixelPerfect ();
	}

     /// <summary>
     /// Same switch for the special page, index 3, which Shop selects first on every opening.
     /// </summary>
     public void SpecialTab(PopupInformation info){
         info.ShopMenu[0].SetActive(false);
         info.ShopMenu[1].SetActive(false);
         info.ShopMenu[2].SetActive(false);
         info.ShopMenu[3].SetActive(true);

         for (int i = 0; i < info.ShopTab.Length; i++) {
             info.ShopTab[i].GetComponent<UISprite>().spriteName = "Btn_ShopTab_Off";
             info.ShopTab[i].normalSprite = "Btn_ShopTab_Off";
             info.ShopTab[i].hoverSprite = "Btn_ShopTab_Off";
             info.ShopTab[i].pressedSprite = "Btn_ShopTab_Off";
             info.ShopTab[i].disabledSprite = "Btn_ShopTab_Off";
             info.ShopTab[i].GetComponent<UISprite>().MakePixelPerfect();
         }

         info.ShopTab[3].GetComponent<UISprite>().spriteName = "Btn_ShopTab_On";
         info.ShopTab[3].normalSprite = "Btn_ShopTab_On";
         info.ShopTab[3].hoverSprite = "Btn_ShopTab_On";
         info.ShopTab[3].pressedSprite = "Btn_ShopTab_On";
         info.ShopTab[3].disabledSprite = "Btn_ShopTab_On";
         info.ShopTab[3].GetComponent<UISprite>().MakePixelPerfect();
     }

     /// <summary>
     /// With infinite stamina, shows a notice with entry 69 instead of the stamina popup. Otherwise
     /// it opens the stamina popup with refill (Shop(2)), watch-ad, buy-infinite and exit buttons.
     /// </summary>
     public void StaminaStatus(){
         if (Data.pData.IsInfStamina () || Data.pData.IsPermInfStamina ()) {
             GameObject PopupObject = Instantiate (noticePopup) as GameObject;
             PopupInformation Info = PopupObject.GetComponent<PopupInformation> ();
             PopupObject.transform.SetParent (UI_Camera);
             PopupObject.transform.localPosition = new Vector3 (0f, 0f, 0f);
             PopupObject.transform.localScale = new Vector3 (1f, 1f, 1f);

             if (SceneManager.GetActiveScene ().name == "GameScene") {
                 GameEngine.loadedObjects.Add (PopupObject);
             } else {
                 Global.loadedObjects.Add (PopupObject);
             }

             PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language - 1];
             PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().bitmapFont = Global.Fonts [Global.Language - 1];

             PopupObject.transform.FindChild ("txt_PopupTitle").GetComponent<UILabel> ().text = Global.Strings [0] [7];
             PopupObject.transform.FindChild ("txt_Description").GetComponent<UILabel> ().text = Global.Strings [0] [69];

             EventDelegate.Add (Info.btn_Yes.onClick, () => {
                 ExitButton (Info.btn_Yes.transform);
             });
         } else {
			bOpenStaminaPopup = true;

             GameObject PopupObject = Instantiate (StaminaPopup) as GameObject;
             PopupInformation Info = PopupObject.GetComponent<PopupInformation> ();
             PopupObject.transform.SetParent (UI_Camera);
             PopupObject.transform.localPosition = new Vector3 (0f, 0f, 0f);
             PopupObject.transform.localScale = new Vector3 (1f, 1f, 1f);

             if (SceneManager.GetActiveScene ().name == "GameScene") {
                 GameEngine.loadedObjects.Add (PopupObject);
             } else {
                 Global.loadedObjects.Add (PopupObject);
             }

             for (int i = 0; i < Info.StaminaStrings.Length; i++) {
                 Info.StaminaStrings [i].bitmapFont = Global.Fonts [Global.Language-1];
             }
             Info.StaminaStrings [0].text = Global.Strings [0] [33];
             Info.StaminaStrings [1].text = Global.Strings [0] [31];
             Info.StaminaStrings [2].text = Global.Strings [0] [32];
             Info.StaminaStrings [3].text = Global.Strings [0] [68];

             EventDelegate.Add (Info.Stamina_btn_Refill.onClick, () => {
                 Shop (2);
             });

             EventDelegate.Add (Info.Stamina_btn_WatchAd.onClick, () => {
                 WatchAdtoStamina (Info.Stamina_btn_WatchAd.gameObject);
             });

             // The close runs before Shop pushes the new popup, so ExitButton pops this stamina
             // popup and not the shop.
             EventDelegate.Add (Info.Stamina_btn_BuyInfinity.onClick, () => {
                 ExitButton(Info.Stamina_btn_Exit.transform);
                 Shop (0);
             });

             EventDelegate.Add (Info.Stamina_btn_Exit.onClick, () => {
                 ExitButton (Info.Stamina_btn_Exit.transform);
             });
         }
     }

	/// <summary>
	/// The ad plays only while stamina is below Data.staminaMax. Otherwise a NoticePopup keyed on
	/// the pressed object's name explains why.
	/// </summary>
	public void WatchAdtoStamina(GameObject pressed){
		if (Data.pData.GetStamina () < Data.staminaMax) {
			Global.pTP_ADMOB.RewardVideoShow (1);
		} else {
			NoticePopup (pressed.gameObject);
		}
	}

     /// <summary>
     /// Shows the area-lock notice. The not-cleared panel and its confirm button appear only when
     /// Data reports chapter index chapter - 1 of the given type as not all cleared. Both buttons
     /// only close the popup.
     /// </summary>
     public void ChapterLock(int chapter, int type){
         GameObject PopupObject = Instantiate (AreaLockPopup) as GameObject;
         PopupInformation Info = PopupObject.GetComponent<PopupInformation> ();
         PopupObject.transform.SetParent (UI_Camera);
         PopupObject.transform.localPosition = new Vector3 (0f, 0f, 0f);
         PopupObject.transform.localScale = new Vector3 (1f, 1f, 1f);

         if (SceneManager.GetActiveScene ().name == "GameScene") {
             GameEngine.loadedObjects.Add (PopupObject);
         } else {
             Global.loadedObjects.Add (PopupObject);
         }

         for (int i = 0; i < Info.AreaLockStrings.Length; i++) {
             Info.AreaLockStrings [i].bitmapFont = Global.Fonts [Global.Language-1];
         }
         Info.AreaLockStrings [0].text = Global.Strings [0] [7];
         Info.AreaLockStrings [1].text = Global.Strings [0] [30];
         Info.AreaLockStrings [2].text = Global.Strings [0] [12];
         Info.AreaLockStrings [3].text = Global.Strings [0] [13];
         Info.AreaLockStrings [4].text = Global.Strings [0] [11];

         if (!Data.pData.isChapterAllClear (chapter - 1, type)) {
             Info.Area_NotClear.SetActive (true);
             Info.Area_btn_Confirm.gameObject.SetActive (true);
         }

         EventDelegate.Add (Info.Area_btn_Exit.onClick, () => {
             ExitButton(Info.Area_btn_Exit.transform);
         });

         EventDelegate.Add (Info.Area_btn_Confirm.onClick, () => {
             ExitButton(Info.Area_btn_Confirm.transform);
         });
     }

     /// <summary>
     /// Grants the reward for ad type 0 (10 gems), 1 (stamina at AddStamina's default amount) or 2
     /// (one solution), after first requesting the next rewarded ad. Each case saves, sets
     /// bViewStaminaAD and the GetPopup flag, refreshes any ad button or popup that is open, and
     /// logs a Reward event.
     /// </summary>
     public void HandleRewardAd(int type){
         Global.pTP_ADMOB.RequestRewardAD();

         switch( type ) {
             case 0:
                 Data.pData.AddCash (10);
                 Player_IO.Save ();

                 // Data.UpdateRewardTime runs only for the gem reward.
                 Data.UpdateRewardTime ();

                 bGem = true;
                 GetPopup (10, 0, 0, false, true);

                 bViewStaminaAD = true;

                 // Outside GameScene, the ad button's alarm is refreshed only while a ShowADPopup
                 // is open and active. In GameScene, GameEngine refreshes its own ad state.
                 if (SceneManager.GetActiveScene ().name != "GameScene") {
                     if (GameObject.Find ("ShowADPopup(Clone)") != null && GameObject.Find ("ShowADPopup(Clone)").activeInHierarchy) {
                         GameObject.Find ("btn_ShowAD").GetComponent<ADButtonAlarm> ().CheckAlarm ();
                     }
                 }else if (SceneManager.GetActiveScene ().name == "GameScene") {
                     GameObject.Find ("GameEngine").GetComponent<GameEngine>().CheckReawrdAD();
                 }

                 Global.FirebaseLog("Reward", "Gem", string.Empty);

                 break;
             case 1:
                 Data.pData.AddStamina ();
                 Player_IO.Save ();

                 // Refreshes an open stamina popup's fill; unlike BuyStamina, this path checks for
                 // null instead of catching.
                 if (GameObject.Find ("StaminaPopup(Clone)") != null) {
				GameObject.Find ("StaminaPopup(Clone)").GetComponent<StaminaTimer> ().StaminaFill ();
                 }

                 bStamina = true;

                 bViewStaminaAD = true;
                // In Main and LevelSelect this needs an active btn_ShowAD object with
                // ADButtonAlarm, or the call throws.
                if (SceneManager.GetActiveScene ().name == "Main" || SceneManager.GetActiveScene().name == "LevelSelect") {
                    GameObject.Find("btn_ShowAD").GetComponent<ADButtonAlarm>().CheckAlarm();
                }
                if (GameObject.Find ("ShowADPopup(Clone)") != null) {
                    ShowADPopupRefresh (GameObject.Find ("ShowADPopup(Clone)").GetComponent<PopupInformation> ());
                }   
                if (GameObject.Find ("LackStamina(Clone)") != null) {
                    ExitButton (GameObject.Find ("LackStamina(Clone)").GetComponent<PopupInformation> ().btn_No.transform);
                }
                 // Opened after that close, since ExitButton pops the top entry of the popup stack.
                 GetPopup (0, 0, 1, false, true);
                 if (SceneManager.GetActiveScene ().name == "GameScene") {
                     GameObject.Find ("GameEngine").GetComponent<GameEngine>().CheckReawrdAD();
                 }

                 Global.FirebaseLog("Reward", "Stamina", string.Empty);

                 break;
             case 2:
                 Data.pData.AddItem (0, 1);
                 Player_IO.Save ();

                 // Records when the hint ad was shown, as DateTime.Now ticks: local time in
                 // 100-nanosecond units.
                 Global.nLastShowHint = DateTime.Now.Ticks;

                 bSolution = true;

                 bViewStaminaAD = true;

                 if (GameObject.Find ("HintADPopup(Clone)") != null) {
                     ExitButton (GameObject.Find ("HintADPopup(Clone)").GetComponent<PopupInformation> ().btn_No.transform);
                 }
                 // Opened after that close, since ExitButton pops the top entry of the popup stack.
                 GetPopup (0, 1, 0, false, true);

                 if (SceneManager.GetActiveScene ().name == "GameScene") {
                     GameObject.Find ("GameEngine").GetComponent<GameEngine>().CheckReawrdAD();
                 }

                 Global.FirebaseLog("Reward", "Solution", string.Empty);

                 break;
         }
     }

     /// <summary>
     /// Pops the top of the list, marks the review as done with Data.ReviewFinish, then fades and
     /// destroys the review popup and opens the store page. Unlike ExitButton, it does not disable
     /// a button or clear Global.bQuestion.
     /// </summary>
     public void ConnectReview(GameObject popup){
         if (SceneManager.GetActiveScene ().name == "GameScene") {
             GameEngine.loadedObjects.RemoveAt (GameEngine.loadedObjects.Count - 1);
         } else {
             Global.loadedObjects.RemoveAt (Global.loadedObjects.Count - 1);
         }

         Data.ReviewFinish ();

         popup.GetComponent<TweenAlpha> ().from = 1f;
         popup.GetComponent<TweenAlpha> ().to = 0f;
         popup.GetComponent<TweenAlpha> ().duration = 0.2f;
         popup.GetComponent<TweenAlpha> ().ResetToBeginning ();
         popup.GetComponent<TweenAlpha> ().enabled = true;

         Destroy (popup, 0.2f);

         Application.OpenURL ("https://play.google.com/store/apps/details?id=com.brisavio.stellarfox");
     }

     /// <summary>
     /// popup is not read, so the update notice stays open while the store page opens.
     /// </summary>
     public void ConnectUpdatePage(Transform popup){
         Application.OpenURL ("https://play.google.com/store/apps/details?id=com.brisavio.stellarfox");
     }

     /// <summary>
     /// Rewarded-ad offer screen, whose gem button always plays video 0. The stamina button has
     /// four states: infinite stamina (grey, disabled, entry 70); ad not loaded (table 7 entry 6,
     /// alarm off, new ad requested); stamina full (grey, disabled, entry 59); otherwise blue and
     /// enabled, with icon and alarm.
     /// </summary>
     public void ADPopup(){
         GameObject Popup = Instantiate (ShowADPopup) as GameObject;
         PopupInformation Info = Popup.GetComponent<PopupInformation> ();
         Popup.transform.SetParent (UI_Camera);
         Popup.transform.localPosition = new Vector3 (0f, 0f, 0f);
         Popup.transform.localScale = new Vector3 (1f, 1f, 1f);

         if (SceneManager.GetActiveScene().name == "GameScene") {
             GameEngine.loadedObjects.Add (Popup);
         } else {
             Global.loadedObjects.Add (Popup);
         }

         Info.ShowAD_Title.bitmapFont = Global.Fonts [Global.Language-1];
         Info.ShowAD_Description.bitmapFont = Global.Fonts [Global.Language-1];
         Info.ShowAD_GetGem.bitmapFont = Global.Fonts [Global.Language-1];
         Info.ShowAD_GetStamina.bitmapFont = Global.Fonts [Global.Language-1];
         Info.ShowAD_ButtonText_Stamina.bitmapFont = Global.Fonts [Global.Language-1];

         Info.ShowAD_Title.text = Global.Strings [7] [7];
         Info.ShowAD_Description.text = Global.Strings [0] [57];

         if (Data.pData.IsInfStamina () || Data.pData.IsPermInfStamina()) {
             Info.ShowAD_ButtonText_Stamina.text = Global.Strings [0] [70];
             Info.ShowAD_StaminaAD_Icon.SetActive (false);
             Info.ShowAD_ButtonText_Stamina.transform.localPosition = new Vector3 (0f, 0f, 0f);
             Info.ShowAD_StaminaADButton.enabled = false;
             Info.ShowAD_StaminaADButton.GetComponent<UISprite> ().spriteName = "Btn_Gray";
             Info.ShowAD_StaminaADButton.normalSprite = "Btn_Gray";
             Info.ShowAD_StaminaADButton.disabledSprite = "Btn_Gray";
             Info.ShowAD_StaminaADButton.pressedSprite = "Btn_Gray";
             Info.ShowAD_StaminaADButton.hoverSprite = "Btn_Gray";

             Info.ShowAD_StaminaADButton.transform.FindChild ("img_Alarm").gameObject.SetActive (false);
         } else {
             if (!Global.pTP_ADMOB.RewardVideoIsLoaded ()) {
                 Info.ShowAD_ButtonText_Stamina.text = Global.Strings [7] [6];
                 Info.ShowAD_StaminaADButton.transform.FindChild ("img_Alarm").gameObject.SetActive (false);
                 Global.pTP_ADMOB.RequestRewardAD ();
             } else {
                 if (Data.pData.GetStamina () >= Data.staminaMax) {
                     Info.ShowAD_ButtonText_Stamina.text = Global.Strings [0] [59];
                     Info.ShowAD_StaminaAD_Icon.SetActive (false);
                     Info.ShowAD_ButtonText_Stamina.transform.localPosition = new Vector3 (0f, 0f, 0f);
                     Info.ShowAD_StaminaADButton.enabled = false;
                     Info.ShowAD_StaminaADButton.GetComponent<UISprite> ().spriteName = "Btn_Gray";
                     Info.ShowAD_StaminaADButton.normalSprite = "Btn_Gray";
                     Info.ShowAD_StaminaADButton.disabledSprite = "Btn_Gray";
                     Info.ShowAD_StaminaADButton.pressedSprite = "Btn_Gray";
                     Info.ShowAD_StaminaADButton.hoverSprite = "Btn_Gray";
                     Info.ShowAD_StaminaADButton.transform.FindChild ("img_Alarm").gameObject.SetActive (false);
                 } else {
                     Info.ShowAD_ButtonText_Stamina.text = Global.Strings [7] [6];
                     Info.ShowAD_StaminaAD_Icon.SetActive (true);
                     // The text moves 30 units right to make room for the stamina icon; the grey
                     // states set it back to 0.
                     Info.ShowAD_ButtonText_Stamina.transform.localPosition = new Vector3 (30f, 0f, 0f);
                     Info.ShowAD_StaminaADButton.enabled = true;
                     Info.ShowAD_StaminaADButton.GetComponent<UISprite> ().spriteName = "Btn_Blue";
                     Info.ShowAD_StaminaADButton.normalSprite = "Btn_Blue";
                     Info.ShowAD_StaminaADButton.disabledSprite = "Btn_Blue";
                     Info.ShowAD_StaminaADButton.pressedSprite = "Btn_Blue";
                     Info.ShowAD_StaminaADButton.hoverSprite = "Btn_Blue";
                     Info.ShowAD_StaminaADButton.transform.FindChild ("img_Alarm").gameObject.SetActive (true);
                 }
             }
         }

         Global.FirebaseLog("Popup", "Television", string.Empty);

         EventDelegate.Add (Info.ShowAD_GemADButton.onClick, () => {
             Global.pTP_ADMOB.RewardVideoShow(0);
         });

         // After the play attempt, the button state is recomputed at once; a finished stamina ad
         // refreshes it again through HandleRewardAd.
         EventDelegate.Add (Info.ShowAD_StaminaADButton.onClick, () => {
             WatchAdtoStamina(Info.ShowAD_StaminaADButton.gameObject);
             ShowADPopupRefresh (Info);
         });

         EventDelegate.Add (Info.ShowAD_ExitButton.onClick, () => {
             ExitButton(Info.ShowAD_ExitButton.transform);
         });
     }

     /// <summary>
     /// Repeats ADPopup's non-infinite branches, so the stamina button follows ad availability and
     /// the stamina count. It has no infinite-stamina branch.
     /// </summary>
     public void ShowADPopupRefresh(PopupInformation Info){
         if (!Global.pTP_ADMOB.RewardVideoIsLoaded ()) {
             Info.ShowAD_ButtonText_Stamina.text = Global.Strings [7] [6];
             Info.ShowAD_StaminaADButton.transform.FindChild ("img_Alarm").gameObject.SetActive (false);
             Global.pTP_ADMOB.RequestRewardAD ();
         } else {
             if (Data.pData.GetStamina () >= Data.staminaMax) {
                 Info.ShowAD_ButtonText_Stamina.text = Global.Strings [0] [59];
                 Info.ShowAD_StaminaAD_Icon.SetActive (false);
                 Info.ShowAD_ButtonText_Stamina.transform.localPosition = new Vector3 (0f, 0f, 0f);
                 Info.ShowAD_StaminaADButton.enabled = false;
                 Info.ShowAD_StaminaADButton.GetComponent<UISprite> ().spriteName = "Btn_Gray";
                 Info.ShowAD_StaminaADButton.normalSprite = "Btn_Gray";
                 Info.ShowAD_StaminaADButton.disabledSprite = "Btn_Gray";
                 Info.ShowAD_StaminaADButton.pressedSprite = "Btn_Gray";
                 Info.ShowAD_StaminaADButton.hoverSprite = "Btn_Gray";
                 Info.ShowAD_StaminaADButton.transform.FindChild ("img_Alarm").gameObject.SetActive (false);
             } else {
                 Info.ShowAD_ButtonText_Stamina.text = Global.Strings [7] [6];
                 Info.ShowAD_StaminaAD_Icon.SetActive (true);
                 Info.ShowAD_ButtonText_Stamina.transform.localPosition = new Vector3 (30f, 0f, 0f);
                 Info.ShowAD_StaminaADButton.enabled = true;
                 Info.ShowAD_StaminaADButton.GetComponent<UISprite> ().spriteName = "Btn_Blue";
                 Info.ShowAD_StaminaADButton.normalSprite = "Btn_Blue";
                 Info.ShowAD_StaminaADButton.disabledSprite = "Btn_Blue";
                 Info.ShowAD_StaminaADButton.pressedSprite = "Btn_Blue";
                 Info.ShowAD_StaminaADButton.hoverSprite = "Btn_Blue";
                 Info.ShowAD_StaminaADButton.transform.FindChild ("img_Alarm").gameObject.SetActive (true);
             }
         }
     }

     /// <summary>
     /// Shows a promotion image chosen by language: Language 1 uses the Kr sprite, all others the
     /// En sprite. Tapping the image closes the notice before Shop(0) opens the special tab, so the
     /// pop hits this notice. The check box toggles the do-not-ask setting.
     /// </summary>
     public void UpdateNoticePopup(){
         GameObject Popup = Instantiate (UpdateNotice) as GameObject;
         PopupInformation Info = Popup.GetComponent<PopupInformation> ();
         Popup.transform.SetParent (UI_Camera);
         Popup.transform.localPosition = new Vector3 (0f, 0f, 0f);
         Popup.transform.localScale = new Vector3 (1f, 1f, 1f);

         Info.UpdateNotice_Ask.bitmapFont = Global.Fonts [Global.Language-1];
         Info.UpdateNotice_Ask.text = Global.Strings [0] [61];

         if (SceneManager.GetActiveScene().name == "GameScene") {
             GameEngine.loadedObjects.Add (Popup);
         } else {
             Global.loadedObjects.Add (Popup);
         }

         if (Global.Language == 1) {
             Info.UpdateNotice_Img.sprite2D = Info.UpdateNotice_Kr;
         } else {
             Info.UpdateNotice_Img.sprite2D = Info.UpdateNotice_En;
         }

         EventDelegate.Add (Info.UpdateNotice_Img.GetComponent<UIButton>().onClick, () => {
             ExitButton(Info.UpdateNotice_Exit.transform);
             Shop (0);
         });

         EventDelegate.Add (Info.UpdateNotice_CheckButton.onClick, () => {
             DoNotAskToday(Info.UpdateNotice_CheckButton.transform);
         });

         EventDelegate.Add (Info.UpdateNotice_Exit.onClick, () => {
             ExitButton(Info.UpdateNotice_Exit.transform);
         });
     }


     /// <summary>
     /// Toggles Global.bDoNotAsk, shows the Check child to match, and stores the value under
     /// DoNotAsk as "True" or "False". This method does not track how long ago the box was checked.
     /// </summary>
     public void DoNotAskToday(Transform button){
         Global.bDoNotAsk = !Global.bDoNotAsk;
         button.transform.FindChild ("Check").gameObject.SetActive (Global.bDoNotAsk);
         PlayerPrefs.SetString ("DoNotAsk", Global.bDoNotAsk.ToString ());
     }

     /// <summary>
     /// The watch button plays rewarded video 2. HandleRewardAd's case 2 later closes this popup
     /// through its btn_No and shows the solution reward.
     /// </summary>
     public void HintAD(){
         GameObject Popup = Instantiate (HintADPopup) as GameObject;
         PopupInformation Info = Popup.GetComponent<PopupInformation> ();
         Popup.transform.SetParent (UI_Camera);
         Popup.transform.localPosition = new Vector3 (0f, 0f, 0f);
         Popup.transform.localScale = new Vector3 (1f, 1f, 1f);

         if (SceneManager.GetActiveScene().name == "GameScene") {
             GameEngine.loadedObjects.Add (Popup);
         } else {
             Global.loadedObjects.Add (Popup);
         }

         Info.HintAD_Title.bitmapFont = Global.Fonts [Global.Language-1];
         Info.HintAD_Descript.bitmapFont = Global.Fonts [Global.Language-1];

         Info.HintAD_Title.text = Global.Strings [0] [71];
         Info.HintAD_Descript.text = Global.Strings[0][72];

         EventDelegate.Add (Info.HintAD_btn_WatchAd.onClick, () => {
             Global.pTP_ADMOB.RewardVideoShow(2);
         });

         EventDelegate.Add (Info.btn_No.onClick, () => {
             ExitButton(Info.btn_No.transform);
         });
     }

     /// <summary>
     /// Closes the top popup (in GameScene only when it is a NoticePopup clone), then shows the
     /// special tab of an active shop or opens Shop(0). Destroy is given a 0.2 s delay, so the
     /// entry is still valid while its fade is set up; it is popped last.
     /// </summary>
     public void RemoveBannerAD(){
         if (SceneManager.GetActiveScene ().name == "GameScene") {
             if (GameEngine.loadedObjects [GameEngine.loadedObjects.Count - 1].name == "NoticePopup(Clone)") {
                 Destroy (GameEngine.loadedObjects [GameEngine.loadedObjects.Count - 1].gameObject, 0.2f);

                 GameEngine.loadedObjects [GameEngine.loadedObjects.Count - 1].GetComponent<TweenAlpha> ().from = 1f;
                 GameEngine.loadedObjects [GameEngine.loadedObjects.Count - 1].GetComponent<TweenAlpha> ().to = 0f;
                 GameEngine.loadedObjects [GameEngine.loadedObjects.Count - 1].GetComponent<TweenAlpha> ().duration = 0.2f;
                 GameEngine.loadedObjects [GameEngine.loadedObjects.Count - 1].GetComponent<TweenAlpha> ().ResetToBeginning ();
                 GameEngine.loadedObjects [GameEngine.loadedObjects.Count - 1].GetComponent<TweenAlpha> ().enabled = true;

                 GameEngine.loadedObjects.RemoveAt (GameEngine.loadedObjects.Count - 1);
             }
         } else {
             Destroy (Global.loadedObjects [Global.loadedObjects.Count - 1].gameObject, 0.2f);

             Global.loadedObjects [Global.loadedObjects.Count - 1].GetComponent<TweenAlpha> ().from = 1f;
             Global.loadedObjects [Global.loadedObjects.Count - 1].GetComponent<TweenAlpha> ().to = 0f;
             Global.loadedObjects [Global.loadedObjects.Count - 1].GetComponent<TweenAlpha> ().duration = 0.2f;
             Global.loadedObjects [Global.loadedObjects.Count - 1].GetComponent<TweenAlpha> ().ResetToBeginning ();
             Global.loadedObjects [Global.loadedObjects.Count - 1].GetComponent<TweenAlpha> ().enabled = true;

             Global.loadedObjects.RemoveAt (Global.loadedObjects.Count - 1);
         }

         // If a shop clone exists but is inactive, neither branch runs, and no shop is shown.
         if (GameObject.Find ("ShopPopup(Clone)") != null) {
             if (GameObject.Find ("ShopPopup(Clone)").activeInHierarchy) {
                 SpecialTab (GameObject.Find ("ShopPopup(Clone)").GetComponent<PopupInformation> ());
             }
         } else {
             Shop (0);
         }

         Global.FirebaseLog("RemoveBannerAD", "Clicked", string.Empty);
     }
}
