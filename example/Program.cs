// 宿主: 做 Unity 播放器做的事 —— 登记场景表, 载入第一个场景, 实时跑帧;
// 帧与帧之间读控制台命令 (click / call / input / show / quit) 并打印结果.
// 参数 --server: 在本进程里开 stubs/GameServer 的替身服务器 (游戏 38001, 聊天 38002, HTTP 38080)
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// Runs the game from the console: sets the data folder, points the server address variables at the
/// local machine when they are unset, starts StandInServer.GameServer only if --server is given,
/// registers the scenes and loads the first one. A background thread queues console lines; the main
/// loop steps Host with the real elapsed time, then runs every queued command between frames and
/// sleeps one frame time.
/// </summary>
static class Program
{
    const float FRAME_TIME = 1f / 30f;

    static void Main(string[] args)
    {
        Application.dataPath = Path.Combine(AppContext.BaseDirectory, "Data");
        Directory.CreateDirectory(Application.dataPath);
        // 服务器地址的设置 (glo_Main 启动时读): 没给时指向本机的替身服务器, 运行不连 GloData 里写死的地址
        if (Environment.GetEnvironmentVariable("GLO_SVR_IP") == null)
            Environment.SetEnvironmentVariable("GLO_SVR_IP", "127.0.0.1");
        if (Environment.GetEnvironmentVariable("GLO_HTTP_SERVER_IP") == null)
            Environment.SetEnvironmentVariable("GLO_HTTP_SERVER_IP", "127.0.0.1:38080");
        if (Array.IndexOf(args, "--server") >= 0)
            new StandInServer.GameServer().Start(GloData.glo_iSvrPort, 38002, 38080);
        Scenes.f_Register();

        // 控制台在另一个线程读, 命令在帧之间执行
        BlockingCollection<string> aLines = new BlockingCollection<string>();
        Thread tReader = new Thread(() =>
        {
            string strLine;
            while ((strLine = Console.ReadLine()) != null)
                aLines.Add(strLine);
            // End of input queues quit, so the loop returns once the lines read before it have
            // run.
            aLines.Add("quit");
        });
        tReader.IsBackground = true;
        tReader.Start();

        Application.LoadLevel(Scenes.FIRST_SCENE);
        Stopwatch tClock = Stopwatch.StartNew();
        double fLast = 0;
        while (true)
        {
            double fNow = tClock.Elapsed.TotalSeconds;
            // The delta is real time since the last step, so slow commands make the next delta
            // larger instead of adding frames.
            Host.Step((float)(fNow - fLast));
            fLast = fNow;

            string strCmd;
            while (aLines.TryTake(out strCmd))
            {
                strCmd = strCmd.Trim();
                if (strCmd == "quit")
                    return;
                if (strCmd.Length > 0)
                    Console.WriteLine(Host.Command(strCmd));
            }
            // The sleep is a fixed 1/30 s after the work, so a frame lasts that plus step and
            // command time.
            Thread.Sleep(TimeSpan.FromSeconds(FRAME_TIME));
        }
    }
}
