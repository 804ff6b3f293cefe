/*
 * Parses sprite-sheet records (width, height and key frame text) into MagicPngDT objects keyed by
 * id. The first time a record is requested, f_Get fills in its total key frame count and keeps it
 * on the record for later calls.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
public class MagicPngSC
{
	#region
	private Dictionary<int, MagicPngDT> m_aData = new Dictionary<int, MagicPngDT>();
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
					MessageBox.DEBUG("NPC脚本存在空记录");
					continue;
				}
				string[] tDT = cReturnGold[i].Split(new string[1] { "@," }, System.StringSplitOptions.None);
				int j = 0;
				MagicPngDT tMagicPngDT = new MagicPngDT();
				tMagicPngDT.Id = ccMath.atoi(tDT[j++]);
				if (!CheckEro.f_CheckId(tMagicPngDT.Id)) { MessageBox.DEBUG("NPC脚本Id错误"); continue; }
				tMagicPngDT.iW = ccMath.atoi(tDT[j++]);
				tMagicPngDT.iH = ccMath.atoi(tDT[j++]);
				tMagicPngDT.KeyFrame = tDT[j++];
				m_aData.Add(tMagicPngDT.Id, tMagicPngDT);
			}
			catch
			{
				MessageBox.DEBUG("NPC脚本记录存在错误");
			}
		}
	}
	public MagicPngDT f_Get(int iId)
	{
		// Non-positive ids return null without a lookup; unknown positive ids are logged and also
		// return null.
		if (iId <= 0)
		{
			return null;
		}
		MagicPngDT tMagicPngDT = null;
		m_aData.TryGetValue(iId, out tMagicPngDT);
		if (tMagicPngDT == null)
		{
			MessageBox.DEBUG("无此主索引Id的角色信息 " + iId);
			return null;
		}
		//初始化关键帧数量
		if (tMagicPngDT.iHaveFrame == -99)
		{
			// This is reached only while the value is still -99, which marks a total not yet
			// computed. Example: KeyFrame values 2, 4 and 6 give iHaveFrame 12.
			tMagicPngDT.iHaveFrame = 0;
			int[] _Frame = ccMath.f_String2ArrayInt(tMagicPngDT.KeyFrame);
			for (int i = 0; i < _Frame.Length; ++i)
			{
				tMagicPngDT.iHaveFrame += _Frame[i];
			}
		}
		return tMagicPngDT;
	}
	#endregion
}
