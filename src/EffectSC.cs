/*
 * Parses effect records into EffectDT objects and splits them by id. Ids 3000 to 3050 are handed
 * to the pool's DieSC as death animations, and all other ids are kept here. The parse therefore
 * reads the pool's DieSC for every record in that range.
 */
using UnityEngine;
using System.Collections.Generic;
public class EffectSC
{
	#region
	private Dictionary<int, EffectDT> m_aData = new Dictionary<int, EffectDT>();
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
					MessageBox.DEBUG("Effect脚本存在空记录");
					continue;
				}
				string[] tDT = cReturnGold[i].Split(new string[1] { "@," }, System.StringSplitOptions.None);
				int j = 0;
				EffectDT tEffectDT = new EffectDT();
				tEffectDT.Id = ccMath.atoi(tDT[j++]);
				if (!CheckEro.f_CheckId(tEffectDT.Id)) { MessageBox.DEBUG("Effect脚本Id错误"); continue; }
				tEffectDT.strName = tDT[j++];
				tEffectDT.strIcon = tDT[j++];
                tEffectDT.iACTrow = ccMath.atoi(tDT[j++]);
                tEffectDT.aFrame = ccMath.f_String2ArrayInt(tDT[j++]);
                tEffectDT.iTime = ccMath.atoi(tDT[j++]);
                tEffectDT.iPlayCount = ccMath.atoi(tDT[j++]);
                tEffectDT.fYplace = ccMath.atof(tDT[j++]);
                tEffectDT.aAlpha = ccMath.f_String2ArrayInt(tDT[j++]);

                // The range is 3000–3050 inclusive; these ids are not stored here, so f_Get cannot
                // find them.
                if (tEffectDT.Id > 2999 && tEffectDT.Id < 3051)
                {
                    glo_Main.GetInstance().m_SC_Pool.m_DieSC.f_Save(tEffectDT);
                }
                else
                {
                    m_aData.Add(tEffectDT.Id, tEffectDT);
                }
			}
            catch
            {
				MessageBox.DEBUG("Effect脚本记录存在错误");
			}
		}
	}
	public EffectDT f_Get(int iId)
	{
		// The indexer throws KeyNotFoundException for an id that is not stored here, unlike the
		// TryGetValue lookups of the other tables.
		return m_aData[iId];
	}
    #endregion
}
