/*
 * Polls the network every 5 seconds through a coroutine that yields a fresh run of itself. It
 * counts consecutive failed checks and resets the count on success.
 */
using UnityEngine;
using System.Collections;

public class CheckNetwork : MonoBehaviour {
    PopupManager popupManager;
    RequestNetwork checkNetwork;
    int count = 0;
	// Use this for initialization
	void Start () {
	    popupManager = GameObject.Find("PopupManager").GetComponent<PopupManager>();
	    checkNetwork = GameObject.Find("GameObject").GetComponent<RequestNetwork>();
	    StartCoroutine("NetworkChecking");
	}

	IEnumerator NetworkChecking()
	{
	    // The count is tested before each new check. Two failed checks in a row close this popup
	    // and show the disconnect popup on the next pass, about 5 seconds later.
	    if(count >= 2)
	    {
	        popupManager.ExitButton(transform.FindChild("btn_Close"));
	        popupManager.DisconnectNetwork();
	    }

	    checkNetwork.CheckNetwork();

	    if(Global.bConnectNetwork == false)
	    {
	        count++;
	    }
	    else
	    {
	        count = 0;
	    }

	    yield return new WaitForSeconds(5.0f);

	    yield return NetworkChecking();
	}
}
