using System;
using UnityEngine;

//技能表

[Serializable]
public class MagicDT{
	//要攻击的种族 iAckRoleType
	public const int const_ActionType_Attack = 1;		//敌方
	public const int const_ActionType_Support = 2;		//己方
	//作用对象 aTartget 和 SpellDamage/PointDamage 的第1项 (6: 目标周围的己方,代码直接用数字)
	public const int const_Self = 1;
	public const int const_Self_SingleFriend = 2;
	public const int const_Self_SingleEnemy = 3;
	public const int const_Self_AndFriend = 4;
	public const int const_Enemy = 5;
	public const int const_Self_AndFriendSinge = 7;
	public const int const_OnlyEnemySinge = 8;
	public const int const_AnyoneSinge = 9;
	public const int const_Enemy_WhithPos = 10;
	public const int const_Self_AndFriend_WhithPos = 11;
	//伤害方式 SpellDamage/PointDamage 的第2项 (0 无伤害)
	public const int const_OpType_SpendHp = 1;
	public const int const_OpType_AddHp = 2;
	
	public int Id;//ID		
	public string strName;	//名称
	public string Readme;	//描述
	public string strIcon;	//技能小图标
	/*--------------------策划用的技能数据---------*/
	//技能动作
	public string ACTc;//投射物名称
	public int iActCType;//投射物类型	
	public string ACThit;//受击物名称
	public float ACThit_Y;
    public float ACThit_SleepTime;
	public string ACTb;//	技能动作名称(所在技能动作文件夹中)
	public int[] aFrame;//技能切分方式
	
	public int Property;  //	属性
	public int BasicType; //技能类型"(1魔法怪只需要技能1 ,2,技能消耗类技能 ,3技能控制类技能 ,4增益类技能)"
	public int Priority;  //	优先级		"(怪物级别时，技能替换优先级)"
	public float fCastingTime;//	施法时间 
	public float fCoolDown;//	CD时间 	
	public float fCastingRange;//	施法距离		
	public float fEffectRange;//	技能作用范围		
	public string[] SpellDamage;//伤害比例 当攻击力固定时，绝对值加成，当使用特定伤害时有效	"格挡攻击伤害恢复士气追加技能BUFF等等"
	public string[] PointDamage;//伤害比例 当攻击力固定时，绝对值加成，当使用特定伤害时有效  "
	//格挡攻击伤害
	//恢复士气
	//追加技能BUFF

	public int CastingType;//释放技能方式
	public int CastingType1;//释放技能方式
	public int CastingType2;//释放技能方式
	
	public float BuffOdds; //	附加产出当前技能时，激活BUFF的概率		
	public int[] aTartget; //	伤害对象(先去掉禁制作用	时间)	
	
	public BuffDT[] aBuff;//激活的属性buff
	
	public int GetClass;//	获取途径
	public int iMagicSound;//攻击声音
	public int iMagicHitSound;//受击声音
	public int iAckRoleType;//要攻击的种族
	public float fMagicCDTime;//公共冷却CD
	
	public float fSucRand = 1f;//施法成功率
	public int iIndex;//存储序列
	public int iAttackAnimation;//攻击动作使用
	public int iMagicGetWay = 1;//技能获取方式
	
	public float fSpeed;//特效飞行速度	
	
	//特殊技能锁定使用
	public bool m_bLockMagic = false;
	
	public int iAttackTarget;//可攻击对象

    public int iTimeMagic;

    public float fTimeMagicFrame=0f;

	public MagicPngDT m_MagicPngDT_ACTc = null;
	public MagicPngDT m_MagicPngDT_ACThit = null;
	public MagicPngDT m_MagicPngDT_ACTb = null;

    //复活的BUFF
    public bool m_bIsReBirth = false;

   

    /// <summary>
    /// Shallow copy: the arrays aFrame, SpellDamage, PointDamage, aTartget and aBuff, and the three
    /// MagicPngDT objects, stay shared with the original. Changing an element through the clone
    /// changes the source too; only reassigning a field stays with the clone.
    /// </summary>
    public MagicDT Clone()
    {
        return (MagicDT)this.MemberwiseClone();
    }


}

public class MagicPngDT{
	
	public int Id;//	//技能编号
	
	public int iW;
	public int iH;
	
	public string KeyFrame;
	public int iHaveFrame = -99;
}
