/*
 * Holds helper heroes offered for battle in two lists, friends and strangers, chosen by whether
 * the owner is in StaticValue.m_FriendPool. f_Get answers from these lists, or clears them and
 * asks the server through GameSocket, keeping the handler in a static field. f_AddHelpHero fills
 * the lists from a reply and, when called with iNum 0, re-enters f_Get with bFresh set so the
 * stored handler gets the result. f_Use takes a chosen helper out, and Load fills the friend list
 * from local SQLite rows.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using UnityEngine;
using ccU3DEngine;

public class HelpMonsterPool
{
	/// <summary>
	/// Static, so the handler from the latest f_Get survives until f_AddHelpHero delivers to it.
	/// </summary>
	private static ccCallback CallBack_HelpMonster = null;

	public int m_iLastUseUserId;
	
	protected List<MonsterPoolDT> m_FriendList = new List<MonsterPoolDT>();
	protected List<MonsterPoolDT> m_OtherList = new List<MonsterPoolDT>();

	public HelpMonsterPool()
	{

	}

	private void Load()
	{
		ccSQLTools.GetInstance().f_LoadHelpHeroPool(LoadMonsterPool);
	}

	/// <summary>
	/// Each node becomes a defending hero with the owner's equipment, skills and full HP, and is
	/// appended to one of the lists. Nothing is cleared here, so helpers pile up until f_Get clears
	/// them. A null aData adds nothing but still allows the iNum 0 delivery.
	/// </summary>
	public void f_AddHelpHero(int iNum, System.Collections.ArrayList aData)
	{
		MessageBox.DEBUG("8*8收到协助好友 " + iNum, 0);
		int Friendcount = 0;
		int otherCount = 0;
		if (aData != null)
		{
			foreach (sNpcNode networkMsg in aData)
			{
				sNpc sNpc = networkMsg.m_npc;
				
				int iHelpHeroId = sNpc.m_id;
				int iUserId = sNpc.m_owner_id;
				MonsterPoolDT monster = new MonsterPoolDT(iHelpHeroId, iUserId);
				monster.m_iMonsterScId = sNpc.m_template_id;
				int iNpcIndexId = RoleTools.f_GetNpcSCId2NpcIndexId(sNpc.m_template_id);
				monster.m_iNpcIndexId = iNpcIndexId;
				monster.m_iBuildId = sNpc.m_owner_build_id;
				monster.m_iExp = sNpc.m_exp;
				monster.m_iHp = monster.m_iHp;
				monster.m_iMagic1 = sNpc.m_Skill_1;
				monster.m_iMagic2 = sNpc.m_Skill_2;
				monster.m_iMagic3 = sNpc.m_Skill_3;
				monster.m_iMagic4 = sNpc.m_Skill_4;
				monster.m_GameNpcDT = glo_Main.GetInstance().m_SC_Pool.m_NpcSC.f_Get(monster.m_iMonsterScId);
				monster.m_NpcIndexDT = glo_Main.GetInstance().m_SC_Pool.m_NpcIndexSC.f_Get(monster.m_iNpcIndexId);
				if (monster.m_NpcIndexDT == null)
				{
					MessageBox.ASSERT("无法查找Npc角色对应的主索引脚本 iId:"+iHelpHeroId+" - m_iMonsterScId "+monster.m_iMonsterScId);
				}
				
				EM_ROLE_TYPE iRoleType = EM_ROLE_TYPE.HERO;
				monster.m_Role_Type = iRoleType;
				monster.m_AI_Type = EM_AI_TYPE.DEFEND;
				if (iRoleType == EM_ROLE_TYPE.HERO)
				{
					monster.m_HeroExtendDataDT.m_iHP = sNpc.m_add_hp;
					monster.m_HeroExtendDataDT.m_iFP = sNpc.m_add_attack_num;
					monster.m_HeroExtendDataDT.m_iIsSet = 0;
					monster.m_HeroExtendDataDT.m_iX = 0;
					monster.m_HeroExtendDataDT.m_iY = 0;
					monster.m_HeroExtendDataDT.m_iZ = 0;
					monster.m_HeroExtendDataDT.m_iEquipmentKeyId = sNpc.m_equip_id;
					UpdateEquipment(ref monster);
				}
				RoleTools.f_CreateMagicData(monster);
				RoleTools.f_FullHP(monster);

				// For example, a node owned by user 42 joins m_FriendList only if
				// m_FriendPool.f_Get(42) is not null.
				if (StaticValue.m_FriendPool.f_Get(iUserId) == null)
				{
					otherCount++;
					m_OtherList.Add(monster);
				}
				else
				{
					Friendcount++;
					m_FriendList.Add(monster);
				}
			}
		}
		MessageBox.DEBUG("8*8收到协助好友 好友:"+ Friendcount + " 陌生人:" + otherCount, 0);
		if (iNum == 0)
		{
			if (CallBack_HelpMonster != null)
			{
				f_Get(CallBack_HelpMonster, null, true);
				// Cleared only after f_Get returns, because f_Get reassigns it; a later iNum 0
				// call then finds no handler and delivers nothing.
				CallBack_HelpMonster = null;
			}
		}
	}

	//刷新装备属性
	private void UpdateEquipment(ref MonsterPoolDT tMonsterPoolDT)
	{
		// A positive key id is passed with the helper's id to m_GoodsPool.f_SetUse, and its return
		// is used as the equipment type id for the goods script lookup; zero or less clears all
		// three equipment fields.
		if (tMonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentKeyId > 0)
		{
			tMonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentId = StaticValue.m_GoodsPool.f_SetUse(tMonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentKeyId, tMonsterPoolDT.m_iId);
			tMonsterPoolDT.m_HeroExtendDataDT.m_EquipmentGoodDT = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(tMonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentId);
		}
		else
		{
			tMonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentId = 0;
			tMonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentKeyId = 0;
			tMonsterPoolDT.m_HeroExtendDataDT.m_EquipmentGoodDT = null;
		}
		
	}
	/// <summary>
	/// Each row becomes a defending hero owned by the current player and always goes to the friend
	/// list. A stored npc index of zero or less is derived from the monster script id, and the
	/// equipment type id is read as stored, without f_SetUse.
	/// </summary>
	private bool LoadMonsterPool(SqliteDataReader sqReader)
	{
		int m_iId = sqReader.GetInt32(sqReader.GetOrdinal("iId"));
		int m_iUserId = StaticValue.m_PlayerDT.m_iUserId;
		MonsterPoolDT monster = new MonsterPoolDT(m_iId, m_iUserId);
		monster.m_iMonsterScId = sqReader.GetInt32(sqReader.GetOrdinal("iMonsterScId"));
		monster.m_iNpcIndexId = sqReader.GetInt32(sqReader.GetOrdinal("iNpcIndexId"));
		monster.m_iBuildId = sqReader.GetInt32(sqReader.GetOrdinal("iBuildId"));
		monster.m_iExp = sqReader.GetInt32(sqReader.GetOrdinal("iExp"));
		monster.m_iHp = sqReader.GetInt32(sqReader.GetOrdinal("iHp"));
		monster.m_iMagic1 = sqReader.GetInt32(sqReader.GetOrdinal("iMagic1"));
		monster.m_iMagic2 = sqReader.GetInt32(sqReader.GetOrdinal("iMagic2"));
		monster.m_iMagic3 = sqReader.GetInt32(sqReader.GetOrdinal("iMagic3"));
		monster.m_iMagic4 = sqReader.GetInt32(sqReader.GetOrdinal("iMagic4"));
		monster.m_GameNpcDT = glo_Main.GetInstance().m_SC_Pool.m_NpcSC.f_Get(monster.m_iMonsterScId);
		if (monster.m_iNpcIndexId <= 0)
		{
			int iNpcIndexId = RoleTools.f_GetNpcSCId2NpcIndexId(monster.m_iMonsterScId);
			monster.m_iNpcIndexId = iNpcIndexId;
		}
		monster.m_NpcIndexDT = glo_Main.GetInstance().m_SC_Pool.m_NpcIndexSC.f_Get(monster.m_iNpcIndexId);
		if (monster.m_NpcIndexDT == null)
		{
			MessageBox.ASSERT("无法查找Npc角色对应的主索引脚本 iId:"+m_iId+" - m_iMonsterScId "+monster.m_iMonsterScId);
		}
		monster.m_Role_Type = EM_ROLE_TYPE.HERO;
		monster.m_AI_Type = EM_AI_TYPE.DEFEND;
		monster.m_HeroExtendDataDT.m_iHP = sqReader.GetInt32(sqReader.GetOrdinal("iExtendHP"));
		monster.m_HeroExtendDataDT.m_iFP = sqReader.GetInt32(sqReader.GetOrdinal("iExtendFP"));
		monster.m_HeroExtendDataDT.m_iEquipmentId = sqReader.GetInt32(sqReader.GetOrdinal("iEquipmentId"));
		monster.m_HeroExtendDataDT.m_iIsSet = sqReader.GetInt32(sqReader.GetOrdinal("iIsSet"));
		monster.m_HeroExtendDataDT.m_iX = sqReader.GetInt32(sqReader.GetOrdinal("iX"));
		monster.m_HeroExtendDataDT.m_iY = sqReader.GetInt32(sqReader.GetOrdinal("iY"));
		monster.m_HeroExtendDataDT.m_iZ = sqReader.GetInt32(sqReader.GetOrdinal("iZ"));
		monster.m_HeroExtendDataDT.m_EquipmentGoodDT = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(monster.m_HeroExtendDataDT.m_iEquipmentId);
		RoleTools.f_CreateMagicData(monster);
		RoleTools.f_FullHP(monster);
		
		m_FriendList.Add(monster);
		return true;
	}

	public void f_Get(ccCallback handler, UnityEngine.Object pParent = null, bool bFresh = false)
	{
		int iTotal = 0;
		List<MonsterPoolDT> ResultList = new List<MonsterPoolDT> ();

		CallBack_HelpMonster = handler;

		iTotal = m_FriendList.Count;
		iTotal += m_OtherList.Count;
		MessageBox.DEBUG("可用协助好友 " + m_FriendList.Count + " >> " + m_OtherList.Count);
		// && binds tighter than ||, so without bFresh the cache is used only with more than two
		// strangers; for example, 2 strangers and 5 friends triggers a new request, while 3
		// strangers and 0 friends does not.
		if (bFresh || m_OtherList.Count > 2 && iTotal >= 2) //刚收到的回复: 有几个用几个
		{
			// Both sorts ignore the items and return random values from ccMath.f_GetRand, so which
			// strangers land in the first two slots can vary.
			m_OtherList.Sort(delegate(MonsterPoolDT a, MonsterPoolDT b) {
				return  ccMath.f_GetRand(-1,1);
			});
			m_OtherList.Sort(delegate(MonsterPoolDT a, MonsterPoolDT b) {
				return  ccMath.f_GetRand(-1,1);
			});
			// Takes at most two strangers, then at most eight friends, so the handler gets up to
			// ten entries, with nulls skipped.
			for (int i=0; i<2; ++i )
			{
				if (i >= m_OtherList.Count)
				{
					break;
				}
				var tMonsterPoolDT = m_OtherList[i];
				if (tMonsterPoolDT != null)
				{
					ResultList.Add(tMonsterPoolDT);
				}
			}
			for (int i=0; i<8; i++)
			{
				if (i >= m_FriendList.Count)
				{
					break;
				}
				var tMonsterPoolDT = m_FriendList[i];
				if (tMonsterPoolDT != null)
				{
					ResultList.Add(tMonsterPoolDT);
				}
			}
			handler(ResultList);
		}
		else
		{

			// With GloData.m_bCloseSocket set, the handler gets an empty list and the cached lists
			// are kept.
			if (GloData.m_bCloseSocket)
			{
				handler(ResultList);
			}
			else
			{
				m_OtherList.Clear();
				m_FriendList.Clear();
				MessageBox.DEBUG("请求好友");
				GameSocket.GetInstance().f_HelpMonster();
			}
		}
	}

	/// <summary>
	/// The owner's friend status picks the list to search. The first helper with that id is
	/// removed, and with no match nothing changes, including m_iLastUseUserId.
	/// </summary>
	public void f_Use(int iNpcId, int iUserId)
	{
		if (StaticValue.m_FriendPool.f_Get(iUserId) == null)
		{
			for (int i = 0; i < m_OtherList.Count; i++)
			{
				MonsterPoolDT tMonsterPoolDT = m_OtherList[i];
				if (iNpcId == tMonsterPoolDT.m_iId)
				{
					m_iLastUseUserId = iUserId;
					m_OtherList.RemoveAt(i);
					return;
				}
			}
		}
		else
		{
			for (int i = 0; i < m_FriendList.Count; i++)
			{
				MonsterPoolDT tMonsterPoolDT = m_FriendList[i];
				if (iNpcId == tMonsterPoolDT.m_iId)
				{
					m_iLastUseUserId = iUserId;
					m_FriendList.RemoveAt(i);
					return;
				}
			}
		}
	}
}
