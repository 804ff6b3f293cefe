// 替身: 游戏服务器和它的 HTTP 脚本服务 (不是重写的服务器, 只让客户端代码能跑).
// 只听本机: 游戏 TCP, 聊天 TCP (登陆后用 GTC_NotifyChatAddress 告诉客户端), HTTP (GloData 里的脚本地址).
// 测试里直接用: new GameServer().Start(0, 0, 0) 取空闲端口, 看 m_iGamePort / m_iChatPort / m_iHttpPort, 用完 Stop().
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StandInServer
{
    public class GameServer
    {
        public readonly GameWorld m_World;
        public string m_strHost = "127.0.0.1";      // 发给客户端的聊天服地址
        public int m_iGamePort;
        public int m_iChatPort;
        public int m_iHttpPort;
        public Action<string> m_Log = null;         // 收发日志 (null 不打印)

        TcpListener m_GameListener;
        TcpListener m_ChatListener;
        TcpListener m_HttpListener;
        readonly List<Session> m_aSession = new List<Session>();

        // strDataDir: data/sc 目录, null 时从程序目录和当前目录往上找
        public GameServer(string strDataDir = null)
        {
            m_World = new GameWorld(new ScTables(strDataDir ?? ScTables.f_FindDataDir()));
        }

        // 端口 0 = 任取一个空闲端口
        public void Start(int iGamePort, int iChatPort, int iHttpPort)
        {
            m_GameListener = Listen(iGamePort, out m_iGamePort);
            m_ChatListener = Listen(iChatPort, out m_iChatPort);
            m_HttpListener = Listen(iHttpPort, out m_iHttpPort);
            Run(() => Accept(m_GameListener, tClient => NewSession(tClient, false)));
            Run(() => Accept(m_ChatListener, tClient => NewSession(tClient, true)));
            Run(() => Accept(m_HttpListener, tClient => Run(() => ServeHttp(tClient))));
        }

        public void Stop()
        {
            m_GameListener.Stop();
            m_ChatListener.Stop();
            m_HttpListener.Stop();
            Session[] aSession;
            lock (m_aSession)
            {
                aSession = m_aSession.ToArray();
            }
            foreach (Session tSession in aSession)
            {
                tSession.f_Close();
            }
        }

        // 测试用: 把帐号的一笔 PaySC 充值标为已付款, 下一个 CTG_RequestCommitPay 才会成功
        public bool f_MarkPaid(string strAccount, int iPayId)
        {
            lock (m_World.m_Lock)
            {
                Account tAccount = m_World.f_GetAccount(strAccount);
                if (tAccount == null)
                {
                    return false;
                }
                tAccount.m_aPaid.Add(iPayId);
                return true;
            }
        }

        public void f_Log(string strText)
        {
            Action<string> tLog = m_Log;
            if (tLog != null)
            {
                tLog(strText);
            }
        }

        public void f_Remove(Session tSession)
        {
            lock (m_aSession)
            {
                m_aSession.Remove(tSession);
            }
        }

        static TcpListener Listen(int iPort, out int iRealPort)
        {
            TcpListener tListener = new TcpListener(IPAddress.Loopback, iPort);
            tListener.Start();
            iRealPort = ((IPEndPoint)tListener.LocalEndpoint).Port;
            return tListener;
        }

        static void Run(ThreadStart tBody)
        {
            Thread tThread = new Thread(tBody);
            tThread.IsBackground = true;
            tThread.Start();
        }

        // 接连接直到 Stop, 每个交给 tOnClient
        static void Accept(TcpListener tListener, Action<TcpClient> tOnClient)
        {
            try
            {
                while (true)
                {
                    tOnClient(tListener.AcceptTcpClient());
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
                // 线程还没开始等连接时已 Stop
            }
        }

        void NewSession(TcpClient tClient, bool bChat)
        {
            tClient.NoDelay = true;
            Session tSession = new Session(this, tClient, bChat);
            lock (m_aSession)
            {
                m_aSession.Add(tSession);
            }
            Run(tSession.f_Run);
        }

        // 最小的 HTTP/1.1: 读请求头 (和 Content-Length 的请求体), 按路径回一个文件, 然后关连接
        void ServeHttp(TcpClient tClient)
        {
            try
            {
                using (tClient)
                {
                    NetworkStream tStream = tClient.GetStream();
                    MemoryStream tHead = new MemoryStream();
                    while (!EndsWith(tHead, "\r\n\r\n"))
                    {
                        int iByte = tStream.ReadByte();
                        if (iByte < 0)
                        {
                            return;
                        }
                        tHead.WriteByte((byte)iByte);
                    }
                    string[] aLine = Encoding.ASCII.GetString(tHead.ToArray()).Split(new string[] { "\r\n" }, StringSplitOptions.None);
                    foreach (string strLine in aLine)
                    {
                        if (strLine.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                        {
                            ccU3DEngine.ccSoket.ReadAll(tStream, new byte[int.Parse(strLine.Substring(15).Trim())]);
                        }
                    }
                    string strPath = aLine[0].Split(' ')[1].Split('?')[0];
                    f_Log("http <- " + strPath);
                    byte[] aBody = null;
                    string strType = "text/plain; charset=utf-8";
                    if (strPath == "/FinalDevilFX/ver/LoadSC.php")
                    {
                        aBody = m_World.m_Sc.m_aBundle;
                        strType = "application/octet-stream";
                    }
                    else if (strPath == "/FinalDevilFX/script/LoadActivityState.php")
                    {
                        aBody = Encoding.UTF8.GetBytes(m_World.m_Sc["ActivitySC"].m_strText);
                    }
                    else if (strPath == "/FinalDevilFX/script/LoadPushShop.php")
                    {
                        aBody = Encoding.UTF8.GetBytes(m_World.m_Sc["PushShop"].m_strText);
                    }
                    string strStatus = aBody == null ? "404 Not Found" : "200 OK";
                    aBody = aBody ?? new byte[0];
                    byte[] aReply = Encoding.ASCII.GetBytes("HTTP/1.1 " + strStatus + "\r\nContent-Type: " + strType +
                        "\r\nContent-Length: " + aBody.Length + "\r\nConnection: close\r\n\r\n");
                    tStream.Write(aReply, 0, aReply.Length);
                    tStream.Write(aBody, 0, aBody.Length);
                }
            }
            catch (IOException)
            {
            }
        }

        static bool EndsWith(MemoryStream tBuf, string strEnd)
        {
            if (tBuf.Length < strEnd.Length)
            {
                return false;
            }
            byte[] aBuf = tBuf.GetBuffer();
            for (int i = 0; i < strEnd.Length; i++)
            {
                if (aBuf[tBuf.Length - strEnd.Length + i] != strEnd[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
