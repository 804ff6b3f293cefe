/*
 * Fades the camera mask from its current alpha down to 0 at m_fFadeSpeed per second while IsStart
 * is set, then stops.
 */
using UnityEngine;

//=====================================================================================
//作　用:主摄像机上的淡入淡出遮罩
//=====================================================================================
public class CamFadeInOut : MonoBehaviour
{
    public bool IsStart = false;        //开始淡入(遮罩渐渐透明)
    public bool CanDestroy = false;     //淡入完成后关闭遮罩
    public float m_fFadeSpeed = 1f;     //每秒变化的透明度
    public float m_fAlpha = 1f;         //遮罩当前透明度

    public void f_SetAlpha(float fAlpha)
    {
        m_fAlpha = fAlpha;
    }

    void Update()
    {
        if (!IsStart)
        {
            return;
        }
        // At speed 1, a fade from alpha 1 takes about one second.
        m_fAlpha -= m_fFadeSpeed * Time.deltaTime;
        if (m_fAlpha <= 0f)
        {
            m_fAlpha = 0f;
            IsStart = false;
            if (CanDestroy)
            {
                // Only the component is disabled, not destroyed, so setting enabled again allows
                // another fade.
                enabled = false;
            }
        }
    }
}
