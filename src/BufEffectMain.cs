/*
 * Keeps a list of buff effects, each Id at most once, and steps through them in turn. The object
 * is active only while the list is non-empty. Each effect is held for its iTime in milliseconds,
 * and when that time passes PLAYSPRITECOMPLETE is raised and the next one starts.
 */
using UnityEngine;
using System.Collections.Generic;

//=====================================================================================
//作　用:角色身上的 101 BUF 特效, 多个特效轮流播放, 每播完一个发出 PLAYSPRITECOMPLETE
//=====================================================================================
public class BufEffectMain : FLEventDispatcherMono
{
    List<EffectDT> m_aEffectDT = new List<EffectDT>();
    int m_iPlayIndex = 0;
    float m_fPlayTime = 0;

    public void f_Add(EffectDT tEffectDT)
    {
        // An effect whose Id is already present is ignored, so the list never holds duplicates.
        if (m_aEffectDT.Find(p => p.Id == tEffectDT.Id) != null)
        {
            return;
        }
        m_aEffectDT.Add(tEffectDT);
        gameObject.SetActive(true);
    }

    public void f_Remove(int effectID)
    {
        // All entries with this Id are removed; the play index is corrected in Update.
        m_aEffectDT.RemoveAll(p => p.Id == effectID);
        if (m_aEffectDT.Count == 0)
        {
            gameObject.SetActive(false);
        }
    }

    //EffectDT.iTime 为一次播放的毫秒数
    void Update()
    {
        if (m_aEffectDT.Count == 0)
        {
            return;
        }
        // The index can point past the end after a removal, so it wraps to the first effect.
        if (m_iPlayIndex >= m_aEffectDT.Count)
        {
            m_iPlayIndex = 0;
        }
        m_fPlayTime += Time.deltaTime;
        // Elapsed seconds are scaled to milliseconds, so iTime 500 holds an effect for about half
        // a second.
        if (m_fPlayTime * 1000 < m_aEffectDT[m_iPlayIndex].iTime)
        {
            return;
        }
        // The timer restarts and the index moves on, and a move past the end wraps on the next
        // frame.
        m_fPlayTime = 0;
        m_iPlayIndex++;
        DispatchEvent(new FLEventBase(MessageDef.PLAYSPRITECOMPLETE));
    }
}
