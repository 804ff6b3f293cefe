/*
 * Drives the in-battle HUD: hero portraits and HP bars, the auto/manual fight toggle, the pause
 * and sound panel, and the flow from the end of a battle to the result page and scene exit. Start
 * subscribes to UI-visibility and battle-over messages, and Init must then be called to fill the
 * hero slots and subscribe to HP and death updates. When the battle ends, iResult moves from -1 to
 * 1 (win) or 2 (loss), an ending movie plays, and Callback_ShowResult reports the outcome to the
 * server. Leaving the battle may first open a friend-add prompt for the helper player, and
 * RealExitBattleScene unsubscribes the listeners before handing control to BattleMain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using ccU3DEngine;

public class BattleUIMain : MonoBehaviour {

    public UILabel m_testLabel;
    /// <summary>
    /// Slot-parallel with m_hp: index i of both arrays shows the same team member, the one at
    /// m_MonsterPoolDTList[i].
    /// </summary>
    public BattleUIHeroBehaviour[] m_heroes;
    public UISlider[] m_hp;
    public SkillMain skillMain;
    public UISprite m_fightMode;//战斗模式
    public UISprite m_fightModeSelect;//战斗模式
    public UISprite m_fightModeBG;//战斗模式
    public BattleUIResultPage bUIRP;
    public MovieMain m_MovieMain;//开始结束剧情对话
    public GameObject m_ConfirmExit;//确定放弃提示
    public HelpFriendAdd m_AddFriend;

    public GameObject m_InFightUIGrp;//战斗UI组
    public GameObject m_PauseBtn;//暂停游戏按钮
    public GameObject m_PauseGameGRP;//暂停游戏设置UI组
    public UILabel m_MusicLabel;//背景音乐设置
    public UILabel m_SoundLabel;//音效设置
    public GameObject m_MusicCloseTips;//背景音乐关闭提示
    public GameObject m_SoundCloseTips;//音效关闭提示
    public UILabel m_WinConditionLabel;//胜利条件
    public UILabel m_LoseConditionLabel;//失败条件
    public GameObject m_PKModeCanNotClickMask;//多人PK模式Lock模式
    public GameObject m_PKModeHideGRP;//多人PK模式Lock模式

    List<MonsterPoolDT>     m_MonsterPoolDTList;
    UpdateRoleInforDT tUpdateRoleInforDT;
    /// <summary>
    /// -1 while fighting, 1 after a win, 2 after a loss; the value 2 is also what gets sent to the
    /// server as the battle result.
    /// </summary>
    int iResult = -1;//战斗结束状态
    void Start()
    {
        glo_Main.GetInstance().m_UIMessagePool.f_AddListener(MessageDef.BATTLEUIOPERATION,      Callback_BattleUIOperation,this);//战斗UI隐藏
        glo_Main.GetInstance().m_GameMessagePool.f_AddListener(MessageDef.BATTLEOVER, Callback_BattleFinish, this); //战斗结束回调
        //ui初始化
        UICamera.currentCamera = GameObject.Find("UI Root (2D)").transform.Find("Camera").GetComponent<Camera>();  
        m_testLabel.text = "";
        if (GloData.m_bDebug)
        {
            StaticValue.m_testLabel = m_testLabel;
            m_testLabel.gameObject.SetActive(true);
        }

        // State type 3 locks the player out: AI is forced on (m_iAutoAI = 1), the mode toggle
        // shows its lock sprite, and pausing is removed.
        if (StaticValue.m_BattleDT.m_StateDT.m_iStateType == 3)
        {
            m_PKModeCanNotClickMask.SetActive(true);
            StaticValue.m_iAutoAI = 1;
            m_PKModeHideGRP.SetActive(false);
            m_fightMode.transform.FindChild("Lock_Sprite").gameObject.SetActive(true);         
            m_fightModeSelect.gameObject.SetActive(false);
            m_PauseBtn.SetActive(false);
        }
        // Syncs the toggle sprites with whatever m_iAutoAI currently holds, including the value
        // forced just above.
        FightModeShow();
    }

    public void Init()
    {
        // The last argument here and on the HP listener is null, while RealExitBattleScene removes
        // these two by message id alone.
        glo_Main.GetInstance().m_GameMessagePool.f_AddListener(MessageDef.UPDATEDIEINFOR, Callback_HeroDie, null);

        // Must run before InitMessage, which walks m_MonsterPoolDTList and would otherwise see a
        // null list.
        GetBattleHeroesInfo();
        InitMessage();
        skillMain.UpdateSkillInfo();
    }

    private void InitMessage()
    {       
        glo_Main.GetInstance().m_GameMessagePool.f_AddListener(MessageDef.UPDATEHEROBLOOD, UpdateHPUI, null);

        int i = 0;
        foreach (MonsterPoolDT tHeroDT in m_MonsterPoolDTList)
        {
            // The float cast forces floating-point division, so HP 300 of max 1200 gives a slider
            // value of 0.25.
            float hpData = (float)RolePropertyTools.f_GetHP(tHeroDT) / RolePropertyTools.f_GetMaxHP(tHeroDT);
            m_hp[i].value = hpData;
            i++;
        }

    }

    //****战斗ui 显隐消息
    void Callback_BattleUIOperation(object oData)
    {
        bool bFlag = (bool)oData;
        // Once a result exists, visibility requests are ignored so the fight UI stays hidden
        // behind the ending movie and result page.
        if (iResult == -1)
            m_InFightUIGrp.SetActive(bFlag);
    }

    //***战斗结束消息

    void Callback_BattleFinish(object oData)
    {
        StaticValue.m_isOpenUIPanel = true;//开启战斗面板
        bool bflag = (bool)oData;//战斗胜利
        iResult = 1;

        if (!bflag)
        {
            iResult = 2;
        }
        // The UI panel is faded to zero here and restored to 1 in Callback_ShowResult after the
        // movie finishes.
        UICamera.currentCamera.GetComponent<UIPanel>().alpha = 0;

        if (iResult == 1)
        {
            // Win and loss play different end messages, but both continue in Callback_ShowResult.
            m_MovieMain.f_StartMovie(StaticValue.m_BattleDT.m_StateDT.EndMessage, Callback_ShowResult);

            if (PlayerTools.f_CheckNoobModeState())
            {
                NoobManager.GetInstance().IsWin = true;
            }
        }
        else
        {
            m_MovieMain.f_StartMovie(StaticValue.m_BattleDT.m_StateDT.End2Message, Callback_ShowResult);

            if (PlayerTools.f_CheckNoobModeState())
            {
                NoobManager.GetInstance().IsWin = false;
            }
        }
    }

    void Callback_ShowResult()
    {
        m_InFightUIGrp.SetActive(false);
        Camera.main.GetComponent<CamFadeInOut>().IsStart = true;
        UICamera.currentCamera.GetComponent<UIPanel>().alpha = 1;
        // The wait panel stays up until bUIRP.CallBack_BattleEnd runs with the server reply.
        bUIRP.m_waitPanel.gameObject.SetActive(true);

        // Type-2 states report through the ladder call keyed by player id; all other states report
        // the stage data.
        if (StaticValue.m_BattleDT.m_StateDT.m_iStateType == 2)
        {
            GameSocket.GetInstance().f_BattleLadderEnd(StaticValue.m_PlayerDT.m_iUserId, iResult, bUIRP.CallBack_BattleEnd, null);
        }
        else
        {
            //关卡战斗数据     
            GameSocket.GetInstance().f_BattleEnd(StaticValue.m_BattleDT.m_StateDT, iResult, bUIRP.CallBack_BattleEnd, null);
            if (iResult == 2)//战斗失败
            {
                // After a loss the result page is also fed a local result of 2 right away,
                // alongside the server report.
                bUIRP.CallBack_BattleEnd(2, 0, null);
            }
        }
        //新手引导场景切换
        glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.NOOB_SWITCH_SCENE, null);

        // Marks the stage id as seen in PlayerPrefs with the string "true", except for stage
        // 111000 and in debug builds.
        if (StaticValue.m_BattleDT.m_StateDT.Id != 111000 && !GloData.m_bDebug)
        {
            if (PlayerPrefs.GetString(StaticValue.m_BattleDT.m_StateDT.Id.ToString()) != "true")
            {
                PlayerPrefs.SetString(StaticValue.m_BattleDT.m_StateDT.Id.ToString(), "true");
            }
        }
        
    }
    //退出战斗
    public void f_ExitBattleScene()
    {
        bUIRP.gameObject.SetActive(false);

        // When the helper-friend prompt opens, the exit is deferred until f_AddFriend or
        // f_CancleAddFirend finishes it.
        if (AddFriendShow())
            return;

        RealExitBattleScene();       
    }

    //重新挑战-继续战斗
    public void f_ChalengeAgain()
    {
        // Records the stage id for the retry before leaving, then exits through the same path as
        // f_ExitBattleScene.
        UIValueCache.m_ChalengePassId = StaticValue.m_BattleDT.m_StateDT.Id;

        bUIRP.gameObject.SetActive(false);
        if (AddFriendShow())
            return;
        RealExitBattleScene();
    }


    //显示好友添加
    private bool AddFriendShow()
    {
        // -99 marks a battle without a helper player, so no prompt is shown.
        if (StaticValue.m_BattleDT.m_iBattleFriendUserId != -99)
        {
            MessageBox.DEBUG("协助好友ID ： " + StaticValue.m_BattleDT.m_iBattleFriendUserId);

            // A helper who is already a friend needs no prompt, and false lets the caller exit at
            // once.
            if (StaticValue.m_FriendPool.f_Get(StaticValue.m_BattleDT.m_iBattleFriendUserId) != null)
            {
                MessageBox.DEBUG("协助好友ID ： " + StaticValue.m_BattleDT.m_iBattleFriendUserId + "已经是当前账号好友");
                return false;
            }
            m_AddFriend.f_Open();

            FriendDT tFriendDT = StaticValue.m_FriendPool.f_Get(StaticValue.m_BattleDT.m_iBattleFriendUserId);
            if (tFriendDT == null)
            {
                // Fills the dialog from a server lookup; the result arrives in
                // Callback_SearchFriend, and true keeps the caller from exiting meanwhile.
                GameSocket.GetInstance().f_FindFriend(StaticValue.m_BattleDT.m_iBattleFriendUserId, Callback_SearchFriend, this);
                return true;
            }
            else
                m_AddFriend.f_Show(tFriendDT);

            return true;
        }
        return false;
    }

    private void Callback_SearchFriend(object data)
    {
        FriendDT tFriendDT = (FriendDT)data;

        // If the lookup finds nobody, there is no one to show, so the battle is left as if the
        // player declined.
        if (tFriendDT == null)
        {
            f_CancleAddFirend();
            return;
        }
        m_AddFriend.f_Show(tFriendDT);      
    }

    public void f_AddFriend()
    {
        m_AddFriend.f_Close();
        //发送添加好友请求
        GameSocket.GetInstance().f_RequestAddFriend(StaticValue.m_BattleDT.m_iBattleFriendUserId, null, this);
        RealExitBattleScene();
    }
    public void f_CancleAddFirend()
    {
        RealExitBattleScene();
    }

    //实际关闭战斗场景
    private void RealExitBattleScene()
    {
        // Removes the listeners added in Start and Init, so a later battle scene doesn't get
        // duplicate callbacks on the shared message pools.
        glo_Main.GetInstance().m_UIMessagePool.f_RemoveListener(MessageDef.BATTLEUIOPERATION,      Callback_BattleUIOperation, this);
        glo_Main.GetInstance().m_GameMessagePool.f_RemoveListener(MessageDef.UPDATEDIEINFOR);
        glo_Main.GetInstance().m_GameMessagePool.f_RemoveListener(MessageDef.UPDATEHEROBLOOD);
        glo_Main.GetInstance().m_GameMessagePool.f_RemoveListener(MessageDef.BATTLEOVER); //战斗结束回调
        StaticValue.m_isOpenUIPanel = false;//关闭战斗面板
        // Scene teardown itself happens in BattleMain; this method only clears this object's
        // subscriptions and the panel flag first.
        BattleMain.GetInstance().f_BtnExitBattle(null);
    }
    //****定义按钮事件
    public void f_CancleFight()
    {
        f_ConfirmExitBattle();
    }
    public void f_ConfirmExitBattle()
    {
        // Quitting counts as a loss: result 2 is sent with no callback, so no result page follows
        // and the scene exits directly.
        if (StaticValue.m_BattleDT.m_StateDT.m_iStateType == 2)
        {
            GameSocket.GetInstance().f_BattleLadderEnd(StaticValue.m_PlayerDT.m_iUserId, 2, null, null);
        }
        else
        {
            GameSocket.GetInstance().f_BattleEnd(StaticValue.m_BattleDT.m_StateDT, 2, null, null);
        }
        if (PlayerTools.f_CheckNoobModeState())
        {
            NoobManager.GetInstance().IsWin = false;
        }
        RealExitBattleScene();
    }
    public void f_CancleExitBattle()
    {
        m_ConfirmExit.SetActive(false);
    }
    public void UpdateHeroUI(object data)
    {
        GetBattleHeroesInfo();
    }

    //切换战斗模式（自动/手动）
    public void f_ChangeFightMode()
    {
        // The mode can't change in state type 3, where Start fixed it to auto.
        if (StaticValue.m_BattleDT.m_StateDT.m_iStateType == 3)
        {
            return;
        }
        // m_iAutoAI works as a 0/1 flag: 0 is manual, any other value is treated as auto and flips
        // back to 0.
        if (StaticValue.m_iAutoAI == 0)
        {
            StaticValue.m_iAutoAI = 1;            
        }
        else
        {
            StaticValue.m_iAutoAI = 0;            
        }
        FightModeShow();

        Debug.LogWarning("当前战斗模式：" + StaticValue.m_iAutoAI);
    }
    //强制手动
    public void f_CancleFightMode()
    {
        if (StaticValue.m_BattleDT.m_StateDT.m_iStateType == 3)
        {
            return;
        }
        StaticValue.m_iAutoAI = 0;
        FightModeShow();
        
    }

    void FightModeShow()
    {
        if (StaticValue.m_iAutoAI == 0)
        {
            // Every "2" in the sprite name becomes "1", so a name such as "mode2" becomes "mode1"
            // in manual mode. The auto branch reverses this, so the names must differ only by that
            // digit.
            m_fightModeSelect.spriteName = m_fightModeSelect.spriteName.Replace("2", "1");
            m_fightModeBG.spriteName = m_fightModeBG.spriteName.Replace("2", "1");
        }
        else
        {
            m_fightModeSelect.spriteName = m_fightModeSelect.spriteName.Replace("1", "2");
            m_fightModeBG.spriteName = m_fightModeBG.spriteName.Replace("1", "2");
        }
    }

    //从已缓存的数据中查找己方出战将领信息    

    private void GetBattleHeroesInfo()
    {

        HeroPool tHeroPool = null;
        tHeroPool = StaticValue.m_BattleDT.m_CurBattleTeamHeroPool;
        // The team comes from the battle data's cached hero pool, not from a server call.
        m_MonsterPoolDTList = tHeroPool.f_GetAll();

        // With an empty team, every portrait and HP bar is hidden.
        if (m_MonsterPoolDTList.Count == 0)
        {
            {
                for (int i = 0; i < m_heroes.Length; ++i)
                {
                    m_heroes[i].gameObject.SetActive(false);
                    m_hp[i].gameObject.SetActive(false);
                }
            }
            return;
        }
        //显示头像
        for (int i = 0; i < m_heroes.Length; ++i)
        {
            // Slots past the team size are hidden, so a team of 2 fills slots 0 and 1 and hides
            // the rest.
            if (i < m_MonsterPoolDTList.Count)
            {
                m_heroes[i].gameObject.SetActive(true);

                m_heroes[i].m_heroIcon.atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(m_MonsterPoolDTList[i].m_GameNpcDT.iNpcIcon);
                m_heroes[i].m_heroIcon.spriteName = m_MonsterPoolDTList[i].m_GameNpcDT.iNpcIcon.ToString();
                m_heroes[i].HeroPoolDT = m_MonsterPoolDTList[i];

                // The cooldown mask reuses the portrait sprite so its fill overlay matches the
                // icon.
                m_heroes[i].m_Mask.atlas = m_heroes[i].m_heroIcon.atlas;
                m_heroes[i].m_Mask.spriteName = m_heroes[i].m_heroIcon.spriteName;

                // Publishes the slot-to-hero mapping in StaticValue so other code can look up the
                // hero in UI slot i.
                StaticValue.m_aUIHeroMonsterPoolDT[i] = m_MonsterPoolDTList[i];

                m_hp[i].gameObject.SetActive(true);
                m_hp[i].value = (float)RolePropertyTools.f_GetHP(m_MonsterPoolDTList[i]) / RolePropertyTools.f_GetMaxHP(m_MonsterPoolDTList[i]);

                //第一个主角
                if (i == 0)
                    //设为当前操作英雄
                    SceneTools.f_SetCurHitHero(m_MonsterPoolDTList[i]);
                
            }
            else
            {
                m_heroes[i].gameObject.SetActive(false);

                m_heroes[i].m_heroIcon.atlas = null;

                
                m_hp[i].gameObject.SetActive(false);
            }
        }
    }


    private void UpdateHPUI(object data)
    {
        UpdateRoleInforDT updateRoleInforDT = (UpdateRoleInforDT)data;

        if (updateRoleInforDT == null) return;
        
        for (int i = 0; i < m_hp.Length; ++i)
        {
            if (i < m_MonsterPoolDTList.Count)
            {
                // Only the slot whose hero id matches is updated, and fData1 is written straight
                // into the slider.
                if (updateRoleInforDT.iRoleId == m_MonsterPoolDTList[i].m_iId)
                {
                    m_hp[i].value = updateRoleInforDT.fData1;
                }
            }
            else
            {
                // Slots beyond the team size are zeroed on every HP message.
                m_hp[i].value =0;
            }
        }
    }
    private void Callback_HeroDie(object data)
    {


        // Without a current controlled hero, death updates are ignored entirely, including the
        // teammate cooldown masks below.
        if (StaticValue.m_CurHitHero == null)
            return;

        tUpdateRoleInforDT = (UpdateRoleInforDT)data;

        //出战死亡
        if (tUpdateRoleInforDT.iRoleId == StaticValue.m_CurHitHero.m_iId)
        {
            // When the controlled hero is the one affected, the skill bar is rebuilt so it no
            // longer shows that hero's skills.
            skillMain.UpdateSkillInfo();
        }
        //队友冷却
        for (int i = 0; i < m_MonsterPoolDTList.Count; ++i)
        {
            if (tUpdateRoleInforDT.iRoleId == m_MonsterPoolDTList[i].m_iId)
            {
                // A positive fData1 shows the mask at 0.7 alpha and fills it by that amount, so
                // 0.5 covers half the portrait; zero or less hides it.
                if (tUpdateRoleInforDT.fData1 > 0)
                {
                    m_heroes[i].m_Mask.alpha = 0.7f;
                    m_heroes[i].m_Mask.fillAmount = tUpdateRoleInforDT.fData1;
                }
                else
                {
                    m_heroes[i].m_Mask.alpha = 0;
                    m_heroes[i].m_Mask.fillAmount = 0;

                }
            }
        }
    }
    /// <summary>
    /// 暂停游戏
    /// </summary>
    public void f_PauseGame()
    {
        // The pause broadcast goes out before the panel opens, and f_ResumeGame broadcasts
        // RESUMEGAME after closing it.
        glo_Main.GetInstance().m_GameMessagePool.f_Broadcast(MessageDef.PAUSEGAME, null);
        m_PauseBtn.SetActive(false);
        m_PauseGameGRP.SetActive(true);
        // Refreshing the labels also saves the settings through GameSet each time the pause panel
        // opens.
        MusicLabelChange();
        SoundLabelChange();

        m_WinConditionLabel.text = "胜利条件：" + StaticValue.m_BattleDT.m_StateDT.WinMessage;
       

        // With no lose message, the lose-condition row is hidden by deactivating its parent, not
        // just the label.
        if (StaticValue.m_BattleDT.m_StateDT.LoseMessage == string.Empty)
        {           
            m_LoseConditionLabel.transform.parent.gameObject.SetActive(false);
        }
        else
        {            
            m_LoseConditionLabel.transform.parent.gameObject.SetActive(true);
            m_LoseConditionLabel.text = "失败条件："+StaticValue.m_BattleDT.m_StateDT.LoseMessage;
           
        } 
    }
    //继续游戏
    public void f_ResumeGame()
    {
        m_PauseGameGRP.SetActive(false);
        m_PauseBtn.SetActive(true);
        glo_Main.GetInstance().m_GameMessagePool.f_Broadcast(MessageDef.RESUMEGAME, null);
    }
    //改变背景音乐播放状态
    public void f_ChangeState_Music()
    {
        // The setting is a global flag in StaticValue; saving happens in MusicLabelChange.
        StaticValue.m_isPlayMusic = !StaticValue.m_isPlayMusic;
        MusicLabelChange();
    }
    //改变背景音乐播放标志
    private void MusicLabelChange()
    {
        if (StaticValue.m_isPlayMusic)
        {
            m_MusicLabel.text = "背景音乐：开";
            m_MusicCloseTips.SetActive(false);
        }
        else
        {
            m_MusicLabel.text = "背景音乐：关";
            m_MusicCloseTips.SetActive(true);
        }
        // Saves after every label refresh, so each toggle is written at once.
        GameSet.f_SaveGameSet();
    }


    //改变音效播放状态
    public void f_ChangeState_Sound()
    {
        // The setting is a global flag in StaticValue; saving happens in SoundLabelChange.
        StaticValue.m_isPlaySound = !StaticValue.m_isPlaySound;
        SoundLabelChange();
    }
    //改变音效播放状态标志
    private void SoundLabelChange()
    {
        if (StaticValue.m_isPlaySound)
        {
            m_SoundLabel.text = "音效：开";
            m_SoundCloseTips.SetActive(false);
        }
        else
        {
            m_SoundLabel.text = "音效：关";
            m_SoundCloseTips.SetActive(true);
        }
        GameSet.f_SaveGameSet();
    }
    

    void FixedUpdate()
    {
        // In tutorial mode, the guide's lock flag decides each physics step whether the mode
        // toggle and pause button are shown. Value 1 hides them, 2 shows them, and any other value
        // leaves them as they are.
        if (PlayerTools.f_CheckNoobModeState())
        {
            switch (NoobManager.GetInstance().NoobPoolDT.m_NoobDT.iLockDragScreen)
            {
                case 1://锁死 
                    m_fightMode.gameObject.SetActive(false);
                    m_PauseBtn.SetActive(false);
                    break;

                case 2://解锁
                    m_fightMode.gameObject.SetActive(true);
                    m_PauseBtn.SetActive(true);

                    break;
            }
        }
    }

    void OnDestroy()
    {
    }
}
