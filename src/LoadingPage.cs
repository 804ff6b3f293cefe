/*
 * Persistent loading overlay. Awake registers the instance and keeps it across scene loads. Each
 * loader runs a coroutine that shows a message, waits a frame so it can draw, loads the scene,
 * waits another frame and hides the message.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 加载页 (切换场景不销毁): 切换场景, 显示加载信息
/// </summary>
public class LoadingPage : MonoBehaviour
{
    /// <summary>
    /// GetInstance returns null until some LoadingPage has run Awake.
    /// </summary>
    static LoadingPage _Instance = null;
    public static LoadingPage GetInstance()
    {
        return _Instance;
    }

    public UILabel m_MsgLabel;      //加载信息

    void Awake()
    {
        _Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        // Cleared only when this object is the registered one, so a later instance is not wiped.
        if (_Instance == this)
            _Instance = null;
    }

    /// <summary>
    /// 进入主场景
    /// </summary>
    public void f_LodingMainScene()
    {
        StartCoroutine(LoadScene("MianScene"));
    }

    /// <summary>
    /// 进入战斗场景
    /// </summary>
    public void f_LodingBattleScene()
    {
        StartCoroutine(LoadScene("BattleScene"));
    }

    IEnumerator LoadScene(string strScene)
    {
        f_ShowMsg("加载中...");
        // Yields one frame so the message is drawn before the load starts.
        yield return null;
        Application.LoadLevel(strScene);
        yield return null;
        f_Close();
    }

    public void f_ShowMsg(string strMsg)
    {
        m_MsgLabel.gameObject.SetActive(true);
        m_MsgLabel.text = strMsg;
    }

    public void f_Close()
    {
        m_MsgLabel.gameObject.SetActive(false);
    }
}
