/*
 * Runs a sale countdown on every frame for one shop entry. BuyType 0 reads Data.staminaShop and 1
 * reads Data.solutionShop, with GoodsNum as the index; other values do nothing. While the entry is
 * on sale, the timer label shows the remaining time followed by Global.Strings[7][13]. Once no
 * time is left, the sale badges and timer are hidden, the normal price is shown and bSale is
 * cleared.
 */
using System;
using UnityEngine;

public class ShopGoods : MonoBehaviour
{
    public int BuyType;
    public int GoodsNum;

    public UISprite Goods_Img;
    public UILabel txt_Goods_Name;
    public UILabel txt_Goods_EA;
    public UILabel txt_Goods_Price;
    public UILabel txt_Goods_Currency;
    public UILabel txt_Goods_Bonus;
    public UILabel txt_Goods_Discount;
    public UILabel txt_Goods_Timer;
    public GameObject Goods_Hottime;
    public GameObject Goods_Sale;
    public GameObject Goods_BonusFlag;
    public GameObject Goods_Discount;
    public UIButton Goods_BuyButton;
    public GameObject Goods_img_Currency;

    void Update()
    {
        switch (BuyType)
        {
            case 0:
                if (Data.staminaShop[GoodsNum].bSale)
                {
                    // saleTime is an absolute tick count, set by ShopItem as construction time
                    // plus seconds times 10,000,000. Example: 90,061 seconds left gives TotalHours
                    // 25.02, shown as "25:01:01"; hours are not wrapped at 24.
                    long remain = Data.staminaShop[GoodsNum].saleTime - DateTime.Now.Ticks;
                    TimeSpan time = TimeSpan.FromTicks(remain);
                    txt_Goods_Timer.text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)time.TotalHours, time.Minutes, time.Seconds) + Global.Strings[7][13];

                    // The label is written before this check, but on the frame the time runs out
                    // it is hidden in the same pass.
                    if (remain <= 0)
                    {
                        Goods_Discount.SetActive(false);
                        Goods_Sale.SetActive(false);
                        txt_Goods_Price.gameObject.SetActive(true);
                        txt_Goods_Timer.gameObject.SetActive(false);
                        // Clearing bSale on the shared entry stops the countdown on later frames.
                        Data.staminaShop[GoodsNum].bSale = false;
                    }
                }
                break;
            case 1:
                if (Data.solutionShop[GoodsNum].bSale)
                {
                    long remain = Data.solutionShop[GoodsNum].saleTime - DateTime.Now.Ticks;
                    TimeSpan time = TimeSpan.FromTicks(remain);
                    txt_Goods_Timer.text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)time.TotalHours, time.Minutes, time.Seconds) + Global.Strings[7][13];

                    if (remain <= 0)
                    {
                        Goods_Discount.SetActive(false);
                        Goods_Sale.SetActive(false);
                        txt_Goods_Price.gameObject.SetActive(true);
                        txt_Goods_Timer.gameObject.SetActive(false);
                        Data.solutionShop[GoodsNum].bSale = false;
                    }
                }
                break;
        }
    }
}
