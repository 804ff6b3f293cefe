/*
 * Holds the state of one battle: which side the player plays, the stage data and its optional NPC
 * and player buffs, and separate pools for defending buildings, NPCs and heroes, for the attacking
 * side's heroes and monsters, for friendly monsters and builds, and for the current team.
 * BattleTools reads and fills the instance reached through StaticValue.m_BattleDT.
 */
using UnityEngine;

public class BattleDT{

	//进攻方还是防守方
	public EM_PLAYER_BATTLE_ROLE m_iPlayerIsDef_Act;

	//战场状态
	public StateDT m_StateDT;

    //战场NPCBUFF
    public BuffDT m_NpcBuffDT;

    //战场Buff
    public BuffDT m_PlayerBuffDT;

	//敌方建筑池
	public BuildPool m_DefendBuildPool;

	//敌方NPC池
	public NpcMonsterPool m_DefendNpcMonsterPool;
	
	//敌方英雄池
	public HeroPool m_DefendHeroPool;

	//我方英雄池
	public HeroPool m_AttackHeroPool;

	//我方NPC池
	public MonsterPool m_AttackMonsterPool;
	
	//我方友军的NPC
	public MonsterPool m_AttackFriendMonsterPool;

	//我方友军的战术
	public BuildPool m_AttackFriendBuildPool;

	//当前战斗阵容
	public HeroPool m_CurBattleTeamHeroPool;

	//测试用的
	public MonsterPoolDT m_Battle_MonsterPoolDT;

	//战道中的战友
	public int m_iBattleFriendNpcId;
	public int m_iBattleFriendUserId;

	//战斗后得到的金钱数
	public int m_iDieMoney;
	
	/// <summary>
	/// The eight pools are created here, each with false. m_StateDT, both BuffDT fields and
	/// m_Battle_MonsterPoolDT stay null until other code assigns them; BattleTools.f_NewBattle sets
	/// the state and the buffs.
	/// </summary>
	public BattleDT(){
		m_DefendBuildPool = new BuildPool(false);
		m_DefendNpcMonsterPool = new NpcMonsterPool(false);
		m_DefendHeroPool = new HeroPool(false);
		m_AttackHeroPool = new HeroPool(false);
		m_AttackMonsterPool = new MonsterPool(false);
		m_CurBattleTeamHeroPool = new HeroPool(false);
		m_AttackFriendMonsterPool = new MonsterPool(false);
		m_AttackFriendBuildPool = new BuildPool(false);
	}
	
}
