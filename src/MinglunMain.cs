/*
 * Task window with three tabs, Richang, Huodong and Shiming. They call MinglunBehaviour.f_Open
 * with type 1, 2 and 3 and record the list type in UIValueCache. curPanel (-1 none, 0 to 2 a tab)
 * makes a click on the open tab do nothing. m_spCache holds the highlighted tab sprite. f_Open
 * binds the shared drag area to this scroll view. On first use it fetches tasks from the server
 * behind a wait hint and clicks the default tab in the callback. On later opens it clicks at once.
 * CheckTaskState opens or closes a marker on each tab depending on whether any task of that type
 * is in state 5.
 */
using UnityEngine;
using System.Collections.Generic;

public class MinglunMain : MonoBehaviour
{
	 public MinglunBehaviour m_MinglunPanel;

    public UIScrollView m_UIScrollView;
    public GameObject m_BGGRP;
    public UIButton m_UIOnClick;
    public UISprite m_Richang;
    public UISprite m_Huodong;
    public UISprite m_Shiming;
    private UISprite m_spCache = null;

    /// <summary>
    /// -1 means no tab is open, so the first tab click always goes through.
    /// </summary>
    private int curPanel = -1;
    public void f_OpenRichang(UISprite sp)
    {
        if (curPanel == 0)
        {
            return;
        }
        curPanel = 0;

        UITools.SetOrCancleHighlight(m_spCache, false);

        UITools.SetOrCancleHighlight(sp, true);
        m_spCache = sp;
        UIValueCache.m_eTaskListType = TaskListType.TASK_RICHANG;
        m_MinglunPanel.f_Open(1);
    }

    public void f_OpenHuodong(UISprite sp)
    {
        if (curPanel == 1)
        {
            return;
        }
        curPanel = 1;

         UITools.SetOrCancleHighlight(m_spCache, false);

        UITools.SetOrCancleHighlight(sp, true);
        m_spCache = sp;
        UIValueCache.m_eTaskListType = TaskListType.TASK_HUODONG;
        m_MinglunPanel.f_Open(2);
    }

    public void f_OpenShiming(UISprite sp)
    {
        if (curPanel == 2)
        {
            return;
        }
        curPanel = 2;

        UITools.SetOrCancleHighlight(m_spCache, false);

        UITools.SetOrCancleHighlight(sp, true);
        m_spCache = sp;
        UIValueCache.m_eTaskListType = TaskListType.TASK_SHIMING;
        m_MinglunPanel.f_Open(3);
    }

    public void f_UpdateCurrentTaskList()
    {
        // curPanel is set to -1 before reopening the same tab, so its guard does not skip the
        // reload. The same highlighted sprite is passed back in. With no tab open, only the
        // markers are checked.
        if (curPanel == 0)
        {
            curPanel = -1;
            f_OpenRichang(m_spCache);
        }
        else if (curPanel == 1)
        {
            curPanel = -1;
            f_OpenHuodong(m_spCache);
        }
        else if (curPanel == 2)
        {
            curPanel = -1;
            f_OpenShiming(m_spCache);
        }

        CheckTaskState();
    }

    public void f_OpenMinglunTaskInfo()
    {
        // Hides the task list while task details are shown.
        m_UIScrollView.gameObject.SetActive(false);
    }

    public void f_CloseMinglunTaskInfo(int iType = 0)
    {
        m_UIScrollView.gameObject.SetActive(true);
        // iType 1 reloads the current tab and its markers. Any other value only shows the list
        // again.
        if (iType == 1)
        {
            f_UpdateCurrentTaskList();
        }
    }

    public void f_Open()
    {
        // The drag area is shared between windows, so it is pointed at this scroll view here and
        // cleared in f_Close.
        SettingPanelMain.instance.m_DragDomain.GetComponent<UIDragScrollView>().scrollView = m_UIScrollView;
        SettingPanelMain.instance.m_DragDomain.SetActive(true);
        m_BGGRP.SetActive(true);
        this.gameObject.SetActive(true);
        SettingPanelMain.instance.f_CloseMainPage();

        m_UIScrollView.gameObject.SetActive(true);
        // The flag is cleared only in Callback_FstTask, so every open before the first reply asks
        // the server again.
        if (UIValueCache.m_bFirstTimeTask)
        {
            SettingPanelMain.instance.f_ShowWaitHint();
            GameSocket.GetInstance().f_FstGetTaskList(Callback_FstTask, this);
        }
        else
        {
            //自动点击一次
            EventDelegate.Execute(m_UIOnClick.onClick);
            CheckTaskState();
        }
    }

    public void f_Close()
    {
        m_BGGRP.SetActive(false);
        this.gameObject.SetActive(false);
        m_MinglunPanel.f_Close();
        SettingPanelMain.instance.f_OpenMainPage();
        // Reset so the default tab click on the next open is not ignored.
        curPanel = -1;

        m_UIScrollView.gameObject.SetActive(false);
        SettingPanelMain.instance.m_DragDomain.SetActive(false);
        SettingPanelMain.instance.m_DragDomain.GetComponent<UIDragScrollView>().scrollView = null;

        // The global task hint is closed only when no task of any type is in state 5.
        bool bReadTask = true;
        List<TaskPoolDT> taskList = StaticValue.m_TaskPool.f_GetAllTask();
        foreach (TaskPoolDT dt in taskList)
        {
            if (dt.m_iState == 5)
            {
                bReadTask = false;
                break;
            }
        }
        if (bReadTask)
        {
            ////关闭特殊提示保护
            GameGloHintDT _gGloHintDT = new GameGloHintDT(UIHintMsgType.HintTask, null);
            glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_MSGHINT_CLOSE, _gGloHintDT);
        }
    }

    void Callback_FstTask(object data)
    {
        SettingPanelMain.instance.f_CloseWaitHint();
        UIValueCache.m_bFirstTimeTask = false;
        EventDelegate.Execute(m_UIOnClick.onClick);

        CheckTaskState();
    }

    private void CheckTaskState()
    {
        // i runs from 1 to 3, the same type ids the tab handlers pass, and selects that tab's
        // sprite.
        for (int i = 1; i < 4; i++)
        {
            UISprite hintSprite = null;
            switch (i)
            {
                case 1:
                    hintSprite = m_Richang;
                    break;
                case 2:
                    hintSprite = m_Huodong;
                    break;
                case 3:
                    hintSprite = m_Shiming;
                    break;
            }

            bool bReadTask = false;
            List<TaskPoolDT> taskList = StaticValue.m_TaskPool.f_GetTaskForType(i);
            foreach (TaskPoolDT dt in taskList)
            {
                if (dt.m_iState == 5)
                {
                    bReadTask = true;
                    break;
                }
            }
            // Each type broadcasts either open or close with the same hint type, position and
            // sprite.
            if (bReadTask)
            {
                ////提示
                GameGloHintDT _gGloHintDT = new GameGloHintDT(UIHintMsgType.HintSub, new Vector3(-68f, 20f), hintSprite);
                glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_MSGHINT_OPEN, _gGloHintDT);
            }
            else
            {
                ////之前没完成任务，我现在也给你关闭这个小提示
                GameGloHintDT _gGloHintDT = new GameGloHintDT(UIHintMsgType.HintSub, new Vector3(-68f, 20f), hintSprite);
                glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_MSGHINT_CLOSE, _gGloHintDT);
            }
        }
    }
}
