// 替身: 游戏服务器的战斗请求 (不是重写的服务器): 协助英雄, 战斗中用道具, 活动关卡, 天梯, 客户端标记.
using System;
using System.Collections.Generic;
using System.Linq;
using ccU3DEngine;

namespace StandInServer
{
    public partial class GameWorld
    {
        public const int LADDER_TICKET = 5101;  // 天梯券: 挑战一次用一张
        public const int LADDER_NUM = 8;        // 天梯一次匹配的对手数 (不足时补空位)

        #region 协助英雄
        // GTC_RequestFriendHeroData: 别的帐号各出队长 (当前阵型的第一个英雄), 客户端按好友与陌生人分开; 再发一个空表表示发完
        [Request(SocketCommand.GTC_RequestFriendHeroData)]
        public void f_FriendHeroData(Account a, byte[] aBody, List<Packet> aPush)
        {
            List<sNpcNode> aHero = new List<sNpcNode>();
            foreach (Account tOther in m_aAccount.Values)
            {
                if (tOther != a)
                {
                    aHero.Add(NpcNode(0, Leader(tOther)));
                }
            }
            aPush.Add(new Packet(SocketCommand.GTC_FriendHeroData, f_Int2(0, aHero)));
            aPush.Add(new Packet(SocketCommand.GTC_FriendHeroData, f_Int2(0, new List<sNpcNode>())));
        }
        #endregion

        #region 战斗中
        // CTG_UseItemInTollgate: 关卡或天梯战斗中用掉一个道具 (物品 Key); 不在战斗中或没有该物品时回 OT_UseItem 的 OR_Error_Item
        [Request(SocketCommand.CTG_UseItemInTollgate)]
        public void f_UseItemInTollgate(Account a, byte[] aBody, List<Packet> aPush)
        {
            basicNode tUse = new basicNode();
            tUse.value1 = f_Int(aBody, 0);
            tUse.value2 = 1;
            if (a.m_iCurTollgate == 0 && a.m_iLadderEnemy == 0 || !TakeItems(a, new List<basicNode> { tUse }, eMsgOperateType.OT_UseItem, aPush))
            {
                PushResult(aPush, eMsgOperateType.OT_UseItem, (int)eMsgOperateResult.OR_Error_Item);
            }
        }
        #endregion

        #region 活动关卡
        // CTG_RequestActivityTollgate: 此刻开放的活动关卡 (ActivityWeekSC), 各带离关闭的秒数和今天进入的次数
        [Request(SocketCommand.CTG_RequestActivityTollgate)]
        public void f_ActivityTollgate(Account a, byte[] aBody, List<Packet> aPush)
        {
            List<basicNode2> aOpen = new List<basicNode2>();
            foreach (string[] aState in m_Sc["ActivitySC"].m_aRows)
            {
                int iStateId = int.Parse(aState[0]);
                int iLeft = ActivityLeftTime(iStateId);
                if (iLeft > 0)
                {
                    basicNode2 tNode = new basicNode2();
                    tNode.value1 = iStateId;
                    tNode.value2 = iLeft;
                    tNode.value3 = ActivityCount(a, iStateId);
                    aOpen.Add(tNode);
                }
            }
            aPush.Add(new Packet(SocketCommand.CTG_RequestActivityTollgateResult, f_Int2(0, aOpen)));
        }

        // 进入活动关卡 (CTG_RequestEnterTollgate): 没开放的算不存在, 今天各活动合计进入的次数到了 VIP 等级的 ActivityLimit 时拒绝;
        // 否则记下一次
        int ActivityEnter(Account a, int iStateId)
        {
            if (ActivityLeftTime(iStateId) <= 0)
            {
                return (int)eMsgOperateResult.OR_Error_TollgateNoId;
            }
            int iCount = 0;
            foreach (string[] aState in m_Sc["ActivitySC"].m_aRows)
            {
                iCount += ActivityCount(a, int.Parse(aState[0]));
            }
            ScTable tVip = m_Sc["VipLvSC"];
            if (iCount >= tVip.f_Int(tVip.f_Get(a.m_iVipLv), "ActivityLimit"))
            {
                return (int)eMsgOperateResult.OR_Error_TollgateNumLimite;
            }
            a.m_aActivityCount[iStateId] = ActivityCount(a, iStateId) + 1;
            return (int)eMsgOperateResult.OR_Succeed;
        }

        // 今天进入该活动关卡的次数 (换了一天清零)
        int ActivityCount(Account a, int iStateId)
        {
            if (a.m_ActivityDay != DateTime.Today)
            {
                a.m_ActivityDay = DateTime.Today;
                a.m_aActivityCount.Clear();
            }
            int iCount;
            a.m_aActivityCount.TryGetValue(iStateId, out iCount);
            return iCount;
        }

        // ActivityWeekSC: BeginTime/EndTime 是 "星期几(1-7);时", StateID 是这段时间开放的活动关卡; 返回离关闭的秒数, 没开放时 0
        int ActivityLeftTime(int iStateId)
        {
            DateTime tNow = DateTime.Now;
            double fNow = ((int)(tNow.DayOfWeek + 6) % 7 + 1) * 24 + tNow.TimeOfDay.TotalHours;
            ScTable tWeek = m_Sc["ActivityWeekSC"];
            foreach (string[] aWeek in tWeek.m_aRows)
            {
                int[] aBegin = ccMath.f_String2ArrayInt(tWeek.f_Str(aWeek, "BeginTime"), ";");
                int[] aEnd = ccMath.f_String2ArrayInt(tWeek.f_Str(aWeek, "EndTime"), ";");
                int iEnd = aEnd[0] * 24 + aEnd[1];
                if (Array.IndexOf(ccMath.f_String2ArrayInt(tWeek.f_Str(aWeek, "StateID"), ";"), iStateId) >= 0
                    && aBegin[0] * 24 + aBegin[1] <= fNow && fNow < iEnd)
                {
                    return (int)((iEnd - fNow) * 3600);
                }
            }
            return 0;
        }
        #endregion

        #region 天梯
        // CTG_RequestMatchingEnemy: 等级最接近的 8 个别的帐号 (不足时补 RoleGUID 0 的空位, 客户端数满 8 个才回调)
        [Request(SocketCommand.CTG_RequestMatchingEnemy)]
        public void f_MatchingEnemy(Account a, byte[] aBody, List<Packet> aPush)
        {
            List<Account> aOther = m_aAccount.Values.Where(p => p != a).OrderBy(p => Math.Abs(p.m_iLv - a.m_iLv)).ToList();
            SockBaseDT[] aEnemy = new SockBaseDT[LADDER_NUM];
            for (int i = 0; i < LADDER_NUM; i++)
            {
                aEnemy[i] = i < aOther.Count ? MainInfo(aOther[i]) : new sRoleMainInfo();
            }
            aPush.Add(new Packet(SocketCommand.GTC_RequestMatchingRelt, f_List(aEnemy)));
        }

        // CTG_RequestAttackEnemy: 用一张天梯券挑战别的帐号: 先发对方的建筑和怪物 (节点 0, 客户端当作防守方), 再回
        // GTC_RequestAttackEnemyRelt (对方的主城地图); 没有该帐号, 挑战自己, 没有天梯券时只回结果
        [Request(SocketCommand.CTG_RequestAttackEnemy)]
        public void f_AttackEnemy(Account a, byte[] aBody, List<Packet> aPush)
        {
            Account tEnemy = f_GetAccount(f_Int(aBody, 0));
            stLadderRet tRet = new stLadderRet();
            tRet.m_nEnemyOid = f_Int(aBody, 0);
            int iTicket = a.m_aItem.FindIndex(p => p.m_template_id == LADDER_TICKET);
            if (tEnemy == null)
            {
                tRet.m_nResult = eMsgOperateResult.OR_Error_NoPlayer;
            }
            else if (tEnemy == a)
            {
                tRet.m_nResult = eMsgOperateResult.OR_Error_PlayerAttackedNoYou;
            }
            else if (iTicket < 0 || !TakeItems(a, new List<basicNode> { new basicNode { value1 = a.m_aItem[iTicket].m_id, value2 = 1 } }, eMsgOperateType.OT_UseItem, aPush))
            {
                tRet.m_nResult = eMsgOperateResult.OR_Error_Item;
            }
            else
            {
                a.m_iLadderEnemy = tEnemy.m_iUserId;
                tRet.m_nMapId = tEnemy.m_iMapId;
                aPush.Add(new Packet(SocketCommand.GTC_BuildData, f_List(tEnemy.m_aBuild.ConvertAll(t => (SockBaseDT)new BuildNode { m_build = t }).ToArray())));
                aPush.Add(new Packet(SocketCommand.CMsg_GTC_NpcData, f_List(tEnemy.m_aNpc.FindAll(p => p.m_type == 1).ConvertAll(t => (SockBaseDT)NpcNode(0, t)).ToArray())));
            }
            aPush.Add(new Packet(SocketCommand.GTC_RequestAttackEnemyRelt, f_One(tRet)));
        }

        // CTG_AttackEnemyResult (自己, 结果): 赢了挑战中的对手得天梯的奖励 (BraveBattleSC 中 RequiredLV 不超过自己等级的最后一行:
        // AwardEXP 角色经验, AwardItemID 的 DropOutSC), 回 CTG_DropResult OT_TollgateAward 和奖励表, 否则 OT_GiveUpTollgate
        [Request(SocketCommand.CTG_AttackEnemyResult)]
        public void f_AttackEnemyResult(Account a, byte[] aBody, List<Packet> aPush)
        {
            ScTable tBrave = m_Sc["BraveBattleSC"];
            string[] aBrave = tBrave.m_aRows.FindLast(p => tBrave.f_Int(p, "RequiredLV") <= a.m_iLv);
            bool bWin = f_Int(aBody, 1) == 1 && a.m_iLadderEnemy != 0 && aBrave != null;
            a.m_iLadderEnemy = 0;
            if (!bWin)
            {
                aPush.Add(new Packet(SocketCommand.CTG_DropResult, f_Int2((int)eMsgOperateType.OT_GiveUpTollgate, new List<basicNode2>())));
                return;
            }
            aPush.Add(new Packet(SocketCommand.CTG_DropResult, f_Int2((int)eMsgOperateType.OT_TollgateAward, Award(a, tBrave, aBrave, aPush))));
        }
        #endregion
    }
}
