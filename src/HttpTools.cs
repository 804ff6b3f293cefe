/*
 * Downloads a URL's bytes on a background task and delivers them to a callback from a coroutine on
 * glo_Main, so the callback runs in the game's main loop. The three public loaders differ only in
 * the GloData URL they pass to f_Load. WaitLoad polls the task once per frame, logs a failed
 * request and ends without calling back, and on success fills an HttpDataDT with both the raw
 * bytes and their UTF-8 text.
 */
using UnityEngine;
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;

/// <summary>
/// Http 加载 (glo_Main.m_Http): 在后台下载, 回调在游戏主循环里执行
/// </summary>
public class HttpTools
{
    public delegate void HttpCallback(HttpDataDT tHttpDataDT);

    /// <summary>
    /// One static client is shared by every HttpTools instance and every request.
    /// </summary>
    static HttpClient m_HttpClient = new HttpClient();

    /// <summary>
    /// 加载全部脚本
    /// </summary>
    public void f_LoadSC(HttpCallback callback)
    {
        f_Load(GloData.glo_strLoadAllSC, callback);
    }

    /// <summary>
    /// 加载活动状态
    /// </summary>
    public void f_LoadActivity(HttpCallback callback)
    {
        f_Load(GloData.glo_strLoadActivity, callback);
    }

    /// <summary>
    /// 加载促销数据
    /// </summary>
    public void f_LoadPushShop(HttpCallback callback)
    {
        f_Load(GloData.glo_strLoadPushShop, callback);
    }

    void f_Load(string strUrl, HttpCallback callback)
    {
        MessageBox.DEBUG("Http加载 " + strUrl);
        // The request starts here, before the coroutine's first frame runs; the coroutine only
        // waits for the task, and it needs the glo_Main instance to exist.
        glo_Main.GetInstance().f_StartCoroutine(WaitLoad(m_HttpClient.GetByteArrayAsync(strUrl), strUrl, callback));
    }

    IEnumerator WaitLoad(Task<byte[]> tTask, string strUrl, HttpCallback callback)
    {
        // 像 WWW: 结果最早在下一帧交出 (在同一帧的各 Start 之后, 登陆界面已在等脚本加载完)
        do
        {
            yield return null;
        }
        while (!tTask.IsCompleted);
        // A request that did not finish successfully stops here, so its callback is never called
        // and the caller gets no result at all.
        if (tTask.Status != TaskStatus.RanToCompletion)
        {
            Debug.LogError("Http加载失败 " + strUrl + " " + tTask.Exception.GetBaseException().Message);
            yield break;
        }
        HttpDataDT tHttpDataDT = new HttpDataDT();
        tHttpDataDT.m_bRetData = tTask.Result;
        // Always decoded as UTF-8, whatever encoding the server reports.
        tHttpDataDT.m_strRetData = System.Text.Encoding.UTF8.GetString(tTask.Result);
        callback(tHttpDataDT);
    }
}
