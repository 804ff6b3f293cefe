// 替身: 游戏服务器的帐号与请求处理 (不是重写的服务器, 只让客户端代码能跑).
// 每个回答都由请求和 data/sc 的脚本表算出; 包体格式是 Game 库 ccSocketMessagePool 所读的格式.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using ccU3DEngine;

namespace StandInServer
{
    // 一个要发给客户端的包
    public class Packet
    {
        public int m_iCmd;
        public byte[] m_aBody;

        public Packet(int iCmd, byte[] aBody)
        {
            m_iCmd = iCmd;
            m_aBody = aBody;
        }
    }

    // 处理一个请求的方法 void f_X(Account a, byte[] aBody, List<Packet> aPush), 按消息号登记; bChat: 聊天服收到的请求
    [AttributeUsage(AttributeTargets.Method)]
    public class RequestAttribute : System.Attribute
    {
        public readonly int m_iCmd;
        public readonly bool m_bChat;

        public RequestAttribute(int iCmd, bool bChat = false)
        {
            m_iCmd = iCmd;
            m_bChat = bChat;
        }
    }

    public partial class GameWorld
    {
        public const int MAP_PLOT = 4;      // MapSC.iType (EM_MapFreePosType.BUILD_RAND): 主城的建筑位, strData1 是新玩家在这里的 BuildSC Id (0 空地)
        public const int GIFT_DROP = 1;     // 新帐号得到的 DropOutSC 奖励
        public const int FORMATION_NUM = 5; // 每个帐号的阵型数 (出战界面切换 5 支队伍)

        public readonly ScTables m_Sc;
        public readonly object m_Lock = new object();
        readonly Dictionary<string, Account> m_aAccount = new Dictionary<string, Account>();
        int m_iNextUserId = 10001;
        public string m_strVeteran;         // --veteran: 这个帐号注册时是老玩家 (能建公会的等级与钻石)
        int m_iNextKey = 1;
        readonly Random m_Random = new Random();

        // 登陆后的请求: 消息号 -> 处理方法 (游戏服, 聊天服)
        public readonly Dictionary<int, Action<Account, byte[], List<Packet>>> m_aHandler = new Dictionary<int, Action<Account, byte[], List<Packet>>>();
        public readonly Dictionary<int, Action<Account, byte[], List<Packet>>> m_aChatHandler = new Dictionary<int, Action<Account, byte[], List<Packet>>>();

        public GameWorld(ScTables tSc)
        {
            m_Sc = tSc;
            foreach (System.Reflection.MethodInfo tMethod in GetType().GetMethods())
            {
                RequestAttribute tRequest = (RequestAttribute)System.Attribute.GetCustomAttribute(tMethod, typeof(RequestAttribute));
                if (tRequest != null)
                {
                    (tRequest.m_bChat ? m_aChatHandler : m_aHandler).Add(tRequest.m_iCmd, tMethod.CreateDelegate<Action<Account, byte[], List<Packet>>>(this));
                }
            }
        }

        public static int f_Now()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        public Account f_GetAccount(string strName)
        {
            Account tAccount;
            m_aAccount.TryGetValue(strName, out tAccount);
            return tAccount;
        }

        public Account f_GetAccount(int iUserId)
        {
            foreach (Account tAccount in m_aAccount.Values)
            {
                if (tAccount.m_iUserId == iUserId)
                {
                    return tAccount;
                }
            }
            return null;
        }

        #region 帐号
        public int f_CreateAccount(string strName, string strPwd)
        {
            if (m_aAccount.ContainsKey(strName))
            {
                return (int)eMsgOperateResult.OR_Error_AccountRepetition;
            }
            Account tAccount = new Account();
            tAccount.m_strName = strName;
            tAccount.m_strPwd = strPwd;
            tAccount.m_iUserId = m_iNextUserId++;
            NewRole(tAccount);
            if (strName == m_strVeteran)
            {
                tAccount.m_iLv = GUILD_LV;
                tAccount.m_iDiamond = GUILD_DIAMOND;
            }
            m_aAccount.Add(strName, tAccount);
            return (int)eMsgOperateResult.OR_Succeed;
        }

        public int f_Login(string strName, string strPwd, out Account tAccount)
        {
            tAccount = f_GetAccount(strName);
            if (tAccount == null)
            {
                return (int)eMsgOperateResult.OR_Error_NoAccount;
            }
            if (tAccount.m_strPwd != strPwd)
            {
                tAccount = null;
                return (int)eMsgOperateResult.OR_Error_Password;
            }
            return (int)eMsgOperateResult.OR_Succeed;
        }

        // 新角色: 等级 1 的 PlayerLvSC, 主城 (StateSC 中有 MapSC 记录的 Race 0 关卡) MapSC 建筑位上的建筑和建筑带的怪物, 新手礼包 DropOutSC, 阵型, 开放的关卡
        void NewRole(Account a)
        {
            ScTable tLv = m_Sc["PlayerLvSC"];
            string[] aLv = tLv.f_Get(1);
            a.m_strRoleName = "魔王新人" + a.m_iUserId;   // 改名前客户端当作新玩家 (先打第一场战斗)
            a.m_iLv = 1;
            a.m_iEnergy = tLv.f_Int(aLv, "EnargyPoint");
            a.m_iCarryNum = tLv.f_Int(aLv, "CarryPoint");
            a.m_iReviveNum = tLv.f_Int(aLv, "Relive");
            a.m_iItemBagLimit = tLv.f_Int(aLv, "ItemBagLimit");
            a.m_iBuildLimit = tLv.f_Int(aLv, "BuildLimit");
            a.m_iStudyStep = 0;     // 新手引导从 NoobSC 的第 1 段开始
            a.m_iSignIndex = int.Parse(m_Sc["SignInSC"].m_aRows[0][0]);
            a.m_iDay = f_Now() / 86400;
            a.m_strChatCheck = m_Random.Next(1000000, 9999999).ToString();
            ScTable tMap = m_Sc["MapSC"];
            a.m_iMapId = int.Parse(m_Sc["StateSC"].f_Where("Race", 0).Find(p => tMap.f_Where("iStateId", int.Parse(p[0])).Count > 0)[0]);
            ScTable tBuildSC = m_Sc["BuildSC"];
            foreach (string[] aMap in tMap.f_Where("iStateId", a.m_iMapId))
            {
                string[] aBuild = tBuildSC.f_Get(ccMath.f_String2ArrayInt(tMap.f_Str(aMap, "strData1"), ";")[0]);
                if (tMap.f_Int(aMap, "iType") != MAP_PLOT || aBuild == null)
                {
                    continue;
                }
                NewBuild(a, aBuild, new sBuild { m_iMapBuildId = tMap.f_Int(aMap, "iMapBuildId") });
            }

            f_GiveDrop(a, GIFT_DROP, null);

            for (int i = 1; i <= FORMATION_NUM; i++)
            {
                sFormationDataNode tFormation = new sFormationDataNode();
                tFormation.m_key = i;
                tFormation.m_owner_id = a.m_iUserId;
                if (i == 1)
                {
                    sNpc tHero = a.m_aNpc.Find(p => p.m_type == 2);
                    sNpc tMonster = a.m_aNpc.Find(p => p.m_type == 1);
                    sItem tItem = a.m_aItem.Find(p => m_Sc["GoodsSC"].f_Int(m_Sc["GoodsSC"].f_Get(p.m_template_id), "BattleUseType") > 0);
                    tFormation.m_hero_list1 = tHero.m_id;
                    tFormation.m_npc_list1 = tMonster.m_id;
                    tFormation.m_item_list1 = tItem.m_template_id;
                }
                a.m_aFormation.Add(tFormation);
            }
            a.m_iFormationId = 1;
            OpenTollgates(a, 1, null);
        }

        sNpc NewNpc(Account a, int iTemplate, int iType, int iBuildId)
        {
            sNpc tNpc = new sNpc();
            tNpc.m_id = m_iNextKey++;
            tNpc.m_owner_id = a.m_iUserId;
            tNpc.m_template_id = iTemplate;
            tNpc.m_type = iType;
            tNpc.m_owner_build_id = iBuildId;
            a.m_aNpc.Add(tNpc);
            return tNpc;
        }

        // PlayerLvSC.AwardStateId 中从 iFromLv 到当前等级开放的关卡
        void OpenTollgates(Account a, int iFromLv, List<Packet> aPush)
        {
            ScTable tLv = m_Sc["PlayerLvSC"];
            for (int iLv = iFromLv; iLv <= a.m_iLv; iLv++)
            {
                OpenStates(a, tLv.f_Str(tLv.f_Get(iLv), "AwardStateId"), aPush);
            }
        }

        // 开放 "关卡Id;关卡Id" 中 StateSC 有的关卡 (m_state 1, m_map_id 是关卡的 Race)
        void OpenStates(Account a, string strStateIds, List<Packet> aPush)
        {
            ScTable tState = m_Sc["StateSC"];
            foreach (int iStateId in ccMath.f_String2ArrayInt(strStateIds, ";"))
            {
                string[] aState = tState.f_Get(iStateId);
                if (aState == null || a.m_aTollgate.Exists(p => p.m_template_id == iStateId))
                {
                    continue;
                }
                sTollgate tTollgate = new sTollgate();
                tTollgate.m_template_id = iStateId;
                tTollgate.m_state = 1;
                tTollgate.m_map_id = tState.f_Int(aState, "Race");
                a.m_aTollgate.Add(tTollgate);
                if (aPush != null)
                {
                    aPush.Add(new Packet(SocketCommand.CMsg_GTC_tollgateData, f_List(TollgateNode(1, tTollgate))));
                }
            }
        }
        #endregion

        #region 奖励
        // DropOutSC.StaticRewards: "种类;物品Id;数量#..." 种类 1 金币 2 钻石 5 体力 10 经验, 其余是物品. 返回 CTG_DropResult 的列表
        public List<basicNode2> f_GiveDrop(Account a, int iDropId, List<Packet> aPush)
        {
            ScTable tDrop = m_Sc["DropOutSC"];
            string[] aRow = tDrop.f_Get(iDropId);
            return f_GiveRewards(a, aRow == null ? string.Empty : tDrop.f_Str(aRow, "StaticRewards"), aPush);
        }

        // 奖励串 (写法同上; 也是聊天消息的附件)
        public List<basicNode2> f_GiveRewards(Account a, string strRewards, List<Packet> aPush)
        {
            List<basicNode2> aDrop = new List<basicNode2>();
            foreach (string strReward in strRewards.Split('#'))
            {
                int[] aValue = ccMath.f_String2ArrayInt(strReward, ";");
                if (aValue.Length < 3)
                {
                    continue;
                }
                basicNode2 tNode = new basicNode2();
                tNode.value1 = aValue[0];
                tNode.value2 = aValue[1];
                tNode.value3 = aValue[2];
                aDrop.Add(tNode);
                if (aValue[0] == 1)
                {
                    a.m_iMoney += aValue[2];
                    PushRole(aPush, eChangeRoleDataType.eMoney, a.m_iMoney);
                }
                else if (aValue[0] == 2)
                {
                    a.m_iDiamond += aValue[2];
                    PushRole(aPush, eChangeRoleDataType.eDiamond, a.m_iDiamond);
                }
                else if (aValue[0] == 5)
                {
                    a.m_iEnergy += aValue[2];
                    PushRole(aPush, eChangeRoleDataType.eEnergy, a.m_iEnergy);
                }
                else if (aValue[0] == 10)
                {
                    f_AddRoleExp(a, aValue[2], aPush);
                }
                else
                {
                    f_GiveGoods(a, aValue[1], aValue[2], eMsgOperateType.OT_Drop, aPush);
                }
            }
            return aDrop;
        }

        // 物品进背包 (同种叠在未满的一堆上, 每堆至多 GoodsSC.PileQuantity 个, 余下的另起一堆); 英雄卡 (GoodsSC.iType 4, UseEffect "x;NpcSC Id") 变成英雄
        public void f_GiveGoods(Account a, int iGoodsId, int iNum, eMsgOperateType tOperate, List<Packet> aPush)
        {
            ScTable tGoods = m_Sc["GoodsSC"];
            string[] aGoods = tGoods.f_Get(iGoodsId);
            if (tGoods.f_Int(aGoods, "iType") == 4)
            {
                int iTemplate = ccMath.f_String2ArrayInt(tGoods.f_Str(aGoods, "UseEffect"), ";")[1];
                for (int i = 0; i < iNum; i++)
                {
                    PushNpc(aPush, 1, NewNpc(a, iTemplate, 2, 0));
                }
                return;
            }
            int iPile = tGoods.f_Int(aGoods, "PileQuantity");
            int iIndex = a.m_aItem.FindIndex(p => p.m_template_id == iGoodsId && p.m_used == 0 && p.m_num < iPile);
            if (iIndex >= 0)
            {
                sItem tItem = a.m_aItem[iIndex];
                int iAdd = Math.Min(iNum, iPile - tItem.m_num);
                tItem.m_num += iAdd;
                a.m_aItem[iIndex] = tItem;
                PushItem(aPush, 2, tItem, tOperate);
                if (iAdd < iNum) f_GiveGoods(a, iGoodsId, iNum - iAdd, tOperate, aPush);
                return;
            }
            sItem tNew = new sItem();
            tNew.m_id = m_iNextKey++;
            tNew.m_owner_id = a.m_iUserId;
            tNew.m_template_id = iGoodsId;
            tNew.m_num = Math.Min(iNum, iPile);
            a.m_aItem.Add(tNew);
            PushItem(aPush, 1, tNew, tOperate);
            if (iPile < iNum) f_GiveGoods(a, iGoodsId, iNum - iPile, tOperate, aPush);
        }

        // 角色经验: 按 PlayerLvSC 的 UpLvExp/UpLvID 升级, 升级后开放新等级的关卡
        public void f_AddRoleExp(Account a, int iExp, List<Packet> aPush)
        {
            ScTable tLv = m_Sc["PlayerLvSC"];
            int iOldLv = a.m_iLv;
            a.m_iExp += iExp;
            while (true)
            {
                string[] aLv = tLv.f_Get(a.m_iLv);
                int iNeed = tLv.f_Int(aLv, "UpLvExp");
                int iNext = tLv.f_Int(aLv, "UpLvID");
                if (iNext <= 0 || tLv.f_Get(iNext) == null || a.m_iExp < iNeed)
                {
                    break;
                }
                a.m_iExp -= iNeed;
                a.m_iLv = iNext;
            }
            if (a.m_iLv != iOldLv)
            {
                PushRole(aPush, eChangeRoleDataType.eLevel, a.m_iLv);
                OpenTollgates(a, iOldLv + 1, aPush);
            }
            PushRole(aPush, eChangeRoleDataType.eExp, a.m_iExp);
        }
        #endregion

        #region 物品
        // 用掉 (物品Key, 数量) 列表里的物品; 有一项不够就什么也不做, 返回 false
        bool TakeItems(Account a, List<basicNode> aUse, eMsgOperateType tOperate, List<Packet> aPush)
        {
            Dictionary<int, int> aNeed = new Dictionary<int, int>();
            foreach (basicNode tUse in aUse)
            {
                int iNum;
                aNeed.TryGetValue(tUse.value1, out iNum);
                aNeed[tUse.value1] = iNum + tUse.value2;
                if (tUse.value2 <= 0)
                {
                    return false;
                }
            }
            foreach (KeyValuePair<int, int> tNeed in aNeed)
            {
                if (!a.m_aItem.Exists(p => p.m_id == tNeed.Key && p.m_num >= tNeed.Value))
                {
                    return false;
                }
            }
            foreach (basicNode tUse in aUse)
            {
                int iIndex = a.m_aItem.FindIndex(p => p.m_id == tUse.value1);
                sItem tItem = a.m_aItem[iIndex];
                tItem.m_num -= tUse.value2;
                if (tItem.m_num == 0)
                {
                    a.m_aItem.RemoveAt(iIndex);
                    PushItem(aPush, 3, tItem, tOperate);
                }
                else
                {
                    a.m_aItem[iIndex] = tItem;
                    PushItem(aPush, 2, tItem, tOperate);
                }
            }
            return true;
        }
        #endregion

        #region 请求
        // CTG_RequestEnterTollgate: 关卡 (StateSC 中已开放的, 或 ActivitySC) 扣 EnargyPoint 体力, 回 OT_TaskEnterTollgate
        [Request(SocketCommand.CTG_RequestEnterTollgate)]
        public void f_EnterTollgate(Account a, byte[] aBody, List<Packet> aPush)
        {
            int iStateId = f_Int(aBody, 0);
            ScTable tState;
            string[] aState = FindState(iStateId, out tState);
            if (tState == m_Sc["StateSC"] && !a.m_aTollgate.Exists(p => p.m_template_id == iStateId))
            {
                aState = null;
            }
            int iResult = (int)eMsgOperateResult.OR_Succeed;
            if (aState == null)
            {
                iResult = (int)eMsgOperateResult.OR_Error_TollgateNoId;
            }
            else if (a.m_iEnergy < tState.f_Int(aState, "EnargyPoint"))
            {
                iResult = (int)eMsgOperateResult.OR_Error_TollgateNoEnergy;
            }
            // 活动关卡另有开放时间与每天的次数 (ActivityEnter 不通过时 iResult 是它的拒绝)
            else if (tState != m_Sc["ActivitySC"] || (iResult = ActivityEnter(a, iStateId)) == (int)eMsgOperateResult.OR_Succeed)
            {
                a.m_iEnergy -= tState.f_Int(aState, "EnargyPoint");
                a.m_iCurTollgate = iStateId;
                PushRole(aPush, eChangeRoleDataType.eEnergy, a.m_iEnergy);
            }
            PushResult(aPush, eMsgOperateType.OT_TaskEnterTollgate, iResult);
        }

        // CTG_RequestTollgateAward: 赢了进入过的关卡 (结果 1) 得 AwardEXP 角色经验和 AwardItemID 的 DropOutSC 奖励,
        // 关卡记为完成 (m_state 2, 次数加 1), 开放 AwardStateId 的关卡; 回 CTG_DropResult OT_TollgateAward 和奖励表, 否则 OT_GiveUpTollgate
        [Request(SocketCommand.CTG_RequestTollgateAward)]
        public void f_TollgateAward(Account a, byte[] aBody, List<Packet> aPush)
        {
            int iStateId = f_Int(aBody, 0);
            int iResult = f_Int(aBody, 1);
            ScTable tState;
            string[] aState = FindState(iStateId, out tState);
            List<basicNode2> aDrop = new List<basicNode2>();
            if (iResult != 1 || aState == null || a.m_iCurTollgate != iStateId)
            {
                a.m_iCurTollgate = 0;
                aPush.Add(new Packet(SocketCommand.CTG_DropResult, f_Int2((int)eMsgOperateType.OT_GiveUpTollgate, aDrop)));
                return;
            }
            a.m_iCurTollgate = 0;
            aDrop = Award(a, tState, aState, aPush);
            int iIndex = a.m_aTollgate.FindIndex(p => p.m_template_id == iStateId);
            if (iIndex >= 0)
            {
                sTollgate tTollgate = a.m_aTollgate[iIndex];
                tTollgate.m_state = 2;
                tTollgate.m_num++;
                a.m_aTollgate[iIndex] = tTollgate;
                aPush.Add(new Packet(SocketCommand.CMsg_GTC_tollgateData, f_List(TollgateNode(2, tTollgate))));
            }
            OpenStates(a, tState.f_Str(aState, "AwardStateId"), aPush);
            TaskProgress(a, eTaskCheckPointType.kPI_TOLLGATE, iStateId, aPush);
            aPush.Add(new Packet(SocketCommand.CTG_DropResult, f_Int2((int)eMsgOperateType.OT_TollgateAward, aDrop)));
        }

        // 关卡 (或天梯) 一行的奖励: AwardEXP 角色经验和 AwardItemID 的 DropOutSC 奖励; 返回 CTG_DropResult 的奖励表
        List<basicNode2> Award(Account a, ScTable tTable, string[] aRow, List<Packet> aPush)
        {
            List<basicNode2> aDrop = new List<basicNode2>();
            int iExp = tTable.f_Int(aRow, "AwardEXP");
            if (iExp > 0)
            {
                basicNode2 tExp = new basicNode2();
                tExp.value1 = 10;
                tExp.value3 = iExp;
                aDrop.Add(tExp);
                f_AddRoleExp(a, iExp, aPush);
            }
            aDrop.AddRange(f_GiveDrop(a, tTable.f_Int(aRow, "AwardItemID"), aPush));
            return aDrop;
        }

        // StateSC 的关卡, 没有时 ActivitySC 的; tState 是找到它 (或最后找) 的表
        string[] FindState(int iStateId, out ScTable tState)
        {
            tState = m_Sc["StateSC"];
            string[] aState = tState.f_Get(iStateId);
            if (aState == null)
            {
                tState = m_Sc["ActivitySC"];
                aState = tState.f_Get(iStateId);
            }
            return aState;
        }

        // GTC_RequestUpgradeNpc: 经验物品 (GloData.glo_ExpItemId) 每个算 1 点经验, 扣 NpcSC.iGoldCost 金币 (MonsterLevelUp 按所需
        // 经验数送物品数); 英雄的升级材料 (NpcSC.LvUpGoods 的物品, BattleLevelUp) 按 GoodsSC.UseEffect 的怪物经验算 (大于 1 是点数,
        // 否则是本级所需经验的比例, 同 BattleLevelUpView), 每个扣 GoodsSC.GoldCost; 按 iUpLvExp/iUpLvID 升级 (同 NpcSC.f_GetNextLvDT);
        // 失败回 OT_UpgradeNpc
        [Request(SocketCommand.GTC_RequestUpgradeNpc)]
        public void f_UpgradeNpc(Account a, byte[] aBody, List<Packet> aPush)
        {
            int iNpcId = f_Int(aBody, 0);
            List<basicNode> aUse = UseGoods(aBody);
            ScTable tNpcSC = m_Sc["NpcSC"];
            ScTable tGoodsSC = m_Sc["GoodsSC"];
            int iIndex = a.m_aNpc.FindIndex(p => p.m_id == iNpcId);
            int iResult = (int)eMsgOperateResult.OR_Succeed;
            string[] aNpc = iIndex < 0 ? null : tNpcSC.f_Get(a.m_aNpc[iIndex].m_template_id);
            int iGold = 0, iExp = 0;
            bool bItemOk = aNpc != null;
            foreach (basicNode tUse in aUse)
            {
                int iItem = a.m_aItem.FindIndex(p => p.m_id == tUse.value1);
                int iTemplate = iItem < 0 || aNpc == null ? 0 : a.m_aItem[iItem].m_template_id;
                if (iTemplate == GloData.glo_ExpItemId)
                {
                    iExp += tUse.value2;
                    iGold = tNpcSC.f_Int(aNpc, "iGoldCost");
                }
                else if (iTemplate != 0 && Array.IndexOf(ccMath.f_String2ArrayInt(tNpcSC.f_Str(aNpc, "LvUpGoods"), "#"), iTemplate) >= 0)
                {
                    string[] aGood = tGoodsSC.f_Get(iTemplate);
                    float fExp = NpcExp(tGoodsSC.f_Str(aGood, "UseEffect"));
                    iExp += (int)(fExp > 1 ? fExp : fExp * tNpcSC.f_Int(aNpc, "iUpLvExp")) * tUse.value2;
                    iGold += tGoodsSC.f_Int(aGood, "GoldCost") * tUse.value2;
                }
                else
                {
                    bItemOk = false;
                }
            }
            if (aNpc == null)
            {
                iResult = (int)eMsgOperateResult.OR_Error_Npc;
            }
            else if (a.m_iMoney < iGold)
            {
                iResult = (int)eMsgOperateResult.OR_Error_Money;
            }
            else if (!bItemOk || !TakeItems(a, aUse, eMsgOperateType.OT_UpgradeNpc, aPush))
            {
                iResult = (int)eMsgOperateResult.OR_Error_Item;
            }
            if (iResult != (int)eMsgOperateResult.OR_Succeed)
            {
                PushResult(aPush, eMsgOperateType.OT_UpgradeNpc, iResult);
                return;
            }
            if (iGold > 0)
            {
                a.m_iMoney -= iGold;
                PushRole(aPush, eChangeRoleDataType.eMoney, a.m_iMoney);
            }
            sNpc tNpc = a.m_aNpc[iIndex];
            tNpc.m_exp += iExp;
            while (true)
            {
                int iNeed = tNpcSC.f_Int(aNpc, "iUpLvExp");
                int iNext = tNpcSC.f_Int(aNpc, "iUpLvID");
                if (iNext == 0 || tNpc.m_exp < iNeed || tNpcSC.f_Get(iNext) == null)
                {
                    break;
                }
                tNpc.m_exp -= iNeed;
                tNpc.m_template_id = iNext;
                aNpc = tNpcSC.f_Get(iNext);
            }
            a.m_aNpc[iIndex] = tNpc;
            PushNpc(aPush, 2, tNpc);
        }

        // 物品效果 "类型;数值#..." 中怪物经验 (EM_ATTRIBUTE.NPCEXP) 的数值
        static float NpcExp(string strUseEffect)
        {
            foreach (string strEffect in strUseEffect.Split('#'))
            {
                string[] aEffect = strEffect.Split(';');
                if (aEffect.Length == 2 && aEffect[0] == ((int)EM_ATTRIBUTE.NPCEXP).ToString())
                {
                    return float.Parse(aEffect[1], System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            return 0;
        }

        // GTC_RequestEvolutionNpc: 送来的物品要够 NpcSC.AdvancedStone ("物品Id;数量#..."), 模板换成 AdvancedID, 经验清零
        [Request(SocketCommand.GTC_RequestEvolutionNpc)]
        public void f_EvolveNpc(Account a, byte[] aBody, List<Packet> aPush)
        {
            int iNpcId = f_Int(aBody, 0);
            List<basicNode> aUse = UseGoods(aBody);
            ScTable tNpcSC = m_Sc["NpcSC"];
            int iIndex = a.m_aNpc.FindIndex(p => p.m_id == iNpcId);
            string[] aNpc = iIndex < 0 ? null : tNpcSC.f_Get(a.m_aNpc[iIndex].m_template_id);
            int iNext = aNpc == null ? 0 : tNpcSC.f_Int(aNpc, "AdvancedID");
            int iResult = (int)eMsgOperateResult.OR_Succeed;
            if (iNext <= 0 || tNpcSC.f_Get(iNext) == null)
            {
                iResult = (int)eMsgOperateResult.OR_Error_Npc;
            }
            else
            {
                foreach (string strNeed in tNpcSC.f_Str(aNpc, "AdvancedStone").Split('#'))
                {
                    int[] aNeed = ccMath.f_String2ArrayInt(strNeed, ";");
                    int iSent = 0;
                    foreach (basicNode tUse in aUse)
                    {
                        if (aNeed.Length == 2 && a.m_aItem.Exists(p => p.m_id == tUse.value1 && p.m_template_id == aNeed[0]))
                        {
                            iSent += tUse.value2;
                        }
                    }
                    if (aNeed.Length == 2 && iSent < aNeed[1])
                    {
                        iResult = (int)eMsgOperateResult.OR_Error_Item;
                    }
                }
                if (iResult == (int)eMsgOperateResult.OR_Succeed && !TakeItems(a, aUse, eMsgOperateType.OT_NpcEvolution, aPush))
                {
                    iResult = (int)eMsgOperateResult.OR_Error_Item;
                }
            }
            if (iResult != (int)eMsgOperateResult.OR_Succeed)
            {
                PushResult(aPush, eMsgOperateType.OT_NpcEvolution, iResult);
                return;
            }
            sNpc tNpc = a.m_aNpc[iIndex];
            tNpc.m_template_id = iNext;
            tNpc.m_exp = 0;
            a.m_aNpc[iIndex] = tNpc;
            PushNpc(aPush, 2, tNpc);
        }

        // CTG_RequestCommitPay: 只有测试标记过 (GameServer.f_MarkPaid) 的 PaySC 才算付了款: 加 GetDiamonds 钻石,
        // VIP 经验加 Cost, VIP 等级取 UpLvPay 不超过它的最高一级 (VipLvSC); 否则回 OR_Error_PayCommitFails
        [Request(SocketCommand.CTG_RequestCommitPay)]
        public void f_CommitPay(Account a, byte[] aBody, List<Packet> aPush)
        {
            int iPayId = f_Int(aBody, 0);
            ScTable tPay = m_Sc["PaySC"];
            string[] aPay = tPay.f_Get(iPayId);
            basicNode1 tRet = new basicNode1();
            if (aPay == null || !a.m_aPaid.Remove(iPayId))
            {
                tRet.value1 = (int)eMsgOperateResult.OR_Error_PayCommitFails;
                aPush.Add(new Packet(SocketCommand.GTC_ResponseCommitPay, f_One(tRet)));
                return;
            }
            a.m_iDiamond += tPay.f_Int(aPay, "GetDiamonds");
            a.m_aPayNum[iPayId] = a.m_aPayNum.GetValueOrDefault(iPayId) + 1;
            a.m_iVipExp += tPay.f_Int(aPay, "Cost");
            PushRole(aPush, eChangeRoleDataType.eDiamond, a.m_iDiamond);
            PushRole(aPush, eChangeRoleDataType.eVipExp, a.m_iVipExp);
            ScTable tVip = m_Sc["VipLvSC"];
            int iVipLv = a.m_iVipLv;
            foreach (string[] aVip in tVip.m_aRows)
            {
                if (tVip.f_Int(aVip, "UpLvPay") <= a.m_iVipExp && tVip.f_Int(aVip, "Id") > iVipLv)
                {
                    iVipLv = tVip.f_Int(aVip, "Id");
                }
            }
            if (iVipLv != a.m_iVipLv)
            {
                a.m_iVipLv = iVipLv;
                PushRole(aPush, eChangeRoleDataType.eVipLevel, a.m_iVipLv);
            }
            aPush.Add(new Packet(SocketCommand.GTC_ResponseCommitPay, f_One(tRet)));
        }

        // 登陆成功后发的开局数据: 角色, 物品, 英雄/怪物, 建筑, 阵型, 关卡, 编年史 (都是 node 0 的列表)
        public List<Packet> f_LoginData(Account a)
        {
            List<Packet> aData = new List<Packet>();
            NewDay(a);
            CMsg_GTC_AccountLoginRelt tRole = new CMsg_GTC_AccountLoginRelt();
            tRole.m_sMainInfo = MainInfo(a);
            tRole.m_sSubInfo.m_nRoleExp = a.m_iExp;
            tRole.m_sSubInfo.m_nDiamond = a.m_iDiamond;
            tRole.m_sSubInfo.m_nMoney = a.m_iMoney;
            tRole.m_sSubInfo.m_nMapId = a.m_iMapId;
            tRole.m_sSubInfo.m_nEnergy = a.m_iEnergy;
            tRole.m_sSubInfo.m_nCarryNum = a.m_iCarryNum;
            tRole.m_sSubInfo.m_nItemBagLimit = a.m_iItemBagLimit;
            tRole.m_sSubInfo.m_nBuildLimit = a.m_iBuildLimit;
            tRole.m_sSubInfo.m_nReviveNum = a.m_iReviveNum;
            tRole.m_sSubInfo.m_nFormationId = a.m_iFormationId;
            tRole.m_sSubInfo.m_strSignatur = a.m_strSignature;
            tRole.m_sSubInfo.m_iStudyStep = a.m_iStudyStep;
            tRole.m_sSubInfo.m_nSignIndex = a.m_iSignIndex;
            tRole.m_sSubInfo.m_nVipExp = a.m_iVipExp;
            tRole.m_sSubInfo.m_nExploitNum = a.m_iExploit;
            tRole.m_sSubInfo.m_nEnergyTimes = a.m_iEnergyTimes;
            tRole.m_sSubInfo.m_nGoldTimes = a.m_iGoldTimes;
            tRole.m_sSubInfo.m_nBagExpandTimes = a.m_iBagExpandTimes;
            tRole.m_sSubInfo.m_nCanGainGold = ShopEffect(SHOP_GOLD);
            tRole.m_sSubInfo.m_nClientCache1 = a.m_iClientCache1;
            tRole.m_sSubInfo.m_nClientCache2 = a.m_iClientCache2;
            tRole.m_sSubInfo.m_nGuildId = a.m_iGuildId;
            tRole.m_sSubInfo.m_nGuildType = a.m_iGuildPower;
            aData.Add(new Packet(SocketCommand.GTC_RoleData, f_One(tRole)));
            aData.Add(new Packet(SocketCommand.CMsg_GTC_ItemData, f_List(a.m_aItem.ConvertAll(t => (SockBaseDT)ItemNode(0, t, 0)).ToArray())));
            aData.Add(new Packet(SocketCommand.CMsg_GTC_NpcData, f_List(a.m_aNpc.ConvertAll(t => (SockBaseDT)NpcNode(0, t)).ToArray())));
            aData.Add(new Packet(SocketCommand.GTC_BuildData, f_List(a.m_aBuild.ConvertAll(t => (SockBaseDT)new BuildNode { m_build = t }).ToArray())));
            aData.Add(new Packet(SocketCommand.CMsg_GTC_FormationData, f_List(a.m_aFormation.ConvertAll(t => (SockBaseDT)t).ToArray())));
            aData.Add(new Packet(SocketCommand.CMsg_GTC_tollgateData, f_List(a.m_aTollgate.ConvertAll(t => (SockBaseDT)TollgateNode(0, t)).ToArray())));
            aData.Add(new Packet(SocketCommand.GTC_AnnalsData, f_List(a.m_aAnnals.ConvertAll(i => (SockBaseDT)new sAnnalsDataNode { m_annal_id = i }).ToArray())));
            aData.AddRange(SocialData(a));
            return aData;
        }

        // 队长: 当前阵型的第一个英雄
        sNpc Leader(Account a)
        {
            sFormationDataNode tFormation = a.m_aFormation.Find(p => p.m_key == a.m_iFormationId);
            return a.m_aNpc.Find(p => p.m_id == tFormation.m_hero_list1);
        }

        // 别人也看得到的角色信息 (登陆数据, 天梯对手): 队长是它的 NpcSC Id
        sRoleMainInfo MainInfo(Account a)
        {
            sRoleMainInfo tInfo = new sRoleMainInfo();
            tInfo.m_nRoleGUID = a.m_iUserId;
            tInfo.m_szRoleName = a.m_strRoleName;
            tInfo.m_nLevel = a.m_iLv;
            tInfo.m_nFirstNpcId = Leader(a).m_template_id;
            tInfo.m_nRoleVipLv = a.m_iVipLv;
            return tInfo;
        }
        #endregion

        #region 包体
        public static T f_Read<T>(byte[] aBody, int iIndex = 0)
        {
            return (T)ccSocketMessagePool.f_BytesToStruct(typeof(T), aBody, iIndex);
        }

        // 包体的第 iIndex 个 int
        public static int f_Int(byte[] aBody, int iIndex)
        {
            return BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(aBody, iIndex * 4, 4));
        }

        // 升级/进阶的包体: npcId, 个数 (含客户端跳过的项), 然后是实际送来的 basicNode{物品Key, 数量}
        static List<basicNode> UseGoods(byte[] aBody)
        {
            List<basicNode> aUse = new List<basicNode>();
            int iSize = CreateSocketBuf.f_StructToBytes(new basicNode()).Length;
            int iNum = Math.Min(f_Int(aBody, 1), (aBody.Length - 8) / iSize);
            for (int i = 0; i < iNum; i++)
            {
                aUse.Add(f_Read<basicNode>(aBody, 8 + i * iSize));
            }
            return aUse;
        }

        public static byte[] f_One(object tData)
        {
            return CreateSocketBuf.f_StructToBytes(tData);
        }

        // [个数][个数 x 结构]
        public static byte[] f_List(params SockBaseDT[] aData)
        {
            CreateSocketBuf cBuf = new CreateSocketBuf();
            cBuf.f_Add(aData.Length);
            foreach (SockBaseDT t in aData)
            {
                cBuf.f_Add(t);
            }
            return cBuf.f_GetBuf();
        }

        // [iData1][个数][个数 x 结构]
        public static byte[] f_Int2<T>(int iData1, List<T> aData) where T : SockBaseDT
        {
            CreateSocketBuf cBuf = new CreateSocketBuf();
            cBuf.f_Add(iData1);
            cBuf.f_Add(aData.Count);
            foreach (T t in aData)
            {
                cBuf.f_Add(t);
            }
            return cBuf.f_GetBuf();
        }

        static void PushRole(List<Packet> aPush, eChangeRoleDataType tType, int iValue)
        {
            if (aPush == null)
            {
                return;
            }
            sChangeRoleData tData = new sChangeRoleData();
            tData.m_eChangeType = tType;
            tData.m_dwValue = iValue;
            aPush.Add(new Packet(SocketCommand.CMsg_GTC_ChangeRoleData, f_List(tData)));
        }

        static void PushItem(List<Packet> aPush, int iNodeType, sItem tItem, eMsgOperateType tOperate)
        {
            if (aPush == null)
            {
                return;
            }
            aPush.Add(new Packet(SocketCommand.CMsg_GTC_ItemData, f_List(ItemNode(iNodeType, tItem, tOperate))));
        }

        static void PushNpc(List<Packet> aPush, int iNodeType, sNpc tNpc)
        {
            if (aPush == null)
            {
                return;
            }
            aPush.Add(new Packet(SocketCommand.CMsg_GTC_NpcData, f_List(NpcNode(iNodeType, tNpc))));
        }

        // 列表包的一项: m_node_type 0 初始 1 新增 2 更新 3 删除
        static sItemNode ItemNode(int iNodeType, sItem tItem, eMsgOperateType tOperate)
        {
            sItemNode tNode = new sItemNode();
            tNode.m_node_type = iNodeType;
            tNode.m_item = tItem;
            tNode.m_operate_type = tOperate;
            return tNode;
        }

        static sNpcNode NpcNode(int iNodeType, sNpc tNpc)
        {
            sNpcNode tNode = new sNpcNode();
            tNode.m_node_type = iNodeType;
            tNode.m_npc = tNpc;
            return tNode;
        }

        static sTollgateDataNode TollgateNode(int iNodeType, sTollgate tTollgate)
        {
            sTollgateDataNode tNode = new sTollgateDataNode();
            tNode.m_node_type = iNodeType;
            tNode.m_sTollgate = tTollgate;
            return tNode;
        }

        static void PushResult(List<Packet> aPush, eMsgOperateType tCommand, int iResult)
        {
            stGameCommandReturn tRet = new stGameCommandReturn();
            tRet.iCommand = (int)tCommand;
            tRet.iData = iResult;
            aPush.Add(new Packet(SocketCommand.CMsg_CTG_OperateResult, f_One(tRet)));
        }
        #endregion
    }
}
