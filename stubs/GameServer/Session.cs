// 替身: 游戏服务器的一条客户端连接 (不是重写的服务器).
// 收: NetMsgHead (8 字节, wAssistantCmd 是消息号, wLen 是包体长) + 包体; 发: PackHead (iPackType 是消息号) + 包体.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using ccU3DEngine;

namespace StandInServer
{
    public class Session
    {
        readonly GameServer m_Server;
        readonly TcpClient m_Client;
        readonly NetworkStream m_Stream;
        readonly bool m_bChat;
        readonly object m_SendLock = new object();
        public Account m_Account;

        public Session(GameServer tServer, TcpClient tClient, bool bChat)
        {
            m_Server = tServer;
            m_Client = tClient;
            m_Stream = tClient.GetStream();
            m_bChat = bChat;
        }

        public void f_Run()
        {
            try
            {
                NetMsgHead tHead;
                byte[] aBody;
                while (ccSoket.f_ReadPack(m_Stream, out tHead, out aBody))
                {
                    List<Packet> aOut = new List<Packet>();
                    lock (m_Server.m_World.m_Lock)
                    {
                        if (m_bChat)
                        {
                            OnChat(tHead.wAssistantCmd, aBody, aOut);
                        }
                        else
                        {
                            OnGame(tHead.wAssistantCmd, aBody, aOut);
                        }
                    }
                    foreach (Packet tPacket in aOut)
                    {
                        f_Send(tPacket);
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception e)
            {
                m_Server.f_Log("bad request: " + e.Message);
            }
            f_Close();
        }

        public void f_Send(Packet tPacket)
        {
            PackHead tHead = new PackHead();
            tHead.iPackType = tPacket.m_iCmd;
            tHead.iRecvUserID = m_Account == null ? 0 : m_Account.m_iUserId;
            byte[] aPack = ccSoket.f_CreatePack(ref tHead, tPacket.m_aBody);
            lock (m_SendLock)
            {
                m_Stream.Write(aPack, 0, aPack.Length);
            }
            m_Server.f_Log((m_bChat ? "chat" : "game") + " -> " + tPacket.m_iCmd + " (" + tPacket.m_aBody.Length + ")");
        }

        public void f_Close()
        {
            lock (m_Server.m_World.m_Lock)
            {
                if (m_Account != null && m_Account.m_Session == this)
                {
                    m_Account.m_Session = null;
                }
            }
            m_Client.Close();
            m_Server.f_Remove(this);
        }

        void OnGame(int iCmd, byte[] aBody, List<Packet> aOut)
        {
            GameWorld tWorld = m_Server.m_World;
            m_Server.f_Log("game <- " + iCmd + " (" + aBody.Length + ")");
            if (iCmd == SocketCommand.CTG_AccountCreate)
            {
                CMsg_CTG_AccountCreate tReq = GameWorld.f_Read<CMsg_CTG_AccountCreate>(aBody);
                CMsg_AccountCreateRelt tRet = new CMsg_AccountCreateRelt();
                tRet.m_result = tWorld.f_CreateAccount(tReq.m_strAccount, tReq.m_strPassword);
                tRet.m_strAccount = tReq.m_strAccount;
                aOut.Add(new Packet(SocketCommand.GTC_AccountCreateRelt, GameWorld.f_One(tRet)));
            }
            else if (iCmd == SocketCommand.CTG_AccountEnter)
            {
                CMsg_CTG_AccountEnter tReq = GameWorld.f_Read<CMsg_CTG_AccountEnter>(aBody);
                Account tAccount;
                CMsg_GTC_LoginRelt tRet = new CMsg_GTC_LoginRelt();
                tRet.m_result = tWorld.f_Login(tReq.m_strAccount, tReq.m_strPassword, out tAccount);
                tRet.m_iServerTime = GameWorld.f_Now();
                aOut.Add(new Packet(SocketCommand.GTC_AccountEnterResult, GameWorld.f_One(tRet)));
                if (tAccount == null)
                {
                    return;
                }
                // 同一帐号再登陆时接替旧连接
                if (tAccount.m_Session != null && tAccount.m_Session != this)
                {
                    tAccount.m_Session.m_Client.Close();
                }
                tAccount.m_Session = this;
                m_Account = tAccount;
                if (tReq.m_state == 0)  // 1 是断线重登: 客户端已有数据
                {
                    aOut.AddRange(tWorld.f_LoginData(tAccount));
                    sChatSvrInfor tChat = new sChatSvrInfor();
                    tChat.m_wPort = m_Server.m_iChatPort;
                    tChat.m_szIP = m_Server.m_strHost;
                    tChat.m_strCheckString = tAccount.m_strChatCheck;
                    aOut.Add(new Packet(SocketCommand.GTC_NotifyChatAddress, GameWorld.f_One(tChat)));
                }
            }
            else if (iCmd == SocketCommand.PING)
            {
                basicNode1 tRet = new basicNode1();
                tRet.value1 = GameWorld.f_Now();
                aOut.Add(new Packet(SocketCommand.PING, GameWorld.f_One(tRet)));
            }
            else if (m_Account == null)
            {
                m_Server.f_Log("not logged in, ignored " + iCmd);
            }
            else if (tWorld.m_aHandler.ContainsKey(iCmd))
            {
                tWorld.m_aHandler[iCmd](m_Account, aBody, aOut);
            }
            else
            {
                m_Server.f_Log("not answered " + iCmd);
            }
        }

        // 聊天服: c2c_EnterChatSvr 校验 GTC_NotifyChatAddress 发出的校验串
        void OnChat(int iCmd, byte[] aBody, List<Packet> aOut)
        {
            GameWorld tWorld = m_Server.m_World;
            m_Server.f_Log("chat <- " + iCmd + " (" + aBody.Length + ")");
            if (iCmd != SocketCommand.c2c_EnterChatSvr)
            {
                if (m_Account != null && tWorld.m_aChatHandler.ContainsKey(iCmd))
                {
                    tWorld.m_aChatHandler[iCmd](m_Account, aBody, aOut);
                }
                return;
            }
            sLoginChatSvr tReq = GameWorld.f_Read<sLoginChatSvr>(aBody);
            stEnterChatSvrRelt tRet = new stEnterChatSvrRelt();
            tRet.iUserId = tReq.m_iUserId;
            Account tAccount = tWorld.f_GetAccount(tReq.m_iUserId);
            tRet.iResult = tAccount != null && tAccount.m_strChatCheck == tReq.m_strCheckString ? 0 : 1;
            if (tRet.iResult == 0)
            {
                m_Account = tAccount;
                aOut.AddRange(tWorld.f_ChatLogin(tAccount, this));
            }
            aOut.Add(new Packet(SocketCommand.c2c_EnterChatSvrRelt, GameWorld.f_One(tRet)));
        }
    }
}
