/*
 * Keeps the shared player record StaticValue.m_PlayerDT in step with login data, shop spending and
 * single-field server updates, and rebuilds the state that depends on it. ServerData2GameData
 * copies the whole login reply; later updates go one field at a time through f_ChangePlayerData,
 * which refreshes level or VIP table data where needed and then tells the UI that player info
 * changed. The money helpers change the record and then save it through ccSQLTools.
 * f_UpdateCurBattleTeam fills the current battle team pool from one of three sources, chosen by
 * map type and battle state. The level table is scanned forward to find the next level that
 * unlocks more build slots or monster boxes.
 */
using UnityEngine;

public class PlayerTools
{
    /// <summary>
    /// 预览测试数据
    /// </summary>
    public static void f_TestData()
    {
        // Writes fixed preview values without any server data; fields not listed here, such as
        // level and experience, keep whatever they already held.
        StaticValue.m_PlayerDT.m_iUserId = 1000;
        StaticValue.m_PlayerDT.m_strName = "TT存在sfj";
        StaticValue.m_PlayerDT.m_iMainCity = 100003;
        StaticValue.m_PlayerDT.m_iMoneyGame = 9999;
        StaticValue.m_PlayerDT.m_iMoneyDiamond = 9999;
        StaticValue.m_PlayerDT.m_iRelive = 100;
        StaticValue.m_PlayerDT.m_iEnergy = 100;
        StaticValue.m_PlayerDT.m_iCarryNum = 100;
    }
    /// <summary>
    /// 数据转换
    /// </summary>
    /// <param name="tCMsg_GTC_AccountLoginRelt">T CM sg_ GT c_ account login relt.</param>
    public static void ServerData2GameData(CMsg_GTC_AccountLoginRelt tCMsg_GTC_AccountLoginRelt)
    {
        StaticValue.m_PlayerDT.m_iUserId = tCMsg_GTC_AccountLoginRelt.m_sMainInfo.m_nRoleGUID;
        // The role name may carry a prefix before '@'; for "abc@Hero" the split gives
        // ["abc","Hero"] and the name becomes "Hero". With no '@' the whole string is kept, and
        // with "a@b@c" only "b" is used.
        string[] strRoleNames = tCMsg_GTC_AccountLoginRelt.m_sMainInfo.m_szRoleName.Split(new char[] { '@' });
        if (strRoleNames.Length > 1)
        {
            StaticValue.m_PlayerDT.m_strName = strRoleNames[1];
        }
        else
        {
            StaticValue.m_PlayerDT.m_strName = tCMsg_GTC_AccountLoginRelt.m_sMainInfo.m_szRoleName;
        }
        StaticValue.m_PlayerDT.m_iMainCity = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_nMapId;
        StaticValue.m_PlayerDT.m_iMoneyGame = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_nMoney;
        StaticValue.m_PlayerDT.m_iMoneyDiamond = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_nDiamond;
        StaticValue.m_PlayerDT.m_iEnergy = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_nEnergy;
        StaticValue.m_PlayerDT.m_iCarryNum = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_nCarryNum;
        StaticValue.m_PlayerDT.m_iLv = tCMsg_GTC_AccountLoginRelt.m_sMainInfo.m_nLevel;
        StaticValue.m_PlayerDT.m_iExp = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_nRoleExp;
        StaticValue.m_PlayerDT.m_iRelive = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_nReviveNum;
        StaticValue.m_PlayerDT.m_iBattleTeamId = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_nFormationId;
        StaticValue.m_PlayerDT.m_iAchievement = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_nAchievementNum;
        StaticValue.m_PlayerDT.m_iExploit = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_nExploitNum;
        StaticValue.m_PlayerDT.m_iNowExploit = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_nStandingsNum;
        StaticValue.m_PlayerDT.m_iTitle = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_nRankId;
        StaticValue.m_PlayerDT.m_iItemBagLimit = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_nItemBagLimit;
        StaticValue.m_PlayerDT.m_iBuildLimit = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_nBuildLimit;
        StaticValue.m_PlayerDT.m_iRank = tCMsg_GTC_AccountLoginRelt.m_sMainInfo.m_nLadderNum;
        StaticValue.m_PlayerDT.m_strSign = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_strSignatur;


        StaticValue.m_PlayerDT.m_nGuildId = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_nGuildId;
        StaticValue.m_PlayerDT.m_nGuildType = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_nGuildType;
        StaticValue.m_PlayerDT.m_nGuildContribution = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_nGuildContribution;
        StaticValue.m_PlayerDT.m_iGoldTimes = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_nGoldTimes;
        StaticValue.m_PlayerDT.m_iEnergyTimes = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_nEnergyTimes;
        StaticValue.m_PlayerDT.m_iVipLv = tCMsg_GTC_AccountLoginRelt.m_sMainInfo.m_nRoleVipLv;
        StaticValue.m_PlayerDT.iStudyStep = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_iStudyStep;
        StaticValue.m_PlayerDT.m_iBagExpandTimes = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_nBagExpandTimes;
        StaticValue.m_PlayerDT.m_iSignIndex = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_nSignIndex;
        StaticValue.m_PlayerDT.m_nCanGainGold = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_nCanGainGold;
        StaticValue.m_PlayerDT.m_iVipExp = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_nVipExp;
        StaticValue.m_PlayerDT.m_nClientCache1 = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_nClientCache1;
        StaticValue.m_PlayerDT.m_nClientCache2 = tCMsg_GTC_AccountLoginRelt.m_sSubInfo.m_nClientCache2;
        // Settings are loaded only after every field above has been copied into the record.
        GameSet.f_LoadGameSet();
    }
    /// <summary>
    /// 设置玩家上阵队伍
    /// </summary>
    /// <param name="iIndex">I index.</param>
    public static void f_SetBattleTeamNum(int iIndex)
    {
        //修改当前攻击怪兽,就不用修改队伍的首发顺序了
        BuildTools.f_ChangeBaseBuildAttackMonster();
        // iIndex is a position in m_BattleTeamPool, not the team id; the server call below is sent
        // the team's m_iId instead.
        StaticValue.m_PlayerDT.m_iBattleTeamId = iIndex;
        // With the socket closed the change is only saved to the local database; otherwise it goes
        // to the server with no callbacks.
        if (GloData.m_bCloseSocket)
        {
            ccSQLTools.GetInstance().f_SavePlayerInfor(StaticValue.m_PlayerDT);
        }
        else
        {
            BattleTeamDT tBattleTeamDT = StaticValue.m_BattleTeamPool.f_Get(iIndex);
            GameSocket.GetInstance().f_SetBattleTeamNum(tBattleTeamDT.m_iId,null,null);
        }
        // The current team pool is rebuilt after the id changes, so it reflects the newly chosen
        // team.
        PlayerTools.f_UpdateCurBattleTeam();
    }
    /// <summary>
    /// 获取玩家首发怪兽
    /// </summary>
    /// <returns>The cur team lead identifier.</returns>
    public static int f_GetCurTeamLeadId()
    {
        BattleTeamDT battleTeamDT = StaticValue.m_BattleTeamPool.f_Get(StaticValue.m_PlayerDT.m_iBattleTeamId);
        // Returns the Id of the first slot's NPC, or 0 when that slot is empty.
        return battleTeamDT.m_MonsterPoolDT1 != null ? battleTeamDT.m_MonsterPoolDT1.m_GameNpcDT.Id : 0;
    }
    /// <summary>
    /// 玩家当前上阵的队伍
    /// </summary>
    public static void f_UpdateCurBattleTeam()
    {
        // The pool is cleared first so each branch below fills it from scratch; every path ends
        // with the same player-info broadcast.
        StaticValue.m_BattleDT.m_CurBattleTeamHeroPool.f_Reset();

        // In the RECENT battle state on a battle map, the team is made of the defenders of the
        // player's own base build, looked up by user id.
        if(StaticValue.m_CurMapMain.f_GetMapType() == EM_MAPTYPE.BATTLEMAP && StaticValue.m_BattleDT.m_StateDT.m_iStateType== (int)EM_BATTLETYPE.RECENT)
        {
            BuildInfor tBuildInfor = StaticValue.m_BattleDT.m_DefendBuildPool.f_GetBaseBuild(StaticValue.m_PlayerDT.m_iUserId);
            if (tBuildInfor != null)
            {
                System.Collections.Generic.List<MonsterPoolDT> lMonsterPoolDT = tBuildInfor.m_hBuild.f_GetDefendMonsterList();
                int iIndex = 0;
                // Adds defenders in list order and stops after three; with five defenders only the
                // first three join, and the first becomes the current hit hero.
                foreach (MonsterPoolDT tMonsterPoolDT in lMonsterPoolDT)
                {
                    StaticValue.m_BattleDT.m_CurBattleTeamHeroPool.f_Add(tMonsterPoolDT);
                    if (iIndex == 0)
                    {
                        //当前打的怪兽
                        SceneTools.f_SetCurHitHero(tMonsterPoolDT);

                    }
                    iIndex++;
                    if(iIndex==3)
                    {
                        break;
                    }

                }

            }
            else
            {
                // Without a base build the pool stays empty and only a debug message is shown.
                MessageBox.DEBUG("招唤勇者战斗时玩家没有英雄建筑");
            }
        }
        else if (StaticValue.m_CurMapMain.f_GetMapType() == EM_MAPTYPE.BATTLEMAP && StaticValue.m_BattleDT.m_StateDT.m_iStateType == (int)EM_BATTLETYPE.ARENA)
        {
            int iIndex = 0;
            // In the arena the whole attack hero pool is added with no limit of three; the first
            // entry becomes the current hit hero.
            foreach (MonsterPoolDT tMonsterPoolDT in StaticValue.m_BattleDT.m_AttackHeroPool.f_GetAll())
            {
                StaticValue.m_BattleDT.m_CurBattleTeamHeroPool.f_Add(tMonsterPoolDT);
                if (iIndex == 0)
                {
                    //当前打的怪兽
                    SceneTools.f_SetCurHitHero(tMonsterPoolDT);
                }
                iIndex++;
            }
            if (StaticValue.m_CurMapMain.f_GetMapType() == EM_MAPTYPE.PLAYERMAP)
            {
                //修改当前攻击怪兽,就不用修改队伍的首发顺序了
                BuildTools.f_ChangeBaseBuildAttackMonster();
            }
        }
        else
        {
            // Otherwise the team comes from the player's chosen formation. Each slot is checked on
            // its own, so an empty first slot means no current hit hero is set here, while slots
            // two and three are still added in order.
            BattleTeamDT tBattleTeamDT = StaticValue.m_BattleTeamPool.f_Get(StaticValue.m_PlayerDT.m_iBattleTeamId);
            if (tBattleTeamDT.m_MonsterPoolDT1 != null)
            {            
                StaticValue.m_BattleDT.m_CurBattleTeamHeroPool.f_Add(tBattleTeamDT.m_MonsterPoolDT1);
                SceneTools.f_SetCurHitHero(tBattleTeamDT.m_MonsterPoolDT1);
            }
            if (tBattleTeamDT.m_MonsterPoolDT2 != null)
            {
                StaticValue.m_BattleDT.m_CurBattleTeamHeroPool.f_Add(tBattleTeamDT.m_MonsterPoolDT2);
            }
            if (tBattleTeamDT.m_MonsterPoolDT3 != null)
            {
                StaticValue.m_BattleDT.m_CurBattleTeamHeroPool.f_Add(tBattleTeamDT.m_MonsterPoolDT3);
            }

            // On the player map the base build's attacking monster is updated to match the new
            // lead.
            if (StaticValue.m_CurMapMain.f_GetMapType() == EM_MAPTYPE.PLAYERMAP)
            {
                //修改当前攻击怪兽,就不用修改队伍的首发顺序了
                BuildTools.f_ChangeBaseBuildAttackMonster();
            }
        }
        // Broadcast last so UI listeners read the finished pool.
        glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_PLAYERINFO_UPDATE);
    }
    /// <summary>
    /// 更改玩家游戏币
    /// </summary>
    /// <param name="iMoneyDiamond">I money diamond.</param>
    /// <param name="iMoneyGame">I money game.</param>
    public static void f_UpdateMoney(int iMoneyDiamond,int iMoneyGame)
    {
        // Sets absolute values, not deltas, and saves; note that the diamond amount is the first
        // argument.
        StaticValue.m_PlayerDT.m_iMoneyGame = iMoneyGame;
        StaticValue.m_PlayerDT.m_iMoneyDiamond = iMoneyDiamond;
        ccSQLTools.GetInstance().f_SavePlayerInfor(StaticValue.m_PlayerDT);
    }
    /// <summary>
    /// 我这里只用服务器发的就行了,读取数据库数据没意义
    /// </summary>
    /// <param name="iNum">I number.</param>
    public static void f_AddMoney(int iNum)
    {
        // Adds a signed amount with no bounds, so spending uses a negative number; 100 plus -150
        // leaves -50.
        StaticValue.m_PlayerDT.m_iMoneyGame += iNum;
        ccSQLTools.GetInstance().f_SavePlayerInfor(StaticValue.m_PlayerDT);
    }
    public static void f_AddDiamont(int iNum)
    {
        StaticValue.m_PlayerDT.m_iMoneyDiamond += iNum;
        ccSQLTools.GetInstance().f_SavePlayerInfor(StaticValue.m_PlayerDT);
    }
    public static void f_AddExploit(int iNum)
    {
        StaticValue.m_PlayerDT.m_iExploit += iNum;
        ccSQLTools.GetInstance().f_SavePlayerInfor(StaticValue.m_PlayerDT);
    }
    /// <summary>
    /// Same as the one-argument version but for both currencies; the diamond delta again comes
    /// first.
    /// </summary>
    public static void f_AddMoney(int iMoneyDiamond,int iMoneyGame)
    {
        StaticValue.m_PlayerDT.m_iMoneyGame += iMoneyGame;
        StaticValue.m_PlayerDT.m_iMoneyDiamond += iMoneyDiamond;
        ccSQLTools.GetInstance().f_SavePlayerInfor(StaticValue.m_PlayerDT);
    }
    /// <summary>
    /// 刷新商店相关价币
    /// </summary>
    /// <param name="iBuyType">I buy type.</param>
    /// <param name="iBuyPrice">I buy price.</param>
    public static void f_ShopUseMoney(int iBuyType, int iBuyPrice)
    {
        // The price is negated and passed to the matching add helper, which also saves; a GOLD
        // price of 30 becomes f_AddMoney(-30). Any other shop type changes nothing.
        if (iBuyType == (int)EM_SHOP_TYPE.GOLD)
        {
            PlayerTools.f_AddMoney(-1 * iBuyPrice);
        }
        else if (iBuyType == (int)EM_SHOP_TYPE.DIAMOND)
        {
            PlayerTools.f_AddDiamont(-1 * iBuyPrice);
        }
        else if (iBuyType == (int)EM_SHOP_TYPE.EXPLOIT)
        {
            PlayerTools.f_AddExploit(-1 * iBuyPrice);
        }
    }
    /// <summary>
    /// 修改玩家核心数据，自动刷新
    /// </summary>
    /// <param name="tChangeRoleDataType">T change role data type.</param>
    /// <param name="nValues">N values.</param>
    public static void f_ChangePlayerData(eChangeRoleDataType tChangeRoleDataType,int nValues)
    {
        // Placeholder old level; only the eLevel case reads and overwrites it.
        int nOldLv = -99;
        string strOutHint = tChangeRoleDataType.ToString();
        switch (tChangeRoleDataType)
        {
            case eChangeRoleDataType.eExp:
                // Setting experience does not change the level; f_UpdateLevel only refreshes the
                // values taken from the current level row.
                StaticValue.m_PlayerDT.m_iExp = nValues;
                f_UpdateLevel();
                break;
            case eChangeRoleDataType.eLevel:
                nOldLv = StaticValue.m_PlayerDT.m_iLv;
                StaticValue.m_PlayerDT.m_iLv = nValues;
                f_UpdateLevel();
                // The payload is "old#new", so going from level 4 to 5 sends "4#5".
                glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_PLAYLEVELUP, nOldLv + "#" + nValues);
                break;
            case eChangeRoleDataType.eDiamond:
                StaticValue.m_PlayerDT.m_iMoneyDiamond = nValues;
                break;
            case eChangeRoleDataType.eMoney:
                StaticValue.m_PlayerDT.m_iMoneyGame = nValues;
                break;
            case eChangeRoleDataType.eMapId:
                StaticValue.m_PlayerDT.m_iMainCity = nValues;
                break;
            case eChangeRoleDataType.eEnergy:
                StaticValue.m_PlayerDT.m_iEnergy = nValues;
                break;
            case eChangeRoleDataType.eCarryNum:
                StaticValue.m_PlayerDT.m_iCarryNum = nValues;
                break;
            case eChangeRoleDataType.eItemBagLimit:
                StaticValue.m_PlayerDT.m_iItemBagLimit = nValues;
                break;
            case eChangeRoleDataType.eBuildLimit:
                StaticValue.m_PlayerDT.m_iBuildLimit = nValues;
                break;
            case eChangeRoleDataType.eReviveNum:
                StaticValue.m_PlayerDT.m_iRelive = nValues;
                break;
            case eChangeRoleDataType.eFormationId:
                // The server sends a formation id, which is turned into a pool index, the form
                // f_SetBattleTeamNum and f_GetCurTeamLeadId use with f_Get.
                StaticValue.m_PlayerDT.m_iBattleTeamId = StaticValue.m_BattleTeamPool.f_GetIndex(nValues);
                break;
            case eChangeRoleDataType.eAchievementNum:
                StaticValue.m_PlayerDT.m_iAchievement = nValues;
                break;
            case eChangeRoleDataType.eExploitNum:
                StaticValue.m_PlayerDT.m_iExploit = nValues;
                break;
            case eChangeRoleDataType.eStandingsNum:
                StaticValue.m_PlayerDT.m_iNowExploit = nValues;
                break;
            case eChangeRoleDataType.eRankId:
                StaticValue.m_PlayerDT.m_iTitle = nValues;
                break;
            case eChangeRoleDataType.eLadderNum:
                StaticValue.m_PlayerDT.m_iRank = nValues;
                break;
            case eChangeRoleDataType.eGuildId:
                StaticValue.m_PlayerDT.m_nGuildId = nValues;
                // A guild id of 0 means leaving the guild, so type and contribution are reset too.
                if(StaticValue.m_PlayerDT.m_nGuildId==0)
                {
                    StaticValue.m_PlayerDT.m_nGuildType = 0;
                    StaticValue.m_PlayerDT.m_nGuildContribution = 0;
                }
                break;
            case eChangeRoleDataType.eGuildType:
                StaticValue.m_PlayerDT.m_nGuildType = nValues;
                break;
            case eChangeRoleDataType.eGuildContribution:
                StaticValue.m_PlayerDT.m_nGuildContribution = nValues;
                break;
            case eChangeRoleDataType.eEnergyTimes:
                StaticValue.m_PlayerDT.m_iEnergyTimes = nValues;
                break;
            case eChangeRoleDataType.eGoldTimes:
                StaticValue.m_PlayerDT.m_iGoldTimes = nValues;
                break;
            case eChangeRoleDataType.eVipLevel:
                StaticValue.m_PlayerDT.m_iVipLv = nValues;
                // Reloads the VIP table row for the new VIP level.
                f_UpdateVipLv();
                break;
            case eChangeRoleDataType.eNewBieGuideStep:
                StaticValue.m_PlayerDT.iStudyStep = nValues;
                break;
            case eChangeRoleDataType.eBagExpandTimes:
                StaticValue.m_PlayerDT.m_iBagExpandTimes = nValues;
                break;
            case eChangeRoleDataType.eSignIndex:
                StaticValue.m_PlayerDT.m_iSignIndex = nValues;
                //UpdateGetSignUpInfo时 判断玩家是否已转动过，若未转动则开启转盘
                GameGloHintDT GloHintDT = new GameGloHintDT(UIHintMsgType.HintSignUp);
                glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_MSGHINT_OPEN, GloHintDT);
                break;
            case eChangeRoleDataType.eCanGainGold:
                StaticValue.m_PlayerDT.m_nCanGainGold = nValues;
                break;
            case eChangeRoleDataType.eVipExp:
                StaticValue.m_PlayerDT.m_iVipExp = nValues;
                break;
            default:
                // Unknown types return early, so no player-info broadcast is sent for them.
                return;
        }
        // Every handled field change ends here, so UI listeners refresh once per call.
        glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_PLAYERINFO_UPDATE);
    }
    /// <summary>
    /// 检测是否升级
    /// </summary>
    public static void f_UpdateLevel()
    {
        // Loads the table row for the current level and overwrites revive count, build limit,
        // next-level experience and energy cap from it, replacing any values the server sent
        // earlier.
        PlayerLvDT tPlayerLvDT = glo_Main.GetInstance().m_SC_Pool.m_PlayerLvSC.f_Get(StaticValue.m_PlayerDT.m_iLv);
        StaticValue.m_PlayerDT.m_iRelive = tPlayerLvDT.Relive;
        StaticValue.m_PlayerDT.m_iBuildLimit = tPlayerLvDT.BuildLimit;
        StaticValue.m_PlayerDT.m_iUpLevelExp = tPlayerLvDT.UpLvExp;
        StaticValue.m_PlayerDT.m_iEnergyMax = tPlayerLvDT.EnargyPoint;
        StaticValue.m_PlayerDT.m_PlayerLvDT = tPlayerLvDT;


        // Walks every level from 1 to the current one and saves each id from the row's
        // ';'-separated AwardStateId; at level 3 the ids of levels 1, 2 and 3 are all saved on
        // every call. Levels with no row are skipped.
        for (int i = 1; i <= StaticValue.m_PlayerDT.m_iLv;i++ )
        {
            tPlayerLvDT = glo_Main.GetInstance().m_SC_Pool.m_PlayerLvSC.f_Get(i);
            if (tPlayerLvDT != null)
            {
                int[] iStateIds = ccMath.f_String2ArrayInt(tPlayerLvDT.AwardStateId,";");
                for (int j = 0; j < iStateIds.Length; j++)
                {
                    StaticValue.m_StatePool.f_SaveForPlayerLvData(iStateIds[j]);
                }
            }
        }
        // At the maximum level, listeners are told that building is not available.
        if (StaticValue.m_PlayerDT.m_iLv ==GloData.glo_PlayerMaxLv)
        {
            glo_Main.GetInstance().m_GameMessagePool.f_Broadcast(MessageDef.CANBUILDING, false);
        }
    }
    public static void f_UpdateVipLv()
    {
        StaticValue.m_PlayerDT.m_VipLvDT = glo_Main.GetInstance().m_SC_Pool.m_VipLvSC.f_Get(StaticValue.m_PlayerDT.m_iVipLv);
    }
    /// <summary>
    /// 检测下一级是否可以放怪兽
    /// </summary>
    /// <returns>The check next lv for add build.</returns>
    public static int f_CheckNextLvForAddBuild()
    {
        // Returns the first level above the current one whose BuildLimit is higher than the
        // current level's. If level 5 allows 3, level 6 allows 3 and level 7 allows 4, the result
        // is 7; 0 means no higher level raises the limit.
        int iNextLv = 0;
        PlayerLvDT tPlayerLvDT = glo_Main.GetInstance().m_SC_Pool.m_PlayerLvSC.f_Get(StaticValue.m_PlayerDT.m_iLv);
        int iBuildLimit = tPlayerLvDT.BuildLimit;
        int iNewLv = StaticValue.m_PlayerDT.m_iLv + 1;
        tPlayerLvDT = glo_Main.GetInstance().m_SC_Pool.m_PlayerLvSC.f_Get(iNewLv);
        // The scan stops at the first level with no table row, so a gap in the table ends the
        // search early.
        while (tPlayerLvDT != null)
        {
            if (tPlayerLvDT.BuildLimit > iBuildLimit)
            {
                iNextLv = iNewLv;
                return iNextLv;
            }
            iNewLv++;
            tPlayerLvDT = glo_Main.GetInstance().m_SC_Pool.m_PlayerLvSC.f_Get(iNewLv);
        }
        return iNextLv;
    }
    /// <summary>
    /// 检测怪兽兔子洞格子数
    /// </summary>
    /// <returns>The check next lv for add monster.</returns>
    public static int f_CheckNextLvForAddMonster(int boxIndex)
    {
        // Finds the first level above the current one whose MonsterBoxLimit exceeds boxIndex,
        // returning 0 if the table runs out; the current level's own limit is not checked.
        int iNextLv = 0;
        int iNewLv = StaticValue.m_PlayerDT.m_iLv + 1;
        PlayerLvDT tPlayerLvDT = glo_Main.GetInstance().m_SC_Pool.m_PlayerLvSC.f_Get(iNewLv);
        while (tPlayerLvDT != null)
        {
            if (tPlayerLvDT.MonsterBoxLimit > boxIndex)
            {
                iNextLv = iNewLv;
                return iNextLv;
            }
            iNewLv++;
            tPlayerLvDT = glo_Main.GetInstance().m_SC_Pool.m_PlayerLvSC.f_Get(iNewLv);
        }
        return iNextLv;
    }
    /// <summary>
    /// 检测新手保护模式
    /// </summary>
    /// <returns><c>true</c>, if new bie mode state was checked, <c>false</c> otherwise.</returns>
    public static bool f_CheckNoobModeState()
    {
        // With the socket closed both noob and weak modes count as off, whatever the cache holds.
        if(GloData.m_bCloseSocket)
        {
            return false;
        }
        return UIValueCache.m_bIsNeedNoobMode;
    }
    /// <summary>
    /// 检测弱怪模式
    /// </summary>
    /// <returns><c>true</c>, if weak mode state was checked, <c>false</c> otherwise.</returns>
    public static bool f_CheckWeakModeState()
    {
        if (GloData.m_bCloseSocket)
        {
            return false;
        }
        return UIValueCache.m_bIsWeakMode;
    }
    /// <summary>
    /// 检测游戏中第一次注册的处理
    /// </summary>
    /// <returns><c>true</c>, if and open first movie was checked, <c>false</c> otherwise.</returns>
    public static bool f_CheckAndOpenFirstMovie()
    {
        // A name that still contains this default marker means the role has not been renamed since
        // registration.
        int iIndex = StaticValue.m_PlayerDT.m_strName.IndexOf("魔王新人");
        if (iIndex != -1)
        {
            // The intro battle starts only while the first-registration sign reads 0, and
            // f_UnSetFirstReg then marks it as done.
            if(f_IsSetFirstReg())
            {
                StateDT tStateDT = glo_Main.GetInstance().m_SC_Pool.m_StateSC.f_Get(111000);
                GameMain.GetInstance().f_BtnStartBattle(tStateDT, null, null);
                f_UnSetFirstReg();
                return true;
            }
            return false;
        }
        return false;
    }
    public static bool f_CheckAndChangeRoleName(GameObject obj)
    {
        int iIndex = StaticValue.m_PlayerDT.m_strName.IndexOf("魔王新人");
        if (iIndex != -1)
        {
            // The rename window opens whenever the default marker is still in the name; the caller
            // gets true in that case.
            f_OpenChangeRoleName(obj);
            return true;
        }
        return false;
    }
    public static void f_OpenChangeRoleName(GameObject obj)
    {
        // Copies the given prefab under the UI root found by name and resets its local position
        // and scale; if no object has that name, GameObject.Find returns null and the parent
        // assignment throws.
        GameObject tGameObject = Object.Instantiate(obj) as GameObject;
        tGameObject.transform.parent = GameObject.Find("UI Root (2D)").transform;
        tGameObject.transform.localPosition = Vector3.zero;
        tGameObject.transform.localScale = Vector3.one;
    }
    /// <summary>
    /// 刷新当前复活次数
    /// </summary>
    /// <param name="i">The index.</param>
    public static void f_AddRelive(int i)
    {
        // Unlike the money helpers, this change is not saved to the database.
        StaticValue.m_PlayerDT.m_iRelive += i;
    }
    /// <summary>
    /// 保存新手指引
    /// </summary>
    /// <param name="iStep">I step.</param>
    public static void f_SaveStudyStep(int iStep)
    {
        // Only the in-memory record changes here; no save call follows.
        StaticValue.m_PlayerDT.iStudyStep = iStep;
    }
    /// <summary>
    /// 标记新用户注册
    /// </summary>
    public static void f_SetFirstReg()
    {
        StaticValue.m_PlayerDT.m_bFirstReg = true;
    }
    public static void f_UnSetFirstReg()
    {
        // Packs two settings into one number: 100 plus ten times the weak-monster sign plus the
        // weak-difficulty sign, so signs 1 and 0 give 110. The result is then sent through
        // f_SaveCatchData.
        StaticValue.m_PlayerDT.m_nClientCache2 = 100 + 10* GameSet.f_ReadWeakMonsterModeSign()+ GameSet.f_ReadWeakDifficalModeSign();
        StaticValue.m_PlayerDT.m_bFirstReg = false;
        GameSocket.GetInstance().f_SaveCatchData();
    }

    public static bool f_IsSetFirstReg()
    {
        // A first-registration sign of 0 is the only value that counts as a first registration.
        int iFirstSign = GameSet.f_ReadFirstRegSign();
        if (iFirstSign == 0)
        {
            return true;
        }
        return false;
    }
}
