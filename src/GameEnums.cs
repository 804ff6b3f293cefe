/// <summary>
/// Integer codes for difficulty, AI, battles, maps, roles, sockets, items, tasks, messages and
/// operation results, each member with an explicit number. Several enums start at 1, so default(T),
/// which is 0, matches no named member of those enums. Some enums give two names the same number;
/// C# then treats those names as equal, a switch may hold a case for only one of them, and ToString
/// on that value may print either name.
/// </summary>
public enum DIFFICULT
{
    PUTONG = 1,
    KUNNAN = 2,
    EMENG = 3,
    /// <summary>
    /// UNDEFINE_4 to UNDEFINE_6 take the values 4 to 6 under placeholder names.
    /// </summary>
    UNDEFINE_4 = 4,
    UNDEFINE_5 = 5,
    UNDEFINE_6 = 6,
}

/// <summary>
/// These values run 1 to 25 without gaps. Names shared with EM_AIStatic, such as Die (6 here, 12
/// there) or GoHome (3 here, 7 there), carry different numbers, so converting between the two enums
/// through the number lands on a different member.
/// </summary>
public enum EM_AICondition
{
    ViewHaveNpc = 1,
    Walk2DefendPos = 2,
    GoHome = 3,
    MagicAttack = 4,
    Disperse = 5,
    Die = 6,
    RandWalk = 7,
    Lock = 8,
    LookAtNpcIsDie = 9,
    LookAtBuildIsDie = 10,
    ChangeLookAtNpc = 11,
    ChangeLookAtBuild = 12,
    GotoNextRandPath = 13,
    Sleep = 14,
    Impasse = 15,
    Attack = 16,
    Wait = 17,
    WaitMagicCD = 18,
    AutuMove2Pos = 19,
    UpdateAutuMove2Pos = 20,
    DisperseSleep = 21,
    GotoXY = 22,
    ForceWalk2XY = 23,
    BattleForceWalk2XY = 24,
    NeedHelp = 25,
}

/// <summary>
/// No member has the value 4, and Ero sits far below the positive range at -99.
/// </summary>
public enum EM_AIStatic
{
    Sleep = 1,
    Defend = 2,
    Battle = 3,
    RandWalk = 5,
    ForceWalk2XY = 6,
    GoHome = 7,
    Walk2DefendPos = 8,
    GotoHelp = 9,
    BeAttack = 10,
    NavRequest = 11,
    Die = 12,
    FindAttackNpc = 13,
    Impasse = 14,
    Disperse = 15,
    Wait = 16,
    GotoNextRandPath = 17,
    Walk2ViewObj = 18,
    AutuMove2Pos = 19,
    BattleForceWalk2XY = 20,
    GotoForceAttack = 21,
    Ero = -99,
}

/// <summary>
/// NO is 0, so a zero-initialized field of this type reads as NO.
/// </summary>
public enum EM_AI_TYPE
{
    NO = 0,
    DEFEND = 1,
    ATTACK = 2,
    DISABLE = 3,
}

public enum EM_BATTLE_TYPE
{
    STUDY = 1,
    ATTACK = 2,
    DEFEND = 3,
    BOOS = 4,
    FIND = 5,
    INSTANCE = 6,
    PVP = 7,
}

public enum EM_BUILD_TYPE
{
    /// <summary>
    /// ERO is 0, which is also the value of an unset EM_BUILD_TYPE field.
    /// </summary>
    ERO = 0,
    PLAYERBUILD = 1,
    NPCBUILD = 2,
    FREEBUILSPOS = 3,
    OBJECT_POSDOOR = 4,
    OBJECT = 5,
}

public enum EM_ConditionLv
{
    Default = 1,
    Run = 2,
}

public enum EM_MAPTYPE
{
    PLAYERMAP = 1,
    BATTLEMAP = 2,
    OTHERMAP = 3,
}

public enum EM_MagicGetWay
{
    Default = 1,
    Equipment = 2,
    Study = 3,
}

public enum EM_MagicStatic
{
    Default = 0,
    Magic_AttackMovie = 1,
    Magic_Wait = 2,
    Magic_Ball = 3,
    Magic_Complete = 4,
}

public enum EM_PLAYER_BATTLE_ROLE
{
    DEFEND = 1,
    ATTACK = 2,
}

/// <summary>
/// This type is passed alongside the reader to CallBack_LoadMonsterHero.
/// </summary>
public enum EM_ROLE_TYPE
{
    MONSTER = 1,
    HERO = 2,
}

public enum EM_Race
{
    MAN = 1,
    DEMON = 2,
    BUG = 3,
    BEAST = 4,
    DRAGON = 5,
    DIVINE = 6,
    ELF = 7,
    UNDEAD = 8,
    MACHINE = 9,
}

/// <summary>
/// The fixed user ids are 0 and below: NPC is 0, and the other two are -98 and -99.
/// </summary>
public enum EM_Role_UserId
{
    SwitzerlandUserId = -99,
    FriendNpcUserId = -98,
    NPC = 0,
}

/// <summary>
/// The states climb from OffLine (0) to OnLine (4), but LoginEro comes after them at 5, so a larger
/// number does not mean a later connection step.
/// </summary>
public enum EM_SocketStatic
{
    OffLine = 0,
    Connecting = 1,
    ConnectSuc = 2,
    Logining = 3,
    OnLine = 4,
    LoginEro = 5,
}

public enum EM_State_Type
{
    StateBattle = 0,
    BraveBattle = 1,
    LadderBattle = 2,
    PlayerKillBattle = 3,
}

/// <summary>
/// AUTO and ORG both equal 3, so EM_ZoomType.ORG == EM_ZoomType.AUTO is true.
/// </summary>
public enum EM_ZoomType
{
    DEFAULT = 0,
    MIN = 1,
    MAX = 2,
    AUTO = 3,
    ORG = 3,
}

/// <summary>
/// Opposite facings are negatives of each other, so negating a value turns it around. The absolute
/// value tells the axis: 1 for left and right, 2 for up and down.
/// </summary>
public enum FACE2WAY
{
    FACE2LEFT = 1,
    FACE2RIGHT = -1,
    FACE2UP = 2,
    FACE2DOWN = -2,
}

public enum HeroListType
{
    HERO_LIST = 1,
    HERO_BATTLE = 2,
    HERO_LEVELUP = 3,
    HERO_EVOLUTION = 4,
    HERO_MONSTER = 5,
}

public enum ItemListType
{
    ITEM_LIST = 1,
    ITEM_BATTLE = 2,
    ITEM_LEVELUP = 3,
    ITEM_EQUIP = 4,
    ITEM_SKILL = 5,
}

/// <summary>
/// waiting and idle are the same value, 0. magicattacking1 to 5 run 6 to 10, and each wait state is
/// its attack plus 5; for example, magicattacking3 is 8 and magicattackingwait3 is 13.
/// </summary>
public enum PlayerState
{
    eroing = -1,
    waiting = 0,
    idle = 0,
    walking = 1,
    attacking = 2,
    magicattacking = 3,
    dieing = 4,
    destroy = 5,
    magicattacking1 = 6,
    magicattacking2 = 7,
    magicattacking3 = 8,
    magicattacking4 = 9,
    magicattacking5 = 10,
    magicattackingwait1 = 11,
    magicattackingwait2 = 12,
    magicattackingwait3 = 13,
    magicattackingwait4 = 14,
    magicattackingwait5 = 15,
}

public enum TaskListType
{
    TASK_RICHANG = 1,
    TASK_HUODONG = 2,
    TASK_SHIMING = 3,
    TASK_GONGLUE = 4,
    TASK_BIANNIANSHI = 5,
}

public enum UIHintMsgType
{
    HintSub = 0,
    HintSignUp = 1,
    HintEmail = 2,
    HintTask = 3,
    HintHeroEvo = 4,
    HintLottery = 5,
    HintBuildLevelUp = 6,
    HintMonsterLevelUp = 7,
}

/// <summary>
/// After eDefault, the values start at 1000 and rise by one, so eExp is 1002 and eVipExp is 1035.
/// </summary>
public enum eChangeRoleDataType
{
    eDefault = 0,
    eAccountId = 1000,
    eGUID = 1001,
    eExp = 1002,
    eLevel = 1003,
    eFirstNpcId = 1004,
    eDiamond = 1005,
    eMoney = 1006,
    eLastTime = 1007,
    eMapId = 1008,
    eEnergy = 1009,
    eCarryNum = 1010,
    eItemBagLimit = 1011,
    eBuildLimit = 1012,
    eReviveNum = 1013,
    eFormationId = 1014,
    eAchievementNum = 1015,
    eExploitNum = 1016,
    eStandingsNum = 1017,
    eRankId = 1018,
    eTodayTollgateNum = 1019,
    eAttackPlayerNum = 1020,
    eDefenseNum = 1021,
    eRankingNum = 1022,
    eLadderNum = 1023,
    eGuildId = 1024,
    eGuildType = 1025,
    eGuildContribution = 1026,
    eEnergyTimes = 1027,
    eGoldTimes = 1028,
    eVipLevel = 1029,
    eNewBieGuideStep = 1030,
    eBagExpandTimes = 1031,
    eSignIndex = 1032,
    eCanGainGold = 1033,
    ePKShopFreshTimes = 1034,
    eVipExp = 1035,
}

/// <summary>
/// Coin codes skip 3 and 4.
/// </summary>
public enum eCoinType
{
    CT_Money = 1,
    CT_Diamond = 2,
    CT_Energy = 5,
    CT_ExploitNum = 6,
}

public enum eLanguage
{
    Cn = 1,
    En = 2,
    Zn = 3,
}

public enum eMessageType
{
    ALL = 1,
    SYSTEM = 2,
    Private = 3,
    Warn = 4,
    Guild = 5,
    Story = 6,
}

/// <summary>
/// OR_Succeed is 0 and every error code is positive. Codes 997 to 999 stand apart from the 1 to 45
/// block, and NameRepetition (23) is listed after AccountOnline (24).
/// </summary>
public enum eMsgOperateResult
{
    OR_Succeed = 0,
    OR_Error_Money = 1,
    OR_Error_Item = 2,
    OR_Error_UpgradeItem = 3,
    OR_Error_UpgradeBuild = 4,
    OR_Error_ResearchBuild = 5,
    OR_Error_ItemBelong = 6,
    OR_Error_ItemIsUse = 7,
    OR_Error_NoDressed = 8,
    OR_Error_ItemNoUse = 9,
    OR_Error_CanNotSellItem = 10,
    OR_Error_Synthetic = 11,
    OR_Error_SyntheticNoItem = 12,
    OR_Error_TollgateNoId = 13,
    OR_Error_TollgateStarting = 14,
    OR_Error_TollgateNoEnergy = 15,
    OR_Error_ItemType = 16,
    OR_Error_NoPlayer = 17,
    OR_Error_PlayerIsAttacked = 18,
    OR_Error_PlayerAttackedNoYou = 19,
    OR_Error_AccountRepetition = 20,
    OR_Error_NoAccount = 21,
    OR_Error_Password = 22,
    OR_Error_AccountOnline = 24,
    OR_Error_NameRepetition = 23,
    OR_Error_NoLevel = 25,
    OR_Error_NoOwner = 26,
    OR_Error_NoGuild = 27,
    OR_Error_NoGuildType = 28,
    OR_Error_BuildSoulStoneVerifyFail = 29,
    OR_Error_NotEnoughEnergyNum = 30,
    OR_Error_NotEnoughGoldNum = 31,
    OR_Error_RequestRandShopFail = 32,
    OR_Error_BuildLimit = 33,
    OR_Error_BuildLVLimit = 34,
    OR_Error_BuildIdRepeat = 35,
    OR_Error_BagLimite = 36,
    OR_Error_FormationCheckFail = 37,
    OR_Error_Npc = 38,
    OR_Error_SignFail = 39,
    OR_Error_BagExpandsLimite = 40,
    OR_Error_RquestChatAwardFail = 41,
    OR_Error_TollgateNumLimite = 42,
    OR_Error_PlayerLevelLimite4NpcUpgrade = 43,
    OR_Error_AdminCommandFails = 44,
    OR_Error_PayCommitFails = 45,
    OR_Error_ExitGame = 997,
    OR_Error_ServerOffLine = 998,
    OR_Error_Disconnect = 999,
}

/// <summary>
/// The values are not listed in numeric order; OT_UseItem, for example, is 21 but sits between 1
/// and 2.
/// </summary>
public enum eMsgOperateType
{
    OT_BuyItem = 0,
    OT_SellItem = 1,
    OT_UseItem = 21,
    OT_BuildCreate = 2,
    OT_BuildUpgrade = 3,
    OT_BuildResearch = 4,
    OT_BuildMove = 5,
    OT_BuildDelete = 6,
    OT_NpcResearch = 7,
    OT_NpcUpgrade = 8,
    OT_NpcEvolution = 9,
    OT_DressEquip = 10,
    OT_GetOffEquip = 11,
    OT_SetFormation = 12,
    OT_InitPlayer = 13,
    OT_Synthetic = 14,
    OT_Lottery = 15,
    OT_EnterTollgate = 16,
    OT_TollgateAward = 17,
    OT_RequestGiveTask = 18,
    OT_RequestTaskAward = 19,
    OT_RequestTaskList = 20,
    /// <summary>
    /// This shares 21 with OT_UseItem, so a received 21 matches both names and a switch can hold a
    /// case for only one of them.
    /// </summary>
    OT_RequestMatchingEnemyList = 21,
    OT_AttackEnemyResult = 22,
    OT_ChangeName = 23,
    OT_RequestBuild = 24,
    OT_ChangeSignature = 25,
    OT_NpcAddSkill = 26,
    OT_GuildSetMemberPower = 27,
    OT_GuildDeleteMember = 28,
    OT_GuildAddMember = 29,
    /// <summary>
    /// This shares 32 with OT_GuildAnnouncement, so the two names compare equal.
    /// </summary>
    OT_GuildRequestJoinMember = 32,
    OT_GuildCreate = 30,
    OT_GuildDelete = 31,
    OT_GuildAnnouncement = 32,
    OT_FindGuild = 33,
    OT_RequestShopRandomItems = 34,
    OT_VeriftSoulStone = 35,
    OT_AddFormation = 36,
    OT_TaskAdd = 37,
    OT_TaskUpdate = 38,
    OT_TaskDelete = 39,
    OT_Drop = 40,
    OT_ChangeNewBieGuideStep = 41,
    OT_Sign = 42,
    OT_RequestChatAward = 43,
    OT_RequestPKShopItems = 44,
    OT_BuyHeroGiveHeroStone = 45,
    OT_CommitPay = 46,
    OT_SaleItem = 47,
    OT_TaskEnterTollgate = 48,
    OT_ChangeRoleName = 49,
    OT_ChangeRoleSignature = 50,
    OT_CompleteBuildResearch = 51,
    OT_FindGuildResult = 52,
    OT_CreateGuild = 53,
    OT_DeleteGuild = 54,
    OT_ChangeGuildAnnouncement = 55,
    OT_ChangeGuildMemberPowers = 56,
    OT_GuildApply = 57,
    OT_ChangeRoleBuildTransform = 58,
    OT_GuildSetBattleGrid = 59,
    OT_GuildCallBattleGrid = 60,
    OT_SignAward = 61,
    OT_ChatAward = 62,
    OT_UpgradeNpc = 63,
    OT_DrawRandonNpc = 64,
    OT_GiveUpTollgate = 65,
    OT_GiveTask = 66,
    OT_DeleteTask = 67,
}

public enum eNoticePriority
{
    ep_NoticePriority1 = 1,
    ep_NoticePriority2 = 2,
    ep_NoticePriority3 = 3,
}

public enum eNoticeType
{
    ep_Private = 1,
    ep_System = 2,
    ep_RequestFriend = 3,
    ep_AddFriend = 4,
    ep_DeleteFriend = 5,
}

/// <summary>
/// Checkpoint codes skip 5 and 6, and kPI_NULL (0) is the default.
/// </summary>
public enum eTaskCheckPointType
{
    kPI_NULL = 0,
    kPI_ITEM1 = 1,
    kPI_ITEM2 = 2,
    kPI_NPC = 3,
    kPI_TOLLGATE = 4,
    kPI_KILLNPC = 7,
    kPI_LOGIN = 8,
    kPI_MAPTOLLGATE = 9,
    kPI_ACTIVTOLLGATE = 10,
    kPI_LOTTERY = 11,
    kPI_GAINGOLD = 12,
    kPI_GAINENERGY = 13,
    kPI_NPCLEVELUP = 14,
    kPI_BUILDLEVELUP = 15,
}

/// <summary>
/// Task states are 0, 2, 5 and 6, with gaps between them; sCheck stores one of these in m_nState.
/// </summary>
public enum eTaskState
{
    sot_UNACCEPT = 0,
    sot_UNCOMPLETE = 2,
    sot_COMPLETE = 5,
    sot_OVER = 6,
}

public enum eUnionMemberType
{
    eCreate = 1,
    eAdmin = 2,
    eUser = 3,
}

/// <summary>
/// node_default is 0, and add, update and delete take the values 1 to 3.
/// </summary>
public enum eUpdateNodeType
{
    node_default = 0,
    node_add = 1,
    node_update = 2,
    node_delete = 3,
}
