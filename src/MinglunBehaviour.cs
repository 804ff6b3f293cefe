/*
 * Fills a fixed set of list slots with the tasks of one type. f_Open fetches the tasks and ranks
 * each one: 1 for state 5, 2 when the shortcut's first field is non-zero, 3 otherwise. It sorts by
 * that rank, then resets the shared scroll view and refills the slots. f_Close drops the list, so
 * the list methods need f_Open to run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class MinglunBehaviour : MonoBehaviour {
    public PrefCacheBase[] m_PrefCaches;

    private List<TaskPoolDT> TaskPoolDTList;

    protected void Create_List()
    {
        // Only ten slots are filled, so m_PrefCaches needs at least ten elements and tasks past
        // the tenth are not shown.
        for (int i = 0; i < 10; i++)
        {
            if (i < TaskPoolDTList.Count)
            {
                m_PrefCaches[i].f_Init(TaskPoolDTList[i], null);
            }
            else
            {
                m_PrefCaches[i].f_Reset();
            }
        }
    }

    protected void Update_List()
    {
        // The scroll view is reset before refilling so the new list starts at its top.
        SettingPanelMain.instance.minglunMain.m_UIScrollView.ResetPosition();
        ResetPrefCaches();
        Create_List();
    }

    private void ResetPrefCaches() {
        foreach(PrefCacheBase pc in m_PrefCaches) {
            pc.f_Reset();
        }
    }

    public void f_Open(int taskIndexId)
    {
        TaskPoolDTList = StaticValue.m_TaskPool.f_GetTaskForType(taskIndexId);
        //先进行排序
        for (int i = 0; i < TaskPoolDTList.Count; i++)
        {
            // When the first ';' field of sShortcut is 0, the task takes the lowest rank.
            int[] skipIDArray = ccMath.f_String2ArrayInt(TaskPoolDTList[i].m_Task.sShortcut, ";");
            if (TaskPoolDTList[i].m_iState == 5)
            {
                TaskPoolDTList[i].m_iIndex = 1;
            }
            else if (skipIDArray[0] != 0)
            {
                TaskPoolDTList[i].m_iIndex = 2;
            }
            else
            {
                TaskPoolDTList[i].m_iIndex = 3;
            }
        }
        // List.Sort is not stable, so tasks with equal rank may change their relative order
        // between opens.
        TaskPoolDTList.Sort(delegate(TaskPoolDT p, TaskPoolDT t)
        {
            if (p.m_iIndex < t.m_iIndex) { return -1; }
            if (p.m_iIndex > t.m_iIndex) { return 1; }
            return 0;//相等是一定要返回0
        });

        //更新dragPanel
        Update_List();
    }

    public void f_Close()
    {
        TaskPoolDTList = null;
    }
}
