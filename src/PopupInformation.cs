/*
 * Holds the widget references for the game's popups and has no methods of its own. Fields are
 * grouped by prefix into popup sections. These are settings with its profile, option, language,
 * story and share subpanels, ad offers, account linking, area unlock, stamina, shop tabs and
 * goods, low-stamina offers, the update notice, the hint ad and chapter rewards. As public fields
 * of a MonoBehaviour they are serialized by Unity and assigned on the scene object, so renaming
 * one drops its stored reference.
 */
using UnityEngine;

public class PopupInformation : MonoBehaviour {
	/// <summary>
	/// Buttons and labels shared by simple confirm and exit popups, including the promotion buttons
	/// and the ad object shown on exit.
	/// </summary>
	public UIButton btn_Yes;
	public UIButton btn_No;
	public UIButton btn_AD;
	public UILabel txt_AD;
	public GameObject Exit_Ads;
	public UIButton Exit_Promotion_1;
	public UIButton Exit_Promotion_2;
	public UILabel txt_Desript;

	/// <summary>
	/// The initializer gives five empty slots, and an array saved with the scene replaces it.
	/// </summary>
	public UISprite[] staminaStatus = new UISprite[5];
	public GameObject Item;
	public GameObject[] Items;

	public UIGrid ItemGrid;		
	public UILabel txt_Item_Descript;
	
	/// <summary>
	/// Settings section. Its buttons are split into subpanels by the marker comments below, and
	/// SettingMenu further down holds the menu objects.
	/// </summary>
	public UILabel Setting_txt_Title;
	public GameObject LikeFacebook;
	public GameObject ShareReward;
	public UIButton Setting_btn_Profile;
	public UIButton Setting_btn_Setting;
	public UIButton Setting_btn_Contact;
	public UIButton Setting_btn_Facebook;
	public UIButton Setting_btn_EveryPlay;
	public UIButton Setting_btn_Share;
	public UIButton Setting_btn_GooglePlay;
	public UIButton Setting_btn_Exit;
	///profile
	public UIButton Setting_btn_LoginFacebook;
	public UIButton Setting_btn_SetUserName;
	public UIButton Setting_btn_ProfileBack;
	///option
	public UIButton Setting_btn_BGM;
	public UIButton Setting_btn_SFX;
	public UIButton Setting_btn_Record;
	public UIButton Setting_btn_Language;
	public UIButton Setting_btn_Restore;
	public UIButton Setting_btn_Push;
	public UIButton Setting_btn_FacebookSign;
	public UIButton Setting_btn_Google;
	public UIButton Setting_btn_Credit;
	public UIButton Setting_btn_Prologue;
	public UIButton Setting_btn_OptionBack;
	///lang
	public UIButton Setting_btn_LanguageClose;
	///Prologue
	public UIButton Setting_btn_StoryClose;
	///Share
	public UIButton Setting_btn_ShareBack;
	public UIButton Setting_btn_ShareFacebook;
	public UIButton Setting_btn_ShareTwitter;
	public UIButton Setting_btn_ShareInstagram;
	public UIButton Setting_btn_ShareEtc;
	public UIButton Setting_btn_Quality_High;
	public UIButton Setting_btn_Quality_Medium;
	public UIButton Setting_btn_Quality_Low;
	public UILabel Setting_txt_UserInformation;
	public UILabel Setting_txt_Language;
	public UILabel Setting_txt_ProfileID;
	public UILabel Setting_txt_Version;
	public UIButton[] Setting_btn_Languages;
	
	/// <summary>
	/// ShowAD_ group: two offer buttons with their icons, labels for each reward and button text,
	/// and an exit button.
	/// </summary>
	public UILabel ShowAD_Title;
	public UIButton ShowAD_GemADButton;
	public UIButton ShowAD_StaminaADButton;
	public UIButton ShowAD_ExitButton;
	public UILabel ShowAD_Description;
	public UILabel ShowAD_GetGem;
	public UILabel ShowAD_GetStamina;
	public UILabel ShowAD_ButtonText_Stamina;
	public UILabel ShowAD_ButtonText_Gem;
	public GameObject ShowAD_GemAD_Icon;
	public GameObject ShowAD_StaminaAD_Icon;

	/// <summary>
	/// LinkAccount_ group: a yes/no pair with a label for each button and two description labels.
	/// </summary>
	public UIButton LinkAccount_btn_Yes;
	public UIButton LinkAccount_btn_No;
	public UILabel LinkAccount_txt_Description_1;
	public UILabel LinkAccount_txt_Description_2;
	public UILabel LinkAccount_txt_Yes;
	public UILabel LinkAccount_txt_No;
	
	/// <summary>
	/// Area_ group: three buttons, a label for the gem requirement and two GameObjects shown or
	/// hidden as a whole.
	/// </summary>
	public UIButton Area_btn_Unlock;
	public UIButton Area_btn_Confirm;
	public UIButton Area_btn_Exit;
	public UILabel Area_txt_RequireGem;
	public GameObject Area_NotClear;
	public GameObject Area_NotEnoughStar;
	
	/// <summary>
	/// Stamina_ group: refill, ad, infinite-stamina and exit buttons, plus a timer and count labels
	/// for gems, hints and stamina.
	/// </summary>
	public UIButton Stamina_btn_Refill;
	public UIButton Stamina_btn_WatchAd;
	public UIButton Stamina_btn_BuyInfinity;
	public GameObject AvailableBuy_Textbox;
	public UIButton Stamina_btn_Exit;
	public GameObject OverStamina;
	public UILabel txt_Timer;
	public UILabel GemEA;
	public UILabel HintEA;
	public UILabel StaminaEA;
	
	/// <summary>
	/// Shop section: ShopTab buttons pair with the ShopMenu objects, and SettingMenu sits beside
	/// them.
	/// </summary>
	public UILabel Shop_txt_Title;
	public UIButton Shop_btn_Exit;
	public GameObject[] ShopMenu;
	public UIButton[] ShopTab;
	public GameObject[] SettingMenu;
	public GameObject RestoreButton;
	public GameObject Restored;
	public GameObject Gem;

	public UIButton BGMButton;
	public UIButton SFXButton;
	public UIButton RecordingButton;

	/// <summary>
	/// Labels for the play statistics.
	/// </summary>
	public UILabel totalRetry;
	public UILabel totalGetStars;
	public UILabel totalClearStage;
	public UILabel totalPlayTime;
	public UIButton buyRemoveAD;

	/// <summary>
	/// Label arrays for the text of each section, one array per section.
	/// </summary>
	public UILabel[] SettingStrings;
	public UILabel[] SettingStrings_2;
	public UILabel[] BaseStrings;
	public UILabel[] StaminaStrings;
	public UILabel[] ShopStrings;
	public UILabel[] AreaLockStrings;


	/// <summary>
	/// Each goods category pairs an array of entry transforms with the UIGrid that lays them out.
	/// </summary>
	public Transform[] ShopSpecialGoods;
	public Transform[] ShopSolutionGoods;
	public Transform[] ShopGemGoods;
	public Transform[] ShopStaminaGoods;
	public UIGrid ShopSpecialGrid;
	public UIGrid ShopSolutionGrid;
	public UIGrid ShopGemGrid;
	public UIGrid ShopStaminaGrid;
	public GameObject GoodsPanel;
	public GameObject SpecialPanel;

	/// <summary>
	/// LackStamina_ group: labels and buttons for each offer, arranged by Lackstamina_Grid.
	/// </summary>
	public UILabel LackStamina_Title;
	public UILabel LackStamina_Description_1;
	public UILabel LackStamina_Description_2;
	public UILabel LackStamina_Timer;
	public UILabel LackStamina_Text_Share;
	public UILabel LackStamina_Text_Like;
	public UILabel LackStamina_Text_Shop;
	public UILabel LackStamina_Text_AD;
	public UIButton LackStamina_btn_Share;
	public UIButton LackStamina_btn_Like;
	public UIButton LackStamina_btn_Shop;
	public UIButton LackStamina_btn_AD;
	public UIButton LackStamina_btn_ShopInfinity;
	public UIGrid Lackstamina_Grid;

	/// <summary>
	/// UpdateNotice_Img is a UI2DSprite, which shows a Sprite such as the two below, one per
	/// suffix.
	/// </summary>
	public UI2DSprite UpdateNotice_Img;
	public Sprite UpdateNotice_Kr;
	public Sprite UpdateNotice_En;
	public UIButton UpdateNotice_Exit;
	public UIButton UpdateNotice_CheckButton;
	public UILabel UpdateNotice_Ask;
	
	/// <summary>
	/// HintAD_ group: title, description and the watch-ad button.
	/// </summary>
	public UILabel HintAD_Title;
	public UILabel HintAD_Descript;
	public UIButton HintAD_btn_WatchAd;

	/// <summary>
	/// Chapter reward display: reward objects, a progress sprite, a star-total label and the story
	/// controls.
	/// </summary>
	public GameObject ChapterReward_Gem;
	public GameObject ChapterReward_Solution;
	public UISprite RewardProgress;
	public UILabel Total_Star;
	public GameObject Story;
	public UILabel txt_ViewStory;
	public UIButton btn_ViewStory;
	

}
