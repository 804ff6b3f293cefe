/*
 * Parses player level rows into PlayerLvDT records. They are kept both in a dictionary keyed by LV
 * for direct lookup and in a list in file order for the experience search. f_Get reads the
 * dictionary and f_CheckExp2Lv scans the list. Rows that are empty, fail the Id check on LV or run
 * out of columns are logged and skipped.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// @summary 玩家等级脚本
/// </summary>
public class PlayerLvSC
{
    /// <summary>
    /// File order decides which record f_CheckExp2Lv returns, because it stops at the first match.
    /// </summary>
    List<PlayerLvDT>m_aList = new List<PlayerLvDT>();
    Dictionary<int, PlayerLvDT> m_aData = new Dictionary<int, PlayerLvDT>();

    public PlayerLvSC()
    {

    }

    #region 读取数据
    /// <summary>
    /// @summary 加载脚本
    /// </summary>
    public void f_LoadSCForData(string ppSQL)
    {
        DispSaveData(ppSQL);
    }

    /// <summary>
    /// @summary 处理本地保存数据
    /// </summary>
    /// <param name="ppSQL">数据脚本</param>
    private void DispSaveData(string ppSQL)
    {
        //拆分数据
        string[] saveData = ppSQL.Split(new string[] { "1#QW" }, StringSplitOptions.None);

        // 拆分每行数据
        string[] aData = saveData[1].Split(new string[] { "|" }, StringSplitOptions.None);
        for (int i = 0; i < aData.Length; ++i)
        {
            try
            {
                //空数据
                if (aData[i] == string.Empty)
                {
                    MessageBox.DEBUG("NPC脚本存在空记录");
                    continue;
                }

                //分行 保存数据
                string[] tData = aData[i].Split(new string[] { "@," }, StringSplitOptions.None);
                int index = 0;
                PlayerLvDT tPlayerLvDT = new PlayerLvDT();

                // The first column is the level itself, and it is also the value checked by
                // CheckEro.f_CheckId.
                tPlayerLvDT.LV = ccMath.atoi(tData[index++]);
                if (!CheckEro.f_CheckId(tPlayerLvDT.LV))
                {
                    MessageBox.DEBUG("NPC脚本Id错误");
                    continue;
                }

                tPlayerLvDT.UpLvExp = ccMath.atoi(tData[index++]);
                tPlayerLvDT.UpLvID = ccMath.atoi(tData[index++]);
                tPlayerLvDT.EnargyPoint = ccMath.atoi(tData[index++]);
                tPlayerLvDT.CarryPoint = ccMath.atoi(tData[index++]);
                tPlayerLvDT.Relive = ccMath.atoi(tData[index++]);
                tPlayerLvDT.ItemBagLimit = ccMath.atoi(tData[index++]);
                tPlayerLvDT.BuildLimit = ccMath.atoi(tData[index++]);
                tPlayerLvDT.BuildLVLimit = ccMath.atoi(tData[index++]);
                tPlayerLvDT.HeroBoxLimit = ccMath.atoi(tData[index++]);
                tPlayerLvDT.MonsterBoxLimit = ccMath.atoi(tData[index++]);
                tPlayerLvDT.EnargyReward = ccMath.atoi(tData[index++]);
                tPlayerLvDT.AwardStateId = tData[index++];
                tPlayerLvDT.sNewFunctionDes = tData[index++];
                tPlayerLvDT.PlayerFP = ccMath.atoi(tData[index++]);


                // The dictionary add comes first, so a repeated LV throws before the list append
                // and the row is left out of both collections.
                m_aData.Add(tPlayerLvDT.LV, tPlayerLvDT);
                m_aList.Add(tPlayerLvDT);
            }
            catch
            {
                MessageBox.DEBUG("NPC脚本记录存在错误");
            }
        }
    }

    /// <summary>
    /// @summary 查询脚本
    /// </summary>
    /// <returns>等级信息</returns>
    /// <param name="iLv">等级</param>
    public PlayerLvDT f_Get(int iLv)
    {
        PlayerLvDT tPlayerLvDT = null;

        // Returns null when the level was not loaded.
        m_aData.TryGetValue(iLv, out tPlayerLvDT);

        return tPlayerLvDT;
    }

    /// <summary>
    /// @summary 查找等级 <= iexp的最大等级脚本
    /// </summary>
    /// <returns>等级脚本</returns>
    /// <param name="iExp">升级需要经验</param>
    public PlayerLvDT f_CheckExp2Lv(int iExp)
    {
        // Returns the first record in file order whose UpLvExp is at least iExp, or null when iExp
        // exceeds every one. Example: with UpLvExp 100, 250 and 500 in order, iExp 180 gives the
        // second record, iExp 100 gives the first, and iExp 600 gives null.
        foreach (var tLvDT in m_aList)
        {
            if (iExp <= tLvDT.UpLvExp)
            {
                return tLvDT;
            }
        }       
        return null;
    }
    #endregion
}
