/*
 * Loads pay entries from the script into the public list m_aData and merges a server reply into
 * them. f_GetPayList stores the caller's handler and sends a request through GameSocket. The reply
 * lands in On_CallBack_GetPayList, which copies per-entry counts into matching PayDT entries and
 * then passes the whole list to the handler. The load must come first, or the reply finds nothing
 * to update.
 */
using UnityEngine;
using System.Collections;
using ccU3DEngine;
using System.Collections.Generic;
using System;

public class PaySC
{
    /// <summary>
    /// Holds only the most recent handler. If a second request is made before the first reply, both
    /// replies go to the newer handler.
    /// </summary>
    ccCallback m_CallBackHandler;
    #region 数据

    public List<PayDT> m_aData = new List<PayDT>();

    #endregion

    public PaySC()
    {
    }

    public void f_LoadSCForData(string ppSQL)
    {
        DispSavaData(ppSQL);
    }


    private void DispSavaData(string ppSQL)
    {
        string[] ResSepl = ppSQL.Split(new string[] { "1#QW" }, StringSplitOptions.None);
        string[] ResSeplI = ResSepl[1].Split('|');
        for (int i = 0; i < ResSeplI.Length; i++)
        {
            try
            {
                // IsNullOrEmpty also covers the empty piece produced by a trailing '|'.
                if (string.IsNullOrEmpty(ResSeplI[i]))
                {
                    MessageBox.DEBUG("PAY 脚本存在空记录");
                    continue;
                }

                string[] aData = ResSeplI[i].Split(new string[] { "@," }, StringSplitOptions.None);

                PayDT tPayDT = new PayDT();

                int index = 0;
                tPayDT.ID = ccMath.atoi(aData[index++]);
                if (!CheckEro.f_CheckId(tPayDT.ID))
                {
                    MessageBox.DEBUG("PAY 脚本ID值有误");
                }

                tPayDT.Sort = ccMath.atoi(aData[index++]);
                tPayDT.strName = aData[index++];
                tPayDT.Describe = aData[index++];
                tPayDT.GetDiamonds = ccMath.atoi(aData[index++]);
                tPayDT.Cost = ccMath.atoi(aData[index++]);
                tPayDT.CostNum = ccMath.atoi(aData[index++]);
                tPayDT.Recommend = ccMath.atoi(aData[index++]);

                m_aData.Add(tPayDT);

            }

            catch (Exception e)
            {
                MessageBox.DEBUG("PAY 脚本数据存储出错  " + e.Message);
            }
        }
    }


    /// <summary>
    /// 请求0020-获取购买列表
    /// </summary>
    public bool f_GetPayList(ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Returns true as soon as the request is issued. Results arrive later, only through the
        // handler.
        m_CallBackHandler = handler;
        GameSocket.GetInstance().f_RequestPayList(On_CallBack_GetPayList);
        return true;
    }
    /// <summary>
    /// 请求充值列表
    /// </summary>
    private void On_CallBack_GetPayList(int iData1, int iNum, System.Collections.ArrayList aData)
    {

        if (aData != null)
        {
            // Each basicNode supplies an entry ID in value1 and a count in value2. IDs with no
            // loaded entry are ignored.
            for (int i = 0; i < aData.Count; i++)
            {
                basicNode tnodeData = (basicNode)aData[i];

                PayDT tpayDT = GetDTById(tnodeData.value1);

                if (tpayDT != null)
                {
                    tpayDT.PayedNum = tnodeData.value2;
                }
            }
        }

        // Called even when the reply list is null, in which case the list is passed on unchanged.
        m_CallBackHandler(m_aData);
    }

    /// <summary>
    /// 通过id获取PayDT实例
    /// </summary>
    private PayDT GetDTById(int _id)
    {
        // A linear scan that returns the first entry with that ID, or null. If IDs repeat, only
        // the first matching entry gets updated.
        for (int i = 0; i < m_aData.Count; i++)
        {
            if (m_aData[i].ID == _id)
            {
                return m_aData[i];
            }
        }

        return null;
    }

}
