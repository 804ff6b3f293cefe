/*
 * Floats a damage or heal number for m_fShowTime seconds, then hides itself through a countdown in
 * Update.
 */
using UnityEngine;

//=====================================================================================
//作　用:血条上飘出的伤害/加血数字
//=====================================================================================
public class BloodMain : MonoBehaviour
{
    public UILabel m_Label;
    public float m_fShowTime = 1f;     //显示时间

    float m_fTime;

    /// <param name="iAttackType">0 普通, 1 暴击, 加2 为多段伤害</param>
    public void f_Show(string str, int iAttackType, bool isEnemy, int iNpcId)
    {
        // Odd types, 1 and 3, are critical hits and get a trailing "!", so a critical multi-hit of
        // type 3 is marked too.
        if (iAttackType % 2 == 1)
        {
            str = str + "!";
        }
        m_Label.text = str;
        m_fTime = m_fShowTime;
        gameObject.SetActive(true);
    }

    void Update()
    {
        // Each f_Show resets the countdown, so a new number restarts the full display time.
        m_fTime -= Time.deltaTime;
        if (m_fTime <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}
