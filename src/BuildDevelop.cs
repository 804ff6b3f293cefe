/*
 * Lets the player pick one upgrade path for the building in StaticValue.m_CurHitBuild and ask the
 * server to apply it. f_Open caches that building's info and splits its BuildTree.
 * f_SelectDevelopBuild then stores the chosen target BuildDT and the goods id it needs, which
 * f_SendDevelopBuildMessage sends. The view hears about each selection through the UI_UPDATE_VIEW
 * event registered in Awake.
 */
using UnityEngine;
using System;
using ccU3DEngine;

public class BuildDevelop : FLEventDispatcherMono {
    
    
    public BuildDevelopView m_BuildDevelopView;
    public UIEventTrigger m_UIEventTrigger;

    private BuildInfor m_BuildInfor;
    private BuildDT m_BuildDT;
    private string[] sBuildTree;
    private int iBuildNeedGoodID;
    private int iIndex;
    public int Index { get { return iIndex; } }
    public string[] BuildTree { get { return sBuildTree; } }
    public BuildDT BuildDT { get { return m_BuildDT; } }
    public BuildInfor BuildInfor { get { return m_BuildInfor; } }

    public BuildDevelopAnim m_buildDevAnim;//3D动画脚本

    public void f_Open() {
        this.gameObject.SetActive(true);
        m_BuildInfor = StaticValue.m_CurHitBuild.f_GetBuildInfor();
        // Entries are separated by "#", and each is later split by ";" into a BuildDT id and a
        // goods id, so "5;101#6;102" gives two choices.
        sBuildTree = ccMath.f_String2ArrayString(m_BuildInfor.m_BuildDT.BuildTree, "#");
        m_BuildDevelopView.f_Init_View();
        // Runs the onClick handlers of the assigned trigger as if it had been clicked, after the
        // view has been initialised.
        EventDelegate.Execute(m_UIEventTrigger.onClick);

    }

    public void f_Close() {

        this.gameObject.SetActive(false);
    }

    public void f_SendDevelopBuildMessage() {

        // Nothing is sent until an entry has been chosen, because both values are only set by
        // f_SelectDevelopBuild.
        if(iBuildNeedGoodID == 0 || m_BuildDT == null) {
            return;
        }

        int iGoodPoolKeyID = StaticValue.m_GoodsPool.f_GetKeyId(iBuildNeedGoodID, 1);
        GameSocket.GetInstance().f_BuildDevelop(m_BuildInfor,m_BuildDT, iGoodPoolKeyID, Callback_Server, null);
        GameSet.f_ReadWeakMonsterMode();

        #region 弱国模式
        // Any value other than -999 read by f_ReadWeakMonsterMode also broadcasts
        // GLO_UI_PLAYLEVELUP with 999.
        if (UIValueCache.m_WeakMonsterMode != -999) {
            glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_PLAYLEVELUP, 999);
        }
        #endregion
    }

    public void f_SelectDevelopBuild(GameObject obj) {
        // The clicked object's name must parse as an index into the tree, so "1" selects the
        // second entry. An index past the end is still stored, but the previous BuildDT and goods
        // id stay in place.
        iIndex = int.Parse(obj.name);
        if(iIndex >= sBuildTree.Length) {
            return;
        }
        int[] intTemp = ccMath.f_String2ArrayInt(sBuildTree[iIndex], ";");
        m_BuildDT = glo_Main.GetInstance().m_SC_Pool.m_BuildSC.f_Get(intTemp[0]);
        iBuildNeedGoodID = intTemp[1];
        f_Update_View();
    }

    public void f_Update_View() {
        FLEventBase e_temp = new FLEventBase(UIMessageDef.UI_UPDATE_VIEW);
        DispatchEvent(e_temp);
    }
    private void Callback_Server(object tData) {
        // A result of 0 is success. Any other code is cast to eMsgOperateResult, and its name is
        // used as the language key for the message.
        int _err = (int)tData;
        if(_err == 0) {
            m_buildDevAnim.PlayAnim(m_BuildInfor.m_vPos);
            SettingPanelMain.instance.ShowTextAnim_ResultInfo("建筑进阶成功");
            SettingPanelMain.instance.m_BuildMain.f_CloseBuildMain();
        }
        else {
            SettingPanelMain.instance.f_ShowResult(LanguageManager.GetKey(((eMsgOperateResult)_err).ToString()));
        }
    }

    void BulidDevelopAnim() {
        m_BuildInfor = StaticValue.m_CurHitBuild.f_GetBuildInfor();
        m_buildDevAnim.PlayAnim(m_BuildInfor.m_hBuild.f_GetFoot());
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.G))
        {
            BulidDevelopAnim();
        }

    }

    private void Awake() {
        AddEventListener(UIMessageDef.UI_UPDATE_VIEW, m_BuildDevelopView.f_MsgUpdate);
    }
    private void OnDestroy() {
        RemoveEventListener(UIMessageDef.UI_UPDATE_VIEW, m_BuildDevelopView.f_MsgUpdate);
    }
}
