/*
 * Builds a shop row from a ShopDT: goods icon and name, bundle count, currency icon and base
 * price, plus a discount badge, strike line and reduced price when a discount applies. Only the
 * buy button gets the click and press callbacks; f_Reset clears texts, badge and callbacks and
 * hides the row.
 */
using UnityEngine;

public class ShopPrefCache : PrefCacheBase
{
    public UISprite sIcon;
    public UILabel sName;
    public UILabel sCount;

    public UILabel sBeforePrice;
    public UILabel sAfterPrice;
    public UISprite sDelLineSp;
    public UILabel sSaleOffLabel;
    public UISprite sMoneyType;
    public GameObject m_BuyItemGO;


    public override void f_Init(object temp, UIEventListener.VoidDelegate onClick_ItemShow,
        UIEventListener.VoidDelegate onClick_Item, UIEventListener.BoolDelegate onPress_Drag)
    {
        ShopDT tempShopDT = (ShopDT)temp;
        int id = tempShopDT.Id;
        GoodDT gdt = tempShopDT.m_GoodDT;
        this.sIcon.atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(int.Parse(gdt.ItemIcon));
        this.sIcon.spriteName = gdt.ItemIcon;
        // The name packs shop id and bundle size as "id#BuyNum", e.g. "12#5", for the callbacks.
        this.gameObject.name = tempShopDT.Id + "#" + tempShopDT.BuyNum;
        
        this.sName.text = gdt.ItemName;
        string tempString = string.Empty;
        // A count is shown only for bundles above one.
        if (tempShopDT.BuyNum > 1)
        {
            tempString = tempShopDT.BuyNum.ToString();
        }
        this.sCount.text = tempString;
        this.sBeforePrice.text = tempShopDT.BuyPrice.ToString();

        // Unlisted BuyType values leave the currency sprite as it was, which after f_Reset is
        // empty.
        switch (tempShopDT.BuyType)
        {
            case (int)eMoneyType.emt_Gold:
                this.sMoneyType.spriteName = "Icon_Gold";
                break;
            case (int)eMoneyType.emt_Diamond:
                this.sMoneyType.spriteName = "Icon_Diamond";
                break;
            case (int)eMoneyType.emt_Score:
                this.sMoneyType.spriteName = "Icon_Medal";
                break;

            case (int)eMoneyType.emt_marchScore:
                this.sMoneyType.spriteName = string.Empty;
                break;


        }

        //商店打折功能.
        if (tempShopDT.Discount == 100)
        {
            this.sSaleOffLabel.text = string.Empty;
            this.sSaleOffLabel.gameObject.SetActive(false);
            this.sDelLineSp.alpha = 0;
            this.sAfterPrice.text = string.Empty;
            this.sBeforePrice.text = string.Empty + tempShopDT.BuyPrice;
        }
        else
        {
            // Integer division gives tenths for the badge, e.g. 85 shows 8 and 80 shows 8.
            int tempDiscount = tempShopDT.Discount / 10;

            this.sSaleOffLabel.text = tempDiscount + "折";
            this.sSaleOffLabel.gameObject.SetActive(true);
            this.sDelLineSp.alpha = 1;

            // Integer math floors the result, e.g. Discount 80 at price 250 gives 200, and 85 at
            // 99 gives 84.
            this.sAfterPrice.text = string.Empty + (tempShopDT.Discount * tempShopDT.BuyPrice) / 100;
            this.sBeforePrice.text = string.Empty + tempShopDT.BuyPrice;
        }

        UIEventListener.Get(m_BuyItemGO).onClick = onClick_Item;  
        UIEventListener.Get(m_BuyItemGO).onPress = onPress_Drag;

        this.gameObject.SetActive(true);
    }

    public override void f_Reset()
    {
        this.sName.text = string.Empty;
        this.sCount.text = string.Empty;
        this.sBeforePrice.text = string.Empty;
        this.sMoneyType.spriteName = string.Empty;

        //商店打折功能.
        this.sSaleOffLabel.text = string.Empty;
        this.sSaleOffLabel.gameObject.SetActive(false);
        this.sDelLineSp.alpha = 0;
        this.sAfterPrice.text = string.Empty;
        UIEventListener.Get(m_BuyItemGO).onPress = null;
        UIEventListener.Get(m_BuyItemGO).onClick = null;
        this.gameObject.SetActive(false);
    }

}
