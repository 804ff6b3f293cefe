/*
 * Parses item records into GoodDT objects keyed by id and links each item to its buff definition
 * at load time. The link is looked up once in the pool's BuffSC during parsing, so buffs have to
 * be parsed first; a buff id that is not yet stored leaves m_BuffDT null. Empty input is logged
 * and ignored, and malformed or repeated records are skipped.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
public class GoodsSC
{
	#region
	private Dictionary<int, GoodDT> m_aData = new Dictionary<int, GoodDT>();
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
				GoodDT tGoodDT = new GoodDT();
				tGoodDT.Id = ccMath.atoi(tDT[j++]);
				if (!CheckEro.f_CheckId(tGoodDT.Id)) { MessageBox.DEBUG("物品脚本Id错误, " + i); continue; }
				tGoodDT.Class = ccMath.atoi(tDT[j++]);
				tGoodDT.ItemName = tDT[j++];
				tGoodDT.ItemIcon = tDT[j++];
				tGoodDT.EffectID = ccMath.atoi(tDT[j++]);
				tGoodDT.ItemDescribe = tDT[j++];
				tGoodDT.Duration = ccMath.atoi(tDT[j++]);
				tGoodDT.CoolDown = ccMath.atoi(tDT[j++]);
				tGoodDT.PileQuantity = ccMath.atoi(tDT[j++]);
				tGoodDT.BuyPrice = tDT[j++];
				tGoodDT.SellPrice = tDT[j++];
				tGoodDT.UseEffect = tDT[j++];
				tGoodDT.EffectValue = ccMath.atoi(tDT[j++]);
				tGoodDT.BuffID = ccMath.atoi(tDT[j++]);
				// A buff id of 0 or less means no buff and stores null without a lookup.
				if (tGoodDT.BuffID > 0)
				{
					tGoodDT.m_BuffDT = glo_Main.GetInstance().m_SC_Pool.m_BuffSC.f_Get(tGoodDT.BuffID);
				}
				else
				{
					tGoodDT.m_BuffDT = null;
				}
				tGoodDT.EffectElse = tDT[j++];
				tGoodDT.Belong = ccMath.atoi(tDT[j++]);
				tGoodDT.Sold = ccMath.atoi(tDT[j++]);
				tGoodDT.GoldCost = ccMath.atoi(tDT[j++]);
				tGoodDT.iType = ccMath.atoi(tDT[j++]);
				tGoodDT.BattleUseType = ccMath.atoi(tDT[j++]);
				tGoodDT.GetWay = tDT[j++];
				m_aData.Add(tGoodDT.Id, tGoodDT);
			}
			catch
			{
				MessageBox.DEBUG("物品脚本记录存在错误, " + i);
			}
		}
	}
	public GoodDT f_Get(int iId)
	{
		// Id 0 returns null directly; other missing ids return null through TryGetValue.
		if (iId == 0)
		{
			return null;
		}
		GoodDT tGoodDT = null;
		m_aData.TryGetValue(iId, out tGoodDT);
		return tGoodDT;
	}
	#endregion
}
