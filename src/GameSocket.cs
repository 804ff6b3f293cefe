/*
 * Runs the client's game-server connection as a lazily created singleton: it connects, logs in,
 * watches the link and reconnects, and turns game requests into packets whose replies come back
 * through registered listeners. f_Router copies each incoming packet into two parallel queues, and
 * f_Update, driven once per frame, dispatches one of them, sends at most one queued outgoing
 * packet, and ticks the ping and reconnect timers. InitMessage must run after a connection
 * succeeds so that replies reach the On_ handlers, which update the shared StaticValue pools and
 * then fire the single pending static callback for that kind of request. When
 * GloData.m_bCloseSocket is set, most request methods resolve locally and answer their handler at
 * once instead of sending. Login is reported complete only after the login reply has arrived and
 * m_SocketState's success check passes on the data blocks recorded during login.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ccU3DEngine;

public class GameSocket
{
    /// <summary>
    /// Holds one fully packed outgoing packet in m_aOutCatchBuf until f_Update sends it. The bytes
    /// are built once by f_CreateSocketPack, so a packet that fails to send is retried with exactly
    /// the same bytes.
    /// </summary>
    public class CatchBuf
    {
        public float m_fSleepTime;
        public byte[] bytes;

        public CatchBuf()
        {
            m_fSleepTime = 0.0f;
            bytes = null;
        }
    }

    /// <summary>
    /// Records which initial data blocks have arrived after login. Each data handler sets its flag
    /// first, and CheckGameDataRecvIsOK then asks this object whether login can be reported as
    /// finished.
    /// </summary>
    SocketState m_SocketState = new SocketState();
    /// <summary>
    /// Set by a failed connect callback and read on the next f_Update by ConnectFail, so the
    /// failure is reported from the update loop rather than from inside the connect callback.
    /// </summary>
    bool m_bSendConnectEro = false;
    /// <summary>
    /// Connection lifecycle state. f_Close always resets it to OffLine, InitSocket moves it to
    /// Connecting, SendLogin to Logining and a successful login reply to OnLine. TestSocket picks
    /// its timeout rule from this value, and the outgoing queue is drained only while it is OnLine.
    /// </summary>
    EM_SocketStatic _EM_SocketStatic = EM_SocketStatic.OffLine;
    int m_iId;
    /// <summary>
    /// Gates all per-frame link work in f_Update apart from ConnectFail. It becomes true only when
    /// a connect callback reports success and goes back to false in Destroy.
    /// </summary>
    bool m_bRunThread;
    /// <summary>
    /// Login result handler. It receives either a server or connect-failure code, or OR_Succeed
    /// once all initial data is in, and is cleared after that final report so later data packets no
    /// longer call it.
    /// </summary>
    ccU3DEngine.ccCallback m_LoginCallbackFunc = null;

    ccU3DEngine.ccSocketMessagePool m_GMSocketMessagePool = new ccU3DEngine.ccSocketMessagePool();
    ccU3DEngine.ccMessagePoolV2 m_MessagePool = new ccU3DEngine.ccMessagePoolV2();


    /// <summary>
    /// Outgoing packets waiting to be sent in order. f_Update sends only the head entry and removes
    /// it only after a send that does not return -1.
    /// </summary>
    List<CatchBuf> m_aOutCatchBuf = new List<CatchBuf>();

    /// <summary>
    /// Parallel receive queues: each received packet puts its header here and its body copy into
    /// m_aRecvBody, and f_Update dequeues one item from each, so both must always be pushed and
    /// popped in pairs to stay aligned.
    /// </summary>
    Queue m_aRecvHead = new Queue();
    Queue m_aRecvBody = new Queue();


    /// <summary>
    /// Countdown in seconds until the next ping. f_Update subtracts the frame time, and once the
    /// value drops below zero it sends a ping and resets the countdown to GloData.glo_iPingTime.
    /// </summary>
    float m_fPingTime = GloData.glo_iPingTime;
    /// <summary>
    /// Local clock time of the last server-time update, which comes from the login reply or a ping
    /// reply. TestSocket treats a gap longer than GloData.glo_iRecvPingTime seconds as a dead link,
    /// and f_GetServerTime extrapolates from it.
    /// </summary>
    DateTime m_fLastTime;
    ccU3DEngine.ccCallback m_CallBackReLogin;
    /// <summary>
    /// Countdown in seconds that TestSocket uses for its offline, logging-in and failing-socket
    /// timeouts. When it reaches zero a reconnect is attempted and the countdown is reset to
    /// GloData.glo_fAutoReLoginSleepTime.
    /// </summary>
    float m_fReLoginSleepTime = 3f;

    int iSendNum = 0;
    /// <summary>
    /// Running total of received bytes shown in the debug log. Each processed packet adds a fixed
    /// 18 plus its body length, so a 30-byte body adds 48.
    /// </summary>
    int iRecvNum = 0;
    /// <summary>
    /// Send delay for the outgoing queue. -99 means sending is open; any other value counts down by
    /// frame time and becomes -99 once it reaches zero. A successful login sets it to 1 and
    /// ReLogion sets it to 3, so queued packets wait that many seconds before the first send.
    /// </summary>
    float m_fSendBufSleepTime = -99;
    float m_fSendBufSize = 0;

    /// <summary>
    /// Ensures listeners are registered only once per instance, even though both login and account
    /// creation call InitMessage on every successful connection.
    /// </summary>
    bool _bInitMessage = false;

    // 升级
    static ccU3DEngine.ccCallback CallBack_RoleLevelUp = null;
    // 升级级
    static ccU3DEngine.ccCallback CallBack_RoleAdvanced = null;
    // 装备
    static ccU3DEngine.ccCallback CallBack_RoleSetEquipment = null;
    // 学习技能
    static ccU3DEngine.ccCallback CallBack_RoleStudyMagic = null;
    /// <summary>
    /// Remember the skill slot, the skill id and the pool entry of the latest skill-study request,
    /// so On_RoleStudyMagic can apply the change once the server's NPC update confirms it.
    /// </summary>
    static int m_iStudyMagicIndex;
    static int m_iStudyMagicId;
    static MonsterPoolDT m_StudyMonsterPoolDT;
    // 出售回调函数
    static ccU3DEngine.ccCallback CallBack_ShopSale = null;
    // 买主动回调函数
    static ccU3DEngine.ccCallback CallBack_ShopBuy = null;
    static ccU3DEngine.ccCallback CallBack_RequestShopList = null;
    // 抽奖回调
    static ccU3DEngine.ccCallback_Int2 CallBack_Lottery = null;
    // 充值
    static ccU3DEngine.ccCallback CallBack_RMBChange = null;
    // 建筑
    static ccU3DEngine.ccCallback CallBack_BuildingBuild = null;
    // 删除建筑
    static ccU3DEngine.ccCallback CallBack_UnBuildingBuild = null;
    // 移动建筑
    static ccU3DEngine.ccCallback CallBack_MoveingBuild = null;
    // 升级建筑
    static ccU3DEngine.ccCallback CallBack_BuildLevelUp = null;
    // 进化建筑
    static ccU3DEngine.ccCallback CallBack_BuildDevelop = null;
    // 建筑生成新宠物
    static ccU3DEngine.ccCallback CallBack_BuildCreateNewMonster = null;
    // 建筑生产
    static ccU3DEngine.ccCallback CallBack_BuildProduceClick = null;

    // 合成 
    static ccU3DEngine.ccCallback CallBack_Synthetic = null;
    // 保存战斗队伍
    static ccU3DEngine.ccCallback CallBack_SaveBattleTeam = null;
    // 接受到任务列表回调
    static ccU3DEngine.ccCallback CallBack_FstGetTask = null;
    /// <summary>
    /// Holds the DateTime tick value of the previous f_FstGetTaskList call.
    /// </summary>
    float m_fLastRequestTaskListTime = 0f;
    // 添加任务回调
    static ccU3DEngine.ccCallback CallBack_NewTask = null;
    // 删除任务回调
    static ccU3DEngine.ccCallback CallBack_DelTask = null;
    // 任务奖励
    static ccU3DEngine.ccCallback_Int2 CallBack_TaskAward = null;
    /// <summary>
    /// Task template id passed to f_TaskAward. The task is removed from the task pool when the
    /// award's drop result arrives.
    /// </summary>
    int m_iTaskAwardSCId;
    // 使用包物品
    static ccU3DEngine.ccCallback CallBack_UseGoods = null;
    // 任务使用包物品
    static ccU3DEngine.ccCallback CallBack_UseGoodsForPackage = null;
    // 战斗开始 
    static ccU3DEngine.ccCallback CallBack_BattleStart = null;
    // 战斗结束 
    static ccU3DEngine.ccCallback_Int2 CallBack_BattleEnd = null;
    // 查找玩家
    static ccU3DEngine.ccCallback CallBack_FindFriend = null;
    // 查找玩家信息
    static ccU3DEngine.ccCallback CallBack_LookFriendInfor;
    // 天梯列表
    static ccU3DEngine.ccCallback CallBack_LadderList = null;
    /// <summary>
    /// Counts ladder opponent replies since the last f_GetLadderList call. The list callback fires
    /// once eight replies have arrived.
    /// </summary>
    static int m_iLoadMaxData = 0;
    // 天梯战斗
    static ccU3DEngine.ccCallback CallBack_BattleLadderStart = null;
    /// <summary>
    /// Opponent user id of the latest ladder battle request. It is public so that other code can
    /// read it.
    /// </summary>
    public static int m_iBattle3UserId = 0;
    // 签名
    static ccU3DEngine.ccCallback CallBack_PlayerSign = null;
    // 好友签名
    static ccU3DEngine.ccCallback CallBack_LookFriendSign = null;
    // 创建帐号
    static ccU3DEngine.ccCallback CallBack_AccountCreate = null;
    /// <summary>
    /// Account name and password kept between f_CreateAccount and CreateAccountCallBack, because
    /// the create packet is built only after the connection succeeds.
    /// </summary>
    string _strRegName;
    string _strRegPwd;
    // 修改角色名
    static ccU3DEngine.ccCallback CallBack_ChangeRoleName = null;
    // 获取随机名字
    static ccU3DEngine.ccCallback CallBack_RequestRandName = null;
    // 签到奖励
    static ccU3DEngine.ccCallback CallBack_RequestSignAward = null;

    static ccU3DEngine.ccCallback CallBack_ActivityState = null;

    // 查找帮会
    static ccU3DEngine.ccCallback CallBack_FindUnion = null;
    /// <summary>
    /// Last guild data received. Guild search, guild creation and the find result all read or fill
    /// this one object, so guild data has to arrive before the matching operation result.
    /// </summary>
    UnionDT m_FindUnionDT;
    static ccU3DEngine.ccCallback CallBack_GuildSetMemberPower = null;    // 设置权限
    static ccU3DEngine.ccCallback CallBack_GuildDeleteMember = null;      // 设置删除成员
    static ccU3DEngine.ccCallback CallBack_GuildAddMember = null;         // 设置邀请好友
    static ccU3DEngine.ccCallback CallBack_MyRequestJionUnion = null;     // 申请加入
    static ccU3DEngine.ccCallback CallBack_NoticeUnion = null;            // 帮会公告
    static ccU3DEngine.ccCallback CallBack_GetUnionList = null;           // 获取帮会列表
    // 领取聊天物品回调
    static ccU3DEngine.ccCallback CallBack_RequestChatAward = null;
    // 商店折扣信息
    ccU3DEngine.ccCallback_Int2 CallBack_RequestShopDiscount = null;
    // 充值
    static ccU3DEngine.ccCallback CallBack_Pay = null;
    static ccU3DEngine.ccCallback_Int2 CallBack_PayList = null;

    public GameSocket()
    {
        m_bRunThread = false;
    }

    static GameSocket _Instance = null;
    /// <summary>
    /// Creates the instance on the first call. Destroy clears it, so the next call builds a fresh
    /// connection object, while the static callback fields keep their values across that reset.
    /// </summary>
    public static GameSocket GetInstance()
    {
        if (_Instance == null)
            _Instance = new GameSocket();
        return _Instance;
    }

    /// <summary>
    /// Marks the link OffLine before closing the shared socket. ReLogion relies on this, because it
    /// starts a new connection only from OffLine.
    /// </summary>
    public void f_Close()
    {
        _EM_SocketStatic = EM_SocketStatic.OffLine;
        StaticValue.m_GMSocket.Close();
    }

    /// <summary>
    /// Starts a new login: it takes a fresh key id, stores the handler and reopens the send delay.
    /// In local mode the handler gets 0 at once and nothing connects. Otherwise the result arrives
    /// later through ConnectFail, On_LoginSuc or CheckGameDataRecvIsOK. A false return means the
    /// connect attempt could not even be started.
    /// </summary>
    public bool f_Login(ccU3DEngine.ccCallback func)
    {
        m_iId = ccMath.f_CreateKeyId();
        m_LoginCallbackFunc = func;
        m_fSendBufSleepTime = -99;
        if (GloData.m_bCloseSocket) 
        {
            m_LoginCallbackFunc(0);
            return true;
        }

        if (InitSocket(new ccU3DEngine.ccCallback(ConnectCallBack)) == false)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Closes any previous connection first so only one socket is active, then connects to the
    /// configured address and port. f_Router is the receive handler, func receives the connect
    /// result, and iTime is passed through to Connect.
    /// </summary>
    bool InitSocket(ccU3DEngine.ccCallback func, bool bForce = false, int iTime = 10000)
    {
        f_Close();

        _EM_SocketStatic = EM_SocketStatic.Connecting;
        MessageBox.DEBUG("初始连接....");

        // When Connect returns false, the attempt did not start; the socket is closed again and
        // the state is left at Connecting.
        if (StaticValue.m_GMSocket.Connect(GloData.glo_strSvrIP, GloData.glo_iSvrPort, f_Router, false, func, iTime) == false)
        {
            StaticValue.m_GMSocket.Close();
            MessageBox.DEBUG("连接游戏失败");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Connect result for a fresh login. On success it marks the link connected, starts the
    /// per-frame work, registers listeners and sends the first login with state 0. On failure it
    /// only raises m_bSendConnectEro, so ConnectFail reports the failure from f_Update.
    /// </summary>
    void ConnectCallBack(System.Object oData)
    {
        bool bSuc = (bool)oData;
        if (bSuc)
        {
            _EM_SocketStatic = EM_SocketStatic.ConnectSuc;
            m_bRunThread = true;
            InitMessage();
            SendLogin(0);
        }
        else
        {
            m_bSendConnectEro = true;
        }
    }
    // 连接失败
    void ConnectFail()
    {
        // Runs every frame and reports a connect failure to only one waiter. A pending account
        // creation is checked first and gets OR_Error_ServerOffLine; otherwise a pending login
        // gets 998; each is cleared so it fires once. On those two early returns the flag stays
        // set, so the next frame arrives here again, finds no waiter, closes a link still in
        // Connecting and only then clears the flag.
        if (m_bSendConnectEro == false)
            return;

        if (CallBack_AccountCreate != null)    // 创建帐号
        {
            _EM_SocketStatic = EM_SocketStatic.OffLine;
            CallBack_AccountCreate(eMsgOperateResult.OR_Error_ServerOffLine);
            CallBack_AccountCreate = null;
            return;
        }

        if (m_LoginCallbackFunc != null)
        {
            _EM_SocketStatic = EM_SocketStatic.OffLine;
            m_LoginCallbackFunc(998);
            m_LoginCallbackFunc = null;
            return;
        }

        if (_EM_SocketStatic == EM_SocketStatic.Connecting)
        {
            f_Close();
        }

        m_bSendConnectEro = false;
    }

    /// <summary>
    /// Builds the account-enter request from the stored login name and password; iReLogin is 0 for
    /// a first login and 1 after a reconnect. The request is sent with f_SendBuf2Force, bypassing
    /// the outgoing queue, because the queue drains only once the state is OnLine.
    /// </summary>
    void SendLogin(int iReLogin = 0)
    {
        NetMsgHead stNetMsgHead = new NetMsgHead();
        stNetMsgHead.byHostCmd = SocketCommand.MSG_CGameMsg;
        stNetMsgHead.byVar = 8;
        stNetMsgHead.wAssistantCmd = (ushort)SocketCommand.CTG_AccountEnter;
        stNetMsgHead.wLen = 0;
        stNetMsgHead.wTemp = 0;

        CMsg_CTG_AccountEnter stAccountEnter = new CMsg_CTG_AccountEnter();
        stAccountEnter.m_state = iReLogin;
        stAccountEnter.m_dwServerID = 1;
        stAccountEnter.m_GamePlayerPoint = 0;
        stAccountEnter.m_strAccount = StaticValue.m_LoginName;
        stAccountEnter.m_strPassword = StaticValue.m_LoginPwd;

        int iPackageSize = f_SendBuf2Force(ref stNetMsgHead, stAccountEnter);

        // Entering Logining arms TestSocket's login timeout, so if no reply arrives a reconnect
        // follows after GloData.glo_fAutoReLoginSleepTime seconds.
        _EM_SocketStatic = EM_SocketStatic.Logining;
        m_fReLoginSleepTime = GloData.glo_fAutoReLoginSleepTime;
    }

    /// <summary>
    /// Stores the reconnect handler and starts a reconnect. If the attempt cannot start, the
    /// handler gets OR_Error_ExitGame straight away; otherwise On_LoginSuc answers it after a
    /// successful login.
    /// </summary>
    public bool f_ReLogion(ccU3DEngine.ccCallback handler)
    {
        m_CallBackReLogin = handler;
        if (ReLogion() == false)
        {
            m_CallBackReLogin(eMsgOperateResult.OR_Error_ExitGame);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Starts a reconnect only from OffLine. In any other state it logs and returns true without
    /// doing anything, so repeated timeouts cannot open overlapping connections. A real attempt
    /// also holds back queued sends for 3 seconds.
    /// </summary>
    public bool ReLogion()
    {
        if (_EM_SocketStatic != EM_SocketStatic.OffLine)
        {
            MessageBox.DEBUG("正在连接中，放弃.");
            return true;
        }

        m_fSendBufSleepTime = 3;
        if (InitSocket(new ccU3DEngine.ccCallback(ReConnectCallBack), true, 10000) == false)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Connect result for a reconnect. On success it sends login with state 1 and leaves the state
    /// change to SendLogin, which sets Logining, relying on the listeners registered on the first
    /// connection. A failure is reported through ConnectFail.
    /// </summary>
    void ReConnectCallBack(System.Object oData)
    {
        bool bSuc = (bool)oData;
        if (bSuc)
        {
            SendLogin(1);
        }
        else
        {
            m_bSendConnectEro = true;
        }
    }

    /// <summary>
    /// Handles the account-enter reply. Result 0 makes the link OnLine, records server time (which
    /// also restarts TestSocket's ping-silence check), saves the account, answers any pending
    /// reconnect handler and sends a ping. Any other result closes the link and then sets LoginEro;
    /// set in that order, TestSocket no longer sees OffLine and does not retry on its own. The code
    /// is then passed to the login handler, which is not cleared. The 1-second send delay applies
    /// in both cases.
    /// </summary>
    void On_LoginSuc(System.Object Obj)
    {
        CMsg_GTC_LoginRelt mastData = (CMsg_GTC_LoginRelt)Obj;
        m_fSendBufSleepTime = 1;
        // 登陆成功
        if (mastData.m_result == 0)
        {
            _EM_SocketStatic = EM_SocketStatic.OnLine;
            UpdateServerTime(mastData.m_iServerTime);
            MessageBox.DEBUG("登陆成功.");
            // 保存 登陆帐号
            GameSet.f_SaveAccountInfor();
            if (m_CallBackReLogin != null)
            {
                m_CallBackReLogin(mastData.m_result);
                m_CallBackReLogin = null;
            }
            f_Ping();
        }
        else  // 登陆失败
        {
            f_Close();
            if (mastData.m_result == 20 || mastData.m_result == 21 || mastData.m_result == 22 || mastData.m_result == 24)
            {
                _EM_SocketStatic = EM_SocketStatic.LoginEro;
            }
            else
            {
                _EM_SocketStatic = EM_SocketStatic.LoginEro;
            }

            if (m_LoginCallbackFunc != null)
            {
                m_LoginCallbackFunc(mastData.m_result);
            }
            eMsgOperateResult temp = (eMsgOperateResult)mastData.m_result;
            MessageBox.DEBUG("登陆失败。 " + temp.ToString());
        }
    }

    // 检测是否所有数据都已接受完毕
    void CheckGameDataRecvIsOK()
    {
        // Every initial data handler calls this after setting its flag. It does nothing once the
        // login handler has been cleared, so it reports OR_Succeed only once, at the first call
        // where m_SocketState reports success. Until then each call only logs.
        if (m_LoginCallbackFunc == null)
            return;
        if (m_SocketState.f_IsSuc())
        {
            MessageBox.DEBUG("CheckGameDataRecvIsOK 1111111111111。 ");
            m_LoginCallbackFunc(eMsgOperateResult.OR_Succeed);
            m_LoginCallbackFunc = null;
        }
        else
        {
            MessageBox.DEBUG("CheckGameDataRecvIsOK失败。 ");
        }
    }

    /// <summary>
    /// Stops the per-frame work, closes the socket, empties and drops both receive queues and the
    /// outgoing queue, then clears the singleton. These fields are left null, so this instance must
    /// not be updated or sent through afterwards.
    /// </summary>
    public void Destroy()
    {
        m_bRunThread = false;
        f_Close();
        m_aRecvHead.Clear();
        m_aRecvBody.Clear();
        m_aRecvHead = null;
        m_aRecvBody = null;
        m_aOutCatchBuf.Clear();
        m_aOutCatchBuf = null;
        _Instance = null;
    }

    /// <summary>
    /// Registers a handler keyed by the command number as a string. tSockBaseDT is the template the
    /// pool decodes the body into, and iHaveNum is passed through unchanged.
    /// </summary>
    void f_AddListener(int tSocketCommand, SockBaseDT tSockBaseDT, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent, int iHaveNum = 0)
    {
        m_GMSocketMessagePool.f_AddListener(tSocketCommand.ToString(), tSockBaseDT, handler, pParent, iHaveNum);
    }

    /// <summary>
    /// Registration for handlers whose signature takes two ints and an ArrayList of decoded entries
    /// instead of a single object.
    /// </summary>
    void f_AddListener_Int2(int tSocketCommand, SockBaseDT tSockBaseDT, ccU3DEngine.ccCallback_Int2 handler, UnityEngine.Object pParent)
    {
        m_GMSocketMessagePool.f_AddListener_Int2(tSocketCommand.ToString(), tSockBaseDT, handler, pParent);
    }

    /// <summary>
    /// Same handler signature as the Int2 form, registered through the pool's Int3 variant.
    /// </summary>
    void f_AddListener_Int3(int tSocketCommand, SockBaseDT tSockBaseDT, ccU3DEngine.ccCallback_Int2 handler, UnityEngine.Object pParent)
    {
        m_GMSocketMessagePool.f_AddListener_Int3(tSocketCommand.ToString(), tSockBaseDT, handler, pParent);
    }

    void f_RemoveListener(SocketCommand tSocketCommand, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent)
    {
        m_GMSocketMessagePool.f_RemoveListener(tSocketCommand.ToString(), handler, pParent);
    }

    /// <summary>
    /// Receive handler given to Connect. Negative results are logged and dropped. Otherwise exactly
    /// iBodyLen bytes are copied, so the queued body does not depend on the passed buffer, and the
    /// header and body are queued as a pair for f_Update; no message handler runs here.
    /// </summary>
    public void f_Router(int iResult, PackHead stHead, byte[] bytes, NetMsgHead NetMsgHead, ushort wTemp)
    {
        if (iResult < 0)
        {
            Debug.Log("游戏接收数据错误 " + iResult);
            return;
        }
        byte[] aBuf = new byte[stHead.iBodyLen];
        Array.Copy(bytes, aBuf, stHead.iBodyLen);

        string strName = wTemp + " 接收(" + iResult + ") - 类型:" + stHead.iPackType + " 长度:" + stHead.iBodyLen + "-" + stHead.iRecvUserID + "-" + stHead.iTemp + "-" + stHead.iTemp1 + "-" + stHead.iTemp2;
        Debug.Log(strName);

        m_aRecvHead.Enqueue(stHead);
        m_aRecvBody.Enqueue(aBuf);
    }

    /// <summary>
    /// Link watchdog; a true return makes f_Update skip sending and receiving for this frame. When
    /// OnLine, a failed socket test counts down the reconnect timer, and a ping silence longer than
    /// GloData.glo_iRecvPingTime seconds reconnects at once. When OffLine, the timer counts down to
    /// a reconnect. When Logining, the timer counts down but true is returned only on the frame it
    /// expires. Every other state returns false.
    /// </summary>
    bool TestSocket()
    {

        if (_EM_SocketStatic == EM_SocketStatic.OnLine)
        {
            if (StaticValue.m_GMSocket.f_TestSocket() == false)
            {
                // Example: with 3 seconds on the timer at 60 frames a second, a socket that keeps
                // failing reconnects after about 180 frames, and each of those frames returns
                // true, so no traffic is processed in the meantime.
                m_fReLoginSleepTime -= Time.deltaTime;
                if (m_fReLoginSleepTime <= 0)
                {
                    MessageBox.DEBUG("网络超时。");
                    f_Close();
                    // f_Close has just set OffLine, which is the only state in which ReLogion
                    // actually starts a new connection.
                    ReLogion();
                    m_fReLoginSleepTime = GloData.glo_fAutoReLoginSleepTime;
                }
                return true;
            }

            TimeSpan span = System.DateTime.Now - m_fLastTime;
            // Truncated to whole seconds, so with a limit of 10 a gap of 10.9 seconds is not yet a
            // timeout; 11.0 seconds is.
            int iSecond = (int)span.TotalSeconds;
            if (iSecond > GloData.glo_iRecvPingTime)
            {
                MessageBox.DEBUG("网络超时。");
                f_Close();
                ReLogion();
                m_fReLoginSleepTime = GloData.glo_fAutoReLoginSleepTime;
                return true;
            }
        }
        else if (_EM_SocketStatic == EM_SocketStatic.OffLine)
        {
            m_fReLoginSleepTime -= Time.deltaTime;
            if (m_fReLoginSleepTime <= 0)
            {
                MessageBox.DEBUG("离线超时。");
                f_Close();
                ReLogion();
                m_fReLoginSleepTime = GloData.glo_fAutoReLoginSleepTime;
            }
            return true;
        }
        else
        {
            if (_EM_SocketStatic == EM_SocketStatic.Logining)
            {
                m_fReLoginSleepTime -= Time.deltaTime;
                if (m_fReLoginSleepTime <= 0)
                {
                    MessageBox.DEBUG("登陆超时。");
                    f_Close();
                    ReLogion();
                    m_fReLoginSleepTime = GloData.glo_fAutoReLoginSleepTime;
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Per-frame driver. It first reports any connect failure. Then, while link work is running,
    /// TestSocket can veto the frame; when it does not, at most one queued packet is sent while
    /// OnLine with the send delay open, the ping timer ticks, and at most one received packet is
    /// dispatched. The message pool update at the end is reached only when link work is off, or
    /// when a received packet was processed this frame.
    /// </summary>
    public void f_Update()
    {
        ConnectFail();
        if (m_bRunThread)
        {
            if (StaticValue.m_GMSocket == null)
            {
                return;
            }

            if (TestSocket() == true)
            {
                return;
            }

            if (_EM_SocketStatic == EM_SocketStatic.OnLine)
            {
                // -99 is the open value; any other value is a pending delay still counting toward
                // zero.
                if (m_fSendBufSleepTime == -99)
                {
                    if (m_aOutCatchBuf.Count > 0)
                    {
                        CatchBuf pCatchBuf = m_aOutCatchBuf[0];
                        iSendNum = StaticValue.m_GMSocket.f_Send(pCatchBuf.bytes);
                        // A -1 result leaves the packet at the head of the queue so it is retried
                        // next frame in the same order. It also skips the ping timer, receive
                        // processing and the message pool update for this frame.
                        if (iSendNum == -1)
                        {
                            return;
                        }
                        m_aOutCatchBuf.RemoveAt(0);
                    }
                }
                else
                {
                    m_fSendBufSleepTime -= Time.deltaTime;
                    if (m_fSendBufSleepTime <= 0)
                    {
                        // Once the delay runs out, the queue opens on the next frame rather than
                        // this one, because the sending branch is taken only when the value is
                        // already -99.
                        m_fSendBufSleepTime = -99;
                    }
                }
            }
            m_fPingTime -= Time.deltaTime;
            if (m_fPingTime < 0)
            {
                f_Ping();
                m_fPingTime = GloData.glo_iPingTime;
            }

            // Returning here also skips the message pool update at the end of the method.
            if (m_aRecvHead.Count == 0)
            {
                return;
            }

            // Only one packet is processed per call, so a burst of five packets takes five frames
            // to dispatch.
            PackHead tmp = (PackHead)m_aRecvHead.Dequeue();
            byte[] pData = (byte[])m_aRecvBody.Dequeue();
            iRecvNum += 18;
            iRecvNum += pData.Length;
            string strShow = "2接收 - 类型:" + tmp.iPackType + " 长度:" + tmp.iBodyLen + "-" + tmp.iRecvUserID + "-" + tmp.iTemp + "-" + tmp.iTemp1 + "-" + tmp.iTemp2;
            MessageBox.DEBUG(strShow);
            // Hands the packet to the listener pool that InitMessage filled, starting at offset 0
            // of the body.
            DoRouter(tmp, pData, 0);
            // A non-positive pack type is logged, and its body is dumped as integers.
            if (tmp.iPackType <= 0)
            {
                f_Printf("错包", pData);
                MessageBox.DEBUG("EEEEE");
            }
            else
            {
                MessageBox.DEBUG("OK");
            }

            MessageBox.DEBUG("发:" + m_fSendBufSize + " 收:" + iRecvNum);
        }
        m_MessagePool.f_Update();
    }

    int DoRouter(PackHead stHead, byte[] bytes, int iPos)
    {
        return m_GMSocketMessagePool.f_Router(stHead, bytes, iPos);
    }


    /// <summary>
    /// Wraps a raw body in the standard game message header and queues it. The return value is the
    /// packed length rather than a sent count, because the actual send happens later in f_Update.
    /// </summary>
    public int f_SendBuf(int wAssistantCmd, byte[] bBodyBuf)
    {
        NetMsgHead stNetMsgHead = new NetMsgHead();
        stNetMsgHead.byHostCmd = SocketCommand.MSG_CGameMsg;
        stNetMsgHead.byVar = 8;
        stNetMsgHead.wAssistantCmd = (ushort)wAssistantCmd;
        stNetMsgHead.wLen = 0;
        stNetMsgHead.wTemp = 0;

        byte[] pPackBuf = StaticValue.m_GMSocket.f_CreateSocketPack(ref stNetMsgHead, bBodyBuf);
        CatchBuf pCatchBuf = new CatchBuf();
        pCatchBuf.bytes = pPackBuf;
        m_aOutCatchBuf.Add(pCatchBuf);
        return pPackBuf.Length;
    }

    // 强行发送数据
    public int f_SendBuf2Force(int wAssistantCmd, byte[] bBodyBuf)
    {
        // Builds the same header as f_SendBuf but sends through the socket at once, skipping the
        // queue, its send delay and the OnLine check. In this class it is used for pings and
        // payment commits.
        NetMsgHead stNetMsgHead = new NetMsgHead();
        stNetMsgHead.byHostCmd = SocketCommand.MSG_CGameMsg;
        stNetMsgHead.byVar = 8;
        stNetMsgHead.wAssistantCmd = (ushort)wAssistantCmd;
        stNetMsgHead.wLen = 0;
        stNetMsgHead.wTemp = 0;

        int iPackageSize = StaticValue.m_GMSocket.f_SendBuf(ref stNetMsgHead, bBodyBuf);
        return iPackageSize;
    }

    // 强行发送数据
    public int f_SendBuf2Force(ref NetMsgHead stHead, object obj)
    {
        // Object-body form of the immediate send. Login and account creation use it because they
        // must go out before the link is OnLine, and the queue would not release them before then.
        int iPackageSize = StaticValue.m_GMSocket.f_SendBuf(ref stHead, obj);
        return iPackageSize;
    }

    public int f_SendBuf(ref NetMsgHead stHead, byte[] bBodyBuf)
    {
        // The caller supplies the header; the packet is built now and queued for f_Update.
        byte[] pPackBuf = StaticValue.m_GMSocket.f_CreateSocketPack(ref stHead, bBodyBuf);
        CatchBuf pCatchBuf = new CatchBuf();
        pCatchBuf.bytes = pPackBuf;
        m_aOutCatchBuf.Add(pCatchBuf);
        return pPackBuf.Length;
    }

    public int f_SendBuf(ref NetMsgHead stHead, object obj)
    {
        // Object-body form of the queued send; the socket layer packs the object together with the
        // given header.
        byte[] pPackBuf = StaticValue.m_GMSocket.f_CreateSocketPack(ref stHead, obj);
        CatchBuf pCatchBuf = new CatchBuf();
        pCatchBuf.bytes = pPackBuf;
        m_aOutCatchBuf.Add(pCatchBuf);

        return pPackBuf.Length;
    }

    public void f_Printf(string strHead, byte[] bytes)
    {
        // Dumps a byte array as consecutive 32-bit integers in the platform's byte order. Trailing
        // bytes that cannot fill four are left out, so a 10-byte body prints two values.
        string strRe = strHead + " >>>>> ";
        int iNum = bytes.Length / 4;
        for (int i = 0; i < iNum; i++)
        {
            int id = BitConverter.ToInt32(bytes, i * 4);
            strRe += string.Format(" {0} ", id);
        }
        strRe += " >>> ";
        MessageBox.DEBUG(strRe);
    }

    private void InitMessage()
    {
        // Registers every reply handler once, and does nothing in local mode or on a second call.
        // Each listener pairs a command number with a fresh template object for decoding and an
        // On_ handler. The plain form passes one decoded object, while the Int2 and Int3 forms
        // pass two ints and a list.
        if (GloData.m_bCloseSocket)
            return;

        if (_bInitMessage)
            return;

        _bInitMessage = true;

        f_AddListener(SocketCommand.GTC_AccountCreateRelt, new CMsg_AccountCreateRelt(), On_AccountCreate, null);
        // 登陆成功
        f_AddListener(SocketCommand.GTC_AccountEnterResult, new CMsg_GTC_LoginRelt(), On_LoginSuc, null);

        //角色数据 
        f_AddListener(SocketCommand.GTC_RoleData, new CMsg_GTC_AccountLoginRelt(), On_RoleData, null);

        // 建筑
        f_AddListener(SocketCommand.GTC_BuildData, new BuildNode(), On_GTC_BuildData, null, 1);

        // 宠物 
        f_AddListener(SocketCommand.CMsg_GTC_NpcData, new sNpcNode(), On_CMsg_GTC_NpcData, null, 1);

        // 宠物属性
        f_AddListener(SocketCommand.CMsg_GTC_ChangeRoleData, new sChangeRoleData(), On_CMsg_GTC_ChangeRoleData, null, 1);

        // 物品 
        f_AddListener(SocketCommand.CMsg_GTC_ItemData, new sItemNode(), On_CMsg_GTC_ItemData, null, 1);

        // 阵型 
        f_AddListener(SocketCommand.CMsg_GTC_FormationData, new sFormationDataNode(), On_CMsg_GTC_FormationData, null, 1);

        // 关卡状态数据
        f_AddListener(SocketCommand.CMsg_GTC_tollgateData, new sTollgateDataNode(), On_CMsg_GTC_tollgateData, null, 1);

        // 动作执行结果
        f_AddListener(SocketCommand.CMsg_CTG_OperateResult, new stGameCommandReturn(), On_CMsg_GameCommandReturn, null);

        //奖励 
        f_AddListener_Int2(SocketCommand.CTG_DropResult, new basicNode2(), On_CMsg_GameDropResult, null);

        // 首次获得任务列表
        f_AddListener(SocketCommand.GTC_TaskData, new sTaskNode(), On_CMsg_GTC_TaskData, null, 1);

        // 玩家成就数据
        f_AddListener(SocketCommand.GTC_AnnalsData, new sAnnalsDataNode(), On_CMsg_GTC_AnnalsData, null, 1);

        // 任务列表
        f_AddListener(SocketCommand.GTC_TaskList, new sTaskListNode(), On_CMsg_GTC_TaskList, null, 1);

        // 天梯匹配对手
        f_AddListener(SocketCommand.GTC_RequestMatchingRelt, new sRoleMainInfo(), On_CallBack_LadderFriend, null, 1);

        // 天梯战斗
        f_AddListener(SocketCommand.GTC_RequestAttackEnemyRelt, new stLadderRet(), On_CallBack_BattleLadderStart, null);

        // 添加角色到库
        f_AddListener(SocketCommand.GTC_FriendData, new sFriendNode(), On_CMsg_FriendData, null, 1);

        // 聊天信息通知
        f_AddListener(SocketCommand.GTC_NotifyChatAddress, new sChatSvrInfor(), On_CallBack_ChatSvrInfor, null);

        f_AddListener(SocketCommand.GTC_RequestPlayerInfoResult, new stOtherPlayerInfor(), On_CMsg_GTC_OtherPlayerInfor, null);

        f_AddListener(SocketCommand.GTC_FindPlayerResult, new sRoleMainInfo(), On_CMsg_GTC_FindFriend, null);

        f_AddListener_Int3(SocketCommand.GTC_FriendHeroData, new sNpcNode(), On_CMsg_GTC_HelpNpcData, null);

        // 请求活动回调
        f_AddListener_Int3(SocketCommand.CTG_RequestActivityTollgateResult, new basicNode2(), On_CallBack_ActivityState, null);

        f_AddListener(SocketCommand.GTC_GuildData, new sGuild(), On_CMsg_GTC_GuildData, null);

        f_AddListener_Int3(SocketCommand.GTC_GuildMemberData, new sGuildMember(), On_CallBack_GTC_GuildMemberData, null);

        f_AddListener_Int3(SocketCommand.GTC_RequestReturnGuildList, new sGuildListData(), On_CallBack_FindGuildList, null);


        // 请求商店数据返回 
        f_AddListener_Int2(SocketCommand.GTC_RequestReturnRandomShopList, new basicNode5(), On_CallBack_RequestShopList, null);

        // 请求玩家的签名
        f_AddListener(SocketCommand.GTC_ResponseRoleSignature, new sSignature(), On_CallBack_LookFriendSign, null);

        // 商店折扣信息
        f_AddListener_Int2(SocketCommand.GTC_ResponseShopDiscount, new basicNode1(), On_CallBack_ShopDiscountList, null);

        // Ping 
        f_AddListener(SocketCommand.PING, new basicNode1(), On_Ping, null);
        //随机名字 GTC_ResponseRandName
        f_AddListener(SocketCommand.GTC_ResponseRandName, new sRandName(), On_CallBack_RequestRandName, null);
        // 充值回调 
        f_AddListener(SocketCommand.GTC_ResponseCommitPay, new basicNode1(), On_CallBack_Pay, null);
        // 充值记录表 
        f_AddListener_Int3(SocketCommand.GTC_ResponsePayRecords, new basicNode(), On_CallBack_PayList, null);
    }
    private void UnInitMessage()
    {
        // Empties and drops the listener pool. Afterward the pool field is null while
        // _bInitMessage stays true, so neither listener registration nor packet dispatch may
        // follow.
        m_GMSocketMessagePool.f_Clear();
        m_GMSocketMessagePool = null;
    }

    void On_RoleData(System.Object Obj)
    {
        // The flag is set and the login check runs before the null test, so even an empty role
        // packet counts toward login completion. The data is then copied into the player state,
        // and a player name containing the fixed new-player marker text is flagged as a first
        // registration.
        m_SocketState.m_PlayerData = true;
        CheckGameDataRecvIsOK();
        if (Obj == null)
        {
            return;
        }
        CMsg_GTC_AccountLoginRelt stData = (CMsg_GTC_AccountLoginRelt)Obj;
        PlayerTools.ServerData2GameData(stData);

        int iIndex = StaticValue.m_PlayerDT.m_strName.IndexOf("魔王新人");
        if (iIndex != -1)
        {
            PlayerTools.f_SetFirstReg();
        }
    }

    void On_CMsg_GTC_OtherPlayerInfor(System.Object Obj)
    {
        // Converts another player's info reply into a FriendDT for the look-up handler. Battle
        // power stays 0 and the readme is empty, and On_CallBack_LookFriendInfor also writes the
        // result back into the friend pool.
        if (Obj == null)
            return;
        stOtherPlayerInfor stData = (stOtherPlayerInfor)Obj;
        FriendDT pFriendDT = new FriendDT();
        pFriendDT.iBattlePower = 0;
        pFriendDT.iExploit = stData.m_nExploitNum;
        pFriendDT.iIndex = stData.m_sMainInfo.m_nLadderNum;
        pFriendDT.iLv = stData.m_sMainInfo.m_nLevel;
        pFriendDT.iPrestige = stData.m_nAchievementNum;
        pFriendDT.iTeamLeaderNpcId = stData.m_sMainInfo.m_nFirstNpcId;
        pFriendDT.iTitle = stData.m_nRankId;
        pFriendDT.iUserId = stData.m_sMainInfo.m_nRoleGUID;
        pFriendDT.Readme = string.Empty;
        pFriendDT.iIndex = stData.m_sMainInfo.m_nLadderNum;
        pFriendDT.strName = stData.m_sMainInfo.m_szRoleName;
        On_CallBack_LookFriendInfor(pFriendDT);
    }

    void On_CMsg_GTC_FindFriend(System.Object Obj)
    {
        // A role GUID of 0 means no player was found, so the handler receives null. Otherwise it
        // receives a FriendDT carrying the ladder rank, level, lead NPC and VIP level.
        if (Obj == null)
            return;

        sRoleMainInfo tInfor = (sRoleMainInfo)Obj;
        FriendDT pFriendDT = null;
        if (tInfor.m_nRoleGUID != 0)
        {
            pFriendDT = new FriendDT();
            pFriendDT.iBattlePower = 0;
            pFriendDT.iExploit = 0;
            pFriendDT.iIndex = 0;
            pFriendDT.iLv = tInfor.m_nLevel;
            pFriendDT.iPrestige = 0;
            pFriendDT.iTeamLeaderNpcId = tInfor.m_nFirstNpcId;
            pFriendDT.iTitle = 0;
            pFriendDT.iUserId = tInfor.m_nRoleGUID;
            pFriendDT.Readme = "-99";
            pFriendDT.iIndex = tInfor.m_nLadderNum;
            pFriendDT.strName = tInfor.m_szRoleName;
            pFriendDT.iRoleVipLv = tInfor.m_nRoleVipLv;
        }
        On_CallBack_FindFriend(pFriendDT);
    }

    void On_GTC_BuildData(System.Object Obj)
    {
        // Building updates. An add creates the building in the pool and answers a pending build
        // request. An update refreshes the pool entry and then answers the pending level-up and
        // move requests. A delete removes the building. Type 0 entries go into the player's pool
        // when the player owns them and otherwise go to battle setup as defending buildings.
        m_SocketState.m_BuildData = true;
        CheckGameDataRecvIsOK();

        if (Obj == null)
        {
            return;
        }
        BuildNode pData = (BuildNode)Obj;
        string strType = pData.m_node_type.ToString(); 
        if (pData.m_node_type == 1) // ENTRY_ADD
        {
            On_CallBack_BuildingBuild(pData.m_build);
        }
        else if (pData.m_node_type == 2) // ENTRY_UPDATE
        {
            BuildInfor pBuildInfor = StaticValue.m_BuildPool.f_UpdateBuildData(pData.m_build);
            On_CallBack_BuildLevelUp(pBuildInfor);
            // The move handler receives true on every building update and is not cleared, so a
            // pending move request is answered by whichever building update arrives.
            On_CallBack_MoveingBuild(true);
        }
        else if (pData.m_node_type == 3) // ENTRY_DELETE
        {
            On_CallBack_UnBuildingBuild(pData.m_build.m_id);
        }
        else if (pData.m_node_type == 0)
        {
            if (pData.m_build.m_owner_id == StaticValue.m_PlayerDT.m_iUserId)
            {
                StaticValue.m_BuildPool.f_SaveBuildData2Pool(pData.m_build);
            }
            else
            {
                BattleTools.f_AddDefendBuild(pData.m_build);
            }
        }
    }

    void On_CMsg_GTC_NpcData(System.Object Obj)
    {
        // NPC updates share one entry point. A type 1 add is a monster hatched in a building and
        // answers a pending hatch request; a type 2 add is a hero and is announced through the UI
        // unless a lottery is pending. An update answers only one pending request, checked in the
        // fixed order equipment, advancement, level-up, skill study, so with two kinds pending
        // only the first in that order is answered.
        m_SocketState.m_NpcData = true;
        CheckGameDataRecvIsOK();
        if (Obj == null)
        {
            return;
        }
        sNpcNode pData = (sNpcNode)Obj;
        if (pData.m_node_type == 1) // ENTRY_ADD
        {
            // 建筑中孵化出来的 宠物 
            MonsterPoolDT tMonsterPoolDT = null;
            if (pData.m_npc.m_type == 1)
            {
                int iNpcIndex = RoleTools.f_GetNpcSCId2NpcIndexId(pData.m_npc.m_template_id);
                tMonsterPoolDT = StaticValue.m_MonsterPool.f_CreateBuildFirstMonsterData(iNpcIndex, pData.m_npc.m_owner_build_id, pData.m_npc.m_id);
                if (CallBack_BuildCreateNewMonster != null)
                {
                    BuildInfor tBuildInfor = StaticValue.m_BuildPool.f_ReadBuildInforForId(pData.m_npc.m_owner_build_id);
                    tBuildInfor.f_ChangeCurSelAttackNpcId(tBuildInfor.iCurSelAttackNpcId, -99);
                    On_CallBack_BuildCreateNewMonster(tMonsterPoolDT);
                }
            }
            else if (pData.m_npc.m_type == 2)
            {
                tMonsterPoolDT = StaticValue.m_HeroPool.f_Save(pData.m_npc);
                if(tMonsterPoolDT != null && CallBack_Lottery == null)
                {
                    // 打开友情英雄
                    glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_GETNEWNPC, tMonsterPoolDT.m_GameNpcDT);
                }
            }
        }
        else if (pData.m_node_type == 2) // ENTRY_UPDATE
        {
            if (CallBack_RoleSetEquipment != null)
            {
                On_CallBack_RoleSetEquipment(pData.m_npc);
            }
            else if (CallBack_RoleAdvanced != null)
            {
                On_CallBack_RoleAdvanced(pData.m_npc);
            }
            else if (CallBack_RoleLevelUp != null)
            {
                On_CallBack_RoleLevelUp(pData.m_npc);
            }
            else if (CallBack_RoleStudyMagic != null)
            {
                On_RoleStudyMagic(pData.m_npc);
            }
            else
            {
                MessageBox.DEBUG("EEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEE");
            }
        }
        else if (pData.m_node_type == 3) // ENTRY_DELETE
        {
            StaticValue.m_MonsterPool.f_DestoryRole(pData.m_npc.m_id);
        }
        else if (pData.m_node_type == 0)
        {
            // Type 0 entries owned by the player go to the monster or the hero pool by NPC type;
            // entries owned by anyone else go to battle setup.
            if (pData.m_npc.m_owner_id == StaticValue.m_PlayerDT.m_iUserId)
            {
                if (pData.m_npc.m_type == 1)
                {
                    StaticValue.m_MonsterPool.f_Save(pData.m_npc);
                }
                else if (pData.m_npc.m_type == 2)
                {
                    StaticValue.m_HeroPool.f_Save(pData.m_npc);
                }
            }
            else
            {
                // 锁定防守 生物
                BattleTools.f_AddDefendMonster(pData.m_npc);
            }
        }
    }

    void On_CMsg_GTC_ChangeRoleData(System.Object Obj)
    {
        // Applies one changed player value by its change type. Unlike the other data handlers,
        // this one does not take part in login completion.
        if (Obj == null)
        {
            return;
        }
        sChangeRoleData pData = (sChangeRoleData)Obj;
        string strType = pData.f_GetDataType();
        PlayerTools.f_ChangePlayerData(pData.m_eChangeType, pData.m_dwValue);

    }

    void On_CMsg_GTC_ItemData(System.Object Obj)
    {
        // Goods updates keep the goods pool in step and then refresh the current battle team's
        // item counts. When the change came from buying a hero that gives hero stones, the cached
        // effect string is split on ';' and its second value is looked up as an NPC template for
        // the new-hero UI, so that string must hold at least two values.
        m_SocketState.m_GoodsData = true;
        CheckGameDataRecvIsOK();
        if (Obj == null)
        {
            return;
        }
        sItemNode pData = (sItemNode)Obj;
        if (pData.m_node_type == 1) // ENTRY_ADD
        {
            StaticValue.m_GoodsPool.f_Save(pData.m_item);
            
        }
        else if (pData.m_node_type == 2) // ENTRY_UPDATE
        {
            StaticValue.m_GoodsPool.f_Update(pData.m_item);
        }
        else if (pData.m_node_type == 3) // ENTRY_DELETE
        {
            StaticValue.m_GoodsPool.f_Delete(pData.m_item.m_id);
        }
        else if (pData.m_node_type == 0)
        {
            StaticValue.m_GoodsPool.f_Save(pData.m_item);
        }
        StaticValue.m_BattleTeamPool.f_UpdateTeamGoodHaveNum(StaticValue.m_PlayerDT.m_iBattleTeamId);
        if (pData.m_operate_type == eMsgOperateType.OT_BuyHeroGiveHeroStone)
        {
            if (string.IsNullOrEmpty(UIValueCache.m_userEffect))
            {
                return;
            }
            int[] iValues = ccMath.f_String2ArrayInt(UIValueCache.m_userEffect, ";");
            GameNpcDT pGameNpcDT = glo_Main.GetInstance().m_SC_Pool.m_NpcSC.f_Get(iValues[1]);
            if (pGameNpcDT!= null && CallBack_Lottery == null)
            {
                // 打开友情英雄
                glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_GETNEWNPC, pGameNpcDT);
            }
        }
    }

    void On_CMsg_GTC_FormationData(System.Object Obj)
    {
        // Formation data arrives as flat fields. It is regrouped in field order into three hero
        // slots, three item slots and twelve NPC slots, then saved to the battle team pool.
        m_SocketState.m_BattleTeamData = true;
        CheckGameDataRecvIsOK();
        if (Obj == null)
        {
            return;
        }
        sFormationDataNode pData = (sFormationDataNode)Obj;
        sFormation tsFormation;
        tsFormation = new sFormation();
        tsFormation.m_hero_list = new int[3] { pData.m_hero_list1, pData.m_hero_list2, pData.m_hero_list3, };
        tsFormation.m_item_list = new int[3] { pData.m_item_list1, pData.m_item_list2, pData.m_item_list3 };
        tsFormation.m_key = pData.m_key;
        tsFormation.m_npc_list = new int[12] { pData.m_npc_list1, pData.m_npc_list2, pData.m_npc_list3, pData.m_npc_list4, pData.m_npc_list5, pData.m_npc_list6, pData.m_npc_list7, pData.m_npc_list8, pData.m_npc_list9, pData.m_npc_list10, pData.m_npc_list11, pData.m_npc_list12 };
        tsFormation.m_owner_id = pData.m_owner_id;
        StaticValue.m_BattleTeamPool.f_Save2Pool(tsFormation);
    }

    void On_CMsg_GTC_AnnalsData(System.Object Obj)
    {
        // Annal entries are only ever saved by id; an update or a delete leaves the pool
        // unchanged.
        if (Obj == null)
        {
            return;
        }
        sAnnalsDataNode pData = (sAnnalsDataNode)Obj;
        if (pData.m_node_type == 1) // ENTRY_ADD
        {
            StaticValue.m_AnnalsPool.f_Save(pData.m_annal_id);
        }
        else if (pData.m_node_type == 2) // ENTRY_UPDATE
        {
        }
        else if (pData.m_node_type == 3) // ENTRY_DELETE
        {
        }
        else if (pData.m_node_type == 0)
        {
            StaticValue.m_AnnalsPool.f_Save(pData.m_annal_id);
        }
    }

    void On_CMsg_GTC_TaskData(System.Object Obj)
    {
        // Task data: an add saves the task and answers a pending new-task request with 0. An
        // update changes the task's state, a delete removes it by instance id, and type 0 saves it
        // without any callback.
        if (Obj == null)
        {
            return;
        }
        sTaskNode pData = (sTaskNode)Obj;
        if (pData.m_node_type == 1) // ENTRY_ADD
        {
            StaticValue.m_TaskPool.f_SaveTask(pData.m_task);
            On_CallBack_NewTask(0);
        }
        else if (pData.m_node_type == 2) // ENTRY_UPDATE
        {
            StaticValue.m_TaskPool.f_UpdateState(pData.m_task);
        }
        else if (pData.m_node_type == 3) // ENTRY_DELETE
        {
            StaticValue.m_TaskPool.f_DelTask(pData.m_task.m_id);
        }
        else if (pData.m_node_type == 0)
        {
            StaticValue.m_TaskPool.f_SaveTask(pData.m_task);
        }

    }

    void On_CMsg_GTC_TaskList(System.Object Obj)
    {
        // Task list entries carry only a template id, so the instance id is set to -99 before the
        // pool is asked for the new task, and any pending new-task request is then answered with
        // 0.
        if (Obj == null)
        {
            return;
        }
        sTaskListNode pData = (sTaskListNode)Obj;
        sTaskNode tsTaskNode;
        tsTaskNode = new sTaskNode();
        tsTaskNode.m_node_type = pData.m_node_type;
        tsTaskNode.m_task.m_template_id = pData.m_task_id;
        tsTaskNode.m_task.m_id = -99;

        StaticValue.m_TaskPool.f_GetNewTaskList(tsTaskNode.m_task.m_id, tsTaskNode.m_task.m_template_id);
        On_CallBack_NewTask(0);
    }

    void On_CMsg_GTC_tollgateData(System.Object Obj)
    {
        // Tollgate state: an add and type 0 save the template, state, map and count; an update
        // changes only the completion state; a delete removes the entry by map and template id.
        m_SocketState.m_StateData = true;
        CheckGameDataRecvIsOK();
        if (Obj == null)
        {
            return;
        }
        sTollgateDataNode pData = (sTollgateDataNode)Obj;
        if (pData.m_node_type == 1) // ENTRY_ADD
        {
            StaticValue.m_StatePool.f_Save(pData.m_sTollgate.m_template_id, pData.m_sTollgate.m_state, pData.m_sTollgate.m_map_id, pData.m_sTollgate.m_num);
        }
        else if (pData.m_node_type == 2) // ENTRY_UPDATE
        {
            StaticValue.m_StatePool.f_UpdateStateComplete(pData.m_sTollgate.m_template_id, pData.m_sTollgate.m_state, pData.m_sTollgate.m_map_id);
        }
        else if (pData.m_node_type == 3) // ENTRY_DELETE
        {
            StaticValue.m_StatePool.f_Del(pData.m_sTollgate.m_map_id, pData.m_sTollgate.m_template_id);
        }
        else if (pData.m_node_type == 0)
        {
            StaticValue.m_StatePool.f_Save(pData.m_sTollgate.m_template_id, pData.m_sTollgate.m_state, pData.m_sTollgate.m_map_id, pData.m_sTollgate.m_num);
        }
    }

    void On_CMsg_GameCommandReturn(System.Object Obj)
    {
        // Generic operation result: iCommand names the operation and iData carries its result
        // code. Non-zero codes are logged when GloData.m_bDebug is set. It also sets the tollgate
        // flag in m_SocketState, so any operation result counts toward login completion. Most
        // branches forward iData to the pending handler for that operation. Skill study, level-up
        // and the battle-grid commands report success through their NPC update instead, so here
        // they act only on non-zero codes.
        m_SocketState.m_StateData = true;
        CheckGameDataRecvIsOK();
        if (Obj == null)
        {
            return;
        }
        stGameCommandReturn mastData = (stGameCommandReturn)Obj;
        if (GloData.m_bDebug)
        {
            eMsgOperateType temp1 = (eMsgOperateType)mastData.iCommand;
            if (mastData.iData != 0)
            {
                MessageBox.DEBUG("操作失败：" + mastData.iCommand + ">>" + temp1.ToString() + " >> " + mastData.iData);
            }
        }

        if (mastData.iCommand == (int)eMsgOperateType.OT_BuyItem)
        {
            On_CallBack_ShopBuy(mastData.iData);
        }
        else if (mastData.iCommand == (int)eMsgOperateType.OT_SaleItem)
        {
            On_CallBack_SaleBuy(mastData.iData);
        }
        else if (mastData.iCommand == (int)eMsgOperateType.OT_Synthetic)
        {
            On_CallBack_Synthetic(mastData.iData);
        }
        else if (mastData.iCommand == (int)eMsgOperateType.OT_TaskEnterTollgate)
        {
            On_CallBack_BattleStart(mastData.iData);
        }
        else if (mastData.iCommand == (int)eMsgOperateType.OT_TollgateAward)
        {
        }
        else if (mastData.iCommand == (int)eMsgOperateType.OT_RequestTaskList)
        {
            On_CallBack_FstGetTask();
        }
        else if (mastData.iCommand == (int)eMsgOperateType.OT_UseItem)
        {
            On_CallBack_UseGoodsForPackage(mastData.iData);
        }
        else if (mastData.iCommand == (int)eMsgOperateType.OT_ChangeRoleName)
        {
            On_CallBack_ChangeRoleName(mastData.iData);
        }
        else if (mastData.iCommand == (int)eMsgOperateType.OT_BuildCreate)
        {
            On_CallBack_BuildingBuild_Ero(mastData.iData);
        }
        else if (mastData.iCommand == (int)eMsgOperateType.OT_NpcAddSkill)
        {
            On_CallBack_RoleSetMagic(mastData.iData);
        }
        else if (mastData.iCommand == (int)eMsgOperateType.OT_ChangeRoleSignature)
        {
            On_CallBack_PlayerSign(mastData.iData);
        }
        else if (mastData.iCommand == (int)eMsgOperateType.OT_CompleteBuildResearch)
        {
            if (CallBack_BuildDevelop != null)
            {
                CallBack_BuildDevelop(mastData.iData);
                CallBack_BuildDevelop = null;
            }
        }
        else if (mastData.iCommand == (int)eMsgOperateType.OT_FindGuildResult)
        {
            On_CallBack_FindUnionResult(mastData.iData);
        }
        else if (mastData.iCommand == (int)eMsgOperateType.OT_CreateGuild)
        {
            On_CallBack_CTG_RequestCreateGuild(mastData.iData);
        }
        else if (mastData.iCommand == (int)eMsgOperateType.OT_DeleteGuild)
        {
            On_CallBack_CTG_RequestUnCreateGuild( mastData.iData);
        }
        else if (mastData.iCommand == (int)eMsgOperateType.OT_ChangeGuildAnnouncement)
        {
            On_CallBack_CTG_NoticeUnion(mastData.iData);
        }
        else if (mastData.iCommand == (int)eMsgOperateType.OT_ChangeGuildMemberPowers || mastData.iCommand == (int)eMsgOperateType.OT_GuildDeleteMember || mastData.iCommand == (int)eMsgOperateType.OT_GuildAddMember || mastData.iCommand == (int)eMsgOperateType.OT_GuildApply)
        {
            On_CallBack_CTG_RequestChangeGuild(mastData.iCommand, mastData.iData);
        }
        else if (mastData.iCommand == (int)eMsgOperateType.OT_ChangeRoleBuildTransform)
        {
            CallBack_BuildProduceClick(mastData.iData);
        }
        else if (mastData.iCommand == (int)eMsgOperateType.OT_GuildSetBattleGrid || mastData.iCommand == (int)eMsgOperateType.OT_GuildCallBattleGrid)
        {
            // For the battle-grid commands only a failure is handled here: a pending equipment
            // handler gets false and is cleared, while a zero result leaves it pending for a later
            // NPC update.
            if (CallBack_RoleSetEquipment != null)
            {
                if (mastData.iData == 0)
                {

                }
                else
                {
                    CallBack_RoleSetEquipment(false);
                    CallBack_RoleSetEquipment = null;
                }
            }
        }
        else if (mastData.iCommand == (int)eMsgOperateType.OT_SignAward)
        {
            if (CallBack_RequestSignAward != null)
            {
                CallBack_RequestSignAward(mastData.iData);
                CallBack_RequestSignAward = null;
            }
        }
        else if (mastData.iCommand == (int)eMsgOperateType.OT_ChatAward)
        {
            if (CallBack_RequestChatAward != null)
            {
                CallBack_RequestChatAward(mastData.iData);
                CallBack_RequestChatAward = null;
            }
        }
        else if (mastData.iCommand == (int)eMsgOperateType.OT_UpgradeNpc)
        {
            On_CallBack_RoleLevelUp_Fail(mastData.iData);
        }
    }
    void On_CMsg_GameDropResult(int iData1, int iData2, System.Collections.ArrayList aData)
    {
        // Drop results are routed by the operation that caused them. Random draws go to the
        // lottery handler, tollgate awards and give-ups to battle end, and task grants to the task
        // award handler, each with the entry count and the decoded list.
        if (iData1 == (int)eMsgOperateType.OT_DrawRandonNpc)
        {
            On_CallBack_Lottery(iData2, aData);
        }
        else if (iData1 == (int)eMsgOperateType.OT_TollgateAward || iData1 == (int)eMsgOperateType.OT_GiveUpTollgate)
        {
            On_CallBack_BattleEnd(iData2, aData);
        }
        else if (iData1 == (int)eMsgOperateType.OT_GiveTask)
        {
            On_CallBack_TaskAward(iData2, aData);
        }
        else if (iData1 == (int)eMsgOperateType.OT_DeleteTask)
        {
        }
    }
    void On_CMsg_GTC_HelpNpcData(int iData1, int iNum, System.Collections.ArrayList aData)
    {
        // Friends' helper heroes are added to the help pool as one batch together with their
        // count.
        StaticValue.m_HelpMonsterPool.f_AddHelpHero(iNum, aData);
    }

    public bool f_MonsterLevelUp(MonsterPoolDT tMonsterPoolDT, List<stUseGood> aUseGood, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Monsters level up through the same request as heroes.
        return f_HeroLevelUp(tMonsterPoolDT, aUseGood, handler, pParent);
    }

    // 升级
    public bool f_HeroLevelUp(MonsterPoolDT tMonsterPoolDT, List<stUseGood> aUseGood, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Requests a level-up using the listed goods as material. It needs a handler, a target and
        // at least one material. The handler is stored before the goods check, so when the check
        // fails, false is returned with the handler still pending. Success arrives as an NPC
        // update, and failure as a non-zero operation result.
        if (handler == null)
            return false;
        if (tMonsterPoolDT == null)
        {
            return false;
        }
        if (aUseGood.Count == 0)
        {
            MessageBox.DEBUG("英雄升级材料==0");
            return false;
        }

        CallBack_RoleLevelUp = handler;

        if (StaticValue.m_GoodsPool.f_CheckGoodIsOk(aUseGood) == false)
        {
            return false;
        }

        if (GloData.m_bCloseSocket)
        {
            CallBack_RoleLevelUp(tMonsterPoolDT);
        }
        else
        {
            // 首先发送 升级需要的卡
            ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
            cBuf.f_Add(tMonsterPoolDT.m_iId);
            // Packet layout: the target id, then the full list length counted before zero entries
            // are skipped, then a key id and count pair for each material whose values are both
            // non-zero.
            cBuf.f_Add(aUseGood.Count);
            foreach (stUseGood tG in aUseGood)
            {
                if (tG.iKeyId == 0 || tG.iNum == 0)
                    continue;
                basicNode a = new basicNode();
                a.value1 = tG.iKeyId;
                a.value2 = tG.iNum;
                cBuf.f_Add(a);
            }
            byte[] bytes1 = cBuf.f_GetBuf();
            int iSendNum = f_SendBuf((int)SocketCommand.GTC_RequestUpgradeNpc, bytes1);
            iSendNum = 100;
        }
        return true;
    }
    void On_CallBack_RoleLevelUp_Fail(int iRet)
    {
        // Failure path only. A zero code means success, which On_CallBack_RoleLevelUp handles once
        // the NPC update arrives.
        if (iRet != 0 && CallBack_RoleLevelUp != null)
        {
            CallBack_RoleLevelUp(iRet);
            CallBack_RoleLevelUp = null;
        }
    }
    void On_CallBack_RoleLevelUp(sNpc m_npc)
    {
        // NPC type 1 refreshes the monster pool and any other type the hero pool. The refreshed
        // entry goes to the pending handler, which is then cleared.
        if (CallBack_RoleLevelUp != null)
        {
            MonsterPoolDT tMonsterPoolDT;
            if (m_npc.m_type == 1)
            {
                tMonsterPoolDT = StaticValue.m_MonsterPool.f_UpdateMonsterInfor(m_npc);
            }
            else
            {
                tMonsterPoolDT = StaticValue.m_HeroPool.f_UpdateMonsterInfor(m_npc);
            }
            CallBack_RoleLevelUp(tMonsterPoolDT);
            CallBack_RoleLevelUp = null;
        }
    }

    // 进阶
    public bool f_RoleAdvanced(MonsterPoolDT tMonsterPoolDT, List<stUseGood> aUseGood, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Advancement request, built like the level-up packet but sent as the evolution command;
        // tMonsterPoolDT must not be null. Local mode answers true at once. Success arrives as an
        // NPC update.
        if (handler == null)
            return false;
        CallBack_RoleAdvanced = handler;
        if (StaticValue.m_GoodsPool.f_CheckGoodIsOk(aUseGood) == false)
        {
            return false;
        }
        if (GloData.m_bCloseSocket)
        {
            CallBack_RoleAdvanced(true);
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf1 = new ccU3DEngine.CreateSocketBuf();
            cBuf1.f_Add(tMonsterPoolDT.m_iId);
            cBuf1.f_Add(aUseGood.Count);
            foreach (stUseGood tG in aUseGood)
            {
                if (tG.iKeyId == 0 || tG.iNum == 0)
                    continue;
                basicNode a = new basicNode();
                a.value1 = tG.iKeyId;
                a.value2 = tG.iNum;
                cBuf1.f_Add(a);
            }
            byte[] bytes1 = cBuf1.f_GetBuf();
            int iSendNum = f_SendBuf((int)SocketCommand.GTC_RequestEvolutionNpc, bytes1);
            iSendNum = 100;
        }
        return true;
    }

    void On_CallBack_RoleAdvanced(sNpc m_npc)
    {
        // Refreshes the monster or the hero pool by NPC type and passes the refreshed entry to the
        // pending advancement handler.
        if (CallBack_RoleAdvanced != null)
        {
            MonsterPoolDT tMonsterPoolDT;
            if (m_npc.m_type == 1)
            {
                tMonsterPoolDT = StaticValue.m_MonsterPool.f_UpdateMonsterInfor(m_npc);
            }
            else
            {
                tMonsterPoolDT = StaticValue.m_HeroPool.f_UpdateMonsterInfor(m_npc);
            }
            CallBack_RoleAdvanced(tMonsterPoolDT);
            CallBack_RoleAdvanced = null;
        }
    }

    ///////////////////////////////////////////////////////////  角色 //////////////////////////////////////
    // 装备数据到服务器
    public bool f_RoleSetEquipment2Svr(int iRoleId, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Sends to the server the equipment state already recorded on the hero, so the hero must
        // exist in the hero pool. An equipment id of 0 sends a take-off for the stored equipment
        // key id, and anything else sends a dress request. Both packets are the equipment key id
        // followed by the role id. Local mode answers true and clears the handler; online the
        // answer comes from the NPC update or from a battle-grid failure.
        if (handler == null)
            return false;
        MonsterPoolDT pMonsterPoolDT = StaticValue.m_HeroPool.f_GetMonster(iRoleId);

        CallBack_RoleSetEquipment = handler;
        if (GloData.m_bCloseSocket)
        {
            CallBack_RoleSetEquipment(true);
            CallBack_RoleSetEquipment = null;
        }
        // 脱掉装备
        else if (pMonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentId == 0)
        {
            ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
            cBuf.f_Add(pMonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentKeyId);
            cBuf.f_Add(iRoleId);
            byte[] bytes = cBuf.f_GetBuf();
            int iSendNum = f_SendBuf((int)SocketCommand.CTG_GetOffEquip, bytes);
            iSendNum = 100;
        }
        else
        {
            CallBack_RoleSetEquipment = handler;
            // 装备
            ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
            cBuf.f_Add(pMonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentKeyId);
            cBuf.f_Add(iRoleId);
            byte[] bytes = cBuf.f_GetBuf();
            int iSendNum = f_SendBuf((int)SocketCommand.CTG_DressEquip, bytes);
            iSendNum = 100;
        }
        return true;

    }
    // 装备
    public bool f_RoleSetEquipment(int iRoleId, GoodsPoolDT tGoodsPoolDT, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Changes equipment locally without sending anything. A null goods entry unequips: the old
        // item is released in the goods pool and the hero's equipment fields are cleared.
        // Otherwise any previous item is released first, the new item is bound to the role, and
        // the hero records its id, key id and goods table entry. The hero is then saved through
        // the SQL tool, its magic data is rebuilt, and the handler receives the hero.
        MonsterPoolDT tMonsterExtentDT = StaticValue.m_HeroPool.f_GetMonster(iRoleId);

        CallBack_RoleSetEquipment = handler;

        // 脱掉装备
        if (tGoodsPoolDT == null)
        {
            StaticValue.m_GoodsPool.f_GoodsIsSetForKeyId(tMonsterExtentDT.m_HeroExtendDataDT.m_iEquipmentKeyId, 0);
            tMonsterExtentDT.m_HeroExtendDataDT.m_iEquipmentId = 0;
            tMonsterExtentDT.m_HeroExtendDataDT.m_iEquipmentKeyId = 0;
            tMonsterExtentDT.m_HeroExtendDataDT.m_EquipmentGoodDT = null;
        }
        else
        {
            // 先脱掉之前装备
            if (tMonsterExtentDT.m_HeroExtendDataDT.m_iEquipmentId != 0)
            {
                StaticValue.m_GoodsPool.f_GoodsIsSetForKeyId(tMonsterExtentDT.m_HeroExtendDataDT.m_iEquipmentKeyId, 0);
            }
            // 装备
            GoodsPoolDT pGoodsPoolDT = StaticValue.m_GoodsPool.f_GoodsIsSetForKeyId(tGoodsPoolDT.m_iKeyId, iRoleId);

            // 属性 
            tMonsterExtentDT.m_HeroExtendDataDT.m_iEquipmentId = pGoodsPoolDT.m_iId;
            tMonsterExtentDT.m_HeroExtendDataDT.m_iEquipmentKeyId = pGoodsPoolDT.m_iKeyId;
            tMonsterExtentDT.m_HeroExtendDataDT.m_EquipmentGoodDT = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(tMonsterExtentDT.m_HeroExtendDataDT.m_iEquipmentId);
        }

        ccSQLTools.GetInstance().f_SaveHeroInfor(tMonsterExtentDT);
        RoleTools.f_CreateMagicData(tMonsterExtentDT);
        if (CallBack_RoleSetEquipment != null)
        {
            CallBack_RoleSetEquipment(tMonsterExtentDT);
            CallBack_RoleSetEquipment = null;
        }
        return true;
    }

    void On_CallBack_RoleSetEquipment(sNpc m_npc)
    {
        // Applies the server's equipment change to the monster or the hero pool by NPC type, then
        // answers the pending handler with true.
        if (m_npc.m_type == 1)
        {
            StaticValue.m_MonsterPool.f_UpdateEquipment(m_npc);
        }
        else if (m_npc.m_type == 2)
        {
            StaticValue.m_HeroPool.f_UpdateEquipment(m_npc);
        }
        
        // 刷新英雄数据 
        if (CallBack_RoleSetEquipment != null)
        {
            CallBack_RoleSetEquipment(true);
            CallBack_RoleSetEquipment = null;
        }
    }

    /// <summary>
    /// 学习技能
    /// </summary>
    public bool f_RoleStudyMagic(MonsterPoolDT tMonsterPoolDT, int iIndex, int iMagicId, int iUseGoods, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Stores the request so On_RoleStudyMagic can apply it after the server confirms. Local
        // mode learns the skill at once, eats one of the goods when iUseGoods is positive and
        // answers OR_Succeed. Online the packet is the target id, the slot index and a goods key,
        // and the goods key is sent as 0 when iMagicId is 0.
        if (handler == null)
            return false;

        CallBack_RoleStudyMagic = handler;
        m_iStudyMagicIndex = iIndex;
        m_iStudyMagicId = iMagicId;
        m_StudyMonsterPoolDT = tMonsterPoolDT;

        if (GloData.m_bCloseSocket)
        {
            bool bRet = RoleTools.f_RoleStudyMagic(tMonsterPoolDT, iIndex, iMagicId);
            if (iUseGoods > 0)
            {
                StaticValue.m_GoodsPool.f_EatGoodsForKeyId(iUseGoods, 1);
            }
            CallBack_RoleStudyMagic(eMsgOperateResult.OR_Succeed);
        }
        else
        {
            if (iMagicId == 0)
            {
                ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
                cBuf.f_Add(tMonsterPoolDT.m_iId);
                cBuf.f_Add(iIndex);
                cBuf.f_Add(0);
                byte[] bytes = cBuf.f_GetBuf();
                int iSendNum = f_SendBuf((int)SocketCommand.GTC_RequestNpcAddSkill, bytes);
                iSendNum = 100;
            }
            else
            {
                ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
                cBuf.f_Add(tMonsterPoolDT.m_iId);
                cBuf.f_Add(iIndex);
                cBuf.f_Add(iUseGoods);
                byte[] bytes = cBuf.f_GetBuf();
                int iSendNum = f_SendBuf((int)SocketCommand.GTC_RequestNpcAddSkill, bytes);
                iSendNum = 100;
            }
        }
        return true;
    }

    void On_RoleStudyMagic(sNpc m_npc)
    {
        // The skill is applied to the requested entry only when the server's slot for the
        // requested index now holds the requested id. For example, index 2 with id 500 is applied
        // only if m_Skill_2 is 500. The handler is answered with success in every case.
        if (m_iStudyMagicIndex == 1 && m_npc.m_Skill_1 == m_iStudyMagicId)
        {
            RoleTools.f_RoleStudyMagic(m_StudyMonsterPoolDT, m_iStudyMagicIndex, m_iStudyMagicId);
        }
        else if (m_iStudyMagicIndex == 2 && m_npc.m_Skill_2 == m_iStudyMagicId)
        {
            RoleTools.f_RoleStudyMagic(m_StudyMonsterPoolDT, m_iStudyMagicIndex, m_iStudyMagicId);
        }
        else if (m_iStudyMagicIndex == 3 && m_npc.m_Skill_3 == m_iStudyMagicId)
        {
            RoleTools.f_RoleStudyMagic(m_StudyMonsterPoolDT, m_iStudyMagicIndex, m_iStudyMagicId);
        }
        else if (m_iStudyMagicIndex == 4 && m_npc.m_Skill_4 == m_iStudyMagicId)
        { 
            RoleTools.f_RoleStudyMagic(m_StudyMonsterPoolDT, m_iStudyMagicIndex, m_iStudyMagicId);
        }
        // 详情界面学的是英雄的副本: 英雄池里的英雄也照服务器记下的技能
        MonsterPoolDT tHero = StaticValue.m_HeroPool.f_GetMonster(m_npc.m_id);
        if (tHero != null && tHero != m_StudyMonsterPoolDT)
            RoleTools.f_RoleStudyMagic(tHero, m_iStudyMagicIndex, new int[] { 0, m_npc.m_Skill_1, m_npc.m_Skill_2, m_npc.m_Skill_3, m_npc.m_Skill_4 }[m_iStudyMagicIndex]);

        if (CallBack_RoleStudyMagic != null)
        {
            CallBack_RoleStudyMagic(eMsgOperateResult.OR_Succeed);
            CallBack_RoleStudyMagic = null;
        }
    }

    void On_CallBack_RoleSetMagic(int iData)
    {
        // Failure path for skill study. Zero means success, which the NPC update answers instead.
        if(iData == 0)
        {
            return;
        }
        if (CallBack_RoleStudyMagic != null)
        {
            CallBack_RoleStudyMagic(iData);
            CallBack_RoleStudyMagic = null;
        }
    }

    // 出售
    public bool f_ShopSale(int iGoodKeyId, int iNum, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Sells iNum of the goods with the given key id, and refuses a key id of -1. Local mode
        // sells through the goods pool and passes on its result. Online the key and count go out
        // as a basicNode, and the result returns as an operation result.
        if (handler == null)
            return false;
        int iTypeId = iGoodKeyId;
        if (iTypeId == -1)
        {
            return false;
        }
        CallBack_ShopSale = handler;

        if (GloData.m_bCloseSocket)
        {
            int iRet = StaticValue.m_GoodsPool.f_Sale(iGoodKeyId, iNum);
            CallBack_ShopSale(iRet);
        }
        else
        {
            NetMsgHead stNetMsgHead = new NetMsgHead();
            stNetMsgHead.byHostCmd = SocketCommand.MSG_CGameMsg;
            stNetMsgHead.byVar = 8;
            stNetMsgHead.wAssistantCmd = (ushort)SocketCommand.CTG_SaleItem;
            stNetMsgHead.wLen = 0;
            stNetMsgHead.wTemp = 0;

            basicNode stResult = new basicNode();
            stResult.value1 = iTypeId;
            stResult.value2 = iNum;

            int iSendNum = f_SendBuf(ref stNetMsgHead, stResult);
        }
        return true;
    }

    void On_CallBack_SaleBuy(int iRet)
    {
        // Answers a sale with the server's operation result and clears the handler, so a later
        // unrelated result finds nothing pending.
        if (CallBack_ShopSale != null)
        {

            CallBack_ShopSale(iRet);
            CallBack_ShopSale = null;
        }
    }

    // 购买商品
    public bool f_ShopBuy(ShopDT tShopDT, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Buys one shop entry. Local mode adds the goods and charges the price, answering null and
        // returning false when the goods cannot be added. Online the request carries the shop id,
        // a quantity of 1 and the trade type.
        if (handler == null)
            return false;
        CallBack_ShopBuy = handler;

        if (GloData.m_bCloseSocket)
        {
            if (StaticValue.m_GoodsPool.f_GetNewGood(tShopDT.Id, tShopDT.BuyNum) == false)
            {
                CallBack_ShopBuy(null);
                return false;
            }

            PlayerTools.f_ShopUseMoney (tShopDT.BuyType, tShopDT.BuyPrice);
            CallBack_ShopBuy(eMsgOperateResult.OR_Succeed);
        }
        else
        {
            NetMsgHead stNetMsgHead = new NetMsgHead();
            stNetMsgHead.byHostCmd = SocketCommand.MSG_CGameMsg;
            stNetMsgHead.byVar = 8;
            stNetMsgHead.wAssistantCmd = (ushort)SocketCommand.CTG_BuyItem;
            stNetMsgHead.wLen = 0;
            stNetMsgHead.wTemp = 0;

            basicNode2 stResult = new basicNode2();
            stResult.value1 = tShopDT.Id;
            stResult.value2 = 1;
            stResult.value3 = tShopDT.BuyType;   // 交易类型
            int iSendNum = f_SendBuf(ref stNetMsgHead, stResult);
        }
        return true;
    }

    void On_CallBack_ShopBuy(int iData)
    {
        // Passes the purchase operation result on and clears the handler.
        if (CallBack_ShopBuy != null)
        {
            CallBack_ShopBuy(iData);
            CallBack_ShopBuy = null;
        }
    }
    // 请求商店信息
    public bool f_RequestShopList(int iType, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Requests a shop list by type. Local mode does nothing, so the handler stays pending. The
        // reply passes only the decoded list to the handler.
        CallBack_RequestShopList = handler;
        if (GloData.m_bCloseSocket)
        {
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
            cBuf.f_Add(iType);
            byte[] bytes = cBuf.f_GetBuf();
            int iSendNum = f_SendBuf((int)SocketCommand.CTG_RequestRandomShopList, bytes);
        }
        return true;
    }

    void On_CallBack_RequestShopList(int iData1, int iNum, System.Collections.ArrayList aData)
    {
        CallBack_RequestShopList(aData);
        CallBack_RequestShopList = null;
    }
    // 抽奖
    public bool f_Lottery(int type, ccU3DEngine.ccCallback_Int2 handler, UnityEngine.Object pParent = null)
    {
        // Draw request. The result arrives as a drop result, and the handler receives 0, the entry
        // count and the list. Local mode answers at once with a count of 0 and no list.
        if (handler == null)
            return false;

        CallBack_Lottery = handler;
        if (GloData.m_bCloseSocket)
        {
            On_CallBack_Lottery(0, null);
            return true;
        }

        NetMsgHead stNetMsgHead = new NetMsgHead();
        stNetMsgHead.byHostCmd = SocketCommand.MSG_CGameMsg;
        stNetMsgHead.byVar = 8;
        stNetMsgHead.wAssistantCmd = (ushort)SocketCommand.CTG_RequestLottery;
        stNetMsgHead.wLen = 0;
        stNetMsgHead.wTemp = 0;

        basicNode stResult = new basicNode();
        stResult.value1 = type;

        int iSendNum = f_SendBuf(ref stNetMsgHead, stResult);

        return true;
    }
    void On_CallBack_Lottery(int iNum, System.Collections.ArrayList aData)
    {
        // Clearing the lottery handler after use also lets the new-hero UI broadcasts through
        // again, since the NPC and goods handlers skip them while it is pending.
        if (CallBack_Lottery != null)
        {
            CallBack_Lottery(0, iNum, aData);
            CallBack_Lottery = null;
        }
    }
    // 充值
    public bool f_RMBChange(PushShopDT tPushShopDT, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Local mode charges currency type 2 by the entry's BuyNum and returns the entry to the
        // handler.
        if (handler == null)
            return false;
        CallBack_RMBChange = handler;

        if (GloData.m_bCloseSocket)
        {
            PlayerTools.f_ShopUseMoney(2, tPushShopDT.BuyNum);
            CallBack_RMBChange(tPushShopDT);
        }
        else
        {
        }
        return true;
    }
    void On_CallBack_RMBChange()
    {
        if (CallBack_RMBChange != null)
        {
            CallBack_RMBChange(true);
        }
    }

    #region // { 建筑 
    // 建造建筑
    public bool f_BuildingBuild(int iBuildType, UnityEngine.GameObject hParentHandler, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Builds a request for a new building at the position of the chosen map slot. The slot
        // number is parsed from the slot object's name and must lie between 0 and 10000; otherwise
        // false is returned with the handler left stored. The building id stays -99 until one is
        // assigned. Local mode creates an id, clears the defending monster and adds the building
        // at once; online the server's building add answers the handler.
        CallBack_BuildingBuild = handler;

        sBuild pData;
        pData = new sBuild();
        pData.m_id = -99;
        pData.m_owner_id = StaticValue.m_PlayerDT.m_iUserId;
        int iSCBuildId = BuildTools.f_Change2BuildId(iBuildType);
        int iMapBuildId = ccMath.atoi(hParentHandler.name);
        if (iMapBuildId < 0 || iMapBuildId > 10000)
        {
            return false;
        }
        BuildDT tBuildDT = glo_Main.GetInstance().m_SC_Pool.m_BuildSC.f_Get(iSCBuildId);
        pData.m_template_id = tBuildDT.Id;
        pData.m_x = hParentHandler.transform.position.x;
        pData.m_y = hParentHandler.transform.position.y;
        pData.m_z = hParentHandler.transform.position.z;
        pData.m_exp = 0;
        pData.m_monster_x = 0;
        pData.m_monster_y = 0;
        pData.m_monster_z = 0;
        pData.m_current_monster = BuildTools.f_GetDefaultDefendMonster(tBuildDT);  
        pData.m_iMapBuildId = iMapBuildId;
        if (GloData.m_bCloseSocket)
        {
            pData.m_id = BuildTools.CreateBuildId(iSCBuildId);
            pData.m_current_monster = 0;
            On_CallBack_BuildingBuild(pData);
        }
        else
        {
            NetMsgHead stNetMsgHead = new NetMsgHead();
            stNetMsgHead.byHostCmd = SocketCommand.MSG_CGameMsg;
            stNetMsgHead.byVar = 8;
            stNetMsgHead.wAssistantCmd = (ushort)SocketCommand.CTG_RequestCreateBuild;
            stNetMsgHead.wLen = 0;
            stNetMsgHead.wTemp = 0;

            int iSendNum = f_SendBuf(ref stNetMsgHead, pData);
        }

        return true;
    }

    void On_CallBack_BuildingBuild(sBuild tsBuild)
    {
        // Adds the building to the pool before reporting OR_Succeed.
        StaticValue.m_BuildPool.f_Building(tsBuild);

        if (CallBack_BuildingBuild != null)
        {
            CallBack_BuildingBuild(eMsgOperateResult.OR_Succeed);
            CallBack_BuildingBuild = null;
        }

    }
    // OT_BuildCreate
    void On_CallBack_BuildingBuild_Ero(int iRet)
    {
        // Operation result for building creation. The handler gets the raw code and is cleared, so
        // a building add that arrives afterwards no longer reports to it.
        if (CallBack_BuildingBuild != null)
        {
            CallBack_BuildingBuild(iRet);
            CallBack_BuildingBuild = null;
        }

    }
    // 删除建筑
    public void f_UnBuildingBuild(BuildInfor tBuildInfor, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Removes a building. Local mode removes it at once; online the id is sent, and the
        // building is removed when the server's delete arrives.
        CallBack_UnBuildingBuild = handler;
        int iBuildId = tBuildInfor.m_iBuildId;
        if (GloData.m_bCloseSocket)
        {
            On_CallBack_UnBuildingBuild(iBuildId);
        }
        else
        {
            NetMsgHead stNetMsgHead = new NetMsgHead();
            stNetMsgHead.byHostCmd = SocketCommand.MSG_CGameMsg;
            stNetMsgHead.byVar = 8;
            stNetMsgHead.wAssistantCmd = (ushort)SocketCommand.GTC_RequestDeleteBuild;
            stNetMsgHead.wLen = 0;
            stNetMsgHead.wTemp = 0;
            int iSendNum = f_SendBuf(ref stNetMsgHead, tBuildInfor.m_iBuildId);
        }
    }
    void On_CallBack_UnBuildingBuild(int iBuildId)
    {
        // 收到回复 删除成功
        StaticValue.m_BuildPool.f_UnBuildingBuild(iBuildId);
        if (CallBack_UnBuildingBuild != null)
        {
            CallBack_UnBuildingBuild(true);
            CallBack_UnBuildingBuild = null;
        }
    }


    // 移动建筑
    public bool f_MoveingBuild(BuildInfor tScrBuildInfor, BuildInfor tDestBuildInfor, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Moves or swaps buildings in the local pool first and sends only if that succeeds.
        // Online, the source and the destination are each sent as a separate move packet, source
        // first. Local mode answers true at once.
        CallBack_MoveingBuild = handler;
        int Src = tScrBuildInfor.m_iBuildId;
        int Dest = tDestBuildInfor.m_iBuildId;
        if (StaticValue.m_BuildPool.f_MovingBuild(Src, Dest) == false)
        {
            return false;
        }

        if (GloData.m_bCloseSocket)
        {
            On_CallBack_MoveingBuild(true);
        }
        else
        {
            NetMsgHead stNetMsgHead = new NetMsgHead();
            stNetMsgHead.byHostCmd = SocketCommand.MSG_CGameMsg;
            stNetMsgHead.byVar = 8;
            stNetMsgHead.wAssistantCmd = (ushort)SocketCommand.GTC_RequestMoveBuild;
            stNetMsgHead.wLen = 0;
            stNetMsgHead.wTemp = 0;
            sBuild scData = BuildTools.f_CreateBuf_sBuild(tScrBuildInfor);
            sBuild desData = BuildTools.f_CreateBuf_sBuild(tDestBuildInfor);
            int iSendNum = f_SendBuf(ref stNetMsgHead, scData);
            iSendNum = f_SendBuf(ref stNetMsgHead, desData);
        }
        return true;
    }

    // 移动到空白位置
    public bool f_MoveingBuild2FreePos(BuildInfor tScrBuildInfor, UnityEngine.GameObject hitObj, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Moves a building to the empty spot given by the hit object. The local pool is updated
        // first, then one move packet follows.
        CallBack_MoveingBuild = handler;
        int iSCId = tScrBuildInfor.m_iBuildId;
        if (StaticValue.m_BuildPool.f_MovingBuild2FreePos(iSCId, hitObj) == false)
        {
            return false;
        }

        if (GloData.m_bCloseSocket)
        {
            On_CallBack_MoveingBuild(true);
        }
        else
        {
            NetMsgHead stNetMsgHead = new NetMsgHead();
            stNetMsgHead.byHostCmd = SocketCommand.MSG_CGameMsg;
            stNetMsgHead.byVar = 8;
            stNetMsgHead.wAssistantCmd = (ushort)SocketCommand.GTC_RequestMoveBuild;
            stNetMsgHead.wLen = 0;
            stNetMsgHead.wTemp = 0;
            sBuild scData = BuildTools.f_CreateBuf_sBuild(tScrBuildInfor);
            int iSendNum = f_SendBuf(ref stNetMsgHead, scData);
        }
        return true;
    }

    void On_CallBack_MoveingBuild(bool bSuc)
    {
        // 收到回复 移动成功
        if (CallBack_MoveingBuild != null)
        {
            CallBack_MoveingBuild(bSuc);
        }
    }
    // 升级建筑
    public bool f_BuildLevelUp(BuildInfor tBuildInfor, List<stUseGood> aUseGood, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Sends an upgrade for the building id followed by a 0. Completion comes back as a
        // building update, which passes the refreshed BuildInfor to the handler. Local mode sends
        // nothing and leaves the handler pending.
        if (handler == null)
            return false;
        if (tBuildInfor == null)
        {
            return false;
        }
        CallBack_BuildLevelUp = handler;

        int iKeyId = tBuildInfor.m_iBuildId;
        if (GloData.m_bCloseSocket)
        {
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
            cBuf.f_Add(iKeyId);
            cBuf.f_Add(0);
            byte[] bytes = cBuf.f_GetBuf();
            int iSendNum = f_SendBuf((int)SocketCommand.GTC_RequestUpgradeBuild, bytes);
            iSendNum = 100;
        }

        return true;
    }

    void On_CallBack_BuildLevelUp(System.Object data)
    {
        // Expects the BuildInfor returned by the pool's update of the building.
        if (CallBack_BuildLevelUp != null)
        {
            BuildInfor pBuildInfor = (BuildInfor)data;
            CallBack_BuildLevelUp(pBuildInfor);
            CallBack_BuildLevelUp = null;
        }
    }
    // 进化建筑 
    public bool f_BuildDevelop(BuildInfor tBuildInfor, BuildDT tNextLvBuildDT, int iGoodsKeyId, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Research request carrying the building id, the next-level template id and the goods key
        // id. The research-complete operation result answers the handler. Local mode sends nothing
        // and leaves the handler pending.
        if (handler == null)
            return false;
        CallBack_BuildDevelop = handler;

        int iBuildId = tBuildInfor.m_iBuildId;
        int SCBuildId = tNextLvBuildDT.Id;
        if (GloData.m_bCloseSocket)
        {
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf1 = new ccU3DEngine.CreateSocketBuf();
            cBuf1.f_Add(iBuildId);
            cBuf1.f_Add(SCBuildId);
            cBuf1.f_Add(iGoodsKeyId);
            int iSendNum = f_SendBuf((int)SocketCommand.GTC_RequestResearchBuild, cBuf1.f_GetBuf());
        }

        return true;
    }

    void On_CallBack_BuildLevelUp_T(BuildInfor tBuildInfor, BuildDT tNextLvBuildDT, List<stUseGood> aUseGood)
    {
        // Local upgrade path: the pool upgrades the building and, when that succeeds, each
        // non-zero material is eaten. The research handler then receives the building whether or
        // not every step succeeded, and it is not cleared.
        bool bOK = false;
        if (StaticValue.m_BuildPool.f_BuildLevelUp(tBuildInfor, tNextLvBuildDT))
        {
            bOK = true;
        }
        else
        {
            bOK = false;
        }

        if (bOK)
        {
            foreach (stUseGood tG in aUseGood)
            {
                if (tG.iKeyId == 0 || tG.iNum == 0)
                    continue;

                if (StaticValue.m_GoodsPool.f_EatGoods(tG.iKeyId, tG.iNum) == false)
                {
                    bOK = false;
                }
            }
        }

        if (CallBack_BuildDevelop != null)
        {
            CallBack_BuildDevelop(tBuildInfor);
        }
    }
    // 进化出全新的宠物
    public bool f_BuildCreateNewMonster(BuildInfor tBuildInfor, int iNewMonsterId, int iContintMonsertId, List<stUseGood> aUseGood, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Hatch request. Materials are checked and then eaten locally before anything is sent,
        // with each key id turned into a goods id for eating; if one eat fails, false is returned
        // after the earlier materials were already taken. Online the packet is the container
        // monster id, the building id, each non-zero material key and the new monster id, and a
        // type 1 monster add answers the handler.
        if (handler == null)
            return false;
        if (tBuildInfor == null)
        {
            return false;
        }

        // 使用道具材料
        if(StaticValue.m_GoodsPool.f_CheckGoodIsOk(aUseGood) == false)
        {
            return false;
        }
        foreach (stUseGood tG in aUseGood)
        {
            if (tG.iKeyId == 0 || tG.iNum == 0)
                continue;
            int iGoodId = StaticValue.m_GoodsPool.f_GetId (tG.iKeyId);
            if (StaticValue.m_GoodsPool.f_EatGoods(iGoodId, tG.iNum) == false)
            {
                return false;
            }
        }

        CallBack_BuildCreateNewMonster = handler;
        int iBuildId = tBuildInfor.m_iBuildId;
        if (GloData.m_bCloseSocket)
        {
            NpcIndexDT tNpcIndexDT = glo_Main.GetInstance().m_SC_Pool.m_NpcIndexSC.f_Get(iNewMonsterId);

            StaticValue.m_MonsterPool.f_CreateMonster(tBuildInfor.m_iBuildId, iNewMonsterId, tNpcIndexDT.StartLvIndex, tBuildInfor.m_iUserId, 0, true);
            if (CallBack_BuildCreateNewMonster != null)
            {
                CallBack_BuildCreateNewMonster(true);
                CallBack_BuildCreateNewMonster = null;
            }
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf1 = new ccU3DEngine.CreateSocketBuf();
            cBuf1.f_Add(iContintMonsertId);
            cBuf1.f_Add(iBuildId);
            foreach (stUseGood tG in aUseGood)
            {
                if (tG.iKeyId == 0 || tG.iNum == 0)
                    continue;
                cBuf1.f_Add(tG.iKeyId);
            }
            cBuf1.f_Add(iNewMonsterId);
            byte[] bytes = cBuf1.f_GetBuf();
            int iSendNum = f_SendBuf((int)SocketCommand.GTC_RequestResearchNpc, bytes);
            iSendNum = 100;
        }
        return true;
    }

    void On_CallBack_BuildCreateNewMonster(MonsterPoolDT tMonsterPoolDT)
    {
        // Reports true no matter which monster entry is passed in.
        if (CallBack_BuildCreateNewMonster != null)
        {
            CallBack_BuildCreateNewMonster(true);
            CallBack_BuildCreateNewMonster = null;
        }
    }

    // 建筑生产
    public bool f_BuildProduceClick(BuildInfor tBuildInfor, int iProduceNum, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Production request carrying the building id and the count. The operation result goes to
        // the handler, which stays set after use.
        if (handler == null)
            return false;
        if (tBuildInfor == null)
        {
            return false;
        }
        CallBack_BuildProduceClick = handler;

        int iKeyId = tBuildInfor.m_iBuildId;
        if (GloData.m_bCloseSocket)
        {
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
            cBuf.f_Add(iKeyId);
            cBuf.f_Add(iProduceNum);
            byte[] bytes = cBuf.f_GetBuf();
            int iSendNum = f_SendBuf((int)SocketCommand.CTG_BuildProduceSoulStone, bytes);
            iSendNum = 100;
        }
        return true; 
    }
    #endregion
    #region // { 合成 

    // 合成 
    public void f_Synthetic(SyntheticDT tSyntheticDT, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Local mode answers 0 at once. Online the recipe id is sent and the operation result is
        // passed on.
        CallBack_Synthetic = handler;
        if (GloData.m_bCloseSocket)
        {
            On_CallBack_Synthetic(0);
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
            cBuf.f_Add(tSyntheticDT.SyntheticID);
            byte[] bytes = cBuf.f_GetBuf();
            int iSendNum = f_SendBuf((int)SocketCommand.CTG_RequestSynthetic, bytes);
            iSendNum = 100;
        }
    }

    void On_CallBack_Synthetic(int iRet)
    {
        // The handler is not cleared, so later synthesis results reuse it.
        if (CallBack_Synthetic != null)
        {
            CallBack_Synthetic(iRet);
        }
    }
    #endregion 
    #region // { 战斗队伍
    // 保存 阵型
    public bool f_SaveBattleTeam(BattleTeamDT tBattleTeamDT, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // The team is saved to the local pool first, so the pool's packet builder can serialize it
        // by id. Local mode then returns true without calling the handler.
        if (handler == null)
            return false;
        CallBack_SaveBattleTeam = handler;
        StaticValue.m_BattleTeamPool.f_Save2Pool(tBattleTeamDT);

        if (GloData.m_bCloseSocket)
        {
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf1 = StaticValue.m_BattleTeamPool.f_CreateSocketBuf(tBattleTeamDT.m_iId);
            byte[] bytes1 = cBuf1.f_GetBuf();
            int iSendNum = f_SendBuf((int)SocketCommand.CTG_SetFormationData, bytes1);
            iSendNum = 100;
        }

        return true;
    }

    // 设置使用的团队
    public bool f_SetBattleTeamNum(int iBattleTeamId, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Sends the selected team id; no handler is stored or called.
        if (GloData.m_bCloseSocket)
        {
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf1 = new ccU3DEngine.CreateSocketBuf();
            cBuf1.f_Add(iBattleTeamId);
            byte[] bytes1 = cBuf1.f_GetBuf();
            int iSendNum = f_SendBuf((int)SocketCommand.CTG_SetCurrentFormationId, bytes1);
        }

        return true;
    }

    #endregion
    #region // {聊天
    public bool f_SendChatMsg(int iReceiverID, MsgDT tMsgDT, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // An administrator command in the message text is handled locally and reported as sent;
        // everything else goes through the chat connection.
        if(AdministratorTools.f_ChatMsg(tMsgDT.strMsg))
        {
            return true;
        }
        return ChatSocket.GetInstance().f_SendChatMsg(iReceiverID, tMsgDT, handler, pParent);
    }

    public bool f_DelMsg(long iId, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        return ChatSocket.GetInstance().f_DelMsg(iId, handler, pParent);
    }
    #endregion
    #region // { 任务 
    // 进入游戏完毕后的 请求 任务和副本
    public bool f_FstGetTaskList(ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Records the time of this call in DateTime ticks, where one tick is 100 nanoseconds. A
        // call less than 3000 ticks after the previous one first answers the handler that is still
        // pending. The new handler is then answered locally at once in local mode, or online by
        // the task-list operation result; the request body is empty.
        float iTime = System.DateTime.Now.Ticks - m_fLastRequestTaskListTime;
        if (iTime < 3000)
        {
            On_CallBack_FstGetTask();
        }
        m_fLastRequestTaskListTime = System.DateTime.Now.Ticks;

        CallBack_FstGetTask = handler;
        if (GloData.m_bCloseSocket)
        {
            On_CallBack_FstGetTask();
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
            byte[] bytes = cBuf.f_GetBuf();
            int iSendNum = f_SendBuf((int)SocketCommand.CTG_RequestTaskList, bytes);
            iSendNum = 100;
        }
        return true;
    }

    void On_CallBack_FstGetTask()
    {
        if (CallBack_FstGetTask != null)
        {
            CallBack_FstGetTask(0);
            CallBack_FstGetTask = null;
        }
    }

    // 获得新任务  handler(int iResult);
    // 收到通知 更新
    public bool f_GetNewTask(int iTaskSCId, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Local mode saves the task through SQL and the pool and calls the passed handler
        // directly, leaving the stored one pending. Online the template id is sent, and the task
        // add or task list reply answers the handler.
        if (handler == null)
            return false;
        CallBack_NewTask = handler;
        if (GloData.m_bCloseSocket)
        {
            ccSQLTools.GetInstance().f_GetNewTask(0, iTaskSCId);
            sTask tsTask = new sTask();
            tsTask.m_id = 0; ;
            tsTask.m_template_id = iTaskSCId;
            tsTask.m_check_num = 0;
            StaticValue.m_TaskPool.f_SaveTask(tsTask);
            handler(0);
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
            cBuf.f_Add(iTaskSCId);
            byte[] bytes = cBuf.f_GetBuf();
            int iSendNum = f_SendBuf((int)SocketCommand.CTG_RequestGiveTask, bytes);
            iSendNum = 100;
        }

        return true;
    }

    void On_CallBack_NewTask(int iRet)
    {
        if (CallBack_NewTask != null)
        {
            CallBack_NewTask(iRet);
            CallBack_NewTask = null;
        }
    }

    // 删除任务 
    public bool f_DelTask(int iId, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Local mode deletes the task from the pool and calls the passed handler directly; online
        // only the id is sent.
        if (handler == null)
            return false;
        CallBack_DelTask = handler;
        if (GloData.m_bCloseSocket)
        {
            StaticValue.m_TaskPool.f_DelTask(iId);
            handler(0);
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
            cBuf.f_Add(iId);
            byte[] bytes = cBuf.f_GetBuf();
            int iSendNum = f_SendBuf((int)SocketCommand.CTG_RequestSynthetic, bytes);
            iSendNum = 100;
        }
        return true;
    }

    void On_CallBack_DelTask(int iRet)
    {
        if (CallBack_DelTask != null)
        {
            CallBack_DelTask(iRet);
        }
    }

    // 奖励
    public bool f_TaskAward(int iScId, ccU3DEngine.ccCallback_Int2 handler, UnityEngine.Object pParent = null)
    {
        // The template id is kept so the award's drop result can remove the task. Local mode
        // answers (0, 0, null) without touching the pool.
        if (handler == null)
            return false;
        CallBack_TaskAward = handler;

        m_iTaskAwardSCId = iScId;
        if (GloData.m_bCloseSocket)
        {
            handler(0, 0, null);
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
            cBuf.f_Add(iScId);
            byte[] bytes = cBuf.f_GetBuf();
            int iSendNum = f_SendBuf((int)SocketCommand.CTG_RequestTaskAward, bytes);
            iSendNum = 100;
        }
        return true;
    }

    void On_CallBack_TaskAward(int iNum, System.Collections.ArrayList aData)
    {
        // Deletes the finished task by the id saved in f_TaskAward, then passes on the drop count
        // and list.
        if (CallBack_TaskAward != null)
        {
            StaticValue.m_TaskPool.f_DelTask(m_iTaskAwardSCId);
            CallBack_TaskAward(0, iNum, aData);
            CallBack_TaskAward = null;
        }
    }
    #endregion
    #region // { 战场的道具
    // 战场用道具
    public void f_BattleUIUseGoods(int iIndex, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Uses the goods in a battle slot; a positive result means something was used. The
        // tutorial-mode broadcast goes out first. Then local mode refreshes the team item counts,
        // and online the key id is sent. The handler is stored but not called here.
        GoodsPoolDT tGoodsPoolDT = null;
        CallBack_UseGoods = handler;
        int iRes = StaticValue.m_BattleGoodsPool.f_UseGoods(iIndex, ref tGoodsPoolDT);
        if (iRes > 0)
        {
            int iKeyId = tGoodsPoolDT.m_iKeyId;
            if (PlayerTools.f_CheckNoobModeState())
            {
                glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(MessageDef.NOOB_USEGOODSSUCC, tGoodsPoolDT.m_iId);
            }
            if (GloData.m_bCloseSocket)
            {
                StaticValue.m_BattleTeamPool.f_UpdateTeamGoodHaveNum(StaticValue.m_PlayerDT.m_iBattleTeamId);
            }
            else
            {
                ccU3DEngine.CreateSocketBuf cBuf1 = new ccU3DEngine.CreateSocketBuf();
                cBuf1.f_Add(iKeyId);
                byte[] bytes1 = cBuf1.f_GetBuf();
                f_SendBuf((int)SocketCommand.CTG_UseItemInTollgate, bytes1);
            }
        }
    }

    public void f_UseGoods(int iGoodId, int iNum, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Looks up the key id first and returns without storing the handler when the goods are
        // unknown (-1). Local mode eats the goods and reports 0 on success or 2 on failure.
        int iKeyId = StaticValue.m_GoodsPool.f_GetKeyId(iGoodId);
        if(iKeyId == -1)
        {
            return;
        }
        CallBack_UseGoods = handler;
        if (GloData.m_bCloseSocket)
        {
            if (StaticValue.m_GoodsPool.f_EatGoods(iGoodId, iNum))
            {
                On_CallBack_UseGoods(0);
            }
            else
            {
                On_CallBack_UseGoods(2);
            }
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf1 = new ccU3DEngine.CreateSocketBuf();
            cBuf1.f_Add(iKeyId);
            byte[] bytes1 = cBuf1.f_GetBuf();
            f_SendBuf((int)SocketCommand.CTG_UseItemInTollgate, bytes1);
        }
    }

    void On_CallBack_UseGoods(int iRet)
    {
        // Team item counts are refreshed before the handler is answered, so it sees the current
        // numbers.
        StaticValue.m_BattleTeamPool.f_UpdateTeamGoodHaveNum(StaticValue.m_PlayerDT.m_iBattleTeamId);
        if (CallBack_UseGoods != null)
        {
            CallBack_UseGoods(iRet);
            CallBack_UseGoods = null;
        }
    }

    // 使用任务道具
    public void f_UseGoodsForPackage(int iGoodKeyId, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Uses one goods entry by key id. Local mode eats one and reports 0 or 2; online the
        // use-item operation result answers the handler.
        CallBack_UseGoodsForPackage = handler;
        if (GloData.m_bCloseSocket)
        {
            if (StaticValue.m_GoodsPool.f_EatGoodsForKeyId(iGoodKeyId, 1))
            {
                On_CallBack_UseGoodsForPackage(0);
            }
            else
            {
                On_CallBack_UseGoodsForPackage(2);
            }
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf1 = new ccU3DEngine.CreateSocketBuf();
            cBuf1.f_Add(iGoodKeyId);
            byte[] bytes1 = cBuf1.f_GetBuf();
            f_SendBuf((int)SocketCommand.CTG_UseItem, bytes1);
        }
    }

    void On_CallBack_UseGoodsForPackage(int iRet)
    {
        StaticValue.m_BattleTeamPool.f_UpdateTeamGoodHaveNum(StaticValue.m_PlayerDT.m_iBattleTeamId);
        if (CallBack_UseGoodsForPackage != null)
        {
            CallBack_UseGoodsForPackage(iRet);
            CallBack_UseGoodsForPackage = null;
        }
    }


    #endregion
    #region // { 战斗 
    // 开始战斗;（进入副本需要的通行证 ）
    public void f_BattleStart(StateDT tStateDT, MonsterPoolDT tMonsterPoolDT, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // The payload is the tollgate id followed by the helper's user id, or 0 when there is no
        // helper. The enter-tollgate operation result answers the handler.
        CallBack_BattleStart = handler;
        if (GloData.m_bCloseSocket)
        {
            CallBack_BattleStart(0);
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf1 = new ccU3DEngine.CreateSocketBuf();
            cBuf1.f_Add(tStateDT.Id);
            if (tMonsterPoolDT == null)
            {
                cBuf1.f_Add(0);
            }
            else
            {
                cBuf1.f_Add(tMonsterPoolDT.m_iUserId);
            }
            byte[] bytes1 = cBuf1.f_GetBuf();
            if (tStateDT.m_iStateType == 0)
            {
                f_SendBuf((int)SocketCommand.CTG_RequestEnterTollgate, bytes1);
            }
            else
            {
                f_SendBuf((int)SocketCommand.CTG_RequestEnterTollgate, bytes1);
            }
        }
    }
    void On_CallBack_BattleStart(int iRet)
    {

        if (CallBack_BattleStart != null)
        {
            CallBack_BattleStart(iRet);
            CallBack_BattleStart = null;
        }
    }

    // 战斗结束 handler(0)自动提交失败 需要客户重新提交; 2自动提交成功)
    public void f_BattleEnd(StateDT tStateDT, int iResult, ccU3DEngine.ccCallback_Int2 handler, UnityEngine.Object pParent = null)
    {
        // A result of 1 records the clear count and raises friendship with the last helper before
        // anything is sent. The first handler argument shows the path: 2 from local mode and 1
        // from the server's drop result. A non-zero state type sends Id_Bak instead of Id,
        // followed by the result and the helper id.
        CallBack_BattleEnd = handler;
        if (iResult ==1)
        {
            StaticValue.m_StatePool.f_AddTimeCount(tStateDT);
            StaticValue.m_FriendPool.f_AddFriendlyDegree(StaticValue.m_HelpMonsterPool.m_iLastUseUserId);
        }
        if (GloData.m_bCloseSocket)
        {
            if (CallBack_BattleEnd != null)
            {
                CallBack_BattleEnd(2, 0, null);
            }
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf1 = new ccU3DEngine.CreateSocketBuf();
            if (tStateDT.m_iStateType == 0)
            {
                cBuf1.f_Add(tStateDT.Id);
            }
            else
            {
                cBuf1.f_Add(tStateDT.Id_Bak);
            }
            cBuf1.f_Add(iResult);
            cBuf1.f_Add(StaticValue.m_HelpMonsterPool.m_iLastUseUserId);

            byte[] bytes1 = cBuf1.f_GetBuf();
            if (tStateDT.m_iStateType == 0)
            {
                f_SendBuf((int)SocketCommand.CTG_RequestTollgateAward, bytes1);
            }
            else
            {
                f_SendBuf((int)SocketCommand.CTG_RequestTollgateAward, bytes1);
            }
        }
    }

    void On_CallBack_BattleEnd(int iNum, System.Collections.ArrayList aData)
    {
        if (CallBack_BattleEnd != null)
        {
            CallBack_BattleEnd(1, iNum, aData);
            CallBack_BattleEnd = null;
        }
    }
    #endregion
    #region // { 好友 
    // 添加一个 好友
    void On_CMsg_FriendData(System.Object Obj)
    {

        // Builds a FriendDT from every friend node, then adds, updates or deletes it by node type;
        // type 0 is treated as an add.
        if (Obj == null)
            return;
        sFriendNode stData = (sFriendNode)Obj;
        FriendDT pFriendDT = new FriendDT();
        pFriendDT.iBattlePower = 0;
        pFriendDT.iExploit = 0;
        pFriendDT.iIndex = stData.m_nLadderNum;
        pFriendDT.iLv = stData.m_nLevel;
        pFriendDT.iPrestige = 0;
        pFriendDT.iTeamLeaderNpcId = stData.m_nFirstNpcId;
        pFriendDT.iTitle = 0;
        pFriendDT.iUserId = stData.m_nRoleGUID;
        pFriendDT.Readme = "-99"; 
        pFriendDT.strName = stData.m_szRoleName;
        pFriendDT.iRoleVipLv = stData.m_nRoleVipLv;
        pFriendDT.m_friendly_degree = stData.m_friendly_degree;

        if (stData.m_node_type == 1) // ENTRY_ADD
        {
            StaticValue.m_FriendPool.f_AddFriend(pFriendDT);
            
        }
        else if (stData.m_node_type == 2) // ENTRY_UPDATE
        {
            StaticValue.m_FriendPool.f_UpdateFriend(pFriendDT);
        }
        else if (stData.m_node_type == 3) // ENTRY_DELETE
        {
            StaticValue.m_FriendPool.f_DelFriend(pFriendDT.iUserId);
        }
        else if (stData.m_node_type == 0)
        {
           StaticValue.m_FriendPool.f_AddFriend(pFriendDT);
        }
    }

    // 请求 添加 好友
    public void f_RequestAddFriend(FriendDT tFriendDT, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Local mode adds the friend at once. Online the request carries the player's own id and
        // then the target's, and the handler is not used.
        if (GloData.m_bCloseSocket)
        {
            StaticValue.m_FriendPool.f_AddFriend(tFriendDT);
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf1 = new ccU3DEngine.CreateSocketBuf();
            cBuf1.f_Add(StaticValue.m_PlayerDT.m_iUserId);  // 请求方
            cBuf1.f_Add(tFriendDT.iUserId);
            byte[] bytes1 = cBuf1.f_GetBuf();
            f_SendBuf((int)SocketCommand.C2G_RequestAddFriend, bytes1);
        }
    }
    // 自动请求好友
    public void f_RequestAddFriend(int iUserId, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Same packet as the FriendDT overload, built from a user id; local mode does nothing.
        if (GloData.m_bCloseSocket)
        {
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf1 = new ccU3DEngine.CreateSocketBuf();
            cBuf1.f_Add(StaticValue.m_PlayerDT.m_iUserId);  // 请求方
            cBuf1.f_Add(iUserId);
            byte[] bytes1 = cBuf1.f_GetBuf();
            f_SendBuf((int)SocketCommand.C2G_RequestAddFriend, bytes1);
        }
    }
    //  接受好友请求
    public void f_AccpetAddFriend(int iFriendUserId, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // The handler gets 0 straight away, without waiting for any server reply.
        if (GloData.m_bCloseSocket)
        {
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf1 = new ccU3DEngine.CreateSocketBuf();
            cBuf1.f_Add(StaticValue.m_PlayerDT.m_iUserId);  // 请求方
            cBuf1.f_Add(iFriendUserId);
            byte[] bytes1 = cBuf1.f_GetBuf();
            f_SendBuf((int)SocketCommand.C2G_AddFriend, bytes1);
        }
        if (handler != null)
        {
            handler(0);
        }
    }
    // 删除好友
    public void f_DelFriend(int iFriendUserId, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // The friend is removed locally at once in both modes, and the handler gets 0 without
        // waiting.
        if (GloData.m_bCloseSocket)
        {
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf1 = new ccU3DEngine.CreateSocketBuf();
            cBuf1.f_Add(StaticValue.m_PlayerDT.m_iUserId);  // 请求方
            cBuf1.f_Add(iFriendUserId);
            byte[] bytes1 = cBuf1.f_GetBuf();
            f_SendBuf((int)SocketCommand.G2G_DeleteFriend, bytes1);
        }
        StaticValue.m_FriendPool.f_DelFriend(iFriendUserId);
        if (handler != null)
        {
            handler(0);
        }
    }
    // 查找好友
    public void f_FindFriend(int iUserId, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Local mode answers from the friend pool, possibly with null; online the answer comes
        // through On_CMsg_GTC_FindFriend.
        CallBack_FindFriend = handler;
        if (GloData.m_bCloseSocket)
        {
            FriendDT pFriendDT = StaticValue.m_FriendPool.f_Get(iUserId);
            On_CallBack_FindFriend(pFriendDT);
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
            cBuf.f_Add(iUserId);
            byte[] bytes = cBuf.f_GetBuf();

            int iSendNum = f_SendBuf((int)SocketCommand.CTG_FindPlayer, bytes);

        }
    }
    void On_CallBack_FindFriend(FriendDT tFriendDT)
    {
        if (CallBack_FindFriend != null)
        {
            CallBack_FindFriend(tFriendDT);
            CallBack_FindFriend = null;
        }
    }
    // 查看好友信息
    public void f_LookFriendInfor(int iUserId, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Cached data is reused when its stored update time lies within 1000 of Time.time, which
        // counts seconds since startup; for example, data stamped at 200 is reused until 1200.
        // Otherwise an info request is sent.
        CallBack_LookFriendInfor = handler;
        // 检测 时间 
        FriendDT pFriendDT = StaticValue.m_FriendPool.f_Get(iUserId);
        if (pFriendDT != null)
        {
            float dTime = UnityEngine.Time.time - pFriendDT.iUpdateTime;
            if (dTime < 1000f)
            {
                On_CallBack_LookFriendInfor(pFriendDT);
                return;
            }
        }

        if (GloData.m_bCloseSocket)
        {
            pFriendDT = StaticValue.m_FriendPool.f_Get(iUserId);
            On_CallBack_LookFriendInfor(pFriendDT);
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
            cBuf.f_Add(iUserId);
            byte[] bytes = cBuf.f_GetBuf();
            int iSendNum = f_SendBuf((int)SocketCommand.CTG_RequestPlayerInfo, bytes);

        }
    }
    void On_CallBack_LookFriendInfor(FriendDT tFriendDT)
    {
        // Writes the received data back into the friend pool before answering, but only while a
        // request is pending.
        if (CallBack_LookFriendInfor != null)
        {
            StaticValue.m_FriendPool.f_UpdateFriend(tFriendDT);
            CallBack_LookFriendInfor(tFriendDT);
            CallBack_LookFriendInfor = null;
        }
    }
    #endregion
    #region // { 天梯 

    // 请求更新天梯
    public void f_GetLadderList(ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Resets the reply counter and asks for opponents; online the ladder pool is emptied
        // first. Local mode answers 0 at once without clearing the handler.
        CallBack_LadderList = handler;
        m_iLoadMaxData = 0;
        if (GloData.m_bCloseSocket)
        {
            CallBack_LadderList(0);
        }
        else
        {
            // 清理天梯数据
            StaticValue.m_LadderPool.f_Clear();

            ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
            cBuf.f_Add(StaticValue.m_PlayerDT.m_iUserId); 
            byte[] bytes = cBuf.f_GetBuf();
            f_SendBuf((int)SocketCommand.CTG_RequestMatchingEnemy, bytes);
        }
    }

    void On_CallBack_LadderFriend(System.Object Obj)
    {
        // Counts every reply but loads only entries with a positive GUID, and fires the handler on
        // the eighth reply. For example, eight replies with three empty ones load five opponents
        // and then report 0. Replies after the eighth find the handler cleared.
        sRoleMainInfo tData = (sRoleMainInfo)Obj;
        m_iLoadMaxData++;
        if (tData.m_nRoleGUID > 0)
        {
            // 加载到数据
            StaticValue.m_LadderPool.f_Load(tData);

        }
        if (m_iLoadMaxData >= 8)
        {
            if (CallBack_LadderList != null)
            {

                CallBack_LadderList(0);
                CallBack_LadderList = null;
            }
        }
    }

    public void f_BattleLadderStart(int iUserId, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Sets the opponent id, then requests the attack followed by a 0. Local mode answers with
        // a built result naming map 100001 and OR_Succeed.
        m_iBattle3UserId = iUserId;
        CallBack_BattleLadderStart = handler;
        if (GloData.m_bCloseSocket)
        {
            stLadderRet m_stLadderRet;
            m_stLadderRet = new stLadderRet();
            m_stLadderRet.m_nEnemyOid = iUserId;
            m_stLadderRet.m_nMapId = 100001;
            m_stLadderRet.m_nResult = eMsgOperateResult.OR_Succeed;
            CallBack_BattleLadderStart(m_stLadderRet);
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
            cBuf.f_Add(iUserId);
            cBuf.f_Add(0);
            byte[] bytes = cBuf.f_GetBuf();
            int iSendNum = f_SendBuf((int)SocketCommand.CTG_RequestAttackEnemy, bytes);
        }
    }
    // 聊天通知符
    void On_CallBack_ChatSvrInfor(System.Object obj)
    {
        // The chat server address comes from the game server, and the login to it is deferred
        // through a coroutine on the main object.
        sChatSvrInfor stDataNode = (sChatSvrInfor)obj;
        MessageBox.DEBUG("连接聊天服务器 " + stDataNode.m_szIP + ":" + stDataNode.m_wPort);
        glo_Main.GetInstance().f_StartCoroutine(LoginChatSvr(stDataNode));
    }
     IEnumerator LoginChatSvr(sChatSvrInfor tsChatSvrInfor)
    {
        // Waits one second, then logs in to the chat server with the received address, port and
        // check string.
        yield return new WaitForSeconds(1);
        ChatSocket.GetInstance().f_Login(tsChatSvrInfor.m_szIP, tsChatSvrInfor.m_wPort, tsChatSvrInfor.m_strCheckString, null);
    }

    void On_CallBack_BattleLadderStart(System.Object obj)
    {
        stLadderRet tData = (stLadderRet)obj;
        if (CallBack_BattleLadderStart != null)
        {
            CallBack_BattleLadderStart(tData);
            CallBack_BattleLadderStart = null;
        }
    }

    public void f_BattleLadderEnd(int iUserId, int iResult, ccU3DEngine.ccCallback_Int2 handler, UnityEngine.Object pParent = null)
    {
        // Shares CallBack_BattleEnd with f_BattleEnd, so a ladder end and a tollgate end cannot
        // both be pending. The payload is the opponent id and the result; local mode answers (0,
        // 0, null).
        CallBack_BattleEnd = handler;
        if (GloData.m_bCloseSocket)
        {
            if (CallBack_BattleEnd != null)
            {
                CallBack_BattleEnd(0, 0, null);
            }
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf1 = new ccU3DEngine.CreateSocketBuf();
            cBuf1.f_Add(iUserId);
            cBuf1.f_Add(iResult);
            byte[] bytes1 = cBuf1.f_GetBuf();
            f_SendBuf((int)SocketCommand.CTG_AttackEnemyResult, bytes1);
        }
    }
    #endregion
    #region // 签名
    // 玩家签名
    public bool f_PlayerSign(string str, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Sends the signature together with the player's id; local mode answers 0 at once.
        CallBack_PlayerSign = handler;
        if (GloData.m_bCloseSocket)
        {
            CallBack_PlayerSign(0);
            return true;
        }

        NetMsgHead stNetMsgHead = new NetMsgHead();
        stNetMsgHead.byHostCmd = SocketCommand.MSG_CGameMsg;
        stNetMsgHead.byVar = 8;
        stNetMsgHead.wAssistantCmd = (ushort)SocketCommand.CTG_ChangeRoleSignature;
        stNetMsgHead.wLen = 0;
        stNetMsgHead.wTemp = 0;

        sChangeSign stResult = new sChangeSign();
        stResult.m_iUserId = StaticValue.m_PlayerDT.m_iUserId;
        stResult.m_strSign = str;

        int iSendNum = f_SendBuf(ref stNetMsgHead, stResult);
        return true;
    }
    void On_CallBack_PlayerSign(int iData)
    { 
        if (CallBack_PlayerSign != null)
        {
            CallBack_PlayerSign(iData);
            CallBack_PlayerSign = null;
        }
    }
    // 查看玩家签名
    public bool f_LookFriendSign(int iUserId, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Sends even in local mode; the reply's signature text is passed to the handler.
        CallBack_LookFriendSign = handler;

        ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
        cBuf.f_Add(iUserId);
        byte[] bytes = cBuf.f_GetBuf();
        int iSendNum = f_SendBuf((int)SocketCommand.CTG_RequestRoleSignature, bytes);

        return true;
    }
    void On_CallBack_LookFriendSign(System.Object Obj)
    {
        sSignature tRet = (sSignature)Obj;
        if (CallBack_LookFriendSign != null)
        {
            CallBack_LookFriendSign(tRet.cSignature);
            CallBack_LookFriendSign = null;
        }
    }
    #endregion
    #region // 保存新手指导步骤
    public bool f_SaveStudyStep(int iStep, UnityEngine.Object pParent = null)
    {
        // Saves the tutorial step locally first, then queues it for the server.
        PlayerTools.f_SaveStudyStep(iStep);
        ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
        cBuf.f_Add(iStep);
        byte[] bytes = cBuf.f_GetBuf();
        int iSendNum = f_SendBuf((int)SocketCommand.CTG_ChangeRoleNewBieGuide, bytes);
        return true;
    }

    #endregion

    // 创建帐号
    public void f_CreateAccount(string strName, string strPwd, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Opens its own connection for registration, with CreateAccountCallBack receiving the
        // connect result. A failed connect is reported to the handler by ConnectFail with
        // OR_Error_ServerOffLine.
        CallBack_AccountCreate = handler;
        _strRegName = strName;
        _strRegPwd = strPwd;
        MessageBox.DEBUG("创建帐号连接....");
        InitSocket(new ccU3DEngine.ccCallback(CreateAccountCallBack), false, 10000); ;
    }

    void CreateAccountCallBack(System.Object oData)
    {
        // On success this starts the per-frame work and registers listeners but leaves the state
        // at Connecting; it then marks first registration and sends the create request
        // immediately.
        bool bSuc = (bool)oData;
        if (bSuc)
        {
            m_bRunThread = true;
            InitMessage();

            NetMsgHead stNetMsgHead = new NetMsgHead();
            stNetMsgHead.byHostCmd = SocketCommand.MSG_CGameMsg;
            stNetMsgHead.byVar = 8;
            stNetMsgHead.wAssistantCmd = (ushort)SocketCommand.CTG_AccountCreate;
            stNetMsgHead.wLen = 0;
            stNetMsgHead.wTemp = 0;

            PlayerTools.f_SetFirstReg();

            CMsg_CTG_AccountCreate stAccountCreate = new CMsg_CTG_AccountCreate();
            stAccountCreate.m_strAccount = _strRegName;
            stAccountCreate.m_strPassword = _strRegPwd;

            int iPackageSize = f_SendBuf2Force(ref stNetMsgHead, stAccountCreate);
        }
        else
        {
            m_bSendConnectEro = true;
        }
    }

    void On_AccountCreate(System.Object Obj)
    {
        // The handler receives the raw result and is cleared. Any non-zero result closes the link
        // and sets LoginEro, which keeps TestSocket from reconnecting.
        CMsg_AccountCreateRelt mastData = (CMsg_AccountCreateRelt)Obj;
        if (CallBack_AccountCreate != null)
        {
            CallBack_AccountCreate(mastData.m_result);
            CallBack_AccountCreate = null;

            if (mastData.m_result != 0)
            {
                f_Close();
                _EM_SocketStatic = EM_SocketStatic.LoginEro;
            }
        }
    }

    // 改变姓名
    public void f_ChangeRoleName(string strRoleName, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // The new name is stored locally before the server answers. The request reuses the
        // account-create reply struct, with its account field holding the name and its result
        // field holding the user id.
        CallBack_ChangeRoleName = handler;
        NetMsgHead stNetMsgHead = new NetMsgHead();
        stNetMsgHead.byHostCmd = SocketCommand.MSG_CGameMsg;
        stNetMsgHead.byVar = 8;
        stNetMsgHead.wAssistantCmd = (ushort)SocketCommand.CTG_ChangeRoleName;
        stNetMsgHead.wLen = 0;
        stNetMsgHead.wTemp = 0;

        StaticValue.m_PlayerDT.m_strName = strRoleName;

        CMsg_AccountCreateRelt stResult = new CMsg_AccountCreateRelt();
        stResult.m_strAccount = strRoleName;
        stResult.m_result = StaticValue.m_PlayerDT.m_iUserId;

        int iSendNum = f_SendBuf(ref stNetMsgHead, stResult);
    }

    void On_CallBack_ChangeRoleName(int iRet)
    {
        if (CallBack_ChangeRoleName != null)
        {
            CallBack_ChangeRoleName(iRet);
            CallBack_ChangeRoleName = null;
        }
    }
    // 获取随机名字
    public void f_RequestRandName(ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Local mode answers true; online the name string from the reply is passed on.
        CallBack_RequestRandName = handler;
        if (GloData.m_bCloseSocket)
        {
            CallBack_RequestRandName(true);
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
            byte[] bytes = cBuf.f_GetBuf();
            int iSendNum = f_SendBuf((int)SocketCommand.CTG_RequestRandName, bytes);
        }
    }

    void On_CallBack_RequestRandName(System.Object Obj)
    {
        if (Obj == null)
            return;
        sRandName tRet = (sRandName)Obj;
        if (CallBack_RequestRandName != null)
        {
            CallBack_RequestRandName(tRet.m_szRoleName);
            CallBack_RequestRandName = null;
        }
    }

    // 领取签到奖励
    public void f_RequestSignAward(ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Local mode answers true; online the sign-award operation result answers the handler.
        CallBack_RequestSignAward = handler;
        if (GloData.m_bCloseSocket)
        {
            if (CallBack_RequestSignAward != null)
            {
                CallBack_RequestSignAward(true);
            }
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
            byte[] bytes = cBuf.f_GetBuf();
            int iSendNum = f_SendBuf((int)SocketCommand.CTG_RequestSignAward, bytes);
        }
    }

    // 活动状态获取
    public void f_ActivityState(ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Sends even in local mode; the reply is turned into activity entries.
        CallBack_ActivityState = handler;
        ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
        byte[] bytes = cBuf.f_GetBuf();
        int iSendNum = f_SendBuf((int)SocketCommand.CTG_RequestActivityTollgate, bytes);


    }
    void On_CallBack_ActivityState(int iData1, int iNum, System.Collections.ArrayList aData)
    {
        // Turns each entry into a StatePoolDT: value1 is the activity id, value2 the remaining
        // time and value3 the time count, and every entry is marked complete. Each id must exist
        // in the activity table, because its Race is read. A reply with no pending handler is
        // ignored.
        List<StatePoolDT> aStatePoolDT = new List<StatePoolDT>();

        if (CallBack_ActivityState != null)
        {
            for (int i = 0; i < iNum; i++)
            {
                basicNode2 tData = (basicNode2)aData[i];

                StatePoolDT tStatePoolDT = new StatePoolDT();
                tStatePoolDT.m_StateDT = glo_Main.GetInstance().m_SC_Pool.m_ActivitySC.f_Get(tData.value1);
                tStatePoolDT.iComplete = 1;
                if (tStatePoolDT.m_StateDT == null)
                {
                    Debug.Log("" + tStatePoolDT.m_StateDT);
                }
                tStatePoolDT.iRace = tStatePoolDT.m_StateDT.Race;
                tStatePoolDT.iStateId = tData.value1;
                tStatePoolDT.iSurplusTime = tData.value2;
                tStatePoolDT.iTimeCount = tData.value3;

                aStatePoolDT.Add(tStatePoolDT);

            }

            CallBack_ActivityState(aStatePoolDT);
            CallBack_ActivityState = null;
        }
    }

    // 请求好友
    public bool f_HelpMonster ()
    {
        // Asks for friends' helper heroes; local mode passes an empty batch to the help pool.
        MessageBox.DEBUG("请求玩家好友的英雄 ");
        if (GloData.m_bCloseSocket)
        {
            StaticValue.m_HelpMonsterPool.f_AddHelpHero(0, null);
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf(); 
            byte[] bytes = cBuf.f_GetBuf();
            int iSendNum = f_SendBuf((int)SocketCommand.GTC_RequestFriendHeroData, bytes);
        }
        return true;
    }
    #region// { 帮会
    // 查找帮会
    public void f_FindUnion (int iUnionId, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Stores the handler and sends the guild id. The guild data reply fills m_FindUnionDT, and
        // the find result then delivers it.
        CallBack_FindUnion = handler;
        ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
        cBuf.f_Add(iUnionId);
        byte[] bytes = cBuf.f_GetBuf();
        int iSendNum = f_SendBuf((int)SocketCommand.CTG_RequestFindGuild, bytes);
    }

    void On_CMsg_GTC_GuildData(System.Object Obj)
    {
        // Converts guild data into a UnionDT, leaving the creator nick, power and member count
        // empty. While a search is pending it is only stored for the find result; otherwise it is
        // saved as the player's own guild.
        if (Obj == null)
            return;
        sGuild stData = (sGuild)Obj;
        UnionDT pUnionDT = new UnionDT();
        pUnionDT.iId = stData.m_id;
        pUnionDT.iCreateUserId = stData.m_owner_id;
        pUnionDT.iExp = stData.m_exp;
        pUnionDT.iHp = stData.m_hp;
        pUnionDT.iLogo = stData.m_logo_id;
        pUnionDT.iLv = stData.m_level;
        pUnionDT.strReadme = stData.m_announcement;
        pUnionDT.strName = stData.m_name;
        pUnionDT.strCreateUserNick = string.Empty;
        pUnionDT.iPower = 0;
        pUnionDT.iUserCount = 0;
        m_FindUnionDT = pUnionDT;
        if (CallBack_FindUnion != null)
        {
            On_CallBack_RecvFindUnionData(pUnionDT);
        }
        else
        {
            // 请求成功
            UnionPool.GetInstance().CallBack_SaveMyUnion(pUnionDT);
        }
    }

    void On_CallBack_RecvFindUnionData(UnionDT tUnionDT)
    {
        m_FindUnionDT = tUnionDT;
    }

    void On_CallBack_FindUnionResult(System.Object Obj)
    {
        // Attaches the result code to the stored guild and delivers it as a one-item list.
        if (CallBack_FindUnion != null)
        {
            m_FindUnionDT.m_iTmpResult = (int)Obj;
            List<UnionDT> tList = new List<UnionDT>();
            tList.Add(m_FindUnionDT);
            CallBack_FindUnion(tList);
            CallBack_FindUnion = null;
        }
    }

    public void f_RequestGuildMember(UnityEngine.Object pParent = null)
    {
        // Requests member data with an empty body; the replies go straight to the guild pool.
        ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
        byte[] bytes = cBuf.f_GetBuf();
        int iSendNum = f_SendBuf((int)SocketCommand.GTC_GuildMemberData, bytes);
    }

    void On_CallBack_GTC_GuildMemberData(int iData1, int iNum, System.Collections.ArrayList aData)
    {
        UnionPool.GetInstance().On_CallBack_GTC_GuildMemberData(iData1, iNum, aData);
    }

    public void f_RequestCreateGuild(string strName, int iLogoID, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Sends the creation request with the user id, logo and name. The result is attached to
        // m_FindUnionDT and passed to the guild pool, so guild data must already be stored when it
        // arrives.
        NetMsgHead stNetMsgHead = new NetMsgHead();
        stNetMsgHead.byHostCmd = SocketCommand.MSG_CGameMsg;
        stNetMsgHead.byVar = 8;
        stNetMsgHead.wAssistantCmd = (ushort)SocketCommand.CTG_RequestCreateGuild;
        stNetMsgHead.wLen = 0;
        stNetMsgHead.wTemp = 0;
        stCreateGuild stResult = new stCreateGuild();
        stResult.m_iUserid = StaticValue.m_PlayerDT.m_iUserId;
        stResult.m_iLogoId = iLogoID;
        stResult.m_name = strName;

        int iSendNum = f_SendBuf(ref stNetMsgHead, stResult);
    }

    void On_CallBack_CTG_RequestCreateGuild(System.Object Obj)
    {
        m_FindUnionDT.m_iTmpResult = (int)Obj;
        UnionPool.GetInstance().On_CallBack_CreateUnion(m_FindUnionDT);
    }

    public void f_RequestUnCreateGuild(int iUnionId, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Sends the user id and guild id; the result goes to the guild pool, and the handler is
        // not stored.
        ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
        cBuf.f_Add(StaticValue.m_PlayerDT.m_iUserId);
        cBuf.f_Add(iUnionId);
        byte[] bytes = cBuf.f_GetBuf();
        int iSendNum = f_SendBuf((int)SocketCommand.CTG_RequestDeleteGuild, bytes);
    }

    void On_CallBack_CTG_RequestUnCreateGuild(System.Object Obj)
    {
        UnionPool.GetInstance().On_CallBack_UnCreateUnion(Obj);
    }

    // 请求 加入帮会
    public void f_MyRequestJionUnion(int iUnionId, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {

        // Guild change packets share one six-int layout: requester, guild, operation, target user,
        // value, 0. For an application both the target and the value are 0.
        CallBack_MyRequestJionUnion = handler;
        ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
        cBuf.f_Add(StaticValue.m_PlayerDT.m_iUserId);
        cBuf.f_Add(iUnionId);
        cBuf.f_Add( (int)eMsgOperateType.OT_GuildApply);
        cBuf.f_Add(0);
        cBuf.f_Add(0);
        cBuf.f_Add(0);
        byte[] bytes = cBuf.f_GetBuf();
        // 发送数据
        int iSendNum = f_SendBuf((int)SocketCommand.CTG_RequestChangeGuild, bytes);

    }
    // 设置成员
    public void f_GuildAddMember (int iUnionId, int iUserId, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Same six-int layout, with the add-member operation and the invited user as the target.
        CallBack_GuildAddMember = handler;
        ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf(); 
        cBuf.f_Add(StaticValue.m_PlayerDT.m_iUserId);
        cBuf.f_Add(iUnionId);
        cBuf.f_Add((int)eMsgOperateType.OT_GuildAddMember);
        cBuf.f_Add(iUserId);
        cBuf.f_Add(0);
        cBuf.f_Add(0);
        byte[] bytes = cBuf.f_GetBuf();
        int iSendNum = f_SendBuf((int)SocketCommand.CTG_RequestChangeGuild, bytes);
    }
    public void f_GuildDeleteMember(int iUnionId, int iUserId, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Same six-int layout, with the delete-member operation and the removed user as the
        // target.
        CallBack_GuildDeleteMember = handler;
        ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
        cBuf.f_Add(StaticValue.m_PlayerDT.m_iUserId);
        cBuf.f_Add(iUnionId);
        cBuf.f_Add((int)eMsgOperateType.OT_GuildDeleteMember);
        cBuf.f_Add(iUserId);
        cBuf.f_Add(0);
        cBuf.f_Add(0);
        byte[] bytes = cBuf.f_GetBuf();
        int iSendNum = f_SendBuf((int)SocketCommand.CTG_RequestChangeGuild, bytes);
    }
    public void f_GuildSetMemberPower(int iUnionId, int iUserId, int iPower, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Same six-int layout, with the new power carried in the value field.
        CallBack_GuildSetMemberPower = handler;
        ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
        cBuf.f_Add(StaticValue.m_PlayerDT.m_iUserId);
        cBuf.f_Add(iUnionId);
        cBuf.f_Add((int)eMsgOperateType.OT_ChangeGuildMemberPowers);
        cBuf.f_Add(iUserId);
        cBuf.f_Add(iPower);
        cBuf.f_Add(0);
        byte[] bytes = cBuf.f_GetBuf();
        int iSendNum = f_SendBuf((int)SocketCommand.CTG_RequestChangeGuild, bytes);
    }

    void On_CallBack_CTG_RequestChangeGuild(int iType, System.Object Obj)
    {
        // Routes a guild change result by operation to its handler. These handlers are not
        // cleared, so a later result of the same kind calls them again.
        switch (iType)
        {
            case (int)eMsgOperateType.OT_ChangeGuildMemberPowers:
                if (CallBack_GuildSetMemberPower != null)
                {
                    CallBack_GuildSetMemberPower(Obj);
                }
                break;
            case (int)eMsgOperateType.OT_GuildDeleteMember:
                if (CallBack_GuildDeleteMember != null)
                {
                    CallBack_GuildDeleteMember(Obj);
                }
                break;
            case (int)eMsgOperateType.OT_GuildAddMember:
                if (CallBack_GuildAddMember != null)
                {
                    CallBack_GuildAddMember(Obj);
                }
                break;
            case (int)eMsgOperateType.OT_GuildApply:
                if (CallBack_MyRequestJionUnion != null)
                {
                    CallBack_MyRequestJionUnion(Obj);
                }
                break;
        }
    }

    // 修改帮会公告
    public void f_NoticeUnion(int iUnionId, string ppSQL, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Sends the notice text together with the user id and guild id; the announcement operation
        // result is passed on.
        CallBack_NoticeUnion = handler;
        NetMsgHead stNetMsgHead = new NetMsgHead();
        stNetMsgHead.byHostCmd = SocketCommand.MSG_CGameMsg;
        stNetMsgHead.byVar = 8;
        stNetMsgHead.wAssistantCmd = (ushort)SocketCommand.CTG_RequestChangeGuildAnnouncement;
        stNetMsgHead.wLen = 0;
        stNetMsgHead.wTemp = 0;
        stChangeNotice stResult = new stChangeNotice();
        stResult.m_iUserid = StaticValue.m_PlayerDT.m_iUserId;
        stResult.m_iUnionId = iUnionId;
        stResult.strNotice = ppSQL;
        int iSendNum = f_SendBuf(ref stNetMsgHead, stResult);
    }
    void On_CallBack_CTG_NoticeUnion(System.Object Obj)
    {
        if (CallBack_NoticeUnion != null)
        {
            CallBack_NoticeUnion(Obj);
            CallBack_NoticeUnion = null;
        }
    }

    // 获取帮会列表信息
    public void f_GetUnionList(ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        CallBack_GetUnionList = handler;
        ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
        byte[] bytes = cBuf.f_GetBuf();
        int iSendNum = f_SendBuf((int)SocketCommand.CTG_RequestFindGuildList, bytes);
    }
    void On_CallBack_FindGuildList(int iData1, int iNum, System.Collections.ArrayList aData)
    {
        // Each list entry fills only the id, logo, level and name; the remaining fields are zero
        // or empty.
        if (CallBack_GetUnionList != null)
        {
            List<UnionDT> pList = new List<UnionDT>();
            for (int i = 0; i < iNum; i++)
            {
                sGuildListData tData = (sGuildListData)aData[i];

                UnionDT pUnionDT = new UnionDT();
                pUnionDT.iId = tData.m_id;
                pUnionDT.iCreateUserId = 0;
                pUnionDT.iExp = 0;
                pUnionDT.iHp = 0;
                pUnionDT.iLogo = tData.m_iLogo;
                pUnionDT.iLv = tData.m_level;
                pUnionDT.strReadme = string.Empty;
                pUnionDT.strName = tData.m_name;
                pUnionDT.strCreateUserNick = string.Empty;
                pUnionDT.iPower = 0;
                pUnionDT.iUserCount = 0;
                pList.Add(pUnionDT);
            }
            CallBack_GetUnionList(pList);
            CallBack_GetUnionList = null;
        }
    }
    #endregion 
    #region //{ 聊天物品领取
    public void f_RequestChatAward(int iMsgKeyId,int iSenderId, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Local mode answers OR_Error_AccountOnline at once; online the message key and the sender
        // id are sent.
        CallBack_RequestChatAward = handler;
        if (GloData.m_bCloseSocket)
        {
            CallBack_RequestChatAward(eMsgOperateResult.OR_Error_AccountOnline);
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
            cBuf.f_Add(iMsgKeyId);
            cBuf.f_Add(iSenderId);
            byte[] bytes = cBuf.f_GetBuf();
            f_SendBuf((int)SocketCommand.CTG_RequestChatAward, bytes);
        }
    }
    #endregion

    #region //{ 商店折扣
    public void f_RequestShopDiscount(ccU3DEngine.ccCallback_Int2 handler, UnityEngine.Object pParent = null)
    {
        // Local mode answers (0, 0, null); online the reply passes the entry count and the list.
        CallBack_RequestShopDiscount = handler;
        if (GloData.m_bCloseSocket)
        {
            CallBack_RequestShopDiscount(0, 0, null);
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
            byte[] bytes = cBuf.f_GetBuf();
            f_SendBuf((int)SocketCommand.CTG_RequestShopDiscount, bytes);
        } 
    }
    void On_CallBack_ShopDiscountList(int iData1, int iNum, System.Collections.ArrayList aData)
    {
        if (CallBack_RequestShopDiscount != null)
        {
            CallBack_RequestShopDiscount(0, iNum, aData);
            CallBack_RequestShopDiscount = null;
        }
    }
    #endregion


    // 各种状态模块
    #region // Ping
    public void f_Ping()
    {
        // Sends a ping with an empty body through the immediate send, so it goes out even while
        // the queue is held. The reply refreshes the server time.
        ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
        byte[] bytes = cBuf.f_GetBuf();
        int iSendNum = f_SendBuf2Force((int)SocketCommand.PING, bytes);
    }

    void On_Ping(System.Object Obj)
    {
        if (Obj == null)
            return;
        basicNode1 pData = (basicNode1)Obj;
        // Ping replies carry the server time, and storing it also restarts TestSocket's silence
        // check.
        UpdateServerTime(pData.value1);
    }

    void UpdateServerTime(int iTime)
    {
        // Stores the server time together with the local moment it was received; f_GetServerTime
        // extrapolates from this pair.
        StaticValue.m_iNewServerTime = iTime;
        m_fLastTime = System.DateTime.Now;
    }

    // 获取新时间
    public int f_GetServerTime()
    {
        // 计算 时间差

        TimeSpan span = System.DateTime.Now - m_fLastTime;
        // Adds the whole seconds elapsed since the last update; for example, server time 5000
        // received 7.6 seconds ago gives 5007.
        int iSecond = (int)span.TotalSeconds;

        return StaticValue.m_iNewServerTime + iSecond;
    }
    #endregion

    // 充值发送
    public void f_Request_Pay (int iId, ccU3DEngine.ccCallback handler, UnityEngine.Object pParent = null)
    {
        // Local mode reports OR_Error_AccountOnline without storing the handler. Online the id is
        // sent immediately, and value1 of the reply goes to the handler.
        if(GloData.m_bCloseSocket)
        {
            if (handler != null)
            {
                handler(eMsgOperateResult.OR_Error_AccountOnline);
            }
            return;
        }
        CallBack_Pay = handler;
        ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
        cBuf.f_Add(iId);
        byte[] bytes = cBuf.f_GetBuf();
        int iSendNum = f_SendBuf2Force((int)SocketCommand.CTG_RequestCommitPay, bytes);
    }

    void On_CallBack_Pay(System.Object Obj)
    {
        if (Obj == null)
            return;
        if (CallBack_Pay != null)
        {
            basicNode1 pData = (basicNode1)Obj;
            CallBack_Pay(pData.value1);
            CallBack_Pay = null;
        }
    }

    // 充值记录列表
    public void f_RequestPayList(ccU3DEngine.ccCallback_Int2 handler, UnityEngine.Object pParent = null)
    {
        // Local mode answers (0, 0, null); online the reply passes the count and the list.
        CallBack_PayList = handler;
        if (GloData.m_bCloseSocket)
        {
            CallBack_PayList(0, 0, null);
        }
        else
        {
            ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
            byte[] bytes = cBuf.f_GetBuf();
            f_SendBuf((int)SocketCommand.CTG_RequestPayRecords, bytes);
        }
    }
    void On_CallBack_PayList(int iData1, int iNum, System.Collections.ArrayList aData)
    {
        if (CallBack_PayList != null)
        {
            CallBack_PayList(0, iNum, aData);
            CallBack_PayList = null;
        }
    }


    #region // { 隐私数据保存
    public void f_SaveCatchData()
    {
        // Sends the player's two client cache values in order; local mode skips this.
        if(GloData.m_bCloseSocket)
        {return;}
        ccU3DEngine.CreateSocketBuf cBuf = new ccU3DEngine.CreateSocketBuf();
        cBuf.f_Add(StaticValue.m_PlayerDT.m_nClientCache1);
        cBuf.f_Add(StaticValue.m_PlayerDT.m_nClientCache2);
        byte[] bytes = cBuf.f_GetBuf();
        f_SendBuf((int)SocketCommand.CTG_ChangeRoleClientCache, bytes);
    }
    #endregion
}
