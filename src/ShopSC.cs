/*
 * Holds shop entries from two sources: the fixed table parsed from script text into m_aData, and a
 * server list for buy type 9 kept in m_aData9. f_Load asks the server for discounts, writes each
 * rate onto the matching m_aData entry, then passes the whole list to the caller's handler.
 * f_GetListForBuyType9 answers from m_aData9 when it is filled and iType is 0; otherwise it
 * requests the list and rebuilds it in On_CallBack_RequestShopList. Entries of both kinds link to
 * their goods record through glo_Main's GoodsSC.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ccU3DEngine;

public class ShopSC 
{
    /// <summary>
    /// Set by f_Load; invoked by the discount reply and, at most once, at the end of the string
    /// parse if still set.
    /// </summary>
    ccCallback m_CallBackHandler = null;
    /// <summary>
    /// Replaced on every f_GetListForBuyType9 call, so only the latest caller gets the next server
    /// reply.
    /// </summary>
    ccCallback m_CallBackHandler_GetListForBuyType9 = null;
    public List<ShopDT> m_aData = new List<ShopDT>();
    public List<ShopDT> m_aData9 = new List<ShopDT>();

    //================================================
    /*
     * 功	能：构造函数
    */
    public ShopSC()
    {

    }

    //================================================
    /*
     * 功	能：加载数据
    */
    public void f_LoadSCForData(string ppSQL)
    {
        DispSaveData(ppSQL);
    }

    //================================================
    /*
     * 功	能：加载数据
    */
    public bool f_Load(ccCallback handler, Object pParent = null)
    {
        m_CallBackHandler = handler;
        
        // The handler is not called here; it runs when the discount reply arrives.
        GameSocket.GetInstance().f_RequestShopDiscount(On_CallBack_ShopDiscountList, null);
        
        return true;
    }

    private void On_CallBack_ShopDiscountList(int iData, int iNum, System.Collections.ArrayList aData)
    {
        if (iNum > 0)
        {
            foreach (basicNode1 kNode in aData)
            {
                int iDiscount = kNode.value1;
                // Each value packs id and rate as id * 1000 + rate. For example, 12345 gives shop
                // id 12 and rate 345, so rates range from 0 to 999.
                int iId = iDiscount / 1000;
                int iRate = iDiscount % 1000;
                ShopDT shopDT = f_Get(iId);
                shopDT.Discount = iRate;
            }
        }
        // Called even when iNum is 0, in which case the list has no discounts applied.
        m_CallBackHandler(f_GetALL());
    }

    //================================================
    /*
     * 功	能：分析初始的数据
    */
	void DispSaveData(HttpDataDT eHttpDataDT)
    {
        // Only this overload clears the list; the string overload called by f_LoadSCForData
        // appends to what is already there.
        m_aData.Clear();
        string strData = eHttpDataDT.m_strRetData;
        if (strData == string.Empty)
        {
            MessageBox.DEBUG("物品脚本为空");
            return;
        }

        DispSaveData(strData);
    }

    void DispSaveData(string ppSQL)
    {
        string[] split = { "1#QW" };
        string[] strLine = ppSQL.Split(split, System.StringSplitOptions.None);
    
        string[] split1 = { "|" };
        string[] strSinLine = strLine[1].Split(split1, System.StringSplitOptions.None);
        for (int i=0; i<strSinLine.Length; i++)
        {
            try{
                if (strSinLine[i] == string.Empty)
                {
                    MessageBox.DEBUG("商店脚本存在空记录, " + i);
                    continue;
                }
                string[] split12 = { "@," };
                // Seven "@," fields are read: id, item id, buy type, price, count, iDisplay and
                // sort id. A short record throws and is dropped by the catch.
                string[] scLine = strSinLine[i].Split(split12, System.StringSplitOptions.None);
                int iMovePos = 0;
                ShopDT ppDT = new ShopDT();

                ppDT.Id = ccMath.atoi(scLine[iMovePos++]);
                if (!CheckEro.f_CheckId(ppDT.Id))
                {
                    MessageBox.DEBUG("商店脚本Id错误, " + i);
                    continue;
                }
                ppDT.ItemId = ccMath.atoi(scLine[iMovePos++]);
                ppDT.BuyType = ccMath.atoi(scLine[iMovePos++]);
                ppDT.BuyPrice = ccMath.atoi(scLine[iMovePos++]);
                ppDT.BuyNum = ccMath.atoi(scLine[iMovePos++]);
                ppDT.iDisplay = ccMath.atoi(scLine[iMovePos++]);
                ppDT.iSortId = ccMath.atoi(scLine[iMovePos++]);
                // Resolved at parse time, so goods must be parsed before this table for the link
                // to be filled.
                ppDT.m_GoodDT = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(ppDT.ItemId);
                m_aData.Add(ppDT);
            }
            catch
            {
                MessageBox.DEBUG("商店脚本记录存在错误, " + i);
            } 
        }

        if (m_CallBackHandler != null) 
        {
            m_CallBackHandler(f_GetALL());
            // Cleared after one call so a later parse does not notify the same caller again.
            m_CallBackHandler = null;
        }
    }

    //================================================
    /*
     * 功	能：得到商城物品
	 * 返回值 : ShopDT
    */

    public ShopDT f_Get(int iId)
    {
        // Linear search in list order; the first entry with the id wins, and null means none
        // matched.
        foreach (ShopDT m_Data in m_aData)
        {
            if (m_Data.Id == iId)
            {
                return m_Data;
            }

        }
        return null;
    }

    //================================================
    /*
     * 功	能：得到所有的商城物品
     * 返回值 : List<ShopDT>
    */
    public List<ShopDT> f_GetALL()
    {
        return m_aData;
    }

	
	/*============================
	活动：
	    获得指定购买类型的列表
	参数：
		iBuyType:[输入]
	返回值：
		返回List<ShopDT>
    ==========================*/
	public List<ShopDT> f_GetListForBuyType(int iBuyType)
	{
		// FindAll builds a new list, but its entries are the same ShopDT objects, so changes to
		// them show in m_aData.
		List<ShopDT> listDT = m_aData.FindAll(
				delegate(ShopDT p) 
				{ 
					return p.BuyType == iBuyType; 
				}
			);
			
		return listDT;
	}

    //================================================
    /*
     * 功	能：获得类型9的商城物品列表
     * 返回值 : bool
    */
    public bool f_GetListForBuyType9(int iType, ccCallback handler, Object pParent = null)
    {
        m_CallBackHandler_GetListForBuyType9 = handler;

        // The cache applies only for iType 0; any other type always goes to the server, and a
        // reply replaces m_aData9 whatever type was requested.
        if (m_aData9.Count > 0 && iType == 0)
        {
            m_CallBackHandler_GetListForBuyType9(m_aData9);
        }
        else
        {
            GameSocket.GetInstance().f_RequestShopList(iType, On_CallBack_RequestShopList, null);
        }
        return true;
    }

    private void On_CallBack_RequestShopList(object data)
    {
        System.Collections.ArrayList list = (System.Collections.ArrayList)data;
        m_aData9.Clear();
        // A null reply leaves m_aData9 empty, and the handler still receives it.
        if (data != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                basicNode5 kNode = (basicNode5)list[i];
                ShopDT shopDT = new ShopDT();
                shopDT.Id = kNode.value1;
                shopDT.ItemId = kNode.value2;
                // The node order differs from the table order: value3 is the count and value4 the
                // price. BuyType is fixed at 9 for every entry.
                shopDT.BuyNum = kNode.value3;
                shopDT.BuyPrice = kNode.value4;
                shopDT.CanBuy = kNode.value5;
                shopDT.BuyType = 9;
                shopDT.m_GoodDT = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(shopDT.ItemId);
                m_aData9.Add(shopDT);
            }
        }
        m_CallBackHandler_GetListForBuyType9(m_aData9);
    }
}
