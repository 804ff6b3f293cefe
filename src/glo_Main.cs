/*
 * Boots the client from its first scene. Awake makes this object the global instance and keeps it
 * across scene loads. It also applies server addresses from environment variables and creates the
 * script table, the two message pools and the HTTP loader. Start plays music and requests the
 * scripts. When they arrive, the script table is parsed, every static data pool and code-built
 * prefab is created, the loading page closes, and LOADSCSUC is broadcast on the UI pool. Each
 * frame it pumps the game and chat sockets, and it rebroadcasts every NGUI click for the tutorial
 * listeners.
 */
using UnityEngine;
using System.Collections;
using ccU3DEngine;
using SimpleAI.Navigation;
using SimpleAI.Steering;

/// <summary>
/// 全局主控 (第一个场景的根对象, 切换场景不销毁)
/// 脚本表, 游戏消息池, UI消息池, Http加载, 新手引导对象; 每帧驱动游戏和聊天连接
/// </summary>
public class glo_Main : MonoBehaviour
{
    static glo_Main _Instance = null;
    /// <summary>
    /// Returns null before Awake and after the current instance is destroyed. A later Awake
    /// replaces whatever is stored.
    /// </summary>
    public static glo_Main GetInstance()
    {
        return _Instance;
    }

    public SC_Pool m_SC_Pool;
    public ccMessagePool m_GameMessagePool;
    public ccMessagePool m_UIMessagePool;
    public HttpTools m_Http;
    public GameObject Noob_Manager;     //挂 NoobManager 的对象

    void Awake()
    {
        _Instance = this;
        DontDestroyOnLoad(gameObject);
        // Runs in Awake, so the script download that Start requests already uses the overridden
        // addresses.
        ReadSvrSetting();
        m_SC_Pool = new SC_Pool();
        m_GameMessagePool = new ccMessagePool();
        m_UIMessagePool = new ccMessagePool();
        m_Http = new HttpTools();
        // This assigns the single static delegate, replacing any click handler set earlier.
        UICamera.onClick = OnNGUIClick;
    }

    void Start()
    {
        SoundPool.GetInstance().f_PlayMusic(1);     //登陆界面的音乐
        LoadingPage.GetInstance().f_ShowMsg("正在加载脚本...");
        // Everything else is built in Callback_LoadSC once the scripts have arrived.
        m_Http.f_LoadSC(Callback_LoadSC);
    }

    void Update()
    {
        // Both sockets are polled on the main thread once per frame, so their handlers run there.
        GameSocket.GetInstance().f_Update();
        ChatSocket.GetInstance().f_Update();
    }

    void OnDestroy()
    {
        // Clears only while this is still the stored instance, so destroying an older object
        // leaves a newer instance reachable.
        if (_Instance == this)
            _Instance = null;
    }

    /// <summary>
    /// 点到的 NGUI 物体告诉新手引导和弱引导 (它们等着被高亮的那个)
    /// </summary>
    void OnNGUIClick(GameObject go)
    {
        // Both the tutorial and the weak guide receive every click, with the clicked object as the
        // argument.
        m_UIMessagePool.f_Broadcast(UIMessageDef.NOOB_NGUIEXECUTE, go);
        m_UIMessagePool.f_Broadcast(UIMessageDef.WEAK_NGUIEXECUTE, go);
    }

    public void f_StartCoroutine(IEnumerator routine)
    {
        // Lets code that is not a MonoBehaviour start coroutines on this object, which survives
        // scene loads, so those coroutines are not stopped by a scene change.
        StartCoroutine(routine);
    }

    /// <summary>
    /// 服务器地址设置: 环境变量 GLO_SVR_IP (游戏服 ip[:端口]) 与 GLO_HTTP_SERVER_IP (脚本服 ip[:端口])
    /// 没有设置时用 GloData 里的地址
    /// </summary>
    void ReadSvrSetting()
    {
        string strSvr = System.Environment.GetEnvironmentVariable("GLO_SVR_IP");
        if (!string.IsNullOrEmpty(strSvr))
        {
            // For example, "name:7000" sets the IP to name and the port to 7000, while "name"
            // alone keeps GloData's port. A non-numeric port makes int.Parse throw.
            string[] aSvr = strSvr.Split(':');
            GloData.glo_strSvrIP = aSvr[0];
            if (aSvr.Length > 1)
                GloData.glo_iSvrPort = int.Parse(aSvr[1]);
        }
        string strHttp = System.Environment.GetEnvironmentVariable("GLO_HTTP_SERVER_IP");
        if (!string.IsNullOrEmpty(strHttp))
        {
            // 脚本地址在 GloData 初始化时已由旧地址拼好, 一起换掉
            string strOld = "http://" + GloData.glo_strHttpServerIP + "/";
            string strNew = "http://" + strHttp + "/";
            // Assigned only after strOld is built, because strOld has to read the old value.
            GloData.glo_strHttpServerIP = strHttp;
            GloData.glo_strLoadVer = GloData.glo_strLoadVer.Replace(strOld, strNew);
            GloData.glo_strLoadDB = GloData.glo_strLoadDB.Replace(strOld, strNew);
            GloData.glo_strLoadAllSC = GloData.glo_strLoadAllSC.Replace(strOld, strNew);
            GloData.glo_strLoadActivity = GloData.glo_strLoadActivity.Replace(strOld, strNew);
            GloData.glo_strLoadShop = GloData.glo_strLoadShop.Replace(strOld, strNew);
            GloData.glo_strLoadPushShop = GloData.glo_strLoadPushShop.Replace(strOld, strNew);
            GloData.glo_strLoadSynthetic = GloData.glo_strLoadSynthetic.Replace(strOld, strNew);
            GloData.glo_strRegNewPlayer = GloData.glo_strRegNewPlayer.Replace(strOld, strNew);
        }
    }

    /// <summary>
    /// 脚本下载完成: 解析脚本, 建立全局数据池和预制体, 通知显示登陆
    /// </summary>
    void Callback_LoadSC(HttpDataDT tHttpDataDT)
    {
        m_SC_Pool.f_LoadSC(tHttpDataDT);
        // Pools and models are created only after the script table is filled. LOADSCSUC is
        // broadcast last, so its listeners find StaticValue already set.
        CreatePools();
        CreateModels();
        LoadingPage.GetInstance().f_Close();
        m_UIMessagePool.f_Broadcast(MessageDef.LOADSCSUC, null);
    }

    void CreatePools()
    {
        // 在线模式: 数据以服务器为准, 不写本地数据库
        StaticValue.m_GoodsPool = new GoodsPool();
        StaticValue.m_BuildPool = new BuildPool(false);
        StaticValue.m_MonsterPool = new MonsterPool(false);
        StaticValue.m_HeroPool = new HeroPool(false);
        StaticValue.m_NpcMonsterPool = new NpcMonsterPool(false);
        StaticValue.m_BattleTeamPool = new BattleTeamPool(false);
        StaticValue.m_StatePool = new StatePool();
        StaticValue.m_TaskPool = new TaskPool();
        StaticValue.m_FriendPool = new FriendPool();
        StaticValue.m_LadderPool = new LadderPool();
        StaticValue.m_MailPool = new MailPool();
        // The mail pool is the only one loaded here.
        StaticValue.m_MailPool.f_Load();
        StaticValue.m_AnnalsPool = new AnnalsPool();
        StaticValue.m_HelpMonsterPool = new HelpMonsterPool();
        StaticValue.m_MoviePool = new MoviePool();
        StaticValue.m_NoobPool = new NoobPool();
        StaticValue.m_AnimationPool = new AnimationPool();
        StaticValue.m_BattleDT = new BattleDT();
    }

    /// <summary>
    /// 代码复制的预制体: 在 Resources 的预制体上搭好各部分
    /// </summary>
    internal void CreateModels()
    {
        // 角色的总模型 (RoleTools 复制它): RoleControl(血条模板), 碰撞体, 受击, 寻路, 转向; 子对象 Role(图) 和 Rang(范围)
        GameObject tRole = (GameObject)Resources.Load("Model_Role", typeof(GameObject));
        // Resources.Load returns the prefab object itself, so every child and component added here
        // is carried by each later copy of it.
        GameObject tRoleSprite = AddSpriteChild(tRole, "Role");
        AddChild(tRole, "Rang").AddComponent<ShowRang>();
        tRole.AddComponent<RoleControl>().m_HPClone = (HealthBarManager)Resources.Load("HealthBar", typeof(HealthBarManager));
        tRole.AddComponent<BoxCollider>();
        // BeAttack is pointed at the Role sprite child, which therefore has to be created first.
        tRole.AddComponent<BeAttack>().m_Role = tRoleSprite;
        tRole.AddComponent<NavigationAgentComponent>();
        tRole.AddComponent<SteeringAgentComponent>();
        StaticValue.m_Model_Role = tRole;

        // 建筑的总模型 (BuildTools 复制它): 碰撞体, Build(血条模板, 产出的魂石图标); 子对象 Build(图), Sel, WaitBuild, CantBuild, Rang
        GameObject tBuild = (GameObject)Resources.Load("Model_Build", typeof(GameObject));
        AddSpriteChild(tBuild, "Build");
        AddChild(tBuild, "Sel");
        AddChild(tBuild, "WaitBuild");
        AddChild(tBuild, "CantBuild");
        AddChild(tBuild, "Rang");
        // The stone icon is a separate prefab. Its trigger and two children are added here, and it
        // is then linked into Build as m_StoneSp.
        UISprite tStone = (UISprite)Resources.Load("UI_GetStone", typeof(UISprite));
        tStone.gameObject.AddComponent<UIEventTrigger>();
        AddChild(tStone.gameObject, "Count_Label").AddComponent<UILabel>();
        AddChild(tStone.gameObject, "Icon_Sprite").AddComponent<UISprite>();
        tBuild.AddComponent<BoxCollider>();
        Build tBuildMain = tBuild.AddComponent<Build>();
        tBuildMain.m_HPClone = (HealthBarManager)Resources.Load("HealthBar", typeof(HealthBarManager));
        tBuildMain.m_StoneSp = tStone;
        StaticValue.m_Model_Build = tBuild;

        // 技能球
        GameObject tBall = (GameObject)Resources.Load("Model_MagicBall", typeof(GameObject));
        AddSpriteChild(tBall, "MagicBall");
        tBall.AddComponent<ccLookAt>();
        tBall.AddComponent<MagicBallMain>();
        StaticValue.m_MagicBall = tBall;

        // BUF 特效与光环
        StaticValue.m_BufEffect = ((BufEffectMain)Resources.Load("BufEffect", typeof(BufEffectMain))).gameObject;
        // Each of these loads by component type. If the prefab lacks that component, Load returns
        // null and .gameObject throws.
        StaticValue.m_Aureole = ((AureoleMain)Resources.Load("Aureole", typeof(AureoleMain))).gameObject;
        StaticValue.m_BufEffect301 = ((AureoleMain)Resources.Load("BufEffect301", typeof(AureoleMain))).gameObject;
    }

    // 显示图片的子对象: SpriteRenderer + ccSprite
    static GameObject AddSpriteChild(GameObject tParent, string strName)
    {
        GameObject tChild = AddChild(tParent, strName);
        tChild.AddComponent<SpriteRenderer>();
        tChild.AddComponent<ccSprite>();
        return tChild;
    }

    static GameObject AddChild(GameObject tParent, string strName)
    {
        GameObject tChild = new GameObject(strName);
        // Parenting makes the child move with the model and be copied along with it.
        tChild.transform.parent = tParent.transform;
        return tChild;
    }
}
