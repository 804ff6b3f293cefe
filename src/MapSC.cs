/*
 * Parses a delimited script text into MapDT records and groups them by iStateId, so f_GetMapData
 * can return every row for one state at once. f_LoadSCForData must run first. It splits the text
 * into rows and then columns, fills each record in a fixed column order and files it under the
 * string form of iStateId.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MapSC
{
    List<MapDT> m_aData = new List<MapDT>();
    /// <summary>
    /// Keyed by iStateId converted with ToString, so every lookup must convert the same way. Each
    /// list keeps its rows in file order, and rows that repeat an Id within one state are all kept.
    /// </summary>
    Dictionary<string, List<MapDT>> n_dicData = new Dictionary<string, List<MapDT>>();

    public MapSC()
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
        // Only the segment between the first and second "1#QW" marker is read. If the marker is
        // absent, saveData[1] throws outside the try and the whole load stops.
        for (int i = 0; i < aData.Length; ++i)
        {
            // Any exception in a row, such as a missing column that makes tData[index++] run past
            // the array, is caught here. Only that row is lost and the rest still load.
            try
            {
                //空数据
                if (aData[i] == string.Empty)
                {
                    MessageBox.DEBUG("State脚本存在空记录");
                    continue;
                }

                //分行 保存数据
                string[] tData = aData[i].Split(new string[] { "@," }, StringSplitOptions.None);
                // Columns are read strictly in sequence through index, so adding or removing a
                // column shifts every later field. Columns past the fourteenth are ignored.
                int index = 0;
                MapDT DataDT = new MapDT();


                DataDT.Id = ccMath.atoi(tData[index++]);
                if (!CheckEro.f_CheckId(DataDT.Id))
                {
                    MessageBox.DEBUG("场景脚本Id错误");
                    continue;
                }
                DataDT.iStateId = ccMath.atoi(tData[index++]);
                DataDT.iType = ccMath.atoi(tData[index++]);
                DataDT.iMapBuildId = ccMath.atoi(tData[index++]);
                DataDT.strData1 = tData[index++];
                DataDT.TaskID = ccMath.atoi(tData[index++]);
                DataDT.RallyPoint = tData[index++];
                DataDT.iTeam = ccMath.atoi(tData[index++]);
                DataDT.strRevivePoint = tData[index++];
                DataDT.NpcType = ccMath.atoi(tData[index++]);
                DataDT.NpcWalkPos = tData[index++];
                DataDT.NpcTriggerArea = tData[index++];
                DataDT.RandomPos = ccMath.atoi(tData[index++]);
                DataDT.Unmatched = ccMath.atoi(tData[index++]);

                SaveStateDT(DataDT);
            }
            catch
            {
                MessageBox.DEBUG("State脚本记录存在错误");
            }

        }
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    private void SaveStateDT(MapDT DataDT)
    {
        List<MapDT> DataDTList;
        // Appends to the existing list for this state, or creates the list the first time the
        // state appears. For example, rows with iStateId 5, 7, 5 give key "5" two entries and key
        // "7" one.
        if (n_dicData.TryGetValue(DataDT.iStateId.ToString(), out DataDTList))
        {
            DataDTList.Add(DataDT);
        }
        else
        {
            DataDTList = new List<MapDT>();
            DataDTList.Add(DataDT);
            n_dicData.Add(DataDT.iStateId.ToString(), DataDTList);
        }
    }

    /// <summary>
    /// Returns the stored list itself rather than a new one, so a caller that modifies it changes
    /// the loaded data. Returns null when the state has no rows.
    /// </summary>
    public List<MapDT> f_GetMapData(int iStateId)
    {
        List<MapDT> DataDT = null ;
        if (n_dicData.TryGetValue(iStateId.ToString(), out DataDT))
        {
            return DataDT;
        }
        return DataDT;
    }
    #endregion
}
