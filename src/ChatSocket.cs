/*
 * Manages the chat server connection and the messages that arrive on it or are sent through it.
 * f_Login resets and connects the shared chat socket with f_Router as the receive callback,
 * registers two handlers in the socket message pool and sends a login packet. f_Router copies each
 * received body and queues header and body in two parallel queues. f_Update, driven from outside,
 * takes at most one packet per call and dispatches it to the registered handlers; chat notices are
 * parsed into a MsgDT and saved to the mail pool. When GloData.m_bCloseSocket is set, login, send
 * and delete skip the network and report success locally.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ccU3DEngine;

public class ChatSocket
{
    SocketState m_SocketState = new SocketState();
    ccU3DEngine.ccSocketMessagePool m_GMSocketMessagePool = new ccU3DEngine.ccSocketMessagePool();
    ccU3DEngine.ccMessagePoolV2 m_MessagePool = new ccU3DEngine.ccMessagePoolV2();
    public int iStatic;
    private int m_iId;

    /// <summary>
    /// m_aRecvHead and m_aRecvBody are parallel queues: the nth header belongs to the nth body, so
    /// both are always enqueued together in f_Router and dequeued together in f_Update.
    /// </summary>
    Queue m_aRecvHead = new Queue();
    Queue m_aRecvBody = new Queue();

    /// <summary>
    /// Set to true only after a successful Connect in f_Login; f_Update drains the receive queues
    /// only while it is true.
    /// </summary>
    private bool m_bRunThread;//登陆中 控制线程 用于防止多次连接.

    public ChatSocket()
	{
        m_bRunThread = false;
	}

    static ChatSocket _Instance = null;
    /// <summary>
    /// Created lazily on first call, but the constructor is public, so other instances can still be
    /// made with new.
    /// </summary>
    public static ChatSocket GetInstance()
    {
        if (_Instance == null)
        {
            _Instance = new ChatSocket();
        }
        return _Instance;
    }

    public void f_Close()
    {
        StaticValue.m_ChatSocket.Close();
    }

    ccU3DEngine.ccCallback m_func;
    /// <summary>
    /// Returns true in close-socket mode, after invoking func with true, or after a successful
    /// connect; returns false when Connect fails. On the connected path func is only stored here,
    /// not called.
    /// </summary>
    public bool f_Login(string strIP, int iPort, string strCheckCode, ccU3DEngine.ccCallback func)
    {
        m_iId = ccMath.f_CreateKeyId();
        m_func = func;
        if (GloData.m_bCloseSocket)
        {
            m_func(true);
            return true;
        }

        // Resets the shared socket before reconnecting, so a repeated login starts from a closed
        // connection.
        f_Close();
        MessageBox.DEBUG("连接聊天服...");

        // f_Router becomes the receive callback; 10*1000 = 10000 is the value passed as the
        // timeout argument.
        if (false == StaticValue.m_ChatSocket.Connect(strIP, iPort, f_Router, false, null, 10*1000))
        {
            StaticValue.m_ChatSocket.Close();

            MessageBox.DEBUG("连接服务器失败");

            return false;
        }
        m_bRunThread = true;
        this.InitMessage();
        //发送登陆密钥
        SendLogin(strCheckCode);

        return true;
    }

    void SendLogin(string strCheckCode)
    {
        NetMsgHead stNetMsgHead = new NetMsgHead();
        stNetMsgHead.byHostCmd = (byte)SocketCommand.MSG_CGameMsg;
        stNetMsgHead.byVar = (byte)Bus_SystemID.SYSTEM_ID_Chat;
        stNetMsgHead.wAssistantCmd = (ushort)SocketCommand.c2c_EnterChatSvr;
        stNetMsgHead.wLen = 0;
        stNetMsgHead.wTemp = 0;

        sLoginChatSvr p = new sLoginChatSvr();
        p.m_iUserId = StaticValue.m_PlayerDT.m_iUserId;
        p.m_strCheckString = strCheckCode;
        int iResult = StaticValue.m_ChatSocket.f_SendBuf(ref stNetMsgHead, p);
    }

    /// <summary>
    /// The command number is converted with ToString and used as the listener key in
    /// m_GMSocketMessagePool.
    /// </summary>
    private void f_AddListener(Int32 tSocketCommand, SockBaseDT tSockBaseDT, ccCallback handler, UnityEngine.Object pParent, Int32 iHaveNum = 0)
    {
        m_GMSocketMessagePool.f_AddListener(tSocketCommand.ToString(), tSockBaseDT, handler, pParent, iHaveNum);
    }
    private void f_AddListener_Int2(Int32 tSocketCommand, SockBaseDT tSockBaseDT, ccU3DEngine.ccCallback_Int2 handler, UnityEngine.Object pParent)
    {
        m_GMSocketMessagePool.f_AddListener_Int2(tSocketCommand.ToString(), tSockBaseDT, handler, pParent);
    }
    private void f_AddListener_EndString(Int32 tSocketCommand, SockBaseDT tSockBaseDT, ccCallback_EndString handler, UnityEngine.Object pParent)
    {
        m_GMSocketMessagePool.f_AddListenerEndString(tSocketCommand.ToString(), tSockBaseDT, handler, pParent);
    }
    private void f_RemoveListener(SocketCommand tSocketCommand, ccCallback handler, UnityEngine.Object pParent)
    {
        m_GMSocketMessagePool.f_RemoveListener(tSocketCommand.ToString(), handler, pParent);
    }

    /// <summary>
    /// A negative iResult is logged and the packet is dropped. Exactly iBodyLen bytes are copied
    /// into a new array, so the queued body does not share the socket's buffer. Array.Copy throws
    /// if bytes is shorter than iBodyLen.
    /// </summary>
    public void f_Router(int iResult, PackHead stHead, byte[] bytes, NetMsgHead NetMsgHead, ushort wTemp)
    {
        if (iResult < 0)
        {
            Debug.Log("聊天接收数据错误 " + iResult);
            return;
        }
        byte[] B = new byte[stHead.iBodyLen];
        Array.Copy(bytes, B, stHead.iBodyLen);
        string strHead = "聊天接收 - 类型:" + stHead.iPackType + " 长度:" + stHead.iBodyLen + "-" + stHead.iRecvUserID + "-" + stHead.iTemp + "-" + stHead.iTemp1 + "-" + stHead.iTemp2;
        f_Printf(strHead, B);
        m_aRecvHead.Enqueue(stHead);
        m_aRecvBody.Enqueue(B);
    }

    /// <summary>
    /// Reads the body as consecutive 4-byte integers in machine byte order; trailing bytes past the
    /// last multiple of four are not printed. For example, a 10-byte body prints two integers and
    /// skips the last 2 bytes.
    /// </summary>
    public void f_Printf(string strHead, byte[] bytes)
    {
        string strRe = strHead + " >>>>> ";
        int len = bytes.Length / 4;
        for (int i = 0; i < len; i++)
        {
            int a = BitConverter.ToInt32(bytes, i * 4);
            strRe += string.Format(" {0} ", a);
        }
        strRe += " >>> ";
        Debug.Log(strRe);
    }

    /// <summary>
    /// If a GM socket exists and its test fails, the method returns before both dispatch and
    /// m_MessagePool.f_Update.
    /// </summary>
    public void f_Update()
    {
        if (null != StaticValue.m_GMSocket && false == StaticValue.m_GMSocket.f_TestSocket())
        {
            return;
        }
        if(m_bRunThread)
        {
            //解包线程只在这里调用
            if (m_aRecvHead.Count == 0)
            {
                // This return also skips m_MessagePool.f_Update below, so while m_bRunThread is
                // true that pool is only updated on calls that dispatch a packet.
                return;
            }
            PackHead stHead = (PackHead)m_aRecvHead.Dequeue();
            byte[] bytes = (byte[])m_aRecvBody.Dequeue();
            string strShow = "聊天2接收 - 类型:" + stHead.iPackType + " 长度:" + stHead.iBodyLen + "-" + stHead.iRecvUserID + "-" + stHead.iTemp + "-" + stHead.iTemp1 + "-" + stHead.iTemp2;
            MessageBox.DEBUG(strShow);

            this.DoRouter(stHead, bytes, 0);

            MessageBox.DEBUG(strShow + "OK");
        }
        m_MessagePool.f_Update();
    }

    private int DoRouter(PackHead stHead, byte[] bytes, Int32 iPos)
    {
        return m_GMSocketMessagePool.f_Router(stHead, bytes, iPos);
    }

    /// <summary>
    /// In close-socket mode no listeners are registered. The notice listener uses the EndString
    /// variant, so its handler also receives the trailing string of the packet.
    /// </summary>
    private void InitMessage()
    {
        if (GloData.m_bCloseSocket)
        {
            return;
        }
        this.f_AddListener(SocketCommand.c2c_EnterChatSvrRelt, new stEnterChatSvrRelt(), On_LoginRet, null);
        this.f_AddListener_EndString(SocketCommand.CHAT_Notice, new sMSG_CChatMsg(), On_RecvChatMsg, null);
    }

    /// <summary>
    /// Leaves m_GMSocketMessagePool null, so no listener registration or dispatch may follow this
    /// call.
    /// </summary>
    private void UnInitMessage()
    {
        m_GMSocketMessagePool.f_Clear();
        m_GMSocketMessagePool = null;
    }

    /// <summary>
    /// iStatic keeps the last login result; 0 means success.
    /// </summary>
    void On_LoginRet(object Obj)
    {
        stEnterChatSvrRelt pMsg = (stEnterChatSvrRelt)Obj;
        iStatic = pMsg.iResult;
        if (pMsg.iResult == 0)
        {
            MessageBox.DEBUG("登陆聊天服务器成功");
        }
        else
        {
            MessageBox.DEBUG("登陆聊天服务器失败");
        }
    }

    /// <summary>
    /// ppSQL is split on "#". For type_item 1 it must be "name#title#msg"; otherwise it is split on
    /// "#99#" first, e.g. "Ann#Hi#hello#99#x" gives the object "x" and "Ann#Hi#hello". A text that
    /// yields other than three "#" parts is logged and dropped.
    /// </summary>
    void On_RecvChatMsg(object Obj, string ppSQL)
    {
        sMSG_CChatMsg sMsg = (sMSG_CChatMsg)Obj;
        MsgDT tt = new MsgDT();
        tt.Id = sMsg.id;
        tt.iMsgType = sMsg.type;
        tt.iTeamLeaderNpcId = sMsg.sender_first_hero_id;
        tt.m_iUserId = sMsg.sender_id;
        tt.priority = sMsg.priority;
        tt.iSendTime = sMsg.sender_time;

        tt.type_item = sMsg.type_item;
        tt.iLv = sMsg.iLv;

        if (tt.type_item == 1)
        {
            //消息体在这里
            string[] aNames = ccMath.f_String2ArrayString(ppSQL, "#");
            if (aNames.Length == 3)
            {
                tt.strName = aNames[0];
                tt.strTitle = aNames[1];
                tt.strMsg = aNames[2];
                tt.strMsgObj = string.Empty;

            }
            else
            {
                MessageBox.DEBUG(tt.Id + " 信息体错误直接丢弃 " + ppSQL);
                return;
            }
        }
        else
        {
            string[] aNames = ccMath.f_String2ArrayString(ppSQL, "#99#");
            tt.strMsgObj = aNames[1];

            string[] aTT = ccMath.f_String2ArrayString(aNames[0], "#");
            if (aTT.Length == 3)
            {
                tt.strName = aTT[0];
                tt.strTitle = aTT[1];
                tt.strMsg = aTT[2];
            }
            else
            {
                MessageBox.DEBUG(tt.Id + " 信息体错误直接丢弃 " + ppSQL);
                return;
            }
        }

        // Type 1 becomes iType 1 and its title is replaced with one built from the sender name.
        // Type 6 leaves iType at its MsgDT default; every other type becomes 2.
        if (sMsg.type == 1)
        {
            //发给个人 私聊的时候
            tt.iType = 1;
            tt.strTitle = string.Format("来自{0}的邮件", tt.strName);
        }
        else if(sMsg.type == 3)
        {
            //系统信息
            tt.iType = 2;
        }
        else if (sMsg.type == 6)
        {
            //战报
        }
        else
        {
            //其余类型做公告
            tt.iType = 2;
        }
        if (tt.m_iUserId == 999)
        {
            tt.iTeamLeaderNpcId = 1000;
        }
        StaticValue.m_MailPool.f_SaveNewMsg(tt);
        
    }

    /// <summary>
    /// Static, so a later send replaces the stored handler. It is invoked and cleared synchronously
    /// by On_CallBack_SendChatMsg.
    /// </summary>
    static ccCallback CallBack_SendChatMsg;

    /// <summary>
    /// The handler gets 0 right after the send call, without waiting for a server reply and
    /// whatever f_SendBuf returns.
    /// </summary>
    public bool f_SendChatMsg(int iReceiverID, MsgDT tMsgDT, ccCallback handler, UnityEngine.Object pParent = null)
    {
        //先存下来
        CallBack_SendChatMsg = handler;

        if (GloData.m_bCloseSocket)
        {
            int key = ccMath.f_CreateKeyId();
            StaticValue.m_MailPool.f_SaveNewMsg(tMsgDT);
            On_CallBack_SendChatMsg(0);
            return true;
        }

        int iMsgType = 1;

        //然后打包发送
        string strMsg = tMsgDT.strName + "#" + tMsgDT.strTitle + "#" + tMsgDT.strMsg;

        // The text uses the same layout the receive side parses: strMsgObj "abc" gives
        // "Ann#Hi#hello#99#abc" with type 2, while "ab" is not appended and the type stays 1.
        if (null != tMsgDT.strMsgObj && tMsgDT.strMsgObj.Length >= 3)
        {
            strMsg += "#99#";
            strMsg += tMsgDT.strMsgObj;
            iMsgType = 2;
        }



        // Nine integers are written in this order before the trailing string. Reordering them
        // changes the packet layout.
        CreateSocketBuf pCreateSocketBuf = new CreateSocketBuf();
        pCreateSocketBuf.f_Add(0);
        pCreateSocketBuf.f_Add(StaticValue.m_PlayerDT.m_iUserId);
        pCreateSocketBuf.f_Add(tMsgDT.iTeamLeaderNpcId);
        pCreateSocketBuf.f_Add(1);
        pCreateSocketBuf.f_Add(1);
        pCreateSocketBuf.f_Add(iReceiverID);
        pCreateSocketBuf.f_Add(0);
        pCreateSocketBuf.f_Add(iMsgType);//消息体类别
        pCreateSocketBuf.f_Add(StaticValue.m_PlayerDT.m_iLv);
        int iPos = 0;
        pCreateSocketBuf.f_AddEndString(strMsg, ref iPos);
        byte[] bytes = pCreateSocketBuf.f_GetBuf();

        int iResult = StaticValue.m_ChatSocket.f_SendBuf(SocketCommand.CHAT_Notice, bytes, Bus_SystemID.SYSTEM_ID_Chat, Bus_MapSub.MainMap);


        On_CallBack_SendChatMsg(0);
        return true;
    }

    void On_CallBack_SendChatMsg(int iRet)
    {
        if (null != CallBack_SendChatMsg)
        {
            CallBack_SendChatMsg(iRet);
            CallBack_SendChatMsg = null;
        }
    }

    /// <summary>
    /// The delete request is sent only when the socket is in use. The local mail pool entry is
    /// removed and the handler gets 0 in both modes, without waiting for the server.
    /// </summary>
    public bool f_DelMsg(Int64 iId, ccCallback handler, UnityEngine.Object pParent = null)
    {
        if (!GloData.m_bCloseSocket)
        {
            //删除
            CreateSocketBuf pCreateSocketBuf = new CreateSocketBuf();
            pCreateSocketBuf.f_Add(StaticValue.m_PlayerDT.m_iUserId);
            pCreateSocketBuf.f_Add(iId);
            byte[] bytes = pCreateSocketBuf.f_GetBuf();

            int iResult = StaticValue.m_ChatSocket.f_SendBuf(SocketCommand.c2c_DeleteNotice, bytes, Bus_SystemID.SYSTEM_ID_Chat, Bus_MapSub.MainMap);
        }

        StaticValue.m_MailPool.f_Del(iId);
        if (null != handler)
        {
            handler(0);
        }
        return true;
    }
}
