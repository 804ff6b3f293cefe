// 替身: 游戏服务器的命令行入口 (不是重写的服务器).
// dotnet run --project stubs/GameServer -- [--port 38001] [--chat-port 38002] [--http-port 38080] [--host 127.0.0.1] [--data data/sc] [--veteran <account>] [--log]
using System;
using System.Threading;

namespace StandInServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int iGamePort = GloData.glo_iSvrPort;
            int iChatPort = 38002;
            int iHttpPort = 38080;
            string strHost = "127.0.0.1";
            string strData = null;
            string strVeteran = null;
            bool bLog = false;
            for (int i = 0; i < args.Length; i++)
            {
                string strArg = args[i];
                if (strArg == "--log")
                {
                    bLog = true;
                    continue;
                }
                if (i + 1 >= args.Length)
                {
                    Console.Error.WriteLine("missing value after " + strArg);
                    return 2;
                }
                string strValue = args[++i];
                switch (strArg)
                {
                    case "--port": iGamePort = int.Parse(strValue); break;
                    case "--chat-port": iChatPort = int.Parse(strValue); break;
                    case "--http-port": iHttpPort = int.Parse(strValue); break;
                    case "--host": strHost = strValue; break;
                    case "--data": strData = strValue; break;
                    case "--veteran": strVeteran = strValue; break;
                    default:
                        Console.Error.WriteLine("unknown option " + strArg);
                        return 2;
                }
            }
            GameServer tServer = new GameServer(strData);
            tServer.m_strHost = strHost;
            tServer.m_World.m_strVeteran = strVeteran;
            if (bLog)
            {
                tServer.m_Log = Console.WriteLine;
            }
            tServer.Start(iGamePort, iChatPort, iHttpPort);
            Console.WriteLine("GameServer: game " + tServer.m_iGamePort + ", chat " + tServer.m_iChatPort + ", http " + tServer.m_iHttpPort + " on 127.0.0.1");
            ManualResetEvent tQuit = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; tQuit.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => tQuit.Set();
            tQuit.WaitOne();
            tServer.Stop();
            return 0;
        }
    }
}
