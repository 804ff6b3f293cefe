/*
 * Parses weekly activity records (id, begin time, end time and a state id list) into a dictionary
 * keyed by id, and answers lookups either by id or by a state id contained in a record's StateID
 * list. Empty input is logged and ignored. A repeated id makes Dictionary.Add throw, so the catch
 * drops the later record and the first one is kept.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
public class ActivityWeekSC
{
	#region
	private Dictionary<int, ActivityWeekDT> m_aData = new Dictionary<int, ActivityWeekDT>();
	#endregion
	#region 获取数据
	public void f_LoadSCForData(string strBuild)
	{
		DispSaveData(strBuild);
	}
	void DispSaveData(string ppSQL)
	{
		if (ppSQL == string.Empty)
		{
			MessageBox.DEBUG("物品脚本为空");
			return;
		}
		string[] _SQL = ppSQL.Split(new string[1] { "1#QW" }, System.StringSplitOptions.None);
		string[] cReturnGold = _SQL[1].Split(new string[1] { "|" }, System.StringSplitOptions.None);
		for (int i = 0; i < cReturnGold.Length; i++)
		{
			try
			{
				if (cReturnGold[i] == string.Empty)
				{
					MessageBox.DEBUG("物品脚本存在空记录, " + i);
					continue;
				}
				string[] tDT = cReturnGold[i].Split(new string[1] { "@," }, System.StringSplitOptions.None);
				int j = 0;
				ActivityWeekDT tActivityWeekDT = new ActivityWeekDT();
				tActivityWeekDT.Id = ccMath.atoi(tDT[j++]);
				if (!CheckEro.f_CheckId(tActivityWeekDT.Id)) { MessageBox.DEBUG("物品脚本Id错误, " + i); continue; }
				tActivityWeekDT.BeginTime = tDT[j++];
				tActivityWeekDT.EndTime = tDT[j++];
				tActivityWeekDT.StateID = tDT[j++];
				m_aData.Add(tActivityWeekDT.Id, tActivityWeekDT);
			}
			catch
			{
				MessageBox.DEBUG("物品脚本记录存在错误, " + i);
			}
		}
	}
	public ActivityWeekDT f_Get(int iId)
	{
		// Id 0 returns null without a lookup; any other unknown id also yields null through
		// TryGetValue.
		if (iId == 0)
		{
			return null;
		}
		ActivityWeekDT tActivityWeekDT = null;
		m_aData.TryGetValue(iId, out tActivityWeekDT);
		return tActivityWeekDT;
	}
	public List<ActivityWeekDT> f_GetAllById(int iId)
	{
		List<ActivityWeekDT> _aData = new List<ActivityWeekDT>();
		foreach (ActivityWeekDT tActivityWeekDT in m_aData.Values)
		{
			// StateID is parsed again on every call; for example, a record whose list is [3, 7] is
			// returned for iId 7, and the break adds it only once even if 7 appears twice.
			int[] t = ccMath.f_String2ArrayInt(tActivityWeekDT.StateID);
			for (int i = 0; i < t.Length; ++i)
			{
				if (t[i] == iId)
				{
					_aData.Add(tActivityWeekDT);
					break;
				}
			}
		}
		return _aData;
	}
	#endregion
}
