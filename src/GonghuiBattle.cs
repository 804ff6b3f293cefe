/*
 * Plays a short scene with the first monster of the player's current battle team. On enable it
 * loads the sprite, walks it across the screen and then attacks. Sprite completion events drive
 * one more attack before the monster settles into waiting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GonghuiBattle : MonoBehaviour
{
    public ccSprite m_RoleccSprite;
    public UI2DSpriteAnimation m_UI2DSpriteAnimation;

    private MonsterPoolDT m_MonsterPoolDT;

    /// <summary>
    /// Attacks played so far. The coroutine sets it to 1 with its attack, and OnPlayComplete
    /// repeats the attack until it reaches 2.
    /// </summary>
    private int iAttCount;

    //滑动动画
    private Vector3 from;
    private Vector3 to;

    void OnInitCCSprite()
    {
        SetSide();
        m_RoleccSprite.isNGUI = true;
        m_RoleccSprite.f_LoadRole(m_MonsterPoolDT.m_GameNpcDT.iActId.ToString(), m_MonsterPoolDT.m_GameNpcDT.iACTrow, m_MonsterPoolDT.m_GameNpcDT.ACTline, m_MonsterPoolDT.m_GameNpcDT.m_aAnimFrame, m_MonsterPoolDT.m_GameNpcDT.DeathEffect);
        //步入战场动画
        StartCoroutine("BattleResultAnim");
    }

    void OnEnable()
    {
        // Listener added here and removed in OnDisable, once per enable.
        m_RoleccSprite.AddEventListener(UIMessageDef.PLAYSPRITECOMPLETE, OnPlayComplete);
        BattleTeamDT tBattleTeamDT = StaticValue.m_BattleTeamPool.f_Get(StaticValue.m_PlayerDT.m_iBattleTeamId);
        m_MonsterPoolDT = tBattleTeamDT.m_MonsterPoolDT1;//取第一个英雄
        OnInitCCSprite();
    }

    void OnDisable()
    {
        m_RoleccSprite.RemoveEventListener(UIMessageDef.PLAYSPRITECOMPLETE, OnPlayComplete);
    }

    void SetSide()
    {
        from = new Vector3(-180, -150, 0);
        to = new Vector3(255, -150, 0);
        // A negative x scale mirrors the sprite horizontally.
        m_RoleccSprite.transform.localScale = new Vector3(-1, 1, 1);
        m_UI2DSpriteAnimation.transform.localPosition = new Vector3(385, -150, 0);
        m_RoleccSprite.transform.localPosition = from;
    }

    void OnPlayComplete(object data)
    {
        m_UI2DSpriteAnimation.Play();
        // After the coroutine's attack at count 1, the next completion raises the count to 2 and
        // attacks again; later completions set waiting. Each completion replays the effect
        // animation.
        if (iAttCount < 2)
        {
            iAttCount++;
            m_MonsterPoolDT.m_State = PlayerState.magicattacking1;
            m_RoleccSprite.f_PlayerState(m_MonsterPoolDT.m_State);
        }
        else
        {
            m_MonsterPoolDT.m_State = PlayerState.waiting;
            m_RoleccSprite.f_PlayerState(m_MonsterPoolDT.m_State);
        }
        Debug.LogWarning("动作播放结束!");
    }

    IEnumerator BattleResultAnim()
    {
        iAttCount = 0;
        //延迟战斗动画播放
        yield return new WaitForSeconds(1);
        //移动动画走动, 结束后播放第二次回合动作
        m_MonsterPoolDT.m_State = PlayerState.walking;
        m_RoleccSprite.f_PlayerState(m_MonsterPoolDT.m_State);
        float timeCount = 0;
        while (true)
        {
            // Advances half a unit per second, so the walk from x -180 to 255 takes about two
            // seconds.
            timeCount += Time.deltaTime * 0.5f;//移动速度
            m_RoleccSprite.transform.localPosition = Vector3.Lerp(from, to, timeCount);
            if (timeCount >= 1)
            {
                break;
            }
            yield return 0;
        }
        iAttCount++;
        m_MonsterPoolDT.m_State = PlayerState.magicattacking1;
        m_RoleccSprite.f_PlayerState(m_MonsterPoolDT.m_State);
    }
}
