/*
 * Drives the stage-selection screen. The world map passes a map ID and its flag group to
 * f_PassPageOpenButton, which fills _stateDTList and colours the flag sprites for the current
 * difficulty through UpdateStateDTInfo. Tapping a flag opens m_StateDetailUI with a StateDT in
 * debug builds and a StatePoolDT otherwise. f_LoadingPageOpenButton then checks bag space, energy
 * and daily limits and asks HelpFriend for an optional helper, whose answer flows through
 * Callback_StartBattle and StartBattle into GameMain. While the page is open, Update lets the
 * player drag the flag group vertically within a clamped range.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChoosePassMain : AllPanelMain
{
    public GameObject m_RootController;
    public UIPanel m_WorldMapSwitch;
    public GameObject m_WorldBtnGRP;

    public UIPanel m_PassPageSwitch;
    public UILabel m_CurPowerLabel;

    public GameObject m_selModeIcon;
    public Transform m_mapMarkParent;
    public HelpFriend m_HelpFriend;

    public UISprite m_PutonSp;
    public UISprite m_KunnanSp;

    public StateDetailUI m_StateDetailUI;

    private int _mapID;
    /// <summary>
    /// Flag group of the open map, set by f_PassPageOpenButton. UpdateStateDTInfo reads its child
    /// sprites and Update uses its height for the drag range, so it must be set before either runs.
    /// </summary>
    private UITexture _mapMarkGRP;
    /// <summary>
    /// Selected difficulty. Every list lookup passes it cast to int, and f_LoadingPageOpenButton
    /// uses it to decide whether the daily hard-mode cap applies.
    /// </summary>
    private DIFFICULT _difficulty;
    /// <summary>
    /// 当前关卡关联的可通关的StateDT
    /// </summary>
    private List<StateDT> _stateDTList;
    /// <summary>
    /// 关卡拥有的可选择的StatePoolDT
    /// </summary>
    private List<StatePoolDT> m_StatePoolDTList;
    /// <summary>
    /// Child flag sprites of _mapMarkGRP, refreshed by each UpdateStateDTInfo. Their names must
    /// parse as integers because they are matched against PassNumber.
    /// </summary>
    UISprite[] parts;
    /// <summary>
    /// True when the pool returns at least one KUNNAN entry for the map; f_HardDifficult refuses to
    /// switch without it.
    /// </summary>
    bool hasDifficul;

    public override void f_OpenPanel()
    {
        isOpen = true;
        // Energy is shown as current/max, so 12 and 60 give "12/60".
        m_CurPowerLabel.text = StaticValue.m_PlayerDT.m_iEnergy + "/" + StaticValue.m_PlayerDT.m_iEnergyMax;
        m_RootController.SetActive(true);
        m_WorldMapSwitch.alpha = 1;
        base.f_OpenPanel();
    }

    public override void f_ClosePanel()
    {
        isOpen = false;
        // Clears the highlight left in the shared UIValueCache.spCache before dropping it. The
        // lists are nulled so that UpdateStateDTInfo creates _stateDTList anew on the next open.
        UITools.SetOrCancleHighlight(UIValueCache.spCache, false);
        UIValueCache.spCache = null;
		_stateDTList = null;
        m_StatePoolDTList = null;
        StaticValue.m_isOpenUIPanel = false;

        m_WorldMapSwitch.alpha = 0f;
        m_RootController.SetActive(false);
        base.f_ClosePanel();
    }

    /// <summary>
    /// 按下关卡时打开页面
    /// </summary>
    public void f_PassPageOpenButton(int mapID, GameObject mapMarkGRP)
    {
        // hasDifficul depends only on whether the KUNNAN list for this map has entries, whichever
        // difficulty is shown.
        ArrayList array = StaticValue.m_StatePool.f_GetHaveStateListForRace(mapID, (int)DIFFICULT.KUNNAN);
        if (array.Count > 0)
        {
            hasDifficul = true;
        }
        else
        {
            hasDifficul = false;
        }
		
		GameSet.f_ReadWeakDifficalMode();
        // The broadcast with 888 goes out only when UIValueCache.m_WeakDifficalMode, read on the
        // line above, is not -888 and the map has KUNNAN entries.
        if(UIValueCache.m_WeakDifficalMode != -888 && hasDifficul)
        {
            glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_PLAYLEVELUP, 888);
        }
        
        mapMarkGRP.SetActive(true);
        _mapID = mapID;
        _mapMarkGRP = mapMarkGRP.GetComponent<UITexture>();
        // The flag group is recentred and the page always starts on PUTONG difficulty; canDrag
        // then lets Update move m_mapMarkParent.
        _mapMarkGRP.transform.localPosition = Vector3.zero;
        f_NormalDifficult();
        m_PassPageSwitch.alpha = 1;
		canDrag = true;
    }

    /// <summary>
    /// 按下返回按键返回到地图
    /// </summary>
    public void f_ReturnButton()
    {
        // Hides the page, turns dragging off and recentres m_mapMarkParent.
        m_PassPageSwitch.alpha = 0f;
        _mapMarkGRP.gameObject.SetActive(false);
		canDrag = false;
		m_mapMarkParent.localPosition = Vector3.zero;
    }

    public void f_NormalDifficult()
    {
        m_PutonSp.color = Color.white;
        // A 0.7 grey marks the unselected difficulty button; f_HardDifficult swaps the two
        // colours.
        m_KunnanSp.color = new Color(0.7f, 0.7f, 0.7f, 1f);
        _difficulty = DIFFICULT.PUTONG;
        UpdateStateDTInfo();
    }

    public void f_HardDifficult()
    {
        // Without KUNNAN entries the switch is refused with the unlock message, and the
        // difficulty, colours and flags stay unchanged.
        if (!hasDifficul)
        {
            string key = "困难模式需要在普通模式通关后解锁";
            SettingPanelMain.instance.ShowTextAnim_ResultInfo(key, 35);
            return;
        }

        m_KunnanSp.color = Color.white;
        m_PutonSp.color = new Color(0.7f, 0.7f, 0.7f, 1f);
        _difficulty = DIFFICULT.KUNNAN;
        UpdateStateDTInfo();
    }

    /// <summary>
    /// 关卡旗帜函数
    /// </summary>
    public void f_SelectPartBehaviour(GameObject part)
    {
        // The sprite name is parsed as a PassNumber. If several entries share a number, the last
        // match wins because neither loop breaks.
        StateDT stateDT = null;
        if (GloData.m_bDebug)
        {
            // Debug builds search the whole configured list for this map and difficulty and pass
            // the StateDT itself. StartBattle casts State back to StateDT in this mode.
            List<StateDT> allList = glo_Main.GetInstance().m_SC_Pool.m_StateSC.f_GetList(_mapID, (int)_difficulty);
            foreach (StateDT p in allList)
            {
                if (p.PassNumber == int.Parse(part.name))
                {
                    stateDT = p;
                }
            }
            m_StateDetailUI.f_Open(stateDT);
        }
        else
        {
            // Normal builds search only the stages the pool returned in UpdateStateDTInfo, and a
            // flag with no such stage does nothing. The detail UI receives the pool's StatePoolDT,
            // which StartBattle and f_LoadingPageOpenButton cast back.
            foreach (StateDT p in _stateDTList)
            {
                if (p.PassNumber == int.Parse(part.name))
                {
                    stateDT = p;
                }
            }
            if (stateDT == null)
            {
                return;
            }
            StatePoolDT stateData = StaticValue.m_StatePool.f_GetStateInfor(stateDT.Race, stateDT.Id);
            m_StateDetailUI.f_Open(stateData);
        }
    }

    /// <summary>
    /// 端午活动关卡录用
    /// </summary>
    public void f_EnterState(GameObject obj)
    {
        // Starts at once with no helper, skipping the bag, energy and limit checks of
        // f_LoadingPageOpenButton.
        StartBattle(null);
    }

    /// <summary>
    /// 点击开始战斗，并且前置回调---开始发送关卡战斗请求
    /// </summary>
    public void f_LoadingPageOpenButton()
    {
        // The bag check comes first, so a full bag blocks debug builds too. A count equal to the
        // limit already counts as full, for example 100 goods with a limit of 100.
        if (StaticValue.m_GoodsPool.f_GetAllGoodsNum() >= StaticValue.m_PlayerDT.m_iItemBagLimit)
        {
            m_StateDetailUI.f_Close();
            SettingPanelMain.instance.f_ShowResultGo2Panel(3, string.Empty);
            return;
        }

        if (!GloData.m_bDebug)
        {
            if (m_StateDetailUI.State == null)
            {
                return;
            }
            // State holds a StatePoolDT here because f_SelectPartBehaviour and PassHuodong open
            // the detail UI with one outside debug builds.
            StatePoolDT stateData = (StatePoolDT)m_StateDetailUI.State;
            if (stateData.m_StateDT.EnargyPoint > StaticValue.m_PlayerDT.m_iEnergy)
            {
                SettingPanelMain.instance.f_ShowResultGo2Panel(2, string.Empty);
                return;
            }
            // Type 0 stages have a daily cap only on KUNNAN: with HardModeLimit 3 and iTimeCount 3
            // the start is refused. Type 1 stages compare ActivityLimit with the total that
            // PassHuodong sums into m_activeStageChallengeTime. Other cases go through.
            if (stateData.m_StateDT.m_iStateScType == 0 && _difficulty == DIFFICULT.KUNNAN)
            {
                Debug.LogWarning(stateData.iTimeCount);
                if (StaticValue.m_PlayerDT.m_VipLvDT.HardModeLimit <= stateData.iTimeCount)
                {
                    SettingPanelMain.instance.ShowTextAnim_ResultInfo("今日的可挑战次数已用完", 35);
                    return;
                }
            }
            else if (stateData.m_StateDT.m_iStateScType == 1 && StaticValue.m_PlayerDT.m_VipLvDT.ActivityLimit <= UIValueCache.m_activeStageChallengeTime)
            {
                SettingPanelMain.instance.ShowTextAnim_ResultInfo("今日的可挑战次数已用完", 35);
                return;
            }
        }
        MessageBox.DEBUG("发送进入关卡请求——f_LoadingPageOpenButton开始");
        // HelpFriend calls Callback_StartBattle either at once with null or after its list request
        // and the player's choice. The detail page is hidden meanwhile, and f_CancleHelpFriend
        // shows it again.
        m_HelpFriend.f_OpenHelpMonster(Callback_StartBattle);
        m_StateDetailUI.f_HidePage();
        MessageBox.DEBUG("发送进入关卡请求——f_LoadingPageOpenButton结束");
    }

    public void f_CancleHelpFriend()
    {
        m_HelpFriend.f_CloseHelpMonster();
        m_StateDetailUI.f_ShowPage();
    }

    /// <summary>
    /// null means fight without a helper; otherwise data is the chosen MonsterPoolDT.
    /// </summary>
    void Callback_StartBattle(object data)
    {
        if (data == null)
        {
            StartBattle(null);
            return;
        }
        else
        {
            MonsterPoolDT tMonsterPoolDT = (MonsterPoolDT)data;
            StartBattle(tMonsterPoolDT);
        }
    }

    void StartBattle(MonsterPoolDT tMonsterPoolDT)
    {
        if (GloData.m_bDebug)
        {
            // The cast must match what f_SelectPartBehaviour passed to the detail UI: a StateDT in
            // debug builds and a StatePoolDT otherwise.
            StateDT state = (StateDT)m_StateDetailUI.State;
            GameMain.GetInstance().f_BtnStartBattle(state, tMonsterPoolDT, Callback_Battle);
        }
        else
        {
            StatePoolDT stateData = (StatePoolDT)m_StateDetailUI.State;
            GameMain.GetInstance().f_BtnStartBattle(stateData.m_StateDT, tMonsterPoolDT, Callback_Battle);
        }
    }

    private void Callback_Battle(object data)
    {
        // data is an integer result code. Its eMsgOperateResult name is the LanguageManager key
        // for the loading page message.
        int iResult = (int)data;
        LoadingPage.GetInstance().f_ShowMsg(LanguageManager.GetKey(((eMsgOperateResult)(int)data).ToString()));
    }

    private string GetFlagSpriteName(int stateIcon)
    {
        string flagSpriteName = string.Empty;
        // Maps a StateIcon value to a flag sprite name; any value other than 1, 2, 3 or -99 yields
        // an empty name.
        switch (stateIcon)
        {
            case 1:
                flagSpriteName = "Icon_DifficultyNormal";
                break;
            case 2:
                flagSpriteName = "Icon_DifficultyHard";
                break;
            case 3:
                flagSpriteName = "Icon_StageEnter";
                break;
            case -99:////关卡完成了统一展示的地图
                flagSpriteName = "Icon_StageOver";
                break;
        }
        return flagSpriteName;
    }

    private string _flagSpriteName = "Icon_StageEnter";

    void Start()
    {
        // Sets the same initial difficulty and colours as f_NormalDifficult, but without calling
        // UpdateStateDTInfo.
        _difficulty = DIFFICULT.PUTONG;
        m_PutonSp.color = Color.white;
        m_KunnanSp.color = new Color(0.7f, 0.7f, 0.7f, 1f);
    }

    /// <summary>
    /// 获取并设置关卡信息
    /// </summary>
    private bool UpdateStateDTInfo()
    {
        // Rebuilds _stateDTList from the pool and recolours every flag for _mapID and _difficulty.
        // When the pool returns null it hides the flag group and returns false.
        m_selModeIcon.SetActive(false);
        if (_stateDTList == null)
        {
            _stateDTList = new List<StateDT>();
        }
        _stateDTList.Clear();

        ArrayList list = StaticValue.m_StatePool.f_GetHaveStateListForRace(_mapID, (int)_difficulty);
        // initStateDTList is the configured list and list holds the stages the pool has for this
        // map; the two are compared flag by flag below.
        List<StateDT> initStateDTList = glo_Main.GetInstance().m_SC_Pool.m_StateSC.f_GetList(_mapID, (int)_difficulty);//配置的list
        if (list == null)
        {
            if (_mapMarkGRP != null)
            {
                _mapMarkGRP.gameObject.SetActive(false);
            }
            return false;
        }

        // Relies on _mapMarkGRP having been set by f_PassPageOpenButton.
        parts = _mapMarkGRP.GetComponentsInChildren<UISprite>();
        Transform selModeIcon = null;
        // Tracks the highest PassNumber in list, starting at 1: numbers 1, 2 and 5 give 5, and an
        // empty list leaves 1.
        int lastStatePassNumber = 1;

        for (int i = 0; i < list.Count; i++)
        {
            StateDT s = (StateDT)list[i];
            if (lastStatePassNumber <= s.PassNumber)
            {
                lastStatePassNumber = s.PassNumber;
            }
            _stateDTList.Add(s);
        }
        Debug.Log("lastStatePassNumber " + lastStatePassNumber);

        // In the PUTONG branch, each flag keeps its collider, is fully visible, and is coloured by
        // comparing its number with lastStatePassNumber.
        if (_difficulty == DIFFICULT.PUTONG)
        {
            //如果是最后一关
            if (lastStatePassNumber == 11)
            {
                // At 11, the KUNNAN list is checked; if it is not empty, the limit rises to 12 so
                // that flag 12 is also white.
                ArrayList list2 = StaticValue.m_StatePool.f_GetHaveStateListForRace(_mapID, (int)DIFFICULT.KUNNAN);
                if (list2 != null && list2.Count > 0)
                {
                    lastStatePassNumber = 12;
                }
            }
            //已经完成的关卡数目
            int count = list.Count;

            // Each flag takes its default icon from the configured entry at the same index, so
            // initStateDTList must have at least parts.Length entries, in child order.
            for (int i = 0; i < parts.Length; i++)
            {
                int passStateNumber = int.Parse(parts[i].name);
                parts[i].alpha = 1;//透明度
                parts[i].collider.enabled = true;
                parts[i].spriteName = GetFlagSpriteName(initStateDTList[i].StateIcon);

                // Flags up to lastStatePassNumber are white and later ones are grey. A white flag
                // whose number is found in list keeps its configured icon, and that entry is
                // removed from list; a white flag not found there gets the -99 icon. Example: with
                // list numbers 3 and 5, flags 3 and 5 keep their icons, flags 1, 2 and 4 get the
                // -99 icon, and flag 6 onward is grey.
                if (passStateNumber <= lastStatePassNumber)
                {
                    StateDT mList = null;
                    // mList is reset to null on every miss, so after the loop it is non-null only
                    // when a match broke out.
                    for (int j = 0; j < list.Count; j++)
                    {
                        mList = (StateDT)list[j];
                        //过了一关弹出来一关
                        if (passStateNumber == mList.PassNumber)//列表里面
                        {
                            list.Remove(mList);
                            break;
                        }
                        else
                            mList = null;
                    }

                    //完成的情况下
                    if (mList == null)
                    {
                        //StateIcon = -99 //关卡完成了统一展示的地图
                        parts[i].spriteName = GetFlagSpriteName(-99);
                    }
                    parts[i].color = Color.white;
                }
                else
                {
                    parts[i].color = Color.gray;
                }
                parts[i].MakePixelPerfect();
            }
        }
        else
        {
            // In the KUNNAN branch, a flag stays hidden and untouchable unless a configured stage
            // has PassNumber equal to its index plus 1. Such a flag is shown grey, and it becomes
            // white and clickable only when list has a stage whose number matches the flag's name.
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i].alpha = 0f;
                parts[i].collider.enabled = false;
                StateDT p = initStateDTList.Find(
                    (StateDT stateDT) =>
                    {
                        return stateDT.PassNumber == i + 1;
                    });
                if (p != null)
                {
                    parts[i].alpha = 1f;
                    parts[i].spriteName = GetFlagSpriteName(p.StateIcon);
                    parts[i].color = Color.gray;
                    foreach (StateDT s in list)
                    {
                        if (s.PassNumber == int.Parse(parts[i].name))
                        {
                            parts[i].collider.enabled = true;
                            parts[i].color = Color.white;
                            break;
                        }
                    }
                    parts[i].MakePixelPerfect();
                }
            }
        }

        if (selModeIcon != null)
        {
            m_selModeIcon.SetActive(true);
            m_selModeIcon.transform.position = new Vector3(selModeIcon.transform.position.x, selModeIcon.transform.position.y + 0.3f, selModeIcon.transform.position.z);
        }

        return true;
    }

    /// <summary>
    /// Drag state: offset is the accumulated vertical position, initPos is the pointer y of the
    /// previous frame, _maxminPos is the clamp half-range, and mLastPos is the position kept after
    /// release.
    /// </summary>
    bool canDrag;
    float initPos;
    float offset;
    float _maxminPos;
    Vector3 mLastPos;
    void Update()
    {
        // Dragging works only while the pass page is open and neither the helper list nor the
        // detail UI is showing, and never while m_bIsNeedNoobMode is set.
        if (canDrag && !m_HelpFriend.gameObject.activeSelf && !m_StateDetailUI.gameObject.activeSelf)
        {
            //新手时，地图不可拖动
            if (UIValueCache.m_bIsNeedNoobMode == true)
            {
                return;
            }

            if (Input.GetMouseButtonDown(0))
            {
                // The range is recomputed on each press using integer maths. A flag group 2000
                // high on a 1080-pixel screen gives 920 / 2 + 200 * (1080 / 640) = 460 + 200 =
                // 660, so the group moves between -660 and 660. On screens shorter than 640 pixels
                // the second term is 0.
                _maxminPos = (_mapMarkGRP.height - Screen.height) / 2 + 200 * (Screen.height / 640);
                // Starting from mLastPos makes the drag continue from where the last one ended.
                offset = mLastPos.y;
                initPos = Input.mousePosition.y;
            }
            if (Input.GetMouseButton(0))
            {
                // Adds the pointer's movement since the last frame. Only the applied position is
                // clamped to ±_maxminPos; offset itself is not.
                offset += Input.mousePosition.y - initPos;
                initPos = Input.mousePosition.y;
                m_mapMarkParent.localPosition = Vector3.up * offset;
                if (m_mapMarkParent.localPosition.y < -_maxminPos)
                {
                    m_mapMarkParent.localPosition = Vector3.up * -_maxminPos;
                }
                if (m_mapMarkParent.localPosition.y > _maxminPos)
                {
                    m_mapMarkParent.localPosition = Vector3.up * _maxminPos;
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                // Stores the clamped position as the starting point of the next drag.
                mLastPos = m_mapMarkParent.localPosition;
            }
        }
    }

}
