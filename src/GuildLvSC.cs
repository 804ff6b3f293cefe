/*
 * Parses guild level records into GuildLvDT objects keyed by the level itself; each holds the
 * experience, member count, and building level and HP for that level. A level of 0 or below is
 * rejected like an invalid id, and a repeated level drops the later record through the catch.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
public class GuildLvSC
{
	#region
	private Dictionary<int, GuildLvDT> m_aData = new Dictionary<int, GuildLvDT>();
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
				GuildLvDT tGuildLvDT = new GuildLvDT();
				tGuildLvDT.GuildLV = ccMath.atoi(tDT[j++]);
				if (!CheckEro.f_CheckId(tGuildLvDT.GuildLV)) { MessageBox.DEBUG("物品脚本Id错误, " + i); continue; }
				tGuildLvDT.GuildEXP = ccMath.atoi(tDT[j++]);
				tGuildLvDT.GuildMember = ccMath.atoi(tDT[j++]);
				tGuildLvDT.GuildBuildLV = ccMath.atoi(tDT[j++]);
				tGuildLvDT.GuildBuildHP = ccMath.atoi(tDT[j++]);
				m_aData.Add(tGuildLvDT.GuildLV, tGuildLvDT);
			}
			catch
			{
				MessageBox.DEBUG("物品脚本记录存在错误, " + i);
			}
		}
	}
	public GuildLvDT f_Get(int iLv)
	{
		// Level 0 returns null; any other level that is not in the table also returns null.
		if (iLv == 0)
		{
			return null;
		}
		GuildLvDT tGuildLvDT = null;
		m_aData.TryGetValue(iLv, out tGuildLvDT);
		return tGuildLvDT;
	}
	#endregion
}
