using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Assets.Scripts;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
	// The economy from the host's start against the server stand-in: stamina, the shop, purchases with gems and
	// money, reward ads, chapter rewards, share/like rewards and the review prompt.
	public class EconomyTests
	{
		const string Shop = "UI_Camera/ShopPopup(Clone)/";
		string folder;

		// Starts the game to Main: on a new save made by `save` (a player past the prologue; `xml` then sets saved
		// fields by name), or with no `save` on the save that the last start left (a restart).
		void Start(Action<PlayerData> save = null, params (string field, string value)[] xml)
		{
			if (save == null)
				Do("quit");
			folder = Fresh(save == null ? folder : null, () =>
			{
				if (save == null) return;
				Data.pData = new PlayerData();
				foreach (int[] chapter in Global.chapterLevelCount) Data.pData.AddChapter(chapter, 0);
				save(Data.pData);
				Player_IO.Save();
				string saved = PlayerPrefs.GetString("PlayerData");
				foreach (var (field, value) in xml) saved = Regex.Replace(saved, $"<{field}>[^<]*<", $"<{field}>{value}<");
				PlayerPrefs.SetString("PlayerData", saved);
				PlayerPrefs.SetInt("bFinishPrologue", 1);
				PlayerPrefs.Save();
			});
			Do("run 2");
			Assert.Equal("Main", Scene);
		}

		static string Ago(TimeSpan span) => (DateTime.Now - span).Ticks.ToString();

		// Opens the shop on a tab and presses the buy button of card i in a grid (cards share one name).
		static void BuyCard(int tab, string grid, int i)
		{
			Do("call PopupManager PopupManager.Shop " + tab);
			Assert.True(Find(Shop + grid).transform.GetChild(i).GetComponent<ShopGoods>().Goods_BuyButton.Press());
			EngineHost.Step();
		}

		[Fact]
		public void StaminaComesBackWhileClosedAndWhileRunningAndALevelSpendsAPoint()
		{
			// One point, in challenge mode; the last point came 20 minutes less 2.5 s ago: one more came while closed,
			// the next is 2.5 s off.
			Start(p => { p.AddStamina(-14); PlayerPrefs.SetInt("LevelType", 1); }, ("staminaUpdateTime", Ago(TimeSpan.FromMinutes(20) - TimeSpan.FromSeconds(2.5))));
			Assert.Equal(2, Data.pData.GetStamina());
			Assert.Matches("^00:0[0-2]$", Text("Stamina/txt_Timer"));

			Thread.Sleep(2600);
			Do("run 1");
			Assert.Equal(3, Data.pData.GetStamina());
			Assert.Matches("^09:5[89]$", Text("Stamina/txt_Timer"));

			Do("call PopupManager PopupManager.StaminaStatus");
			var popup = Find("UI_Camera/StaminaPopup(Clone)").GetComponent<PopupInformation>();
			Assert.Equal(new[] { 0.5f, 0.5f, 1f, 1f, 1f }, popup.staminaStatus.Select(s => s.color.a));
			Assert.Matches("^09:5[89]$", popup.GetComponent<StaminaTimer>().Timer.text);

			// A challenge level (no tutorial) cleared at the goal spends a point.
			Do("call MainScene MainScene.OnClickChapter MainScene/challengeChapters0");
			Do("run 2");
			Do("press UI_Camera/levelbutton(Clone)/LevelButton");
			Do("run 5");
			Do("call GameEngine GameEngine.TogglePlay");
			Do("trigger Player(Clone)_0 Goal(Clone)_2");
			Do("run 2");
			Assert.Equal(2, Data.pData.GetStamina());

			Start();
			Assert.Equal(2, Data.pData.GetStamina());
		}

		[Fact]
		public void InfiniteStaminaEndsADayAfterItsPurchaseAndTheFullStaminaNotificationFollowsThePause()
		{
			// Three points and a one-day infinity bought 25 hours ago.
			Start(p =>
			{
				p.AddStamina(-12);
				p.SIAddItems(new Item(Data.strISpid));
				p.SIPurchaseSpcItem(Data.strISpid);
				p.SetInfStamina(true);
			}, ("purcTime", Ago(TimeSpan.FromHours(25))));
			Assert.True(Find("Stamina/img_Infinity").activeSelf);

			Thread.Sleep(1100);
			Do("run 1");
			Assert.False(Data.pData.IsInfStamina());
			Assert.False(Data.pData.SICheckPurchased(Data.strISpid));
			Assert.True(Find("Stamina/Hearts").activeSelf);
			Assert.False(Find("Stamina/img_Infinity").activeSelf);

			// In the background a notification is due when the last two points are in: the next point's cooldown
			// plus one interval.
			NotificationManager.Pending.Clear();
			Do("focus off");
			var due = Assert.Single(NotificationManager.Pending).due;
			Assert.InRange((due - DateTime.Now).TotalMinutes, 19.9, 20.01);
			Do("focus on");
			Assert.Empty(NotificationManager.Pending);
		}

		[Fact]
		public void TheShopBuildsItsCardsFromTheServersListWithSalesAndLiveCounts()
		{
			Start(p => p.AddCash(100));
			Do("call PopupManager PopupManager.Shop 1");
			var shop = Find(Shop.TrimEnd('/')).GetComponent<PopupInformation>();
			Assert.Equal(new[] { 4, 4, 4, 4 }, new[] { shop.ShopSolutionGrid, shop.ShopStaminaGrid, shop.ShopGemGrid, shop.ShopSpecialGrid }
				.Select(g => g.transform.childCount));
			Assert.Equal("Btn_ShopTab_On", shop.ShopTab[0].normalSprite);
			Assert.Equal(new[] { true, true, false, false }, shop.ShopTab.Select(t => t.transform.Find("img_Best").gameObject.activeSelf));   // sales

			var sale = shop.ShopSolutionGrid.transform.GetChild(3).GetComponent<ShopGoods>();
			Assert.Equal("150\n120", sale.txt_Goods_Discount.text);
			Assert.False(sale.txt_Goods_Price.gameObject.activeSelf);
			Assert.Matches("^23:59:5\\d" + S(7, 13) + "$", sale.txt_Goods_Timer.text);
			Assert.Equal("+30%", sale.txt_Goods_Bonus.text);
			Assert.True(sale.Goods_Hottime.activeSelf);   // the last card
			Assert.False(shop.ShopSolutionGrid.transform.GetChild(2).GetComponent<ShopGoods>().Goods_Hottime.activeSelf);
			Data.solutionShop[3].saleTime = DateTime.Now.AddHours(25).Ticks;   // a sale more than a day away keeps its days
			Do("run 0.1");
			Assert.Matches("^24:59:5\\d", sale.txt_Goods_Timer.text);
			Assert.Equal("KRW 1,200", shop.ShopGemGrid.transform.GetChild(0).GetComponent<ShopGoods>().txt_Goods_Price.text);
			var package = Find(Shop + "SpecialGrid/SpecialItem3").GetComponent<SpecialItems>();
			Assert.Equal(("x 300", "x 10", "KRW 15,000"), (package.txt_Goods_GemEA.text, package.txt_Goods_SolutionEA.text, package.txt_Goods_Price.text));

			// The sale runs out: the normal price is back.
			Data.solutionShop[3].saleTime = DateTime.Now.Ticks;
			Do("run 0.1");
			Assert.True(sale.txt_Goods_Price.gameObject.activeSelf);
			Assert.False(sale.Goods_Sale.activeSelf);

			// The gem tab's first slot is a reward video: the shop's gem count follows at once.
			Do("press " + Shop + "ShopTab2");
			Do("press " + Shop + "ShopGemGoods0/btn_Buy");
			Assert.Equal("110", shop.GemEA.text);
		}

		[Fact]
		public void BuyingWithGemsAsksFirstThenSpendsAndSavesAndTooFewGemsSendToTheGemTab()
		{
			Start(p => p.AddCash(15));
			BuyCard(1, "ShopSolutionGrid", 0);
			Assert.Equal(S(0, 15), Text("UI_Camera/QuestionPopup(Clone)/txt_Description"));
			Do("press UI_Camera/QuestionPopup(Clone)/btn_Yes");
			Assert.Equal((5L, 1), (Data.pData.GetCash(), Data.pData.GetItemCount(0)));
			Assert.Equal("x 1", Text("UI_Camera/GetPopup(Clone)/Items1/txt_EA"));
			Assert.Equal("5", Text(Shop + "GemEA"));

			// Five stamina cost 10 gems: too few.
			BuyCard(2, "ShopStaminaGrid", 0);
			Assert.Equal(S(0, 20), Text("UI_Camera/InfficientPopup(Clone)/txt_Description"));
			Do("press UI_Camera/InfficientPopup(Clone)/btn_Yes");
			Assert.Equal(15, Data.pData.GetStamina());
			Assert.Equal("Btn_ShopTab_On", Find(Shop + "ShopTab2").GetComponent<UIButton>().normalSprite);

			Start();
			Assert.Equal((5L, 1), (Data.pData.GetCash(), Data.pData.GetItemCount(0)));
		}

		[Fact]
		public void BuyingWithMoneyFailsUnpaidAndWhenPaidGivesSavesAndUploads()
		{
			Start(p => { });
			BuyCard(3, "ShopGemGrid", 1);
			Assert.Equal(S(0, 21), Text("UI_Camera/NoticePopup(Clone)/txt_Description"));
			Assert.Equal(0, Data.pData.GetCash());
			// The banner's "remove ads" closes the notice on top and shows the special tab.
			Do("call PopupManager PopupManager.RemoveBannerAD");
			Do("run 0.3");
			Assert.Null(Find("UI_Camera/NoticePopup(Clone)"));
			Assert.Equal("Btn_ShopTab_On", Find(Shop + "ShopTab3").GetComponent<UIButton>().normalSprite);
			StoreStandIn.AnswerPaid = true;
			Assert.True(Find(Shop + "ShopGemGrid").transform.GetChild(1).GetComponent<ShopGoods>().Goods_BuyButton.Press());
			EngineHost.Step();
			Assert.Equal(110, Data.pData.GetCash());
			Assert.Equal("x 110", Text("UI_Camera/GetPopup(Clone)/Items0/txt_EA"));

			// The one-day infinity, then the package (gems, hints, no ads, infinity for good).
			StoreStandIn.AnswerPaid = true;
			Do("press " + Shop + "SpecialGrid/SpecialItem1/Goods_BuyButton");
			Assert.True(Data.pData.IsInfStamina());
			Assert.True(Find("Stamina/img_Infinity").activeSelf);
			StoreStandIn.AnswerPaid = true;
			Do("press " + Shop + "SpecialGrid/SpecialItem3/Goods_BuyButton");
			Assert.Equal((410L, 10), (Data.pData.GetCash(), Data.pData.GetItemCount(0)));
			Assert.True(Data.pData.PurchasedGame() && Data.pData.IsPermInfStamina());
			Assert.Equal(S(7, 12), Text(Shop + "SpecialGrid/SpecialItem3/txt_Goods_Price"));
			Assert.False(Find(Shop + "SpecialGrid/SpecialItem0").activeSelf);   // the ad removal offer is gone
			Assert.Equal(Data.pData.GetDataVersion(), ServerVersion());

			Start();
			Assert.Equal(410, Data.pData.GetCash());
			Assert.True(Data.pData.SICheckPurchased("stellarfox_item_perfect_package") && Data.pData.IsPermInfStamina());
		}

		[Fact]
		public void RewardVideosGiveGemsStaminaAndHintsWithTheGemCooldownAndTheRedDot()
		{
			Start(p => p.AddStamina(-12));
			Assert.True(Find("btn_ShowAD/Alarm").activeSelf);
			Do("call PopupManager PopupManager.ADPopup");
			const string ad = "UI_Camera/ShowADPopup(Clone)/";
			Do("press " + ad + "ShowAD_GemADButton");
			Assert.Equal(10, Data.pData.GetCash());
			Assert.Equal(S(0, 17), Text("UI_Camera/GetPopup(Clone)/txt_Item_Descript"));
			Assert.InRange(Data.GetRewardCoolDown(), TimeSpan.FromMinutes(9.9).Ticks, TimeSpan.FromMinutes(10).Ticks);

			// Stamina videos up to five; then the red dot waits for the gem cooldown.
			Do("press " + ad + "ShowAD_StaminaADButton");
			Do("press " + ad + "ShowAD_StaminaADButton");
			Assert.Equal(5, Data.pData.GetStamina());
			Assert.Equal(S(0, 59), Text(ad + "ShowAD_ButtonText_Stamina"));
			Assert.False(Find("btn_ShowAD/Alarm").activeSelf);

			// In a level: the hint video, and the popup banner while it is offered.
			Do("call MainScene MainScene.OnClickChapter MainScene/Chapter_1");
			Do("run 2");
			Do("press UI_Camera/levelbutton(Clone)/LevelButton");
			Do("run 5");
			Do("call PopupManager PopupManager.HintAD");
			Assert.Equal("banner", Fyber.Banner.Showing);
			Do("press UI_Camera/HintADPopup(Clone)/HintAD_btn_WatchAd");
			Do("run 1");
			Assert.Equal(1, Data.pData.GetItemCount(0));
			Assert.Null(Find("UI_Camera/HintADPopup(Clone)"));
			Do("key Escape", "run 1");   // Back closes the reward's popup, on top of the stack
			Assert.False(Find("UI_Camera/GetPopup(Clone)").activeSelf);

			Start();
			Assert.Equal((10L, 5, 1), (Data.pData.GetCash(), Data.pData.GetStamina(), Data.pData.GetItemCount(0)));
			Assert.False(Find("btn_ShowAD/Alarm").activeSelf);
		}

		[Fact]
		public void ChapterRewardsAreClaimedAtTheirStarsInTheMenuAndGivenAsALevelCrossesATier()
		{
			// 34 stars in chapter 1, level 1-1 not played.
			Start(p =>
			{
				for (int i = 6; i < 17; i++) p.SetLevelClear(0, i, 3, 0);
				p.SetLevelClear(0, 17, 1, 0);
			});
			Do("call MainScene MainScene.OnClickChapter MainScene/Chapter_1");
			Do("run 2");
			Assert.Equal("34/54", Text("Arcade_Reward/TotalStar"));
			Do("press Arcade_Reward/Reward_1");
			Assert.Equal(20, Data.pData.GetCash());
			Assert.Equal("x20", Text("UI_Camera/ChapterReward(Clone)/ChapterReward_Gem/txt_EA"));
			Do("press Arcade_Reward/Reward_2");
			Assert.Equal(S(0, 77), Text("UI_Camera/NoticePopup(Clone)/txt_Description"));

			// Three stars on 1-1 count 35, 36 (the second reward: a hint), 37.
			Do("press UI_Camera/levelbutton(Clone)/LevelButton");
			Do("run 5");
			Do("call GameEngine GameEngine.TogglePlay");
			for (int i = 0; i < 3; i++) Do("trigger Player(Clone)_0 Star(Clone)_3");
			Do("trigger Player(Clone)_0 Goal(Clone)_2");
			Do("run 5");
			Assert.Equal("37/54", Text("GameEngine/Result_Clear/ChapterReward_Panel/TotalStar"));
			Assert.Equal((20L, 1), (Data.pData.GetCash(), Data.pData.GetItemCount(0)));
			Assert.Equal("x1", Text("UI_Camera/ChapterReward(Clone)/ChapterReward_Solution/txt_EA"));

			Start();
			Do("call MainScene MainScene.OnClickChapter MainScene/Chapter_1");
			Do("run 2");
			Assert.False(Find("Arcade_Reward/Reward_1").activeSelf || Find("Arcade_Reward/Reward_2").activeSelf);
			Assert.True(Find("Arcade_Reward/Reward_3").activeSelf);
			Assert.Equal((20L, 1), (Data.pData.GetCash(), Data.pData.GetItemCount(0)));
		}

		[Fact]
		public void ShareAndLikePayOnceFromTheLackStaminaPopupAndTheReviewPromptCountsRefusals()
		{
			Start(p => { p.AddStamina(-15); p.AddCash(30); });
			Do("call MainScene MainScene.OnClickChapter MainScene/Chapter_1");
			Do("run 2");
			Do("press UI_Camera/levelbutton(Clone)/LevelButton");
			const string lack = "UI_Camera/LackStamina(Clone)/";
			Assert.Equal("LevelSelect", Scene);
			Assert.Matches("^09:5[89]$", Text(lack + "Timer"));
			Assert.True(Find(lack + "textBox").activeSelf);   // 25 gems or more: the offer of the shop

			Do("press " + lack + "LackStamina_btn_Share");
			Do("run 2.5");
			Do("press " + lack + "LackStamina_btn_Like");
			Do("run 1.5");
			Assert.Equal(90, Data.pData.GetCash());
			Assert.Empty(EngineHost.Errors);   // the settings popup is not open on this path
			Assert.True(Data.pData.CheckShared() && Data.pData.CheckLiked());
			Assert.False(Find(lack + "LackStamina_btn_Share").activeSelf || Find(lack + "LackStamina_btn_Like").activeSelf);

			Do("call PopupManager PopupManager.ReviewQuestionPopup");
			Do("press UI_Camera/ReviewPopup(Clone)/btn_No");
			Do("call PopupManager PopupManager.ReviewQuestionPopup");
			Do("press UI_Camera/ReviewPopup(Clone)/btn_Yes");
			Do("call PopupManager PopupManager.ReviewQuestionPopup");   // asked again: a second Yes keeps it finished
			Do("press UI_Camera/ReviewPopup(Clone)/btn_Yes");
			Assert.Equal((1, true), (Global.nReviewCount, Global.bFinishReview));

			Start();
			Assert.Equal(90, Data.pData.GetCash());
			Assert.Equal((1, true), (Global.nReviewCount, Global.bFinishReview));
			Do("call MainScene MainScene.OnClickChapter MainScene/Chapter_1");
			Do("run 2");
			Do("press UI_Camera/levelbutton(Clone)/LevelButton");
			Assert.False(Find(lack + "LackStamina_btn_Share").activeSelf || Find(lack + "LackStamina_btn_Like").activeSelf);
		}

		// Faults in the rules the jobs rest on.

		[Fact]
		public void FiveMinutesAwayCountAsPlayTimeAndAgainstTheStaminaCooldown()
		{
			Start(p => p.AddStamina(-12));
			int played = Data.pData.playData["TotalPlayed"];
			long cooldown = Data.staminaCooltime;
			Data.timeSinceLastSave = DateTime.Now.Ticks - TimeSpan.FromMinutes(5).Ticks;
			Do("run 0.1");
			Assert.Equal(played + 300, Data.pData.playData["TotalPlayed"]);
			Assert.InRange(cooldown - Data.staminaCooltime, TimeSpan.FromMinutes(5).Ticks, TimeSpan.FromMinutes(5.01).Ticks);
		}

		[Fact]
		public void AdRemovalBoughtWithTheShopClosedIsSavedAndUploaded()
		{
			Start(p => { });
			StoreStandIn.AnswerPaid = true;
			Do("call PopupManager PopupManager.RemoveAD");
			Assert.True(Data.pData.PurchasedGame());
			Assert.Equal(Data.pData.GetDataVersion(), ServerVersion());
			Start();
			Assert.True(Data.pData.PurchasedGame() && Data.pData.SICheckPurchased("stellarfox_item_adremove"));
		}

		[Fact]
		public void AStaminaVideoFromTheLackStaminaPopupInALevelLeavesItsRewardOnTopForBack()
		{
			Start(p => { });
			Do("call MainScene MainScene.OnClickChapter MainScene/Chapter_1", "run 2", "press UI_Camera/levelbutton(Clone)/LevelButton", "run 5");
			for (int i = Data.pData.GetStamina(); i > 0; i--) Data.pData.UseStamina();
			Do("call GameEngine GameEngine.Restart_Fresh", "press UI_Camera/LackStamina(Clone)/LackStamina_btn_AD", "run 1");
			Assert.Equal(1, Data.pData.GetStamina());
			Assert.Null(Find("UI_Camera/LackStamina(Clone)"));
			Do("key Escape", "run 1");
			Assert.False(Find("UI_Camera/GetPopup(Clone)").activeSelf);
		}

		[Fact]
		public void FiveStaminaBoughtWithNoneLeftLightEverySlotOfTheMenusMeter()
		{
			Start(p => { p.AddStamina(-15); p.AddCash(10); });
			BuyCard(2, "ShopStaminaGrid", 0);
			Do("press UI_Camera/QuestionPopup(Clone)/btn_Yes", "run 0.1");
			Assert.Equal(5, Data.pData.GetStamina());
			Assert.All(Find("MainScene").GetComponent<MainScene>().staminas, s => Assert.Equal(1f, s.color.a));
		}

		static int ServerVersion() => (int)UserData(Data.pData.GetUUID())["version"];
	}
}
