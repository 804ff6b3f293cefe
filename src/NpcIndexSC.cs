/*
 * Parses the NPC index script into NpcIndexDT records keyed by Id and serves lookups by Id. Each
 * row's nine columns are read in fixed order. Besides the Id, only StartLvIndex and EndLvIndex are
 * parsed as numbers; the rest are kept as text.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// @summary NPC索引脚本
/// </summary>
public class NpcIndexSC
{
    /// <summary>
    /// One record per Id. A repeated Id makes Add throw inside the try, so the later row is logged
    /// and dropped and the first is kept.
    /// </summary>
    Dictionary<int,NpcIndexDT> m_aData = new Dictionary<int,NpcIndexDT>();

	public NpcIndexSC()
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
		// Rows come from the text after the first "1#QW" marker, split on "|". A row with fewer
		// than nine "@," columns throws and is skipped.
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
                NpcIndexDT tNpcIndexDT = new NpcIndexDT();
                tNpcIndexDT.Id = ccMath.atoi(tData[index++]);
                if (!CheckEro.f_CheckId(tNpcIndexDT.Id))
                {
                    MessageBox.DEBUG("NPC脚本Id错误");
                    continue;
                }
                tNpcIndexDT.strName = tData[index++];
                tNpcIndexDT.NpcDescribe = tData[index++];
                tNpcIndexDT.job = tData[index++];
                tNpcIndexDT.StartLvIndex = ccMath.atoi(tData[index++]);
                tNpcIndexDT.EndLvIndex = ccMath.atoi(tData[index++]);
                tNpcIndexDT.NpcIcon = tData[index++];
                tNpcIndexDT.GetCondition =  tData[index++];
                tNpcIndexDT.BasicPower = tData[index++];

                m_aData.Add(tNpcIndexDT.Id, tNpcIndexDT);
            }
            catch
            {
                MessageBox.DEBUG("NPC脚本记录存在错误");
            }
		}
	}

	/// <summary>
	/// @summary 查询NPC脚本
	/// </summary>
	/// <returns>角色信息</returns>
	/// <param name="iId">角色Id</param>
    public NpcIndexDT f_Get(int iId)
	{
        // Logs a message and returns null when the Id was never loaded, so callers must still
        // check for null.
        NpcIndexDT tNpcIndexDT = null; ;
        m_aData.TryGetValue(iId, out tNpcIndexDT);
        if(tNpcIndexDT == null)
        {
            MessageBox.DEBUG("无此主索引Id的角色信息 " + iId);
        }
        return tNpcIndexDT;
	}

    #endregion
}
