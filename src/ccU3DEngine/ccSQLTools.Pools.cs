// ccSQLTools 里存各池数据类 (MonsterPoolDT, BuildInfor, BattleTeamDT, PlayerDT) 的部分; 表的说明见 ccSQLTools.cs
public partial class ccSQLTools
{
    #region 怪与英雄
    public void f_SaveMonsterInfor(MonsterPoolDT tMonsterPoolDT)
    {
        SaveNpc(tMonsterPoolDT, EM_ROLE_TYPE.MONSTER);
    }

    public void f_SaveHeroInfor(MonsterPoolDT tMonsterPoolDT)
    {
        SaveNpc(tMonsterPoolDT, EM_ROLE_TYPE.HERO);
    }

    /// <summary>
    /// Heroes and monsters share the Npc table and are told apart by iRoleType; INSERT OR REPLACE
    /// overwrites the row whose key conflicts, so a save doubles as an update. t.m_HeroExtendDataDT
    /// must be non-null, because its fields are read for the extended columns.
    /// </summary>
    void SaveNpc(MonsterPoolDT t, EM_ROLE_TYPE tType)
    {
        HeroExtendDataDT e = t.m_HeroExtendDataDT;
        Exec("INSERT OR REPLACE INTO Npc (iId, iRoleType, iMonsterScId, iNpcIndexId, iBuildId, iExp, iHp, iMagic1, iMagic2, iMagic3, iMagic4, iExtendHP, iExtendFP, iEquipmentId, iIsSet, iX, iY, iZ) VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}, {11}, {12}, {13}, {14}, {15}, {16}, {17})",
            t.m_iId, (int)tType, t.m_iMonsterScId, t.m_iNpcIndexId, t.m_iBuildId, t.m_iExp, t.m_iHp, t.m_iMagic1, t.m_iMagic2, t.m_iMagic3, t.m_iMagic4,
            e.m_iHP, e.m_iFP, e.m_iEquipmentId, e.m_iIsSet, e.m_iX, e.m_iY, e.m_iZ);
    }
    #endregion

    #region 建筑
    public void f_SaveBuileInfor(BuildInfor t)
    {
        // The enum m_BuildMonsterType is stored as its int value in the iSelNpcType column.
        Exec("INSERT OR REPLACE INTO Build (BuildId, BuildTypeId, iExp, iMapBuildId, iSelNpcType, iHp, iCurSelNpcId, iDefendX, iDefendY, iDefendZ, iX, iY, iZ) VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}, {11}, {12})",
            t.m_iBuildId, t.m_BuildTypeId, t.iExp, t.m_iMapBuildId, (int)t.m_BuildMonsterType, t.iHp, t.iCurSelAttackNpcId,
            t.m_MonsterDefendPos.x, t.m_MonsterDefendPos.y, t.m_MonsterDefendPos.z, t.m_vPos.x, t.m_vPos.y, t.m_vPos.z);
    }

    // 建筑拆回空位: 不再存
    public void f_UnBuildingBuild(BuildInfor t)
    {
        // The row is deleted by BuildId, and an Id with no row changes nothing.
        Exec("DELETE FROM Build WHERE BuildId = {0}", t.m_iBuildId);
    }
    #endregion

    #region 队伍与玩家
    public void f_SaveBattleTeam(BattleTeamDT t)
    {
        // There are 19 values in column order: the team Id, three role slots, twelve monster slots
        // and three goods slots.
        object[] aArg = new object[19];
        aArg[0] = t.m_iId;
        aArg[1] = NpcId(t.m_MonsterPoolDT1);
        aArg[2] = NpcId(t.m_MonsterPoolDT2);
        aArg[3] = NpcId(t.m_MonsterPoolDT3);
        for (int i = 0; i < 12; i++)
        {
            // A list shorter than 12 fills the rest with 0; for example, five monsters leave
            // iMonster6 to iMonster12 as 0. Entries past the twelfth are not saved.
            aArg[4 + i] = i < t.m_aMonsterList.Count ? NpcId((MonsterPoolDT)t.m_aMonsterList[i]) : 0;
        }
        aArg[16] = GoodsId(t.tGoodsPoolDT1);
        aArg[17] = GoodsId(t.tGoodsPoolDT2);
        aArg[18] = GoodsId(t.tGoodsPoolDT3);
        Exec("INSERT OR REPLACE INTO BattleTeam (iId, iRoleId1, iRoleId2, iRoleId3, iMonster1, iMonster2, iMonster3, iMonster4, iMonster5, iMonster6, iMonster7, iMonster8, iMonster9, iMonster10, iMonster11, iMonster12, iGoods1, iGoods2, iGoods3) VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}, {11}, {12}, {13}, {14}, {15}, {16}, {17}, {18})", aArg);
    }

    static int NpcId(MonsterPoolDT t)
    {
        // An empty slot is stored as 0.
        return t != null ? t.m_iId : 0;
    }

    static int GoodsId(GoodsPoolDT t)
    {
        return t != null ? t.m_iId : 0;
    }

    public void f_SavePlayerInfor(PlayerDT t)
    {
        // The team Id the player uses is saved together with the player row.
        Exec("INSERT OR REPLACE INTO Player (iUserId, strName, iLv, iExp, iMoneyGame, iMoneyDiamond, iExploit, iBattleTeamId) VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7})",
            t.m_iUserId, t.m_strName, t.m_iLv, t.m_iExp, t.m_iMoneyGame, t.m_iMoneyDiamond, t.m_iExploit, t.m_iBattleTeamId);
    }
    #endregion
}
