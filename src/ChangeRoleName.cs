/*
 * Sends a new role name after an empty-name and banned-word check. On failure it puts back the
 * saved name and shows the server's result. On success it lets the new-player guide continue if
 * that is waiting, then destroys this dialog.
 */
using UnityEngine;

/// <summary>
/// 改名界面 (GameMain.m_ChangeRoleName 的预制): 输入新名字 (随机按钮是 PlayerNameRandom), 确定后发给服务器
/// </summary>
public class ChangeRoleName : MonoBehaviour
{
    public UIInput m_name;
    string m_strOldName;

    /// <summary>
    /// 确定按钮: 空名字不发, 屏蔽词换成 * 让玩家再改
    /// </summary>
    public void f_Confirm()
    {
        string strName = m_name.value;
        // IsLegal may rewrite the name by ref, and that masked text is put back into the input for
        // the player to edit.
        if (string.IsNullOrEmpty(strName) || !UITools.IsLegal(ref strName))
        {
            m_name.value = strName;
            return;
        }
        // The current name is saved so the callback can put it back on failure.
        m_strOldName = StaticValue.m_PlayerDT.m_strName;
        GameSocket.GetInstance().f_ChangeRoleName(strName, Callback_ChangeRoleName, this);
    }

    void Callback_ChangeRoleName(object data)
    {
        int iResult = (int)data;
        if (iResult != (int)eMsgOperateResult.OR_Succeed)
        {
            //发送时已先改了本地的名字
            StaticValue.m_PlayerDT.m_strName = m_strOldName;
            SettingPanelMain.instance.f_ShowResult(LanguageManager.GetKey(((eMsgOperateResult)iResult).ToString()));
            return;
        }
        //新手引导里改的名字: 引导继续
        if (UIValueCache.m_bIsNeedNoobMode && NoobManager.GetInstance().b_isChangeName)
        {
            NoobManager.GetInstance().ChangeNameOver();
        }
        // The dialog removes itself only on success; on failure it stays open for another try.
        Destroy(gameObject);
    }
}
