/*
 * Base for map objects that follow the global pause. InitMessage subscribes to PAUSEGAME and
 * RESUMEGAME, and UnInitMessage removes both. Each message sets the paused flag and forwards to
 * the ccSprite on the child named Role, or Build after f_SetChildIsBuild. f_LostBlood is a virtual
 * hook that returns false here.
 */
using UnityEngine;

//=====================================================================================
//作　用:可暂停的地图对象(建筑、地图、角色)的基类
//=====================================================================================
public class MonoPauseRun : MonoBehaviour
{
    bool m_bPaused = false;

    //播放动画的子对象名: 角色为"Role",建筑为"Build"
    string m_strChildName = "Role";

    /// <summary>
    /// Has to be called before a pause message arrives, or the child lookup still uses "Role".
    /// </summary>
    public void f_SetChildIsBuild()
    {
        m_strChildName = "Build";
    }

    //监听暂停与恢复消息
    public void InitMessage()
    {
        glo_Main.GetInstance().m_GameMessagePool.f_AddListener(MessageDef.PAUSEGAME, OnPauseGame, this);
        glo_Main.GetInstance().m_GameMessagePool.f_AddListener(MessageDef.RESUMEGAME, OnResumeGame, this);
    }

    public void UnInitMessage()
    {
        glo_Main.GetInstance().m_GameMessagePool.f_RemoveListener(MessageDef.PAUSEGAME, OnPauseGame, this);
        glo_Main.GetInstance().m_GameMessagePool.f_RemoveListener(MessageDef.RESUMEGAME, OnResumeGame, this);
    }

    public bool IsPaused()
    {
        return m_bPaused;
    }

    public virtual void OnPauseGame(object data = null)
    {
        m_bPaused = true;
        // The child is looked up on every call. When it or its ccSprite is missing, only the flag
        // changes.
        ccSprite tccSprite = GetChildSprite();
        if (tccSprite != null)
        {
            tccSprite.OnPauseGame(null);
        }
    }

    public virtual void OnResumeGame(object data = null)
    {
        m_bPaused = false;
        ccSprite tccSprite = GetChildSprite();
        if (tccSprite != null)
        {
            tccSprite.OnResumeGame(null);
        }
    }

    ccSprite GetChildSprite()
    {
        Transform tChild = transform.FindChild(m_strChildName);
        if (tChild == null)
        {
            return null;
        }
        return tChild.GetComponent<ccSprite>();
    }

    /// <summary>
    /// 掉血, 返回是否死亡; 没有血量的对象(地图)不会死
    /// </summary>
    public virtual bool f_LostBlood(int iNum, int iAttackType = 0, int iTemp1 = 0, int iTemp2 = 0)
    {
        // The base never dies and ignores every argument. Subclasses with health override it.
        return false;
    }
}
