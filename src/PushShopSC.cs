/*
 * Loads a list of push-shop entries (id, text, price, count) from an HTTP request and hands it to
 * a stored callback. f_Load either answers at once from the cached list or starts the request.
 * DispSaveData parses the reply, replaces the list and then invokes the same callback.
 */
using UnityEngine;
using System.Collections.Generic;
using ccU3DEngine;

public class PushShopDT
{
    public int Id;
    public  string readme;
    public  int BuyPrice;
    public  int BuyNum;
}

public class PushShop
{
    /// <summary>
    /// Set by each f_Load call and invoked later by DispSaveData, so a second f_Load before the
    /// reply arrives replaces the handler that receives it.
    /// </summary>
    ccCallback m_CallBackHandler = null;
    public List<PushShopDT> m_aData = new List<PushShopDT>();

    //================================================
    /*
     * 功	能：加载数据
    */
    public bool f_Load(ccCallback handler, Object pParent = null)
    {
        m_CallBackHandler = handler;
        // A non-empty list means an earlier reply was parsed; the handler is called synchronously
        // with it and no request is made.
        if (m_aData.Count > 0)
        {
            m_CallBackHandler(f_GetALL());
        }
        else
        {
            glo_Main.GetInstance().m_Http.f_LoadPushShop(DispSaveData);
        }

        // Returns true in both branches; the data reaches the caller only through the handler.
        return true;
    }

    //================================================
    /*
     * 功	能：分析初始的数据
    */
	void DispSaveData(HttpDataDT eHttpDataDT)
    {
        // The list is cleared before the empty check, so an empty reply leaves it empty and does
        // not invoke the handler.
        m_aData.Clear();
        string ppSQL = eHttpDataDT.m_strRetData;
        if (ppSQL == string.Empty)
        {
            MessageBox.DEBUG("物品脚本为空");
            return;
        }

        string[] split = { "1#QW" };
        string[] strLine = ppSQL.Split(split, System.StringSplitOptions.None);

        string[] split1 = { "|" };
        string[] strSinLine = strLine[1].Split(split1, System.StringSplitOptions.None);

        for(int i=0; i<strSinLine.Length; i++)
        {
            try{
                if (strSinLine[i] == string.Empty)
                {
                    MessageBox.DEBUG("商店脚本存在空记录, " + i);
                    continue;
                }
                string[] split12 = { "@," };
                // Four "@," fields are read: id, readme text, price and count. Missing fields
                // throw, and the catch drops that record.
                string[] scLine = strSinLine[i].Split(split12, System.StringSplitOptions.None);
                int iMovePos = 0;
                PushShopDT ppDT = new PushShopDT();

                ppDT.Id = ccMath.atoi(scLine[iMovePos++]);
                if (!CheckEro.f_CheckId(ppDT.Id))
                {
                    MessageBox.DEBUG("商店脚本Id错误, " + i);
                    continue;
                }
                ppDT.readme = scLine[iMovePos++];
                ppDT.BuyPrice = ccMath.atoi(scLine[iMovePos++]);
                ppDT.BuyNum = ccMath.atoi(scLine[iMovePos++]);

                m_aData.Add(ppDT);
            }
            catch
            {
                MessageBox.DEBUG("商店脚本记录存在错误, " + i);
            } 
        }
        // The handler receives m_aData itself, the same list that later replies clear and refill.
        m_CallBackHandler(f_GetALL());
    }
    //================================================
    /*
     * 功	能：得到所有物品
     * 返回值 : List<PushShopDT>
    */
    public List<PushShopDT> f_GetALL()
    {
        return m_aData;
    }
}
