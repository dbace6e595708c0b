/*
 * Holds the data for one shop entry: currency, type, name, up to three image names and amounts,
 * normal and sale prices, discount, sale end time, special-package flags and pid. The shorter
 * constructor leaves the second and third images and amounts and the special flags at their
 * defaults. The parameterless one leaves every field at its default.
 */
using UnityEngine;
using System;
public class ShopItem
{
    public ShopItem()
    {
    }

    public ShopItem(string currency, int type, string name, string img, string btnImg, bool sale,
        int ea, int nPrice, int sPrice, float discount, float time, string pid = "")
    {
        currencyType = currency;
        itemType = type;
        goodsName = name;
        imgName_1 = img;
        buttonImgName = btnImg;
        bSale = sale;
        EA_1 = ea;
        normalPrice = nPrice;
        salePrice = sPrice;
        saleDiscount = discount;
        // The cast applies to time before the multiply, so fractional seconds are truncated:
        // 3600.9 becomes 3600 seconds, that is 36,000,000,000 ticks, and the sale ends one hour
        // after construction. This is computed even when sale is false.
        saleTime = DateTime.Now.Ticks + (long) time * 10000000;
        this.pid = pid;
    }

    public ShopItem(string currency, int type, string name, string img, string img_2, string img_3,
        string btnImg, bool sale,
        int ea, int ea_2, int ea_3, int nPrice, int sPrice, float discount, float time,
        bool sellGem, bool sellSolution, bool sellStamina, bool removeAD, string pid = "")
    {
        currencyType = currency;
        itemType = type;
        goodsName = name;
        imgName_1 = img;
        imgName_2 = img_2;
        imgName_3 = img_3;
        buttonImgName = btnImg;
        bSale = sale;
        EA_1 = ea;
        EA_2 = ea_2;
        EA_3 = ea_3;
        normalPrice = nPrice;
        salePrice = sPrice;
        saleDiscount = discount;
        // Same tick conversion and truncation as in the shorter constructor.
        saleTime = DateTime.Now.Ticks + (long)time * 10000000;
        bSpecialGem = sellGem;
        bSpecialSolution = sellSolution;
        bSpecialStamina = sellStamina;
        bSpecialAd = removeAD;
        this.pid = pid;
    }



    public string currencyType;
    public int itemType;
    public string goodsName;
    public string imgName_1;
    public string imgName_2;
    public string imgName_3;
    public string buttonImgName;
    public bool bSale;
    public int EA_1;
    public int EA_2;
    public int EA_3;
    public int normalPrice;
    public int salePrice;
    public float saleDiscount;
    /// <summary>
    /// Stored as an absolute value on the DateTime.Now tick scale, which ShopGoods compares against
    /// DateTime.Now.Ticks.
    /// </summary>
    public long saleTime;
    public bool bSpecialAd;
    public bool bSpecialGem;
    public bool bSpecialSolution;
    public bool bSpecialStamina;
    public string pid;
}
