/*
 * Keeps the game's shared global state in static fields: data pools, the current map and path
 * objects, two sockets, player data, battle and UI state, login text and settings flags. Some
 * members are created when the type initialises, while most references start null. Code reading a
 * null-initialised member relies on some other code having assigned it first.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every member is static, so one copy exists for the whole process and any assignment is seen by
/// all callers.
/// </summary>
public class StaticValue
{
    /// <summary>
    /// This and the other null-initialised references stay null until assigned elsewhere, so
    /// readers must check for null or run after that assignment.
    /// </summary>
    public static AnimationPool m_AnimationPool = null;
    public static GameObject m_Model_Build = null;
	public static GameObject m_Model_Role = null; // 角色的总模型（攻击模型）
	public static GameObject m_LookTarget = null;
    public static GameObject m_MagicBall = null;
	public static GameObject m_BufEffect = null;
	public static GameObject m_Aureole = null;
	public static GameObject m_BufEffect301 = null;
	public static Transform m_YPos = null;
	public static GoodsPool m_GoodsPool = null;
	public static BuildPool m_BuildPool = null;
	public static TaskPool m_TaskPool = null;
	public static FriendPool m_FriendPool = null;
	public static LadderPool m_LadderPool = null;
	public static MailPool m_MailPool = null;
	public static UnionPool m_UnionPool = null;
	public static MoviePool m_MoviePool = null;
	public static NoobPool m_NoobPool = null;
	public static AnnalsPool m_AnnalsPool = null;
	public static NpcMonsterPool m_NpcMonsterPool = null;
    public static MonsterPool m_MonsterPool = null;
	public static HeroPool m_HeroPool = null;
	public static BattleTeamPool m_BattleTeamPool = null;
	public static StatePool m_StatePool = null;
	public static HelpMonsterPool m_HelpMonsterPool = null;
    public static CityBattleDT m_CityBattleDT = null;
    public static BattleDT m_BattleDT = null;
	public static PathManagerComponent m_CurPathManager = null; // 当前的寻路组合
	public static PathGridComponent m_CurPathGridComponent = null; // 当前的寻路单格
	public static MapMain m_CurMapMain = null;
	/// <summary>
	/// Both sockets are created at type initialisation, so the fields hold an object before any
	/// connection is made.
	/// </summary>
	public static ccU3DEngine.ccSoket m_GMSocket = new ccU3DEngine.ccSoket (); // GM工具的连接通道
	public static ccU3DEngine.ccSoket m_ChatSocket = new ccU3DEngine.ccSoket (); // 聊天通道
	/// <summary>
	/// Starts true, unlike the other flags in this group, which start false or hold references.
	/// </summary>
	public static bool m_bLoadScence = true;
	/// <summary>
	/// Created eagerly, so it is not null unless some code later replaces it.
	/// </summary>
	public static PlayerDT m_PlayerDT = new PlayerDT ();

    
    // 角色碰撞体的修正位置
	public static Vector3 RoleBoxColliderPos = new Vector3(0.0f, 0.2f, 0.5f);
	// build碰撞体的修正位置
	public static Vector3 BuildBoxColliderPos = new Vector3(0.0f, 0.0f, 0.55f);
	public static int m_iRelive = 0; // 主角逃跑状态（不能被攻击）

	// 当前被点击的build
	public static Build m_CurHitBuild = null;
	// 当前被点击的英雄
	public static MonsterPoolDT m_CurHitHero = null;

    // 是否将界面显示在前方
    public static bool m_isOpenUIPanel = false;

    // 当前关卡进行时间
    public static float m_fPlayingTime = 0.0f;
    // 当前关卡剩余时间
	public static float m_fSurplusTime = -99.0f;

    // 当前的magic管理
	public static UIMagicDT m_UIMagicDT = null;
    // 掉落物品池管理
	public static BattleGoodsPoolDT m_BattleGoodsPoolDT = null;
	/// <summary>
	/// Created eagerly, while m_BattleGoodsPoolDT above starts null.
	/// </summary>
	public static BattleGoodsPool m_BattleGoodsPool = new BattleGoodsPool ();
    
    // 是否开启自动挂机
    public static int m_iAutoAI = 0;

	// 是否显示血条
	public static bool m_bShowBlood = true;
	// 是否播放背景音乐
	public static bool m_isPlayMusic = true;
	// 是否播放声音
	public static bool m_isPlaySound = true;
	// 是否接收聊天信息
	public static bool m_isReceiveChat = true;
	// 是否特效
	public static bool m_isPlayEffect = true;
    
    // UI界面用来显示怪的数组，最多显示5个怪
	public static MonsterPoolDT[] m_aUIHeroMonsterPoolDT = new MonsterPoolDT[5];

    // 故事剧情的段落
	public static List<Paragraph> mParagraphs = new List<Paragraph> ();
    
    // 测试
	public static UILabel m_testLabel = null;

    // 上一帧的主角等级
	public static int m_iLastLv = -99;

	/// <summary>
	/// Both login strings start empty rather than null, so string operations on them work before
	/// any login value is stored.
	/// </summary>
	public static string m_LoginName = string.Empty;
	public static string m_LoginPwd = string.Empty;
    
    // 资源是否正在加载bundle
	public static bool m_bLoading = false;

    // 服务器的时间（加载要显示）
	public static int m_iNewServerTime = -99;
}
