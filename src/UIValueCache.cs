/*
 * Static fields that UI screens use to hand state to one another: selected items, the team being
 * edited, union lists, the highlighted button, guide-mode flags, list tabs and function-unlock
 * markers. The class has no methods, so nothing here resets itself, and each value stays until
 * some caller overwrites it.
 */
using UnityEngine;
using System.Collections.Generic;
using ccU3DEngine;

/// <summary>
/// 界面共享的临时数据
/// </summary>
public class UIValueCache
{
    //选择的物品(升级/召唤)
    public static List<stUseGood> aUseGood = new List<stUseGood>();
    /// <summary>
    /// There are exactly three slots, and unlike aUseGood the array never grows; unfilled slots
    /// hold the element type's default value.
    /// </summary>
    public static stUseGood[] itemArray = new stUseGood[3];

    //出战界面当前编辑的队伍(1-5)
    public static int battleTeamNum = 1;
    public static int m_LeftoverCarryPoint;

    //公会
    public static List<BasePoolDT> friendDTList = new List<BasePoolDT>();
    public static List<UnionDT> unionDTList = new List<UnionDT>();
    /// <summary>
    /// UnionPool.CallBack_SaveMyUnion writes here the same object it keeps in
    /// UnionPool.m_MyUnionDT, or null when the server sends union Id 0.
    /// </summary>
    public static UnionDT myUnionDT;

    //当前高亮的按钮
    public static UISprite spCache;
    public static ShCallback.shCallback m_shCallback;
    public static string m_userEffect;

    //拖动翻页的距离(屏幕宽的比例)
    public static float m_dragPercent = 0.1f;

    //新手引导
    public static int m_FixWidth = 960;
    public static int m_FixHeight = 640;
    public static Rect m_Rect;
    public static bool m_bCanDragScreen = true;
    public static bool m_bIsNeedNoobMode;
    public static bool m_bIsNoobClickMode;
    public static bool m_bLockUIClick;

    //弱引导
    public static bool m_bIsWeakMode;
    public static int m_WeakIndex;
    public static int m_WeakMonsterMode;
    public static int m_WeakDifficalMode;

    public static int m_ChalengePassId;
    public static int m_activeStageChallengeTime;
    public static bool m_bFirstTimeTask = true;

    public static HeroListType m_eHeroListType = HeroListType.HERO_LIST;
    public static ItemListType m_eItemListType = ItemListType.ITEM_LIST;
    public static TaskListType m_eTaskListType = TaskListType.TASK_RICHANG;

    //功能按钮解锁(0 未解锁, 否则为解锁它的关卡Id), 见 StatePool
    public static int m_lockButton_190001;
    public static int m_lockButton_190002;
    public static int m_lockButton_190003;
    public static int m_lockButton_190004;
    public static int m_lockButton_190005;
    public static int m_lockButton_190006;
    public static int m_lockButton_190007;
    public static int m_lockButton_190008;
    public static int m_lockButton_190009;
    public static int m_lockButton_190010;
    public static int m_lockButton_190011;
    public static int m_lockButton_190012;
    public static int m_lockButton_190013;
    public static int m_lockButton_190014;
    public static int m_lockButton_190015;
    public static int m_lockButton_190016;
    public static int m_lockButton_190021;
    public static int m_lockButton_190022;
    public static int m_lockButton_190023;
    public static int m_lockButton_190024;
}
