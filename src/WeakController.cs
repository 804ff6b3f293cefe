/*
 * Runs one step of the soft guide at a time: it dims the screen with a mask, shows the notice
 * text, waits the step's delay, then moves a highlight and an optional arrow onto the target
 * button. The step ends when a click message names that same button, or when f_NextStep is called.
 * f_Start must come before any step because it registers the click listener and stores the
 * completion callback. f_End undoes both. _WeakDT and _curBtnObj hold the active step and its
 * button between the coroutine and the click handler.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 弱引导
/// </summary>
public class WeakController : MonoBehaviour 
{
    public UISprite             m_WeakHighLight;
    public UITexture            m_UITexture;
    public NoobMsg              m_NoobMsg;
    public GameObject           m_WeakArrow;
    [HideInInspector]
    public bool                 isPause;

    private WeakDT              _WeakDT;
    private GameObject          _curBtnObj;
    private Vector3             _ArrowFollowPos;
    private bool                _isPause;

    [SerializeField]
    private ShCallback.shCallback _Callback;

    /// <summary>
    /// The mask is made 5 units larger than the cached screen size so its edges are covered. The
    /// handler is invoked after every finished step, which lets the caller chain the next step.
    /// </summary>
    public void f_Start(ShCallback.shCallback handler)
    {
        m_UITexture.width = UIValueCache.m_FixWidth + 5;
        m_UITexture.height = UIValueCache.m_FixHeight + 5;
        m_UITexture.alpha = 0.5f;

        glo_Main.GetInstance().m_UIMessagePool.f_AddListener(UIMessageDef.WEAK_NGUIEXECUTE, Callback_NGUIExecute);

        _Callback = handler;
    }

    public void f_End()
    {
        // Hides the mask and drops the listener and callback, so clicks after this no longer
        // advance anything.
        m_UITexture.alpha = 0.0f;
        glo_Main.GetInstance().m_UIMessagePool.f_RemoveListener(UIMessageDef.WEAK_NGUIEXECUTE);
        _Callback = null;
    }

    /// <summary>
    /// 开始显示一个新的引导 
    /// </summary>
    /// <param name="tWeakDT"></param>
    public void OnStartWeak(WeakDT tWeakDT)
    {
        _WeakDT = tWeakDT;
        m_UITexture.alpha = _WeakDT.fMaskAlpha;
        m_NoobMsg.f_ShowNoobMsg(_WeakDT.sNotice);
        m_WeakArrow.SetActive(false);
        // Started by name so the delay runs as a coroutine. The arrow stays hidden until
        // SecondStep decides whether to show it.
        StartCoroutine("TimeCount");
    }

    private void SecondStep()
    {
        // Only an edge-line value of 1 shows the highlight; every other value hides it.
        if (_WeakDT.m_iEdgeLine == 1)
        {
            m_WeakHighLight.gameObject.SetActive(true);
        }
        else
        {
            m_WeakHighLight.gameObject.SetActive(false);
        }
        
        if (!string.IsNullOrEmpty(_WeakDT.sButtonPos))
        {
            // GameObject.Find is tried first with the full path. If that fails, the first segment
            // is found as a root and the rest is searched under it, and the result is activated.
            // For example, "Root/Panel/Btn" gives the root "Root" and the relative string
            // "/Panel/Btn".
            GameObject btnObj = GameObject.Find(_WeakDT.sButtonPos);
            if (btnObj == null)
            {
                Transform m_Transform;
                string[] tPosArray=ccMath.f_String2ArrayString(_WeakDT.sButtonPos,"/");
                m_Transform = GameObject.Find(tPosArray[0]).transform;
                string  str=string.Empty;
                for(int i=1;i<tPosArray.Length;i++)
                {
                    str+="/"+tPosArray[i];
                }
                m_Transform = m_Transform.Find(str);
                if (m_Transform == null)
                {
                    // On failure it asserts and falls back to the mask's own transform, so the
                    // highlight and arrow still get a parent.
                    MessageBox.ASSERT(_WeakDT.sButtonPos+"---路径不对或者没有这个对象或者这个对象没开启");
                    m_Transform=m_UITexture.transform;
                }
                btnObj = m_Transform.gameObject;
                btnObj.SetActive(true);
            }

            _curBtnObj = btnObj;
            // Parenting the highlight and arrow to the button at zero offset makes them follow it.
            // MarkParentAsChanged lets NGUI widgets re-resolve their panel after the reparent.
            m_WeakHighLight.transform.parent = btnObj.transform;
            m_WeakHighLight.transform.localPosition = Vector3.zero;
            m_WeakArrow.transform.parent = btnObj.transform;
            m_WeakArrow.transform.localPosition = Vector3.zero;
            NGUITools.MarkParentAsChanged(m_WeakHighLight.gameObject);
            NGUITools.MarkParentAsChanged(m_WeakArrow.gameObject);
        }

        if (_WeakDT.m_iArrowSide != 0)
        {
            NoobArrowSet();
        }
    }

    /// <summary>
    /// The delay is summed from Time.deltaTime, so it counts scaled seconds. An iDelay of 2 at 60
    /// fps takes about 120 frames.
    /// </summary>
    private IEnumerator TimeCount()
    {
        _isPause = true;
        if (_WeakDT.iDelay > 0)
        {
            float timeCount = 0.0f;
            while (timeCount < _WeakDT.iDelay)
            {
                timeCount += Time.deltaTime;
                yield return null;
            }
        }
        SecondStep();
        _isPause = false;
    }

    /// <summary>
    /// The arrow sits 30 units beyond half the highlight's size on the chosen side. Because the
    /// highlight is at local zero, this is relative to the button centre: with a height of 80 and
    /// side 2, y = 0 + 40 + 30 = 70. Any other code leaves the previous position in place.
    /// </summary>
    private void NoobArrowSet()
    {
        m_WeakArrow.SetActive(true);
        switch (_WeakDT.m_iArrowSide)
        {
            case 2: //上
                m_WeakArrow.transform.localRotation = Quaternion.identity;
                _ArrowFollowPos = new Vector3(m_WeakHighLight.transform.localPosition.x, m_WeakHighLight.transform.localPosition.y + m_WeakHighLight.height / 2f + 30, 0);
                break;

            case 4: //右
                m_WeakArrow.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -90.0f));
                _ArrowFollowPos = new Vector3(m_WeakHighLight.transform.localPosition.x + m_WeakHighLight.width / 2f + 30, m_WeakHighLight.transform.localPosition.y, 0);
                break;

            case 6: //左
                m_WeakArrow.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 90.0f));
                _ArrowFollowPos = new Vector3(m_WeakHighLight.transform.localPosition.x - m_WeakHighLight.width / 2f - 30, m_WeakHighLight.transform.localPosition.y, 0);
                break;

            case 8: //下
                m_WeakArrow.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 180.0f));
                _ArrowFollowPos = new Vector3(m_WeakHighLight.transform.localPosition.x, m_WeakHighLight.transform.localPosition.y - m_WeakHighLight.height / 2f - 30, 0);
                break;
            default:
                break;
        }
        m_WeakArrow.transform.localPosition = _ArrowFollowPos;
    }

    private void Callback_NGUIExecute(object data)
    {
        // isPause is set by the manager's pause and resume calls. While it is set, clicks are
        // ignored, and only a click on the current button advances.
        if (isPause)
        {
            return;
        }

        GameObject btnObj = (GameObject)data;
        if (btnObj != null && btnObj == _curBtnObj)
        {
            NextStep();
        }
    }

    public void f_NextStep()
    {
        NextStep();
    }

    /// <summary>
    /// The current step is torn down before the callback runs, because the callback may start the
    /// next step and reparent the same objects.
    /// </summary>
    private void NextStep()
    {
        m_WeakArrow.SetActive(false);
        EndCurNoob();
        if (_Callback != null)
        {
            _Callback();
        }
    }

    private void EndCurNoob()
    {
        // Returns both objects to this controller so they are not left on, or destroyed with, the
        // button.
        m_WeakHighLight.transform.parent = gameObject.transform;
        m_WeakHighLight.transform.localPosition = Vector3.zero;
        m_WeakArrow.transform.parent = gameObject.transform;
        m_WeakArrow.transform.localPosition = Vector3.zero;
        NGUITools.MarkParentAsChanged(m_WeakHighLight.gameObject);
        NGUITools.MarkParentAsChanged(m_WeakArrow.gameObject);
        _curBtnObj = null;
        m_WeakHighLight.gameObject.SetActive(false);
        m_WeakArrow.gameObject.SetActive(false);
    }
}
