// 协议命令号 (客户端与替身服务器共用)
// MSG_CGameMsg 是发送包头 NetMsgHead.byHostCmd 的主命令; 其余是消息号:
// 发送时放在 NetMsgHead.wAssistantCmd, 接收时在 PackHead.iPackType (ccSocketMessagePool 以它的十进制字符串为键).
// 编号: 101.. 客户端发往游戏服 (PING 与 GTC_GuildMemberData 两个方向共用一个号), 201.. 游戏服发来, 301.. 聊天服.
public class SocketCommand
{
    /// <summary>
    /// Every outgoing packet carries this same main command, so which request it is comes only from
    /// the message number; two requests must never share a number.
    /// </summary>
    public const int MSG_CGameMsg = 1;

    // 客户端 -> 游戏服
    public const int CTG_AccountEnter = 101;
    /// <summary>
    /// A received reply is dispatched under the decimal string of its number, e.g. type 203 under
    /// the key "203", so numbers must stay unique across all blocks.
    /// </summary>
    public const int CTG_AccountCreate = 102;
    public const int PING = 103;
    /// <summary>
    /// Despite the GTC_ prefix, these numbers (104, 105, 108, 114 to 118 and 145) lie in the
    /// client-to-server range; the number, not the prefix, gives the direction.
    /// </summary>
    public const int GTC_RequestUpgradeNpc = 104;
    public const int GTC_RequestEvolutionNpc = 105;
    public const int CTG_GetOffEquip = 106;
    public const int CTG_DressEquip = 107;
    public const int GTC_RequestNpcAddSkill = 108;
    public const int CTG_SaleItem = 109;
    public const int CTG_BuyItem = 110;
    public const int CTG_RequestRandomShopList = 111;
    public const int CTG_RequestLottery = 112;
    public const int CTG_RequestCreateBuild = 113;
    public const int GTC_RequestDeleteBuild = 114;
    public const int GTC_RequestMoveBuild = 115;
    public const int GTC_RequestUpgradeBuild = 116;
    public const int GTC_RequestResearchBuild = 117;
    public const int GTC_RequestResearchNpc = 118;
    public const int CTG_BuildProduceSoulStone = 119;
    public const int CTG_RequestSynthetic = 120;
    public const int CTG_SetFormationData = 121;
    public const int CTG_SetCurrentFormationId = 122;
    public const int CTG_RequestTaskList = 123;
    public const int CTG_RequestGiveTask = 124;
    public const int CTG_RequestTaskAward = 125;
    public const int CTG_UseItemInTollgate = 126;
    public const int CTG_UseItem = 127;
    public const int CTG_RequestEnterTollgate = 128;
    public const int CTG_RequestTollgateAward = 129;
    public const int C2G_RequestAddFriend = 130;
    public const int C2G_AddFriend = 131;
    /// <summary>
    /// G2G_DeleteFriend is likewise a client request by its number, 132.
    /// </summary>
    public const int G2G_DeleteFriend = 132;
    public const int CTG_FindPlayer = 133;
    public const int CTG_RequestPlayerInfo = 134;
    public const int CTG_RequestMatchingEnemy = 135;
    public const int CTG_RequestAttackEnemy = 136;
    public const int CTG_AttackEnemyResult = 137;
    public const int CTG_ChangeRoleSignature = 138;
    public const int CTG_RequestRoleSignature = 139;
    public const int CTG_ChangeRoleNewBieGuide = 140;
    public const int CTG_ChangeRoleName = 141;
    public const int CTG_RequestRandName = 142;
    public const int CTG_RequestSignAward = 143;
    public const int CTG_RequestActivityTollgate = 144;
    public const int GTC_RequestFriendHeroData = 145;
    public const int CTG_RequestFindGuild = 146;
    public const int GTC_GuildMemberData = 147;
    public const int CTG_RequestCreateGuild = 148;
    public const int CTG_RequestDeleteGuild = 149;
    public const int CTG_RequestChangeGuild = 150;
    public const int CTG_RequestChangeGuildAnnouncement = 151;
    public const int CTG_RequestFindGuildList = 152;
    public const int CTG_RequestChatAward = 153;
    public const int CTG_RequestShopDiscount = 154;
    public const int CTG_RequestCommitPay = 155;
    public const int CTG_RequestPayRecords = 156;
    /// <summary>
    /// Last client request number; a new request would take 158, keeping it below 201 and clear of
    /// the server range.
    /// </summary>
    public const int CTG_ChangeRoleClientCache = 157;

    // 游戏服 -> 客户端
    public const int GTC_AccountCreateRelt = 201;
    public const int GTC_AccountEnterResult = 202;
    public const int GTC_RoleData = 203;
    public const int GTC_BuildData = 204;
    public const int CMsg_GTC_NpcData = 205;
    public const int CMsg_GTC_ChangeRoleData = 206;
    public const int CMsg_GTC_ItemData = 207;
    public const int CMsg_GTC_FormationData = 208;
    public const int CMsg_GTC_tollgateData = 209;
    /// <summary>
    /// CMsg_CTG_OperateResult, CTG_DropResult (211) and CTG_RequestActivityTollgateResult (222)
    /// carry client-style prefixes yet are numbered as server messages.
    /// </summary>
    public const int CMsg_CTG_OperateResult = 210;
    public const int CTG_DropResult = 211;
    public const int GTC_TaskData = 212;
    public const int GTC_AnnalsData = 213;
    public const int GTC_TaskList = 214;
    public const int GTC_RequestMatchingRelt = 215;
    public const int GTC_RequestAttackEnemyRelt = 216;
    public const int GTC_FriendData = 217;
    public const int GTC_NotifyChatAddress = 218;
    public const int GTC_RequestPlayerInfoResult = 219;
    public const int GTC_FindPlayerResult = 220;
    public const int GTC_FriendHeroData = 221;
    public const int CTG_RequestActivityTollgateResult = 222;
    public const int GTC_GuildData = 223;
    public const int GTC_RequestReturnGuildList = 224;
    public const int GTC_RequestReturnRandomShopList = 225;
    public const int GTC_ResponseRoleSignature = 226;
    public const int GTC_ResponseShopDiscount = 227;
    public const int GTC_ResponseRandName = 228;
    public const int GTC_ResponseCommitPay = 229;
    public const int GTC_ResponsePayRecords = 230;

    // 聊天服
    public const int c2c_EnterChatSvr = 301;
    /// <summary>
    /// The chat numbers start at 301, apart from both game-server ranges, so adding game messages
    /// below 301 cannot collide with them.
    /// </summary>
    public const int c2c_EnterChatSvrRelt = 302;
    public const int CHAT_Notice = 303;
    public const int c2c_DeleteNotice = 304;
}
