/*
 * Groups captured sprite frames with their alpha values, a position and an effect id, forming one
 * afterimage record of a character.
 */
using System.Collections.Generic;
using UnityEngine;

internal class SpriteCatchDT
{
    public List<Sprite> m_aData;            // 存上贞图片
    public int[] m_aDataAlpha;              // 保持角色的透明度
    public Vector3 m_Pos;                   // 角色留影的位置
    public int m_iEffectId;                 // 特效的id


    public SpriteCatchDT()
    {
        m_aData = new List<Sprite>();
        m_aDataAlpha = null;
    }
}
