using UnityEngine;

public class GameNpcDT{

	public int Id;

	//战斗编队
	public int iTeamID;

	public string strName;
	
	public string job;//职业定位
	public int NpcImage;//		绘图标签
	public int iNpcIcon;//		图标标签
	public int iNpcBook;//      图鉴标签
	public string Readme;//		描述
	
	public int iActId;//		动画小分区标签	
	public int iACTrow;
	public int ACTline;//       动画行标签
	public int iEffectId;//	特效编号	
	
	public int iOBStype;//		建筑类型
	public int iAI;//			AI逻辑标签
	public int iProperty;//	属性
	public int iRace;//			种族

	public int basicLV;//		怪物初始等级
	public int maxLV;//			等级上限
	public int HP;//			生命
	public int HPS;//			生命恢复
	
	public int _FP;//			战斗力 计算公式（MAX 力量=10 智力=15 命中=50 敏捷=5  FP= （力量攻击力*10+力量的HP*50）+（命中攻击力*0.5+命中的HP*0.5）+（智力攻击力*15+智力的HP*5）+（敏捷攻击力*5+敏捷的HP*10+当前敏捷属性*0.2）+（防御攻击力*0.5+防御的HP*0.5） +（当前力量属性*10+当前智力属性*0.1+AD*5+AP*5）+（当前命中属性*0.1+当前防御属性*0.3）									
	
	public float fMoveSpeed;//	移动速度
	public float fViewSize;//	视野范围
	public int iMoveType;//     移动类型 (飞 和 地上)
	
	public int iMagicId1;//		技能组编号
	public int iMagicId2;//   	技能2
	public int iMagicId3;//		技能3	
	public int iSpellH;//		施法位置标签(头顶(0)脚底(1)当前位置(2)目标处(3)方位施法(4))
	
	public int iMagicId1_v;//初始升级技能
	public int iMagicId2_v;
	public int iMagicId3_v;
	public int iSpellH_v;

	public int iMagicId1_H;//高进阶升级技能
	public int iMagicId2_H;
	public int iMagicId3_H;
	public int iSpellH_H;

	public int iAttackAnimation1;//攻击动作1
	public int iAttackAnimation2;//攻击动作2
	public int iAttackAnimation3;//攻击动作3
	public int iAttackAnimation4;//攻击动作4

	public int CarryPoint;//携带点数

	public int iReviveTime;//复活时间
	
	public int iUpLvID;//升级消耗物品编号	
	public int iUpLvExp;//材料经验值	材料在升级界面的显示值是[你使用的物品总值%/升仙所需经验%]
	
	public string ReplaceID;//	进阶替换怪物编号
	public int PileQuantity;//	材料可堆叠数
	public string AdvancedStone;// 	进阶材料
	public int AdvancedID;//	进阶怪物编号	
	
	public int Relive;//	是否有复活
	public string LvUpGoods;//	进阶材料
	public int DeathEffect;//	死亡特效

	public int[] aMoveVioce;//求助声音

	public float fFoot;//	脚底心
	public float fHead;//	头部中心
	
	/// <summary>
	/// Ten frame slots are allocated up front, so the array is never null on a new object.
	/// </summary>
	public int[] m_aAnimFrame = new int[10];
	
	/// <summary>
	/// The three magic wait arrays are separate fields and start null.
	/// </summary>
	public int[] aMagicWait_Row;
	public int[] aMagicWait_FrameS;
	public int[] aMagicWait_FrameE;

	public int iDieMagic;//角色死亡后释放的技能
	/// <summary>
	/// DieMagicDT starts null; iDieMagic holds only the id.
	/// </summary>
	public MagicDT DieMagicDT = null;

	public int iGoldCost;

	public int EffectValue;//价值

	public string sUIVoice;
	public string sChooseVoice;
	
	/// <summary>
	/// Read-only view of _FP. With no setter, _FP itself is the writable field.
	/// </summary>
	public int iFP{
		get{
			return this._FP;
		}
	}

}

/// <summary>
/// Role id plus two float values whose meaning this type does not fix.
/// </summary>
public class UpdateRoleInforDT{

	public int iRoleId;
	public float fData1;	
	public float fData2;
	
}
