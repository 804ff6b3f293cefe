/*
 * Fetches a list of helper MonsterPoolDT entries, shows them in the pooled m_PrefCaches slots, and
 * reports the chosen helper (or null for none) through the handler stored by f_OpenHelpMonster.
 * The answer null is given at once when the list is not requested or comes back empty. Otherwise
 * the answer waits for the player's confirmation.
 */
using System.Collections.Generic;
using UnityEngine;

public class HelpFriend : MonoBehaviour
{
    public PrefCacheBase[] m_PrefCaches;
    public UIScrollView m_UIScrollView;
    
    /// <summary>
    /// Handler stored by f_OpenHelpMonster and called with the chosen helper or null.
    /// </summary>
    private ShCallback.shCallbackParam tshStartBattle;
    private List<MonsterPoolDT> m_MonsterPoolDTList;
    private int iSelUserID = -1;

    /// <summary>
    /// 初始化列表
    /// </summary>
    protected void Create_List()
    {
        //给prefCache赋值
        int i = 0;
        // Assumes m_PrefCaches has a slot for each entry; each slot gets SelectFriendToFight as
        // its callback.
        foreach (MonsterPoolDT m in m_MonsterPoolDTList)
        {
            m_PrefCaches[i].f_Init(m, SelectFriendToFight);
            i++;
        }
        MessageBox.DEBUG("发送好友协助请求——创建结束");
    }

    /// <summary>
    /// 刷新列表,用于删除
    /// </summary>
    protected void Update_List()
    {
        MessageBox.DEBUG("发送好友协助请求——开始刷新");
        //重置预制体Cache
        ResetPrefCaches();
        //根据剩下的数目初始化列表
        Create_List();
        MessageBox.DEBUG("发送好友协助请求——结束刷新");
    }

    /// <summary>
    /// 重置预制体Cache，使之处于隐藏，未初始化的状态
    /// </summary>
    private void ResetPrefCaches()
    {
        foreach (PrefCacheBase pref in m_PrefCaches)
        {
            pref.f_Reset();
        }
    }

    void Callback_HelpMonster(object data)
    {
        MessageBox.DEBUG("发送好友协助请求——回调_开始");
        SettingPanelMain.instance.f_CloseWaitHint();

        m_MonsterPoolDTList = (List<MonsterPoolDT>)data;

        // An empty list starts the battle without a helper and leaves the panel hidden.
        if (m_MonsterPoolDTList.Count == 0)
        {
            MessageBox.DEBUG("发送好友协助请求——回调_个数为0");
            tshStartBattle(null);
            return;
        }
        this.gameObject.SetActive(true);
        m_UIScrollView.panel.alpha = 1;

        MessageBox.DEBUG("发送好友协助请求——回调_有协助列表");
        Update_List();
    }

    /// <summary>
    /// 打开列表
    /// </summary>
    public void f_OpenHelpMonster(ShCallback.shCallbackParam handler)
    {
        // With sockets closed or m_lockButton_190012 at 0, the handler gets null straight away and
        // no list is requested.
        if (GloData.m_bCloseSocket)
        {
            handler(null);
            return;
        }

        if (UIValueCache.m_lockButton_190012 == 0)
        {
            handler(null);
            return;
        }

        SettingPanelMain.instance.f_ShowWaitHint();

        tshStartBattle = handler;
        MessageBox.DEBUG("发送好友协助请求——请求列表");
        StaticValue.m_HelpMonsterPool.f_Get(Callback_HelpMonster);
    }

    public void f_CloseHelpMonster()
    {
        m_UIScrollView.ResetPosition();
        this.gameObject.SetActive(false);
        m_UIScrollView.panel.alpha = 0;
    }

    /// <summary>
    /// 点击某个好友
    /// </summary>
    private void SelectFriendToFight(GameObject obj)
    {
        BattleTeamDT bdt = StaticValue.m_BattleTeamPool.f_Get(StaticValue.m_PlayerDT.m_iBattleTeamId);
        // If the team's m_MonsterPoolDT3 is set, no helper can be picked, and the confirmation
        // offers to fight without one.
        if (bdt.m_MonsterPoolDT3 != null)
        {
            SettingPanelMain.instance.f_Show2Confirm("无法选择玩家协助战斗,是否进入战斗?", f_StartBattle_2);
            return;
        }
        // The slot object's name holds the user ID that f_StartBattle_1 looks up.
        iSelUserID = int.Parse(obj.name);
        SettingPanelMain.instance.f_Show2Confirm("是否选择该玩家协助战斗?", f_StartBattle_1);
    }

    public void f_StartBattle_1(GameObject obj)
    {
        // If no entry has that ID, Find returns null and the battle starts without a helper.
        MonsterPoolDT pDT = m_MonsterPoolDTList.Find(
            (MonsterPoolDT p) =>
            {
                return p.m_iUserId == iSelUserID;
            });
        tshStartBattle(pDT);
        f_CloseHelpMonster();
    }

    public void f_StartBattle_2(GameObject obj)
    {
        tshStartBattle(null);
        f_CloseHelpMonster();
    }

    void OnDisable()
    {
        // Disabling drops the list and resets the slots, so the next open starts empty.
        m_MonsterPoolDTList = null;
        ResetPrefCaches();
    }
}
