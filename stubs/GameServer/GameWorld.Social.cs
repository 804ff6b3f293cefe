// 替身: 游戏服务器的好友, 聊天服消息 (邮件) 与公会 (不是重写的服务器, 只让客户端代码能跑).
// 别的玩家的变化发到它在线的连接 (游戏服或聊天服); 不在线时它下次登陆收到 (登陆数据, 或聊天服登陆时补发留着的消息).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ccU3DEngine;

namespace StandInServer
{
    // 一条聊天服的消息 (CHAT_Notice): 留在收件人的帐号里; 附件 (消息体 "#99#" 之后, 奖励串) 只领一次
    public class ChatNotice
    {
        public sMSG_CChatMsg m_Head;
        public string m_strText;        // "名字#标题#内容[#99#附件]"
        public string m_strAward;       // 附件, 领过或没有为 null
        public bool m_bSent;            // 已发到收件人的聊天连接
    }

    public partial class GameWorld
    {
        public const int GUILD_LV = 20;         // 建公会要的等级与钻石 (同 GonghuiCreate.f_CreateUnion)
        public const int GUILD_DIAMOND = 2000;

        readonly Dictionary<int, sGuild> m_aGuild = new Dictionary<int, sGuild>();
        int m_iNextGuildId = 1;

        #region 好友
        // GTC_FriendData 的一项 (好友 b), m_node_type 0 初始 1 新增 3 删除
        sFriendNode FriendNode(int iNodeType, Account b)
        {
            sRoleMainInfo tInfo = MainInfo(b);
            sFriendNode tNode = new sFriendNode();
            tNode.m_node_type = iNodeType;
            tNode.m_nRoleGUID = tInfo.m_nRoleGUID;
            tNode.m_szRoleName = tInfo.m_szRoleName;
            tNode.m_nLevel = tInfo.m_nLevel;
            tNode.m_nFirstNpcId = tInfo.m_nFirstNpcId;
            tNode.m_nRoleVipLv = tInfo.m_nRoleVipLv;
            return tNode;
        }

        // CTG_FindPlayer [用户Id] -> GTC_FindPlayerResult (没有这个玩家时 m_nRoleGUID 为 0)
        [Request(SocketCommand.CTG_FindPlayer)]
        public void f_FindPlayer(Account a, byte[] aBody, List<Packet> aPush)
        {
            Account b = f_GetAccount(f_Int(aBody, 0));
            aPush.Add(new Packet(SocketCommand.GTC_FindPlayerResult, f_One(b == null ? new sRoleMainInfo() : MainInfo(b))));
        }

        // CTG_RequestPlayerInfo [用户Id] -> GTC_RequestPlayerInfoResult
        [Request(SocketCommand.CTG_RequestPlayerInfo)]
        public void f_PlayerInfo(Account a, byte[] aBody, List<Packet> aPush)
        {
            Account b = f_GetAccount(f_Int(aBody, 0));
            stOtherPlayerInfor tInfo = new stOtherPlayerInfor();
            if (b != null)
            {
                tInfo.m_sMainInfo = MainInfo(b);
            }
            aPush.Add(new Packet(SocketCommand.GTC_RequestPlayerInfoResult, f_One(tInfo)));
        }

        // CTG_RequestRoleSignature [用户Id] -> GTC_ResponseRoleSignature
        [Request(SocketCommand.CTG_RequestRoleSignature)]
        public void f_RoleSignature(Account a, byte[] aBody, List<Packet> aPush)
        {
            Account b = f_GetAccount(f_Int(aBody, 0));
            sSignature tRet = new sSignature();
            tRet.m_iUserId = f_Int(aBody, 0);
            tRet.cSignature = b == null ? null : b.m_strSignature;
            aPush.Add(new Packet(SocketCommand.GTC_ResponseRoleSignature, f_One(tRet)));
        }

        // C2G_RequestAddFriend [请求方, 对方]: 对方收到一条好友请求的消息 (ep_RequestFriend)
        [Request(SocketCommand.C2G_RequestAddFriend)]
        public void f_RequestAddFriend(Account a, byte[] aBody, List<Packet> aPush)
        {
            Account b = f_GetAccount(f_Int(aBody, 1));
            if (b != null && b != a && !a.m_aFriend.Contains(b.m_iUserId))
            {
                SendNotice(a, b, (int)eNoticeType.ep_RequestFriend, a.m_strRoleName + "#好友请求#" + a.m_strRoleName + "请求加你为好友");
            }
        }

        // C2G_AddFriend [接受方, 请求方]: 收到过请求方的好友请求时两人成为好友, 两边都收到 GTC_FriendData 新增
        [Request(SocketCommand.C2G_AddFriend)]
        public void f_AddFriend(Account a, byte[] aBody, List<Packet> aPush)
        {
            Account b = f_GetAccount(f_Int(aBody, 1));
            if (b == null || a.m_aFriend.Contains(b.m_iUserId) ||
                a.m_aNotice.RemoveAll(p => p.m_Head.sender_id == b.m_iUserId && p.m_Head.type == (int)eNoticeType.ep_RequestFriend) == 0)
            {
                return;
            }
            a.m_aFriend.Add(b.m_iUserId);
            b.m_aFriend.Add(a.m_iUserId);
            Push(a, aPush, a, new Packet(SocketCommand.GTC_FriendData, f_List(FriendNode(1, b))));
            Push(a, aPush, b, new Packet(SocketCommand.GTC_FriendData, f_List(FriendNode(1, a))));
        }

        // G2G_DeleteFriend [删除方, 好友]: 两边的好友表都删掉 (GTC_FriendData 删除)
        [Request(SocketCommand.G2G_DeleteFriend)]
        public void f_DeleteFriend(Account a, byte[] aBody, List<Packet> aPush)
        {
            Account b = f_GetAccount(f_Int(aBody, 1));
            if (b == null || !a.m_aFriend.Remove(b.m_iUserId))
            {
                return;
            }
            b.m_aFriend.Remove(a.m_iUserId);
            Push(a, aPush, a, new Packet(SocketCommand.GTC_FriendData, f_List(FriendNode(3, b))));
            Push(a, aPush, b, new Packet(SocketCommand.GTC_FriendData, f_List(FriendNode(3, a))));
        }

        // 登陆数据里的好友列表与所在的公会
        List<Packet> SocialData(Account a)
        {
            List<Packet> aData = new List<Packet>();
            aData.Add(new Packet(SocketCommand.GTC_FriendData, f_List(a.m_aFriend.ConvertAll(i => (SockBaseDT)FriendNode(0, f_GetAccount(i))).ToArray())));
            if (a.m_iGuildId != 0)
            {
                aData.Add(GuildPacket(a.m_iGuildId));
            }
            return aData;
        }

        // 发给帐号 b: 是提出请求的 a 时随回复一起发, 否则发到 b 在线的游戏连接
        void Push(Account a, List<Packet> aPush, Account b, params Packet[] aPacket)
        {
            if (b == a)
            {
                aPush.AddRange(aPacket);
            }
            else
            {
                Send(b.m_Session, aPacket);
            }
        }

        // 发到别的连接; 不在线或连接已断返回 false
        static bool Send(Session tSession, params Packet[] aPacket)
        {
            if (tSession == null)
            {
                return false;
            }
            try
            {
                foreach (Packet tPacket in aPacket)
                {
                    tSession.f_Send(tPacket);
                }
                return true;
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            return false;
        }
        #endregion

        #region 聊天服的消息
        // CHAT_Notice (聊天服): [0][发送者][首发英雄][类型][优先级][收件人][0][消息体类别][等级] + "名字#标题#内容[#99#附件]"
        [Request(SocketCommand.CHAT_Notice, true)]
        public void f_ChatNotice(Account a, byte[] aBody, List<Packet> aPush)
        {
            Account b = f_GetAccount(f_Int(aBody, 5));
            if (b != null)
            {
                SendNotice(a, b, f_Int(aBody, 3), Encoding.UTF8.GetString(aBody, 36, aBody.Length - 36));
            }
        }

        // c2c_DeleteNotice (聊天服): [收件人][消息Id (long)]
        [Request(SocketCommand.c2c_DeleteNotice, true)]
        public void f_DeleteNotice(Account a, byte[] aBody, List<Packet> aPush)
        {
            long iId = BinaryPrimitives.ReadInt64LittleEndian(new ReadOnlySpan<byte>(aBody, 4, 8));
            a.m_aNotice.RemoveAll(p => p.m_Head.id == iId);
        }

        // 聊天服登陆成功: 记下连接, 补发还没发到的消息
        public List<Packet> f_ChatLogin(Account a, Session tSession)
        {
            a.m_ChatSession = tSession;
            List<Packet> aData = new List<Packet>();
            foreach (ChatNotice tNotice in a.m_aNotice.FindAll(p => !p.m_bSent))
            {
                aData.Add(NoticePacket(tNotice));
                tNotice.m_bSent = true;
            }
            return aData;
        }

        // a 发给 b 的消息: 留在 b 的帐号里, b 在聊天服在线就发过去
        void SendNotice(Account a, Account b, int iType, string strText)
        {
            string[] aPart = strText.Split(new string[] { "#99#" }, StringSplitOptions.None);
            ChatNotice tNotice = new ChatNotice();
            tNotice.m_strText = strText;
            tNotice.m_strAward = aPart.Length > 1 ? aPart[1] : null;
            tNotice.m_Head.id = m_iNextKey++;
            tNotice.m_Head.sender_id = a.m_iUserId;
            tNotice.m_Head.sender_first_hero_id = Leader(a).m_template_id;
            tNotice.m_Head.type = iType;
            tNotice.m_Head.priority = (int)eNoticePriority.ep_NoticePriority1;
            tNotice.m_Head.addressee_id = b.m_iUserId;
            tNotice.m_Head.sender_time = f_Now();
            tNotice.m_Head.type_item = aPart.Length > 1 ? 2 : 1;
            tNotice.m_Head.iLv = a.m_iLv;
            b.m_aNotice.Add(tNotice);
            tNotice.m_bSent = Send(b.m_ChatSession, NoticePacket(tNotice));
        }

        static Packet NoticePacket(ChatNotice tNotice)
        {
            CreateSocketBuf cBuf = new CreateSocketBuf();
            cBuf.f_Add(tNotice.m_Head);
            int iPos = 0;
            cBuf.f_AddEndString(tNotice.m_strText, ref iPos);
            return new Packet(SocketCommand.CHAT_Notice, cBuf.f_GetBuf());
        }

        // CTG_RequestChatAward [消息Id][发送者]: 收到的这条消息的附件给一次, 回 OT_ChatAward
        [Request(SocketCommand.CTG_RequestChatAward)]
        public void f_ChatAward(Account a, byte[] aBody, List<Packet> aPush)
        {
            ChatNotice tNotice = a.m_aNotice.Find(p => p.m_Head.id == f_Int(aBody, 0) && p.m_Head.sender_id == f_Int(aBody, 1) && p.m_strAward != null);
            if (tNotice == null)
            {
                PushResult(aPush, eMsgOperateType.OT_ChatAward, (int)eMsgOperateResult.OR_Error_RquestChatAwardFail);
                return;
            }
            f_GiveRewards(a, tNotice.m_strAward, aPush);
            tNotice.m_strAward = null;
            PushResult(aPush, eMsgOperateType.OT_ChatAward, (int)eMsgOperateResult.OR_Succeed);
        }
        #endregion

        #region 公会
        // 公会的成员 (注册的顺序)
        List<Account> Members(int iGuildId)
        {
            return new List<Account>(m_aAccount.Values).FindAll(p => iGuildId != 0 && p.m_iGuildId == iGuildId);
        }

        // GTC_GuildData: 公会 (没有这个公会时 Id 为 0: 客户端的 "没有公会")
        Packet GuildPacket(int iGuildId)
        {
            sGuild tGuild;
            m_aGuild.TryGetValue(iGuildId, out tGuild);
            return new Packet(SocketCommand.GTC_GuildData, f_One(tGuild));
        }

        // 公会的数据发给提出请求的 a 以外的成员 (a 的客户端收到成功的回复时自己改)
        void PushGuild(Account a, int iGuildId)
        {
            foreach (Account b in Members(iGuildId))
            {
                if (b != a)
                {
                    Send(b.m_Session, GuildPacket(iGuildId));
                }
            }
        }

        // b 的公会 (0 离开) 与会阶: 角色数据; 进入或离开公会时也发它的公会
        void SetGuild(Account a, List<Packet> aPush, Account b, int iGuildId, int iPower)
        {
            List<Packet> aTo = new List<Packet>();
            PushRole(aTo, eChangeRoleDataType.eGuildId, iGuildId);
            PushRole(aTo, eChangeRoleDataType.eGuildType, iPower);
            if (b.m_iGuildId != iGuildId)
            {
                aTo.Add(GuildPacket(iGuildId));
            }
            b.m_iGuildId = iGuildId;
            b.m_iGuildPower = iPower;
            Push(a, aPush, b, aTo.ToArray());
        }

        // 公会等级 (GuildLvSC) 的人员上限
        int GuildMemberLimit(int iGuildId)
        {
            ScTable tLv = m_Sc["GuildLvSC"];
            return tLv.f_Int(tLv.f_Get(m_aGuild[iGuildId].m_level), "GuildMember");
        }

        // CTG_RequestFindGuildList -> GTC_RequestReturnGuildList 所有公会
        [Request(SocketCommand.CTG_RequestFindGuildList)]
        public void f_GuildList(Account a, byte[] aBody, List<Packet> aPush)
        {
            List<sGuildListData> aList = new List<sGuildListData>();
            foreach (sGuild tGuild in m_aGuild.Values)
            {
                sGuildListData tData = new sGuildListData();
                tData.m_id = tGuild.m_id;
                tData.m_name = tGuild.m_name;
                tData.m_level = tGuild.m_level;
                tData.m_iLogo = tGuild.m_logo_id;
                tData.m_member_num = Members(tGuild.m_id).Count;
                aList.Add(tData);
            }
            aPush.Add(new Packet(SocketCommand.GTC_RequestReturnGuildList, f_Int2(0, aList)));
        }

        // CTG_RequestFindGuild [公会Id] -> GTC_GuildData 与 OT_FindGuildResult (没有时 OR_Error_NoGuild)
        [Request(SocketCommand.CTG_RequestFindGuild)]
        public void f_FindGuild(Account a, byte[] aBody, List<Packet> aPush)
        {
            int iGuildId = f_Int(aBody, 0);
            aPush.Add(GuildPacket(iGuildId));
            PushResult(aPush, eMsgOperateType.OT_FindGuildResult, (int)(m_aGuild.ContainsKey(iGuildId) ? eMsgOperateResult.OR_Succeed : eMsgOperateResult.OR_Error_NoGuild));
        }

        // CTG_RequestCreateGuild (stCreateGuild): 不在公会里, 等级 GUILD_LV, 钻石 GUILD_DIAMOND (扣掉), 名字没人用;
        // 新公会是 GuildLvSC 第一级 (耐久 GuildBuildHP), 建的人是会长. 回 GTC_GuildData (自己的公会) 与 OT_CreateGuild
        [Request(SocketCommand.CTG_RequestCreateGuild)]
        public void f_CreateGuild(Account a, byte[] aBody, List<Packet> aPush)
        {
            stCreateGuild tReq = f_Read<stCreateGuild>(aBody);
            eMsgOperateResult tResult = eMsgOperateResult.OR_Succeed;
            if (a.m_iGuildId != 0)
            {
                tResult = eMsgOperateResult.OR_Error_NoGuildType;
            }
            else if (a.m_iLv < GUILD_LV)
            {
                tResult = eMsgOperateResult.OR_Error_NoLevel;
            }
            else if (a.m_iDiamond < GUILD_DIAMOND)
            {
                tResult = eMsgOperateResult.OR_Error_Money;
            }
            else if (string.IsNullOrEmpty(tReq.m_name) || new List<sGuild>(m_aGuild.Values).Exists(p => p.m_name == tReq.m_name))
            {
                tResult = eMsgOperateResult.OR_Error_NameRepetition;
            }
            if (tResult != eMsgOperateResult.OR_Succeed)
            {
                aPush.Add(GuildPacket(a.m_iGuildId));
                PushResult(aPush, eMsgOperateType.OT_CreateGuild, (int)tResult);
                return;
            }
            a.m_iDiamond -= GUILD_DIAMOND;
            PushRole(aPush, eChangeRoleDataType.eDiamond, a.m_iDiamond);
            ScTable tLv = m_Sc["GuildLvSC"];
            sGuild tGuild = new sGuild();
            tGuild.m_id = m_iNextGuildId++;
            tGuild.m_owner_id = a.m_iUserId;
            tGuild.m_level = int.Parse(tLv.m_aRows[0][0]);
            tGuild.m_hp = tLv.f_Int(tLv.m_aRows[0], "GuildBuildHP");
            tGuild.m_logo_id = tReq.m_iLogoId;
            tGuild.m_name = tReq.m_name;
            m_aGuild.Add(tGuild.m_id, tGuild);
            SetGuild(a, aPush, a, tGuild.m_id, (int)eUnionMemberType.eCreate);
            PushResult(aPush, eMsgOperateType.OT_CreateGuild, (int)eMsgOperateResult.OR_Succeed);
        }

        // CTG_RequestChangeGuild [请求方, 公会Id, 操作, 成员, 会阶, 0], 回同一操作的结果:
        // OT_GuildApply 申请加入 (不在公会里, 没满员; 替身服务器当即收下为会员);
        // OT_GuildDeleteMember 踢出会阶低于自己的成员; OT_ChangeGuildMemberPowers 会长设成员为管理/会员, 或让位 (两人会阶对调)
        [Request(SocketCommand.CTG_RequestChangeGuild)]
        public void f_ChangeGuild(Account a, byte[] aBody, List<Packet> aPush)
        {
            int iGuildId = f_Int(aBody, 1);
            eMsgOperateType tOperate = (eMsgOperateType)f_Int(aBody, 2);
            Account b = f_GetAccount(f_Int(aBody, 3));
            int iPower = f_Int(aBody, 4);
            eMsgOperateResult tResult = eMsgOperateResult.OR_Succeed;
            if (!m_aGuild.ContainsKey(iGuildId))
            {
                tResult = eMsgOperateResult.OR_Error_NoGuild;
            }
            else if (tOperate == eMsgOperateType.OT_GuildApply)
            {
                if (a.m_iGuildId != 0 || Members(iGuildId).Count >= GuildMemberLimit(iGuildId))
                {
                    tResult = eMsgOperateResult.OR_Error_NoGuildType;
                }
                else
                {
                    SetGuild(a, aPush, a, iGuildId, (int)eUnionMemberType.eUser);
                }
            }
            else if (a.m_iGuildId != iGuildId)
            {
                tResult = eMsgOperateResult.OR_Error_NoOwner;
            }
            else if (b == null || b == a || b.m_iGuildId != iGuildId)
            {
                tResult = eMsgOperateResult.OR_Error_NoPlayer;
            }
            else if (tOperate == eMsgOperateType.OT_GuildDeleteMember)
            {
                if (a.m_iGuildPower >= b.m_iGuildPower)
                {
                    tResult = eMsgOperateResult.OR_Error_NoOwner;
                }
                else
                {
                    SetGuild(a, aPush, b, 0, 0);
                }
            }
            else if (a.m_iGuildPower != (int)eUnionMemberType.eCreate)
            {
                tResult = eMsgOperateResult.OR_Error_NoOwner;
            }
            else if (iPower < (int)eUnionMemberType.eCreate || iPower > (int)eUnionMemberType.eUser)
            {
                tResult = eMsgOperateResult.OR_Error_NoGuildType;
            }
            else
            {
                if (iPower == (int)eUnionMemberType.eCreate)
                {
                    sGuild tGuild = m_aGuild[iGuildId];
                    tGuild.m_owner_id = b.m_iUserId;
                    m_aGuild[iGuildId] = tGuild;
                    PushGuild(a, iGuildId);
                    SetGuild(a, aPush, a, iGuildId, b.m_iGuildPower);
                }
                SetGuild(a, aPush, b, iGuildId, iPower);
            }
            PushResult(aPush, tOperate, (int)tResult);
        }

        // CTG_RequestChangeGuildAnnouncement (stChangeNotice): 会长或管理改公告, 其他成员收到新的 GTC_GuildData; 回 OT_ChangeGuildAnnouncement
        [Request(SocketCommand.CTG_RequestChangeGuildAnnouncement)]
        public void f_GuildNotice(Account a, byte[] aBody, List<Packet> aPush)
        {
            stChangeNotice tReq = f_Read<stChangeNotice>(aBody);
            eMsgOperateResult tResult = eMsgOperateResult.OR_Succeed;
            if (!m_aGuild.ContainsKey(tReq.m_iUnionId))
            {
                tResult = eMsgOperateResult.OR_Error_NoGuild;
            }
            else if (a.m_iGuildId != tReq.m_iUnionId || a.m_iGuildPower == (int)eUnionMemberType.eUser)
            {
                tResult = eMsgOperateResult.OR_Error_NoOwner;
            }
            else
            {
                sGuild tGuild = m_aGuild[tReq.m_iUnionId];
                tGuild.m_announcement = tReq.strNotice;
                m_aGuild[tReq.m_iUnionId] = tGuild;
                PushGuild(a, tReq.m_iUnionId);
            }
            PushResult(aPush, eMsgOperateType.OT_ChangeGuildAnnouncement, (int)tResult);
        }

        // GTC_GuildMemberData (请求无包体) -> GTC_GuildMemberData [公会Id][个数][sGuildMember...] 自己公会的成员
        [Request(SocketCommand.GTC_GuildMemberData)]
        public void f_GuildMembers(Account a, byte[] aBody, List<Packet> aPush)
        {
            List<sGuildMember> aList = Members(a.m_iGuildId).ConvertAll(b =>
            {
                sGuildMember tMember = new sGuildMember();
                tMember.m_id = b.m_iUserId;
                tMember.m_nFirstNpcId = Leader(b).m_template_id;
                tMember.m_nGuildType = b.m_iGuildPower;
                tMember.m_name = b.m_strRoleName;
                return tMember;
            });
            aPush.Add(new Packet(SocketCommand.GTC_GuildMemberData, f_Int2(a.m_iGuildId, aList)));
        }

        // CTG_RequestDeleteGuild [请求方, 公会Id]: 会长解散公会, 每个成员离开; 回 OT_DeleteGuild
        [Request(SocketCommand.CTG_RequestDeleteGuild)]
        public void f_DeleteGuild(Account a, byte[] aBody, List<Packet> aPush)
        {
            int iGuildId = f_Int(aBody, 1);
            eMsgOperateResult tResult = eMsgOperateResult.OR_Succeed;
            if (!m_aGuild.ContainsKey(iGuildId))
            {
                tResult = eMsgOperateResult.OR_Error_NoGuild;
            }
            else if (a.m_iGuildId != iGuildId || a.m_iGuildPower != (int)eUnionMemberType.eCreate)
            {
                tResult = eMsgOperateResult.OR_Error_NoOwner;
            }
            else
            {
                m_aGuild.Remove(iGuildId);
                foreach (Account b in Members(iGuildId))
                {
                    SetGuild(a, aPush, b, 0, 0);
                }
            }
            PushResult(aPush, eMsgOperateType.OT_DeleteGuild, (int)tResult);
        }
        #endregion
    }
}
