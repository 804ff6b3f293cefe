/*
 * Top-level controller of the item screen. The six tab handlers share one pattern. Each skips if
 * its tab is already current, sets the list type to ITEM_LIST and resets the panel view. It then
 * moves the highlight from the previous sprite to the pressed one, opens ItemPanel with a pair of
 * type numbers and opens ItemManager. The f_Open2Select methods instead set a selection list type
 * before the manager loads its items, hide the tab buttons and hand ItemManager the callback for a
 * picked item. Both close methods set _curPanel to -1 so the next tab press is not skipped.
 */
using System;
using UnityEngine;
using ccU3DEngine;

/// <summary>
/// 物品管理界面，最高层级的界面管理器
/// </summary>
public class ItemMain : MonoBehaviour
{    
    public ItemPanel m_ItemPanel;

    public ItemManager m_ItemManager;

    public GameObject m_BtnGRP;

    public GameObject m_BGGRP;

    public GameObject m_BtnReturn;

    public UIButton m_UIEventTrigger;

    /// <summary>
    /// Sprite of the currently highlighted tab, un-highlighted on the next tab press or on close.
    /// </summary>
    UISprite m_spCache;

    /// <summary>
    /// Current tab, 1 to 6 for the six handlers below. Its default of 0 and the -1 set on close
    /// match no tab.
    /// </summary>
    int _curPanel;

    /// <summary>
    /// 按下全部按钮
    /// </summary>
    public void f_AllMode(UISprite sp)
    {
        // Pressing the active tab again returns at once, so the view is not rebuilt.
        if (_curPanel == 1)
        {
            return;
        }
        _curPanel = 1;

        // The list type is set before the view is reset and reopened, because ItemInfo reads it as
        // each cell is initialised.
        UIValueCache.m_eItemListType = ItemListType.ITEM_LIST;
        m_ItemPanel.f_Reset_View();

        UITools.SetOrCancleHighlight(m_spCache, false);
        UITools.SetOrCancleHighlight(sp, true);
        UIValueCache.spCache = null;
        m_spCache = sp;

        // The other single-type tabs also pass 0 as the second type; only f_UseGoods passes two
        // types.
        m_ItemPanel.f_OpenItemPanel(0,0);
        m_ItemManager.f_Open();
    }

   /// <summary>
    /// 按下战斗物品按钮
   /// </summary>
    public void f_BallteGoods(UISprite sp)
    {
        if (_curPanel == 2)
        {
            return;
        }
        _curPanel = 2;

        UIValueCache.m_eItemListType = ItemListType.ITEM_LIST;
        m_ItemPanel.f_Reset_View();

        UITools.SetOrCancleHighlight(m_spCache, false);
        UITools.SetOrCancleHighlight(sp, true);
        UIValueCache.spCache = null;
        m_spCache = sp;

        m_ItemPanel.f_OpenItemPanel(1,0);
        m_ItemManager.f_Open();
    }
    /// <summary>
    /// 按下消耗品按钮 其中包括炼金的材料 修复石
    /// </summary>
    /// 按照含义的 权重，需要将炼金材料和修复石分别显示出来
    /// 原组为4
    public void f_UseGoods(UISprite sp)
    {
        if (_curPanel == 3)
        {
            return;
        }
        _curPanel = 3;

        UIValueCache.m_eItemListType = ItemListType.ITEM_LIST;
        m_ItemPanel.f_Reset_View();
        UITools.SetOrCancleHighlight(m_spCache, false);
        UITools.SetOrCancleHighlight(sp, true);
        UIValueCache.spCache = null;
        m_spCache = sp;
        ///4和6 炼金材料和修复石
        m_ItemPanel.f_OpenItemPanel(4,6);
        m_ItemManager.f_Open();
    }

    /// <summary>
    /// 按下装备按钮.
    /// </summary>
	public void f_EquipGoods(UISprite sp)
    {
        if (_curPanel == 4)
        {
            return;
        }
        _curPanel = 4;

        UIValueCache.m_eItemListType = ItemListType.ITEM_LIST;
        m_ItemPanel.f_Reset_View();
        UITools.SetOrCancleHighlight(m_spCache, false);
        UITools.SetOrCancleHighlight(sp, true);
        UIValueCache.spCache = null;
        m_spCache = sp;
        ///"2"为装备
        m_ItemPanel.f_OpenItemPanel(2,0);
        m_ItemManager.f_Open();
    }

    /// <summary>
    /// 按下召唤石按钮
    /// </summary>
	public void f_CompositionGoods(UISprite sp)
    {
        if (_curPanel == 5)
        {
            return;
        }
        _curPanel = 5;

        UIValueCache.m_eItemListType = ItemListType.ITEM_LIST;
        m_ItemPanel.f_Reset_View();
        UITools.SetOrCancleHighlight(m_spCache, false);
        UITools.SetOrCancleHighlight(sp, true);
        UIValueCache.spCache = null;
        m_spCache = sp;
        ///召唤石类型为3
        m_ItemPanel.f_OpenItemPanel(3,0);
        m_ItemManager.f_Open();
    }

   /// <summary>
    /// 按下圣物按钮
   /// </summary>
	public void f_OtherGoods(UISprite sp)
    {
        if (_curPanel == 6)
        {
            return;
        }
        _curPanel = 6;

        UIValueCache.m_eItemListType = ItemListType.ITEM_LIST;
        m_ItemPanel.f_Reset_View();
        UITools.SetOrCancleHighlight(m_spCache, false);
        UITools.SetOrCancleHighlight(sp, true);
        UIValueCache.spCache = null;
        m_spCache = sp;
        ///5我为圣物
        m_ItemPanel.f_OpenItemPanel(5,0);
        m_ItemManager.f_Open();
    }
    
    #region == 打开道具选择界面此时为不可点击 ==

    /// <summary>
    /// 通过主界面打开装备选择窗口
    /// </summary>
    /// <param name="iNpcKeyId"></param>
	public void f_Open2SelectEquip(int iNpcKeyId)
	{
		// ITEM_EQUIP makes ItemInfo grey equipment that is already set or not owned.
		UIValueCache.m_eItemListType = ItemListType.ITEM_EQUIP;

		base.gameObject.SetActive (true);
		m_BGGRP.SetActive (true);
		m_BtnGRP.SetActive (false);
		m_ItemPanel.gameObject.SetActive (true);

        // Return leads to the info panel's cancel handler rather than f_ClosePanel.
        UIEventListener.Get(m_BtnReturn).onClick = SettingPanelMain.instance.infoPanel.f_CancleSelectItem;
        // A picked item is previewed through ItemPanel.PreviewEquipInfo. The callback is set
        // before the manager loads and opens.
        m_ItemManager.m_Callback = m_ItemPanel.PreviewEquipInfo;
		m_ItemManager.GetEquipItemInfo (iNpcKeyId);

		m_ItemManager.f_Open ();
	}
    /// <summary>
    /// 技能面板选择关闭按钮后返回技能面板
    /// </summary>
    /// <param name="handler"></param>
    public void f_Open2SelectSkill(ShCallback.shCallbackParam handler)
    {
        // ITEM_SKILL adds no greying in ItemInfo.
        UIValueCache.m_eItemListType = ItemListType.ITEM_SKILL;
        UIEventListener.Get(m_BtnReturn).onClick = SettingPanelMain.instance.infoPanel.f_CancleSelectItem;
        m_ItemManager.m_Callback = handler;
		base.gameObject.SetActive (true);
		m_BGGRP.SetActive (true);
		m_BtnGRP.SetActive (false);
		m_ItemPanel.gameObject.SetActive (true);

		m_ItemManager.GetSkillItemInfo ();
		m_ItemManager.f_Open ();
    }
	/// <summary>
	/// 通过界面打开等级提升物品类别选择窗口
	/// </summary>
	/// <param name="itemArray">Item array.</param>
	/// <param name="handler">Handler.</param> 
	public void f_Open2SelectLevelUp(string itemArray, ShCallback.shCallbackParam handler)
	{
		// m_BtnReturn is not rebound in this variant and keeps whatever handler it last received.
		UIValueCache.m_eItemListType = ItemListType.ITEM_LEVELUP;
		m_ItemManager.m_Callback = handler;
		base.gameObject.SetActive (true);
		m_BGGRP.SetActive (true);
		m_BtnGRP.SetActive (false);
		m_ItemPanel.gameObject.SetActive (true);
		m_ItemManager.GetLevelUpItemInfo (itemArray);
		m_ItemManager.f_Open ();
	}

    /// <summary>
    /// 经由出战界面打开物品面板
    /// </summary>
    /// <param name="handler"></param>
	public void f_Open2SelectBattle(ShCallback.shCallbackParam handler)
	{
		UIValueCache.m_eItemListType = ItemListType.ITEM_BATTLE;
		// Hides the battle-team panel by alpha only, leaving it active beneath this screen.
		SettingPanelMain.instance.m_ChuzhanMain.m_UIPanel.alpha = 0;
		m_ItemManager.m_Callback = handler;
		base.gameObject.SetActive (true);
		m_BGGRP.SetActive (true);
		m_BtnGRP.SetActive (false);
		m_ItemPanel.gameObject.SetActive (true);

		// With ITEM_BATTLE set, ItemInfo greys any goods already placed in the current battle
		// team's slots.
		m_ItemManager.f_GetByType (1);	//展示战斗类道具
		m_ItemManager.f_Open ();
    }
    #endregion

	#region == 道具物品主界面操作 ==
    /// <summary>
    /// 打开道具物品
    /// </summary>
	public void f_OpenPanel()
    {
        UIValueCache.m_eItemListType = ItemListType.ITEM_LIST;
        this.gameObject.SetActive(true);
        m_ItemPanel.gameObject.SetActive(true);
        m_BGGRP.SetActive(true);

        // Runs m_UIEventTrigger's onClick delegates as a press would. If one of them is a tab
        // handler, its _curPanel guard passes because the previous close left -1.
        EventDelegate.Execute(m_UIEventTrigger.onClick);
        // Return closes the whole screen and brings the main page back.
        UIEventListener.Get(m_BtnReturn).onClick = this.f_ClosePanel;

        SettingPanelMain.instance.f_CloseMainPage();

        m_ItemManager.f_Open();
    }

    /// <summary>
    /// 当物品面板关闭时，保存最后一次的设置
    /// </summary>
    public void f_ClosePanel(UnityEngine.Object obj)
    {
        UITools.SetOrCancleHighlight(m_spCache, false);
        this.gameObject.SetActive(false);
		m_BtnGRP.SetActive (true);
        m_ItemPanel.gameObject.SetActive(false);
        // A button click passes its object, which also hides the background; a null argument keeps
        // m_BGGRP shown.
        if (obj != null)
        {
            m_BGGRP.SetActive(false);
        }
        m_ItemManager.f_Close();
		_curPanel = -1;
        SettingPanelMain.instance.f_OpenMainPage();
    }

	/// <summary>
	/// Same teardown as f_ClosePanel, except that the main page is not reopened.
	/// </summary>
	public void f_CloseSelectModePanel(UnityEngine.Object obj)
	{
		UITools.SetOrCancleHighlight(m_spCache, false);
		this.gameObject.SetActive(false);
		m_BtnGRP.SetActive (true);
		m_ItemPanel.gameObject.SetActive(false);
		if (obj != null)
		{
			m_BGGRP.SetActive(false);
		}
		_curPanel = -1;
		m_ItemManager.f_Close();
	}
    #endregion
}
