/*
 * Holds per-monster data. MonsterPoolDT carries script lookups, skill ids, scene objects and
 * owner. HeroExtendDataDT separates lasting stats (HP, FP, equipment, formation) from scene state
 * that f_Reset clears. HPListen records one HP effect with the buff that made it. The monster id
 * is given to RoleBuff and RoleMagic at creation and again by f_SetInfor and f_SetId, so all three
 * keep the same id.
 */
using System.Collections.Generic;
using UnityEngine;
using ccU3DEngine;

public class HPListen
{
	public int m_iCommand;
	public int m_iHP;
	public float m_fAttackLevelNum;
	//记录是由哪个技能产生的，方便后面解除
	public BuffDT m_BuffDT;
}

public class HeroExtendDataDT
{
	#region 永久属性

	public int m_iHP;	//血
	public int m_iFP;	//魂
	public int m_iDefend;//防
	public int m_iEquipmentKeyId;	//装备唯一Id
	public int m_iEquipmentId;	//装备typeId
	public int m_iIsSet;	//是否布阵
	public int m_iX;	//布阵X
	public int m_iY;	//布阵Y
	public int m_iZ;	//布阵Z

	#endregion

	#region 场景属性
	public int m_iNow_MagicCDTime1;	//当前技能等待释放计时器1
	public int m_iNow_MagicCDTime2;	//当前技能等待释放计时器2
	public int m_iNow_MagicCDTime3;	//当前技能等待释放计时器3
	public int m_iNow_MagicCDTime4;	//当前技能等待释放计时器4
	public int m_iNow_MagicCDTime5;	//当前技能等待释放计时器5

	public int m_iReviveTime;	//复活计时器
	public float m_iNow_MoveSpeed;	//当前移动速度，控制器更改就行了
	public int m_iHPS;	//当前回血频率
	public float m_fBeHealth;	//被治疗/强强化概率, 使用技能后初始化为1，超出1或者0时恢复。
	public float m_fHealth;	//治疗/弱化概率, 使用技能后初始化为1，超出1或者0时恢复。
	public bool m_bLock;	//当前行为锁死
	public bool m_bStop;	//当前禁移动锁死
	public float m_fAllMagicFailRand;//所有技能的失败率
	public List<HPListen> m_aHPListen;
	public bool m_bInvincible;	//是否无敌
	public int m_iNow_UserId;
	public int m_iKill2FP;	//击杀后获得的萌榴数量， 默认0.加血时触发现在值
	#endregion
	public GoodDT m_EquipmentGoodDT;


	/// <summary>
	/// m_aHPListen is nulled before f_Reset, so the reset skips clearing; the list is created only
	/// on the first f_AddHPListen.
	/// </summary>
	public HeroExtendDataDT()
	{
		m_aHPListen = null;
		m_iHP = 0;
		m_iFP = 0;
		m_iDefend = 0;
		f_Reset();
	}

	/// <summary>
	/// MemberwiseClone copies fields shallowly, so the clone shares m_aHPListen and
	/// m_EquipmentGoodDT with the original, and f_Reset on one clears listeners seen by both.
	/// </summary>
	public HeroExtendDataDT Clone()
	{
		return (HeroExtendDataDT)this.MemberwiseClone();
	}

	public void f_Reset()
	{
		m_iKill2FP = 0;
		m_iHPS = 0;
		m_fHealth = 1f;
		m_fBeHealth = 1f;
		m_iReviveTime = 0;
		m_iNow_MoveSpeed = 0f;
		m_iNow_MagicCDTime1 = 0;
		m_iNow_MagicCDTime2 = 0;
		m_iNow_MagicCDTime3 = 0;
		m_iNow_MagicCDTime4 = 0;
		m_iNow_MagicCDTime5 = 0;
		m_bStop = false;
		m_bLock = false;
		m_iNow_UserId = -9999;
		if (m_aHPListen != null)
		{
			m_aHPListen.Clear();
		}
		m_bInvincible = false;
		m_fAllMagicFailRand = 0f;
	}

	public void f_AddHPListen(int iCommand, int iHP, float fAttackLevelNum, BuffDT tBuffDT)
	{
		if (m_aHPListen == null)
		{
			m_aHPListen = new List<HPListen>();
		}
		HPListen tHPListen = new HPListen();
		tHPListen.m_fAttackLevelNum = fAttackLevelNum;
		tHPListen.m_iCommand = iCommand;
		tHPListen.m_iHP = iHP;
		tHPListen.m_BuffDT = tBuffDT;
		m_aHPListen.Add(tHPListen);
	}

	/// <summary>
	/// Removes only the first listener matching both HP and command; the buff is not compared, so
	/// of two equal entries the earlier one goes.
	/// </summary>
	public void f_RemoveHPListen(int iCommand, int iHP)
	{
		if (m_aHPListen == null)
		{
			return;
		}
		for (int i = 0; i < m_aHPListen.Count; i++)
		{
			if (m_aHPListen[i].m_iHP == iHP && m_aHPListen[i].m_iCommand == iCommand)
			{
				m_aHPListen.RemoveAt(i);
				return;
			}
		}
	}
}

public class MonsterPoolDT {
	public int m_iIndex;	//仅仅编辑器使用
	private int _iId;	//自动创建NPC的时候用于绑定NPC基础信息Id，如果是要求自动生成奖励萌榴等，那么需要在此Id备份奖励信息
	public int m_iMonsterScId;
	public int m_iBuildId;
	public int m_iExp;
	public int m_iHp;	//当前HP，这个量是最殊的，每一个副本都需要它去修正属性。
	public int m_iTmpMaxHp;//当前HP改变时，需要改变
	public int m_iTmpHp;	//当前HP改变时，需要改变
	
	public int m_iNpcIndexId;	//主索引Id
	public NpcIndexDT m_NpcIndexDT;
	public GameNpcDT m_GameNpcDT;
	public GameObject m_BuildObj; //此对象保存的建筑对象是一个模板，里面数据损坏不可用来读取信息和当做参考，它是一个临时变量。
	public GameObject m_RoleObj;	//此时模板对象，它是一个临时变量。
	public HeroExtendDataDT m_HeroExtendDataDT;
	public EM_ROLE_TYPE m_Role_Type;
	public EM_AI_TYPE m_AI_Type;
	public RoleBuff m_RoleBuff;
	public RoleMagic m_RoleMagic;
	public float m_fRebirthTime;//复活时间
	public Vector3 m_BirthPos;	//出生点
	public Vector3 m_DefendPos;	//防御点
	public PlayerState m_State;	// 0 活着  1 死 2 destroy
	private int _iUserId;
	public bool m_bIsHaveBuildParent; //增加属性判定，是否需要有一个独立atlas的物体来包含他
	public int m_iMagic1;
	public int m_iMagic2;
	public int m_iMagic3;
	public int m_iMagic4;
	public int m_iBattleIndex = -99;//怪物在战场上的脚标，用于闪电鸡重大BOSS 精英怪物编号
	public MonsterPool m_hParentMonsterPool;

	//废弃的属性，用于记录。
	public int iSortId;

	public int RandomPos;

	/// <summary>
	/// A new monster starts in the destroy state with no role or build object, and its RoleBuff and
	/// RoleMagic are built with the same id.
	/// </summary>
	public MonsterPoolDT(int iId , int iUserId)
	{
		//记录一下怪的信息
		_iId = iId;
		_iUserId = iUserId;
		//怪物的额外信息: 1)本关卡NPC受到的副本属性加成 2)是否布阵
		m_HeroExtendDataDT = new HeroExtendDataDT();
		//加载对象
		m_RoleBuff = new RoleBuff(iId);
		m_RoleMagic = new RoleMagic(iId);
		//没有加载
		m_RoleObj = null;
		m_BuildObj = null;
		//非活着的状态
		m_State = PlayerState.destroy;
		m_fRebirthTime = 0f;
		m_bIsHaveBuildParent = false;

		m_iTmpMaxHp = 0;
		m_iTmpHp = 0;

		RandomPos = 0;
		m_hParentMonsterPool = null;
	}

	public void f_SaveRoleObj(GameObject tRoleObj,RoleControl tRoleControl)
	{
		m_RoleObj = tRoleObj;
		m_RoleBuff.f_SetRoleControl(tRoleControl);
	}

	/// <summary>
	/// 一个很坑爹的东西， AddComponent会导致PrefabMonsterPoolDT的MonsterPoolDT改变，而List共享对象可以改变，引用类型无法复制
	/// </summary>
	/// <returns>The clone.</returns>
	public MonsterPoolDT Clone()
	{
		// Shallow copy first; then HeroExtendDataDT, RoleBuff and RoleMagic are replaced so buffs
		// and skills are not shared, and f_CreateMagicData fills the new skill data. Script data,
		// scene objects and m_hParentMonsterPool stay shared with the original.
		MonsterPoolDT targetMonsterPoolDT = (MonsterPoolDT)this.MemberwiseClone();
		targetMonsterPoolDT.m_HeroExtendDataDT = this.m_HeroExtendDataDT.Clone();
		targetMonsterPoolDT.m_RoleBuff = new RoleBuff(this.m_iId);
		targetMonsterPoolDT.m_RoleMagic = new RoleMagic(this.m_iId);

		RoleTools.f_CreateMagicData(targetMonsterPoolDT);
		return targetMonsterPoolDT;
	}

	public void f_SetInfor(int iId, int iUserId)
	{
		_iId = iId;
		_iUserId = iUserId;
		m_RoleBuff.f_SetInfor(iId);
		m_RoleMagic.f_SetInfor(iId);
	}

	/// <summary>
	/// Unlike f_SetInfor, leaves the owner id unchanged.
	/// </summary>
	public void f_SetId(int iId)
	{
		_iId = iId;
		m_RoleBuff.f_SetInfor(iId);
		m_RoleMagic.f_SetInfor(iId);
	}

	public int m_iId
	{
		get
		{
			return _iId;
		}
	}

	public int m_iUserId
	{
		get
		{
			return _iUserId;
		}
	}

	/// <summary>
	/// Besides storing the owner, asks the role's controller, if RoleTools finds one, to update its
	/// HP type; without a spawned role, only the id changes.
	/// </summary>
	public void f_ChangeUserId(int iUserId) {
		_iUserId = iUserId;
		RoleControl tRoleControl = RoleTools.f_GetRoleControl (this);
		if (tRoleControl != null) {
			tRoleControl.f_ChangeHPType();
		}
	}
}
