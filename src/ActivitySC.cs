/*
 * Parses activity stage records into StateDT objects and keeps them in a list, which is filled
 * either from text passed to f_LoadSCForData or from an HTTP request that f_Load starts. f_Load
 * answers from the cached list when the list is non-empty. Otherwise the HTTP reply arrives in
 * DispSaveData2, which clears the list, parses the reply text and then calls the handler that
 * f_Load stored. Parsing takes the segment right after the first "1#QW", splits it into records on
 * "|" and each record into fields on "@,", and reads the fields strictly in order.
 */
using UnityEngine;
using System.Collections.Generic;
public class ActivitySC
{
	#region
	/// <summary>
	/// Only one handler is kept, so a second f_Load before the reply arrives replaces the first,
	/// and only the latest handler receives the list.
	/// </summary>
	private ccU3DEngine.ccCallback m_CallBackHandler = null;
	private List<StateDT> m_aData = new List<StateDT>();
	#endregion
	#region 获取数据
	public bool f_Load(ccU3DEngine.ccCallback handler, Object pParent = null)
	{
		m_CallBackHandler = handler;
		if (m_aData.Count > 0)
		{
			// The handler is called synchronously here, before f_Load returns, and gets the same
			// list instance that the cache holds.
			m_CallBackHandler(f_GetALL());
		}
		else
		{
			glo_Main.GetInstance().m_Http.f_LoadActivity(DispSaveData2);
		}
		return true;
	}
	public void f_LoadSCForData(string ppSQL)
	{
		DispSaveData(ppSQL);
	}
	void DispSaveData2(HttpDataDT eHttpDataDT)
	{
		// Clearing first keeps a reply from being appended to earlier records; f_LoadSCForData
		// does not clear, so its records are added to whatever is already there.
		m_aData.Clear();
		string _strInfo = eHttpDataDT.m_strRetData;
		DispSaveData(_strInfo);
		m_CallBackHandler(f_GetALL());
	}
	void DispSaveData(string ppSQL)
	{
		// If the text has no "1#QW", _SQL has one element and indexing [1] throws outside the
		// per-record try, so the exception reaches the caller.
		string[] _SQL = ppSQL.Split(new string[1] { "1#QW" }, System.StringSplitOptions.None);
		string[] cReturnGold = _SQL[1].Split(new string[1] { "|" }, System.StringSplitOptions.None);
		for (int i = 0; i < cReturnGold.Length; i++)
		{
			try
			{
				if (cReturnGold[i] == string.Empty)
				{
					MessageBox.DEBUG("商店脚本存在空记录, " + i);
					continue;
				}
				string[] tDT = cReturnGold[i].Split(new string[1] { "@," }, System.StringSplitOptions.None);
				int j = 0;
				StateDT tStateDT = new StateDT();
				tStateDT.m_iStateType = 0;
				tStateDT.Id        = ccMath.atoi(tDT[j++]);
				// A record with an id of zero or less is skipped without being stored.
				if (!CheckEro.f_CheckId(tStateDT.Id)) { MessageBox.DEBUG("ActivityState脚本Id错误"); continue; }
				tStateDT.strName = tDT[j++];
				tStateDT.strStateName = tDT[j++];
				tStateDT.LoadReadme = tDT[j++];
				tStateDT.LoadPngID = ccMath.atoi(tDT[j++]);
				tStateDT.MapID     = ccMath.atoi(tDT[j++]);
				tStateDT.Race      = ccMath.atoi(tDT[j++]);
				tStateDT.MapName   = tDT[j++];
				tStateDT.Mode      = ccMath.atoi(tDT[j++]);
				tStateDT.Difficulty= ccMath.atoi(tDT[j++]);
				tStateDT.PassNumber= ccMath.atoi(tDT[j++]);
				tStateDT.sBattleClass =tDT[j++];
				// This field must hold at least two ints: the first becomes the NPC buff id and
				// the second the player buff id; with fewer, the index throws and the catch drops
				// the whole record.
				int[] _NpcBuffID    = ccMath.f_String2ArrayInt(tDT[j++]);
				tStateDT.NpcBuffID = _NpcBuffID[0];
				tStateDT.PlayerBuffID = _NpcBuffID[1];
				int[] _Range = ccMath.f_String2ArrayInt(tDT[j++]);
				// Exactly two values give the level range; any other count sets the range to 0–0.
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
				tStateDT.AchievementID = ccMath.atoi(tDT[j++]);
				tStateDT.OpenLock = ccMath.atoi(tDT[j++]);
				tStateDT.EnargyPoint = ccMath.atoi(tDT[j++]);
				tStateDT.AwardEXP = ccMath.atoi(tDT[j++]);
				tStateDT.AwardItemID = ccMath.atoi(tDT[j++]);
				tStateDT.AwardStateId = tDT[j++];
				tStateDT.WinConditions = tDT[j++];
				tStateDT.LoseConditions = tDT[j++];
				tStateDT.StateIcon = ccMath.atoi(tDT[j++]);
				tStateDT.BeginMessage = tDT[j++];
				tStateDT.EndMessage = tDT[j++];
				tStateDT.StartPoint = tDT[j++];
				tStateDT.TaskID = ccMath.atoi(tDT[j++]);
				tStateDT.WinMessage = tDT[j++];
				tStateDT.LoseMessage = tDT[j++];
				tStateDT.TimeLimit = tDT[j++];
				tStateDT.BossSound = ccMath.f_String2ArrayInt(tDT[j++]);
				tStateDT.End2Message = tDT[j++];
				tStateDT.DeleteStateId = ccMath.atoi(tDT[j++]);
				tStateDT.DropShow = tDT[j++];
				tStateDT.PathPoint = tDT[j++];
				tStateDT.m_iStateScType = 1;
				tStateDT.EndDelay = ccMath.atoi(tDT[j++]);
				tStateDT.BGMusic = ccMath.atoi(tDT[j++]);
				SaveStateDT(tStateDT);
			}
			catch
			{
				// Any exception inside one record, such as too few fields, drops only that record,
				// and parsing continues with the next.
				MessageBox.DEBUG("商店脚本记录存在错误, " + i);
			}
		}
	}
	private void SaveStateDT(StateDT tStateDT)
	{
		m_aData.Add(tStateDT);
	}
	public StateDT f_Get(int iId)
	{
		// Returns the first record with that id, or null; duplicate ids are all kept in the list.
		return m_aData.Find(p => p.Id == iId);
	}
	public List<StateDT> f_GetALL()
	{
		// Returns the internal list itself, so changes a caller makes also change the cache that
		// f_Load serves.
		return m_aData;
	}
	#endregion
}
