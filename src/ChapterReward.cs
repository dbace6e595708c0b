/*
 * Drives the chapter star-reward panel: it shows collected stars against the chapter total and
 * grants up to three one-time rewards at 18, 36 and 54 stars. OnEnable does nothing unless
 * Global.LevelType is 0. In GameScene it hides the reward buttons and starts the count from the
 * stars held before this run. The GetStar coroutine then adds the run's stars one at a time and
 * grants each reward whose threshold it lands on. It then sets bCalculate, and Update animates the
 * progress bar. Elsewhere, OnEnable shows each unclaimed reward button and wires its click to
 * GetReward or LackStars, depending on the stars held.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using UnityEngine.SceneManagement;

public class ChapterReward : MonoBehaviour {
	public UILabel TotalStar;
	public UILabel Goal_1;
	public UILabel Goal_2;
	public UILabel Goal_3;
	public UIButton Reward_1;
	public UIButton Reward_2;
	public UIButton Reward_3;
	public UISprite Progress;

	/// <summary>
	/// totalStar is three times the chapter's level count; currentStar is the number shown on the
	/// label; getStar counts how many of this run's stars have already been added to currentStar.
	/// </summary>
	int totalStar;
	int currentStar;
	public int getStar;	

	/// <summary>
	/// starGuage is the fill value animated by Update, moving from startStar toward currentStar.
	/// </summary>
	float starGuage;
    float startStar;

	string RewardData_1;
	string RewardData_2;
	string RewardData_3;

    public float CalculateTime;
    private bool bCalculate = false;
    StringBuilder sb = new StringBuilder();

	void OnEnable()
	{
	    if(Global.LevelType == 0)
	    {
    		// Reward keys take the form "type_chapter_index", e.g. "0_3_1" for the second reward
    		// of chapter 3; GetReward adds the key to playData, and its presence hides that
    		// button.
    		RewardData_1 = Global.LevelType + "_" + Global.selectedChapter + "_" + 0;
    		RewardData_2 = Global.LevelType + "_" + Global.selectedChapter + "_" + 1;
    		RewardData_3 = Global.LevelType + "_" + Global.selectedChapter + "_" + 2;

    		TotalStar.bitmapFont = Global.Fonts[Global.Language - 1];
			Goal_1.bitmapFont = Global.Fonts[Global.Language - 1];
			Goal_2.bitmapFont = Global.Fonts[Global.Language - 1];
			Goal_3.bitmapFont = Global.Fonts[Global.Language - 1];

    		// Example: a chapter with 18 levels gives 18 * 3 = 54 possible stars.
    		totalStar = Global.chapterLevelCount[Global.selectedChapter - 1][0] * 3;
    		currentStar = Data.pData.GetChapterRating(Global.selectedChapter - 1, Global.LevelType);

    		if(SceneManager.GetActiveScene().name == "GameScene")
    		{
    			Reward_1.gameObject.SetActive(false);
    			Reward_2.gameObject.SetActive(false);
    			Reward_3.gameObject.SetActive(false);

    			// The saved rating already includes this run's stars, so the count is rolled back
    			// to where it stood before them. Example: rating 20, 3 stars earned, getStar 0
    			// gives 17; GetStar then counts 18, 19, 20.
    			currentStar -= GameEngine.nStars.Count - getStar;
    			startStar = currentStar;

    			sb.Remove(0, sb.Length);
    			TotalStar.text = sb.AppendFormat("{0}/{1}", currentStar, totalStar).ToString();
    			Progress.fillAmount = (float)currentStar / (float)totalStar;

    			// Each enable replays the slide-in and fade-in tweens from their start.
    			transform.FindChild ("Pos").GetComponent<TweenPosition> ().ResetToBeginning ();
    			transform.FindChild ("Pos").GetComponent<TweenPosition> ().enabled = true;

    			GetComponent<TweenAlpha> ().ResetToBeginning ();
    			GetComponent<TweenAlpha> ().enabled = true;

    			StartCoroutine(GetStar());
    		}
    		else
    		{
    			sb.Remove(0, sb.Length);
    	    	TotalStar.text = sb.AppendFormat("{0}/{1}", currentStar, totalStar).ToString();
    	    	Progress.fillAmount = (float)currentStar / (float)totalStar;

    	    	// A button stays visible only while its reward has not been recorded in playData.
    	    	if(Data.pData.playData.ContainsKey(RewardData_1)) Reward_1.gameObject.SetActive(false);
    	    	else Reward_1.gameObject.SetActive(true);

    			if(Data.pData.playData.ContainsKey(RewardData_2)) Reward_2.gameObject.SetActive(false);
    			else Reward_2.gameObject.SetActive(true);

    			if(Data.pData.playData.ContainsKey(RewardData_3)) Reward_3.gameObject.SetActive(false);
    			else Reward_3.gameObject.SetActive(true);

    	    	// The star count picks how many buttons are claimable: 54 or more unlocks all
    	    	// three, 36 or more the first two, 18 or more the first. Every button not unlocked
    	    	// gets a click handler that opens the lack-of-stars popup.
    	    	if(currentStar == 54)
    	    	{
    	    		ActivateReward(Reward_1);
    	    		ActivateReward(Reward_2);
    	    		ActivateReward(Reward_3);
    	    		EventDelegate.Add(Reward_1.onClick,
    	    			delegate ()
    	    			{
    	    				GetReward(0);
    	    				Reward_1.gameObject.SetActive(false);
    					}
    				);

    	    		EventDelegate.Add(Reward_2.onClick,
    	    			delegate ()
    	    		    {
    	    		    	GetReward(1);
    	    		    	Reward_2.gameObject.SetActive(false);
    					}
    			    );

    	    		EventDelegate.Add(Reward_3.onClick,
    	    			delegate ()
    	    			{
    	    				GetReward(2);
    	    				Reward_3.gameObject.SetActive(false);
    					}
    				);
    	    	}
    	    	else if(currentStar >= 36)
    	    	{
    	    		ActivateReward(Reward_1);
    	    		ActivateReward(Reward_2);
    	    		EventDelegate.Add(Reward_1.onClick,
    	    			delegate ()
    	    			{
    	    				GetReward(0);
    	    				Reward_1.gameObject.SetActive(false);
    					}
    				);

    	    		EventDelegate.Add(Reward_2.onClick,
    	    			delegate ()
    	    		    {
    	    		    	GetReward(1);
    	    		    	Reward_2.gameObject.SetActive(false);
    					}
    			    );

    	    		EventDelegate.Add(Reward_3.onClick,
    	    			delegate ()
    	    		    {
    	    		    	LackStars();
    			    	}
    			    );
    	    	}
    	    	else if(currentStar >= 18)
    	    	{
    	    		ActivateReward(Reward_1);
    	    		EventDelegate.Add(Reward_1.onClick,
    	    			delegate ()
    	    			{
    	    				GetReward(0);
    	    				Reward_1.gameObject.SetActive(false);
    					}
    				);

    	    		EventDelegate.Add(Reward_2.onClick,
    	    			delegate ()
    	    			{
    	    				LackStars();
    	    			}
    	    		);

    	    		EventDelegate.Add(Reward_3.onClick,
    	    			delegate ()
    	    			{
    	    				LackStars();
    	    			}
    	    		);
    	    	}
    	    	else if(currentStar < 18)
    	    	{
    	    		EventDelegate.Add(Reward_1.onClick,
    	    			delegate ()
    	    			{
    	    				LackStars();
    	    			}
    	    		);

    	    		EventDelegate.Add(Reward_2.onClick,
    	    			delegate ()
    	    			{
    	    				LackStars();
    	    			}
    	    		);

    	    		EventDelegate.Add(Reward_3.onClick,
    	    			delegate ()
    	    			{
    	    				LackStars();
    	    			}
    	    		);
    	    	}
    		}
	    }
	}

	void Update()
	{
	    if(bCalculate)
	    {
	        // CalculateTime is the lerp factor and grows by one per second, so the bar takes one
	        // second from startStar to currentStar if CalculateTime starts at 0.
	        CalculateTime += Time.deltaTime / 1.0f;
	        starGuage = Mathf.Lerp(startStar, currentStar, CalculateTime);

	        Progress.fillAmount = starGuage / totalStar;
	        // Mathf.Lerp clamps its factor to 1, so once CalculateTime reaches 1 the gauge equals
	        // currentStar exactly and the animation stops.
	        if(starGuage == currentStar)
	        {
	            bCalculate = false;
	        }
	    }
	}

	/// <summary>
	/// After a 2-second pause, this adds one star every 0.1 s until all of the run's stars are
	/// counted. It then hands the bar animation to Update.
	/// </summary>
	public IEnumerator GetStar()
	{
		yield return new WaitForSeconds(2.0f);

		while(getStar < GameEngine.nStars.Count)
		{
			yield return new WaitForSeconds(0.1f);
			getStar ++;
			currentStar++;

			sb.Remove(0, sb.Length);
			TotalStar.text = sb.AppendFormat("{0}/{1}", currentStar, totalStar).ToString();

			// Exact comparisons grant a reward only when the count lands on 18, 36 or 54 during
			// this run. Example: counting from 17 to 20 passes 18 and grants reward 0.
			if(currentStar == 54)
			{
				GetReward(2);
			}
			else if(currentStar == 36)
			{
				GetReward(1);
			}
			else if(currentStar == 18)
			{
				GetReward(0);
			}
		}
		bCalculate = true;
	}

	void ActivateReward(UIButton reward)
	{
		// Every button state is given the same "getable" sprite, so hovering or pressing does not
		// change its look; the scale tween makes it pulse.
		reward.GetComponent<UISprite>().spriteName = "Btn_ChapReward_Getable";
		reward.normalSprite = "Btn_ChapReward_Getable";
		reward.hoverSprite = "Btn_ChapReward_Getable";
		reward.disabledSprite = "Btn_ChapReward_Getable";
		reward.pressedSprite = "Btn_ChapReward_Getable";
		reward.GetComponent<TweenScale> ().enabled = true;
	}

	/// <summary>
	/// Type 0 gives 20 cash, type 1 gives one of item 0, and type 2 gives 30 cash. Each case shows
	/// the matching popup, records the claim key in playData and logs the event.
	/// </summary>
	void GetReward(int type)
	{
		switch(type)
		{
		    case 0  :
		    	Data.pData.AddCash(20);
		    	GameObject.Find("PopupManager").GetComponent<PopupManager>().ChapterRewardPopup(0, 20);
		    	Data.pData.playData.Add(RewardData_1, 20);
		    	Global.FirebaseLog("ChapterReward", Global.selectedChapter.ToString(), "1");
		    	break;
		    case 1  :
		    	Data.pData.AddItem(0, 1);
		    	GameObject.Find("PopupManager").GetComponent<PopupManager>().ChapterRewardPopup(1, 1);
		    	Data.pData.playData.Add(RewardData_2, 1);
		    	Global.FirebaseLog("ChapterReward", Global.selectedChapter.ToString(), "2");
		    	break;
		    case 2  :
		    	Data.pData.AddCash(30);
		    	GameObject.Find("PopupManager").GetComponent<PopupManager>().ChapterRewardPopup(0, 30);
		    	Data.pData.playData.Add(RewardData_3, 30);
		    	Global.FirebaseLog("ChapterReward", Global.selectedChapter.ToString(), "3");
		    	break;
		}
		// Saves the player data right after a claim, so the reward and its claim key are stored
		// together.
		Assets.Scripts.Player_IO.Save();
	}

	public void LackStars()
	{
		GameObject.Find("PopupManager").GetComponent<PopupManager>().LackStars();
	}
}
