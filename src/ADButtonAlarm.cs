/*
 * Shows or hides the Alarm object on the rewarded-ad button, based on network state, whether a
 * rewarded video is loaded, the reward cooldown and stamina. Start finds RequestNetwork and runs
 * Check, which repeats every 30 seconds. CheckAlarm applies the same rule once.
 */
using UnityEngine;
using System.Collections;

public class ADButtonAlarm : MonoBehaviour {

	RequestNetwork checkNetwork;

	public GameObject Alarm ;



		// Use this for initialization
		void Start () {
		checkNetwork = GameObject.Find("GameObject").GetComponent<RequestNetwork>();

		StartCoroutine(Check());
		
	}
	
	IEnumerator Check()
	{
		checkNetwork.CheckNetwork();


		if(Global.bConnectNetwork)
		{

			if (Global.pTP_ADMOB.RewardVideoIsLoaded())
			{



				if (Data.pData.IsInfStamina () || Data.pData.IsPermInfStamina ())
				{
					if (Data.GetRewardCoolDown () <= 0)
					{
						Alarm.SetActive(true);
					}
					else if (Data.GetRewardCoolDown () > 0)
					{
						Alarm.SetActive(false);

					}
				}
				else if (!Data.pData.IsInfStamina () && !Data.pData.IsPermInfStamina ())
				{
					// With finite stamina, the alarm shows during cooldown while stamina is below
					// staminaMax. For example, cooldown 40 with stamina 3 of 5 shows it.
					if (Data.GetRewardCoolDown () <= 0 || Data.pData.GetStamina () < Data.staminaMax)
					{
						Alarm.SetActive(true);

					}
					else if(Data.GetRewardCoolDown () > 0 && Data.pData.GetStamina () >= Data.staminaMax)
					{
						Alarm.SetActive(false);
					}
				}
			}
			else 
			{
				Alarm.SetActive(false);
				// With no loaded video, the alarm hides and an ad is requested so a later pass can
				// show it.
				Global.pTP_ADMOB.RequestRewardAD();
			}
		}
		else
		{
			Alarm.SetActive(false);
		}

		yield return new WaitForSeconds(30);
		// Each pass starts a fresh Check, so polling runs as long as this component can run
		// coroutines.
		StartCoroutine(Check());
	}

		public void CheckAlarm()
		{
		checkNetwork.CheckNetwork();


		if(Global.bConnectNetwork)
		{
			
			if (Global.pTP_ADMOB.RewardVideoIsLoaded())
			{
				
				

				if (Data.GetRewardCoolDown () <= 0 || (Data.pData.GetStamina () < Data.staminaMax && !Data.pData.IsInfStamina () && !Data.pData.IsPermInfStamina ()))
				{
					Alarm.SetActive(true);
					
				}
				else
				{
					Alarm.SetActive(false);
				}
			}
			else 
			{
				Alarm.SetActive(false);
			}
		}
		else
		{
			Alarm.SetActive(false);
		}
	}





}
