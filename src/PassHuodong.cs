/*
 * Shows the activity-stage screen. Opening requests the server's StatePoolDT list, and the
 * callback loads the configured activity StateDTs and fills m_BattleClssObjs with one slot per
 * battle class, putting classes that have server entries first. Picking a class instantiates one
 * icon per configured stage in m_DifficulScrollView, and picking an icon opens ChoosePassMain's
 * m_StateDetailUI with the matching StatePoolDT. Create_List also sums the server's iTimeCount
 * values into UIValueCache.m_activeStageChallengeTime, which ChoosePassMain checks against
 * ActivityLimit before a battle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PassHuodong : MonoBehaviour
{
    public ChoosePassMain m_CPM;
    public GameObject m_PassHudongPanel;
    public UILabel m_CurPower;
    public UISprite m_StateDifficulPref;
    public UIScrollView m_DifficulScrollView;
    public PrefCacheBase[] m_BattleClssObjs;
    public UILabel m_ChallengeCountLabel;
    public UIScrollView m_ScroolView;
    public UISprite m_Sp;
    private List<StatePoolDT> _StatePoolDTList;
    private List<StateDT> _AllList;
    private List<GameObject> _InitDifficulPrefList;

    public void f_OpenPassHuodong()
    {
        UISprite s = gameObject.GetComponent<UISprite>();
        // A locked 190013 button stops the screen from opening. Otherwise the highlight moves from
        // the shared spCache to m_Sp before the request is sent.
        if (!UITools.f_CheckButtonLock(190013, s))
        {
            return;
        }
        UITools.SetOrCancleHighlight(UIValueCache.spCache, false);
        UIValueCache.spCache = m_Sp;
        UITools.SetOrCancleHighlight(m_Sp, true);
        GameSocket.GetInstance().f_ActivityState(Callback_HuodongList);
        SettingPanelMain.instance.f_ShowWaitHint();
        // _InitDifficulPrefList is created here and set to null on close; ResetObjs and
        // f_CloseSelDifficul skip it while it is null.
        _InitDifficulPrefList = new List<GameObject>();
    }

    public void f_ClosePassHuodong()
    {
        m_ScroolView.ResetPosition();
        ResetObjs();
        _InitDifficulPrefList.Clear();
        _InitDifficulPrefList = null;
        m_PassHudongPanel.SetActive(false);
    }

    private void Callback_HuodongList(object data)
    {
        // data is the server's StatePoolDT list. _AllList is the full configured list, so classes
        // without server entries can still be shown.
        _StatePoolDTList = (List<StatePoolDT>)data;
        _AllList = glo_Main.GetInstance().m_SC_Pool.m_ActivitySC.f_GetALL();
        SettingPanelMain.instance.f_CloseWaitHint();
        m_CurPower.text = StaticValue.m_PlayerDT.m_iEnergy + "/" + StaticValue.m_PlayerDT.m_iEnergyMax;
        m_PassHudongPanel.SetActive(true);
        Update_List();
    }

    void Update_List()
    {
        Create_List();
    }

    /// <summary>
    /// 显示活动场次
    /// </summary>
    void Create_List()
    {
        ResetObjs();

        //获取地图列表
        List<int> battleClassList = new List<int>();

        // Reset before summing, so the total covers only the list just received.
        UIValueCache.m_activeStageChallengeTime = 0;

        // The battle class is the first element of sBattleClass split by f_String2ArrayString,
        // parsed as an int. Duplicates are dropped, so classes 7, 7 and 9 give [7, 9].
        for (int i = 0; i < _AllList.Count; i++)
        {
            string[] param = _AllList[i].sBattleClass.f_String2ArrayString();
            int stampCode = int.Parse(param[0]);
            if (!battleClassList.Contains(stampCode))
                battleClassList.Add(stampCode);
        }

        int initCount = 0;
        List<int> closeActiveIds = new List<int>();
        // Classes with server entries take slots in order, with SelPassHuodong as the callback,
        // and add their iTimeCount to the challenge total; the rest are collected in
        // closeActiveIds.
        for (int i = 0; i < battleClassList.Count; i++)
        {
            //提取出开启了的活动Ids
            List<StatePoolDT> haveStatePools = _StatePoolDTList.FindAll(
                (StatePoolDT p) =>
                {
                    string[] ps = p.m_StateDT.sBattleClass.f_String2ArrayString();
                    return int.Parse(ps[0]) == battleClassList[i];
                });
            List<StateDT> haveStateDTs = new List<StateDT>();
            foreach (StatePoolDT p in haveStatePools)
            {
                haveStateDTs.Add(p.m_StateDT);
                UIValueCache.m_activeStageChallengeTime += p.iTimeCount;
            }
            //提取出活动Ids相同的关卡池（从后台请求获取的——关卡通关列表）
            if (haveStateDTs.Count > 0)
            {
                m_BattleClssObjs[initCount].f_Init(haveStateDTs, SelPassHuodong);
                initCount++;
            }
            else
            {
                closeActiveIds.Add(battleClassList[i]);
            }
        }
        for (int i = 0; i < closeActiveIds.Count; i++)
        {
            // Classes without server entries get their configured stages and a null callback, and
            // are added only while fewer than ten slots are used.
            if (initCount > 9) break;

            List<StateDT> noneActiveDTs = _AllList.FindAll(
            (StateDT p) =>
            {
                string[] ps2 = p.sBattleClass.f_String2ArrayString();
                return int.Parse(ps2[0]) == closeActiveIds[i];
            });
            m_BattleClssObjs[initCount].f_Init(noneActiveDTs, null);
            initCount++;
        }
        // Shows what remains over the limit: ActivityLimit 5 with 2 used gives "3/5".
        m_ChallengeCountLabel.text = "" + (StaticValue.m_PlayerDT.m_VipLvDT.ActivityLimit - UIValueCache.m_activeStageChallengeTime) + "/" + StaticValue.m_PlayerDT.m_VipLvDT.ActivityLimit;
    }

    /// <summary>
    /// 选取难度
    /// </summary>
    private void SelPassHuodong(GameObject obj)
    {
        // The clicked slot's battleClass selects every configured stage of that class, one icon
        // each.
        ActivityStatePrefCache temp = obj.GetComponent<ActivityStatePrefCache>();

        List<StateDT> tempDts = _AllList.FindAll(
            (StateDT p) =>
            {
                string[] ps = p.sBattleClass.f_String2ArrayString();
                return int.Parse(ps[0]) == temp.battleClass;
            });
        m_DifficulScrollView.transform.parent.gameObject.SetActive(true);
        _InitDifficulPrefList.Clear();
        // Icons start at x = -220 and step by 150, so three stages sit at -220, -70 and 80.
        Vector3 initPos = new Vector3(-220, 0, 0);
        for (int i = 0; i < tempDts.Count; i++)
        {
            UISprite stateDifficulPref = Instantiate(m_StateDifficulPref) as UISprite;
            stateDifficulPref.transform.parent = m_DifficulScrollView.transform;
            stateDifficulPref.transform.localPosition = initPos;
            stateDifficulPref.transform.localScale = Vector3.one;
            // The name carries the stage Id, which OpenDifficultySelect parses back.
            stateDifficulPref.name = tempDts[i].Id.ToString();
            stateDifficulPref.atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(tempDts[i].StateIcon);
            stateDifficulPref.spriteName = tempDts[i].StateIcon.ToString();
            stateDifficulPref.MakePixelPerfect();
            // Grey marks stages above the player's level, but the icon still gets the click
            // handler, so OpenDifficultySelect can show the level message.
            if (StaticValue.m_PlayerDT.m_iLv < tempDts[i].RequiredLV_Start)
            {
                stateDifficulPref.color = Color.gray;
            }

            UIEventListener.Get(stateDifficulPref.gameObject).onClick = OpenDifficultySelect;

            // UIDragScrollView lets a drag that starts on an icon scroll m_DifficulScrollView.
            UIDragScrollView uIDragScrollView = stateDifficulPref.gameObject.AddComponent<UIDragScrollView>();
            uIDragScrollView.scrollView = m_DifficulScrollView;

            initPos.x += 150;

            _InitDifficulPrefList.Add(stateDifficulPref.gameObject);
        }
    }

    private void OpenDifficultySelect(GameObject obj)
    {
        int id = int.Parse(obj.name);
        // statePool is null when the server list has no entry for the Id; s comes from the
        // configured list.
        StatePoolDT statePool = _StatePoolDTList.Find(
            (StatePoolDT p) =>
            {
                return p.iStateId == id;
            });
        StateDT s = _AllList.Find(
            (StateDT p) =>
            {
                return p.Id == id;
            });
        if (StaticValue.m_PlayerDT.m_iLv < s.RequiredLV_Start)
        {
            string p = string.Format("需要等级达到[FF6464] {0} [-]级!", s.RequiredLV_Start);
            SettingPanelMain.instance.ShowTextAnim_ResultInfo(p, 35);
            return;
        }
        // The picker closes before the detail UI opens with the server entry, which
        // f_LoadingPageOpenButton later casts to StatePoolDT.
        f_CloseSelDifficul();
        m_CPM.m_StateDetailUI.f_Open(statePool);

    }

    public void f_CloseSelDifficul()
    {
        m_DifficulScrollView.transform.parent.gameObject.SetActive(false);
        if (_InitDifficulPrefList != null)
            foreach (GameObject o in _InitDifficulPrefList)
            {
                Destroy(o);
            }
    }

    /// <summary>
    /// Clears the click handlers and hides every slot, then destroys the instantiated icons.
    /// </summary>
    private void ResetObjs()
    {
        foreach (var battleClassObj in m_BattleClssObjs)
        {
            if (battleClassObj != null)
            {
                UIEventListener.Get(battleClassObj.gameObject).onClick = null;
                battleClassObj.gameObject.SetActive(false);
            }
        }
        if (_InitDifficulPrefList != null)
            foreach (GameObject o in _InitDifficulPrefList)
            {
                Destroy(o);
            }
    }

    void OnEnable()
    {
    }
}
