/*
 * Coordinates the synthesis screen and its return button. f_Open shows the background and scroll
 * view, fires m_BtnOnClick's handlers, opens the recipe panel and hides the main page. Choosing a
 * recipe calls f_OpenCompDetail, which swaps the list for the detail view. The return button is
 * rebound at each step, so it leads from detail back to the list and from the list to the main
 * page.
 */
using System;
using UnityEngine;
using ccU3DEngine;


public class SynthesisMain : MonoBehaviour
{
    /// <summary>
    /// 合成面板类别
    /// </summary>
    public SynthesisPanel m_SynthesisPanel;

    /// <summary>
    /// 合成面板详细合成界面类别
    /// </summary>
    public SynthesisDetail m_SynthesisDetail;
    
    /// <summary>
    /// 合成UI 滑动条
    /// </summary>
    public UIScrollView tUIScrollView;
    /// <summary>
    /// 背景组
    /// </summary>
    public GameObject m_BGGRP;
    /// <summary>
    /// 返回键
    /// </summary>
    public GameObject m_BtnReturn;

    /// <summary>
    /// 按钮组
    /// </summary>
    public GameObject m_BtnGRP;

    public UIButton m_BtnOnClick;

    /// <summary>
    /// 按下合成按钮
    /// </summary>
    public void f_OpenSynthesisPanel()
    {
        // Runs the button's onClick delegates as if it had been pressed.
        EventDelegate.Execute(m_BtnOnClick.onClick);
    }

    /// <summary>
    /// 开启合成详细页面
    /// </summary>
    public void f_OpenCompDetail(SyntheticDT tSyntheticDT)
    {
		m_BtnGRP.SetActive (false);
	    tUIScrollView.gameObject.SetActive (false);
        m_SynthesisDetail.f_Open(tSyntheticDT);
		m_SynthesisPanel.gameObject.SetActive (false);


        // Return now goes back to the recipe list instead of closing the screen.
        UIEventListener.Get(m_BtnReturn).onClick = this.f_CloseCompDetail;
        /// 关闭底部选择菜单
        SettingPanelMain.instance.m_DragDomain.gameObject.SetActive(false);
    }

    /// <summary>
    /// 返回到合成选择面板
    /// </summary>
    public void f_CloseCompDetail(UnityEngine.Object data)
    {
		m_BtnGRP.SetActive (true);
        m_SynthesisDetail.f_Close();
		m_SynthesisPanel.gameObject.SetActive (true);
        // Rebinding to f_Close restores the list-level meaning of return.
        UIEventListener.Get(m_BtnReturn).onClick = this.f_Close;

		tUIScrollView.gameObject.SetActive(true);
        /// 打开底部选择菜单
        SettingPanelMain.instance.m_DragDomain.gameObject.SetActive(true);
    }

    public void f_Open()
    {
		tUIScrollView.gameObject.SetActive (true);
        this.gameObject.SetActive(true);
        m_BGGRP.SetActive(true);
        ///打开合成选择面板
        f_OpenSynthesisPanel();
        UIEventListener.Get(m_BtnReturn).onClick = this.f_Close;
		m_SynthesisPanel.f_Open ();
        SettingPanelMain.instance.f_CloseMainPage();
    }

    public void f_Close(UnityEngine.Object data)
    {
		// Also hides the drag area, arrows and page count used by the recipe list before the main
		// page reopens.
		tUIScrollView.gameObject.SetActive (false);
        SettingPanelMain.instance.m_DragDomain.SetActive(false);
        SettingPanelMain.instance.m_ArrowGRP.SetActive(false);
        /// 将底部页码设置为消失
        SettingPanelMain.instance.m_PageCount.gameObject.SetActive(false);
		m_SynthesisPanel.f_Close ();
        this.gameObject.SetActive(false);
        m_BGGRP.SetActive(false);

        SettingPanelMain.instance.f_OpenMainPage();
    }
}
