/*
 * Keeps every started movie event and queues it on the MovieMsg text box with iOver set to 0.
 * f_Destroy marks all kept events finished and empties the list.
 */
using System.Collections.Generic;

//=====================================================================================
//作　用:剧情事件管理, 当前段落的事件交给 MovieMsg 显示, 显示完 iOver = 1
//=====================================================================================
public class MovieManager
{
    List<MoviePoolDT> m_aMoviePoolDT = new List<MoviePoolDT>();

    /// <summary>
    /// iOver is reset before queuing, so the text box sets it to 1 once the event has been shown.
    /// </summary>
    public void f_Init(MoviePoolDT tMoviePool)
    {
        tMoviePool.iOver = 0;
        m_aMoviePoolDT.Add(tMoviePool);
        MovieMsg.GetInstance().f_Show(tMoviePool);
    }

    //结束所有事件
    public void f_Destroy()
    {
        foreach (MoviePoolDT tMoviePool in m_aMoviePoolDT)
        {
            tMoviePool.iOver = 1;
        }
        m_aMoviePoolDT.Clear();
    }
}
