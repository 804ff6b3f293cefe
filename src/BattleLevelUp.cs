/*
 * Levels up a hero with materials that the player puts into item slots held in the shared
 * UIValueCache.itemArray, one entry per slot. Clicking a slot opens the bag filtered to the hero's
 * LvUpGoods, and the pick fills that slot. Sending checks coins, collects the filled slots and
 * asks GameSocket to level up. Redraws are not done here: f_Update_View raises UI_UPDATE_VIEW, and
 * Awake routes that event to BattleLevelUpView.f_MsgUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 英雄升级: 在物品槽放入升级材料(UIValueCache.itemArray), 发送升级
/// </summary>
public class BattleLevelUp : FLEventDispatcherMono
{
    public BattleLevelUpView m_BattleLevelUpView;

    MonsterPoolDT m_MonsterPoolDT;
    int m_iSlot;

    public MonsterPoolDT MonsterPoolDT
    {
        get { return m_MonsterPoolDT; }
    }

    /// <summary>
    /// Set from outside; while it stays 0 the coin check always passes.
    /// </summary>
    int _NeedCoin = 0;
    public int NeedCoin
    {
        get { return _NeedCoin; }
        set { _NeedCoin = value; }
    }

    public void f_GoToOpen(MonsterPoolDT tMonsterPoolDT)
    {
        m_MonsterPoolDT = tMonsterPoolDT;
        m_BattleLevelUpView.ClearItemIconSps();
        f_Update_View();
    }

    /// <summary>
    /// 点物品槽: 从背包选一个升级材料 (英雄的 LvUpGoods)
    /// </summary>
    public void f_SelectItem(GameObject obj)
    {
        // The slot index is the clicked sprite's position in m_ItemSlots, and it is kept until the
        // bag selection calls back.
        m_iSlot = System.Array.IndexOf(m_BattleLevelUpView.m_ItemSlots, obj.GetComponent<UISprite>());
        SettingPanelMain.instance.m_ItemMain.f_Open2SelectLevelUp(m_MonsterPoolDT.m_GameNpcDT.LvUpGoods, Callback_SelectItem);
    }

    void Callback_SelectItem(object data)
    {
        ItemInfo tItemInfo = (ItemInfo)data;
        // A pick overwrites whatever the slot held and puts in a quantity of 1.
        UIValueCache.itemArray[m_iSlot].iKeyId = tItemInfo.GoodsPoolDT.m_iKeyId;
        UIValueCache.itemArray[m_iSlot].iNum = 1;
        SettingPanelMain.instance.m_ItemMain.f_CloseSelectModePanel(null);
        f_Update_View();
    }

    /// <summary>
    /// 取下物品槽里的材料
    /// </summary>
    public void f_UnSelectItem(GameObject obj)
    {
        // Unselect buttons match item slots by array position, so button i clears itemArray[i].
        int iSlot = System.Array.IndexOf(m_BattleLevelUpView.m_BtnUnSels, obj.GetComponent<UISprite>());
        UIValueCache.itemArray[iSlot].iKeyId = 0;
        UIValueCache.itemArray[iSlot].iNum = 0;
        f_Update_View();
    }

    public void f_SendBattleLevelUpMessage()
    {
        // The player's game money is compared with NeedCoin before anything is gathered or sent.
        if (StaticValue.m_PlayerDT.m_iMoneyGame < _NeedCoin)
        {
            SettingPanelMain.instance.f_ShowResultGo2Panel(1);
            return;
        }
        List<stUseGood> aUseGood = new List<stUseGood>();
        foreach (stUseGood tUseGood in UIValueCache.itemArray)
        {
            // A key id of 0 marks an empty slot, the same value f_UnSelectItem writes.
            if (tUseGood.iKeyId != 0)
            {
                aUseGood.Add(tUseGood);
            }
        }
        // When every slot is empty nothing is sent and no wait hint is shown.
        if (aUseGood.Count == 0)
        {
            return;
        }
        UITools.BtnLockOrUnlock(m_BattleLevelUpView.m_BtnEvent, true, 2);
        SettingPanelMain.instance.f_ShowWaitHint();
        GameSocket.GetInstance().f_HeroLevelUp(m_MonsterPoolDT, aUseGood, Callback_LevelUp, this);
    }

    void Callback_LevelUp(object data)
    {
        SettingPanelMain.instance.f_CloseWaitHint();
        // Any reply that is not a hero is read as an eMsgOperateResult code and shown as localized
        // text, with the slots left filled.
        if (!(data is MonsterPoolDT))
        {
            SettingPanelMain.instance.ShowTextAnim_ResultInfo(LanguageManager.GetKey(((eMsgOperateResult)(int)data).ToString()), 35);
            return;
        }
        m_MonsterPoolDT = (MonsterPoolDT)data;
        // The slot icons are cleared only after a successful level-up.
        m_BattleLevelUpView.ClearItemIconSps();
        SettingPanelMain.instance.m_LevelUpAnimMain.f_Init("升级成功", m_MonsterPoolDT, f_Update_View);
    }

    public void f_Update_View()
    {
        DispatchEvent(new FLEventBase(UIMessageDef.UI_UPDATE_VIEW, null));
    }

    void Awake()
    {
        // This wiring is needed before f_Update_View can redraw anything, and OnDestroy removes
        // the same listener.
        AddEventListener(UIMessageDef.UI_UPDATE_VIEW, m_BattleLevelUpView.f_MsgUpdate);
        foreach (UISprite tSlot in m_BattleLevelUpView.m_ItemSlots)
        {
            UIEventListener.Get(tSlot.gameObject).onClick = f_SelectItem;
        }
        foreach (UISprite tUnSel in m_BattleLevelUpView.m_BtnUnSels)
        {
            UIEventListener.Get(tUnSel.gameObject).onClick = f_UnSelectItem;
        }
    }

    void OnDestroy()
    {
        RemoveEventListener(UIMessageDef.UI_UPDATE_VIEW, m_BattleLevelUpView.f_MsgUpdate);
    }
}
