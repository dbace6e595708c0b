/*
 * Keeps the game's saved settings and statistics in PlayerPrefs and runs the timed stamina and
 * reward rules on the shared static PlayerData pData. Init writes a default for each missing key.
 * LoadData then copies the stored values into Global and this class and pads pData's chapter
 * lists, so pData must be assigned before LoadData or any stamina call. Once loading is done,
 * UpdateTime adds play seconds and passes the elapsed ticks to UpdateStamina, while
 * CheckOfflineStamina credits stamina earned while the app was closed. All times are DateTime
 * ticks of 100 nanoseconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts;
using Assets.SimpleAndroidNotifications;

public class Data{
	public static PlayerData pData;
	public static long nRewardCooldown = 6000000000;//10 minutes
	public static int staminaMax=5;
	private static bool bStaminaFull=true;//Is Stamina full?
	/// <summary>
	/// Ticks needed to regain one stamina point: 6,000,000,000 × 100 ns is 600 seconds. This is
	/// also the value the countdown is refilled to.
	/// </summary>
	private static long staminaUpdateTime=6000000000;
	/// <summary>
	/// Ticks left until the next stamina point, counted down by UpdateStamina and
	/// CheckOfflineStamina.
	/// </summary>
	public static long staminaCooltime;
	/// <summary>
	/// Tick stamp of the last reward, saved as a string under RewardTime because PlayerPrefs has no
	/// long setter.
	/// </summary>
	public static long rewardTime;
	
	public static bool bNotify = true;
	/// <summary>
	/// Set once a full-stamina notification is scheduled, so CancelStaminaNotification cancels only
	/// when one is pending.
	/// </summary>
	private static bool bNotified = false;	
	/// <summary>
	/// Tick stamp that UpdateTime measures from; LoadData and ResetData set it to the current time.
	/// </summary>
	public static long timeSinceLastSave;
	
	private static long InfStaminaTime = 864000000000;//One day
	/// <summary>
	/// Ticks left on the one-day item, recomputed in UpdateStamina from the purchase time of
	/// strISpid.
	/// </summary>
	public static long InfStaminaRemain = 0;
	public static string strISpid = "stellarfox_item_infinity_energy_1day";
	public static string strPermISpis = "stellarfox_item_infinity_energy_permanent";

	public static int[] chapterPrice;

	/// <summary>
	/// Keys of pData.playData; each is also the PlayerPrefs key its count is saved under by
	/// SaveData, SaveAll and LoadData.
	/// </summary>
	public static string[] datastrings = new string[]{"TotalStrokes",//Client's total strokes (all stage strokes combined)
						"TotalRetries", //Client's total retries
						"TotalFreshRetries",	//Total clean retries
						"TotalDirtyRetries",	//Total dirty retries
						"StarsCollected",	//Total stars collected
						"ClonesCreated",	//Total clones created
						"TotalDeaths",	//Total death
						"TotalStagesCleared",	//Total stages cleared
						"TotalPlayed"};	//in seconds //Total playtime spent
	
	public static List<ShopItem> staminaShop = new List<ShopItem>();
	public static List<ShopItem> solutionShop = new List<ShopItem>();
	public static List<ShopItem> gemShop = new List<ShopItem>();
	public static List<ShopItem> specialShop = new List<ShopItem>();
	
	/// <summary>
	/// Only writes keys that are absent, taking each default from the current Global or Data value,
	/// so LoadData's Int64.Parse and Convert.ToBoolean reads find stored text; existing keys are
	/// untouched. Booleans are stored as their ToString text and read back with Convert.ToBoolean.
	/// </summary>
	public static void Init(){
		rewardTime=0;
		
		if(!PlayerPrefs.HasKey("RewardTime")){
			PlayerPrefs.SetString("RewardTime", Data.rewardTime.ToString());
		}
		if(!PlayerPrefs.HasKey("bFinishPrologue")){
			PlayerPrefs.SetInt("bFinishPrologue", Global.finishPrologue);
		}
        if (!PlayerPrefs.HasKey("LatestPlayChapter")){
            PlayerPrefs.SetInt("LatestPlayChapter", Global.nLatestChapter);
        }
        if (!PlayerPrefs.HasKey("LatestPlayChallengeChapter"))
        {
            PlayerPrefs.SetInt("LatestPlayChallengeChapter", Global.nLatestChallengeChapter);
        }
        if (!PlayerPrefs.HasKey("LatestPlayStage")){
            PlayerPrefs.SetInt("LatestPlayStage", Global.nLatestStage);
        }
        if (!PlayerPrefs.HasKey("LatestPlayStage_Ch"))
        {
            PlayerPrefs.SetInt("LatestPlayStage_Ch", Global.nLatestChallengeStage);
        }
        if (!PlayerPrefs.HasKey("LatestStage")){
            PlayerPrefs.SetInt("LatestStage", Global.selectedLevel);
        }
		
		if(!PlayerPrefs.HasKey("Recording")){
			PlayerPrefs.SetString("Recording", Global.isRecording.ToString());
		}
		if(!PlayerPrefs.HasKey("BGM")){
			PlayerPrefs.SetString("BGM", Global.isBGM.ToString());
		}
		if(!PlayerPrefs.HasKey("SFX")){
			PlayerPrefs.SetString("SFX", Global.isSFX.ToString());
		}
        if (!PlayerPrefs.HasKey("HintTutorial")){
			PlayerPrefs.SetString("HintTutorial", Global.bIsFirstHint.ToString());
		}
		if(!PlayerPrefs.HasKey("Notification")){
			PlayerPrefs.SetString("Notification", Data.bNotify.ToString());
		}
		if(!PlayerPrefs.HasKey("Review")){
			PlayerPrefs.SetString("Review", Global.bFinishReview.ToString());
		}
		if(!PlayerPrefs.HasKey("ReviewCount")){
			PlayerPrefs.SetInt("ReviewCount", Global.nReviewCount);
		}
        if(!PlayerPrefs.HasKey("Language")){
			// Language and Resolution defaults are written by Global helpers rather than directly
			// here.
			Global.GetLocalLanguage();
		}
        if (!PlayerPrefs.HasKey("Resolution"))
        {
            Global.SetResolution();
        }
        if (!PlayerPrefs.HasKey("ChangeResolution"))
        {
            PlayerPrefs.SetString("ChangeResolution", Global.bChangedResMode.ToString());
        }
		if(!PlayerPrefs.HasKey("LevelType")) {
			PlayerPrefs.SetInt("LevelType", Global.LevelType);
		}
		if(!PlayerPrefs.HasKey("StartTime")) {
			PlayerPrefs.SetInt("StartTime", Global.startTime);
		}
		if(!PlayerPrefs.HasKey("DoNotAsk")) {
			PlayerPrefs.SetString("DoNotAsk", Global.bDoNotAsk.ToString());
		}
		
		//Load data if available
		Global.bViewStories = new int[5];	// Chapter1 ~ 5
		// Reads ChapterStory_1 to ChapterStory_5, defaulting to 0 when unsaved.
		for(int i = 0; i < 5; i++) {
			Global.bViewStories[i] = PlayerPrefs.GetInt("ChapterStory_" + (i + 1), 0);
		}	
		
		// The countdown starts full, so the first point takes a whole interval unless
		// CheckOfflineStamina shortens it.
		staminaCooltime=staminaUpdateTime;

		// Four prices indexed 0 to 3, rebuilt on every Init.
		chapterPrice = new int[4];
		chapterPrice[0] = 20;
		chapterPrice[1] = 27;
		chapterPrice[2] = 40;
		chapterPrice[3] = 80;

	}
	
	// 설정에서 언어를 수정했을때 전체 데이터에 바로 적용되지 않기 때문에 따로 적용 해 줌
	public static void LanguageChanged() {
		PlayerPrefs.SetInt("Language", Global.Language);
	}
	
	// 해상도 조절
    public static void ChangeResolution()
    {
        Global.bChangedResMode = true;
        PlayerPrefs.SetString("ChangeResolution", Global.bChangedResMode.ToString());
    }

	//App Review
	public static void ReviewFinish() {
		Global.bFinishReview = true;
		PlayerPrefs.SetString("Review", Global.bFinishReview.ToString());
	}

	public static void ReviewCount() {
		Global.nReviewCount++;
		PlayerPrefs.SetInt("ReviewCount", Global.nReviewCount);
	}

	public static void ChangeNotify() {
		bNotify = !bNotify;
		PlayerPrefs.SetString("Notification", bNotify.ToString());
	}

	public static long GetRewardCoolDown()
	{
		// Positive means ticks still to wait; zero or less means a reward is available. Example: a
		// reward taken 4 minutes ago leaves 10 − 4 = 6 minutes of ticks.
		return nRewardCooldown - (DateTime.Now.Ticks - Data.rewardTime);
	}
	
	public static void UpdateRewardTime()
	{
		// Restarts the cooldown from now and saves it, so it carries over when the app restarts.
		rewardTime = DateTime.Now.Ticks;
		PlayerPrefs.SetString("RewardTime", Data.rewardTime.ToString());
		
	}

	//플레이 시간 업데이트
	public static void UpdateTime() {
		// Does nothing until loading is done, since playData and timeSinceLastSave are set by
		// LoadData.
		if(Global.bLoaded) {
			long currentTime = DateTime.Now.Ticks;	//Store the current time
			long elapsedTicks = currentTime- Data.timeSinceLastSave;	//How many ticks have in-between
			// Acts only once at least one second has passed. Only whole seconds go into
			// TotalPlayed, and the baseline moves to now, so a 1.7 s gap adds 1 s and the 0.7 s is
			// not carried over. UpdateStamina still receives all 1.7 s of ticks.
			if(elapsedTicks >= TimeSpan.TicksPerSecond) {
				//Store the current time 
				Data.timeSinceLastSave = currentTime;
				
				//add total time played by dividing ticks to ticks per second
				pData.playData["TotalPlayed"] += (int)(elapsedTicks/TimeSpan.TicksPerSecond);
				//Save
				PlayerPrefs.SetInt("TotalPlayed", pData.playData["TotalPlayed"]);
				
				//Check if Stamina is empty or not
				UpdateStamina(elapsedTicks);
				
			}
		}
	}

	/// <summary>
	/// Credits whole intervals elapsed since the saved stamina update time, capped at the missing
	/// amount. Example: 3 of 5 stamina after 25 minutes gives min(2, 2) = 2 and fills to 5. With 1
	/// of 5 it gives min(2, 4) = 2, and the 25 % 10 = 5 leftover minutes come off the countdown.
	/// </summary>
	public static void CheckOfflineStamina()
	{
		if(pData.GetStamina() >= staminaMax)
		{
			Data.bStaminaFull = true;
		}
		else
		{
			Data.bStaminaFull = false;
			long timeElapsed = DateTime.Now.Ticks - pData.GetStaminaUpdateTime();
			int nStamina = Math.Min((int)(timeElapsed/staminaUpdateTime), staminaMax - pData.GetStamina());
			if(nStamina > 0)
			{	
				pData.AddStamina((short)nStamina);
				if(pData.GetStamina() == staminaMax)
				{
					Data.bStaminaFull = true;
				}
				// The saved update time moves to now, so the leftover partial interval survives
				// only through staminaCooltime.
				pData.SetStaminaUpdateTime();
				//and also save Plz
				Player_IO.Save();
				staminaCooltime -= timeElapsed % staminaUpdateTime;
			}
			else
			{
				// No full interval has passed, so the whole elapsed time comes off the countdown.
				staminaCooltime -= timeElapsed;
			}
		}
	}

	/// <summary>
	/// The point in progress needs staminaCooltime ticks and each further missing point needs a
	/// full interval. Example: 2 of 5 stamina gives 2 × 10 minutes plus the current countdown
	/// before the notification fires.
	/// </summary>
	public static void NotifyWhenFullStamina()
	{
		short nStamina = pData.GetStamina();
		//see if the player is full stamina or not. If not, proceed.
		if(nStamina < staminaMax)
		{
			//calculate how many stamina will come in to the player later
			int restStamina = staminaMax - nStamina - 1;
			//calculate time to make that stamina
			long timeUntilRefill = restStamina * staminaUpdateTime + staminaCooltime;

			if(timeUntilRefill > 0)
			{
				NotificationManager.SendWithAppIcon(System.TimeSpan.FromTicks(timeUntilRefill), Global.Strings[0][38], Global.Strings[0][37],
					new Color(0, 0.6f, 1), NotificationIcon.Star);
				bNotified = true;
			}
		}
	}

	/// <summary>
	/// Spends stamina through pData, restamps the update time and saves at once, so offline
	/// regeneration counts from this moment.
	/// </summary>
	public static void UseStamina()
	{
		pData.UseStamina();
		pData.SetStaminaUpdateTime();
		Player_IO.Save();
	}

	public static void CancelStaminaNotification()
	{
		if(bNotified)
		{
			bNotified=false;
			NotificationManager.CancelAll();
		}
	}

	/// <summary>
	/// Skipped entirely for permanent infinite stamina. At full stamina the countdown is held at a
	/// full interval, so regeneration starts fresh after spending. Below full it adds at most one
	/// point per call and keeps any overshoot by adding the interval back.
	/// </summary>
	public static void UpdateStamina( long timesincelastframe)
	{
		if(pData.IsPermInfStamina())
		{
			return;
		}

		if(pData.GetStamina() >= staminaMax)
		{
			Data.bStaminaFull = true;
			
			Data.staminaCooltime = staminaUpdateTime;
		}
		else if(pData.GetStamina() < staminaMax)
		{
			if(Data.bStaminaFull)
			{
				Data.bStaminaFull = false;
			}
			
			Data.staminaCooltime -= timesincelastframe;
			
			if(Data.staminaCooltime <= 0)
			{
				pData.AddStamina();
				pData.SetStaminaUpdateTime();
				Player_IO.Save();
				
				Data.staminaCooltime += staminaUpdateTime;
			}
		}
		// The one-day item expires once its remaining ticks reach zero; it is then un-purchased
		// and its flag cleared.
		if(pData.IsInfStamina())
		{
			InfStaminaRemain = InfStaminaTime - (DateTime.Now.Ticks - pData.SIGetPurchasedTime(strISpid)); //remained time in ticks(100-nanosecond)
			if(InfStaminaRemain <= 0)
			{
				pData.SIUnPurchaseSpcItem(strISpid);
				pData.SetInfStamina(false);
			}
		}
	}

	/// <summary>
	/// Saves the general data.
	/// </summary>
	/// <param name="updateData">Update data type : string</param>
	public static void SaveData(string updateData){
		// updateData must already be a playData key, or the Dictionary indexer throws.
		pData.playData[updateData]+=1;
		PlayerPrefs.SetInt(updateData, pData.playData[updateData]);
	}

	/// <summary>
	/// Writes every playData counter back under its own key.
	/// </summary>
	public static void SaveAll() {
		foreach(string dstr in datastrings){
			PlayerPrefs.SetInt(dstr, pData.playData[dstr]);
		}
	}

	//Called every time we load a game.
	public static void LoadData(){
		
		// Keys already present are refreshed from PlayerPrefs, with 0 if unsaved; keys not yet in
		// playData are added as 0 instead of being read.
		if(pData.playData == null) {
			pData.playData = new Dictionary<string, int>();
		}
		//Check if has data of each tag
		foreach(string dstr in datastrings){
			if(pData.playData.ContainsKey(dstr)){
				pData.playData[dstr] = PlayerPrefs.GetInt(dstr);
			}
			else {
				pData.playData.Add(dstr, 0);
			}
		}
		// Depends on Init having stored RewardTime as numeric text; Int64.Parse throws otherwise.
		rewardTime = System.Int64.Parse(PlayerPrefs.GetString("RewardTime"));
		//finishPrologue Get
		Global.finishPrologue = PlayerPrefs.GetInt("bFinishPrologue");
		Global.LevelType = PlayerPrefs.GetInt("LevelType", 0);
		// Init does not seed LatestChapter, so this falls back to 1 until that key is written.
		Global.selectedChapter = PlayerPrefs.GetInt("LatestChapter", 1);
		Global.selectedLevel = PlayerPrefs.GetInt("LatestStage", 1);
        Global.nLatestChapter = PlayerPrefs.GetInt("LatestPlayChapter", 1);
        Global.nLatestChallengeChapter = PlayerPrefs.GetInt("LatestPlayChallengeChapter", 1);
        Global.nLatestStage = PlayerPrefs.GetInt("LatestPlayStage", 1);
        Global.nLatestChallengeStage = PlayerPrefs.GetInt("LatestPlayStage_Ch", 1);
        Global.isRecording = Convert.ToBoolean(PlayerPrefs.GetString("Recording"));
		Global.isBGM = Convert.ToBoolean(PlayerPrefs.GetString("BGM"));
  		Global.isSFX = Convert.ToBoolean(PlayerPrefs.GetString("SFX"));
		Global.bIsFirstHint = Convert.ToBoolean(PlayerPrefs.GetString("HintTutorial"));
		Data.bNotify = Convert.ToBoolean(PlayerPrefs.GetString("Notification"));
		Global.bFinishReview = Convert.ToBoolean(PlayerPrefs.GetString("Review"));
		Global.nReviewCount = PlayerPrefs.GetInt("ReviewCount", 0);
		Global.Language = PlayerPrefs.GetInt("Language");
        Global.bChangedResMode = Convert.ToBoolean(PlayerPrefs.GetString("ChangeResolution"));
        Global.bResolutionMode = PlayerPrefs.GetInt("Resolution");
		Global.startTime = PlayerPrefs.GetInt("StartTime", 0);
		Global.bDoNotAsk = Convert.ToBoolean(PlayerPrefs.GetString("DoNotAsk"));

		// Play-time measurement starts from the load moment.
		timeSinceLastSave = DateTime.Now.Ticks;
		//Check Chapter Status data structure.
		//No.1 ~
		int chapterCount = pData.getChapterCount(0);
		// Pads the main chapter list up to Global.chapterLevelCount. Example: a save with 3
		// chapters against 5 entries adds indices 3 and 4, each with that entry's level count.
		if(chapterCount<Global.chapterLevelCount.Length){
			for(int i=chapterCount; i < Global.chapterLevelCount.Length; i++){
				pData.AddChapter(Global.chapterLevelCount[i], 0);
			}
		}
		//No.2(if not zero) ~
		chapterCount = pData.getChapterCount(1);
		// Same padding for the challenge list, passed type 1.
		if(chapterCount<Global.challengeLevelCount.Length){
			Debug.Log ("Challenge Data Empty");
			for(int i=chapterCount; i < Global.challengeLevelCount.Length; i++){
				pData.AddChapter(Global.challengeLevelCount[i], 1);
			}
		}
		
		Player_IO.Save();
	}
	
	//Reset all the data
	public static void ResetData() {
		// Removes every PlayerPrefs key, so Init's checks will then find each one missing.
		PlayerPrefs.DeleteAll();
		timeSinceLastSave = DateTime.Now.Ticks;
	}

	/// <summary>
	/// Empties the four shop lists; nothing here refills them.
	/// </summary>
	public static void ResetShopData() {
		staminaShop.Clear();
		solutionShop.Clear();
		gemShop.Clear();
		specialShop.Clear();
	}
}
