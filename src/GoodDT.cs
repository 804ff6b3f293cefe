using System;
using UnityEngine;

/// <summary>
/// m_BuffDT and m_Attribute are never set in this type, so both stay null until assigned.
/// </summary>
[Serializable]
public class GoodDT{
	
	public int Id;
	public int Class;//			类型
	public string ItemName;//	名称
	public string ItemIcon;	//图标
	public int EffectID;//		该效果的ID
	public string ItemDescribe;//描述
	public int Duration;//		效果持续时间
	public int CoolDown;//		效果冷却时间	
	public int PileQuantity;//	可堆叠数
	public string BuyPrice;//	买入价格
	public string SellPrice;//	卖出价格
	public string UseEffect;//	特效

	public int EffectValue;//  价值

	//效果
	public int BuffID;
	//满足条件处理结果	满足条件下是否满足其他条件当满足其他条件时消耗物品
	public string EffectElse;

	public int Belong;//				战斗(造成伤害恢复士气)	1
						//		内政(产出资源)			2
						//		策略(提高建筑属性)		3
						//		魔法(触发特殊状态)		4
						//		不能使用				5
						//      加速道具                6
						//      解锁建筑                7
    public int Sold;//是否可出售

	public int GoldCost;//金钱操作

	public int iType;//类型
	public int BattleUseType;//英雄当前战斗中使用
	public string GetWay;//获得

    public BuffDT m_BuffDT;

    public Attribute m_Attribute;

}
