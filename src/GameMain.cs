/*
 * Runs the player's home-city scene. Start wires the build-menu buttons and builds the map with
 * the player's buildings and empty slots. It then picks between the first-battle movie, renaming,
 * the tutorial and a queued re-challenge. Building clicks go through OnClickBuild, which finishes
 * a pending move, opens the build menu for an empty slot or selects the building. Clicks on open
 * ground retarget the selected building's guard. Build, remove, move and battle requests all go
 * through GameSocket with callbacks. Battle start keeps the stage, helper and handler in fields so
 * the server callback can fill the battle pools and load the battle scene.
 */
using UnityEngine;
using System.Collections.Generic;
using ccU3DEngine;

/// <summary>
/// 主城(玩家地图): 建出玩家的建筑, 点建筑的菜单, 建造/拆除/移动建筑, 进入战斗
/// </summary>
public class GameMain : MonoBehaviour
{
    public Camera m_MainCamera;             //主摄像机
    public GameObject m_BuildCmd;           //选中建筑后的命令菜单
    public GameObject m_BuildMenu;          //点空地后的建造菜单 (按钮名为建筑种类)
    public GameObject m_ChangeRoleName;     //改名界面的预制
    /// <summary>
    /// Holds the slot from the most recent empty-slot click. f_BtnBuild passes it to the server as
    /// the build position.
    /// </summary>
    [HideInInspector]
    public GameObject m_LastClickObj;       //最后点的空地

    /// <summary>
    /// L_B_P and R_T_P are the map's corner markers, found in CreateMap. UpdateCameraLimit reads
    /// them, so it only works after the map exists.
    /// </summary>
    GameObject m_Map;
    Transform L_B_P;
    Transform R_T_P;
    /// <summary>
    /// Margins pulled in from the corner markers when clamping the camera. The _X pair limits world
    /// x and the _Y pair limits world z.
    /// </summary>
    public float L_B_P_X = 3.4f;
    public float L_B_P_Y = 1.8f;
    public float R_T_P_X = 3.3f;
    public float R_T_P_Y = 1.8f;

    /// <summary>
    /// Non-null while a move is pending. The next building or slot click becomes the destination
    /// instead of a selection.
    /// </summary>
    BuildInfor m_MoveBuildInfor;            //要移动的建筑
    /// <summary>
    /// Kept from f_BtnStartBattle until its server callback, so GoBattle knows the stage and helper
    /// and failures reach the caller's handler.
    /// </summary>
    StateDT m_BattleStateDT;
    MonsterPoolDT m_HelpMonster;
    ccCallback m_BattleCallback;

    private static GameMain _Instance = null;

    /// <summary>
    /// Looks the scene object up on first use and caches it. OnDestroy clears the cache so the next
    /// scene's object is found again. Logs an error and returns null when there is none.
    /// </summary>
    public static GameMain GetInstance()
    {
        if (!_Instance)
        {
            _Instance = (GameMain)GameObject.FindObjectOfType(typeof(GameMain));
            if (!_Instance)
                Debug.LogError("init GameMain Fail");
        }
        return _Instance;
    }

    void Start()
    {
        // Clears loading and selection state left over from the previous scene before any click
        // can arrive.
        StaticValue.m_bLoading = false;
        StaticValue.m_CurHitBuild = null;
        StaticValue.m_CurHitHero = null;
        // Registered with this as owner and removed in OnDestroy.
        glo_Main.GetInstance().m_GameMessagePool.f_AddListener(MessageDef.MOVECAMERA, OnMoveCamera, this);

        //建造菜单的按钮名是建筑种类
        for (int i = 0; i < m_BuildMenu.transform.GetChildCount(); i++)
        {
            UIEventListener.Get(m_BuildMenu.transform.GetChild(i).gameObject).onClick = f_BtnBuild;
        }
        // Both menus start hidden and open only from clicks.
        f_CloseBuildMenu();
        CloseBuildCmd();

        // CreateMap has to run before anything here that reads StaticValue.m_CurMapMain or the
        // build pool.
        CreateMap();
        PlayerTools.f_UpdateCurBattleTeam();
        SoundPool.GetInstance().f_PlayMusic(2);

        //新玩家先进第一场战斗, 回来后起名字
        if (PlayerTools.f_CheckAndOpenFirstMovie())
        {
            // When the first movie is opened, Start stops here, so renaming, the tutorial and the
            // re-challenge check are skipped on this pass.
            return;
        }
        PlayerTools.f_CheckAndChangeRoleName(m_ChangeRoleName);
        // The tutorial starts for any study step other than -99.
        if (StaticValue.m_PlayerDT.iStudyStep != -99)
        {
            NoobManager.GetInstance().f_Start();
        }
        //战斗结束后选了"再次挑战"
        if (UIValueCache.m_ChalengePassId != 0)
        {
            StateDT tStateDT = glo_Main.GetInstance().m_SC_Pool.m_StateSC.f_Get(UIValueCache.m_ChalengePassId);
            // Cleared right after it is read, so one request opens the stage detail only once.
            UIValueCache.m_ChalengePassId = 0;
            SettingPanelMain.instance.m_UIOpenAppoinUI.f_MinglunGo2Pass(tStateDT.Race);
            SettingPanelMain.instance.m_UIOpenAppoinUI.m_ChoosePassMain.m_StateDetailUI.f_Open(StaticValue.m_StatePool.f_GetStateInfor(tStateDT.Race, tStateDT.Id));
        }
    }

    void OnDestroy()
    {
        glo_Main tMain = glo_Main.GetInstance();
        // Removes the listener only while glo_Main still exists. The static map, path grid and
        // instance references are cleared either way, so nothing keeps pointing at this scene.
        if (tMain != null)
        {
            tMain.m_GameMessagePool.f_RemoveListener(MessageDef.MOVECAMERA, OnMoveCamera, this);
        }
        StaticValue.m_CurMapMain = null;
        StaticValue.m_CurPathGridComponent = null;
        _Instance = null;
    }

    #region 主城地图
    /// <summary>
    /// 主城(StateSC 种族0 的玩家世界)的地图, 每个建筑点(MapSC 的一行)上放玩家的建筑或空地
    /// </summary>
    void CreateMap()
    {
        StateDT tStateDT = glo_Main.GetInstance().m_SC_Pool.m_StateSC.f_GetPlayerWorld(StaticValue.m_PlayerDT.m_iMainCity);
        // Each child under the map's "Build" node is a build point, matched to one of these rows
        // by its name.
        List<MapDT> aMapData = glo_Main.GetInstance().m_SC_Pool.m_MapSC.f_GetMapData(tStateDT.Id);

        //上次进主城留下的空地, 建筑外形和怪物
        StaticValue.m_BuildPool.f_ClearBuildCatch();
        // Empty-slot entries from an earlier visit are dropped from the pool so they are not
        // doubled when the slots are recreated below.
        StaticValue.m_BuildPool.f_GetAll().RemoveAll(p => p.m_iBuildType == EM_BUILD_TYPE.FREEBUILSPOS);
        StaticValue.m_NpcMonsterPool.f_Reset();

        // The prefab path is "Map/" plus the world's MapID. MapMain is added when the prefab has
        // none.
        m_Map = GameObject.Instantiate(ResLoad.LoadRes("Map/" + tStateDT.MapID, false)) as GameObject;
        m_Map.name = "Map";
        m_Map.transform.position = Vector3.zero;
        StaticValue.m_CurMapMain = m_Map.GetComponent<MapMain>();
        if (StaticValue.m_CurMapMain == null)
        {
            StaticValue.m_CurMapMain = m_Map.AddComponent<MapMain>();
        }
        StaticValue.m_CurMapMain.f_SetMapType(EM_MAPTYPE.PLAYERMAP);
        // The lookups here expect the prefab to have children named L_B_P, R_T_P,
        // PathGridWithObstacles and Build.
        L_B_P = m_Map.transform.FindChild("L_B_P");
        R_T_P = m_Map.transform.FindChild("R_T_P");

        //寻路 (同战斗地图)
        StaticValue.m_CurPathGridComponent = m_Map.transform.FindChild("PathGridWithObstacles").GetComponent<PathGridComponent>();

        Transform tBuildPos = m_Map.transform.FindChild("Build");
        // Children are collected into a list before the loop, which destroys each marker after
        // use.
        List<Transform> aBuildPos = new List<Transform>();
        for (int i = 0; i < tBuildPos.GetChildCount(); i++)
        {
            aBuildPos.Add(tBuildPos.GetChild(i));
        }
        foreach (Transform t in aBuildPos)
        {
            MapDT tMapDT = MapTools.f_GetFreePosInfor(t.name, aMapData);
            // A point with no matching row gets no building or slot. Every marker is destroyed
            // either way, since the pool creates its own objects at that transform.
            if (tMapDT != null)
            {
                StaticValue.m_BuildPool.f_CreateFreePosAndBuild(t, tMapDT, StaticValue.m_PlayerDT.m_iUserId);
            }
            GameObject.Destroy(t.gameObject);
        }
        StaticValue.m_BuildPool.f_Create();

        // Only pool entries that have a handler object get a click hook. Entries without one
        // cannot be clicked.
        foreach (BuildInfor tBuildInfor in StaticValue.m_BuildPool.f_GetAll())
        {
            if (tBuildInfor.m_hBuildHandler != null)
            {
                UIEventListener.Get(tBuildInfor.m_hBuildHandler).onClick = OnClickBuild;
            }
        }

        Vector3 tStartPos = StaticValue.m_CurMapMain.f_GetStartPos();
        // The camera keeps its height and moves over the map's start position, then is clamped
        // into the map.
        m_MainCamera.transform.position = new Vector3(tStartPos.x, m_MainCamera.transform.position.y, tStartPos.z);
        UpdateCameraLimit();
    }

    /// <summary>
    /// 点地图上的建筑或空地
    /// </summary>
    void OnClickBuild(GameObject obj)
    {
        // Clicks are ignored while a UI panel covers the map.
        if (StaticValue.m_isOpenUIPanel)
        {
            return;
        }
        BuildInfor tBuildInfor = obj.GetComponent<Build>().f_GetBuildInfor();
        // A pending move uses this click as its destination and skips selection.
        if (m_MoveBuildInfor != null)
        {
            MoveBuild(tBuildInfor);
            return;
        }
        // Broadcast before branching, so listeners hear about slot clicks as well as building
        // clicks.
        glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.WEAK_CLICKBUILD, tBuildInfor);
        if (tBuildInfor.m_iBuildType == EM_BUILD_TYPE.FREEBUILSPOS)
        {
            // The slot is remembered for f_BtnBuild. The build menu opens and the command menu
            // closes.
            m_LastClickObj = obj;
            OpenBuildMenu();
            CloseBuildCmd();
            return;
        }
        f_CloseBuildMenu();
        // A real building becomes the selection, and any hero selection is cleared.
        SceneTools.f_SetCurHitHero(null);
        SceneTools.f_SetCurHitBuild(tBuildInfor.m_hBuild);
    }

    //点地图 (同 BattleMain.RayTestHit): 不在界面上, 射线打到地面
    void Update()
    {
        RaycastHit hit;
        // Fires on left-button release only when no UI object holds the selection and a ray of at
        // most 20 units hits a collider tagged TagMap.
        if (Input.GetMouseButtonUp(0) && UICamera.selectedObject == null
            && Physics.Raycast(m_MainCamera.ScreenPointToRay(Input.mousePosition), out hit, 20f) && hit.collider.tag == "TagMap")
        {
            HitMap(hit.point);
        }
    }

    /// <summary>
    /// 点地图: 选中的建筑的守卫改守这一点 (同 BattleMain.HitMap), 在射程内时记进建筑池
    /// </summary>
    public void HitMap(Vector3 Pos)
    {
        Build tBuild = StaticValue.m_CurHitBuild;
        if (tBuild == null)
        {
            return;
        }
        // The guard always moves to the point, but the point is only stored when it is within the
        // building's Range. With Range 3, a point 2.5 away is moved and stored, while one 3.5 away
        // is only moved.
        tBuild.f_ChangeMonsterDefendPos(Pos);
        if (Vector3.Distance(Pos, tBuild.transform.position) <= tBuild.f_GetBuildInfor().m_BuildDT.Range)
        {
            tBuild.f_SaveMonsterDefendPos(Pos);
        }
    }

    public void OpenBuildCmd()
    {
        // The command menu opens only while a building is selected.
        if (StaticValue.m_CurHitBuild != null)
        {
            m_BuildCmd.SetActive(true);
        }
    }

    public void CloseBuildCmd()
    {
        m_BuildCmd.SetActive(false);
    }

    public void OpenBuildMenu()
    {
        m_BuildMenu.SetActive(true);
    }

    public void f_CloseBuildMenu()
    {
        m_BuildMenu.SetActive(false);
    }
    #endregion

    #region 建筑命令
    /// <summary>
    /// 建造菜单的按钮: 在最后点的空地上建造该种类的建筑
    /// </summary>
    public void f_BtnBuild(GameObject obj)
    {
        f_CloseBuildMenu();
        // The button's name is parsed as the build type, so a button named 12 asks for type 12 on
        // m_LastClickObj. Failures are shown by Callback_BuildResult.
        GameSocket.GetInstance().f_BuildingBuild(ccMath.atoi(obj.name), m_LastClickObj, Callback_BuildResult, this);
    }

    public void f_BtnOpenBuildMain()
    {
        CloseBuildCmd();
        SettingPanelMain.instance.m_BuildMain.f_OpenBuildMain();
    }

    public void f_BtnOpenSummonMain()
    {
        // Expects a selected building. An NpcID shorter than 3 characters means the building has
        // no monster, and the command menu stays open.
        if (StaticValue.m_CurHitBuild.f_GetBuildInfor().m_BuildDT.NpcID.Length < 3)
        {
            return;     //没有怪的建筑 (同 BuildPool.CreateFristMonster) 不能召唤
        }
        CloseBuildCmd();
        SettingPanelMain.instance.m_SummonMain.f_OpenSummonMain();
    }

    /// <summary>
    /// 拆除选中的建筑 (基地不可拆)
    /// </summary>
    public void f_BtnUnBuild()
    {
        BuildInfor tBuildInfor = StaticValue.m_CurHitBuild.f_GetBuildInfor();
        // A base building returns here, leaving the menu open and the selection unchanged.
        if (BuildTools.f_CheckBuildIsBaseBuild(tBuildInfor))
        {
            return;
        }
        CloseBuildCmd();
        // The selection is cleared before the request, and no result callback is passed.
        SceneTools.f_SetCurHitBuild(null);
        GameSocket.GetInstance().f_UnBuildingBuild(tBuildInfor, null, this);
    }

    /// <summary>
    /// 移动选中的建筑: 再点另一个建筑(交换)或空地
    /// </summary>
    public void f_BtnMoveBuild()
    {
        // Expects a selected building. CLICKWAITBUILD tells listeners a move is waiting for its
        // destination.
        m_MoveBuildInfor = StaticValue.m_CurHitBuild.f_GetBuildInfor();
        CloseBuildCmd();
        glo_Main.GetInstance().m_GameMessagePool.f_Broadcast(MessageDef.CLICKWAITBUILD, m_MoveBuildInfor);
    }

    void MoveBuild(BuildInfor tDestBuildInfor)
    {
        BuildInfor tScrBuildInfor = m_MoveBuildInfor;
        // The pending move and the waiting state end before anything else, so any click leaves
        // move mode. Clicking the source building itself does nothing more.
        m_MoveBuildInfor = null;
        glo_Main.GetInstance().m_GameMessagePool.f_Broadcast(MessageDef.CLOSEWAITBUILD, tScrBuildInfor);
        SceneTools.f_SetCurHitBuild(null);
        if (tDestBuildInfor == tScrBuildInfor)
        {
            return;
        }
        // An empty slot takes a move to its handler object. Any other building takes a request
        // that sends both buildings.
        if (tDestBuildInfor.m_iBuildType == EM_BUILD_TYPE.FREEBUILSPOS)
        {
            GameSocket.GetInstance().f_MoveingBuild2FreePos(tScrBuildInfor, tDestBuildInfor.m_hBuildHandler, null, this);
        }
        else
        {
            GameSocket.GetInstance().f_MoveingBuild(tScrBuildInfor, tDestBuildInfor, null, this);
        }
    }

    void Callback_BuildResult(object data)
    {
        // data is an int result code. Non-success codes are shown as text looked up by the enum
        // name, for example OR_Error_Money.
        int iResult = (int)data;
        if (iResult != (int)eMsgOperateResult.OR_Succeed)
        {
            SettingPanelMain.instance.f_ShowResult(LanguageManager.GetKey(((eMsgOperateResult)iResult).ToString()));
        }
    }
    #endregion

    #region 进入战斗
    /// <summary>
    /// 进入关卡: 服务器同意后带上出战队伍和协助英雄进战斗场景, 失败时 handler(错误码)
    /// </summary>
    public void f_BtnStartBattle(StateDT tStateDT, MonsterPoolDT tHelpMonster, ccCallback handler)
    {
        m_BattleStateDT = tStateDT;
        m_HelpMonster = tHelpMonster;
        m_BattleCallback = handler;
        // Battle state is reset before the request, so the callback starts from empty pools.
        BattleTools.f_Reset();
        GameSocket.GetInstance().f_BattleStart(tStateDT, tHelpMonster, Callback_BattleStart, this);
    }

    /// <summary>
    /// 天梯: 挑战别的玩家的主城
    /// </summary>
    public void f_BtnStartBattle3(int iBattleUserId, ccCallback handler)
    {
        // The helper is cleared so GoBattle adds none. The stage comes from the ladder reply
        // instead of a field.
        m_HelpMonster = null;
        m_BattleCallback = handler;
        BattleTools.f_Reset();
        GameSocket.GetInstance().f_BattleLadderStart(iBattleUserId, Callback_BattleLadderStart, this);
    }

    void Callback_BattleStart(object data)
    {
        int iResult = (int)data;
        if (iResult != (int)eMsgOperateResult.OR_Succeed)
        {
            if (m_BattleCallback != null)
            {
                m_BattleCallback(iResult);
            }
            return;
        }
        GoBattle(m_BattleStateDT);
    }

    void Callback_BattleLadderStart(object data)
    {
        stLadderRet tLadderRet = (stLadderRet)data;
        if (tLadderRet.m_nResult != eMsgOperateResult.OR_Succeed)
        {
            if (m_BattleCallback != null)
            {
                m_BattleCallback((int)tLadderRet.m_nResult);
            }
            return;
        }
        // The world for the map id in the reply is marked as a ladder battle and given the enemy's
        // user id before entering.
        StateDT tStateDT = glo_Main.GetInstance().m_SC_Pool.m_StateSC.f_GetPlayerWorld(tLadderRet.m_nMapId);
        tStateDT.m_iStateType = (int)EM_State_Type.LadderBattle;
        tStateDT.iUserId = tLadderRet.m_nEnemyOid;
        GoBattle(tStateDT);
    }

    /// <summary>
    /// 出战队伍的英雄 (界面选的就是战场上的英雄), 怪物(复制)和道具放进战斗池, 进入战斗场景
    /// </summary>
    void GoBattle(StateDT tStateDT)
    {
        // Starts a new battle with the player as attacker, before any heroes, monsters or goods
        // are added.
        BattleTools.f_NewBattle(EM_PLAYER_BATTLE_ROLE.ATTACK, tStateDT);
        BattleTeamDT tBattleTeamDT = StaticValue.m_BattleTeamPool.f_Get(StaticValue.m_PlayerDT.m_iBattleTeamId);
        // With no team found, no heroes, monsters or goods are added, but the battle still loads.
        if (tBattleTeamDT != null)
        {
            // Up to three hero slots. Empty ones are skipped.
            MonsterPoolDT[] aHero = { tBattleTeamDT.m_MonsterPoolDT1, tBattleTeamDT.m_MonsterPoolDT2, tBattleTeamDT.m_MonsterPoolDT3 };
            foreach (MonsterPoolDT tHero in aHero)
            {
                if (tHero != null)
                {
                    BattleTools.f_AddAttackHero(tHero);
                }
            }
            foreach (MonsterPoolDT tMonster in tBattleTeamDT.m_aMonsterList)
            {
                if (tMonster != null)
                {
                    // Monsters enter the battle as clones, not as the team's own entries.
                    BattleTools.f_AddAttackMonster(tMonster.Clone());
                }
            }
            //带的道具放进战斗道具栏 1-3
            GoodsPoolDT[] aGoods = { tBattleTeamDT.tGoodsPoolDT1, tBattleTeamDT.tGoodsPoolDT2, tBattleTeamDT.tGoodsPoolDT3 };
            for (int i = 0; i < aGoods.Length; i++)
            {
                if (aGoods[i] != null)
                {
                    // Goods slot i goes to battle bar i + 1, so the first slot fills Item_1.
                    StaticValue.m_BattleGoodsPool.f_Add(i + 1, aGoods[i]);
                }
            }
        }
        //没有协助英雄 (结算时不提示加好友)
        StaticValue.m_BattleDT.m_iBattleFriendNpcId = ConstCode.NUM_NULL;
        StaticValue.m_BattleDT.m_iBattleFriendUserId = ConstCode.NUM_NULL;
        // A helper is marked as used, its ids are recorded for the result screen, and a clone
        // joins as an extra hero.
        if (m_HelpMonster != null)
        {
            StaticValue.m_HelpMonsterPool.f_Use(m_HelpMonster.m_iId, m_HelpMonster.m_iUserId);
            StaticValue.m_BattleDT.m_iBattleFriendNpcId = m_HelpMonster.m_iId;
            StaticValue.m_BattleDT.m_iBattleFriendUserId = m_HelpMonster.m_iUserId;
            BattleTools.f_AddAttackHero(m_HelpMonster.Clone());
        }
        //战场上没有挡住地图的面板 (可点地图)
        StaticValue.m_isOpenUIPanel = false;
        // Needs the persistent LoadingPage, which registers itself in its own Awake.
        LoadingPage.GetInstance().f_LodingBattleScene();
    }
    #endregion

    #region 摄像机
    void OnMoveCamera(object data)
    {
        // data is a Vector3. The camera keeps its own height, and the result is clamped.
        Vector3 tPos = (Vector3)data;
        tPos.y = m_MainCamera.transform.position.y;
        m_MainCamera.transform.position = tPos;
        UpdateCameraLimit();
    }

    /// <summary>
    /// 摄像机不出地图 (L_B_P 左下, R_T_P 右上)
    /// </summary>
    public void UpdateCameraLimit()
    {
        Vector3 tPos = m_MainCamera.transform.position;

        // ttx and tty are 0 at orthographicSize 2 and grow as the size drops. At size 1, ttx is
        // 1.775 and tty is 0.8875, so with L_B_P at x 0 the lowest x falls from 3.4 to 1.625.
        // Above size 2 they turn negative and the range narrows.
        float ttx = (2 - m_MainCamera.orthographicSize) * 1.775f;
        float tty = (2 - m_MainCamera.orthographicSize) * 0.8875f;

        // x is clamped against the lower bound, then the upper. If the bounds cross, the upper
        // bound wins.
        if (tPos.x < L_B_P.position.x + L_B_P_X - ttx)
        {
            tPos.x = L_B_P.position.x + L_B_P_X - ttx;
        }
        if (tPos.x > R_T_P.position.x - R_T_P_X + ttx)
        {
            tPos.x = R_T_P.position.x - R_T_P_X + ttx;
        }
        // z is clamped against the upper bound, then the lower. If the bounds cross, the lower
        // bound wins.
        if (tPos.z > R_T_P.position.z - R_T_P_Y + tty)
        {
            tPos.z = R_T_P.position.z - R_T_P_Y + tty;
        }
        if (tPos.z < L_B_P.position.z + L_B_P_Y - tty)
        {
            tPos.z = L_B_P.position.z + L_B_P_Y - tty;
        }
        m_MainCamera.transform.position = tPos;
    }
    #endregion
}
