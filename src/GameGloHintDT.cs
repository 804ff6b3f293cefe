/*
 * Carries one red-dot hint request: its hint type and, depending on the constructor used, the
 * button sprite it hangs on and an offset from that button. Fields that are not passed keep their
 * defaults, a null sprite and a zero vector.
 */
using UnityEngine;

/// <summary>
/// 红点提示的数据 (GLO_UI_MSGHINT_OPEN / CLOSE)
/// </summary>
public class GameGloHintDT
{
    public UIHintMsgType m_eHintType;
    public Vector3 m_Pos;           //相对按钮的位置
    public UISprite m_BtnSprite;    //提示挂在哪个按钮上

    public GameGloHintDT(UIHintMsgType eHintType)
    {
        m_eHintType = eHintType;
    }

    public GameGloHintDT(UIHintMsgType eHintType, UISprite tBtnSprite)
    {
        m_eHintType = eHintType;
        m_BtnSprite = tBtnSprite;
    }

    public GameGloHintDT(UIHintMsgType eHintType, Vector3 tPos, UISprite tBtnSprite)
    {
        m_eHintType = eHintType;
        m_Pos = tPos;
        m_BtnSprite = tBtnSprite;
    }
}
