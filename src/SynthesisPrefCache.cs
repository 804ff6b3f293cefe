/*
 * Builds a crafting row from a SyntheticDT: product icon, name and output count, plus a state
 * label saying whether every required material is held in enough quantity. The button gets the
 * click and press callbacks; f_Reset clears name, count and callbacks.
 */
using UnityEngine;
public class SynthesisPrefCache : PrefCacheBase
{

    public UISprite m_IconSprite;
    public UILabel m_NameLabel;
    public UILabel m_CountLabel;
    public UILabel m_StateLabel;

    public GameObject m_BtnComp;

    public override void f_Init(object temp, UIEventListener.VoidDelegate onClick_ItemShow,
        UIEventListener.VoidDelegate onClick_Item, UIEventListener.BoolDelegate onPress_Drag)
    {
        SyntheticDT tempSyntheticDT = (SyntheticDT)temp;

        int id = tempSyntheticDT.GetGoods;
        GoodDT gdt =
            glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(id);
        // With no goods entry the row is left untouched, keeping what f_Reset or the previous
        // f_Init left.
        if (gdt == null)
        {
            return;
        }

        this.m_IconSprite.atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(int.Parse(gdt.ItemIcon));
        this.m_IconSprite.spriteName = gdt.ItemIcon;

        // The name packs recipe id and output count as "SyntheticID#GetNum" for the callbacks.
        this.gameObject.name = tempSyntheticDT.SyntheticID + "#" + tempSyntheticDT.GetNum;

        if (CheckCanSysthesis(tempSyntheticDT))
        {
            this.m_StateLabel.text = "[64FF64]可合成";
        }
        else
        {
            this.m_StateLabel.text = "[DCD2C8]材料不足";
        }
        

        this.m_NameLabel.text = gdt.ItemName;

        string tempString = string.Empty;
        // An output count is shown only above one.
        if (tempSyntheticDT.GetNum > 1)
        {
            tempString = tempSyntheticDT.GetNum.ToString();
        }
        this.m_CountLabel.text = tempString;
        

        UIEventListener.Get(m_BtnComp).onClick = onClick_Item;
        UIEventListener.Get(m_BtnComp).onPress = onPress_Drag;

    }

    /// <summary>
    /// 检测是否可以合成.
    /// </summary>
    /// <returns></returns>
    private bool CheckCanSysthesis(SyntheticDT tSyntheticDT)
    {
        GoodDT gdt = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(tSyntheticDT.GetGoods);
        // strNeed is '#'-separated "goodsId;count" pairs; e.g. "2001;3#2002;1" holding 5 and 0
        // gives false because the second material is short.
        string[] needStr = ccMath.f_String2ArrayString(tSyntheticDT.strNeed, "#");
        bool[] isHaveArray = new bool[needStr.Length];
        for (int i = 0; i < needStr.Length; i++)
        { 
            int[] needC = ccMath.f_String2ArrayInt(needStr[i], ";");
            gdt = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(needC[0]);
            // The held count comes from the player's goods pool for that material's id.
            int goodsNum = StaticValue.m_GoodsPool.f_GetHaveNum(gdt.Id);
            if (goodsNum >= needC[1])
            {
                isHaveArray[i] = true;
            }
            else if (goodsNum >=  0)
            {
                isHaveArray[i] = false;
            }
            else
            {
                isHaveArray[i] = false;
            }
        }

        // One short material makes the result false; an empty requirement list gives true.
        foreach (bool b in isHaveArray)
        {
            if (!b)
            {
                return false;
            }
        }
        return true;

    }

    /// <summary>
    /// Icon and state label are not cleared here; the next f_Init overwrites them unless it stops
    /// early on missing goods.
    /// </summary>
    public override void f_Reset()
    {
        this.m_NameLabel.text = string.Empty;
        this.m_CountLabel.text = string.Empty;

        UIEventListener.Get(m_BtnComp).onPress = null;
        UIEventListener.Get(m_BtnComp).onClick = null;

    }

}
