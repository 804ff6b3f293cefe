/*
 * Renders one task row from a TaskPoolDT: icon, name, tip, progress count, up to several reward
 * icons and an action button whose label, sprite and click handler depend on task state. Button
 * clicks send accept or reward requests through GameSocket, or close the task panel and jump to
 * another screen; the server callbacks show results and ask the task panel to rebuild its list.
 * f_Reset clears the reward slots, disables the button and drops its handler, and f_Init sets them
 * again.
 */
using System.Collections;
using UnityEngine;

public class MinglunPrefCache : PrefCacheBase
{
    public UISprite m_TaskIconSprite;
    public UILabel m_TitleNameLabel;
    public UILabel m_TitleDesLabel;
    public UILabel m_TaskCountLabel;
    public UILabel m_BtnNameLabel;
    public UISprite m_BtnEvent;
    public UISprite[] m_ItemIconSps;
    /// <summary>
    /// Kept after f_Init so the button handlers can read the task id, state and shortcut.
    /// </summary>
    private TaskPoolDT _TaskPoolDT;

    public override void f_Init(object temp, UIEventListener.VoidDelegate onClickFunc)
    {
        _TaskPoolDT = (TaskPoolDT)temp;

        m_TaskIconSprite.atlas = 
            glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(_TaskPoolDT.m_Task.iTaskIcon);
        m_TaskIconSprite.spriteName = _TaskPoolDT.m_Task.iTaskIcon.ToString();

        m_TitleNameLabel.text = _TaskPoolDT.m_Task.TaskName;
        m_TitleDesLabel.text = _TaskPoolDT.m_Task.TaskTip;
        // Besides returning the label, this call sets the button sprite and click handler, so it
        // must run after _TaskPoolDT is assigned.
        m_BtnNameLabel.text = 
            this.f_GetTaskStateSPName(this._TaskPoolDT.m_iState, false);

        DropOutDT tdt = 
            glo_Main.GetInstance().m_SC_Pool.m_DropOutSC.f_Get(_TaskPoolDT.m_Task.DropOutID);
        // A missing drop entry is only reported here; TaskItemShow returns early on null, so the
        // row still renders without rewards.
        if (tdt == null)
        {
            MessageBox.ASSERT("找不到掉落奖励ID------" + this._TaskPoolDT.m_Task.DropOutID);
        }

        this.TaskItemShow(tdt);

        // sId lets the owning list find this row by pool id.
        this.sId = this._TaskPoolDT.m_iId.ToString();

        this.gameObject.SetActive(true);

        // The third ';' field of TaskPoint is the target, e.g. progress 12 against "x;y;10" shows
        // "10/10" because the count is capped.
        int[] array = ccMath.f_String2ArrayInt(this._TaskPoolDT.m_Task.TaskPoint, ";");

        int taskCount = this._TaskPoolDT.m_aCheck[0].m_nValue;

        if (taskCount > array[2])
        { 
            taskCount = array[2];    
        }
        this.m_TaskCountLabel.text = taskCount + "/" + array[2];

        // Check point type 8 shows no count text at all.
        if (this._TaskPoolDT.m_aCheck[0].m_enCheckPoint == 8)
        {
            this.m_TaskCountLabel.text = string.Empty;
        }

    }

    /// <summary>
    /// TaskBookShow is '#'-separated: fields 0–2 are gold, diamond and medal amounts, 3 is exp, 4
    /// is energy, and any later field is "goodsId;count". Slots fill in order with no gaps, e.g.
    /// "100#0#5#0#20#1001;2" fills gold x100, medal x5, energy x20 and goods 1001 x2 into the first
    /// four slots. Fields 0–4 are read unconditionally, so a non-empty string needs at least five
    /// fields, and m_ItemIconSps needs a slot per shown reward.
    /// </summary>
    private void TaskItemShow(DropOutDT doDT)
    {
        if (doDT == null)
        {
            MessageBox.ASSERT("找不到掉落ID, DropOutDT为空");
            return;
        }
        string[] strC = ccMath.f_String2ArrayString(doDT.TaskBookShow, "#");
        // No preview data leaves every slot as f_Reset left it, with no atlas and an empty count.
        if (strC.Length < 1 || string.IsNullOrEmpty(strC[0]))
        {
            return;
        }

        int index = 0;
        for (int i = 0; i < 3; i++)
        {
            // A zero amount is skipped without taking a slot.
            if (int.Parse(strC[i]) != 0)
            {
                this.m_ItemIconSps[index].atlas = SettingPanelMain.instance.m_MainUIAtlas;
                this.m_ItemIconSps[index].transform.Find("Count_Label").GetComponent<UILabel>().text = "x" + strC[i];
                switch (i)
                {
                    case 0:
                        this.m_ItemIconSps[index].spriteName = "Icon_Gold";
                        break;
                    case 1:
                        this.m_ItemIconSps[index].spriteName = "Icon_Diamond";
                        break;
                    case 2:
                        this.m_ItemIconSps[index].spriteName = "Icon_Medal";
                        break;
                }
                index = index + 1;
            }

        }

       

        for (int i = 3; i < 5; i++)
        {
            if (i == 3 && int.Parse(strC[i]) > 0)
            {
                this.m_ItemIconSps[index].atlas = SettingPanelMain.instance.m_MainUIAtlas;
                this.m_ItemIconSps[index].spriteName = "Icon_EXP";
                this.m_ItemIconSps[index].transform.FindChild("Count_Label").GetComponent<UILabel>().text = "x" + strC[i];
                index = index + 1;
            }
            else if (i == 4 && int.Parse(strC[i]) > 0)
            {
                this.m_ItemIconSps[index].atlas = SettingPanelMain.instance.m_MainUIAtlas;
                this.m_ItemIconSps[index].spriteName = "Icon_Energy";
                this.m_ItemIconSps[index].transform.FindChild("Count_Label").GetComponent<UILabel>().text = "x" + strC[i];
                index = index + 1;
            }
        }
        
        for (int i = 5; i < strC.Length; i++)
        {


            int[] array = ccMath.f_String2ArrayInt(strC[i], ";");
            // A negative goods id shows the generic quest icon with no count.
            if (array[0] < 0)
            {
                //没有配置道具, m_GoodsSC
                this.m_ItemIconSps[index].atlas = SettingPanelMain.instance.m_MainUIAtlas;
                this.m_ItemIconSps[index].spriteName = "Icon_Quest5";
                this.m_ItemIconSps[index].transform.FindChild("Count_Label").GetComponent<UILabel>().text = string.Empty;
            }
            else
            {
                GoodDT tempGoodDT =
                    glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(array[0]);
                this.m_ItemIconSps[index].atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get_S(int.Parse(tempGoodDT.ItemIcon));
                this.m_ItemIconSps[index].spriteName = tempGoodDT.ItemIcon;
                string tempString = array[1].ToString();

                this.m_ItemIconSps[index].transform.FindChild("Count_Label").GetComponent<UILabel>().text = "x" + tempString;
            }
            index = index + 1;
        }

    }



    /// <summary>
    /// Starts from the Button_Cmd2 sprite and overrides it only for the complete state; an unlisted
    /// state returns an empty label and leaves the handler f_Reset cleared.
    /// </summary>
    private string f_GetTaskStateSPName(int stateNum, bool isBlue)
    {
        string tempString = string.Empty;
        eTaskState tempTaskEnum = (eTaskState)stateNum;
        this.m_BtnEvent.spriteName = "Button_Cmd2";
        switch (tempTaskEnum)
        {
            case eTaskState.sot_UNACCEPT:
                tempString = "未接受";
                UIEventListener.Get(m_BtnEvent.gameObject).onClick = Get_Task;
                break;

            case eTaskState.sot_UNCOMPLETE:
                tempString = "前往";
                // A zero shortcut code means there is nowhere to go, so the button is hidden;
                // f_Reset reactivates it for the next use.
                int[] aShortcut = ccMath.f_String2ArrayInt(this._TaskPoolDT.m_Task.sShortcut, ";");
                if (aShortcut[0] == 0)
                {
                    this.m_BtnEvent.gameObject.SetActive(false);
                    UIEventListener.Get(this.m_BtnEvent.gameObject).onClick = null;
                }
                else
                {
                    UIEventListener.Get(this.m_BtnEvent.gameObject).onClick = Goto_TaskTarget;
                }


                break;

            case eTaskState.sot_COMPLETE:
                tempString = "领取奖励";
                UIEventListener.Get(this.m_BtnEvent.gameObject).onClick = Finish_Task;
                this.m_BtnEvent.spriteName = "Button_Cmd3";
                break;
        }
        // MakePixelPerfect resizes the button to the chosen sprite, and normalSprite is synced so
        // the UIButton's normal state keeps showing that sprite.
        this.m_BtnEvent.MakePixelPerfect();
        this.m_BtnEvent.GetComponent<UIButton>().normalSprite = this.m_BtnEvent.spriteName;

        // f_Reset disabled the UIButton; it becomes usable again only once a state has been
        // applied here.
        this.m_BtnEvent.GetComponent<UIButton>().enabled = true;
        return tempString;
    
    }

    /// <summary>
    /// Every reward slot is cleared, not only the ones used, because the next task may show fewer
    /// rewards.
    /// </summary>
    public override void f_Reset()
    {
        this.gameObject.SetActive(false);
        for (int i = 0; i < this.m_ItemIconSps.Length; i++)
        {
            m_ItemIconSps[i].atlas = null;
            m_ItemIconSps[i].transform.Find("Count_Label").GetComponent<UILabel>().text = string.Empty;
        }
        this.m_BtnEvent.gameObject.SetActive(true);
        this.m_BtnEvent.GetComponent<UIButton>().enabled = false;
        UIEventListener.Get(this.m_BtnEvent.gameObject).onClick = null;
    }


    /// <summary>
    /// State is checked again at click time so only an unaccepted task sends the accept request;
    /// its reply goes to Callback_TaskAsk.
    /// </summary>
    private void Get_Task(GameObject obj)
    {
        if (this._TaskPoolDT.m_iState == ((int)eTaskState.sot_UNACCEPT))
        {
            //没接受任务按钮回调,要通知服务器任务已接受
            MessageBox.DEBUG("接受任务请求操作,,,,任务ID: " + this._TaskPoolDT.m_Task.Id);
            GameSocket.GetInstance().f_GetNewTask(this._TaskPoolDT.m_Task.Id, Callback_TaskAsk, this);
        }
    }

    /// <summary>
    /// The task panel is closed before any jump; code 1 also passes the second shortcut value, and
    /// an unlisted code only closes the panel.
    /// </summary>
    private void Goto_TaskTarget(GameObject obj)
    {
        SettingPanelMain.instance.minglunMain.f_Close();
        int[] aShortcut = ccMath.f_String2ArrayInt(this._TaskPoolDT.m_Task.sShortcut, ";");
        Debug.Log(aShortcut[0]);
        switch (aShortcut[0])
        {
            case 1:
                SettingPanelMain.instance.m_UIOpenAppoinUI.f_MinglunGo2Pass(aShortcut[1]);
                break;
            case 2:
                SettingPanelMain.instance.m_UIOpenAppoinUI.f_MinglunGo2Huodong();
                break;
            case 3:
                SettingPanelMain.instance.m_UIOpenAppoinUI.f_MinglunGo2Choujiang();
                break;
            case 4:
                SettingPanelMain.instance.m_UIOpenAppoinUI.f_MinglunGo2Lianjin();
                break;
            case 5:
                SettingPanelMain.instance.m_UIOpenAppoinUI.f_MinglunGo2Qidao();
                break;
            case 6:
                SettingPanelMain.instance.m_UIOpenAppoinUI.f_MinglunGo2MapNormal();
                break;
            case 7:
                SettingPanelMain.instance.m_UIOpenAppoinUI.f_MinglunGo2MapHard();
                break;

        }

    }

    /// <summary>
    /// The wait hint shown here is closed in Callbak_Task once the server replies.
    /// </summary>
    private void Finish_Task(GameObject obj)
    {
        if (this._TaskPoolDT.m_iState == ((int)eTaskState.sot_COMPLETE))
        {
            //完成任务通知服务器
            MessageBox.DEBUG("提交任务请求操作,,,,任务ID: " + this._TaskPoolDT.m_Task.Id);

            SettingPanelMain.instance.f_ShowWaitHint();

            GameSocket.GetInstance().f_TaskAward(this._TaskPoolDT.m_Task.Id,
                Callbak_Task, this);//完成任务, 领取任务奖励
             
        }
    }
    /// <summary>
    /// data is an int result code: 0 refreshes the task list, any other value is cast to
    /// eMsgOperateResult and its name is used as a language key for the message.
    /// </summary>
    private void Callback_TaskAsk(object data)
    {
        string tempString = string.Empty;
        int tempType = (int)data;
        //领取任务请求返回, 通知界面
        if (tempType == 0)
        {
            tempString = "领取任务成功";
            SettingPanelMain.instance.minglunMain.f_UpdateCurrentTaskList();
        }
        else
        {
            tempString = LanguageManager.GetKey(((eMsgOperateResult)tempType).ToString());

        }
        SettingPanelMain.instance.f_ShowResult(tempString, null, "确定", false);//领取任务信息反馈

    }

    /// <summary>
    /// Shows the received items when a list came back, then refreshes tasks and closes the wait
    /// hint from Finish_Task.
    /// </summary>
    private void Callbak_Task(int iNum1, int iNum2, System.Collections.ArrayList aList)
    {
        if (aList != null)
        {
            SettingPanelMain.instance.f_ShowResultGetItem(aList);
        }
        SettingPanelMain.instance.minglunMain.f_UpdateCurrentTaskList();

        SettingPanelMain.instance.f_CloseWaitHint();
    }
}
