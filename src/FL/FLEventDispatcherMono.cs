/*
 * Keeps listener lists per event type name and calls them on dispatch, and also holds a pause flag
 * that other code sets and reads. Lists are created on the first add for a type. Dispatch works on
 * a copy of the list, so callbacks may add or remove listeners without changing the current round.
 */
using System.Collections.Generic;
using FL.Engine.Network;
using UnityEngine;

// 能派发事件、能暂停的 MonoBehaviour
public class FLEventDispatcherMono : MonoBehaviour
{
    Dictionary<string, List<FLEventListener>> m_aListener = new Dictionary<string, List<FLEventListener>>();
    bool m_bPaused;

    public void AddEventListener(string strType, FLEventListener listener)
    {
        List<FLEventListener> aList;
        if (!m_aListener.TryGetValue(strType, out aList))
        {
            aList = new List<FLEventListener>();
            // Lists are created lazily, so a type without listeners does nothing on dispatch.
            m_aListener[strType] = aList;
        }
        // Duplicates are allowed, and a listener added twice runs twice per dispatch.
        aList.Add(listener);
    }

    public void RemoveEventListener(string strType, FLEventListener listener)
    {
        List<FLEventListener> aList;
        if (m_aListener.TryGetValue(strType, out aList))
        {
            // Removes one occurrence; an unknown type or listener is ignored.
            aList.Remove(listener);
        }
    }

    // 调用该类型的全部回调 (回调里增删回调不影响这一次)
    public void DispatchEvent(FLEventBase e)
    {
        List<FLEventListener> aList;
        if (!m_aListener.TryGetValue(e.strType, out aList))
        {
            return;
        }
        // The copy keeps changes made inside callbacks from breaking this loop.
        foreach (FLEventListener listener in aList.ToArray())
        {
            listener(e);
        }
    }

    public bool IsPaused()
    {
        return m_bPaused;
    }

    // 可作 ccCallback 登记到消息池 (MessageDef.PAUSEGAME / RESUMEGAME)
    public void OnPauseGame(object data)
    {
        // Only the flag changes; code that should pause has to check IsPaused itself.
        m_bPaused = true;
    }

    public void OnResumeGame(object data = null)
    {
        m_bPaused = false;
    }
}
