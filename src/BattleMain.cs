/*
 * Sets up and runs a single battle scene. On start it instantiates the stage's map prefab and
 * turns each marker under the map's "Build" node into buildings or NPC units, according to the
 * stage's map data rows. It then spawns the attacking side and starts the battle AI. FixedUpdate
 * opens play in stages: it polls every half second until the defending buildings report they are
 * initialised, plays the opening movie, waits for the movie's callback and a countdown, and only
 * then runs the AI each tick. Update handles touch-drag camera panning, kept inside the map's
 * corner markers, and turns clicks into magic, item use or hero movement through raycasts. Shared
 * battle state lives in StaticValue, which f_Close resets while it destroys the map and empties
 * the pools.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Scene singleton reached through GetInstance. It registers with the global game message pool so
/// that other systems can pause and resume the battle, move the camera and show or hide walk
/// markers.
/// </summary>
public class BattleMain : FLEventDispatcherMono
{
    /// <summary>
    /// Created with the component. Map creation calls f_DispData, CreateAttackRole calls f_Start,
    /// FixedUpdate calls f_Update only once every start gate has passed, and UnInitMessage detaches
    /// its listeners.
    /// </summary>
    public BattleAI m_BattleAI = new BattleAI();

    Vector3 m_CameraStartPos = Vector3.zero;

    /// <summary>
    /// Countdown in seconds that runs after the opening movie's callback and before StartGame.
    /// CreateGame reloads it from GloData.glo_fBeginMessageMax, and PlayBeginMessage sets it to -99
    /// to mark the countdown as finished.
    /// </summary>
    float m_fBeginMessage = 0.5f;
    /// <summary>
    /// Polling interval for CheckIsStarting: building readiness is checked again each time 0.5
    /// seconds of fixed steps have passed.
    /// </summary>
    float m_fCheckStartTime = 0.5f;
    float distance = 4f;

    /// <summary>
    /// Becomes true once the buildings are ready and the opening movie has been requested. From
    /// then on it enables input in Update and stops the readiness polling.
    /// </summary>
    bool m_bStarting;
    bool m_bShowWaitBuildPopMenu;
    bool m_bCreateHero;

    /// <summary>
    /// The defending-building list fetched by the latest readiness poll; StartGame drops it.
    /// </summary>
    List<BuildInfor> tList;

    /// <summary>
    /// Instance of the stage's map prefab; f_Close destroys it.
    /// </summary>
    GameObject m_Map;

    /// <summary>
    /// Handed to the map's MapMain before the birth points are updated from the map data rows.
    /// </summary>
    public GameObject m_BirthPoint;

    public Mouse_WalkPos m_Mouse_WalkPos;
    public Sprite m_Rang_10YardBlue;
    public Sprite m_Rang_10YardRed;
    public Sprite m_Rang_10YardYellow;

    //寻路
    public PathManagerComponent m_PathManager;

    /// <summary>
    /// Read from the map's "PathGridWithObstacles" child and published through StaticValue for
    /// pathfinding.
    /// </summary>
    PathGridComponent m_PathGridComponent;

    public GameObject m_LookTarget;                        //摄像机看的目标
	
	public Camera m_MainCamera;                            //主摄像机

    public MovieMain m_MovieMain;

    public BattleUIMain m_BattleUIMain;

    public UILabel BattleTime;

    private static BattleMain _Instance = null;
    
    /// <summary>
    /// Finds the scene's BattleMain on the first call and caches it. If none exists it logs an
    /// error and returns null. f_Close clears the cache, so the next battle scene looks up its own
    /// instance.
    /// </summary>
    static public BattleMain GetInstance()
    {
        if (!_Instance)
        {
            _Instance = (BattleMain)GameObject.FindObjectOfType(typeof(BattleMain));
            if (!_Instance)
                Debug.LogError("init BattleMain Fail");
        }
        return _Instance;
    }

    void Awake()
    {
        // Set in Awake so the path manager is already published before any component's Start runs
        // in this scene.
        StaticValue.m_CurPathManager = m_PathManager;
    }

    /// <summary>
    /// InitEvent must run before CreateGame starts. The coroutine runs synchronously up to its
    /// first yield, so LOADBATTLESUC is dispatched during this Start, and a listener added later
    /// would miss it.
    /// </summary>
    void Start()
    {
        StaticValue.m_bLoading = false;

        // Runs a full garbage collection before the battle objects are allocated.
        System.GC.Collect();

        // The relive count is copied from the player data for this battle and shown on the time
        // label.
        StaticValue.m_iRelive = StaticValue.m_PlayerDT.m_iRelive;
        BattleTime.text = "复活值:"+StaticValue.m_iRelive;

        // Stays true until StartGame clears it once the countdown ends.
        StaticValue.m_bLoadScence = true;

        m_bStarting = false;

        InitEvent();

        InitObj();

        InitPool();

        InitMessage();

        StartCoroutine(CreateGame());
    }

    void InitEvent()
    {
        // CreateGame dispatches this event after the map and data are set up; the handler resumes
        // the game.
        AddEventListener("LOADBATTLESUC", LoadBattleSuc);
    }

    public void LoadBattleSuc(FLEventBase e)
    {
        // Resumes the game once loading has finished, passing no message data.
        OnResumeGame(null);
    }
    
    void InitObj()
    {
        //变量初始化
        StaticValue.m_LookTarget = m_LookTarget;
	}

    void InitPool()
    {
    }

    void InitMessage()
    {
        // Five message listeners are added here. UnInitMessage removes the same five with the same
        // handlers and owner, so the two lists must be kept in step.
        glo_Main.GetInstance().m_GameMessagePool.f_AddListener(MessageDef.PAUSEGAME, this.OnPauseGame, this);
        glo_Main.GetInstance().m_GameMessagePool.f_AddListener(MessageDef.RESUMEGAME, this.OnResumeGame, this);
        glo_Main.GetInstance().m_GameMessagePool.f_AddListener(MessageDef.SETWALKPOS, OnSetWalkPos, this);
        glo_Main.GetInstance().m_GameMessagePool.f_AddListener(MessageDef.MOVECAMERA, OnMoveCamera, this);
        glo_Main.GetInstance().m_GameMessagePool.f_AddListener(MessageDef.SETWALKPOSSUC, OnSetWalkPosSuc, this);
    }

    //********************************程序中止********************************

    void UnInitMessage()
    {
        glo_Main.GetInstance().m_GameMessagePool.f_RemoveListener(MessageDef.PAUSEGAME, this.OnPauseGame, this);
        glo_Main.GetInstance().m_GameMessagePool.f_RemoveListener(MessageDef.RESUMEGAME, this.OnResumeGame, this);
        glo_Main.GetInstance().m_GameMessagePool.f_RemoveListener(MessageDef.SETWALKPOS, OnSetWalkPos, this);
        glo_Main.GetInstance().m_GameMessagePool.f_RemoveListener(MessageDef.MOVECAMERA, OnMoveCamera, this);
        glo_Main.GetInstance().m_GameMessagePool.f_RemoveListener(MessageDef.SETWALKPOSSUC, OnSetWalkPosSuc, this);
        // The battle AI's own message listeners are removed along with this object's.
        m_BattleAI.f_UnInitMessage();
    }
    #region 程序中止
    public void f_Destory()
    {
    }
    #endregion

    /// <summary>
    /// All setup runs synchronously before the single yield, so the map, units and AI data exist by
    /// the end of Start.
    /// </summary>
    IEnumerator CreateGame()
    {
        // Reloads the post-movie countdown from the global setting before any FixedUpdate can read
        // it.
        m_fBeginMessage = GloData.glo_fBeginMessageMax;
        BattleDT tBattleDT = StaticValue.m_BattleDT;
        StateDT tStateDT = tBattleDT.m_StateDT;

        CreateMap(tStateDT);

        m_BattleAI.f_DispData();

        // Triggers LoadBattleSuc, which was registered in InitEvent.
        DispatchEvent(new FLEventBase("LOADBATTLESUC", null));

        StopCoroutine("CreateGame");

        yield return 1;
    }

    //创建地图
    void CreateMap(StateDT tStateDT)
    {
        // Map data rows for this stage id. A null list only raises an assertion message; execution
        // continues into the prefab load.
        List<MapDT> DataList = glo_Main.GetInstance().m_SC_Pool.m_MapSC.f_GetMapData(tStateDT.Id);
        if(DataList == null)
        {
            MessageBox.ASSERT("请查对脚本MapSC中是否有此场景的数据 " + tStateDT.Id);           
        }

        // The prefab path is built from the stage's MapID; for example, MapID 12 loads "Map/12".
        UnityEngine.Object res = ResLoad.LoadRes("Map/" + tStateDT.MapID, false);
        m_Map = GameObject.Instantiate(res) as GameObject;

        m_Map.transform.position = new Vector3(0, 0, 0);

        res = null;

        // Reuses the prefab's MapMain if it has one, and otherwise adds a new one.
        StaticValue.m_CurMapMain = m_Map.GetComponent<MapMain>();
        if (StaticValue.m_CurMapMain == null)
        {
            StaticValue.m_CurMapMain = m_Map.AddComponent<MapMain>();            
        }        
        StaticValue.m_CurMapMain.f_SetMapType(EM_MAPTYPE.BATTLEMAP);

        StaticValue.m_CurMapMain.f_CreateRandPathData(tStateDT.PathPoint);

        StaticValue.m_CurMapMain.m_BirthPoint = m_BirthPoint;
        StaticValue.m_CurMapMain.f_UpdateBirthPoint(DataList);

        // These two markers bound camera panning and clamping: L_B_P supplies the minimum x and z,
        // and R_T_P the maximum.
        L_B_P = StaticValue.m_CurMapMain.transform.FindChild("L_B_P");
        R_T_P = StaticValue.m_CurMapMain.transform.FindChild("R_T_P");

        
        Transform StaticBuild = StaticValue.m_CurMapMain.transform.FindChild("Build");
        Transform PathGridWithObstacles = StaticValue.m_CurMapMain.transform.FindChild("PathGridWithObstacles");


        //寻路
        m_PathGridComponent = PathGridWithObstacles.GetComponent<PathGridComponent>();
        StaticValue.m_CurPathGridComponent = m_PathGridComponent;

        MessageBox.DEBUG("进入此战斗 Id:" + tStateDT.Id);
        // Each child of "Build" is a placement marker whose name selects a map data row. The
        // marker is destroyed at the end of each pass, whether or not a row matched.
        for (int i = 0; i < StaticBuild.GetChildCount(); i++)
        {
            GameObject t = StaticBuild.GetChild(i).gameObject;

            string tBuildName = t.name;
            // Looked up by marker name. When no row matches, the result is null and the marker is
            // only destroyed.
            MapDT info = MapTools.f_GetFreePosInfor(tBuildName, DataList);

            if (info != null)
            {
                if(info.iType == (int)EM_MapFreePosType.BUILD)
                {
                    // Role type defaults to hero; only an NpcType equal to MONSTER produces a
                    // monster.
                    EM_ROLE_TYPE iRoleType = EM_ROLE_TYPE.HERO;
                    if (info.NpcType == (int)EM_ROLE_TYPE.MONSTER)
                    {
                        iRoleType = EM_ROLE_TYPE.MONSTER;
                    }

                    BuildInfor tBuildInfor;
                    // Team -98 puts the building in the attacking friendly pool and gives
                    // ownership to the player. Any other team value goes to the defending pool,
                    // with ownership left as the pool sets it.
                    if (info.iTeam == -98)    //进攻
                    {
                        tBuildInfor = StaticValue.m_BattleDT.m_AttackFriendBuildPool.f_CreateNpcBuild(t.transform, info, EM_AI_TYPE.ATTACK, iRoleType);
                        tBuildInfor.f_ChangeUserId(StaticValue.m_PlayerDT.m_iUserId);
                    }
                    else
                    {
                        tBuildInfor = StaticValue.m_BattleDT.m_DefendBuildPool.f_CreateNpcBuild(t.transform, info, EM_AI_TYPE.DEFEND, iRoleType);
                    }

                    tBuildInfor.m_hBuild.f_SaveBirthPosDieEventData(info.iMapBuildId, info.strRevivePoint);

                    // Buildings created here start with unit production stopped.
                    tBuildInfor.m_hBuild.f_ProduceStop();//停止生产人的能力

                    // strData1 is a ';'-separated list of integers. For buildings, exactly four
                    // values with a fourth of 0 hides the building on the map; for example,
                    // "5;1;2;0" hides it. Any other count leaves visibility unchanged.
                    int[] param = ccMath.f_String2ArrayInt(info.strData1, ";");
                    if (param.Length == 4)
                    {
                        if (param[3] == 0)
                        {
                            tBuildInfor.m_hBuild.f_UnShowRoleForMap();
                        }
                    }

                    // A non-empty NpcWalkPos sends the building's units to that position
                    // automatically.
                    if (info.NpcWalkPos != string.Empty)
                    {
                        tBuildInfor.m_hBuild.f_SetAutoMove2Pos(info.NpcWalkPos);
                    }

                    // Unmatched equal to 1 makes the building invincible.
                    if (info.Unmatched == 1)
                    {
                        BuildTools.f_SetInvincible(tBuildInfor);
                    }
                }
                else if(info.iType == (int)EM_MapFreePosType.NPC)
                {
                    // For NPC markers, the first value is passed to the pool as the role to create
                    // and the second is how many to spawn. For example, "301;3" on a row with Id 7
                    // creates three units with ids 70, 71 and 72 (Id * 10 + index).
                    int[] param = ccMath.f_String2ArrayInt(info.strData1, ";");
                    if (param.Length >= 2)
                    {
                        for (int a = 0; a < param[1]; a++)
                        {
                            Vector3 CreatePos = t.transform.position;
                            // RandomPos 0 scatters each unit within 0.5 of the marker. A
                            // zero-vector result means no position was found, and the unit falls
                            // back to the marker position.
                            if (info.RandomPos == 0)
                            {
                                CreatePos = BaseAITools.f_GetRandPos(CreatePos, 0.5f, (int)EM_BaseAI_Color.WHITE);
                                if (CreatePos == Vector3.zero)
                                {
                                    CreatePos = t.transform.position;
                                }
                            }
                            
                            EM_ROLE_TYPE iRoleType = EM_ROLE_TYPE.HERO;
                            if (info.NpcType == (int)EM_ROLE_TYPE.MONSTER)
                            {
                                iRoleType = EM_ROLE_TYPE.MONSTER;
                            }

                            MonsterPoolDT tInfor;
                            // Team -99 is neutral: the unit goes to the defending hero pool, owned
                            // by the WHITE colour id. Team -98 goes to the attacking friendly
                            // pool, owned by the player. Any other team goes to the defending hero
                            // pool with owner 0.
                            if (info.iTeam == -99)    //中立
                            {
                                tInfor = StaticValue.m_BattleDT.m_DefendHeroPool.f_CreateNpcRole(info.Id * 10 + a, CreatePos, param[0], EM_AI_TYPE.DEFEND, false, 0, (int)EM_BaseAI_Color.WHITE, iRoleType);
                                tInfor.f_ChangeUserId((int)EM_BaseAI_Color.WHITE);
                            }
                            else if (info.iTeam == -98)     //进攻都
                            {
                                int iBaseAi = (int)EM_BaseAI_Color.WHITE;

                                if (iRoleType == EM_ROLE_TYPE.MONSTER)
                                    iBaseAi = (int)EM_BaseAI_Color.BLUE;

                                // The role type is overwritten after the colour is chosen. A
                                // configured monster therefore still gets BLUE, and every team -98
                                // unit spawns as MONSTER.
                                iRoleType = EM_ROLE_TYPE.MONSTER;
                                tInfor = StaticValue.m_BattleDT.m_AttackFriendMonsterPool.f_CreateNpcRole(info.Id * 10 + a, CreatePos, param[0], EM_AI_TYPE.ATTACK, false, 0, iBaseAi, iRoleType);
                                tInfor.f_ChangeUserId(StaticValue.m_PlayerDT.m_iUserId);
                            }
                            else
                            {
                                tInfor = StaticValue.m_BattleDT.m_DefendHeroPool.f_CreateNpcRole(info.Id * 10 + a, CreatePos, param[0], EM_AI_TYPE.DEFEND, false, 0, (int)EM_BaseAI_Color.WHITE, iRoleType);
                                tInfor.f_ChangeUserId(0);
                            }

                            RoleTools.f_GetRoleControl(tInfor).f_SaveBirthPosDieEventData(info.iMapBuildId, info.strRevivePoint);
       
                            if (info.NpcWalkPos != string.Empty)
                            {
                                RoleTools.f_GetRoleControl(tInfor).f_SetAutoMove2Pos(info.NpcWalkPos);
                            }

                            // For NPCs, exactly three values with a third of 0 hides the unit on
                            // the map.
                            if (param.Length == 3)
                            {
                                if (param[2] == 0)
                                {
                                    RoleTools.f_GetRoleControl(tInfor).f_UnShowRoleForMap();
                                }
                            }

                            // Each spawned NPC starts out paused.
                            RoleTools.f_GetRoleControl(tInfor).OnPauseGame(null);

                            // Copies the scatter flag onto the pool entry.
                            tInfor.RandomPos = info.RandomPos;

                            if (info.Unmatched == 1)
                            {
                                RolePropertyTools.f_SetInvincible(tInfor);
                            }
                        }
                    }
                    else
                    {
                        MessageBox.DEBUG("地图里的NPC参数错误 设置点:" + tBuildName + " strData1:" + info.strData1);
                    }
                }
                else if(info.iType == (int)EM_MapFreePosType.STATIC_BUILD)
                {
                    // For static buildings, exactly five values in strData1 are read: the fourth
                    // is the destination team and a fifth of 0 hides the building. Ownership
                    // follows the same team mapping as NPCs.
                    BuildInfor tBuildInfor = StaticValue.m_BattleDT.m_DefendBuildPool.f_CreateObjectBuild(t.transform, info);
                    tBuildInfor.m_hBuild.f_SaveBirthPosDieEventData(info.iMapBuildId, info.strRevivePoint);
                    int[] param = ccMath.f_String2ArrayInt(info.strData1, ";");
                    if (param.Length == 5 )
                    {
                        if ( param[4] == 0)
                        {
                            tBuildInfor.m_hBuild.f_UnShowRoleForMap();
                        }
                       
                        tBuildInfor.m_hBuild.f_SetDestTeam(param[3]);
                    }
                    if (info.iTeam == -99)    //中立
                    {
                        tBuildInfor.f_ChangeUserId((int)EM_BaseAI_Color.WHITE);
                    }
                    else if (info.iTeam == -98)     //进攻都
                    {
                        tBuildInfor.f_ChangeUserId(StaticValue.m_PlayerDT.m_iUserId);
                    }
                    else
                    {
                        tBuildInfor.f_ChangeUserId(0);
                    }
                }
                else if (info.iType == (int)EM_MapFreePosType.BUILD_RAND)
                {
                    //平均分配　中立和进攻都
                    StaticValue.m_BattleDT.m_DefendBuildPool.f_CreateFreePosAndBuild(t.transform, info, StaticValue.m_BattleDT.m_StateDT.iUserId);
                }
            }

            // Destroy takes effect only after the current frame, so the child count and indices
            // used by this loop stay valid while markers are removed.
            GameObject.Destroy(t.gameObject);
        }

        // Runs after every marker is handled. Win conditions come first, then both building pools
        // finish creation, then the attacking side spawns.
        CreateWinConditions(tStateDT);

        StaticValue.m_BattleDT.m_DefendBuildPool.f_Create();
        StaticValue.m_BattleDT.m_AttackFriendBuildPool.f_Create();

        CreateAttackRole();
    }

    //创建胜利条件
    void CreateWinConditions(StateDT tStateDT)
    {
    }

    /// <summary>
    /// The hero pool is born first, then the attacking monsters through their sleep birth, and the
    /// AI starts only after both sides exist.
    /// </summary>
    void CreateAttackRole()
    {
        //创建玩家野队和主英雄 及主有的雇佣兵
        StaticValue.m_BattleDT.m_AttackHeroPool.f_Birth();

        //sleep功能
        StaticValue.m_BattleDT.m_AttackMonsterPool.f_DoSleepBirth();

        m_BattleAI.f_Start();
    }

    void CameraLookAtFirstObj()
    {
        // StartPoint "0" uses the map's start position. Any other value is parsed as an index into
        // the map's free positions; for example, "3" uses f_GetFreePos(3).
        if (StaticValue.m_BattleDT.m_StateDT.StartPoint == "0")    //出生有随机给0
        {
            m_CameraStartPos = StaticValue.m_CurMapMain.f_GetStartPos();
        }
        else
        {
            m_CameraStartPos = StaticValue.m_CurMapMain.f_GetFreePos(ccMath.atoi(StaticValue.m_BattleDT.m_StateDT.StartPoint));
            
        }
        
        // Keeps the camera's current height, moves only x and z, and then clamps the position to
        // the map limits.
        float fy = m_MainCamera.transform.position.y;
		m_MainCamera.transform.position = new Vector3(m_CameraStartPos.x,fy,m_CameraStartPos.z);

        UpdateCameraLimit();
    }

    /// <summary>
    /// Runs once, from PlayBeginMessage, on the fixed step where the countdown drops below zero.
    /// </summary>
    void StartGame()
    {
        StaticValue.m_bLoadScence = false;

        tList = null;

        m_BattleUIMain.Init();

        CameraTools.f_Zoom_Size(m_MainCamera, EM_ZoomType.AUTO);

        //摄像机看第1个对象
        CameraLookAtFirstObj();

        // Starts the camera fade.
        m_MainCamera.gameObject.GetComponent<CamFadeInOut>().IsStart = true;

        BattleTools.f_UpdateDieMoney();
	}

    /// <summary>
    /// Input is handled only after the readiness check has passed and the opening movie has been
    /// requested.
    /// </summary>
    void Update()
    {
        if (IsPaused())
            return;

        //攻击模式的点击控制
        if (m_bStarting)
            DoMouseControl();
    }

    /// <summary>
    /// Each gate returns false while waiting: pause first, then building readiness, then the movie
    /// and countdown. The AI updates only on steps where all three pass.
    /// </summary>
    void FixedUpdate()
    {
        if (IsPaused())
            return;

        if (!CheckIsStarting())
            return;

        if (!PlayBeginMessage())
            return;

        m_BattleAI.f_Update();

        if (GloData.m_bDebug)
        {
            GameTest();
        }

        UpdateDis();
    }

    void UpdateDis()
    {
        // Sets the dispersion interval from the object count: under 30 gives 0.01, 30–49 gives
        // 0.02, 50–79 gives 0.07, and 80 or more gives 0.1. For example, 45 objects gives 0.02.
        if (SceneTools.f_GetObjNum() < 30)
            GloData.glo_fTestDisperseDisTime = 0.01f;
        else if (SceneTools.f_GetObjNum() < 50)
            GloData.glo_fTestDisperseDisTime = 0.02f;
        else if (SceneTools.f_GetObjNum() < 80)
            GloData.glo_fTestDisperseDisTime = 0.07f;
        else
            GloData.glo_fTestDisperseDisTime = 0.1f;
    }

    private int iHaveObj = 0;

    /// <summary>
    /// Debug only. Sums five pool counts and shows the total, the building count, the defenders
    /// (NPC monsters plus defending heroes) and the attackers.
    /// </summary>
    void GameTest()
    {
        iHaveObj = 0;
        iHaveObj += StaticValue.m_BattleDT.m_DefendBuildPool.f_Count();
        iHaveObj += StaticValue.m_BattleDT.m_DefendNpcMonsterPool.f_Count();
        iHaveObj += StaticValue.m_BattleDT.m_DefendHeroPool.f_Count();
        iHaveObj += StaticValue.m_BattleDT.m_AttackHeroPool.f_Count();
        iHaveObj += StaticValue.m_BattleDT.m_AttackMonsterPool.f_Count();
        
        if (StaticValue.m_testLabel != null)
        {
            int imonster = StaticValue.m_BattleDT.m_DefendNpcMonsterPool.f_Count() + StaticValue.m_BattleDT.m_DefendHeroPool.f_Count();
            int iplayer = StaticValue.m_BattleDT.m_AttackHeroPool.f_Count() + StaticValue.m_BattleDT.m_AttackMonsterPool.f_Count();
            StaticValue.m_testLabel.text = "对象：" + iHaveObj + " 建筑：" + StaticValue.m_BattleDT.m_DefendBuildPool.f_Count() + " 防方：" + imonster + " 攻方：" + iplayer;
        }
    }

    /// <summary>
    /// Set by the movie callback; PlayBeginMessage returns false until then.
    /// </summary>
    bool isStart = false;
    /// <summary>
    /// Called when the opening movie ends. It makes the UI camera's panel visible, plays music
    /// track 3 and lets the countdown begin. The tutorial starts unless iStudyStep is -99.
    /// </summary>
    public void Callback_StartGame()
    {
        GameObject obj = GameObject.FindGameObjectWithTag("UICamera");
        UIPanel tablePanel = obj.GetComponent<UIPanel>();
        tablePanel.alpha = 1;

        isStart = true;

        SoundPool.GetInstance().f_PlayMusic(3);

        //开始无损页面
        if (StaticValue.m_PlayerDT.iStudyStep != -99)
        {
            NoobManager.GetInstance().f_Start();
        }
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime equals the fixed step. With a maximum of 2.0 and a step
    /// of 0.02, StartGame runs about 100 steps after the callback. After that, -99 makes every
    /// later call return true at once.
    /// </summary>
    bool PlayBeginMessage()
    {
        if (!isStart)
            return false;

        if (m_fBeginMessage != -99)
        {
            m_fBeginMessage -= Time.deltaTime;
            if (m_fBeginMessage < 0f)
            {
                m_fBeginMessage = -99;
                StartGame();
                return true;
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Counts NPC and player buildings whose handle is null or not yet initialised, and proceeds
    /// when at most one is pending. One pending building starts the battle; two waits another 0.5
    /// seconds. Once passed, it always returns true.
    /// </summary>
    bool CheckIsStarting()
    {
        //建筑物初始化成功的判断
        if (!m_bStarting)
        {
            m_fCheckStartTime -= Time.deltaTime;
            if (m_fCheckStartTime > 0f)
                return false;

            // Resets the timer so the next poll waits a full interval.
            m_fCheckStartTime = 0.5f;

            tList = StaticValue.m_BattleDT.m_DefendBuildPool.f_GetAll();  //添加建筑

            int iNum = 0;
            foreach (BuildInfor info in tList)
            {
                if (info.m_iBuildType == EM_BUILD_TYPE.NPCBUILD)
                {
                    if (info.m_hBuild == null)
                    {
                        iNum++;
                    }
                    else if (!info.m_hBuild.f_CheckInitSuc())
                    {
                        iNum++;
                    }
                }            
                if (info.m_iBuildType == EM_BUILD_TYPE.PLAYERBUILD)
                {
                    if (info.m_hBuild == null)
                    {
                        iNum++;
                    }
                    else if(!info.m_hBuild.f_CheckInitSuc())
                    {
                        iNum++;
                    }
                }
            }

            if (iNum > 1)
            {
                MessageBox.DEBUG("....." + iNum);
                return false;
            }
            MessageBox.DEBUG("数据初始OK.播放剧情.....");

            // The current battle team is refreshed before the opening movie is requested.
            PlayerTools.f_UpdateCurBattleTeam();

            SendBeginMessage();

            m_bStarting = true;
        }
        return true;
    }

    void SendBeginMessage()
    {
        // Plays the stage's opening movie, which calls Callback_StartGame when it finishes.
        m_MovieMain.f_StartMovie(StaticValue.m_BattleDT.m_StateDT.BeginMessage, Callback_StartGame);
    }

    /// <summary>
    /// Broadcasts the stage's end text as a chat message of type 6.
    /// </summary>
    void SendEndMessage()
    {
        MsgDT tMsg = new MsgDT();
        tMsg.iType = 6;
        tMsg.strName = "剧情";
        tMsg.strMsg = StaticValue.m_BattleDT.m_StateDT.EndMessage;
        glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(MessageDef.SHOWCHATMSG, tMsg);
    }

    void CancelAutoAI()
    {
        //取消自动进击
        m_BattleUIMain.f_CancleFightMode();
    }

    //射线测试 鼠标点击
    void RayTestHit()
    {
        // Casts from the main camera through the mouse position, up to 20 units. The hit's tag
        // selects a code: map 1, hero 2, monster 3, building 4. A magic attack or item use that
        // accepts the click consumes it; otherwise the default handler runs.
        Ray ray = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        GameObject hitObj = null;
        if (Physics.Raycast(ray, out hit, 20f))
        {
            hitObj = hit.collider.gameObject;
            if (hitObj.transform.tag == "TagMap")   //地图
            {
                if (SceneTools.f_MagicAttackForUI(1, hit.point, null))
                    return;
                if (SceneTools.f_UseGoodsForUI(1, hit.point, null))
                    return;

                // Only clicks on the map cancel the automatic fight mode before the hero is moved.
                CancelAutoAI();
                HitMap(hit.point);
            }
            else if (hitObj.transform.tag == "TagHero")
            {
                if (SceneTools.f_MagicAttackForUI(2, hit.point, hitObj))
                    return;
                if (SceneTools.f_UseGoodsForUI(2, hit.point, hitObj))
                    return;

                HitHero(hitObj);
            }
            else if (hitObj.transform.tag == "TagMonster")
            {
                if (SceneTools.f_MagicAttackForUI(3, hit.point, hitObj))
                    return;
                if (SceneTools.f_UseGoodsForUI(3, hit.point, hitObj))
                    return;

                HitMonster(hitObj);
            }
            else if (hitObj.transform.tag == "TagBuild")
            {
                if (SceneTools.f_MagicAttackForUI(4, hit.point, hitObj))
                    return;
                if (SceneTools.f_UseGoodsForUI(4, hit.point, hitObj))
                    return;

                HitBuild(hitObj);
            }
        }
    }

    /// <summary>
    /// With a hero selected, that hero walks to the clicked monster; otherwise the click is only
    /// logged.
    /// </summary>
    void HitMonster(GameObject hitObj)
    {
        if (StaticValue.m_CurHitHero != null)
        {
            RoleControl script = RoleTools.f_GetRoleControl(StaticValue.m_CurHitHero);
            if (script != null)
            {
                script.f_MapWalk2XY(hitObj.transform.position, FindPathConst.FINDTYPE_HEROWALK, ConstCode.RoleLimitDis);
                return;
            }
        }
        MessageBox.DEBUG("点击怪物");
    }

    /// <summary>
    /// A selected hero takes priority and walks to the clicked point. With only a building
    /// selected, the building's defending monsters take that point as their new defence position.
    /// </summary>
    public void HitMap(Vector3 Pos)
    {
		// 如果选中英雄寻路到点击位置
        if (StaticValue.m_CurHitHero != null)
        {
            RoleControl script = RoleTools.f_GetRoleControl(StaticValue.m_CurHitHero);
            if (script != null)
            {
                script.f_MapWalk2XY(Pos, FindPathConst.FINDTYPE_HEROWALK, ConstCode.RoleLimitDis);
            }
        }
        else if (StaticValue.m_CurHitBuild != null)    //点击点的地图改变建筑防御点
        {
            Build script = StaticValue.m_CurHitBuild;
            if (script == null)
            {
                MessageBox.DEBUG("点击建筑Build == null");
                return;
            }
            script.f_ChangeMonsterDefendPos(Pos);
            float iDis = Vector3.Distance(Pos, StaticValue.m_CurHitBuild.transform.position);
        }
    }

    /// <summary>
    /// Clicking one of the player's own heroes does nothing. Clicking another owner's hero sends
    /// the selected hero toward it.
    /// </summary>
    void HitHero(GameObject hitObj)
    {
        RoleControl tentity = hitObj.GetComponent<RoleControl>();

        //点i自己的英雄
        if (tentity.f_Get_MonsterPoolDT().m_iUserId == StaticValue.m_PlayerDT.m_iUserId)
        {
        }
        else
        {
            if (StaticValue.m_CurHitHero != null)
            {
                RoleControl script = RoleTools.f_GetRoleControl(StaticValue.m_CurHitHero);
                if (script != null)
                {
                    script.f_MapWalk2XY(hitObj.transform.position, FindPathConst.FINDTYPE_HEROWALK, ConstCode.RoleLimitDis);
                }
            }
        }
    }

    void HitBuild(GameObject hitObj)
    {
        if (StaticValue.m_CurHitBuild == hitObj)
        {
            return;
        }
        
        // If a hero is selected, it walks to the clicked building and the handler returns, whoever
        // owns the building.
        if (StaticValue.m_CurHitHero != null)
        {
            RoleControl script = RoleTools.f_GetRoleControl(StaticValue.m_CurHitHero);
            if (script != null)
            {
                script.f_MapWalk2XY(hitObj.transform.position, FindPathConst.FINDTYPE_HEROWALK, ConstCode.RoleLimitDis);
                return;
            }
        }

        Build script1 = hitObj.GetComponent<Build>();
        if (script1 == null)
        {
            MessageBox.DEBUG("点击建筑Build == null");
            return;
        }
        
        // Logs the clicked building's ids, then checks whether the player owns it.
        BuildInfor tBuildInfor = script1.f_GetBuildInfor();
        MessageBox.DEBUG("点击建筑:" + tBuildInfor.m_iBuildId + "-" + tBuildInfor.m_iMapBuildId);

        if (tBuildInfor.m_iUserId != StaticValue.m_PlayerDT.m_iUserId)
        {
            if (StaticValue.m_CurHitHero != null)
            {
                RoleControl script = RoleTools.f_GetRoleControl(StaticValue.m_CurHitHero);
                if (script != null)
                {
                    script.f_MapWalk2XY(hitObj.transform.position, FindPathConst.FINDTYPE_HEROWALK, ConstCode.RoleLimitDis);
                }
            }
        }
    }

    /// <summary>
    /// data must be a Vector3. The camera keeps its height, and the clamp comes from GameMain on a
    /// player map or from BattleMain otherwise.
    /// </summary>
    public void OnMoveCamera(object data)
    {
        Vector3 tPos = (Vector3)data;
        tPos.y = m_MainCamera.transform.position.y;
        m_MainCamera.transform.position = tPos;

        if (StaticValue.m_CurMapMain.f_GetMapType() == EM_MAPTYPE.PLAYERMAP)//是玩家地图
        {
            GameMain.GetInstance().UpdateCameraLimit();
        }
        else
        {
            BattleMain.GetInstance().UpdateCameraLimit();
        }
    }

    /// <summary>
    /// Shows the walk marker described by the message; OnSetWalkPosSuc hides it.
    /// </summary>
    public void OnSetWalkPos(object data)
    {
        m_Mouse_WalkPos.f_Show((SetWalkPosDT)data);
    }

    public void OnSetWalkPosSuc(object data)
    {
        m_Mouse_WalkPos.f_UnShow((SetWalkPosDT)data);
    }

    //返回
    public void f_BtnExitBattle(GameObject obj)
    {
        // Removes the hero blood listeners, tears the battle down, then loads the main scene.
        glo_Main.GetInstance().m_GameMessagePool.f_RemoveListener(MessageDef.UPDATEHEROBLOOD);
        f_Close();
        LoadingPage.GetInstance().f_LodingMainScene();
    }

    /// <summary>
    /// Tears the battle down in order. It marks loading, pauses locally and broadcasts a pause,
    /// destroys the animation pool and the defending monsters, resets the pools, removes the
    /// message listeners, releases resources, clears the StaticValue references, destroys the map
    /// and unloads unused assets.
    /// </summary>
    public void f_Close()
    {
        StaticValue.m_bLoading = true;

        OnPauseGame(null);
        
        glo_Main.GetInstance().m_GameMessagePool.f_Broadcast(MessageDef.PAUSEGAME, null);

        StaticValue.m_AnimationPool.f_Destory();

        BattleTools.f_RemoveDefendMonster();
        StaticValue.m_BattleDT.m_Battle_MonsterPoolDT = null;

        StaticValue.m_BattleDT.m_CurBattleTeamHeroPool.f_Reset();

        StaticValue.m_BattleGoodsPool.f_Clear();

        GameObject.Destroy(m_BattleUIMain.gameObject);

		UnInitMessage();

        StaticValue.m_BattleDT.m_DefendBuildPool.f_Reset();
        StaticValue.m_BattleDT.m_DefendNpcMonsterPool.f_Clear();
        StaticValue.m_BattleDT.m_DefendHeroPool.f_Clear();
        StaticValue.m_BattleDT.m_AttackHeroPool.f_Reset();
        StaticValue.m_BattleDT.m_AttackMonsterPool.f_Reset();
        StaticValue.m_BattleDT.m_AttackFriendMonsterPool.f_Reset();
        StaticValue.m_BattleDT.m_AttackFriendBuildPool.f_Reset();

        ResLoad.f_Destroy();

        StaticValue.m_CurMapMain = null;
        StaticValue.m_LookTarget = null;
        StaticValue.m_CurPathManager = null;
        StaticValue.m_CurPathGridComponent = null;
        
        GameObject.Destroy(m_Map.gameObject);
        m_Map = null;

        // Called after the map is destroyed so that its assets no longer have references.
        Resources.UnloadUnusedAssets();

        // Clears the cached instance so GetInstance finds the next battle scene's object.
        _Instance = null;

        StaticValue.m_isOpenUIPanel = false;
    }

    //战报回放的中回战场文本
    public void f_BtnTTT(GameObject obj)
    {
        if (StaticValue.m_CurHitHero != null)
        {
        }
    }
    
    void UpdateTime()
    {
    }

    #region 场景的箭头点击设计 专用

    Vector3 PreMouseMPos;
    Vector3 PreMouseLPos;

    /// <summary>
    /// Set by CameraMove so that the mouse-up ending a drag is not treated as a click.
    /// </summary>
    bool m_bMoveCamera;

    //检查是鼠标时还是手指模式控制
    float m_MouseTime;

    /// <summary>
    /// A single-finger drag pans the camera. The first Moved frame only records the start point,
    /// and any other phase clears it. On mouse-up, a click on an NGUI object is ignored, a finished
    /// drag only clears its flag, and any other release raycasts into the scene.
    /// </summary>
    void DoMouseControl()
    {
        if (StaticValue.m_isOpenUIPanel || CameraDepth())
            return;

        if (Input.touchCount == 1)
        {
            if (Input.touches[0].phase == TouchPhase.Moved)
            {
                if (StaticValue.m_isOpenUIPanel)
                    return;

                if (!SceneTools.f_CheckDragScreen())
                    return;

                // Vector3.zero marks that no previous touch point is stored yet.
                if (PreMouseMPos == Vector3.zero)
                {
                    PreMouseMPos = new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, 0);
                }
                else
                {
                    Vector3 CurMouseMPos = new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, 0);
                    CameraMove(CurMouseMPos);
                }
            }
            else
            {
                PreMouseMPos = new Vector3(0f, 0f, 0f);
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (UICamera.selectedObject != null)
                return;

            if (m_bMoveCamera)
            {
                m_bMoveCamera = false;
            }
            else
            {
                RayTestHit();
            }
        }
    }

    /// <summary>
    /// The delta is inverted and scaled by wheelSpeed so the view follows the finger. Changes with
    /// a squared length of 0.007 or less are ignored, and PreMouseMPos is kept, so small motions
    /// add up until they pass the threshold.
    /// </summary>
    void CameraMove(Vector3 CurMouseMPos)
    {
        Vector3 delta = CurMouseMPos - PreMouseMPos;
        delta = -delta * CameraTools.wheelSpeed;

        if (delta.sqrMagnitude > 0.007f)
        {
            // Movement is blocked per axis near the edges: within 3 units of the markers in x, and
            // within 2 units in z, which screen y drives.
            if (delta.x < 0)
            {
                if (m_MainCamera.transform.position.x < L_B_P.position.x + 3)
                {
                    delta.x = 0;
                }
            }
            if (delta.x > 0)
            {
                if (m_MainCamera.transform.position.x > R_T_P.position.x - 3)
                {
                    delta.x = 0;
                }
            }
            if (delta.y > 0)
            {
                if (m_MainCamera.transform.position.z > R_T_P.position.z - 2)
                {
                    delta.y = 0;
                }
            }
            if (delta.y < 0)
            {
                if (m_MainCamera.transform.position.z < L_B_P.position.z + 2)
                {
                    delta.y = 0;
                }
            }


            m_bMoveCamera = true;
            // Translate moves in the camera's local space, and the result is clamped afterward.
            m_MainCamera.transform.Translate(delta);

            PreMouseMPos = CurMouseMPos;
            UpdateCameraLimit();
        }
    }

    Transform L_B_P;
    Transform R_T_P;
    /// <summary>
    /// Inset from the corner markers, in world units, used when the orthographic size is 2.
    /// </summary>
    public float L_B_P_X = 3.4f;
    public float L_B_P_Y = 1.8f;

    public float R_T_P_X = 3.3f;
    public float R_T_P_Y = 1.8f;

    Vector3 m_CameraPos;

    /// <summary>
    /// Both margins shift by (2 - orthographicSize), scaled by 1.775 for x and 0.8875 for z. For
    /// example, size 1.5 gives ttx 0.8875, so the left limit is L_B_P.x + 3.4 - 0.8875 = L_B_P.x +
    /// 2.5125. A larger size widens the margins.
    /// </summary>
    public void UpdateCameraLimit()
    {
        m_CameraPos = m_MainCamera.transform.position;

        float ttx = (2 - m_MainCamera.orthographicSize) * 1.775f;
        float tty = (2 - m_MainCamera.orthographicSize) * 0.8875f;

        //左下角
        if (m_MainCamera.transform.position.x < L_B_P.position.x + L_B_P_X - ttx)
        {
            m_CameraPos.x = L_B_P.position.x + L_B_P_X - ttx;
        }
        //右上角
        if (m_MainCamera.transform.position.x > R_T_P.position.x - R_T_P_X + ttx)
        {
            m_CameraPos.x = R_T_P.position.x - R_T_P_X + ttx;
        }
        //左上角
        if (m_MainCamera.transform.position.z > R_T_P.position.z - R_T_P_Y + tty)
        {
            m_CameraPos.z = R_T_P.position.z - R_T_P_Y + tty;
        }
        //右下角
        if (m_MainCamera.transform.position.z < L_B_P.position.z + L_B_P_Y - tty)
        {
            m_CameraPos.z = L_B_P.position.z + L_B_P_Y - tty;
        }

        m_MainCamera.transform.position = m_CameraPos;
    }

    bool m_bCameraDepth;

    bool CameraDepth()
    {
        return false;
    }

    Vector2 oldPosition1;
    Vector2 oldPosition2;

    bool m_bZoomMax;

    /// <summary>
    /// Zooms the camera between the map markers, then clamps its position.
    /// </summary>
    public void f_Zoom()
    {
        CameraTools.f_Zoom(m_MainCamera, L_B_P, R_T_P, EM_ZoomType.AUTO);
        UpdateCameraLimit();
    }
    #endregion
}
