/*
 * Controls the player profile panel and its signature editor. Opening and closing swap the profile
 * with the main page. A submitted signature is validated, stripped of NGUI markup symbols, stored
 * on the player record and sent to the server. A successful reply dispatches UI_UPDATE_VIEW, which
 * PlayerInfoView handles by redrawing every field.
 */
using UnityEngine;

public class PlayerInfo : FLEventDispatcherMono
{
    public PlayerInfoView m_PlayerInfoView;
    public GameObject m_BGGRP;

	public void f_Open()
	{
		SettingPanelMain.instance.f_CloseMainPage();
		gameObject.SetActive(true);
        m_BGGRP.SetActive(true);
	}
	
	public void f_Close()
	{
        SettingPanelMain.instance.f_OpenMainPage();
        gameObject.SetActive(false);
        m_BGGRP.SetActive(false);
	}


    public void f_EditSign()
    {
        m_PlayerInfoView.m_PlayerSignGRP.SetActive(true);
    }


    public void SubmitSign()
    {
        // Empty input does nothing, and the editor stays open.
        if (!string.IsNullOrEmpty(m_PlayerInfoView.m_Input.value))
        {
            string tempName = m_PlayerInfoView.m_Input.value;
            // IsLegal takes the text by reference. When it rejects the text, the possibly altered
            // version is written back into the input and the editor stays open.
            if (!UITools.IsLegal(ref tempName))
            {
                m_PlayerInfoView.m_Input.value = tempName;
                return;
            }

            string tempValue = NGUIText.StripSymbols(m_PlayerInfoView.m_Input.value);
            
            // The player record is updated before the server replies, so it holds the new text
            // whatever result comes back.
            StaticValue.m_PlayerDT.m_strSign = tempValue;

            GameSocket.GetInstance().f_PlayerSign(tempValue, Callback_PlayerSign);
			m_PlayerInfoView.m_Input.value = string.Empty;
			m_PlayerInfoView.m_Input.isSelected = false;
			m_PlayerInfoView.m_PlayerSignGRP.SetActive(false);
        }

    }


    public void CancleSign()
    {
        m_PlayerInfoView.m_Input.value = string.Empty;
        m_PlayerInfoView.m_PlayerSignGRP.SetActive(false);
    }

    void Callback_PlayerSign(object data)
    {
        int result = (int)data;
        if (result == (int)eMsgOperateResult.OR_Succeed)
        {
            f_UpdateView();            
        }
        else
        {
            string msg=LanguageManager.GetKey(((eMsgOperateResult)result).ToString());
            SettingPanelMain.instance.f_ShowResult(msg, null, "确定", false);
        }
    }

    #region event

    //***********************事件***********************
    public void f_UpdateView()
    {
        FLEventBase evt = new FLEventBase(UIMessageDef.UI_UPDATE_VIEW, null);

        DispatchEvent(evt);
    }
    //***********************事件***********************

    #endregion

    void Awake()
    {
        // The listener is registered in Awake, which runs ahead of Start, and is removed in
        // OnDestroy.
        AddEventListener(UIMessageDef.UI_UPDATE_VIEW, m_PlayerInfoView.f_MsgUpdate);
    }

    void OnDestroy()
    {
        RemoveEventListener(UIMessageDef.UI_UPDATE_VIEW, m_PlayerInfoView.f_MsgUpdate);
    }
}
