/*
 * Holds the player's bag as a list of GoodsPoolDT stacks, each pairing a template id, a per-stack
 * key id, a count, an equip owner and the GoodDT template looked up from the script pool. Stacks
 * come from a SQLite load (f_Load), from sItem records (f_Save, f_Update), or from f_GetNewGood,
 * which tops up an existing stack to PileQuantity and opens a new stack for the rest. Eating,
 * selling and equipping edit the in-memory stack, and most of them mirror the change through
 * ccSQLTools calls. Some lookups match by template id and act on the first matching stack, others
 * by key id.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using UnityEngine;

/// <summary>
/// 此类是代表背包数据类
/// 有此物品的至少一个数量
/// 
/// 比如：物品 id 为1的 药品
/// 其中药品为 PhysicalMedicine ScienceMedicine
///  iKeyId iId iNum 为  1，1, 1
///  2，1，2
///  3，1，2
///  4，1，5
/// 拥有id为1的药品 10个 但分为4个编号不同的物品 分为 (1)，(2,3),(4,5,6,7,8)
/// </summary>
public class GoodsPoolDT
{
    public int m_iKeyId = 0;//物品ID为N的 物品的 Key值，不同编号的相同物品 Key值不同
    public int m_iId = 0;//物品ID 
    int _iHaveNum = 0;//拥有数量
    public GoodDT m_GoodDT = null;//物品对应的物品数据
    public int m_iIsSet = 0;//被谁穿戴

    /// <summary>
    /// Shadow count that the m_iHaveNum setter overwrites; f_TmpUseGood adds to it without touching
    /// the real count, and the class and type lists filter on it, so between those two writes it
    /// can differ from m_iHaveNum.
    /// </summary>
    public int tHaveNum =0;

    /// <summary>
    /// Every write goes through this setter, which resets tHaveNum to the same value.
    /// </summary>
    public int m_iHaveNum
    {
        get { return _iHaveNum; }
        set 
        {
            _iHaveNum = value;
            tHaveNum = value;
        }
    }

    public void f_Change_iHaveNum(int iNum)
    {
        m_iHaveNum = iNum;
    }

    /// <summary>
    /// MemberwiseClone is shallow, so the copy shares the same GoodDT object with the stored stack.
    /// </summary>
    public GoodsPoolDT Clone()
    {
        GoodsPoolDT _GoodsPoolDT = (GoodsPoolDT)this.MemberwiseClone();
        return _GoodsPoolDT;
    }

}

public class GoodsPool
{
    static Predicate<GoodsPoolDT> eg;
    /// <summary>
    /// One entry per stack; the same m_iId can appear in several entries.
    /// </summary>
    List<GoodsPoolDT> m_List = new List<GoodsPoolDT>();


	public GoodsPool()//构造函数
	{

	}
    
    /// <summary>
    /// 加载角色背包数据
    /// </summary>
    public void f_Load()
    {
        ccSQLTools.GetInstance().f_LoadGoodsPool(new CallBack_LoadItemData(LoadGoodsPool));
    }
    /// <summary>
    /// Builds a stack from a server item; a template id with no GoodDT is logged and not added, but
    /// the broadcast check below still runs on it.
    /// </summary>
    public void f_Save(sItem titem)
    {
        GoodsPoolDT tPool = new GoodsPoolDT();
        tPool.m_iKeyId = titem.m_id;//Key值为数据库的ID
        tPool.m_iId = titem.m_template_id;//物品ID
        tPool.m_iHaveNum = titem.m_num;//拥有数量
        tPool.m_iIsSet = titem.m_used;//是否被装备
        tPool.m_GoodDT = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(tPool.m_iId);
 
        if (tPool.m_GoodDT == null)
        {
            MessageBox.DEBUG("无法查对物品的Id，请核对物品脚本" + tPool.m_iId);
        }
        else
        {
            m_List.Add(tPool);
        }

        // Stacks of GloData.glo_ExpItemId trigger a player info UI refresh.
        if (tPool.m_iId == GloData.glo_ExpItemId)
        {
            glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_PLAYERINFO_UPDATE);
        }
    }
    /// <summary>
    /// Matches on key id and updates only the first match; an unknown key id is logged and nothing
    /// changes.
    /// </summary>
    public void f_Update(sItem titem)
    {
        for (int i = 0; i < m_List.Count;i++ )
        {
            if (m_List[i].m_iKeyId == titem.m_id)
            {
                m_List[i].m_iHaveNum = titem.m_num;
                m_List[i].m_iIsSet = titem.m_used;
                if (m_List[i].m_iId == GloData.glo_ExpItemId)
                {
                    glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_PLAYERINFO_UPDATE);
                }
                return;
            }
        }
        MessageBox.DEBUG("更新物品时,未找到对应的物品 " + titem.m_id + " " + titem.m_num + " " + titem.m_used);
    }
    /// <summary>
    /// 加载背包信息
    /// </summary>
    /// <param name="sqReader"></param>
    /// <returns></returns>
    bool LoadGoodsPool(SqliteDataReader sqReader)
    {
        // Rows from the database carry no separate key, so the key id is set equal to the template
        // id and loaded stacks of one template share a key id.
        GoodsPoolDT tInfo = new GoodsPoolDT();
        tInfo.m_iId = sqReader.GetInt32(sqReader.GetOrdinal("iId"));
        tInfo.m_iHaveNum = sqReader.GetInt32(sqReader.GetOrdinal("iHaveNum"));
        tInfo.m_iIsSet = sqReader.GetInt32(sqReader.GetOrdinal("iIsSet"));
        tInfo.m_GoodDT = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(tInfo.m_iId);
        tInfo.m_iKeyId = tInfo.m_iId;
        if (tInfo.m_GoodDT == null)
        {
            MessageBox.DEBUG("无法查对物品的Id，请核对物品脚本" + tInfo.m_iId);
        }
        else
        {
            m_List.Add(tInfo);
        }
        return true;
    }
    /// <summary>
    /// 吃掉物品
    /// </summary>
    public bool f_EatGoods(int iId,int iNum)
    {
        int iEat = 0;//吃掉数量
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_iId == iId && m_List[i].m_iHaveNum >= iNum)
            {
                if (m_List[i].m_GoodDT.Class == 1 || m_List[i].m_GoodDT.Class == 6)
                {
                    // iEat keeps the count before subtraction, since the database call takes both
                    // the old and the new count.
                    iEat = m_List[i].m_iHaveNum;
                    GoodsPoolDT tEat = m_List[i];
                    tEat.m_iHaveNum -= iNum;
                    m_List[i] = tEat;
                    if (tEat.m_iHaveNum == 0)
                    {
                        ccSQLTools.GetInstance().f_DelGoods(iId);
                        m_List.RemoveAt(i);
                    }
                    else
                    {
                        ccSQLTools.GetInstance().f_EatGoods(iId, iEat, tEat.m_iHaveNum);
                    }
                }
                return true;
            }
        }
        
        return false;
    }
    /// <summary>
    /// Same flow as f_EatGoods but picks the stack by key id; the database calls still receive the
    /// template id, read from the entry before it is removed.
    /// </summary>
    public bool f_EatGoodsForKeyId(int iKeyId, int iNum)
    {
        int iEat = 0;//吃掉数量
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_iKeyId == iKeyId && m_List[i].m_iHaveNum >= iNum)
            {
                if (m_List[i].m_GoodDT.Class == 1 || m_List[i].m_GoodDT.Class == 6)
                {
                    iEat = m_List[i].m_iHaveNum;
                    GoodsPoolDT tEat = m_List[i];
                    tEat.m_iHaveNum -= iNum;
                    m_List[i] = tEat;
                    if (tEat.m_iHaveNum == 0)
                    {
                        ccSQLTools.GetInstance().f_DelGoods(m_List[i].m_iId);
                        m_List.RemoveAt(i);
                    }
                    else
                    {
                        ccSQLTools.GetInstance().f_EatGoods(m_List[i].m_iId, iEat, tEat.m_iHaveNum);
                    }
                }
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 使用物品
    /// </summary>
    public int f_UseGoods(MonsterPoolDT tMonsterPoolDT,GoodsPoolDT tGoodsPoolDT,int iNum)
    {
        // BattleUseType 1 needs a living target and 2 a dead one; otherwise -1 is returned before
        // the bag is searched.
        if (tGoodsPoolDT.m_GoodDT.BattleUseType == 1)
        {
            if (RoleTools.f_CheckNpcIsDie(tMonsterPoolDT)) { return -1; }
        }
        if (tGoodsPoolDT.m_GoodDT.BattleUseType == 2)
        {
            if (!RoleTools.f_CheckNpcIsDie(tMonsterPoolDT)) { return -1; }
        }
        int iUse = 0;//使用数量
        // Needs a stack of the same template holding at least iNum, but no count is lowered here.
        // Results: 1 effect applied, 2 skill left to another path, -1 rejected or unknown effect.
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_iId == tGoodsPoolDT.m_iId && m_List[i].m_iHaveNum >= iNum)
            {
                GoodsPoolDT tItem = m_List[i];
                // UseEffect is a ';' separated float list: [0] picks the effect, [1] is its
                // argument, [2] matters only for skills. Example "4;30" calls
                // f_AddBloodPercent(30).
                float[] tUseEffect = ccMath.f_String2ArrayFloat(tGoodsPoolDT.m_GoodDT.UseEffect, ";");

                if (tUseEffect[0] == 4)//血药
                {
                    //获得角色
                    RoleTools.f_GetRoleControl(tMonsterPoolDT).f_AddBloodPercent(tUseEffect[1]);
                }
                else if (tUseEffect[0] == 14)//增加BUFF
                { 
                    tMonsterPoolDT.m_RoleBuff.f_AddBuf(RoleTools.f_GetRoleControl(tMonsterPoolDT), (int)tUseEffect[1]);
                } 
                else if (tUseEffect[0] == 15)//施放技能
                {
                    // A skill with CastingType 4, or any nonzero [2], returns 2 without casting;
                    // only [2] == 0 casts right away from the caster's position, and a failed cast
                    // gives -1.
                    MagicDT tMagic = glo_Main.GetInstance().m_SC_Pool.m_MagicSC.f_Get((int)tUseEffect[1]);
                    if (tMagic.CastingType == 4)
                    {
                        return 2;
                    }
                    if (tUseEffect[2] == 0)
                    {
                        if (tMagic == null) { MessageBox.ASSERT("未找到物品对应的技能信息" + tGoodsPoolDT.m_iId); }
                        RoleControl tRoleControl = RoleTools.f_GetRoleControl(tMonsterPoolDT);
                        if (!tRoleControl.f_GetMagicPool().f_MagicAttackForGoods(tMonsterPoolDT,null,tMagic, tRoleControl.transform.position))
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        return 2;
                    }
                }
                else if (tUseEffect[0] == 16)//减少BUFF
                { 
                    tMonsterPoolDT.m_RoleBuff.f_RemoveBufForType((int)tUseEffect[1]);
                }
                else
                {
                    return -1;//效果未发现
                }
                return 1;
            }
        }
        return -1;
    }
    /// <summary>
    /// 获得物品
    /// </summary>
    /// <param name="iId"></param>
    /// <returns></returns>
    public int f_GetGoods(int iId)
    {
        GoodsPoolDT tGoodsPoolDT = m_List.Find(p => p.m_iId == iId);
        if (tGoodsPoolDT != null)
        {
            return tGoodsPoolDT.m_iHaveNum;
        }
        return -1;
    }
    /// <summary>
    /// 根据ITEM ID 获得总共拥有的数量
    /// </summary>
    /// <param name="iGoodId"></param>
    /// <returns></returns>
	public int f_GetHaveNum(int iGoodId)
	{
		int iNum = 0;
		for(int i=0;i<m_List.Count;i++)
		{
			if(m_List[i].m_iId==iGoodId)
			{
				iNum+=m_List[i].m_iHaveNum;
			}
		}
		return iNum;
	}
    /// <summary>
    /// 获得物品数据
    /// </summary>
    /// <param name="iId"></param>
    /// <returns></returns>
    public GoodsPoolDT f_Get(int iId,bool bCopy = false)
    {
        GoodsPoolDT tGoodsPoolDT = m_List.Find(p => p.m_iId == iId);
        if (iId == 0) { return null; }
        if (bCopy)
        {
            if (tGoodsPoolDT == null) 
            {
                tGoodsPoolDT = new GoodsPoolDT();
                tGoodsPoolDT.m_iHaveNum = 0;
                tGoodsPoolDT.m_iId = iId;
                tGoodsPoolDT.m_iKeyId = iId;
                tGoodsPoolDT.m_iIsSet = 0;
                tGoodsPoolDT.m_GoodDT = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(iId);
                return tGoodsPoolDT;
            }
            return tGoodsPoolDT.Clone();
        }
        return tGoodsPoolDT;
    }
    /// <summary>
    /// 获得角色所属于的装备
    /// </summary>
    /// <param name="iNpcKeyId"></param>
    /// <returns></returns>
    public List<GoodsPoolDT> f_GetRoleBelongEquipment(int iNpcKeyId)
    {
        MonsterPoolDT tMonsterPoolDT = StaticValue.m_HeroPool.f_GetMonster(iNpcKeyId);
        List<GoodsPoolDT> tListGoodsPoolDT = new List<GoodsPoolDT>();
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_GoodDT.Belong == tMonsterPoolDT.m_iNpcIndexId)
            {
                if (m_List[i].m_iIsSet == iNpcKeyId)
                {
                    tListGoodsPoolDT.Add(m_List[i]);
                }
                else if (m_List[i].m_iIsSet == 0)
                {
                    tListGoodsPoolDT.Add(m_List[i]);
                }
            }
            else if (m_List[i].m_GoodDT.Belong == 0)
            {
                if (m_List[i].m_iIsSet == iNpcKeyId)
                {
                    tListGoodsPoolDT.Add(m_List[i]);
                }
                else if (m_List[i].m_iIsSet == 0)
                {
                    tListGoodsPoolDT.Add(m_List[i]);
                }
            }
        }
        // Second pass drops everything not of Class 3; Remove on an item never collected changes
        // nothing.
        for (int i = 0; i < m_List.Count; i++) //剔除非装备
        {
            if (m_List[i].m_GoodDT.Class != 3)
            {
                tListGoodsPoolDT.Remove(m_List[i]);
                
            }
        }
        return tListGoodsPoolDT;
    }
    /// <summary>
    /// 装备物品
    /// </summary>
    /// <param name="iGoodsId">物品ID</param>
    /// <param name="iRoleId">角色ID</param>
    /// <returns></returns>
    public GoodsPoolDT f_GoodsIsSet(int iGoodsId,int iRoleId)
    {
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_iId == iGoodsId)
            {
                if (iRoleId == 0)
                {
                    if (m_List[i].m_iIsSet > 0)
                    {
                        m_List[i].m_iIsSet = 0;
                        ccSQLTools.GetInstance().f_GoodsIsSet(iGoodsId, iRoleId);
                        return m_List[i];
                    }
                }
                else 
                {
                    if (m_List[i].m_iIsSet == 0)
                    {
                        m_List[i].m_iIsSet = iRoleId;
                        ccSQLTools.GetInstance().f_GoodsIsSet(iGoodsId, iRoleId);
                        return m_List[i];
                    }
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Same rules as f_GoodsIsSet, but the stack is chosen by key id and the key id is what goes to
    /// the database call.
    /// </summary>
    public GoodsPoolDT f_GoodsIsSetForKeyId(int iGoodsKeyId, int iRoleId)
    {
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_iKeyId == iGoodsKeyId)
            {
                if (iRoleId == 0)
                {
                    if (m_List[i].m_iIsSet > 0)
                    {
                        m_List[i].m_iIsSet = 0;
                        ccSQLTools.GetInstance().f_GoodsIsSet(iGoodsKeyId, iRoleId);
                        return m_List[i];
                    }
                }
                else
                {
                    if (m_List[i].m_iIsSet == 0)
                    {
                        m_List[i].m_iIsSet = iRoleId;
                        ccSQLTools.GetInstance().f_GoodsIsSet(iGoodsKeyId, iRoleId);
                        return m_List[i];
                    }
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Sets the owner in memory only, with no database call; returns the template id, or 0 if the
    /// key id is unknown.
    /// </summary>
    public int f_SetUse(int iGoodsKeyId,int iRoleId)
    {
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_iKeyId == iGoodsKeyId)
            {
                m_List[i].m_iIsSet = iRoleId;
                return m_List[i].m_iId;
            }
        }
        return 0;
    }
    /// <summary>
    /// 获得新物品
    /// </summary>
    /// <param name="iGoodsId"></param>
    /// <param name="iHaveNum"></param>
    /// <returns></returns>
    public bool f_GetNewGood(int iGoodsId,int iHaveNum)//true成功 
    {
        int iEat = 0;
        GoodDT tGoodDT = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(iGoodsId);
        if (tGoodDT.Class == 7)
        {
            return false;
        }
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_iId == iGoodsId && m_List[i].m_GoodDT.PileQuantity > m_List[i].m_iHaveNum)
            {
                iEat = m_List[i].m_iHaveNum;
                if (m_List[i].m_GoodDT.PileQuantity >= iHaveNum + m_List[i].m_iHaveNum)
                {
                    m_List[i].m_iHaveNum = iHaveNum + m_List[i].m_iHaveNum;
                    ccSQLTools.GetInstance().f_EatGoods(iGoodsId, iEat, m_List[i].m_iHaveNum);
                }
                else
                {
                    int iTmpInt = m_List[i].m_GoodDT.PileQuantity - m_List[i].m_iHaveNum;
                    iHaveNum -= iTmpInt;
                    m_List[i].m_iHaveNum = m_List[i].m_GoodDT.PileQuantity;
                    ccSQLTools.GetInstance().f_EatGoods(iGoodsId, iEat, m_List[i].m_iHaveNum);

                    GoodsPoolDT tAdd = new GoodsPoolDT();
                    tAdd.m_iId = iGoodsId;
                    tAdd.m_iKeyId = iGoodsId;
                    tAdd.m_iHaveNum = iHaveNum;
                    tAdd.m_iIsSet = 0;
                    tAdd.m_GoodDT = tGoodDT;
                    m_List.Add(tAdd);
                    ccSQLTools.GetInstance().f_GetNewGood(iGoodsId, iHaveNum);
                }
                StaticValue.m_BattleTeamPool.f_UpdateTeamGoodHaveNum(StaticValue.m_PlayerDT.m_iBattleTeamId);
                return true;
            }
        }
        
        GoodsPoolDT tGoodPoolDT = new GoodsPoolDT();
        tGoodPoolDT.m_iId = iGoodsId;
        tGoodPoolDT.m_iKeyId = iGoodsId;
        tGoodPoolDT.m_iHaveNum = iHaveNum;
        tGoodPoolDT.m_iIsSet = 0;
        tGoodPoolDT.m_GoodDT = tGoodDT;
        m_List.Add(tGoodPoolDT);
        ccSQLTools.GetInstance().f_GetNewGood(iGoodsId, tGoodPoolDT.m_iHaveNum);
        StaticValue.m_BattleTeamPool.f_UpdateTeamGoodHaveNum(StaticValue.m_PlayerDT.m_iBattleTeamId);
        return true;
    }

    /// <summary>
    /// Free slots are the bag limit minus f_GetAllGoodsNum; a negative value fails at once, Class 7
    /// always fits and id 0 always passes. Only stacks that can take the whole amount subtract
    /// their free room. Example PileQuantity 10: stack of 4 plus 3 makes iHaveNum -3,
    /// CeilToInt(-0.3) = 0 slots needed; stack of 8 plus 5 is skipped, so ceil(5/10) = 1 slot is
    /// needed.
    /// </summary>
    public bool f_CheckCanInPack(int iGoodsId, int iHaveNum)
    {
        if (iGoodsId == 0) { return true; }
        int iIsSaveNum = 0;
        int iTmpInt = StaticValue.m_PlayerDT.m_iItemBagLimit - f_GetAllGoodsNum();
        if (iTmpInt < 0)
        {
            return false;
        }
        GoodDT tGoodDT = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(iGoodsId);
        if (tGoodDT.Class == 7)
        {
            return true;
        }

        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_iId == iGoodsId)
            {
                if (m_List[i].m_GoodDT.PileQuantity < iHaveNum + m_List[i].m_iHaveNum)
                {
                    continue;
                }
                iHaveNum -= m_List[i].m_GoodDT.PileQuantity - m_List[i].m_iHaveNum;
            }
        }
        int iEat = Mathf.CeilToInt((float)iHaveNum / (float)tGoodDT.PileQuantity);
        MessageBox.DEBUG("还有" + iTmpInt + "个格子");
        MessageBox.DEBUG("需要" + iEat + "个格子");
        if (iTmpInt >= iEat)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Unworn stacks, without the glo_ExpItemId ones.
    /// </summary>
    public List<GoodsPoolDT> f_GetList()
    {
        List<GoodsPoolDT> tList = new List<GoodsPoolDT>();
        foreach (GoodsPoolDT aGoodsPoolDT in m_List)
        {
            if (aGoodsPoolDT.m_iIsSet != 0) continue;
            tList.Add(aGoodsPoolDT);
        }
        for (int i = 0; i < tList.Count; i++)//去除钻石
        {
            if (tList[i].m_iId == GloData.glo_ExpItemId)
            {
                tList.RemoveAt(i);
                // Stepping back after RemoveAt keeps the index on the element that shifted into
                // the removed slot.
                i--;
            }
        }
        return tList;
    }
    /// <summary>
    /// Besides class, stacks whose tHaveNum is below 1 are hidden, so a count reserved through
    /// f_TmpUseGood can take a stack out of this list.
    /// </summary>
    public List<GoodsPoolDT> f_GetListForClass(int iClass)
    {
        List<GoodsPoolDT> tList = m_List.FindAll(p => p.m_GoodDT.Class == iClass);
        List<GoodsPoolDT> tGoodsPoolDT = new List<GoodsPoolDT>();
        foreach (GoodsPoolDT aGoodsPoolDT in tList)
        {
            if (aGoodsPoolDT.m_iIsSet != 0 || aGoodsPoolDT.tHaveNum < 1) continue;
            tGoodsPoolDT.Add(aGoodsPoolDT);
        }
        for (int i = 0; i < tGoodsPoolDT.Count; i++)//去除钻石
        {
            if (tGoodsPoolDT[i].m_iId == GloData.glo_ExpItemId)
            {
                tGoodsPoolDT.RemoveAt(i);
                i--;
            }
        }
        return tGoodsPoolDT;
    }
    /// <summary>
    /// Same filtering as f_GetListForClass, keyed on GoodDT.iType instead of Class.
    /// </summary>
    public List<GoodsPoolDT> f_GetListForType(int iType)
    {
        List<GoodsPoolDT> tList = m_List.FindAll(p => p.m_GoodDT.iType == iType);
        List<GoodsPoolDT> tGoodsPoolDT = new List<GoodsPoolDT>();
        foreach (GoodsPoolDT aGoodsPoolDT in tList)
        {
            if (aGoodsPoolDT.m_iIsSet != 0 || aGoodsPoolDT.tHaveNum < 1) continue;
            tGoodsPoolDT.Add(aGoodsPoolDT);
        }
        for (int i = 0; i < tGoodsPoolDT.Count; i++)//去除钻石
        {
            if (tGoodsPoolDT[i].m_iId == GloData.glo_ExpItemId)
            {
                tGoodsPoolDT.RemoveAt(i);
                i--;
            }
        }
        return tGoodsPoolDT;
    }
    public void f_Destory()
    {


    }
    /// <summary>
    /// 出售物品
    /// </summary>
    /// <param name="iId"></param>
    /// <param name="iNum"></param>
    /// <returns></returns>
    public int f_Sale(int iId, int iNum)
    {
        int iUse = 0;//卖掉数量
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_iId == iId && m_List[i].m_iHaveNum == iNum )
            {
                iUse = m_List[i].m_iHaveNum;
                GoodsPoolDT tItem = m_List[i];
                tItem.m_iHaveNum -= iNum;
                if (tItem.m_iHaveNum == 0)
                {
                    ccSQLTools.GetInstance().f_DelGoods(iId);
                    m_List.RemoveAt(i);
                }
                else
                {
                    m_List[i] = tItem;
                    ccSQLTools.GetInstance().f_EatGoods(iId, iUse, tItem.m_iHaveNum);
                }
                DispSellPrice(tItem.m_GoodDT.SellPrice);
                StaticValue.m_BattleTeamPool.f_UpdateTeamGoodHaveNum(StaticValue.m_PlayerDT.m_iBattleTeamId);
                return 0;
            }
        }
        return 2;
    }
    /// <summary>
    /// 删除物品
    /// </summary>
    /// <param name="iKeyId"></param>
    /// <returns></returns>
    public bool f_Delete(int iKeyId)
    {
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_iKeyId == iKeyId)
            {
                if (m_List[i].m_iId == GloData.glo_ExpItemId)
                {
                    glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_PLAYERINFO_UPDATE);
                }
                m_List.RemoveAt(i);
                return true;
            }
        }
        MessageBox.DEBUG("删除物品时未找到对应物品 " + iKeyId);
        return false;
    }
    /// <summary>
    /// 获得KEYID
    /// </summary>
    /// <param name="iId"></param>
    /// <param name="iNum"></param>
    /// <returns></returns>
    public int f_GetKeyId(int iId,int iNum)
    {
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_iId == iId && m_List[i].m_iHaveNum >= iNum)
            {
                return m_List[i].m_iKeyId;
            }
        }
        return -1;
    }
    /// <summary>
    /// Key id of the first unworn stack of the template, or -1.
    /// </summary>
    public int f_GetKeyId(int iId)
    {
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_iId == iId && m_List[i].m_iIsSet == 0)
            {
                return m_List[i].m_iKeyId;
            }
        }
        return -1;
    }
    /// <summary>
    /// Same search as f_GetKeyId(iId) but returns the stack itself, or null.
    /// </summary>
    public GoodsPoolDT f_GetKeyId2(int iId)
    {
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_iId == iId && m_List[i].m_iIsSet == 0)
            {
                return m_List[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 获得物品ID 根据KEYID
    /// </summary>
    /// <param name="iKeyId"></param>
    /// <returns></returns>
    public int f_GetId(int iKeyId)
    {
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i].m_iKeyId == iKeyId)
            {
                return m_List[i].m_iId;
            }
        }
        return -1;
    }
    /// <summary>
    /// 卖物品加钱
    /// </summary>
    /// <param name="SellPrice"></param>
    private void DispSellPrice(string SellPrice)
    {
        if (SellPrice.Length < 3)  
        {
            return;
        }
        int[] tSellPrice = ccMath.f_String2ArrayInt(SellPrice, ";");
        if (tSellPrice[0] == 1)//金币
        {
            PlayerTools.f_AddMoney(tSellPrice[1]);
        }
        else if (tSellPrice[0] == 2)//元宝
        {
            PlayerTools.f_AddDiamont(tSellPrice[1]);
        }
        else if (tSellPrice[0] == 6)//战功
        {
            PlayerTools.f_AddExploit(tSellPrice[1]);
        }
    }
    /// <summary>
    /// A null list fails; entries with key id 0 or count 0 are skipped. Each entry is checked
    /// against its own stack, so two entries naming one key id are not added together.
    /// </summary>
    public bool f_CheckGoodIsOk(List<stUseGood> aUseGood)
    {
        if (aUseGood == null) { return false; }
        foreach (stUseGood tUseGood in aUseGood)
        {
            if (tUseGood.iKeyId == 0 || tUseGood.iNum == 0) { continue; }
            GoodsPoolDT tGoodsPoolDT = f_GetGoodPoolDT(tUseGood.iKeyId);
            int tNum = tGoodsPoolDT.m_iHaveNum;
            int iTmpInt = tNum - tUseGood.iNum;
            if (iTmpInt < 0)
            {
                return false;
            }
        }
        return true;
    }
    public GoodsPoolDT f_GetGoodPoolDT(int iKeyId)
    {

        return m_List.Find(p => p.m_iKeyId == iKeyId);
    }

    /// <summary>
    /// Compares against the total over all stacks of the template.
    /// </summary>
    public bool f_CheckGoodIsOk(int iGoodId,int iNum)
    {
        int tNum = f_GetHaveNum(iGoodId);
        int iTmpInt = tNum - iNum;
        if (iTmpInt < 0)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Changes only tHaveNum, not the real count; the next write to m_iHaveNum resets it. Returns
    /// the new shadow count.
    /// </summary>
    public int f_TmpUseGood(int iKeyId,int iNum)
    {
        GoodsPoolDT tGoodsPoolDT = m_List.Find(p => p.m_iKeyId == iKeyId);
        if (tGoodsPoolDT != null)
        {
            tGoodsPoolDT.tHaveNum += iNum;
        }
        else
        {
            MessageBox.ASSERT("No Good" + iKeyId);
        }
        return tGoodsPoolDT.tHaveNum;
    }
    /// <summary>
    /// 获得物品 ,用于背包查询
    /// </summary>
    /// <returns></returns>
    public List<GoodsPoolDT> f_GetList(int iId)
    {
        List<GoodsPoolDT> tList = m_List.FindAll(p => p.m_GoodDT.Id == iId);
        List<GoodsPoolDT> tGoodsPoolDT = new List<GoodsPoolDT>();
        foreach (GoodsPoolDT aGoodsPoolDT in tList)
        {
            if (aGoodsPoolDT.m_iIsSet != 0) continue;
            tGoodsPoolDT.Add(aGoodsPoolDT);
        }
        return tGoodsPoolDT;
    }
    //获得总共拥有物品数量
    public int f_GetAllGoodsNum()
    {
        List<GoodsPoolDT> list = m_List.FindAll(p=>p.m_GoodDT.Id ==GloData.glo_ExpItemId|| p.m_iIsSet > 0);        
        int count = 0;
        // FindAll returns an empty list rather than null, so count is simply the number of
        // excluded stacks.
        if (list != null)
        {
            count = list.Count;
        }
        return m_List.Count - count;
    }
}
