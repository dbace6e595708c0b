// The array sizes that the popup prefabs hold (set in their inspector) and that the scripts index by number.
// Resources makes each prefab a placeholder on first load; this sizes its arrays before PopupManager loads it.
using UnityEngine;

public static class Prefabs
{
	static PopupInformation Popup(string name) => Resources.Load<GameObject>("Prefabs/Popups/" + name).GetComponent<PopupInformation>();

	public static void Build()
	{
		// GameScene's objects (StartPreLoad loads them by Global's field names): the fox carries its script on the
		// fox's layer 10 (clones get 8), its item auras are hidden until picked up and the magnet's pulls stars, and
		// Player.cs knows some objects by other names.
		var fox = Resources.Load<Player>("Prefabs/Objects/Player");
		fox.gameObject.layer = 10;
		fox.magnetEffect.GetComponent<Magnet>();
		fox.magnetEffect.SetActive(false);
		fox.shieldEffect = fox.transform.Find("Shield").gameObject;   // ShieldTimer hides it by this name
		fox.shieldEffect.SetActive(false);
		foreach (var (field, name) in new[] { ("Spike", "Spikes"), ("AirSpike", "AirSpikes"), ("AngleSpike", "AngleSpikes"),
			("Warp_In", "WarpEnter"), ("Warp_Out", "WarpOut") })
			Resources.Load<GameObject>("Prefabs/Objects/" + field).name = name;
		// Every map object has a collider and the Destroy script (the editor's eraser and links), and a name without
		// '_': Destroy reads the type code after the first '_' of "Name(Clone)_code".
		foreach (var field in typeof(Global).GetFields())
			if (field.FieldType == typeof(Transform))
			{
				var prefab = Resources.Load<GameObject>("Prefabs/Objects/" + field.Name);
				prefab.name = prefab.name.Replace("_", "");
				prefab.AddComponent<BoxCollider2D>();
				prefab.AddComponent<Destroy>();
			}

		var stamina = Popup("StaminaPopup");
		stamina.GetComponent<StaminaTimer>();   // the scripts that a prefab carries beside its PopupInformation
		Popup("LackStamina").GetComponent<LackStaminaTimer>();
		Popup("UpdateNoticePopup").GetComponent<UpdateNotice>();
		Scenes.Elements<UILabel>(stamina, "StaminaStrings", 4);
		var shop = Popup("ShopPopup");
		Scenes.Elements<GameObject>(shop, "ShopMenu", 4);      // hint, stamina, gem, special
		// Marks that the code only ever shows start hidden: the tabs' sale badges, the cards' hot-time flags and
		// package marks, the received items.
		foreach (var tab in Scenes.Elements<UIButton>(shop, "ShopTab", 4)) tab.transform.Find("img_Best").gameObject.SetActive(false);
		shop.GoodsPanel.GetComponent<ShopGoods>().Goods_Hottime.SetActive(false);
		var special = shop.SpecialPanel.GetComponent<SpecialItems>();
		foreach (var mark in new[] { special.Goods_Hottime, special.onlyRemoveAd, special.Infinity_One, special.Infinity_Perm, special.Infinity_Package })
			mark.SetActive(false);
		Scenes.Elements<Transform>(shop, "ShopGemGoods", 1);   // the ad slot before the gem cards
		shop.ShopSpecialGrid.name = "SpecialGrid";             // CheckSpecialItem finds it by this name
		var live = shop.GetComponent<ShopInformationUpdate>();   // keeps the shop's counts live
		live.gem = shop.GemEA;
		live.solution = shop.HintEA;
		live.stamina = shop.StaminaEA;
		Popup("AreaLockPopup").GetComponent<GoodsEAUpdate>();
		foreach (var item in Scenes.Elements<GameObject>(Popup("GetPopup"), "Items", 6))   // gem, hint, stamina, ad removal, 1-day, permanent
			item.SetActive(false);
		Scenes.Elements<UILabel>(Popup("AreaLockPopup"), "AreaLockStrings", 5);
		var settings = Popup("SettingPopup");
		Scenes.Elements<UILabel>(settings, "SettingStrings_2", 16);
		Scenes.Elements<UIButton>(settings, "Setting_btn_Languages", 2);
		// Menus 1-5 (profile, options, share, language, story list) start hidden; PopupManager.StoryScene
		// knows the story list by its name.
		var menus = Scenes.Elements<GameObject>(settings, "SettingMenu", 6);
		for (int i = 1; i < menus.Length; i++) menus[i].SetActive(false);
		menus[5].name = "StoryChapters";
		// SetGraphicQuality and ShareToSocial tell their buttons by name.
		settings.Setting_btn_Quality_Low.name = "Resolution_Low";
		settings.Setting_btn_Quality_Medium.name = "Resolution_Medium";
		settings.Setting_btn_Quality_High.name = "Resolution_High";
		foreach (var share in new[] { settings.Setting_btn_ShareFacebook, settings.Setting_btn_ShareTwitter, settings.Setting_btn_ShareInstagram, settings.Setting_btn_ShareEtc })
			share.name = share.name.Replace("Setting_", "");
		// The options page paints the sound toggles by these fields; PromotionLink tells the exit popup's links by name.
		settings.BGMButton = settings.Setting_btn_BGM;
		settings.SFXButton = settings.Setting_btn_SFX;
		var exit = Popup("ExitPopup");
		exit.Exit_Promotion_1.name = "btn_Promotion_1";
		exit.Exit_Promotion_2.name = "btn_Promotion_2";
	}
}
