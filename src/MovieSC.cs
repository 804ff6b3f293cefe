/*
 * Loads script rows into MovieDT records and keeps them two ways: grouped by iSceneID in a
 * dictionary, and in one flat list in file order. f_LoadSCForData must run before the queries.
 * f_GetForSceneID reads the scene groups and f_GetList scans the flat list by iPartID. Rows that
 * are empty, have a rejected Id or throw while parsing are logged and skipped.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MovieSC
{
    /// <summary>
    /// 数据
    /// </summary>
    List<MovieDT> m_aData = new List<MovieDT>();

    /// <summary>
    /// 字典
    /// </summary>
    Dictionary<int, List<MovieDT>> n_dicPart = new Dictionary<int, List<MovieDT>>();

    public MovieSC()
    {

    }

    #region 读取数据
    /// <summary>
    ///  加载脚本
    /// </summary>
    public void f_LoadSCForData(string ppSQL)
    {
        DispSaveData(ppSQL);
    }

    /// <summary>
    ///  处理本地保存数据
    /// </summary>
    /// <param name="ppSQL">数据脚本</param>
    private void DispSaveData(string ppSQL)
    {
        //拆分数据
        string[] saveData = ppSQL.Split(new string[] { "1#QW" }, StringSplitOptions.None);

        // 拆分每行数据
        string[] aData = saveData[1].Split(new string[] { "|" }, StringSplitOptions.None);
        // Rows come from the segment after the first "1#QW" marker, split on "|". Each row is then
        // split into columns on "@,".
        for (int i = 0; i < aData.Length; ++i)
        {
            // A row with too few columns throws when tData runs out, and the catch drops just that
            // row.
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
                // Columns are consumed in fixed order through index: Id, part, edit, type, action,
                // command, delay, start sign, start side, move positions, move speed, notice, play
                // count and scene. fDelayTime and iMoveSpeed are parsed with atof and the other
                // numbers with atoi.
                int index = 0;
                MovieDT tMovieDT = new MovieDT();
                tMovieDT.iMovieID = ccMath.atoi(tData[index++]);
                if (!CheckEro.f_CheckId(tMovieDT.iMovieID))
                {
                    MessageBox.DEBUG("Buff脚本Id错误");
                    continue;
                }
                tMovieDT.iPartID = ccMath.atoi(tData[index++]);
                tMovieDT.iEdit = ccMath.atoi(tData[index++]);
                tMovieDT.iType = ccMath.atoi(tData[index++]);
                tMovieDT.sAction = tData[index++];
                tMovieDT.iCmd = ccMath.atoi(tData[index++]);
                tMovieDT.fDelayTime = ccMath.atof(tData[index++]);
                tMovieDT.sStartSign = tData[index++];
                tMovieDT.iStartSide = ccMath.atoi(tData[index++]);
                tMovieDT.sMovePos = tData[index++];
                tMovieDT.iMoveSpeed = ccMath.atof(tData[index++]);
                tMovieDT.sNotice = tData[index++];
                tMovieDT.iPlayCount = ccMath.atoi(tData[index++]);
                tMovieDT.iSceneID = ccMath.atoi(tData[index++]);

                SaveMovieDT(tMovieDT);
            }
            catch
            {
                MessageBox.DEBUG("Buff脚本记录存在错误");
            }

        }

    }

    /// <summary>
    /// 保存数据
    /// </summary>
    private void SaveMovieDT(MovieDT tMovieDT)
    {
        List<MovieDT> lPart;
        // Groups by iSceneID, not iPartID, and also appends to the flat list, so each row can be
        // reached by both queries.
        if (n_dicPart.TryGetValue(tMovieDT.iSceneID, out lPart))
        {
            lPart.Add(tMovieDT);
        }
        else
        {
            lPart = new List<MovieDT>();
            lPart.Add(tMovieDT);
            n_dicPart.Add(tMovieDT.iSceneID, lPart);
        }
        m_aData.Add(tMovieDT);
    }

    /// <summary>
    /// 返回当前个MOVIE包含数据
    /// </summary>
    public List<MovieDT> f_GetForSceneID(int iSceneID)
    {
        // Builds a fresh list from the scene group, so callers can change it without touching
        // stored data. The iSceneID test always passes because the group is keyed on that same
        // value. Returns null, not an empty list, when the scene is unknown.
        List<MovieDT> list;
        List<MovieDT> OneList = null;
        if (n_dicPart.TryGetValue(iSceneID, out list))
        {
            OneList = new List<MovieDT>();
            foreach (MovieDT tmp in list)
            {
                if (tmp.iSceneID == iSceneID)
                {
                    OneList.Add(tmp);
                }
            }
        }
        return OneList;
    }


    public List<MovieDT> f_GetList(int iPartID)
    {
        List<MovieDT> list = null;
        // FindAll walks every row in file order and returns a new list. The list is empty rather
        // than null when no row has that iPartID.
        list = m_aData.FindAll(
            delegate(MovieDT p)
            {
                return p.iPartID == iPartID;
            }
            );
        return list;
    }

    #endregion
}
