/*
 * Tests that levels and player progress survive a save and a load, and check the player-data rules
 * for star ratings, chapter unlocking, stamina refill, items and hints. The constructor resets the
 * shared game state and points the persistent data path at a new folder before each test. Level_IO
 * and Player_IO then round-trip objects, links, ink amounts, cash, ratings and the ID through that
 * state.
 */
using Assets.Scripts;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Levels and saves through the game's own Level_IO, Player_IO, Data and PlayerData.
	public class DataTests
	{
		public DataTests()
		{
			TestGame.Reset();
			EngineHost.PersistentDataPath = TestGame.NewFolder();
		}

		[Fact]
		public void LevelSavedByLevelIOLoadsBackWithItsObjectsAndLinks()
		{
			Level_EX level = new Level_EX();
			level.Init();
			int warpIn = level.addObject(2, 3, 14);
			int warpOut = level.addObject(10, 4, 15);
			int star = level.addObject(5, 5, 3);
			// Two type-3 objects share (5,5); after one removeObject call the loaded cell is
			// expected to hold none.
			level.addObject(5, 5, 3);
			level.LinkObjects(new[] { 2, 3, warpIn }, new[] { 10, 4, warpOut });
			level.removeObject(5, 5, 3);
			level.nInkAmount[1] = -1;
			Global.activeLevel = level;
			Global.sUserID = "tester";
			Global.sCurrentFile = "None";

			Level_IO.SaveLevel(level);
			// With the current file "None", saving names a new file from the user ID:
			// "tester_1.xml".
			Assert.Equal("tester_1.xml", Global.sCurrentFile);
			Level_EX loaded = (Level_EX)Level_IO.LoadLevel(Global.sCurrentFile);

			Assert.Equal(45, loaded.width);
			Assert.Equal(23, loaded.height);
			Assert.Equal(-1, loaded.nInkAmount[1]);
			Assert.Equal(0, loaded.GetCell(5, 5).nObjectCount);
			// A cell never written to stays null after loading.
			Assert.Null(loaded.GetCell(0, 0));
			MapObject inObj = loaded.FindObject_id(2, 3, warpIn);
			Assert.Equal(14, inObj.type);
			Link link = Assert.Single(inObj.linkedObjects);
			Assert.Equal((warpOut, 10, 4, 15), (link.id, link.x, link.y, link.type));
			Assert.Single(loaded.FindObject_id(10, 4, warpOut).linkedObjects);
			Assert.NotEqual(star, warpOut);
		}

		[Fact]
		public void PlayerDataSavedByPlayerIOLoadsBack()
		{
			Data.pData = new PlayerData();
			Data.pData.AddChapter(new[] { 18, 0 }, 0);
			Data.pData.SetLevelClear(0, 0, 2, 0);
			Data.pData.AddCash(30);
			Data.pData.SetID("device-1");
			Player_IO.Save();
			Data.pData = null;

			EngineHost.Reset();
			Player_IO.Load();

			Assert.Equal(30, Data.pData.GetCash());
			Assert.Equal("device-1", Data.pData.GetID());
			Assert.Equal(2, Data.pData.GetLevelRating(0, 0, 0));
			// Clearing level 0 makes level 1 available.
			Assert.True(Data.pData.GetLevelAvailability(0, 1, 0));
			Assert.Equal(1, Data.pData.GetDataVersion());
		}

		[Fact]
		public void StarsKeepTheBestRatingAndSumPerChapter()
		{
			PlayerData p = new PlayerData();
			p.AddChapter(new[] { 3, 0 }, 0);
			p.AddChapter(new[] { 3, 5 }, 0);
			p.SetLevelClear(0, 0, 2, 0);
			// A lower rating does not replace the best one, 2.
			p.SetLevelClear(0, 0, 1, 0);
			// A rating of 5 is held at 3, so the chapter sums 2 + 3 = 5.
			p.SetLevelClear(0, 1, 5, 0);

			Assert.Equal(2, p.GetLevelRating(0, 0, 0));
			Assert.Equal(3, p.GetLevelRating(0, 1, 0));
			Assert.Equal(5, p.GetChapterRating(0, 0));
			Assert.True(p.GetLevelAvailability(0, 2, 0));
			Assert.False(p.GetChapterAvailability(1, 0));

			p.UnlockChapter(1, 0);
			// Unlocking fails while level 2 of the three-level first chapter is uncleared; a clear
			// rated 0 then counts.
			Assert.False(p.GetChapterAvailability(1, 0));
			p.SetLevelClear(0, 2, 0, 0);
			p.UnlockChapter(1, 0);
			Assert.True(p.GetChapterAvailability(1, 0));
		}

		[Fact]
		public void StaminaIsSpentAndRefillsOnePointPerIntervalUpToTheMaximum()
		{
			Data.pData = new PlayerData();
			while (Data.pData.GetStamina() > 3)
				Data.pData.UseStamina();
			Data.UseStamina();
			Assert.Equal(2, Data.pData.GetStamina());

			// Each update takes int.MaxValue (about 2.147e9) off this 6e9 cooldown: after two,
			// about 1.705e9 remain, and the third crosses zero and adds a point.
			Data.staminaCooltime = 6000000000;
			Data.UpdateStamina(int.MaxValue);
			Data.UpdateStamina(int.MaxValue);
			Assert.Equal(2, Data.pData.GetStamina());
			Data.UpdateStamina(int.MaxValue);
			Assert.Equal(3, Data.pData.GetStamina());

			for (int i = 0; i < 20; i++)
				Data.UpdateStamina(int.MaxValue);
			Assert.Equal(Data.staminaMax, Data.pData.GetStamina());
		}

		[Fact]
		public void ItemsAreAddedAndUsed()
		{
			PlayerData p = new PlayerData();
			p.AddChapter(new[] { 18, 0 }, 0);
			p.AddItem(0, 3);
			p.UseItem(0);
			Assert.Equal(2, p.GetItemCount(0));
			// Hint purchases are tracked per chapter and level.
			Assert.False(p.CheckHintPurchace(0, 4, 0));
			p.PurchaceHint(0, 4, 0);
			Assert.True(p.CheckHintPurchace(0, 4, 0));
		}
	}
}
