/*
 * Keeps the set of unlocked chapter ids, with a dictionary for lookup and a list in insertion
 * order for listing, plus a base class for pools that may be saved to storage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 章节
/// </summary>
public class AnnalsPoolDT
{
    /// <summary>
    /// 已经解锁的章节ID
    /// </summary>
    public int iAnnalId;
}
public class AnnalsPool
{
    /// <summary>
    /// key = 章节ID
    /// value = 章节
    /// </summary>
    private Dictionary<int, AnnalsPoolDT> n_dicData = new Dictionary<int, AnnalsPoolDT>();
    /// <summary>
    /// Holds the same entries as n_dicData in the order f_Save first saw them; f_GetAll returns
    /// this list itself, not a copy.
    /// </summary>
    private List<AnnalsPoolDT> m_List = new List<AnnalsPoolDT>();
    public AnnalsPool()
    {
    }
    public void f_Load()
    {
    }


    public void f_Save(int iAnnalId)
    {
        AnnalsPoolDT tAnnalsPoolDT;
        // A repeated id is ignored, so each chapter appears once in both collections.
        if (n_dicData.TryGetValue(iAnnalId, out tAnnalsPoolDT))
        {
            //已存在
        }
        else
        {
            tAnnalsPoolDT = new AnnalsPoolDT();
            tAnnalsPoolDT.iAnnalId = iAnnalId;
            n_dicData.Add(iAnnalId, tAnnalsPoolDT);
            m_List.Add(tAnnalsPoolDT);
        }

    }
    public AnnalsPoolDT f_CheckIsHave(int iAnnalId)
    {
        AnnalsPoolDT tAnnalsPoolDT;
        if (n_dicData.TryGetValue(iAnnalId, out tAnnalsPoolDT))
        {
            return tAnnalsPoolDT;
        }
        // null means the chapter is not unlocked.
        return null;
    }
    public List<AnnalsPoolDT> f_GetAll()
    {
        return m_List;
    }
}
/// <summary>
/// 二级池子结构：
///1、继承池子，获得池子的各个功能
///2、具体实现自己池子的功能(第二层）
/// </summary>
public class BasePool
{
    protected bool m_bSave2Db = true;
    public BasePool()
    {
    }
    public BasePool(bool bSave)
    {
        m_bSave2Db = bSave;
    }
    public virtual UnityEngine.Object f_GetList()
    {
        return null;
    }
}
