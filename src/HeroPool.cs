/*
 * Loads hero records from local SQLite through the inherited LoadMonsterPool; on birth, each
 * monster in the inherited list is spawned as an attacking hero at the map's start position, gets
 * its buffs reset and its skill cooldowns set full, and is then paused.
 */
using UnityEngine;
using ccU3DEngine;
using Mono.Data.Sqlite;

/// <summary>
/// 仅仅存储英雄
/// </summary>
public class HeroPool : MonsterPool
{
	public HeroPool(bool bSave) : base(bSave)
	{
	}

	public override void f_Load()
	{
		ccSQLTools.GetInstance().f_LoadMonsterHeroPool(EM_ROLE_TYPE.HERO, LoadMonsterPool);
	}

	public override void f_Birth()
	{
		foreach(var monster in m_List)
		{
			monster.m_AI_Type = EM_AI_TYPE.ATTACK;
			monster.m_Role_Type = EM_ROLE_TYPE.HERO;
			UnityEngine.Vector3 tVector3 = StaticValue.m_CurMapMain.f_GetStartPos();
			GameObject RoleObj = RoleTools.f_CreateRole(tVector3,tVector3,false,monster,null);
			monster.m_RoleBuff.f_Reset();
			monster.m_RoleMagic.f_ResetAllMagicCDTimeFull(RoleTools.f_GetRoleControl(monster));

			//强制暂停
			RoleTools.f_GetRoleControl(monster).OnPauseGame();

		}
	}
}
