/*
 * Parses building records into BuildDT objects keyed by id, converting the numeric fields as it
 * reads them in fixed order. The one derived value is the head and foot offset pair, which is
 * scaled into game units by GloData.glo_fGameXYPos. Records with a non-positive id, too few fields
 * or a repeated id are logged and skipped, and f_Get returns null for ids that were never stored.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
public class BuildSC
{
	#region
	private Dictionary<int, BuildDT> m_aData = new Dictionary<int, BuildDT>();
	#endregion
	#region 获取数据
	public void f_LoadSCForData(string strBuild)
	{
		DispSaveData(strBuild);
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
					MessageBox.DEBUG("建筑脚本存在空记录, " + i);
					continue;
				}
				string[] tDT = cReturnGold[i].Split(new string[1] { "@," }, System.StringSplitOptions.None);
				int j = 0;
				BuildDT tBuildDT = new BuildDT();
				tBuildDT.Id = ccMath.atoi(tDT[j++]);
				if (!CheckEro.f_CheckId(tBuildDT.Id)) { MessageBox.DEBUG("建筑脚本Id错误, " + i); continue; }
				tBuildDT.strName = tDT[j++];
				tBuildDT.Buildicon = tDT[j++];
				tBuildDT.strPngFile = tDT[j++];
                tBuildDT.iCol = ccMath.atoi(tDT[j++]);
				tBuildDT.iRow = ccMath.atoi(tDT[j++]);
				tBuildDT.OBStype = ccMath.atoi(tDT[j++]);
				tBuildDT.Builddescribe = tDT[j++];
				tBuildDT.HP = ccMath.atoi(tDT[j++]);
				tBuildDT.Retimereduce = ccMath.atof(tDT[j++]);
				tBuildDT.LVupEXP = ccMath.atoi(tDT[j++]);
				tBuildDT.Range = ccMath.atof(tDT[j++]);
				tBuildDT.NpcLVLimit = ccMath.atoi(tDT[j++]);
				tBuildDT.NpcID = tDT[j++];
				tBuildDT.BuildLV = ccMath.atoi(tDT[j++]);
				tBuildDT.SpecialNpcID = tDT[j++];
				tBuildDT.BuffID = ccMath.atoi(tDT[j++]);
				tBuildDT.BuildTree = tDT[j++];
				tBuildDT.iRace = ccMath.atoi(tDT[j++]);
				tBuildDT.BuildImage = tDT[j++];
				tBuildDT.LvUpGoods = tDT[j++];
				tBuildDT.FP = ccMath.atoi(tDT[j++]);
				tBuildDT.DeathEffect = ccMath.atoi(tDT[j++]);
				string _sBuildLink = tDT[j++];
				// Empty text means no offsets; otherwise two floats are required. For example, if
				// glo_fGameXYPos were 100, the values 1.5 and 0.5 would give fHead 150 and fFoot
				// 50.
				if (_sBuildLink == string.Empty)
				{
					tBuildDT.fHead = 0;
					tBuildDT.fFoot = 0;
				}
				else
				{
					float[] iLs = ccMath.f_String2ArrayFloat(_sBuildLink);
					tBuildDT.fHead = iLs[0] * GloData.glo_fGameXYPos;
					tBuildDT.fFoot = iLs[1] * GloData.glo_fGameXYPos;
				}
				tBuildDT.MaxLV = ccMath.atoi(tDT[j++]);
				tBuildDT.GoldCost = tDT[j++];
				tBuildDT.BuildCost = ccMath.atoi(tDT[j++]);
				tBuildDT.LayerType = ccMath.atoi(tDT[j++]);
				tBuildDT.sSoulFit = tDT[j++];
				// Add throws on a repeated id, and the catch turns that into a skipped record.
				m_aData.Add(tBuildDT.Id, tBuildDT);
			}
			catch
			{
				MessageBox.DEBUG("建筑脚本记录存在错误, " + i);
			}
		}
	}
	public BuildDT f_Get(int iId)
	{
		BuildDT tBuildDT = null;
		m_aData.TryGetValue(iId, out tBuildDT);
		return tBuildDT;
	}
	#endregion
}
