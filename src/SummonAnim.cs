/*
 * Plays a one-shot summon effect. f_StartPlay returns false while a play is running. Otherwise it
 * activates the object, restarts the Animator state at time 0, replays the alpha tween, scales the
 * sprite and loads the role when a record is given. Update hides the object once the animation
 * passes 0.9 of its length, which clears isStart for the next call.
 */
using UnityEngine;

public class SummonAnim : MonoBehaviour
{

    public Animator m_Animator;
    public ccSprite m_ccSprite;

    public TweenAlpha m_ta;

    bool isStart = false;

    public bool f_StartPlay(GameNpcDT tGameNpcDT)
    {
        if (isStart) 
            return false;


        gameObject.SetActive(true);
        isStart = true;
        


        m_Animator.Play("Base Layer.FX_Summon", 0, 0);


        m_ta.ResetToBeginning();
        m_ta.PlayForward();
        m_ccSprite.isNGUI = true;
        m_ccSprite.f_ScaleTheImage(2);

        m_ccSprite.isNGUI = true;
        m_ccSprite.CloseAutoPos();
        
        if (tGameNpcDT != null)
        {
            m_ccSprite.f_LoadRole(tGameNpcDT.iActId.ToString(), tGameNpcDT.iACTrow, tGameNpcDT.ACTline, tGameNpcDT.m_aAnimFrame, tGameNpcDT.DeathEffect);
        }



        return true;
    }

    void Update()
    {
        if (isStart)
        {
            if (m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                isStart = false;
                gameObject.SetActive(false);
            }
        }
    }

}
