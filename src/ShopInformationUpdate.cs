/*
 * Shows the player's gem, solution and stamina totals from Data.pData, with each label optional
 * and skipped when null. Start sets the font for the current language, and Update refreshes the
 * values every frame. When either infinite stamina check is true, the stamina label is replaced by
 * the Infinity object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopInformationUpdate : MonoBehaviour {

	public UILabel gem;
	public UILabel solution;
	public UILabel stamina;
    public GameObject Infinity;


    void	Start()
	{
		if(gem != null)
        {
            gem.bitmapFont = Global.Fonts[Global.Language - 1];
        }

        if (solution != null)
		{
			solution.bitmapFont = Global.Fonts[Global.Language-1];
		}

		if (stamina != null)
		{
			stamina.bitmapFont = Global.Fonts[Global.Language-1];
		}
	}

    void Update ()
	{
		if (gem != null)
        {

            gem.text = Data.pData.GetCash().ToString ();
        }

        if (solution != null)
        {
            // Item index 0 supplies the count for the solution label.
            solution.text = Data.pData.GetItemCount (0).ToString ();
        }

        if (stamina != null)
        {
            if (Data.pData.IsPermInfStamina() || Data.pData.IsInfStamina())
            {
                // Infinity must be assigned whenever stamina is assigned, since it is used without
                // a null check.
                Infinity.SetActive(true);
                stamina.gameObject.SetActive(false);
            }
            else
            {
                Infinity.SetActive(false);
                stamina.gameObject.SetActive(true);
                stamina.text = Data.pData.GetStamina().ToString();
            }
        }
	}
}
