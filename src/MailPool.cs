/*
 * Keeps messages in memory in arrival order, each given a sequential iIndex from m_iIndex. Reads,
 * deletes and new messages of message type 1 are mirrored into local SQLite through ccSQLTools.
 * Rows loaded from the database keep their stored read flag, while new messages start at 2 and
 * f_SetRead sets 1.
 */
using System.Collections.Generic;
using Mono.Data.Sqlite;
using UnityEngine;
using ccU3DEngine;

public class MailPool
{
	/// <summary>
	/// Counter for iIndex; f_DelAll does not reset it, so later messages keep counting from the
	/// last value.
	/// </summary>
	private int m_iIndex;
	private List<MsgDT> m_List = new List<MsgDT>();

	public MailPool()
	{

	}

	public void f_Load()
	{
		//先从本地获取一份
		ccSQLTools.GetInstance().f_LoadMsgPool(LoadPool);
	}

	//从本地获取一份
	private bool LoadPool(SqliteDataReader sqReader)
	{
		int iId = sqReader.GetInt32(sqReader.GetOrdinal("Id"));
		int iUserId = sqReader.GetInt32(sqReader.GetOrdinal("iUserId"));
		int iType = sqReader.GetInt32(sqReader.GetOrdinal("iType"));
		int iTeamLeaderNpcId = sqReader.GetInt32(sqReader.GetOrdinal("iTeamLeaderNpcId"));
		string strName = sqReader.GetString(sqReader.GetOrdinal("strName"));
		string strMsg = sqReader.GetString(sqReader.GetOrdinal("strMsg"));
		int iIsRead = sqReader.GetInt32(sqReader.GetOrdinal("iIsRead"));
		Save(iId,iUserId,iType,iTeamLeaderNpcId,strName,strMsg,iIsRead);
		return true;
	}

	private void Save(long iId , int iUserId , int iType , int iTeamLeaderNpcId , string strName , string strMsg , int iIsRead)
	{
		MsgDT tMsgDT = new MsgDT();
		tMsgDT.Id = iId;
		tMsgDT.iTeamLeaderNpcId = iTeamLeaderNpcId;
		tMsgDT.iType = iType;
		tMsgDT.m_iUserId = iUserId;
		tMsgDT.strMsg = strMsg;
		tMsgDT.strName = strName;
		tMsgDT.iIndex = m_iIndex++;
		tMsgDT.iIsRead = iIsRead;
		m_List.Add(tMsgDT);
	}
	
	private void Save(MsgDT tMsgDT)
	{
		tMsgDT.iIndex = m_iIndex++;
		m_List.Add(tMsgDT);
	}
	
	public void f_SaveNewMsg(MsgDT tMsgDT)
	{
		tMsgDT.iIsRead = 2;
		Save(tMsgDT);
		// Only message type 1 is written to the database; other types exist only in this list.
		if (tMsgDT.iMsgType == 1)
		{
			ccSQLTools.GetInstance().f_SaveNewMsg(tMsgDT.Id, tMsgDT.m_iUserId, tMsgDT.iType, tMsgDT.iTeamLeaderNpcId, tMsgDT.strName,tMsgDT.strMsg);
		}
		GameGloHintDT tGameGloHintDT = new GameGloHintDT(UIHintMsgType.HintEmail, new Vector3(-21f, 12f), null);
		glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_MSGHINT_OPEN, tGameGloHintDT);
	}

	/// <summary>
	/// Removes the first message with this id from both the database and the list; an unknown id
	/// touches neither.
	/// </summary>
	public void f_Del(long iId)
	{
		for (int i = 0; i < m_List.Count; i++) {
						if (m_List [i].Id == iId) {
								ccSQLTools.GetInstance().f_DeleteMsg( m_List [i].Id);
								m_List.RemoveAt (i);
								break;
						}
				}

	}

	public void f_DelAll()
	{
		m_List.Clear ();
		ccSQLTools.GetInstance().f_DeleteMsgALL();
	}

	public List<MsgDT> f_GetAll()
	{
		return m_List;
	}


	public void f_SetRead(long iId)
	{
		for (int i = 0; i < m_List.Count; i++) {
			if (m_List [i].Id == iId) {
				m_List [i].iIsRead=1;
				ccSQLTools.GetInstance().f_MsgIsRead(m_List[i].Id);
				break;
			}
		}
	}

}
