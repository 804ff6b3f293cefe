/*
 * Keeps per-level progress records in memory, grouped into lists under the race number as a string
 * key, and passes some changes on to the SQLite store through ccSQLTools. Loaded rows, f_Save,
 * f_SaveForPlayerLvData and f_GetNewState all add entries through SaveState. SaveState rejects
 * duplicates, drops ids without a StateDT template, links entry and template both ways, tracks the
 * highest-id entry and refreshes the lock-button cache. Readers copy these records onto the shared
 * StateDT templates to set completion and lock flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Mono.Data.Sqlite;


public class StatePool
{

	/// <summary>
	/// Keyed by iRace.ToString(), so race 3 is under "3". SaveState keeps ids unique within each
	/// list, and lists stay in the map even after f_Del empties them.
	/// </summary>
	Dictionary<string, List<StatePoolDT>>   n_dicRace = new Dictionary<string, List<StatePoolDT>>();
	public StatePool ()
	{

	}

	
	public void f_Load()
	{
		 
		// Existing lists are not cleared first, so SaveState's duplicate check is what stops a
		// second load from doubling entries.
		ccSQLTools.GetInstance().f_LoadStatePool( LoadPool );
	}


	bool LoadPool( SqliteDataReader sqReader)
	{
		// Builds one entry from the reader's current row; the time count is set to -99 rather than
		// read.
		StatePoolDT p = new StatePoolDT();
		p.iStateId = sqReader.GetInt32(sqReader.GetOrdinal("StateId"));
		p.iComplete = sqReader.GetInt32(sqReader.GetOrdinal("iComplete"));
		p.iRace = sqReader.GetInt32(sqReader.GetOrdinal("iRace"));
	
		p.iTimeCount = -99;
		SaveState(p);
		return true;
	}



	/// <summary>
	/// Adds an in-memory entry with completion 1 only if the template exists and the level is not
	/// yet pooled under its race. False covers both other cases, and nothing is written to the
	/// database.
	/// </summary>
	public bool f_SaveForPlayerLvData(int iStateId)
	{
		StateDT state_dt=glo_Main.GetInstance().m_SC_Pool.m_StateSC.f_Get(iStateId);
		if(state_dt == null)
		{
			return false;
		}
		StatePoolDT stateInfor = f_GetStateInfor(state_dt.Race, iStateId);
		if(stateInfor == null)
		{
            f_Save(iStateId, 1, state_dt.Race,-99);
			return true;
		}
		return false;
	}


    /// <summary>
    /// Goes through SaveState, so a duplicate race and id pair or an id without a template is
    /// ignored; there is no database write.
    /// </summary>
    public void f_Save(int StateId, int iComplete, int iRace,int iTimeCount)
    {
        StatePoolDT tStatePoolDT = new StatePoolDT();
        tStatePoolDT.iStateId = StateId;
        tStatePoolDT.iComplete = iComplete;
        tStatePoolDT.iRace = iRace;
        tStatePoolDT.iTimeCount = iTimeCount;
        SaveState(tStatePoolDT);
    }



	public void f_Del(int iRace, int iStateId)
	{
		// Lock runs before the lookup, so the cache reset and broadcast happen for a listed id
		// even if no entry is found.
		Lock(iStateId);
		MessageBox.DEBUG("Del State" + iStateId);

		List<StatePoolDT> list;
		if (n_dicRace.TryGetValue(iRace.ToString(), out list) && list != null)
		{
			StatePoolDT s = list.Find(p => p.iStateId == iStateId);
			if (s != null)
			{
				list.Remove(s);
			}
		}
	
	}


	public void f_UpdateStateComplete(int StateId , int iComplete , int iRace)
	{
		MessageBox.DEBUG( "f_UpdateStateComplete" + StateId + " " + iComplete + "  " + iRace);
		f_SetStateComplete(iRace,StateId,iComplete);
	
	}



	public StatePoolDT f_GetStateInfor(int iRace, int iStateId)
	{
		List<StatePoolDT> list;
        // Returns null when the race key is missing or no entry has that id.
        if (n_dicRace.TryGetValue(iRace.ToString(), out list) && list != null)
        {
            StatePoolDT s = list.Find(p => p.iStateId == iStateId);
            if (s != null)
                return s;
        }
		return null;
	}


	void SaveState(StatePoolDT tPoolDT)
	{


        // The duplicate check comes first so an existing entry is never replaced. The template
        // lookup comes before a new race list is added, so an unknown id leaves no empty list
        // behind.
        StatePoolDT s = f_GetStateInfor(tPoolDT.iRace, tPoolDT.iStateId);
        if (s != null)
        {
            MessageBox.ASSERT("关卡数据更新错误。");
            return;
        }

		if(n_dicRace.ContainsKey( tPoolDT.iRace.ToString()))
		{
            List<StatePoolDT> list;
			if(n_dicRace.TryGetValue(tPoolDT.iRace.ToString() , out list))
			{
			
				tPoolDT.m_StateDT = glo_Main.GetInstance().m_SC_Pool.m_StateSC.f_Get(tPoolDT.iStateId);
				if(tPoolDT.m_StateDT == null)
				{
					MessageBox.DEBUG("无效的关卡Id,忽略此关卡 " + tPoolDT.iStateId);
					return ;
				}
				list.Add( tPoolDT );
			}
		}
		else
		{

			List<StatePoolDT> list = new  List<StatePoolDT>();
			tPoolDT.m_StateDT = glo_Main.GetInstance().m_SC_Pool.m_StateSC.f_Get(tPoolDT.iStateId);
			if(tPoolDT.m_StateDT == null)
			{
				MessageBox.DEBUG("无效的关卡Id,忽略此关卡 " + tPoolDT.iStateId);
				return ;
			}
			list.Add( tPoolDT );
			n_dicRace.Add(tPoolDT.iRace.ToString() , list);
		}

        // Reached only when the entry was stored, so the back-link, last-state tracking and
        // lock-button refresh all skip dropped entries.
        tPoolDT.m_StateDT.m_StatePoolDT = tPoolDT;

		SaveLastState(tPoolDT);
        UnLock(tPoolDT.iStateId);
	}


    private StatePoolDT m_LastStatePoolDT;
	void SaveLastState(StatePoolDT tPoolDT)
	{
		
		// Race 0 entries are ignored; otherwise the highest iStateId wins, so a current 10020 is
		// replaced by 10035 but not by 10010.
		if(tPoolDT.iRace == 0)
		{
			return;
		}
		if(m_LastStatePoolDT == null)
		{
			m_LastStatePoolDT = tPoolDT;
		}
		if(m_LastStatePoolDT.iStateId < tPoolDT.iStateId)
		{
			m_LastStatePoolDT = tPoolDT;
		}
	}

 


	public StatePoolDT f_GetLastStatePootDT()
	{
		// Null until an entry with a non-zero race is stored.
		return m_LastStatePoolDT;
	}



	// 获取种族的所有关卡,世界提
	List<StatePoolDT> f_GetListForRace(int iRace)
	{
		// Null for a race with no key; otherwise the stored list itself, not a copy.
		List<StatePoolDT>  list = null;
		n_dicRace.TryGetValue(iRace.ToString() , out list    );
		return list;
	}

	// 返回最远解锁的种族
	public int f_GetLastUnlockState()
	{
		int maxRace = 0;
		// Only keys "0" to "8" are checked: keys "1" and "4" give 4, no keys give 0, and an
		// emptied list still counts.
		for (int i = 0; i < 9; i++)
		{
			if(n_dicRace.ContainsKey(i.ToString()))
			{
				if(i > maxRace)
				{
					maxRace = i;
				}
			}
		}
		return maxRace;
	}


	
	public ArrayList f_GetHaveStateListForRace(int iRace, int iDifficulty)
	{
		// The returned ArrayList holds the shared StateDT templates, so the completion and lock
		// values written here stay on them.
		List<StateDT> stateDTlist = glo_Main.GetInstance().m_SC_Pool.m_StateSC.f_GetList(iRace, iDifficulty);
		List<StatePoolDT> stateListForRace = f_GetListForRace(iRace);

		if (stateDTlist == null)
			return null;
		ArrayList tmpList = new ArrayList();
		// With either global flag set, every template except those with PassNumber 90 or 80 is
		// returned unlocked with completion 0, ignoring the pool.
		if(GloData.m_bCloseSocket || GloData.m_bDebug)
		{
			//测试帐号所有关卡都解锁
			foreach(StateDT cDT in stateDTlist)
			{
				if(cDT.PassNumber==90 || cDT.PassNumber==80)
					continue;
				cDT.iComplete = 0;
				cDT.iLock = 2;
				tmpList.Add(cDT);
			}
		}
		else{
			if (stateListForRace == null)
			{
				MessageBox.DEBUG("没有关卡数据");
				return null;
			}

			if (stateDTlist == null || stateListForRace == null)
				return null;

			// Otherwise only levels that are both pooled for the race and listed for this
			// difficulty are returned, in pool order, with completion copied and lock recomputed.
			foreach (StatePoolDT c in stateListForRace)
			{
				StatePoolDT	tStatePoolDT = c;
				StateDT tmpStateDT = stateDTlist.Find(p => p.Id == tStatePoolDT.iStateId);
				if (tmpStateDT != null)
				{
					tmpStateDT.iComplete = c.iComplete;
					UpdateStateIsUnLock(ref tmpStateDT);
					tmpList.Add(tmpStateDT);
				}
			}
		}
		return tmpList;
	}


	// 根据玩家等级，与关卡要求等级 设置关卡是否为解锁状态。1 锁住 2 解锁
	void UpdateStateIsUnLock(ref StateDT tStateDT)
	{
		
		// Both bounds 0 means no requirement. Otherwise the range is inclusive, so with 10 to 20,
		// levels 10 and 20 give 2 and level 21 gives 1.
		if(tStateDT.RequiredLV_Start == 0  && tStateDT.RequiredLV_End == 0)
		{
			tStateDT.iLock = 2;
			return;
		}
		if(tStateDT.RequiredLV_Start <= StaticValue.m_PlayerDT.m_iLv && StaticValue.m_PlayerDT.m_iLv <= tStateDT.RequiredLV_End)
		{
			tStateDT.iLock = 2;
		}
		else
		{
			tStateDT.iLock = 1;
	}
	}

	


	public void f_GetNewState(int iRace , int iStateId , int iComplete)
	{
		StatePoolDT tStatePoolDT = new StatePoolDT();
		tStatePoolDT.iStateId = iStateId;
		tStatePoolDT.iRace = iRace;
		tStatePoolDT.iComplete = iComplete;
		SaveState(tStatePoolDT);

		// Called whether or not SaveState kept the entry.
		ccSQLTools.GetInstance().f_GetNewState(iRace,iStateId,iComplete);
	}
	
	
	public void f_SetStateComplete(int iRace, int iStateId)
	{
		List<StatePoolDT> list;
		if (n_dicRace.TryGetValue(iRace.ToString(), out list))
		{
			StatePoolDT s = list.Find(p => p.iStateId == iStateId);
			if (s != null)
            { 
                // Forces completion 2; the database call gets only the id.
                s.iComplete = 2; 
				ccSQLTools.GetInstance().f_SetStateComplete( iStateId );
            }
		}
	}


    /// <summary>
    /// Like the overload above but stores the given completion; the database call again gets only
    /// the id.
    /// </summary>
    public void f_SetStateComplete(int iRace, int iStateId,int iComplete)
	{
		List<StatePoolDT> list;
		if (n_dicRace.TryGetValue(iRace.ToString(), out list))
		{
			StatePoolDT s = list.Find(p => p.iStateId == iStateId);
			if (s != null)
            {
                s.iComplete = iComplete;
                ccSQLTools.GetInstance().f_SetStateComplete(iStateId);
            }
		}
	}


    public void f_AddTimeCount(StateDT tStateDT)
    {
        StatePoolDT tStatePool = f_GetStateInfor(tStateDT.Race, tStateDT.Id);
        if (tStatePool == null)
            return;
        // A loaded entry at -99 reads -98 after one call; unknown levels are ignored.
        tStatePool.iTimeCount = tStatePool.iTimeCount + 1;
    }


	public void f_Destory()
	{
	}


	void UnLock(int iStateId)
	{
		// Only the listed ids set their UIValueCache field to the id and broadcast
		// LOCK_BUTTON_STATE with no payload; other ids return before broadcasting.
		if(iStateId == 190001)
		{
			UIValueCache.m_lockButton_190001 = iStateId;
		}
		else if(iStateId == 190002)
		{
			UIValueCache.m_lockButton_190002 = iStateId;
		}
		
		else if(iStateId == 190003)
		{
			UIValueCache.m_lockButton_190003 = iStateId;
		}
		
		else if(iStateId == 190004)
		{
			UIValueCache.m_lockButton_190004 = iStateId;
		}
		
		else if(iStateId == 190005)
		{
			UIValueCache.m_lockButton_190005 = iStateId;
		}
		
		else if(iStateId == 190006)
		{
			UIValueCache.m_lockButton_190006 = iStateId;
		}
		
		else if(iStateId == 190007)
		{
			UIValueCache.m_lockButton_190007 = iStateId;
		}
		
		else if(iStateId == 190008)
		{
			UIValueCache.m_lockButton_190008 = iStateId;
		}
		
		else if(iStateId == 190009)
		{
			UIValueCache.m_lockButton_190009 = iStateId;
		}
		
		else if(iStateId == 190010)
		{
			UIValueCache.m_lockButton_190010 = iStateId;
		}
		
		else if(iStateId == 190011)
		{
			UIValueCache.m_lockButton_190011 = iStateId;
		}
		
		else if(iStateId == 190012)
		{
			UIValueCache.m_lockButton_190012 = iStateId;
		}
		
		else if(iStateId == 190013)
		{
			UIValueCache.m_lockButton_190013 = iStateId;
		}

		else if(iStateId == 190014)
		{
			UIValueCache.m_lockButton_190014 = iStateId;
		}
		else if(iStateId == 190015)
		{
			UIValueCache.m_lockButton_190015 = iStateId;
		}
		
		else if(iStateId == 190016)
		{
			UIValueCache.m_lockButton_190016 = iStateId;
		}
		else if(iStateId == 190021)
		{
			UIValueCache.m_lockButton_190021 = iStateId;
		}



		else if(iStateId == 190022)
		{
			UIValueCache.m_lockButton_190022 = iStateId;
		}

		else if(iStateId == 190023)
		{
			UIValueCache.m_lockButton_190023 = iStateId;
		}

		else if(iStateId == 190024)
		{
			UIValueCache.m_lockButton_190024 = iStateId;
		}
		else
		{
			return;
		}
		glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.LOCK_BUTTON_STATE,null);
	}

	void Lock(int iStateId)
	{
		// Mirror of UnLock: listed ids reset their field to 0 and broadcast, and other ids return
		// silently.
		if(iStateId == 190001)
		{
			UIValueCache.m_lockButton_190001 = 0;
		}
		else if(iStateId == 190002)
		{
			UIValueCache.m_lockButton_190002 = 0;
		}
		
		else if(iStateId == 190003)
		{
			UIValueCache.m_lockButton_190003 = 0;
		}
		
		else if(iStateId == 190004)
		{
			UIValueCache.m_lockButton_190004 = 0;
		}
		
		else if(iStateId == 190005)
		{
			UIValueCache.m_lockButton_190005 = 0;
		}
		
		else if(iStateId == 190006)
		{
			UIValueCache.m_lockButton_190006 = 0;
		}
		
		else if(iStateId == 190007)
		{
			UIValueCache.m_lockButton_190007 = 0;
		}
		
		else if(iStateId == 190008)
		{
			UIValueCache.m_lockButton_190008 = 0;
		}
		
		else if(iStateId == 190009)
		{
			UIValueCache.m_lockButton_190009 = 0;
		}
		
		else if(iStateId == 190010)
		{
			UIValueCache.m_lockButton_190010 = 0;
		}
		
		else if(iStateId == 190011)
		{
			UIValueCache.m_lockButton_190011 = 0;
		}
		
		else if(iStateId == 190012)
		{
			UIValueCache.m_lockButton_190012 = 0;
		}
		
		else if(iStateId == 190013)
		{
			UIValueCache.m_lockButton_190013 = 0;
		}
		
		else if(iStateId == 190014)
		{
			UIValueCache.m_lockButton_190014 = 0;
		}
		
		else if(iStateId == 190015)
		{
			UIValueCache.m_lockButton_190015 = 0;
		}
		
		else if(iStateId == 190016)
		{
			UIValueCache.m_lockButton_190016 = 0;
		}
		else if(iStateId == 190021)
		{
			UIValueCache.m_lockButton_190021 = 0;
		}
		
		
		else if(iStateId == 190022)
		{
			UIValueCache.m_lockButton_190022 = 0;
		}
		
		else if(iStateId == 190023)
		{
			UIValueCache.m_lockButton_190023 = 0;
		}
		
		else if(iStateId == 190024)
		{
			UIValueCache.m_lockButton_190024 = 0;
		}

		else
		{
			return;
		}
		glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.LOCK_BUTTON_STATE,null);
	}


    public List<StatePoolDT> f_GetAllStoryState()
    {
        List<StatePoolDT> tList = new List<StatePoolDT>();
        // Walks races 1 to 9 in ascending order, keeping entries whose template has PassNumber 90.
        for (int i = 1; i < 10; i++)
        {
            List<StatePoolDT> tempList;
            if (n_dicRace.TryGetValue(i.ToString(), out tempList))
            {
                List<StatePoolDT> m_ListTemp = tempList.FindAll(p=>p.m_StateDT!=null && p.m_StateDT.PassNumber ==90);
                foreach (StatePoolDT state in m_ListTemp)
                {
                    tList.Add(state);
                }
            }
        }
        return tList;
    }


    public int f_CountAllStateDifficulty2()
    {
        int iCount=0;
        for (int i = 1; i < 10; i++)
        {
            List<StatePoolDT> tempList;
            if (n_dicRace.TryGetValue(i.ToString(), out tempList))
            {
               foreach(StatePoolDT tStatePool in tempList)
               {
                   // m_StateDT is dereferenced directly, relying on SaveState storing no entry
                   // without one. A loaded entry that was never incremented adds -99 to the sum.
                   if (tStatePool.m_StateDT.Difficulty == 2)
                   {
                       iCount = iCount + tStatePool.iTimeCount;
                   }
               }
            }
        }

        return iCount;
    }

}
