/*
 * Controls the building level-up panel. f_Open clears the cached goods selection, reads the hit
 * building's info and dispatches UI_UPDATE_VIEW, which Awake routes to
 * BuildLevelUpView.f_MsgUpdate. That refresh also sets NeedCoin. Sending compares the player's
 * game money with NeedCoin, locks the button and asks the server for the level-up. The reply
 * replaces BuildInfor and plays the sprite animations, and only then refreshes the view. f_Close
 * hides the panel and reopens the build command UI.
 */
using UnityEngine;
using System.Collections;

public class BuildLevelUp : FLEventDispatcherMono {

    public BuildLevelUpView m_BuildLevelUpView;

    public UI2DSpriteAnimation[] m_UI2DSpriteAnimation;

    private BuildInfor m_BuildInfor;
    public BuildInfor BuildInfor {
        get {
            return m_BuildInfor;
        }
    }

    private int _NeedCoin = 0;
    public int NeedCoin {
        get { return _NeedCoin; }
        set { _NeedCoin = value; }
    }

    
    public void f_Open() {
        UIValueCache.aUseGood.Clear();

        this.gameObject.SetActive(true);
        m_BuildInfor = StaticValue.m_CurHitBuild.f_GetBuildInfor();
        f_Update_View();
    }

    public void f_Close() {
        this.gameObject.SetActive(false);
        GameMain.GetInstance().OpenBuildCmd();
    }


    #region 网络服务

    public void f_SendBuildLevelUpMessage() {
        // When coins are short, result panel kind 1 is shown and no request is sent.
        if (StaticValue.m_PlayerDT.m_iMoneyGame < _NeedCoin) {
            SettingPanelMain.instance.f_ShowResultGo2Panel(1, string.Empty);
            return;
        }

        // Locking before the request blocks a second send. The next refresh decides the button
        // state again.
        m_BuildLevelUpView.f_LockButton();

        GameSocket.GetInstance().f_BuildLevelUp(m_BuildInfor ,UIValueCache.aUseGood ,Callback_LevelUp ,this);
    }
    #endregion

    #region 分发事件
    public void f_Update_View() {
        FLEventBase flEvent = new FLEventBase(UIMessageDef.UI_UPDATE_VIEW);
        DispatchEvent(flEvent);
    }
    #endregion

    #region CallBack
    // 事件回调
    void Callback_LevelUp(object data) {
        // The callback data is the building's updated info, which replaces the cached one.
        m_BuildInfor = (BuildInfor)data;

        this.StartCoroutine("Anim");
    }
    #endregion

    //动软
    IEnumerator Anim() {
        for (int i = 0; i < m_UI2DSpriteAnimation.Length; i++) {
            m_UI2DSpriteAnimation[i].gameObject.SetActive(true);
            m_UI2DSpriteAnimation[i].Play();
        }

        // Only the first animation is waited on, so the array must hold at least one. All of them
        // are hidden together once it stops.
        while (m_UI2DSpriteAnimation[0].isPlaying) {
            yield return null;
        }

        for (int i = 0; i < m_UI2DSpriteAnimation.Length; i++) {
            m_UI2DSpriteAnimation[i].gameObject.SetActive(false);
        }

        // The refresh after the animation redraws the new level and cost, and re-evaluates the
        // button lock.
        f_Update_View();
    }

    //游戏挂载时执行一次
    void Awake() {
        // The listener is removed again in OnDestroy, so each registration is paired with one
        // removal.
        AddEventListener(UIMessageDef.UI_UPDATE_VIEW ,m_BuildLevelUpView.f_MsgUpdate);
    }

    //游戏物体销毁时执行一次
    void OnDestroy() {
        RemoveEventListener(UIMessageDef.UI_UPDATE_VIEW, m_BuildLevelUpView.f_MsgUpdate);
    }
}
