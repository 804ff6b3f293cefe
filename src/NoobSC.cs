/*
 * Loads script rows into NoobDT records kept in one list in file order, then answers two filtered
 * queries over that list. f_LoadSCForData must run first. Rows that are empty, fail the Id check
 * or run out of columns are logged and skipped. Both queries build a new list on each call.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// @summary NOOB脚本
/// </summary>
public class NoobSC
{
    /// <summary>
    /// Holds every accepted row in file order. Nothing is keyed, so rows that repeat an id are all
    /// kept.
    /// </summary>
    List<NoobDT> m_aData = new List<NoobDT>();

    public NoobSC()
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
        // Rows come from the segment after the first "1#QW" marker, split on "|". Columns are
        // split on "@,".
        for (int i = 0; i < aData.Length; ++i)
        {
            try
            {
                //空数据
                if (aData[i] == string.Empty)
                {
                    MessageBox.DEBUG("Buff脚本存在空记录");
                    continue;
                }

                //分行 保存数据
                string[] tData = aData[i].Split(new string[] { "@," }, StringSplitOptions.None);
                // Seventeen columns are read in fixed order. sButtonPos, sNotice and sLockMagic
                // stay as text, fMaskAlpha is parsed with atof, and the rest with atoi.
                int index = 0;
                NoobDT tNoobDT = new NoobDT();
                tNoobDT.iId = ccMath.atoi(tData[index++]);
                if (!CheckEro.f_CheckId((int)tNoobDT.iId))
                {
                    MessageBox.DEBUG("Buff脚本Id错误");
                    continue;
                }
                tNoobDT.sButtonPos = tData[index++];
                tNoobDT.m_iButtonType = ccMath.atoi(tData[index++]);
                tNoobDT.m_iArrowSide = ccMath.atoi(tData[index++]);
                tNoobDT.sNotice = tData[index++];
                tNoobDT.m_iSave = ccMath.atoi(tData[index++]);
                tNoobDT.iDelay = ccMath.atoi(tData[index++]);
                tNoobDT.m_iCondition = ccMath.atoi(tData[index++]);
                tNoobDT.m_iEdgeLine = ccMath.atoi(tData[index++]);
                tNoobDT.iMapPosIndex = ccMath.atoi(tData[index++]);
                tNoobDT.sLockMagic = tData[index++];
                tNoobDT.iLock = ccMath.atoi(tData[index++]);
                tNoobDT.iLockDragScreen = ccMath.atoi(tData[index++]);
                tNoobDT.iPartId = ccMath.atoi(tData[index++]);
                tNoobDT.fMaskAlpha = ccMath.atof(tData[index++]);

                tNoobDT.ItemLock = ccMath.atoi(tData[index++]);
                tNoobDT.charName = ccMath.atoi(tData[index++]); 


                m_aData.Add(tNoobDT);
            }
            catch
            {
                MessageBox.DEBUG("Buff脚本记录存在错误");
            }

        }

    }

    /// <summary>
    /// Returns every row whose iId is at least the given value, in file order. For example, ids 1,
    /// 2, 3, 5 with iId 3 give [3, 5]. It never returns null.
    /// </summary>
    public List<NoobDT> f_GetIndexOf(int iId)
    {
        List<NoobDT> tmpList = new List<NoobDT>();
        foreach (var item in m_aData)
        {
            if (item.iId < iId)
                continue;
            tmpList.Add(item);
        }
        return tmpList;
    }

    /// <summary>
    /// 查找Part
    /// </summary>
    public List<NoobDT> f_GetPartOf(int iPartId)
    {
        // Returns all rows with that iPartId in file order, or an empty list when none match.
        List<NoobDT> tmpList = new List<NoobDT>();
        foreach (var item in m_aData)
        {
            if (item.iPartId == iPartId) tmpList.Add(item);
        }
        return tmpList;
    }

    #endregion
}
