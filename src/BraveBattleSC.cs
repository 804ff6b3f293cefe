/*
 * Parses stage records that carry a level range into StateDT objects tagged with m_iStateType 1
 * and groups them by Difficulty. f_GetList picks the first record in a difficulty group whose
 * level range contains a given level, and f_GetLadder returns the first record stored under
 * difficulty 99999. Within each group, records keep their file order, so that order decides which
 * of several overlapping ranges wins.
 */
using UnityEngine;
using System.Collections.Generic;
public class BraveBattleSC
{
	#region
	private Dictionary<int, List<StateDT>> n_dicRace = new Dictionary<int, List<StateDT>>();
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
					MessageBox.DEBUG("State脚本存在空记录");
					continue;
				}
				string[] tDT = cReturnGold[i].Split(new string[1] { "@," }, System.StringSplitOptions.None);
				int j = 0;
				StateDT tStateDT = new StateDT();
				tStateDT.m_iStateType   = 1;
				tStateDT.Id            = ccMath.atoi(tDT[j++]);
				if (!CheckEro.f_CheckId(tStateDT.Id)) { MessageBox.DEBUG("State脚本Id错误"); continue; }
				// Exactly two values give RequiredLV_Start and RequiredLV_End; otherwise both are
				// 0, and because f_GetList raises levels below 1 to 1, such a record never matches
				// there.
				int[] _Range            = ccMath.f_String2ArrayInt(tDT[j++]);
				if (_Range.Length == 2)
				{
					tStateDT.RequiredLV_Start = _Range[0];
					tStateDT.RequiredLV_End = _Range[1];
				}
				else
				{
					tStateDT.RequiredLV_Start = 0;
					tStateDT.RequiredLV_End = 0;
				}
				tStateDT.NpcTeam        = tDT[j++];
				tStateDT.LoadReadme      = tDT[j++];
				tStateDT.LoadPngID = ccMath.atoi(tDT[j++]);
				tStateDT.Difficulty      = ccMath.atoi(tDT[j++]);
				tStateDT.WinConditions   = tDT[j++];
				tStateDT.LoseConditions  = tDT[j++];
				tStateDT.WinMessage      = tDT[j++];
				tStateDT.LoseMessage     = tDT[j++];
				tStateDT.EnargyPoint     = ccMath.atoi(tDT[j++]);
				// This table has no buff fields, so both buff ids are fixed at 0.
				tStateDT.NpcBuffID		 = 0;
				tStateDT.PlayerBuffID    = 0;
				tStateDT.AchievementID   = ccMath.atoi(tDT[j++]);
				tStateDT.AwardEXP        = ccMath.atoi(tDT[j++]);
				tStateDT.AwardItemID     = ccMath.atoi(tDT[j++]);
				tStateDT.StateIcon   = ccMath.atoi(tDT[j++]);
				tStateDT.TimeLimit       = tDT[j++];
				tStateDT.BeginMessage    = tDT[j++];
				tStateDT.EndMessage      = tDT[j++];
				tStateDT.StartPoint      = tDT[j++];
				SaveStateDT(tStateDT);
			}
            catch
            {
				MessageBox.DEBUG("State脚本记录存在错误");
			}
		}
    }
    /// <summary>
    /// The group list is created with the first record of a difficulty, so every stored list has at
    /// least one entry.
    /// </summary>
    void SaveStateDT(StateDT tStateDT)
    {
        List<StateDT> _Races;
		if (n_dicRace.TryGetValue(tStateDT.Difficulty, out _Races))
		{
			_Races.Add(tStateDT);
		}
		else
		{
			_Races = new List<StateDT>();
			_Races.Add(tStateDT);
			n_dicRace.Add(tStateDT.Difficulty, _Races);
		}
	}
	/// <summary>
	/// Example: a group holding ranges 1–10 and then 11–20 returns the second record for iLv 15,
	/// and the first record for iLv 0 or -3, which both become 1. A missing group or a level with
	/// no matching range gives null.
	/// </summary>
	public StateDT f_GetList(int iLv, int iDifficulty)
    {
		if (iLv <= 0)
			iLv = 1;
		List<StateDT> _Races = null;
		if (n_dicRace.TryGetValue(iDifficulty, out _Races))
        {
			foreach (StateDT tStateDT in _Races)
            {
				if (tStateDT.RequiredLV_Start <= iLv && iLv <= tStateDT.RequiredLV_End)
				{
					return tStateDT;
				}
			}
		}
		return null;
	}
	public StateDT f_GetLadder()
	{
		int _iRace = 99999;
		List<StateDT> _Races = null;
		if (n_dicRace.TryGetValue(_iRace, out _Races))
		{
			// Each group is created with one record in it, so index 0 exists whenever the key is
			// present.
			return _Races[0];
		}
		return null;
	}
	#endregion
}
