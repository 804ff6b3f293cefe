// 替身: 游戏服务器对主城请求的回答 (不是重写的服务器): 起名与改名, 建造/移动/拆除/升级/进阶建筑, 收取产出, 召唤怪物, 客户端标记.
// 每个回答都由请求, 帐号和 data/sc 的 BuildSC, MapSC, PlayerLvSC, NpcIndexSC 算出.
using System;
using System.Collections.Generic;
using ccU3DEngine;

namespace StandInServer
{
    public partial class GameWorld
    {
        int m_iNextName = 1;

        #region 名字与客户端标记
        // CTG_RequestRandName: 帐号名加一个序号, 别的角色没用过的
        [Request(SocketCommand.CTG_RequestRandName)]
        public void f_RandName(Account a, byte[] aBody, List<Packet> aPush)
        {
            sRandName tRet = new sRandName();
            do
            {
                tRet.m_szRoleName = a.m_strName + m_iNextName++;
            }
            while (NameHeld(a, tRet.m_szRoleName));
            aPush.Add(new Packet(SocketCommand.GTC_ResponseRandName, f_One(tRet)));
        }

        // CTG_ChangeRoleName: CMsg_AccountCreateRelt.m_strAccount 是新名字; 别的角色用着的名字回 OR_Error_NameRepetition
        [Request(SocketCommand.CTG_ChangeRoleName)]
        public void f_ChangeRoleName(Account a, byte[] aBody, List<Packet> aPush)
        {
            string strName = f_Read<CMsg_AccountCreateRelt>(aBody).m_strAccount;
            int iResult = (int)eMsgOperateResult.OR_Error_NameRepetition;
            if (!NameHeld(a, strName))
            {
                a.m_strRoleName = strName;
                iResult = (int)eMsgOperateResult.OR_Succeed;
            }
            PushResult(aPush, eMsgOperateType.OT_ChangeRoleName, iResult);
        }

        bool NameHeld(Account a, string strName)
        {
            foreach (Account t in m_aAccount.Values)
            {
                if (t != a && t.m_strRoleName == strName)
                {
                    return true;
                }
            }
            return false;
        }

        // CTG_ChangeRoleClientCache: [标记1, 标记2], 下次登陆时在角色数据 (sRoleSubInfo.m_nClientCache1/2) 里发回
        [Request(SocketCommand.CTG_ChangeRoleClientCache)]
        public void f_ClientCache(Account a, byte[] aBody, List<Packet> aPush)
        {
            a.m_iClientCache1 = f_Int(aBody, 0);
            a.m_iClientCache2 = f_Int(aBody, 1);
        }
        #endregion

        #region 建筑
        // 帐号的新建筑 (tBuild 带着建筑位和位置): BuildSC 的模板与等级, BuildSC.NpcID 中 "0;0;0;NpcIndex" 的怪物随建筑而来
        // (BuildPool.CreateFristMonster 同样读它, 用服务器给的第一个怪物的编号)
        sBuild NewBuild(Account a, string[] aBuild, sBuild tBuild)
        {
            ScTable tBuildSC = m_Sc["BuildSC"];
            tBuild.m_id = m_iNextKey++;
            tBuild.m_owner_id = a.m_iUserId;
            tBuild.m_template_id = int.Parse(aBuild[0]);
            tBuild.m_build_lv = tBuildSC.f_Int(aBuild, "BuildLV");
            tBuild.m_current_monster = 0;
            tBuild.m_produce_count = 0;
            tBuild.m_create_time = f_Now();
            tBuild.m_last_time = tBuild.m_create_time;
            foreach (string strNpc in tBuildSC.f_Str(aBuild, "NpcID").Split('#'))
            {
                string[] aNpc = strNpc.Split(';');
                if (aNpc.Length == 4 && aNpc[0] == "0" && aNpc[1] == "0" && aNpc[2] == "0")
                {
                    sNpc tNpc = NewNpc(a, NpcStartLv(int.Parse(aNpc[3])), 1, tBuild.m_id);
                    if (tBuild.m_current_monster == 0)
                    {
                        tBuild.m_current_monster = tNpc.m_id;
                    }
                }
            }
            a.m_aBuild.Add(tBuild);
            return tBuild;
        }

        int NpcStartLv(int iNpcIndex)
        {
            return m_Sc["NpcIndexSC"].f_Int(m_Sc["NpcIndexSC"].f_Get(iNpcIndex), "StartLvIndex");
        }

        // BuildSC.GoldCost: 金币的算式, LV 换成等级 (同 BuildLevelUpView)
        int BuildGold(string[] aBuild, int iLv)
        {
            return ccMath.CalcByCalcParenthesesExpression(m_Sc["BuildSC"].f_Str(aBuild, "GoldCost").Replace("LV", iLv.ToString()));
        }

        // 帐号主城 (MapSC 中 iStateId 是主城) 的建筑位
        bool IsPlot(Account a, int iMapBuildId)
        {
            ScTable tMap = m_Sc["MapSC"];
            return tMap.f_Where("iStateId", a.m_iMapId).Exists(p => tMap.f_Int(p, "iType") == MAP_PLOT && tMap.f_Int(p, "iMapBuildId") == iMapBuildId);
        }

        // 基地: BuildSC.OBStype 1 (同 BuildTools.f_CheckBuildIsBaseBuild)
        bool IsBase(sBuild tBuild)
        {
            return m_Sc["BuildSC"].f_Int(m_Sc["BuildSC"].f_Get(tBuild.m_template_id), "OBStype") == 1;
        }

        static void PushBuild(List<Packet> aPush, int iNodeType, sBuild tBuild)
        {
            aPush.Add(new Packet(SocketCommand.GTC_BuildData, f_List(new BuildNode { m_node_type = iNodeType, m_build = tBuild })));
        }

        // CTG_RequestCreateBuild: 主城空着的建筑位上建 BuildSC 的建筑, 扣 GoldCost (LV 1) 金币; 基地以外的建筑不能多于
        // PlayerLvSC.BuildLimit (同 Build.OnCanBuilding); 回 GTC_BuildData 新增, 否则 OT_BuildCreate
        [Request(SocketCommand.CTG_RequestCreateBuild)]
        public void f_CreateBuild(Account a, byte[] aBody, List<Packet> aPush)
        {
            sBuild tReq = f_Read<sBuild>(aBody);
            ScTable tBuildSC = m_Sc["BuildSC"];
            string[] aBuild = tBuildSC.f_Get(tReq.m_template_id);
            int iResult = (int)eMsgOperateResult.OR_Succeed;
            if (aBuild == null || !IsPlot(a, tReq.m_iMapBuildId) || a.m_aBuild.Exists(p => p.m_iMapBuildId == tReq.m_iMapBuildId))
            {
                iResult = (int)eMsgOperateResult.OR_Error_BuildIdRepeat;
            }
            else if (a.m_aBuild.FindAll(p => !IsBase(p)).Count >= a.m_iBuildLimit)
            {
                iResult = (int)eMsgOperateResult.OR_Error_BuildLimit;
            }
            else if (!Pay(a, (int)eMoneyType.emt_Gold, BuildGold(aBuild, 1), aPush))
            {
                iResult = (int)eMsgOperateResult.OR_Error_Money;
            }
            if (iResult != (int)eMsgOperateResult.OR_Succeed)
            {
                PushResult(aPush, eMsgOperateType.OT_BuildCreate, iResult);
                return;
            }
            PushBuild(aPush, 1, NewBuild(a, aBuild, tReq));
        }

        // GTC_RequestMoveBuild: 一座建筑 (两座交换时各一个包) 到主城的另一个建筑位, 回 GTC_BuildData 更新
        [Request(SocketCommand.GTC_RequestMoveBuild)]
        public void f_MoveBuild(Account a, byte[] aBody, List<Packet> aPush)
        {
            sBuild tReq = f_Read<sBuild>(aBody);
            int iIndex = a.m_aBuild.FindIndex(p => p.m_id == tReq.m_id);
            if (iIndex < 0 || !IsPlot(a, tReq.m_iMapBuildId))
            {
                PushResult(aPush, eMsgOperateType.OT_BuildMove, (int)eMsgOperateResult.OR_Error_NoOwner);
                return;
            }
            sBuild tBuild = a.m_aBuild[iIndex];
            tBuild.m_iMapBuildId = tReq.m_iMapBuildId;
            tBuild.m_x = tReq.m_x;
            tBuild.m_y = tReq.m_y;
            tBuild.m_z = tReq.m_z;
            tBuild.m_monster_x = tReq.m_monster_x;
            tBuild.m_monster_y = tReq.m_monster_y;
            tBuild.m_monster_z = tReq.m_monster_z;
            a.m_aBuild[iIndex] = tBuild;
            PushBuild(aPush, 2, tBuild);
        }

        // GTC_RequestDeleteBuild: [建筑]: 拆掉 (基地 OBStype 1 不拆), 回 GTC_BuildData 删除
        [Request(SocketCommand.GTC_RequestDeleteBuild)]
        public void f_DeleteBuild(Account a, byte[] aBody, List<Packet> aPush)
        {
            int iIndex = a.m_aBuild.FindIndex(p => p.m_id == f_Int(aBody, 0) && !IsBase(p));
            if (iIndex < 0)
            {
                PushResult(aPush, eMsgOperateType.OT_BuildDelete, (int)eMsgOperateResult.OR_Error_NoOwner);
                return;
            }
            sBuild tBuild = a.m_aBuild[iIndex];
            a.m_aBuild.RemoveAt(iIndex);
            PushBuild(aPush, 3, tBuild);
        }

        // GTC_RequestUpgradeBuild: [建筑, 0]: 下一级不过 BuildSC.MaxLV 和 PlayerLvSC.BuildLVLimit, 扣 GoldCost (LV 是下一级) 金币;
        // 回 GTC_BuildData 更新, 否则 OT_BuildUpgrade
        [Request(SocketCommand.GTC_RequestUpgradeBuild)]
        public void f_UpgradeBuild(Account a, byte[] aBody, List<Packet> aPush)
        {
            int iIndex = a.m_aBuild.FindIndex(p => p.m_id == f_Int(aBody, 0));
            ScTable tBuildSC = m_Sc["BuildSC"];
            string[] aBuild = iIndex < 0 ? null : tBuildSC.f_Get(a.m_aBuild[iIndex].m_template_id);
            int iNext = iIndex < 0 ? 0 : a.m_aBuild[iIndex].m_build_lv + 1;
            int iResult = (int)eMsgOperateResult.OR_Succeed;
            if (aBuild == null)
            {
                iResult = (int)eMsgOperateResult.OR_Error_NoOwner;
            }
            else if (iNext > tBuildSC.f_Int(aBuild, "MaxLV") || iNext > m_Sc["PlayerLvSC"].f_Int(m_Sc["PlayerLvSC"].f_Get(a.m_iLv), "BuildLVLimit"))
            {
                iResult = (int)eMsgOperateResult.OR_Error_BuildLVLimit;
            }
            else if (!Pay(a, (int)eMoneyType.emt_Gold, BuildGold(aBuild, iNext), aPush))
            {
                iResult = (int)eMsgOperateResult.OR_Error_Money;
            }
            if (iResult != (int)eMsgOperateResult.OR_Succeed)
            {
                PushResult(aPush, eMsgOperateType.OT_BuildUpgrade, iResult);
                return;
            }
            sBuild tBuild = a.m_aBuild[iIndex];
            tBuild.m_build_lv = iNext;
            a.m_aBuild[iIndex] = tBuild;
            PushBuild(aPush, 2, tBuild);
        }

        // GTC_RequestResearchBuild: [建筑, 下一个 BuildSC Id, 物品Key]: 下一个在建筑的 BuildSC.BuildTree ("Id;物品Id#...") 里,
        // 用掉 1 个那种物品 (BuildDevelopView 要 1 个), 建筑换成新模板 (GTC_BuildData 更新); 回 OT_CompleteBuildResearch
        [Request(SocketCommand.GTC_RequestResearchBuild)]
        public void f_ResearchBuild(Account a, byte[] aBody, List<Packet> aPush)
        {
            int iIndex = a.m_aBuild.FindIndex(p => p.m_id == f_Int(aBody, 0));
            int iNext = f_Int(aBody, 1);
            basicNode tUse = new basicNode { value1 = f_Int(aBody, 2), value2 = 1 };
            ScTable tBuildSC = m_Sc["BuildSC"];
            string strTree = iIndex < 0 ? string.Empty : tBuildSC.f_Str(tBuildSC.f_Get(a.m_aBuild[iIndex].m_template_id), "BuildTree");
            int[] aTree = Array.Find(Array.ConvertAll(strTree.Split('#'), p => ccMath.f_String2ArrayInt(p, ";")), p => p.Length == 2 && p[0] == iNext);
            int iResult = (int)eMsgOperateResult.OR_Succeed;
            if (aTree == null || tBuildSC.f_Get(iNext) == null)
            {
                iResult = (int)eMsgOperateResult.OR_Error_ResearchBuild;
            }
            else if (!a.m_aItem.Exists(p => p.m_id == tUse.value1 && p.m_template_id == aTree[1]) || !TakeItems(a, new List<basicNode> { tUse }, eMsgOperateType.OT_BuildResearch, aPush))
            {
                iResult = (int)eMsgOperateResult.OR_Error_Item;
            }
            else
            {
                sBuild tBuild = a.m_aBuild[iIndex];
                tBuild.m_template_id = iNext;
                a.m_aBuild[iIndex] = tBuild;
                PushBuild(aPush, 2, tBuild);
            }
            PushResult(aPush, eMsgOperateType.OT_CompleteBuildResearch, iResult);
        }

        // CTG_BuildProduceSoulStone: [建筑, 数量]: 建筑从上次收取起每 GloData.glo_fBuildProduceTime 秒产 等级*3 个魂石, 最多 等级*30
        // (同 Build.DoProduceing); 收的不能多于产出 (OR_Error_BuildSoulStoneVerifyFail); 魂石作金币进玩家数据, 回 OT_ChangeRoleBuildTransform
        [Request(SocketCommand.CTG_BuildProduceSoulStone)]
        public void f_ProduceSoulStone(Account a, byte[] aBody, List<Packet> aPush)
        {
            int iIndex = a.m_aBuild.FindIndex(p => p.m_id == f_Int(aBody, 0));
            int iNum = f_Int(aBody, 1);
            int iResult = (int)eMsgOperateResult.OR_Error_BuildSoulStoneVerifyFail;
            if (iIndex >= 0)
            {
                sBuild tBuild = a.m_aBuild[iIndex];
                int iMade = tBuild.m_produce_count + (f_Now() - tBuild.m_last_time) / GloData.glo_fBuildProduceTime * tBuild.m_build_lv * 3;
                if (iNum > 0 && iNum <= Math.Min(iMade, tBuild.m_build_lv * 30))
                {
                    tBuild.m_produce_count = 0;
                    tBuild.m_last_time = f_Now();
                    a.m_aBuild[iIndex] = tBuild;
                    a.m_iMoney += iNum;
                    PushRole(aPush, eChangeRoleDataType.eMoney, a.m_iMoney);
                    iResult = (int)eMsgOperateResult.OR_Succeed;
                }
            }
            PushResult(aPush, eMsgOperateType.OT_ChangeRoleBuildTransform, iResult);
        }
        #endregion

        #region 召唤
        // GTC_RequestResearchNpc: [NpcIndex, 建筑, 物品Key..., 新怪物]: 建筑 BuildSC.NpcID 中 "新怪物;条件怪物;物品Id;NpcIndex" 的一项,
        // 建筑里还没有这种怪物; 每个物品Key (那种物品) 用掉 1 个, 怪物 (NpcIndexSC.StartLvIndex) 进建筑: CMsg_GTC_NpcData 新增, 否则 OT_NpcResearch
        [Request(SocketCommand.GTC_RequestResearchNpc)]
        public void f_ResearchNpc(Account a, byte[] aBody, List<Packet> aPush)
        {
            int iLast = aBody.Length / 4 - 1;
            int iNpcIndex = f_Int(aBody, 0);
            int iBuildId = f_Int(aBody, 1);
            int iBuild = a.m_aBuild.FindIndex(p => p.m_id == iBuildId);
            ScTable tBuildSC = m_Sc["BuildSC"];
            string strNpc = iBuild < 0 ? string.Empty : tBuildSC.f_Str(tBuildSC.f_Get(a.m_aBuild[iBuild].m_template_id), "NpcID");
            int[] aNpc = Array.Find(Array.ConvertAll(strNpc.Split('#'), p => ccMath.f_String2ArrayInt(p, ";")),
                p => p.Length == 4 && p[0] == f_Int(aBody, iLast) && p[3] == iNpcIndex && p[2] != 0);
            List<basicNode> aUse = new List<basicNode>();
            for (int i = 2; i < iLast; i++)
            {
                aUse.Add(new basicNode { value1 = f_Int(aBody, i), value2 = 1 });
            }
            int iResult = (int)eMsgOperateResult.OR_Succeed;
            if (aNpc == null || a.m_aNpc.Exists(p => p.m_owner_build_id == iBuildId && m_Sc["NpcSC"].f_Int(m_Sc["NpcSC"].f_Get(p.m_template_id), "iTeamID") == iNpcIndex))
            {
                iResult = (int)eMsgOperateResult.OR_Error_Npc;
            }
            else if (aUse.Count == 0 || !aUse.TrueForAll(u => a.m_aItem.Exists(p => p.m_id == u.value1 && p.m_template_id == aNpc[2]))
                || !TakeItems(a, aUse, eMsgOperateType.OT_NpcResearch, aPush))
            {
                iResult = (int)eMsgOperateResult.OR_Error_Item;
            }
            if (iResult != (int)eMsgOperateResult.OR_Succeed)
            {
                PushResult(aPush, eMsgOperateType.OT_NpcResearch, iResult);
                return;
            }
            PushNpc(aPush, 1, NewNpc(a, NpcStartLv(iNpcIndex), 1, iBuildId));
        }
        #endregion
    }
}
