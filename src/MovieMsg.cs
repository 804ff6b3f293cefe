/*
 * Shows queued movie events one at a time, in arrival order. f_Show appends an event, and only the
 * first arrival starts the display. Update counts m_fTime down each frame. When it reaches zero,
 * or the box is clicked, Next marks the head event finished with iOver = 1 and shows the following
 * one. The panel alpha is 1 while an event shows and 0 once the queue empties.
 */
using UnityEngine;
using System.Collections.Generic;

//=====================================================================================
//作　用:剧情文字框 (MovieMain 的子对象 "MovieMsg"), 依次显示事件内容, 到时或点击后结束该事件
//=====================================================================================
public class MovieMsg : MonoBehaviour
{
    public UILabel m_MsgLabel;
    public float m_fShowTime = 2f;      //没有延迟时间的事件显示时间

    static MovieMsg _Instance = null;
    List<MoviePoolDT> m_aShow = new List<MoviePoolDT>();
    float m_fTime;
    UIPanel m_Panel;

    public static MovieMsg GetInstance()
    {
        // The Unity object check is also true for a destroyed instance, so the scene is searched
        // again.
        if (!_Instance)
        {
            _Instance = (MovieMsg)FindObjectOfType(typeof(MovieMsg));
        }
        return _Instance;
    }

    void Awake()
    {
        _Instance = this;
        m_Panel = GetComponent<UIPanel>();
    }

    public void f_Show(MoviePoolDT tMoviePool)
    {
        m_aShow.Add(tMoviePool);
        // Later arrivals wait in the queue until Next reaches them.
        if (m_aShow.Count == 1)
        {
            ShowFirst();
        }
    }

    void ShowFirst()
    {
        MovieDT tMovieDT = m_aShow[0].m_MovieDT;
        m_MsgLabel.text = tMovieDT.sAction;
        m_Panel.alpha = 1f;
        // A delay of zero or less falls back to m_fShowTime. For example, fDelayTime 0 shows the
        // text for the default 2 seconds.
        m_fTime = tMovieDT.fDelayTime > 0 ? tMovieDT.fDelayTime : m_fShowTime;
    }

    void Next()
    {
        m_aShow[0].iOver = 1;
        m_aShow.RemoveAt(0);
        if (m_aShow.Count > 0)
        {
            ShowFirst();
        }
        else
        {
            m_Panel.alpha = 0f;
        }
    }

    void Update()
    {
        if (m_aShow.Count == 0)
        {
            return;
        }
        m_fTime -= Time.deltaTime;
        if (m_fTime <= 0)
        {
            Next();
        }
    }

    void OnClick()
    {
        if (m_aShow.Count > 0)
        {
            Next();
        }
    }

    //结束所有显示
    public void f_Over()
    {
        foreach (MoviePoolDT tMoviePool in m_aShow)
        {
            tMoviePool.iOver = 1;
        }
        m_aShow.Clear();
        m_Panel.alpha = 0f;
    }
}
