using UnityEngine;

// 技能/建筑动画物体上的控制: 暂停/继续它的 Animator;
// 动画片段上的事件 (Animation Event) 调用 f_MagicAttack / f_PlayComplete, 由此派发 MAGICATTACK / PLAYSPRITECOMPLETE
public class ccAnimationControl : FLEventDispatcherMono
{
    public void f_Pause()
    {
        OnPauseGame(null);
        SetSpeed(0f);
    }

    public void f_Resume()
    {
        OnResumeGame(null);
        SetSpeed(1f);
    }

    void SetSpeed(float fSpeed)
    {
        Animator tAnimator = GetComponent<Animator>();
        if (tAnimator != null)
        {
            tAnimator.speed = fSpeed;
        }
    }

    // 动画事件: 命中时刻, strRet 交给 MagicBallMain.OnMagicAttack
    public void f_MagicAttack(string strRet)
    {
        DispatchEvent(new FLEventBase(MessageDef.MAGICATTACK, new EventRetDT(strRet)));
    }

    // 动画事件: 播放完
    public void f_PlayComplete(string strRet)
    {
        DispatchEvent(new FLEventBase(MessageDef.PLAYSPRITECOMPLETE, new EventRetDT(strRet)));
    }
}
