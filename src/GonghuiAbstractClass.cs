/*
 * Shared base for the guild list tabs. It binds click and press handlers on the guild item objects
 * and the drag area when enabled, and unbinds them when disabled. It pages through the list with
 * horizontal drags and redraws through the abstract Init_List. It also holds two-step flows for
 * starting a battle and sending a friend request. Each flow stores a user id parsed from the
 * clicked object's parent name before a confirm dialog calls back.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class GonghuiAbstractClass : MonoBehaviour
{
    #region Var
    /// <summary>
    /// 左侧按钮指示器
    /// </summary>
    public UISprite button;
    public UISprite buttonBG;
    /// <summary>
    /// Zero-based current page, shown one-based in the page label, and reset to 0 on disable.
    /// </summary>
    protected int iPage;
    protected int iPageMax;
    /// <summary>
    /// Pointer x recorded on press and compared on release.
    /// </summary>
    protected float dragX;

    protected int itemNum = -1;
    protected int iPageNum = 10;

    //战斗 | 好友 | 添加好友
    protected int iFriendUserId = -1;
    protected int iBattleUserId = -1;

    protected GonghuiPrefCache tGonghuiPrefCache;
    protected List<GameObject> objs;
    //临时的GameObject 用来闭包
    protected GameObject temp;

    /// <summary>
    /// Count of goods id 5101, read only in InitBehaviour, that is, when the tab is enabled.
    /// </summary>
    protected int haveTiantiquan;
    #endregion
    #region Behavior
    protected virtual void Get()
    {
        Update_List();
    }

    protected abstract void Init_List();

    /// <summary>
    /// Redraw order: the subclass fills the page, the arrows and page label update, then the scroll
    /// view resets.
    /// </summary>
    protected virtual void Update_List()
    {
        Init_List();
        f_CheckArrowState();
        SettingPanelMain.instance.gonghuiMain.tUIScrollView.ResetPosition();
    }

    protected virtual void Gonghui_Click(GameObject obj)
    {
        // The base click hides the paging controls and the scroll view; overrides can add more.
        SettingPanelMain.instance.m_ArrowGRP.SetActive(false);
        SettingPanelMain.instance.m_PageCount.gameObject.SetActive(false);
        SettingPanelMain.instance.gonghuiMain.tUIScrollView.gameObject.SetActive(false);
    }

    protected string GetMembersPost(int iUserID)
    {
        string iPlayerPost = string.Empty;
        // Creator is tested before admin, so a user passing both checks gets the creator title.
        if (UnionPool.GetInstance().f_CheckIsCreate(iUserID))
        {
            iPlayerPost = "会长";
        }
        else if (UnionPool.GetInstance().f_CheckIsAdmin(iUserID))
        {
            iPlayerPost = "管理";
        }
        else
        {
            iPlayerPost = "成员";
        }
        return iPlayerPost;
    }

    protected void f_DragToChangePage(GameObject obj, bool isPressed)
    {
        if (isPressed)
        {
            dragX = Input.mousePosition.x;
        }
        else
        {
            // With fewer than two pages, a release does nothing.
            if (iPageMax < 2)
            {
                return;
            }
            // A release counts as a swipe only past Screen.width times m_dragPercent. Width 1000
            // and 0.2 give 200, so pressing at 700 and releasing at 450 moves 250 left and goes to
            // the next page. Pages wrap both ways: with 3 pages, next from page 2 gives 0, and
            // previous from 0 gives 2.
            if (dragX - Input.mousePosition.x > Screen.width * UIValueCache.m_dragPercent)
            {
                if (iPage >= iPageMax - 1)
                {
                    iPage = 0;
                }
                else
                {
                    iPage++;
                }
                Update_List();
            }
            else if (dragX - Input.mousePosition.x < -Screen.width * UIValueCache.m_dragPercent)
            {
                if (iPage < 1)
                {
                    iPage = iPageMax - 1;
                }
                else
                {
                    iPage--;
                }
                Update_List();
            }
        }
    }

    protected void f_CheckArrowState()
    {
        if (iPageMax > 1)
        {
            SettingPanelMain.instance.m_ArrowGRP.SetActive(true);
            SettingPanelMain.instance.m_PageCount.gameObject.SetActive(true);
            // The label is one-based, e.g. iPage 0 of 3 shows 1/3.
            SettingPanelMain.instance.m_PageCount.text = (iPage + 1) + "/" + iPageMax;
        }
        else
        {
            SettingPanelMain.instance.m_ArrowGRP.SetActive(false);
            SettingPanelMain.instance.m_PageCount.gameObject.SetActive(false);
            SettingPanelMain.instance.m_PageCount.text = string.Empty;
        }
    }

    public virtual void f_StartBattle(GameObject obj)
    {
        if (haveTiantiquan < 1)
        {
            SettingPanelMain.instance.f_ShowResult("没有天梯券", null, "确定");
            return;
        }
        // The clicked object's parent must be named with the opponent's user id.
        iBattleUserId = int.Parse(obj.transform.parent.name);
        SettingPanelMain.instance.f_Show2Confirm("确认进行对战吗？", Confirm_Battle);
    }

    public void Confirm_Battle(GameObject obj)
    {
        MessageBox.DEBUG("好友战斗！");
        if (iBattleUserId == -1) { MessageBox.ASSERT("天梯战斗出错, iBattleUserId 不能为 -1"); }
        // The battle result is handled by the guild main panel's Callback_Battle.
        GameMain.GetInstance().f_BtnStartBattle3(iBattleUserId,
            new ccU3DEngine.ccCallback(SettingPanelMain.instance.gonghuiMain.Callback_Battle));
    }

    public virtual void f_AddFriend(GameObject obj)
    {
        iFriendUserId = int.Parse(obj.transform.parent.name);
        // The clicked button is kept so Callback_FriendAdd can hide it and unbind f_AddFriend.
        temp = obj;
        SettingPanelMain.instance.f_Show2Confirm("确认添加该玩家为好友吗？", Confirm_AddFriend);
    }

    public virtual void Confirm_AddFriend(GameObject obj)
    {
        if (iFriendUserId == -1) { MessageBox.ASSERT("添加好友出错, iFriendUserId 不能为 -1"); }
        FriendDT tFriendDT = null;
        // The request needs the full FriendDT, so the id must appear in UIValueCache.friendDTList.
        foreach (FriendDT tFriendDTElement in UIValueCache.friendDTList)
        {
            if (tFriendDTElement.iUserId == iFriendUserId)
            {
                tFriendDT = tFriendDTElement;
                break;
            }
        }
        string message = string.Empty;
        if (tFriendDT == null)
        {
            MessageBox.DEBUG("添加好友出错, 列表中查找不到此UID");
            message = "添加好友失败!";
            SettingPanelMain.instance.f_ShowResult(message, null, "确定");
            return;
        }
        // Sent with no callback; the sent message shows at once, without waiting for a reply.
        GameSocket.GetInstance().f_RequestAddFriend(tFriendDT, null, this);
        message = "添加好友请求已发送!";
        SettingPanelMain.instance.f_ShowResult(message, null, "确定");
    }

    protected virtual void Callback_FriendAdd(object data)
    {
        string message = string.Empty;
        message = "添加好友成功!";
        temp.SetActive(false);
        UIEventListener.Get(temp).onClick -= f_AddFriend;
        SettingPanelMain.instance.f_ShowResult(message, null, "确定");
    }
    #endregion

    #region 事件绑定
    protected void InitBehaviour()
    {
        haveTiantiquan = StaticValue.m_GoodsPool.f_GetHaveNum(5101);
        //开启拖动页面
        SettingPanelMain.instance.m_DragDomain.SetActive(true);

        foreach (GameObject obj in SettingPanelMain.instance.gonghuiMain.m_gonghuiItems)
        {
            tGonghuiPrefCache = obj.GetComponent<GonghuiPrefCache>();
            // Handlers are added with +=, so each enable must be matched by ReleaseBehaviour to
            // avoid stacking duplicates; OnDisable does this.
            UIEventListener.Get(tGonghuiPrefCache.gameObject).onClick += Gonghui_Click;
            UIEventListener.Get(tGonghuiPrefCache.gameObject).onPress += f_DragToChangePage;
        }
        UIEventListener.Get(SettingPanelMain.instance.m_DragDomain).onPress += f_DragToChangePage;
        // Marks this tab's button as selected; ReleaseBehaviour clears the highlight.
        UITools.SetOrCancleHighlight(button);
        UITools.SetOrCancleHighlight(buttonBG);
    }

    protected void ReleaseBehaviour()
    {
        foreach (GameObject obj in SettingPanelMain.instance.gonghuiMain.m_gonghuiItems)
        {
            tGonghuiPrefCache = obj.GetComponent<GonghuiPrefCache>();
            UIEventListener.Get(tGonghuiPrefCache.gameObject).onClick -= Gonghui_Click;
            UIEventListener.Get(tGonghuiPrefCache.gameObject).onPress -= f_DragToChangePage;
        }
        UIEventListener.Get(SettingPanelMain.instance.m_DragDomain).onPress -= f_DragToChangePage;
        UITools.SetOrCancleHighlight(button, false);
        UITools.SetOrCancleHighlight(buttonBG, false);
    }

    protected virtual void OnEnable()
    {
        InitBehaviour();
    }

    protected virtual void OnDisable()
    {
        // Leaving the tab returns to the first page and forgets any pending ids.
        iPage = 0;
        iBattleUserId = -1;
        iFriendUserId = -1;
        ReleaseBehaviour();
    }
    #endregion
}
