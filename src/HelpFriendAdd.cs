/*
 * Shows the prompt to add the helping player as a friend. f_Open clears the name and level labels
 * and shows the panel, f_Show fills them, and f_Close hides it.
 */
using UnityEngine;

//=====================================================================================
//作　用:战斗结束后提示把协助的玩家加为好友 (按钮调用 BattleUIMain.f_AddFriend / f_CancleAddFirend)
//=====================================================================================
public class HelpFriendAdd : MonoBehaviour
{
    public UILabel m_NameLabel;
    public UILabel m_LvLabel;

    public void f_Open()
    {
        m_NameLabel.text = string.Empty;
        m_LvLabel.text = string.Empty;
        gameObject.SetActive(true);
    }

    public void f_Show(FriendDT tFriendDT)
    {
        m_NameLabel.text = tFriendDT.strName;
        // A level of 12 shows as "Lv.12".
        m_LvLabel.text = "Lv." + tFriendDT.iLv;
    }

    public void f_Close()
    {
        gameObject.SetActive(false);
    }
}
