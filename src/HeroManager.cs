/*
 * Drives a looping scroll list of creature rows. It takes a list from the hero or monster pool,
 * tags each entry with an iSortId group for the current list mode, sorts the list, and binds the
 * first entries to the pooled _Widgets through HeroItemInfo.f_Init. As the base class moves two
 * widgets between the ends of the list, the overrides rebind those widgets to the matching
 * entries. Row clicks reach f_Callback, which forwards them to m_Callback until f_Close clears it.
 */
using System;
using UnityEngine;

using System.Collections.Generic;

public class HeroManager : LoopScrollView
{
    /// <summary>
    /// Number of pooled widgets that Create_List fills; _Widgets must hold at least this many.
    /// </summary>
    public int count = 10;
    public ShCallback.shCallbackParam m_Callback;
    public UIPanel m_UIPanel;
    List<MonsterPoolDT> m_MonsterPoolDTList;
    MonsterPoolDT _selMonsterDT;
    HeroItemInfo tHeroItemInfo;
    protected void Create_List()
    {
        for (int i = 0; i < count; ++i)
        {
            if (i < m_MonsterPoolDTList.Count)
            {
                _Widgets[i].gameObject.SetActive(true);
                HeroItemInfo tInfo = _Widgets[i].GetComponent<HeroItemInfo>();
                tInfo.f_Init(m_MonsterPoolDTList[i]);
            }
            else
            {
                _Widgets[i].gameObject.SetActive(false);
            }
        }
        // With the default count of 10, dragging is turned off when fewer than 6 entries exist.
        if (m_MonsterPoolDTList.Count < count - 4)
        {
            _ScrollView.disableDragIfFits = true;
        }
        else
        {
            _ScrollView.disableDragIfFits = false;
        }
        tHeroItemInfo = null;
    }

    public void f_Callback(UnityEngine.Object data)
    {
        HeroItemInfo tInfo = (HeroItemInfo)data;
        // m_Callback is set by whoever opens the list and is cleared by f_Close.
        m_Callback(tInfo);
    }
    /// <summary>
    /// 英雄排序
    /// </summary>
    public void f_GetByType(int iSortByType)
    {
        m_MonsterPoolDTList = StaticValue.m_HeroPool.f_GetAllSort(iSortByType);
        for (int i = 0; i < m_MonsterPoolDTList.Count; i++)
        {
            // Giving every entry the same iSortId makes Sort order the list by level, then carry
            // point, then id alone.
            m_MonsterPoolDTList[i].iSortId = 99;
        }
        Sort();
        m_UIPanel.alpha = 1f;
        Create_List();
        f_UpdateListSize(m_MonsterPoolDTList.Count);
    }
    public void f_GetHero(bool iShowList = true)
    {
        m_MonsterPoolDTList = StaticValue.m_HeroPool.f_GetAllSort(2);
        // Entries tagged 1 sort ahead of those tagged 2.
        if (UIValueCache.m_eHeroListType == HeroListType.HERO_LEVELUP)
        {
            for (int i = 0; i < m_MonsterPoolDTList.Count; i++)
            {
                //可升级的排前
                if(m_MonsterPoolDTList[i].m_GameNpcDT.basicLV < m_MonsterPoolDTList[i].m_GameNpcDT.maxLV)
                    m_MonsterPoolDTList[i].iSortId = 1;
                else
                    m_MonsterPoolDTList[i].iSortId = 2;
            }
        }
        else if (UIValueCache.m_eHeroListType == HeroListType.HERO_EVOLUTION)
        {
            for (int i = 0; i < m_MonsterPoolDTList.Count; i++)
            {
                //可进化的排前
                if (m_MonsterPoolDTList[i].m_GameNpcDT.AdvancedID > 0)
                    m_MonsterPoolDTList[i].iSortId = 1;
                else
                    m_MonsterPoolDTList[i].iSortId = 2;
            }
        }
        else if (UIValueCache.m_eHeroListType == HeroListType.HERO_BATTLE)//出战异常体列表
        {
            for (int i = 0; i < m_MonsterPoolDTList.Count; i++)
            {
                // Entries whose carry point exceeds what remains get 1 and so come first in the
                // list.
                if (m_MonsterPoolDTList[i].m_GameNpcDT.CarryPoint > UIValueCache.m_LeftoverCarryPoint)
                    m_MonsterPoolDTList[i].iSortId = 1;
                else
                    m_MonsterPoolDTList[i].iSortId = 2;
            }
        }
        Sort();
        // With iShowList false the panel alpha is left as it is, so it keeps whatever value it
        // had, such as 0 after f_Close.
        if (iShowList)
        {
            m_UIPanel.alpha = 1f;
        }
		Create_List();
        f_UpdateListSize(m_MonsterPoolDTList.Count);
    }
    
    public void f_GetMonster()
    {
        m_MonsterPoolDTList = StaticValue.m_MonsterPool.f_GetAllSort(2);
        for (int i = 0; i < m_MonsterPoolDTList.Count; i++)
        {
            if (m_MonsterPoolDTList[i].m_GameNpcDT.CarryPoint > UIValueCache.m_LeftoverCarryPoint)
                m_MonsterPoolDTList[i].iSortId = 1;
            else
                m_MonsterPoolDTList[i].iSortId = 2;
        }
        Sort();
        m_UIPanel.alpha = 1f;
        Create_List();
        f_UpdateListSize(m_MonsterPoolDTList.Count);
    }
    private void Sort()
    {
        // Orders by ascending iSortId, then by descending basicLV, CarryPoint and m_iId. For two
        // entries in group 1 at levels 5 and 3, the level 5 entry comes first, and 0 is returned
        // only when the ids match.
        m_MonsterPoolDTList.Sort(delegate(MonsterPoolDT p, MonsterPoolDT t)
        {
            if (p.iSortId < t.iSortId)
            {
                return -1;
            }
            else if (p.iSortId > t.iSortId)
            {
                return 1;
            }
            else
            {
                if (p.m_GameNpcDT.basicLV > t.m_GameNpcDT.basicLV)
                {
                    return -1;
                }
                else if (p.m_GameNpcDT.basicLV < t.m_GameNpcDT.basicLV)
                {
                    return 1;
                }
                else
                {
                    if (p.m_GameNpcDT.CarryPoint > t.m_GameNpcDT.CarryPoint)
                    {
                        return -1;
                    }
                    else if (p.m_GameNpcDT.CarryPoint < t.m_GameNpcDT.CarryPoint)
                    {
                        return 1;
                    }
                    else
                    {
                        if (p.m_iId > t.m_iId)
                        {
                            return -1;
                        }
                        else if (p.m_iId < t.m_iId)
                        {
                            return 1;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                }
            }
        });

    }

    public void f_Close()
    {
        _ScrollView.ResetPosition();
        // Hides the list by alpha rather than by deactivating it.
        m_UIPanel.alpha = 0f;
        m_Callback = null;
    }
    protected override void HeadMove2Tail_MoveTwo()
    {
        base.HeadMove2Tail_MoveTwo();
        int it = 1;

        // Refills the last two widgets with entries _iIndex - 1 and _iIndex - 2. With 10 widgets
        // and an _iIndex of 12, widget 9 gets entry 11 and widget 8 gets entry 10. A widget whose
        // entry is past the end is hidden.
        for (int i = _Widgets.Length - 1; i > _Widgets.Length - 3; i--)
        {
            HeroItemInfo tInfo = _Widgets[i].GetComponent<HeroItemInfo>();
            if (m_MonsterPoolDTList.Count > _iIndex - it)
            {
                _Widgets[i].gameObject.SetActive(true);
                tInfo.f_Init(m_MonsterPoolDTList[_iIndex - it]);
            }
            else
            {
                _Widgets[i].gameObject.SetActive(false);
            }
            ++it;
        }

    }
    protected override void TailMove2Head_MoveTwo()
    {
        base.TailMove2Head_MoveTwo();
        int it = 0;
        for (int i = 0; i < 2; i++)
        {
            HeroItemInfo tInfo = _Widgets[i].GetComponent<HeroItemInfo>();
            // Widgets 0 and 1 take entry _iIndex - Length and the one after it. With 10 widgets
            // and an _iIndex of 12, these are entries 2 and 3. A negative index hides the widget.
            if (_iIndex - _Widgets.Length + it >= 0)
            {
                _Widgets[i].gameObject.SetActive(true);
                tInfo.f_Init(m_MonsterPoolDTList[_iIndex - _Widgets.Length + it]);
            }
            else
            {
                _Widgets[i].gameObject.SetActive(false);
            }
            ++it;
        }

    }
}
