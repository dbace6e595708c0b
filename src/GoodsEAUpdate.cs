/*
 * Each frame, shows the player's cash or their count of item 0 on a label, chosen by the object's
 * name.
 */
using UnityEngine;

public class GoodsEAUpdate : MonoBehaviour {
	public UILabel Goods;
	int type;

	// Use this for initialization
	void Start ()
	{
	    // type defaults to 0, so any other object name also shows cash.
	    if(transform.gameObject.name == "AreaLockPopup(clone)") type = 0;
	    else if(transform.gameObject.name == "Hint_Popup") type = 1;
	}

	// Update is called once per frame
	void Update ()
	{
	    switch(type)
	    {
	        case 0  :
                Goods.text = Data.pData.GetCash().ToString();
                break;
            case 1  :
                Goods.text = Data.pData.GetItemCount(0).ToString();
                break;
	    }
	}
}
