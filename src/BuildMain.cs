/*
 * Top-level building window that switches between the level-up and develop sub-panels. iCurPanel
 * (0 none, 1 level-up, 2 develop) makes a click on the active tab do nothing. m_spCache holds the
 * highlighted tab sprite so a switch can un-highlight it. f_OpenBuildMain shows the window and
 * runs m_UIOnClick's handlers to open the default tab. It also locks the develop button when the
 * hit building has no BuildTree. f_CloseBuildMain resets iCurPanel and closes both sub-panels.
 */
using UnityEngine;

public class BuildMain : MonoBehaviour {

    public GameObject m_BGGRP;
    //gameObjet Setting

    public BuildLevelUp m_BuildLevelUp;
    public BuildDevelop m_BuildDevelop;

    public UIButton m_UIOnClick;

    public UISprite m_BtnDevolop;

    // private member
    private UISprite m_spCache;

    private int iCurPanel = 0;

    public void f_OpenBuildLevelUpPanel(UISprite sp) {  
        if (iCurPanel == 1) return;
        iCurPanel = 1;

        m_BuildLevelUp.f_Open();
        m_BuildDevelop.f_Close();

        UITools.SetOrCancleHighlight(m_spCache, false);

        UITools.SetOrCancleHighlight(sp, true);
        m_spCache = sp;
    }

    public void f_OpenBuildDevlopPanel(UISprite sp) {
        // The lock check on id 190007 comes first. If it fails, nothing changes, not even
        // iCurPanel.
        if (!UITools.f_CheckButtonLock(190007 ,sp, true)) return;
        if (iCurPanel == 2) return;
        iCurPanel = 2;

        m_BuildDevelop.f_Open();
        m_BuildLevelUp.f_Close();

        UITools.SetOrCancleHighlight(m_spCache, false);

        UITools.SetOrCancleHighlight(sp, true);
        m_spCache = sp;
    }

    #region Open/Close Panel 
    /// <summary>
    /// 开启建筑(主面板)
    /// </summary>
    public void f_OpenBuildMain() {
        this.gameObject.SetActive(true);
        m_BGGRP.SetActive(true);

        //默认显示升级面板
        EventDelegate.Execute(m_UIOnClick.onClick);

        BuildInfor build = StaticValue.m_CurHitBuild.f_GetBuildInfor();
        string[] buildTree = ccMath.f_String2ArrayString(build.m_BuildDT.BuildTree ,"#");
        // An empty BuildTree string gives either no entries or an empty first entry, and both
        // cases lock the develop button.
        if(buildTree.Length == 0 || string.IsNullOrEmpty(buildTree[0])) {
            UITools.BtnLockOrUnlock(m_BtnDevolop ,true);
        } else {
            UITools.BtnLockOrUnlock(m_BtnDevolop, false ,UITools.COLORINDEX.RED);
        }

        SettingPanelMain.instance.f_CloseMainPage();
    }

    public void f_CloseBuildMain() {
        // Resetting to 0 means the default tab click on the next open is not ignored.
        iCurPanel = 0;

        m_BuildLevelUp.f_Close();
        m_BuildDevelop.f_Close();

        this.gameObject.SetActive(false);    
        m_BGGRP.SetActive(false);

        SettingPanelMain.instance.f_OpenMainPage();
    }
    #endregion 
}
