/*
 * Drives a soft-guide sequence. A level-up message selects the steps whose iPartId equals the
 * index. It can then wait for a build-click message before feeding the steps one by one to the
 * controller. The controller's completion callback is StartWeak, so each finished step pulls the
 * next until the list runs out and EndWeak resets. Awake sets the static instance and may start a
 * sequence immediately.
 */
using UnityEngine;

/// <summary>
/// 弱引导管理类
/// </summary>
public class WeakManager : MonoBehaviour
{
    public UIPanel      m_UIPanel;
    public WeakController m_WeakController;          //弱引导控制器
    private System.Collections.Generic.List<WeakDT> _List;
    private WeakDT      _WeakDT;                    //当前弱引导数据
    private int         _iIndex=0;                  //当前步骤
    private static WeakManager instance;
    public static WeakManager GetInstance
    {
        get { return instance; }
    }

    private void Callback_StartWeak(object data)
    {
        // The payload is either "N" or "x#N", and only the part after the first '#' is used, so
        // "3#12" gives 12. int.Parse throws on non-numeric text.
        string tStr = data.ToString();
        if (tStr.IndexOf('#') != -1)
        {
            string[] vStrArray = tStr.Split('#');
            UIValueCache.m_WeakIndex = int.Parse(vStrArray[1]);
        }
        else
        {
            UIValueCache.m_WeakIndex = int.Parse(tStr);
        }
        Debug.LogWarning("------------开始弱引导了" + data+"    "+UIValueCache.m_WeakIndex);
        _List = glo_Main.GetInstance().m_SC_Pool.m_WeakSC.f_GetByIndex(UIValueCache.m_WeakIndex);
        // With no matching steps it returns before touching any state, so a running sequence
        // continues.
        if (_List.Count == 0) return;
        if (UIValueCache.m_WeakIndex == 999)
        {
            GameSet.f_SaveWeakMonsterMode(-999);
            GameSet.f_ReadWeakMonsterMode();
        }
        else if (UIValueCache.m_WeakIndex == 888)
        {
            GameSet.f_SaveWeakDifficalMode(-888);
            GameSet.f_ReadWeakDifficalMode();
        }
        // Resetting first puts the index back to 0, so the new list always starts at its first
        // step.
        EndWeak();
        UIValueCache.m_bIsWeakMode = true;
        // Only the first step's condition decides whether to wait for the build click.
        if (_List[0].iCondition == 1)
        {
            glo_Main.GetInstance().m_UIMessagePool.f_AddListener(UIMessageDef.WEAK_CLICKBUILD, WaitForWeak);
        }
        else
        {
            WaitForWeak(null);
        }
    }

    private void WaitForWeak(object data)
    {
        // The controller gets the callback before the first step starts, so step completion can
        // chain onward.
        m_WeakController.f_Start(StartWeak);
        m_UIPanel.alpha = 1;
        StartWeak();
        if (_List[0].iCondition == 1)
        {
            glo_Main.GetInstance().m_UIMessagePool.f_RemoveListener(UIMessageDef.WEAK_CLICKBUILD);
        }
    }

    private void StartWeak()
    {
        Debug.LogWarning("_iIndex"+_iIndex +"    "+_List.Count);
        // _iIndex is incremented after each step is handed out, so it always points at the next
        // step. Once it reaches the count, the sequence ends.
        if (_iIndex >= _List.Count)
        {
            EndWeak();
            return;
        }
        _WeakDT = _List[_iIndex];
        m_WeakController.OnStartWeak(_WeakDT);
        _iIndex++;
    }


    private void EndWeak()
    {
        _iIndex = 0;
        m_WeakController.f_End();
        m_UIPanel.alpha = 0;
        UIValueCache.m_bIsWeakMode = false;
    }
    /// <summary>
    /// 暂停弱引导
    /// </summary>
    public void f_Pause()
    {
        // Pausing hides the panel and arrow and makes the controller ignore clicks. The current
        // step stays selected for resume.
        m_UIPanel.alpha = 0;
        m_WeakController.m_WeakArrow.SetActive(false);
        m_WeakController.isPause = true;
    }

    /// <summary>
    /// 继续弱引导
    /// </summary>
    public void f_Resume()
    {
        m_UIPanel.alpha = 1;
        m_WeakController.m_WeakArrow.SetActive(true);
        m_WeakController.isPause = false;
    }

    private void Awake()
    {
        instance = this;
        // These two special indexes are replaced by the player's level before anything else reads
        // them.
        if (UIValueCache.m_WeakIndex == 999 || UIValueCache.m_WeakIndex == 888)
        {
            UIValueCache.m_WeakIndex = StaticValue.m_PlayerDT.m_iLv;
        }
        glo_Main.GetInstance().m_UIMessagePool.f_AddListener(UIMessageDef.GLO_UI_PLAYLEVELUP, Callback_StartWeak);
        // An index of 0 is treated as unset and set to the current level. A stored index below the
        // level starts that level's guide at once, passing an int that ToString turns into a plain
        // number.
        if (UIValueCache.m_WeakIndex == 0)
        {
            UIValueCache.m_WeakIndex = StaticValue.m_PlayerDT.m_iLv;
        }
        else if (UIValueCache.m_WeakIndex < StaticValue.m_PlayerDT.m_iLv)
        {
            Callback_StartWeak(StaticValue.m_PlayerDT.m_iLv);
        }
    }

    void Update()
    {
        // Editor-only: the R key resets both saved modes to 0.
        if (Application.isEditor && Input.GetKeyDown(KeyCode.R))
        {
            GameSet.f_SaveWeakDifficalMode(0);
            GameSet.f_SaveWeakMonsterMode(0);
        }
    }

    void OnDestroy()
    {
        glo_Main tMain = glo_Main.GetInstance();
        // glo_Main may already be gone during shutdown, so the listener is removed only if it
        // still exists.
        if (tMain != null)
        {
            glo_Main.GetInstance().m_UIMessagePool.f_RemoveListener(UIMessageDef.GLO_UI_PLAYLEVELUP, Callback_StartWeak);
        }
    }
}
