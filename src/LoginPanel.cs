/*
 * Login and registration panel. It hides itself in Start until the LOADSCSUC message shows it.
 * Both buttons copy the inputs into StaticValue first and then call GameSocket, and the result
 * text comes from LanguageManager. A successful login refreshes level and VIP level before loading
 * the main scene.
 */
using UnityEngine;

/// <summary>
/// 登陆/注册界面: 帐号, 密码, 注册按钮, 登陆按钮, 结果文字
/// 脚本加载完成 (MessageDef.LOADSCSUC) 后显示
/// </summary>
public class LoginPanel : MonoBehaviour
{
    public UIInput m_NameInput;
    public UIInput m_PwdInput;
    public GameObject m_BtnReg;
    public GameObject m_BtnLogin;
    public UILabel m_ResultLabel;

    void Start()
    {
        UIEventListener.Get(m_BtnReg).onClick = OnClickReg;
        UIEventListener.Get(m_BtnLogin).onClick = OnClickLogin;
        m_ResultLabel.text = string.Empty;
        // The listener is added before the panel deactivates itself, so the message can still show
        // the hidden panel.
        glo_Main.GetInstance().m_UIMessagePool.f_AddListener(MessageDef.LOADSCSUC, OnLoadSCSuc);
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        if (glo_Main.GetInstance() != null)
            glo_Main.GetInstance().m_UIMessagePool.f_RemoveListener(MessageDef.LOADSCSUC, OnLoadSCSuc);
    }

    void OnLoadSCSuc(object data)
    {
        gameObject.SetActive(true);
    }

    void SetAccount()
    {
        StaticValue.m_LoginName = m_NameInput.value;
        StaticValue.m_LoginPwd = m_PwdInput.value;
    }

    void OnClickReg(GameObject go)
    {
        SetAccount();
        m_ResultLabel.text = "注册中...";
        // Registering only shows the result text. It does not log in or change scene.
        GameSocket.GetInstance().f_CreateAccount(StaticValue.m_LoginName, StaticValue.m_LoginPwd, Callback_Reg);
    }

    void OnClickLogin(GameObject go)
    {
        SetAccount();
        m_ResultLabel.text = "登陆中...";
        // SetAccount has already stored the current inputs in StaticValue before this request.
        GameSocket.GetInstance().f_Login(Callback_Login);
    }

    void Callback_Reg(object data)
    {
        m_ResultLabel.text = LanguageManager.GetKey(((eMsgOperateResult)(int)data).ToString());
    }

    void Callback_Login(object data)
    {
        int iResult = (int)data;
        m_ResultLabel.text = LanguageManager.GetKey(((eMsgOperateResult)iResult).ToString());
        // Level and VIP level are refreshed before the main scene loads. Any other code only
        // leaves its text on the label.
        if (iResult == (int)eMsgOperateResult.OR_Succeed)
        {
            PlayerTools.f_UpdateLevel();
            PlayerTools.f_UpdateVipLv();
            LoadingPage.GetInstance().f_LodingMainScene();
        }
    }
}
