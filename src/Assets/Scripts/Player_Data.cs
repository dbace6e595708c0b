/*
 * Holds the player's saved progress and inventory as data-contract classes that
 * DataContractSerializer writes and reads. PlayerData is the root object. It keeps currency,
 * stamina, account ids, one-time flags, item counts, special items and two lists of ChapterData:
 * main chapters for type 0 and challenge chapters for any other type. Each ChapterData owns an
 * array of LevelData and a running star total, and clearing a level through SetLevelClear caps the
 * rating, updates that total and unlocks the next level. Every class implements
 * IExtensibleDataObject, so members the current contract does not know survive a read followed by
 * a write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;

namespace Assets.Scripts
{
 
	[DataContract]
	public class LevelData : IExtensibleDataObject
	{
		/// <summary>
		/// Best rating recorded so far; it starts at 0 and changes only through SetRating.
		/// </summary>
		[DataMember]
		private short rating;
		[DataMember]
		private bool bUnlocked;
		[DataMember]
		private bool bIsClear;
		[DataMember]
		private bool bHint;
		private ExtensionDataObject extendedData;
		public void UnLock()
		{
			bUnlocked = true;
		}

		public bool isUnLocked()
		{
			return bUnlocked;
		}

		/// <summary>
		/// Storing any rating, even 0, also marks the level clear; ChapterData calls this only when
		/// the new rating is not below the stored one.
		/// </summary>
		public void SetRating(short rating)
		{
			this.rating = rating;
			bIsClear = true;
		}

		public bool isClear()
		{
			return bIsClear;
		}

		public short GetRating()
		{
			return rating;
		}

		public void BuyHint()
		{
			bHint = true;
		}

		public bool BoughtHint()
		{
			return bHint;
		}

		/// <summary>
		/// Required by IExtensibleDataObject: on read the serializer stores unknown members here
		/// and writes them back on the next save.
		/// </summary>
		virtual public ExtensionDataObject ExtensionData
		{
			get { return extendedData; }
			set { extendedData = value; }
		}

	}

	[DataContract]
	public class ChapterData : IExtensibleDataObject
	{
		[DataMember]
		private LevelData[] levelData;
		[DataMember]
		private int levels;
		/// <summary>
		/// Sum of the best rating of every level, kept in step by SetClear rather than recomputed
		/// from the levels.
		/// </summary>
		[DataMember]
		private int chapterRating;
		[DataMember]
		private bool bChapterUnlocked;
		[DataMember]
		private int UnlockThreshold;
		private ExtensionDataObject extendedData;
		public ChapterData()
		{
			
		}
		/// <summary>
		/// info[0] is the level count and info[1] the unlock threshold. info[0] must be at least 1,
		/// because level 0 is unlocked at once so the chapter always has a playable first level.
		/// </summary>
		public ChapterData(int[] info)
		{
			levels = info[0];
			chapterRating = 0;
			bChapterUnlocked = false;
			UnlockThreshold = info[1];
			levelData = new LevelData[info[0]];
			for (int i = 0; i < info[0]; i++)
			{
				levelData[i] = new LevelData();
			}
			levelData[0].UnLock();
		}
		virtual public ExtensionDataObject ExtensionData
		{
			get { return extendedData; }
			set { extendedData = value; }
		}

		/// <summary>
		/// Keeps only the best rating, since a new rating replaces the stored one only if it is at
		/// least as high. The chapter total moves by the difference: stored 2 and new 3 gives -2
		/// then +3, a net +1, while stored 2 and new 1 changes nothing. After an accepted clear the
		/// next level is unlocked, unless level + 1 equals levels, i.e. it was the last level.
		/// </summary>
		public void SetClear(int level, short rating)
		{
			if (rating >= levelData[level].GetRating())
			{
				chapterRating -= levelData[level].GetRating();
				chapterRating += rating;
				levelData[level].SetRating(rating);
				if (level + 1 != levels)
				{
					levelData[level + 1].UnLock();
				}
			}

		}

		public int GetLevelRating(int level)
		{
			return levelData[level].GetRating();
		}

		/// <summary>
		/// Sets the flag exactly as the parameterless overload does; the rating argument does not
		/// affect the result.
		/// </summary>
		public void UnLockChapter(long rating)
		{
			bChapterUnlocked = true;
		}

		public void UnLockChapter()
		{
			bChapterUnlocked = true;
		}

		public bool IsUnlocked()
		{
			return bChapterUnlocked;
		}

		public bool IsLevelUnlocked(int level)
		{
			return levelData[level].isUnLocked();
		}

		public bool IsLevelClear(int level)
		{
			return levelData[level].isClear();
		}

		public int GetRating()
		{
			return chapterRating;
		}

		public int GetThreshold()
		{
			return UnlockThreshold;
		}

		public int GetLevelCount()
		{
			return levels;
		}

		public void BuyHint(int level)
		{
			levelData[level].BuyHint();
		}

		public bool BoughtHint(int level)
		{
			return levelData[level].BoughtHint();
		}

	}

	/// <summary>
	/// A special item keyed by its string id, with a purchased flag and the DateTime ticks of the
	/// latest purchase, which stays 0 until the first purchase.
	/// </summary>
	[DataContract]
	public class Item : IExtensibleDataObject
	{
		[DataMember]
		private string pid;
		[DataMember]
		private bool bPurc;
		[DataMember]
		private long purcTime;
		

		ExtensionDataObject extendedData;
		public Item()
		{
			purcTime=0;
			this.pid = string.Empty;
			this.bPurc=false;
		}
		public Item(string pid)
		{
			purcTime=0;
			this.pid = pid;
			this.bPurc=false;
		}

		/// <summary>
		/// Records local time in ticks (100-nanosecond units); each call overwrites the earlier
		/// time.
		/// </summary>
		public void PurchaseItem()
		{
			bPurc = true;
			purcTime = DateTime.Now.Ticks;
		}

		virtual public ExtensionDataObject ExtensionData
		{
			get { return extendedData; }
			set { extendedData = value; }
		}

		public string getId()
		{
			return pid;
		}
		public bool CheckPurchased()
		{
			return bPurc;
		}
		/// <summary>
		/// Clears only the flag, so GetPurchasedTime still returns the time of the last
		/// PurchaseItem.
		/// </summary>
		public void UnPurchaseItem()
		{
			bPurc=false;
		}

		public long GetPurchasedTime()
		{
			return purcTime;
		}
		
	}

	[DataContract]
	public class PlayerData : IExtensibleDataObject
	{

		[DataMember]
		private short stamina;
		/// <summary>
		/// DateTime ticks of the last stamina update, set at construction and by
		/// SetStaminaUpdateTime.
		/// </summary>
		[DataMember]
		private long staminaUpdateTime;
		/// <summary>
		/// Main chapters, used when a method's type argument is 0.
		/// </summary>
		[DataMember]
		private List<ChapterData> chapterData;
		/// <summary>
		/// Challenge chapters, used for any type argument other than 0.
		/// </summary>
		[DataMember]
		private List<ChapterData> challengeData;
		[DataMember]
		private long cash;
		[DataMember]
		private string userID;
		[DataMember]
		private bool bPurc;
		[DataMember]
		private int mUUID;
		[DataMember]
		private string mID;
		[DataMember]
		private bool bShared;
		[DataMember]
		private bool bLiked;
		[DataMember]
		private bool bStartPackage;
		[DataMember]
		private bool bInfStamina;
		[DataMember]
		private bool bPermInfStamina;
		/// <summary>
		/// One count per consumable kind, indexed by the type argument of AddItem, UseItem and
		/// GetItemCount; its length is Global.numItems.
		/// </summary>
		[DataMember]
		private int[] nItems;
		[DataMember]
		private List<Item> spcItems;
		/// <summary>
		/// Save counter raised by UpdateDataVersion, which Player_IO.Save calls before each write.
		/// </summary>
		[DataMember]
		private long lDataVer;
		[DataMember]
		public Dictionary<string,int> playData = new Dictionary<string, int>();
		private ExtensionDataObject extendedData;
		/// <summary>
		/// Starting state for a new player: 15 stamina, no cash, zero items and empty lists.
		/// DataContractSerializer does not run this constructor on Load, so a loaded object takes
		/// its values only from the stored data.
		/// </summary>
		public PlayerData()
		{
			cash = 0;
			userID = null;
			stamina = 15;
			staminaUpdateTime = DateTime.Now.Ticks;
			nItems = new int[Global.numItems];
			bPurc = false;
			bShared = false;
			bLiked = false;
			bStartPackage = false;
			bInfStamina = false;
			bPermInfStamina = false;
			for (int i = 0; i < Global.numItems; i++)
			{
				nItems[i] = 0;
			}
			chapterData = new List<ChapterData>();
			challengeData = new List<ChapterData>();
			spcItems = new List<Item>();
		}
		//- 재화 사용부
		public void AddCash(long cash)
		{
			this.cash += cash;
		}

		public void UseCash(long cash)
		{
			this.cash -= cash;
		}
		public long GetCash()
		{
			return cash;
		}

		//- 아이디관리부
		public void SetUsername(string id)
		{
			userID = id;
		}
		public string GetUsername()
		{
			return userID;
		}
		public void SetUUID(int id)
		{
			this.mUUID = id;
		}
		public int GetUUID()
		{
			return mUUID;
		}
		public void SetID(string id)
		{
			this.mID = id;
		}
		public string GetID()
		{
			return mID;
		}

		//-스태미너관리부
		public short GetStamina()
		{
			return stamina;
		}

		public void UseStamina()
		{
			stamina--;
		}
		public long GetStaminaUpdateTime()
		{
			return staminaUpdateTime;
		}
		public void SetStaminaUpdateTime()
		{
			staminaUpdateTime = DateTime.Now.Ticks;
		}
		/// <summary>
		/// Both overloads also raise Global.bGetStamina after adding.
		/// </summary>
		public void AddStamina()
		{
			stamina += 1;
			Global.bGetStamina = true;
		}
		public void AddStamina(short stamina)
		{
			this.stamina += stamina;
			Global.bGetStamina = true;
		}

		//- 구매 및 기타 미션 여부
		public void BuyGame()
		{
			this.bPurc = true;
		}
		public bool PurchasedGame()
		{
			return bPurc;
		}

		public void ShareGame()
		{
			bShared = true;
		}

		public bool CheckShared()
		{
			return bShared;
		}

		public void LikePage()
		{
			bLiked = true;
		}

		public bool CheckLiked()
		{
			return bLiked;
		}

		public bool PurchasedStartPackage()
		{
			return bStartPackage;
		}

		public void BuyStartPackage()
		{
			bStartPackage = true;
		}

		/// <summary>
		/// True when either the temporary flag or the permanent purchase is set, so
		/// SetInfStamina(false) leaves a permanent one in effect.
		/// </summary>
		public bool IsInfStamina()
		{
			return bInfStamina | bPermInfStamina;
		}

		public bool IsPermInfStamina()
		{
			return bPermInfStamina;
		}

		public void SetInfStamina(bool status)
		{
			bInfStamina = status;
		}

		public void PurcPermInfStamina()
		{
			bPermInfStamina = true;
		}

		virtual public ExtensionDataObject ExtensionData
		{
			get { return extendedData; }
			set { extendedData = value; }
		}

		/// <summary>
		/// Adds only if no stored item has the same id, so the first item added for an id is the
		/// one kept.
		/// </summary>
		public void SIAddItems(Item item)
		{
			if (!spcItems.Exists(i=>i.getId()==item.getId()))
			{
				spcItems.Add(item);
			}
		}

		public bool SICheckItems(string pid)
		{
			return spcItems.Exists(i=>i.getId()==pid);
		}

		/// <summary>
		/// Returns false for an id that was never added.
		/// </summary>
		public bool SICheckPurchased(string pid)
		{
			if (spcItems.Find(i=>i.getId()==pid)!=null)
			{
				return spcItems.Find(i=>i.getId()==pid).CheckPurchased();
			}
			return false;
		}

		public void SIPurchaseSpcItem(string pid)
		{
			if (spcItems!=null)
			{
				spcItems.Find(i=>i.getId()==pid).PurchaseItem();
			}
		}
		public void SIUnPurchaseSpcItem(string pid)
		{
			if (spcItems!=null)
			{
				spcItems.Find(i=>i.getId()==pid).UnPurchaseItem();
			}
		}
		public long SIGetPurchasedTime(string pid)
		{
			if (spcItems!=null)
			{
				return spcItems.Find(i=>i.getId()==pid).GetPurchasedTime();
			}
			return 0;
		}

		/// <summary>
		/// As in the other chapter accessors, type 0 picks chapterData and any other value picks
		/// challengeData; chapter and level must be valid indexes.
		/// </summary>
		public bool CheckHintPurchace(int chapter, int level, int type)
		{
			if (type == 0)
			{
				return chapterData[chapter].BoughtHint(level);
			}
			else
			{
				return challengeData[chapter].BoughtHint(level);
			}
		}

		public void PurchaceHint(int chapter, int level, int type)
		{
			if (type == 0)
			{
				chapterData[chapter].BuyHint(level);
			}
			else
			{
				challengeData[chapter].BuyHint(level);
			}
		}

		public void AddChapter(int[] info, int type)
		{
			if (type == 0)
			{
				chapterData.Add(new ChapterData(info));
			}
			else
			{
				challengeData.Add(new ChapterData(info));
			}
		}

		public int GetChapterRating(int chapter, int type)
		{
			if (type == 0)
			{
				return chapterData[chapter].GetRating();
			}
			else
			{
				return challengeData[chapter].GetRating();
			}
		}

		public bool GetChapterAvailability(int chapter, int type)
		{
			if (type == 0)
			{
				return chapterData[chapter].IsUnlocked();
			}
			else
			{
				return challengeData[chapter].IsUnlocked();
			}
		}

		/// <summary>
		/// Counts the chapters in the chosen list whose levels are all clear, calling
		/// isChapterAllClear on each index.
		/// </summary>
		public int GetClearedChapters(int type)
		{
			int cnt = 0;
			int size;
			if (type == 0)
			{
				size = chapterData.Count;
			}
			else
			{
				size = challengeData.Count;
			}
			for (int i = 0; i < size; i++)
			{

				if (isChapterAllClear(i, type))
				{
					cnt++;
				}
			}
			return cnt;
		}

		/// <summary>
		/// Chapter 0 can always be opened. A later chapter opens only when every level of the
		/// previous chapter is clear.
		/// </summary>
		public void UnlockChapter(int chapter, int type)
		{
			if (chapter == 0 || isChapterAllClear(chapter - 1, type))
			{
				if (type == 0)
				{
					chapterData[chapter].UnLockChapter(GetTotalRating(type));
				}
				else
				{
					challengeData[chapter].UnLockChapter(GetTotalRating(type));
				}

			}
		}

		/// <summary>
		/// Same rule plus a balance check that this.cash is at least cash. Because of the ||,
		/// chapter 0 skips both checks, and the balance is compared but left unchanged.
		/// </summary>
		public void UnlockChapter(int chapter, int cash, int type)
		{
			if (chapter == 0 || (isChapterAllClear(chapter - 1, type) && this.cash >= cash))
			{
				if (type == 0)
				{
					chapterData[chapter].UnLockChapter();
				}
				else
				{
					challengeData[chapter].UnLockChapter();
				}

			}
		}

		public int GetChapterUnlockTreshold(int chapter, int type)
		{
			if (type == 0)
			{
				return chapterData[chapter].GetThreshold();
			}
			else
			{
				return challengeData[chapter].GetThreshold();
			}

		}

		/// <summary>
		/// ANDs the clear flag of every level, so a chapter with no levels counts as all clear.
		/// </summary>
		public bool isChapterAllClear(int chapter, int type)
		{
			int levelCount = GetLevelCount(chapter, type);
			bool bClear = true;
			for (int j = 0; j < levelCount; j++)
			{
				if (type == 0)
				{
					bClear &= chapterData[chapter].IsLevelClear(j);
				}
				else
				{
					bClear &= challengeData[chapter].IsLevelClear(j);
				}
			}

			return bClear;
		}
		public bool isLevelClear(int type, int chapter, int level)
		{
			if (type == 0)
			{
				return chapterData[chapter].IsLevelClear(level);
			}
			else
			{
				return challengeData[chapter].IsLevelClear(level);
			}
		}

		/// <summary>
		/// For challenges, a null list is rebuilt from Global.challengeLevelCount, one chapter per
		/// entry. The list is null after a load when the stored data had no challengeData member,
		/// because deserialization skips the constructor.
		/// </summary>
		public int getChapterCount(int type)
		{
			if (type == 0)
			{
				return chapterData.Count;
			}
			else
			{
				if (challengeData == null)
				{
					challengeData = new List<ChapterData>();
					for (int i = 0; i < Global.challengeLevelCount.Length; i++)
					{
						challengeData.Add(new ChapterData(Global.challengeLevelCount[i]));
					}
				}
				return challengeData.Count;

			}
		}

		public int GetLevelCount(int chapter, int type)
		{
			if (type == 0)
			{
				return chapterData[chapter].GetLevelCount();
			}
			else
			{
				return challengeData[chapter].GetLevelCount();
			}
		}

		public int GetLevelRating(int chapter, int level, int type)
		{
			if (type == 0)
			{
				return chapterData[chapter].GetLevelRating(level);
			}
			else
			{
				return challengeData[chapter].GetLevelRating(level);
			}
		}

		public bool GetLevelAvailability(int chapter, int level, int type)
		{
			if (type == 0)
			{
				return chapterData[chapter].IsLevelUnlocked(level);
			}
			else
			{
				return challengeData[chapter].IsLevelUnlocked(level);
			}
		}

		/// <summary>
		/// Caps the rating at 3 before storing it, so 5 becomes 3. ChapterData.SetClear then keeps
		/// whichever value is best.
		/// </summary>
		public void SetLevelClear(int chapter, int level, short rating, int type)
		{
			rating = Math.Min((short)3, rating);
			if (type == 0)
			{
				chapterData[chapter].SetClear(level, rating);
			}
			else
			{
				challengeData[chapter].SetClear(level, rating);
			}
		}

		/// <summary>
		/// Adds up each chapter's running total for the chosen list.
		/// </summary>
		public int GetTotalRating(int type)
		{
			int total = 0;
			List<ChapterData> _data;
			if (type == 0)
			{
				_data = chapterData;
			}
			else
			{
				_data = challengeData;
			}
			foreach (ChapterData temp in _data)
			{
				total += temp.GetRating();
			}
			return total;
		}

		/// <summary>
		/// type indexes nItems and must be below Global.numItems.
		/// </summary>
		public void AddItem(int type, int count)
		{
			nItems[type] += count;
		}

		public void UseItem(int type)
		{
			nItems[type]--;
		}

		public int GetItemCount(int type)
		{
			return nItems[type];
		}

		public long GetDataVersion()
		{
			return lDataVer;
		}

		public void UpdateDataVersion()
		{
			lDataVer++;
		}
	}

}
