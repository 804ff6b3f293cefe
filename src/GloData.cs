/*
 * Holds game-wide configuration as static fields: server endpoints, the socket port, the local
 * database path, timing and gameplay tuning values, and a few item IDs. Static field initializers
 * run in textual order, so the host string must stay declared above the URLs that concatenate it;
 * moved below them, it would still be null there and the URLs would be built without a host. Every
 * value is evaluated once, when the class is first touched, and may be reassigned at runtime
 * because none is readonly or const.
 */
using ccU3DEngine;
using UnityEngine;

/// <summary>
/// Has only static members and is never meant to hold instance state, so every reader shares one
/// set of values.
/// </summary>
public class GloData
{
    /// <summary>
    /// 版本号
    /// </summary>
    public static string glo_strVer = "V t.1.036";

#region   标示 调试模式 ,关闭socket
//-----标示 调试模式 
    public static bool m_bDebug = false;
    /// <summary>
    /// When true, this flag is meant to keep the socket connection closed, pairing with the debug
    /// flag above.
    /// </summary>
    public static bool m_bCloseSocket = false;
#endregion
    /// <summary>
    /// 服务器地址
    /// </summary>
    public static string
    glo_strHttpServerIP = "203.0.113.10",
    glo_strSvrIP = "203.0.113.10", //服务器IP地址
    glo_strLoadVer = "http://" + glo_strHttpServerIP + "/FinalDevilFX/ver/LoadVer.php",  //加载CDN资源
    glo_strLoadDB = "http://" + glo_strHttpServerIP + "/FinalDevilFX/ver/LoadDB.php",  //加载CDN资源
    glo_strLoadAllSC = "http://" + glo_strHttpServerIP + "/FinalDevilFX/ver/LoadSC.php",  //加载脚本CDN地址
    glo_strLoadActivity = "http://" + glo_strHttpServerIP + "/FinalDevilFX/script/LoadActivityState.php",  //加载活动状态
 glo_strLoadShop = "http://" + glo_strHttpServerIP + "/FinalDevilFX/script/LoadShop.php",  //加载商店数据
  glo_strLoadPushShop = "http://" + glo_strHttpServerIP + "/FinalDevilFX/script/LoadPushShop.php",  //加载促销数据
  glo_strLoadSynthetic = "http://" + glo_strHttpServerIP + "/FinalDevilFX/script/LoadSynthetic.php",  //加载宝石转换表
    glo_strRegNewPlayer = "http://" + glo_strHttpServerIP + "/FinalDevilFX/player/RegNewPlayer.php"; //注册成功后发送服务器ID

    /// <summary>
    /// Socket port paired with glo_strSvrIP. The HTTP URLs above embed no port, so they use the
    /// scheme's default.
    /// </summary>
    public static int glo_iSvrPort = 38001;  //服务器端口

    /// <summary>
    /// Built from Application.dataPath, so the database file is looked up inside the application's
    /// data folder on the running platform.
    /// </summary>
    public static string glo_strSQLLink = Application.dataPath + "/ccHdlr/finaldevil.db";  //SQL地址
    /// <summary>
    /// 重新规划路径的间隔时间
    /// </summary>
    public static float
        glo_fReplanInterval = 0.5f,
        glo_iCameraDepthMin = 2,
        glo_iCameraDepthMax = 4;
    /// <summary>
    /// 这个标识决定了怪物是否自动释放技能
    /// </summary>
    public static bool glo_bAutoAICanUseMagic = true;
    /// <summary>
    /// 游戏闲置超过这个时间自动切换为行走状态
    /// </summary>
    public static float glo_fRandMoveSpeed = 0.2f,
        glo_fBeginMessageMax = 0.5f,
        /// <summary>
        /// 标识每按一次键，怪物位置增加的值
        /// </summary>
        glo_fGameXYPos = 0.01f;
    /// <summary>
    /// Starting language value, read wherever text is localized.
    /// </summary>
    public static eLanguage glo_language = eLanguage.Cn;

    /// <summary>
    /// 传送门视距
    /// </summary>
    public static float glo_fPostDoorViewSize = 0.66f;
    /// <summary>
    /// 玩家被怪攻击多久多久回血
    /// </summary>
    public static float glo_fBeAttackRecoverHpSleepTime = 10.0f;
    /// <summary>
    /// 主角自动回血的时间间隔
    /// </summary>
    public static float glo_fRecoverHpTime = 2;
    /// <summary>
    /// 角色死亡后等待多久
    /// </summary>
    public static float glo_fRoleDieSleepTime = 0.7f;
    /// <summary>
    /// 关闭复活
    /// </summary>
    public static bool glo_bCloseRelive = false;
    /// <summary>
    /// A distance threshold in the same world units as the other distance values here.
    /// </summary>
    public static float glo_fNeedGoHomeDis = 1.5f;
    /// <summary>
    /// 卡墙终极解决方案
    /// </summary>
    public static float glo_fTestDisperseDis = 0.1f;
    /// <summary>
    /// 卡墙终极解决方案
    /// </summary>
    public static float glo_fTestDisperseDisTime = 0.1f;
    /// <summary>
    /// 控制在行走过程中不会进行攻击
    /// </summary>
    public static bool glo_bNotWalkAndAttck = true;
    /// <summary>
    /// Ping interval value; 142 holds the matching receive limit, set to five times this value.
    /// </summary>
    public static int glo_iPingTime = 60;
    public static int glo_iRecvPingTime = 300;


    /// <summary>
    /// 是否打开广告功能
    /// </summary>
    public static bool glo_bOpenADE = false;

    /// <summary>
    /// 建筑资源产出单位(秒) 
    /// </summary>
    public static int glo_fBuildProduceTime = 300;

    /// <summary>
    /// ID of the item used for character level-up.
    /// </summary>
    public static int glo_ExpItemId = 1049;  //人物升级物品ID

    public static int glo_LotteryId = 5111;

    /// <summary>
    /// Short sleep values, in seconds by the convention of the other float times here.
    /// </summary>
    public static float glo_fCatchBufSleepTime = 0.1f;
    public static float glo_fAutoReLoginSleepTime = 10;

    /// <summary>
    /// Both resource path prefixes end with "/" so a name can be appended directly, e.g. "Magic2/"
    /// + "x".
    /// </summary>
    public static string glo_MMagic2Path = "Magic2/";
    public static string glo_MBuild2Path = "Build2/";

    /// <summary>
    /// Level cap for the player.
    /// </summary>
    public static int glo_PlayerMaxLv = 60;  //玩家最大等级  



}
