/*
 * Holds ladder entries as FriendDT objects in a BasePoolDT list, filled from local SQLite rows or
 * from a server role summary. Both paths go through Save, which appends without checking for an
 * existing user id, while f_AddFriend skips a user already present. Lookup and removal go by
 * iUserId.
 */
using System.Collections.Generic;
using Mono.Data.Sqlite;
using ccU3DEngine;

public class LadderPool
{
	//存储数据用的

	private List<BasePoolDT> m_List = new List<BasePoolDT>();
	
	public LadderPool()
	{
		
	}
	
	public void f_Load()
	{
		//先从本地获取一份
		ccSQLTools.GetInstance().f_LoadLadderPool(LoadLadderPool);
	}

	//从本地获取一份
	private bool LoadLadderPool(SqliteDataReader sqReader)
	{
		int iUserId = sqReader.GetInt32(sqReader.GetOrdinal("iUserId"));
		string strName = sqReader.GetString(sqReader.GetOrdinal("strName"));
		string Readme = sqReader.GetString(sqReader.GetOrdinal("Readme"));
		int iLv = sqReader.GetInt32(sqReader.GetOrdinal("iLv"));
		int iPrestige = sqReader.GetInt32(sqReader.GetOrdinal("iPrestige"));
		int iExploit = sqReader.GetInt32(sqReader.GetOrdinal("iExploit"));
		int iTitle = sqReader.GetInt32(sqReader.GetOrdinal("iTitle"));
		int iBattlePower = sqReader.GetInt32(sqReader.GetOrdinal("iBattlePower"));
		int iIndex = sqReader.GetInt32(sqReader.GetOrdinal("iIndex"));
		int iTeamLeaderNpcId = sqReader.GetInt32(sqReader.GetOrdinal("iTeamLeaderNpcId"));
		
		Save(iUserId,strName,Readme,iLv,iPrestige,iExploit,iTitle,iBattlePower,iIndex,iTeamLeaderNpcId);
		return true;
	}


	/// <summary>
	/// Only id, name, level, ladder number and first npc come from the summary; readme is empty,
	/// and prestige, exploit, title and battle power are 0.
	/// </summary>
	public void f_Load(sRoleMainInfo tsRoleMainInfo)
	{
		int iUserId = tsRoleMainInfo.m_nRoleGUID;
		string strName = tsRoleMainInfo.m_szRoleName;
		string Readme = string.Empty;
		int iLv = tsRoleMainInfo.m_nLevel;
		int iPrestige = 0;
		int iExploit =0;
		int iTitle = 0;
		int iBattlePower = 0;
		int iIndex = tsRoleMainInfo.m_nLadderNum;
		int iTeamLeaderNpcId = tsRoleMainInfo.m_nFirstNpcId;

		Save(iUserId,strName,Readme,iLv,iPrestige,iExploit,iTitle,iBattlePower,iIndex,iTeamLeaderNpcId);
	}

	private void Save(int iUserId , string strName , string Readme , int iLv , int iPrestige , int iExploit , int iTitle , int iBattlePower,
	                  int iIndex,int iTeamLeaderNpcId)
	{
		FriendDT tFriendDT = new FriendDT();
		tFriendDT.iUserId = iUserId;
		tFriendDT.strName = strName;
		tFriendDT.Readme = Readme;
		tFriendDT.iLv = iLv;
		tFriendDT.iPrestige = iPrestige;
		tFriendDT.iExploit = iExploit;
		tFriendDT.iTitle = iTitle;
		tFriendDT.iBattlePower = iBattlePower;
		tFriendDT.iIndex = iIndex;
		tFriendDT.iTeamLeaderNpcId = iTeamLeaderNpcId;
		m_List.Add(tFriendDT);
	}
	
	public void f_Clear()
	{
		m_List.Clear();
	}
	
	public void f_AddFriend(FriendDT tFriendDT)
	{
		FriendDT tTeamFriendDT = f_Get(tFriendDT.iUserId);
		if (tTeamFriendDT != null)
		{
			return;
		}
		m_List.Add(tFriendDT);
	}
	
	/// <summary>
	/// Returns the live list, so changes made by callers alter the pool.
	/// </summary>
	public List<BasePoolDT> f_GetALL()
	{
		return m_List;
	}
	
	public FriendDT f_Get(int iUserId)
	{
		// Casts every element to FriendDT, so an element of another BasePoolDT type throws
		// InvalidCastException. Returns null when nothing matches, and the first match when Save
		// has stored duplicate ids.
		return (FriendDT)m_List.Find(p => ((FriendDT)p).iUserId == iUserId);
	}
	
	public void f_DelFriend(FriendDT tFriendDT)
	{
		// For an unknown user f_Get returns null, and Remove(null) leaves the list unchanged.
		FriendDT tTeamFriendDT = f_Get(tFriendDT.iUserId);
		m_List.Remove(tTeamFriendDT);
	}
}
