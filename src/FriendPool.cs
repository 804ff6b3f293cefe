/*
 * Keeps an in-memory list of friend records, filled row by row from SQLite and then edited by user
 * id. f_Load passes LoadFriendPool to ccSQLTools as a per-row callback, and Save copies each row's
 * columns into a new FriendDT appended to m_List. Adding, raising friendly degree, deleting and
 * updating all locate records through f_Get, a linear search on iUserId that returns the first
 * match.
 */
using System.Collections.Generic;
using ccU3DEngine;
using Mono.Data.Sqlite;
using UnityEngine;
public class FriendPool
{
    List<BasePoolDT> m_List =new List<BasePoolDT>();

	public FriendPool()//构造函数
	{

	}
    public void f_Load()
    {
        ccSQLTools.GetInstance().f_LoadFriendPool(new CallBack_LoadItemData(LoadFriendPool));
    }
    /// <summary>
    /// Columns are read by name, so column order in the query does not matter; true is returned
    /// after every row.
    /// </summary>
    bool LoadFriendPool(SqliteDataReader sqReader)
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
        Save(iUserId, strName, Readme, iLv, iPrestige, iExploit, iTitle, iBattlePower, iIndex, iTeamLeaderNpcId);
        return true;
    }
    /// <summary>
    /// Appends without a duplicate check, so repeated iUserId rows from the database all land in
    /// the list.
    /// </summary>
    void Save(int iUserId,string strName,string Readme, int iLv, int iPrestige, int iExploit, int iTitle, int iBattlePower,int iIndex,int iTeamLeaderNpcId)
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
    /// <summary>
    /// An existing record with the same iUserId blocks the add, so this path never creates
    /// duplicates.
    /// </summary>
    public void f_AddFriend(FriendDT tFriendDT)
    {
        FriendDT aFriendDT = f_Get(tFriendDT.iUserId);
        if (aFriendDT != null) return;
        m_List.Add(tFriendDT);
    }
    /// <summary>
    /// Unknown ids are silently ignored.
    /// </summary>
    public void f_AddFriendlyDegree(int iUserId)
    {
        FriendDT aFriendDT = f_Get(iUserId);
        if (aFriendDT == null) return;
        aFriendDT.m_friendly_degree ++;
    }
    /// <summary>
    /// Returns the live list, so callers that change it change the pool.
    /// </summary>
    public List<BasePoolDT> f_GetALL() {
        return m_List;
    }
    public FriendDT f_Get(int iUserId)
    {
        // List.Find gives null when nothing matches; casting null keeps it null.
        return (FriendDT)m_List.Find(p => ((FriendDT)p).iUserId == iUserId);
    }
    public void f_DelFriend(int iFriendUserId)
    {
        FriendDT aFriendDT = f_Get(iFriendUserId);
        // When no record matches, Remove is called with null and the list is left as it was.
        m_List.Remove(aFriendDT);
    }
    /// <summary>
    /// Swapping at the found index keeps list order; if no record matches, the list is unchanged
    /// and only the passed record gets the timestamp.
    /// </summary>
    public void f_UpdateFriend(FriendDT tFriendDT)
    {
        FriendDT aFriendDT = f_Get(tFriendDT.iUserId);
        int iPos = m_List.IndexOf(aFriendDT);
        if (iPos >= 0) m_List[iPos] = tFriendDT;
        aFriendDT = tFriendDT;
        aFriendDT.iUpdateTime = Time.time;
    }
}
