/*
 * Parses drop records into DropOutDT objects keyed by id, keeping the static rewards, dropped
 * items and task book display fields as raw strings. Records with a non-positive id, too few
 * fields or a repeated id are logged and skipped, and f_Get returns null for unknown ids.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
public class DropOutSC
{
	#region
	private Dictionary<int, DropOutDT> m_aData = new Dictionary<int, DropOutDT>();
	#endregion

	#region 获取数据
	public void f_LoadSCForData(string ppSQL)
	{
		DispSaveData(ppSQL);
	}
	void DispSaveData(string ppSQL)
	{
		string[] _SQL = ppSQL.Split(new string[1] { "1#QW" }, System.StringSplitOptions.None);
		string[] cReturnGold = _SQL[1].Split(new string[1] { "|" }, System.StringSplitOptions.None);
		for (int i = 0; i < cReturnGold.Length; i++)
		{
			try
			{
				if (cReturnGold[i] == string.Empty)
				{
					MessageBox.DEBUG("Buff脚本存在空记录");
					continue;
				}
				string[] tDT = cReturnGold[i].Split(new string[1] { "@," }, System.StringSplitOptions.None);
				int j = 0;
				DropOutDT tDropOutDT = new DropOutDT();
				tDropOutDT.Id = ccMath.atoi(tDT[j++]);
				if (!CheckEro.f_CheckId(tDropOutDT.Id)) { MessageBox.DEBUG("Buff脚本Id错误"); continue; }
				tDropOutDT.StaticRewards = tDT[j++];
				tDropOutDT.DropItem = tDT[j++];
				tDropOutDT.TaskBookShow = tDT[j++];
				m_aData.Add(tDropOutDT.Id, tDropOutDT);
			}
			catch
			{
				MessageBox.DEBUG("Buff脚本记录存在错误");
			}
		}
	}
	public DropOutDT f_Get(int iId)
	{
		DropOutDT tDropOutDT = null;
		m_aData.TryGetValue(iId, out tDropOutDT);
		return tDropOutDT;
	}
	#endregion
}
