/*
 * Parses the VIP level table text into a dictionary keyed by level Id and tracks the highest Id
 * seen. Each record sits between "|" separators after the "1#QW" marker, with its fields split by
 * "@,". Each bad record is logged and skipped on its own, so the rest still load.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// @summary VIP等级脚本 (VIP 0 级也是一条记录)
/// </summary>
public class VipLvSC
{
    Dictionary<int, VipLvDT> m_aData = new Dictionary<int, VipLvDT>();
    int m_iMaxLv = 0;

    #region 读取数据
    /// <summary>
    /// @summary 加载脚本
    /// </summary>
    public void f_LoadSCForData(string ppSQL)
    {
        DispSaveData(ppSQL);
    }

    private void DispSaveData(string ppSQL)
    {
        // Only the text after the first "1#QW" marker is used; if the marker is missing,
        // saveData[1] throws outside the per-record try.
        string[] saveData = ppSQL.Split(new string[] { "1#QW" }, StringSplitOptions.None);
        string[] aData = saveData[1].Split(new string[] { "|" }, StringSplitOptions.None);
        for (int i = 0; i < aData.Length; ++i)
        {
            try
            {
                // An empty record comes, for example, from a trailing "|".
                if (aData[i] == string.Empty)
                {
                    MessageBox.DEBUG("VIP脚本存在空记录");
                    continue;
                }
                string[] tData = aData[i].Split(new string[] { "@," }, StringSplitOptions.None);
                int index = 0;
                VipLvDT tVipLvDT = new VipLvDT();
                tVipLvDT.Id = ccMath.atoi(tData[index++]);
                // Negative Ids are skipped, while 0 is accepted as VIP level 0.
                if (tVipLvDT.Id < 0)
                {
                    MessageBox.DEBUG("VIP脚本Id错误");
                    continue;
                }
                tVipLvDT.UpLvPay = ccMath.atoi(tData[index++]);
                tVipLvDT.Describe = tData[index++];
                tVipLvDT.ItemBagLimit = ccMath.atoi(tData[index++]);
                tVipLvDT.BuyColdLimit = ccMath.atoi(tData[index++]);
                tVipLvDT.BuyEnargyPointLimit = ccMath.atoi(tData[index++]);
                tVipLvDT.ActivityLimit = ccMath.atoi(tData[index++]);
                tVipLvDT.HardModeLimit = ccMath.atoi(tData[index++]);

                // Add throws on a duplicate Id, and the catch logs it; the first record is kept
                // and m_iMaxLv is not touched, since the update comes after Add. A record with
                // fewer than eight fields fails the same way with an index error.
                m_aData.Add(tVipLvDT.Id, tVipLvDT);
                if (tVipLvDT.Id > m_iMaxLv)
                {
                    m_iMaxLv = tVipLvDT.Id;
                }
            }
            catch
            {
                MessageBox.DEBUG("VIP脚本记录存在错误");
            }
        }
    }

    /// <summary>
    /// @summary 查询脚本
    /// </summary>
    public VipLvDT f_Get(int iVipLv)
    {
        VipLvDT tVipLvDT = null;
        // An unknown level returns null.
        m_aData.TryGetValue(iVipLv, out tVipLvDT);
        return tVipLvDT;
    }

    /// <summary>
    /// @summary 最高VIP等级
    /// </summary>
    public int GetMaxVIPLevel()
    {
        // This stays 0 when no record has loaded or only level 0 exists.
        return m_iMaxLv;
    }
    #endregion
}
