/*
 * Keeps the player's task entries in one list, each pairing a key id and state with a TaskDT
 * template from the script pool; unknown template ids are dropped. Database rows, new task ids and
 * server sTask records feed the list. f_SaveTask matches by template id and f_UpdateState by key
 * id, while deletions also go to the database through ccSQLTools.
 */
using UnityEngine;
using System.Collections.Generic;
using Mono.Data.Sqlite;

public class TaskPoolDT
{
	public int m_iState;
	public int m_iId;
	public int m_iHaveTime;
    public TaskDT m_Task;
	public int  m_check_num;
	public List<sCheck> m_aCheck = new List<sCheck>();
	public int m_iIndex;
	public TaskPoolDT()
	{
		// New entries start in state 0 with m_iHaveTime -99.
		m_iHaveTime = -99;
		m_iState = 0;
	}
	public TaskPoolDT Clone()
	{
		// MemberwiseClone is shallow: the clone shares m_aCheck and m_Task, so editing checks on
		// either one changes both.
		TaskPoolDT returnDT = (TaskPoolDT)this.MemberwiseClone();
		return  returnDT;
	}
}



public class TaskPool 
{
	private	List<TaskPoolDT>  m_List = new List<TaskPoolDT>();
 
	public TaskPool()
	{

	}
	
	public void f_Load()
	{
		ccSQLTools.GetInstance().f_LoadTaskPool( LoadTaskPool );
	}
	
	bool LoadTaskPool( SqliteDataReader sqReader)
	{

		int iId =  sqReader.GetInt32(sqReader.GetOrdinal("iId"));
		int iTaskSCId =  sqReader.GetInt32(sqReader.GetOrdinal("TaskSCId"));

		SaveTask(iId,iTaskSCId);
		return true;
	}
	
	void SaveTask(int iId , int iTaskSCId , int iState = 0)
	{
		TaskPoolDT tTaskPoolDT  = new TaskPoolDT();
		tTaskPoolDT.m_iId = iId;
		tTaskPoolDT.m_iState = iState;
		tTaskPoolDT.m_Task = glo_Main.GetInstance().m_SC_Pool.m_TaskSC.f_Get(iTaskSCId);
		if(tTaskPoolDT.m_Task == null)
		{	
			MessageBox.DEBUG("无此任务脚本,丢弃 " + iId + " "+ iTaskSCId);
			return;
		}
		m_List.Add( tTaskPoolDT );
	}
	
	
	public void f_SaveTask(sTask m_task)
	{

		if(m_task.m_id < 1)
		{
			// A key id below 1 is replaced with a generated one.
			m_task.m_id = ccMath.f_CreateKeyId();
        }

        for (int i = 0; i < m_List.Count; i++)
        {
            // Matches on template id, so the first entry with that template is overwritten, key id
            // included. Checks come from the first m_check_num of the five fields: 3 gives check1
            // to check3, and values above 5 add no more.
            if (m_List[i].m_Task.Id == m_task.m_template_id)
            {
                m_List[i].m_iState = m_task.m_state;
                m_List[i].m_iId = m_task.m_id;

                m_List[i].m_aCheck.Clear();

                for (int ii = 0; ii < m_task.m_check_num; ii++)
                {
                    if (ii == 0) { m_List[i].m_aCheck.Add(m_task.m_check1); }
                    if (ii == 1) { m_List[i].m_aCheck.Add(m_task.m_check2); }
                    if (ii == 2) { m_List[i].m_aCheck.Add(m_task.m_check3); }
                    if (ii == 3) { m_List[i].m_aCheck.Add(m_task.m_check4); }
                    if (ii == 4) { m_List[i].m_aCheck.Add(m_task.m_check5); }
                }
                return;
            }
        }

		// With no match, a new entry is added unless the template is unknown.
		TaskPoolDT tTaskPoolDT  = new TaskPoolDT();
		tTaskPoolDT.m_iId = m_task.m_id;
		tTaskPoolDT.m_iState = m_task.m_state;
        tTaskPoolDT.m_Task = glo_Main.GetInstance().m_SC_Pool.m_TaskSC.f_Get(m_task.m_template_id);



		if(tTaskPoolDT.m_Task == null)
		{	
			MessageBox.DEBUG("无此任务脚本,丢弃此任务 " + m_task.m_id + " " + m_task.m_template_id);
			return;
		}

		for (int ii = 0; ii < m_task.m_check_num; ii++)
		{
			if (ii == 0) { tTaskPoolDT.m_aCheck.Add(m_task.m_check1); }
			if (ii == 1) { tTaskPoolDT.m_aCheck.Add(m_task.m_check2); }
			if (ii == 2) { tTaskPoolDT.m_aCheck.Add(m_task.m_check3); }
			if (ii == 3) { tTaskPoolDT.m_aCheck.Add(m_task.m_check4); }
			if (ii == 4) { tTaskPoolDT.m_aCheck.Add(m_task.m_check5); }
		}
		m_List.Add( tTaskPoolDT );
	}
	
	public void f_GetNewTaskList(int iId, int iTaskSCId)
	{
		SaveTask(iId,iTaskSCId);
	}
	
	// 通过主键Id删除已完成的任务
	public void f_DelTask(int iId)
	{
		// 删除数据库中的
		ccSQLTools.GetInstance().f_DelTask(iId);


        // The database delete runs first; only the first in-memory entry with the key is removed.
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_iId == iId)
            {
                m_List.RemoveAt(i);
                return;
            }
        }
	}



    public void f_DelTaskForScId(int iScId)
    {
        // 删除数据库中的
        ccSQLTools.GetInstance().f_DelTask(iScId);


        // The template id goes to the same database delete used for key ids; in memory, the first
        // entry with that template is removed.
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_Task.Id == iScId)
            {
                m_List.RemoveAt(i);
                return;
            }
        }
    }
	
	public void f_Save(sTask titem)
	{
		int iId = titem.m_id;
		int iTaskSCId = titem.m_template_id;
		int iState = titem.m_state;
		// There is no check for an existing entry with the same id.
		SaveTask(iId,iTaskSCId,iState);
	}



	public void f_UpdateState(sTask titem)
	{
		for (int i = 0; i < m_List.Count; i++)
		{
			// Matches by key id; an unknown id changes nothing.
			if (m_List[i].m_iId == titem.m_id)
			{
				m_List[i].m_iState = titem.m_state;

				m_List[i].m_aCheck.Clear();
				
				for (int ii = 0; ii < titem.m_check_num; ii++)
				{
					if (ii == 0) { m_List[i].m_aCheck.Add(titem.m_check1); }
					if (ii == 1) { m_List[i].m_aCheck.Add(titem.m_check2); }
					if (ii == 2) { m_List[i].m_aCheck.Add(titem.m_check3); }
					if (ii == 3) { m_List[i].m_aCheck.Add(titem.m_check4); }
					if (ii == 4) { m_List[i].m_aCheck.Add(titem.m_check5); }
				}
				return;
			}
		}
	}
	
	

	public  List<TaskPoolDT> f_GetAllTask()
	{
		// Returns the live list, so changes made by callers alter the pool.
		return m_List;
	}
	
	
	public  List<TaskPoolDT> f_GetTaskForType( int iType)
	{
		// Returns a new list holding the stored entries.
		var list = m_List.FindAll( p => p.m_Task.TaskType == iType);
        
		return list;
	}
	
	public   TaskPoolDT f_Get( int iKeyId)
	{
		return m_List.Find( p => p.m_iId == iKeyId  );
	}
}
