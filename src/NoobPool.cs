using UnityEngine;
using System.Collections.Generic;

/// <summary>
///  NoobPool		管理 条件 和 行为 的组合
///  NoobPoolDT		一个条件和一个行为的组合
///  NoobSC			保存 xml 文档里的 一个条件和行为 的组合
///  NoobDT			xml 数据结构
///  NoobController	引导基类
///  NoobManager		所有引导配置的清盘，初始化，start，配置流程控制
/// </summary>
public class NoobPoolDT//行为和条件的集合
{
	public int iOver = 0;//0:未学习 1:已学习  2:特殊情况下，系统默认完成了这个阶段        
	public NoobDT m_NoobDT = null;
	/// <summary>
	/// Getters build new wrappers on every call, so iOver is 0 on each fetched step.
	/// </summary>
	public NoobPoolDT ( NoobDT t)
	{
		this.m_NoobDT = t;
	}
}

/// <summary>
/// All getters return the same m_List instance and clear it on each call, so a list from an earlier
/// call is overwritten.
/// </summary>
public class NoobPool
{
	//工厂制造搜索出的条件和行为的组合
	List<NoobPoolDT> m_List = new List<NoobPoolDT>();

	
	// 在没有存储的时候，configId 是重PartId=1, Save=-1，  的那个 ConfigId，
	// 在有save 的时候，configId，只会取 save = 1 的 parid下的所有configId，  
	// 如果 save = 2 的时候， ConfigId = save的那个configId
	// 重新save的时候， save = -99 的时候，getAll 的时候，不取 这里面的专门存储为-99

	/// <summary>
	/// Gets the over index.
	/// 在提示玩家是否跳过时手动调用的方法
	/// </summary>
	/// <returns>The over index.</returns>
	public List<NoobPoolDT> f_GetOverIndex(int iId)
	{
		//从条件和行为的集合中 选择出 iId 对应的条件或行为的组合 NoobDT
		List<NoobDT> listSC = glo_Main.GetInstance().m_SC_Pool.m_NoobSC.f_GetIndexOf(iId);
		m_List.Clear();
		foreach(NoobDT item in listSC)
		{
			NoobPoolDT NoobPoolDT = new NoobPoolDT(item);
			m_List.Add(NoobPoolDT);
		}
		return m_List ;
	}

	public List<NoobPoolDT> f_GetByPartId(int iId)
	{
		//从条件和行为的集合中 选择出 iId 对应的条件或行为的组合 NoobDT
		List<NoobDT> listSC = glo_Main.GetInstance().m_SC_Pool.m_NoobSC.f_GetPartOf(iId);
		m_List.Clear();
		foreach(NoobDT item in listSC)
		{
			NoobPoolDT NoobPoolDT = new NoobPoolDT(item);
			m_List.Add(NoobPoolDT);
		}
		return m_List;
	}

	public List<NoobPoolDT> f_GetIndexOf(int iId)
	{
		//从条件和行为的集合中 选择出 iId 对应的条件或行为的组合 NoobDT
		List<NoobDT> listSC = glo_Main.GetInstance().m_SC_Pool.m_NoobSC.f_GetIndexOf(iId);		
		m_List.Clear();
		foreach(NoobDT item in listSC)
		{
			NoobPoolDT NoobPoolDT = new NoobPoolDT(item);
			m_List.Add(NoobPoolDT);
		}
		
		return m_List ;
	}
}
