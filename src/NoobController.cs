/*
 * Runs one tutorial step at a time. OnStartNoob takes a NoobPoolDT, clears the click locks,
 * returns any button lifted by the previous step and restarts the TimeCount coroutine. That
 * coroutine waits out the step's delay and then calls SecondStep. SecondStep applies the step's
 * settings (notice text, unit skill locks, item-button locks, screen dragging, camera move) and
 * then picks a mask mode from the button type. A step ends either through the NOOB_NGUIEXECUTE
 * message for the lifted button or through the tap checks in Update, and both paths call the
 * handler given to f_Init. The flags _isPause, _bReciveMsg and _isUpdateInMap decide which of
 * these phases Update acts on.
 */
using UnityEngine;
using System.Collections;
using ccU3DEngine;
using System.Collections.Generic;
using ShCallback;

public class NoobController : MonoBehaviour {
    public UISprite m_NoobHighLight;
    public UITexture m_UITexture;
    public NoobMsg m_NoobMsg;
    public GameObject m_NoobArrow;

    public UIPanel m_UIPanel;
    /// <summary>
    /// Button currently moved under the guide's parent; EndCurNoob puts it back under _curParent,
    /// or destroys it when no parent was recorded.
    /// </summary>
    private GameObject _curBtnObj;
    private Transform _curParent;
    private NoobPoolDT _NoobPoolDT;
    /// <summary>
    /// Set by OnStartNoob and cleared only when TimeCount finishes, so Update ignores taps during a
    /// step's delay.
    /// </summary>
    private bool _isPause;//是否处于暂停状态
    /// <summary>
    /// When set, Update projects _ArrowFollowTrans to the UI every frame and moves the arrow and
    /// highlight with it.
    /// </summary>
    private bool _isUpdateInMap;//是否跟随某个东西
    private Vector3 _ArrowFollowPos = Vector3.zero;
    private Transform _ArrowFollowTrans;//指向某物体

    /// <summary>
    /// fHeight is a vertical offset that Update adds in screen pixels above the followed object;
    /// both values are reset to zero in NoMaskAndLockUIClick.
    /// </summary>
    private float fWidth;
    private float fHeight;
    private int iIndex;

    [SerializeField]
    private shCallback _Callback;//当点击回调时
    /// <summary>
    /// True only after SetNoobMask has lifted a button; while it is set, Update ignores raw taps
    /// and only the matching NGUI message can end the step.
    /// </summary>
    private bool _bReciveMsg;

    public GameObject m_NoobWalkPrefab;//遮罩下小人走动的预制
    private GameObject m_NoobWalk;
    /// <summary>
    /// Press and release positions used to tell a tap from a drag in Update.
    /// </summary>
    private Vector3 downPos;
    private Vector3 upPos;
    private bool isPressed;

    /// <summary>
    /// The mask texture is made 5 pixels larger than the cached screen size on each axis. Update
    /// calls _Callback without a null check, so a handler must be supplied here before any step
    /// runs.
    /// </summary>
    public void f_Init(shCallback handler)
    {
		m_UITexture.width = UIValueCache.m_FixWidth + 5;
		m_UITexture.height = UIValueCache.m_FixHeight + 5;
        glo_Main.GetInstance().m_UIMessagePool.f_AddListener(UIMessageDef.NOOB_NGUIEXECUTE, Callback_NGUIExecute);
        _bReciveMsg = false;
        _Callback = handler;
        m_UIPanel.alpha = 1;
    }

    /// <summary>
    /// Only hides the panel and blocks Update; the coroutine is not stopped, and OnResumeNoob
    /// restarts the whole step through OnStartNoob.
    /// </summary>
    public void OnPauseNoob()
    {
        _isPause = true;
        m_UIPanel.alpha = 0;
    }

    public void OnResumeNoob(NoobPoolDT tNoobPoolDT)
    {
        OnStartNoob(tNoobPoolDT);
        m_UIPanel.alpha = 1;
    }

    /// <summary>
    /// Removes the listener that f_Init registered, so f_Init must run again before message-driven
    /// steps can work.
    /// </summary>
    public void OnEndNoob()
    {
        glo_Main.GetInstance().Noob_Manager.SetActive(false);
        m_UIPanel.alpha = 0;
        glo_Main.GetInstance().m_UIMessagePool.f_RemoveListener(UIMessageDef.NOOB_NGUIEXECUTE);
    }

    public void OnStartNoob(NoobPoolDT tNoobPoolDT)
    {
        glo_Main.GetInstance().Noob_Manager.SetActive(true);
        // Paused until TimeCount completes, so clicks made during the delay cannot advance this
        // step.
        _isPause = true;
        _NoobPoolDT = tNoobPoolDT;
        UIValueCache.m_bIsNoobClickMode = false;
        UIValueCache.m_bLockUIClick = false;
        m_UITexture.alpha = 0.01f; //透明度

        // The previous step's lifted button is restored before the new configuration is applied.
        EndCurNoob();
        // Part 3 steps 9 and 15 remove the walking figure that SecondStep spawns for part 3 steps
        // 8 and 14.
        if ((_NoobPoolDT.m_NoobDT.iPartId == 3 && _NoobPoolDT.m_NoobDT.iId == 9) || (_NoobPoolDT.m_NoobDT.iPartId == 3 && _NoobPoolDT.m_NoobDT.iId == 15))
        {
            if (m_NoobWalk != null)
            {
                Destroy(m_NoobWalk);
            } 
        }
        // Stopping by name first means that a step started during another step's delay cannot
        // cause SecondStep to run twice.
        StopCoroutine("TimeCount");
        StartCoroutine("TimeCount");
    }

    /// <summary>
    /// Counts iDelay in seconds by adding Time.deltaTime each frame; for example, iDelay 2 at 60
    /// fps waits about 120 frames. With a delay of zero or less, there is no yield, so SecondStep
    /// runs straight away inside the StartCoroutine call.
    /// </summary>
    IEnumerator TimeCount()
    {
        if (_NoobPoolDT.m_NoobDT.iDelay > 0)
        {
            float timeCount = 0;
            while (timeCount < _NoobPoolDT.m_NoobDT.iDelay)
            {
                timeCount += Time.deltaTime;
                yield return 0;
            }
        }
        SecondStep();
        _isPause = false;
    }
   /// <summary>
   /// 状态设置函数
   /// </summary>
    void SecondStep()
    {
        _isUpdateInMap = false;
        
        m_NoobMsg.f_ShowNoobMsg(_NoobPoolDT.m_NoobDT.sNotice); //消息说明
        m_NoobArrow.SetActive(false);
        //如果有更改战斗单位的锁定状态
        if (!string.IsNullOrEmpty(_NoobPoolDT.m_NoobDT.sLockMagic))
        {
            // sLockMagic holds "#"-separated entries, each "index;magic" as integers. For example,
            // "5;2#7;3" changes magic 2 on the monsters with index id 5 and magic 3 on those with
            // index id 7.
            string[] taStr = ccMath.f_String2ArrayString(_NoobPoolDT.m_NoobDT.sLockMagic, "#");
            for (int i = 0; i < taStr.Length; ++i) 
            {
                int[] tiStr = ccMath.f_String2ArrayInt(taStr[i], ";");
                // The pools are tried in order: defend heroes, defend NPC monsters, attack heroes,
                // attack monsters. The first list that is not null is used, and an index found in
                // none of them is skipped.
                List<MonsterPoolDT> mMonsterList = StaticValue.m_BattleDT.m_DefendHeroPool.f_GetMonsterByIndexId(tiStr[0]);
                if (null == mMonsterList)
                {
                    mMonsterList = StaticValue.m_BattleDT.m_DefendNpcMonsterPool.f_GetMonsterByIndexId(tiStr[0]);
                }
                if (null == mMonsterList)
                {
                    mMonsterList = StaticValue.m_BattleDT.m_AttackHeroPool.f_GetMonsterByIndexId(tiStr[0]);
                }
                if (null == mMonsterList)
                {
                    mMonsterList = StaticValue.m_BattleDT.m_AttackMonsterPool.f_GetMonsterByIndexId(tiStr[0]);
                }
                if (null == mMonsterList)
                {
                    continue;
                }
                
                // iLock 1 unlocks the magic; any other value locks it.
                if (1 == _NoobPoolDT.m_NoobDT.iLock)
                {
                    for (int ii = 0; ii < mMonsterList.Count; ++ii )
                    {
                        mMonsterList[ii].m_RoleMagic.f_UnSetLockMagic(tiStr[1]);
                    }
                }
                else
                {
                    for (int ii = 0; ii < mMonsterList.Count; ++ii)
                    {
                        mMonsterList[ii].m_RoleMagic.f_SetLockMagic(tiStr[1]);
                    }
                }
            }
        }
        //如果有指定按键的锁定状态改变
        TestItemLock(); //如果有指定按键的锁定状态改变
        if (2 == _NoobPoolDT.m_NoobDT.iLockDragScreen)
        {
            Debug.Log("fdsafdsafds");
        }
        // A value of 1 forbids screen dragging and 2 allows it; other values leave
        // m_bCanDragScreen as the previous step left it.
        if (1 == _NoobPoolDT.m_NoobDT.iLockDragScreen) //不能拉动屏幕
		{
			UIValueCache.m_bCanDragScreen = false;
		}
		else if (2 == _NoobPoolDT.m_NoobDT.iLockDragScreen)//能拉动屏幕
		{
			UIValueCache.m_bCanDragScreen = true;
		}
        if(0 != _NoobPoolDT.m_NoobDT.iMapPosIndex)//引导走到某个建筑，并给他提示
        {
            MoveCamera();
        }
        if(1 == _NoobPoolDT.m_NoobDT.charName ) //修改野人名
        {
            NoobManager.GetInstance().b_isChangeName = true;
            PlayerTools.f_OpenChangeRoleName(GameMain.GetInstance().m_ChangeRoleName);
        }
        if (1 == _NoobPoolDT.m_NoobDT.m_iEdgeLine)
        {
            // Part 3 steps 8 and 14 spawn the walking prefab under the panel instead of showing
            // the highlight.
            if (_NoobPoolDT.m_NoobDT.iPartId == 3 && _NoobPoolDT.m_NoobDT.iId == 8 || _NoobPoolDT.m_NoobDT.iPartId == 3 && _NoobPoolDT.m_NoobDT.iId == 14)
            {
                m_NoobWalk = NGUITools.AddChild(m_UIPanel.gameObject, m_NoobWalkPrefab);
            }
            else 
            {
                m_NoobHighLight.gameObject.SetActive(true); //显示高亮 
            }
            
        }
        else m_NoobHighLight.gameObject.SetActive(false); //关闭高亮

        // Type 80 and type 0 return early, so no arrow is placed here for them; type 80 instead
        // gets its arrow from the follow logic in Update.
        if (80 == _NoobPoolDT.m_NoobDT.m_iButtonType)
        {
            NoMaskAndLockUIClick();//你没有遮罩，且按键不能用
            UIValueCache.m_bLockUIClick = true;
            return;
        }
        //如果是配置里写的0，表明用整个屏幕模拟按钮则用下面这个函数 
        if (0 == _NoobPoolDT.m_NoobDT.m_iButtonType)
        {
            HaveMaskAndClickFullScreen();
            return;
        }
        // Types 666 and 777 use a fixed 150-pixel centre area. Types 1 and 99 lift the named
        // button. Any other type skips mask setup but can still show an arrow.
        if (666 == _NoobPoolDT.m_NoobDT.m_iButtonType)
        {
            UIValueCache.m_bIsNoobClickMode = true;//Noob状态监控
            HaveMaskAndClickScreenCenter();//模拟屏幕补丁,并且可以拉动屏幕
        }
        else if(777 == _NoobPoolDT.m_NoobDT.m_iButtonType)
        {
            UIValueCache.m_bIsNoobClickMode = false;
            HaveMaskAndClickBuildPoint();
        }
        else if (1 == _NoobPoolDT.m_NoobDT.m_iButtonType || 99 == _NoobPoolDT.m_NoobDT.m_iButtonType)
        {
            // A false result means CheckBtn_ReturnMain has taken over, and that coroutine places
            // the arrow itself.
            if(false ==  SetNoobMask()) //遮罩设置函数
                 return;
        }
        
        //如果方向有指定的话
        if (0 != _NoobPoolDT.m_NoobDT.m_iArrowSide)
            NoobArrowSet();
    }
   /// <summary>
   /// 个特殊的关闭检测功能，已知无法找出为止的按键才需要检测
   /// </summary>
    IEnumerator CheckBtn_ReturnMain()
    {
        // Polls every 0.1 seconds until the button path resolves, with no upper limit on attempts.
        // It then waits half a second before masking the button and showing the arrow.
        while(true)
        {
            GameObject tObj = GameObject.Find(_NoobPoolDT.m_NoobDT.sButtonPos);
            if (null == tObj) //这时候就强行要检测
            {
                // Splits the path at "/": "A/B/C" gives the root "A" and the relative string
                // "/B/C", which is searched with Transform.Find under that root.
                string[] tString = ccMath.f_String2ArrayString(_NoobPoolDT.m_NoobDT.sButtonPos, "/");
                Transform tTrans = GameObject.Find(tString[0]).transform;
                string temp = string.Empty;
                for(int i = 1; i < tString.Length; ++i)
                {
                    temp = temp + "/" + tString[i];
                }
                tTrans = tTrans.Find(temp);
                if (null == tTrans)
                {
                     yield return new WaitForSeconds(0.1f); 
                }
                else break;
            }
            else break;
        }
        _curBtnObj = GameObject.Find(_NoobPoolDT.m_NoobDT.sButtonPos); //按按键重新获得一次物体
        yield return new WaitForSeconds(.5f);//停顿几秒看效果
        SetNoobMask();//遮罩设置函数
        m_NoobArrow.SetActive(true);
        if (0 != _NoobPoolDT.m_NoobDT.m_iArrowSide)
            NoobArrowSet();
    }

    bool SetNoobMask()
    {
        // The mask opacity comes from the step's fMaskAlpha.
        m_UITexture.alpha = _NoobPoolDT.m_NoobDT.fMaskAlpha; //如果有高亮则为1，否则为不高亮
        // Tries the full hierarchy path with GameObject.Find first, then falls back to finding the
        // root object and searching the rest of the path under its transform.
        GameObject _btn = GameObject.Find(_NoobPoolDT.m_NoobDT.sButtonPos); //首先要拥有物体的推送者（场景中没有Script)
        if (null == _btn)
        {
            Transform p;
            string[] tString = ccMath.f_String2ArrayString(_NoobPoolDT.m_NoobDT.sButtonPos, "/");
            p = GameObject.Find(tString[0]).transform;
            string temp = string.Empty;
            for(int i = 1; i < tString.Length; ++i)
            {
                temp = temp + "/" + tString[i];
            }
            p = p.Find(temp);
            if (null == p)//为空代表什么都没找到，那就变成全屏遮罩模式
            {
                //当最后一个按钮执行的时候，按钮会在点击的同时变成null，所以这个引导要单独拿出来
                if ("Child/BattleUIMain/ResultPage/Win_Panel/ResultBtn/Btn_ReturnMain" == _NoobPoolDT.m_NoobDT.sButtonPos
                    || _NoobPoolDT.m_NoobDT.sButtonPos.Equals("SettingPanelMain/C/ChoujiangAnim_GRP/Btn_OK"))//直接开启
                {
                    StartCoroutine("CheckBtn_ReturnMain");
                    return false;
                }
                {
                    // For any other path that cannot be found, an assert is raised and the mask
                    // texture itself becomes the target.
                    MessageBox.ASSERT(_NoobPoolDT.m_NoobDT.sButtonPos + "---路径不对或者没有这个对象或者这个对象没开启");
                    p = m_UITexture.transform;
                }
            }
            _btn = p.gameObject;
            _btn.SetActive(true);
        }
        _curBtnObj = _btn; //把需要的东西赋予相应的全局变量
        // The original parent is stored so that EndCurNoob can put the button back.
        _curParent = _curBtnObj.transform.parent; //记录这个物体的祖先
        // Moves the button under this controller's parent, next to the mask.
        _curBtnObj.transform.parent = this.transform.parent; //让这个物体的父，变成Noob按键
        _curBtnObj.transform.localScale = _btn.transform.localScale;
        _curBtnObj.transform.position = _btn.transform.position; //将按键设置到自己身上
        // From here on, the step ends only through Callback_NGUIExecute when this button fires.
        _bReciveMsg = true;
        NGUITools.MarkParentAsChanged(_curBtnObj); //子物体头上图标脱落重接
        UIWidget nWidget = _curBtnObj.GetComponent<UIWidget>(); //将宽高得到
        float tWid = 0; //和边界有关的东东
        float tHei = 0; //边界
        // The highlight is positioned by its centre, so a widget anchored on one side is shifted
        // by half its size. For example, a Left-pivot widget 200 wide at x 100 gives a highlight
        // centre of 200, and a Top pivot 80 tall at y 0 gives y -40.
        if (nWidget.pivot == UIWidget.Pivot.BottomLeft || nWidget.pivot == UIWidget.Pivot.Left || nWidget.pivot == UIWidget.Pivot.TopLeft)
        {
            //左 不用修改了，因为中心是左边的
            tWid += nWidget.width / 2f; //解决了左边界锚点问题
        }
        else if (nWidget.pivot == UIWidget.Pivot.BottomRight || nWidget.pivot == UIWidget.Pivot.Right || nWidget.pivot == UIWidget.Pivot.TopRight)
        {
            tWid -= nWidget.width / 2f; //解决了右边界锚点问题
        }
        if (nWidget.pivot == UIWidget.Pivot.BottomLeft || nWidget.pivot == UIWidget.Pivot.BottomRight || nWidget.pivot == UIWidget.Pivot.Bottom)
        {
            tHei += nWidget.height / 2f; //解决了底部锚点问题
        }
        else if (nWidget.pivot == UIWidget.Pivot.TopLeft || nWidget.pivot == UIWidget.Pivot.TopRight || nWidget.pivot == UIWidget.Pivot.Top)
        {
            tHei -= nWidget.height / 2f; //上，
        }
        // The highlight is padded by 10 pixels in width and 4 in height around the widget.
        m_NoobHighLight.width = nWidget.width + 10; //设置遮罩宽度
        m_NoobHighLight.height = nWidget.height + 4; //设置遮罩高度

        m_NoobHighLight.transform.localPosition = new Vector3(nWidget.transform.localPosition.x + tWid, nWidget.transform.localPosition.y + tHei, 0);
        return true;
    }
   /// <summary>
   /// 模拟顺滑器箭头功能
   /// </summary>
    void NoobArrowSet()
    {
        // Conditions 5 and 7 return here because in those cases the arrow follows a unit or
        // building in Update.
        if (_NoobPoolDT.m_NoobDT.m_iCondition == 5)
        {
            return;
        }
        if (_NoobPoolDT.m_NoobDT.m_iCondition == 7)
        {
            return;
        }
        m_NoobArrow.SetActive(true);
        // Sides 2, 4, 6 and 8 rotate the arrow by 0, -90, 90 and 180 degrees and place it 30
        // pixels beyond that edge of the highlight. For example, a highlight at (0,0) with height
        // 100 and side 2 puts the arrow at (0,80). Any other side value reuses the last
        // _ArrowFollowPos.
        switch (_NoobPoolDT.m_NoobDT.m_iArrowSide)
        {
            case 2: //上
                m_NoobArrow.transform.localRotation = Quaternion.identity;
                _ArrowFollowPos = new Vector3(m_NoobHighLight.transform.localPosition.x, m_NoobHighLight.transform.localPosition.y + m_NoobHighLight.height / 2f + 30, 0);
                break;
            case 4: //右
                m_NoobArrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0 , -90));
                _ArrowFollowPos = new Vector3(m_NoobHighLight.transform.localPosition.x + m_NoobHighLight.width / 2f + 30, m_NoobHighLight.transform.localPosition.y, 0);
                break;
            case 6: //左
                m_NoobArrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0 , 90));
                _ArrowFollowPos = new Vector3(m_NoobHighLight.transform.localPosition.x - m_NoobHighLight.width / 2f - 30, m_NoobHighLight.transform.localPosition.y, 0);
                break;
            case 8: //下
                m_NoobArrow.transform.localRotation = Quaternion.Euler (new Vector3(0, 0, 180));
                _ArrowFollowPos = new Vector3(m_NoobHighLight.transform.localPosition.x, m_NoobHighLight.transform.localPosition.y - m_NoobHighLight.height / 2f - 30, 0);
                break;
        }
        m_NoobArrow.transform.localPosition = _ArrowFollowPos;
    }

    void HaveMaskAndClickFullScreen()
    {
        m_UITexture.alpha = _NoobPoolDT.m_NoobDT.fMaskAlpha; //如果有高亮则为1，否则为不高亮
        // A zero rect clears the click area left by a centre-area step.
        UIValueCache.m_Rect = new Rect(0, 0, 0, 0);
        // With a map index set, the arrow follows that defend building; if no building is found,
        // the method returns and following stays off.
        if (_NoobPoolDT.m_NoobDT.iMapPosIndex != 0)
        {
            m_NoobArrow.SetActive(true);
            BuildInfor tempBuildInfor = StaticValue.m_BattleDT.m_DefendBuildPool.f_GetBuildInforForMapBuildId(_NoobPoolDT.m_NoobDT.iMapPosIndex);
            if (tempBuildInfor == null) return;
            _ArrowFollowTrans = tempBuildInfor.m_hBuildHandler.transform;
            fHeight = tempBuildInfor.m_hBuild.f_GetHeight() / GloData.glo_fGameXYPos;
            fWidth = tempBuildInfor.m_hBuild.f_GetWidth();
            _isUpdateInMap = true;
        }
    }

    /// <summary>
    /// Builds a 150-pixel highlight at the panel centre and a matching screen rect. On a 1920x1080
    /// screen the rect starts at (885,465) and is 140x140, 10 pixels smaller than the highlight.
    /// </summary>
    void HaveMaskAndClickScreenCenter()
    {
        m_UITexture.alpha = 0.01f;
        m_NoobHighLight.width = 150;
        m_NoobHighLight.height = 150;
        float x = Screen.width / 2f - m_NoobHighLight.width / 2f;
        float y = Screen.height / 2f - m_NoobHighLight.height / 2f;
        UIValueCache.m_Rect.x = x;
        UIValueCache.m_Rect.y = y;
        UIValueCache.m_Rect.width = m_NoobHighLight.width - 10;
        UIValueCache.m_Rect.height = m_NoobHighLight.height - 10;
        m_NoobHighLight.transform.localPosition = Vector3.zero;
    }
    /// <summary>
    /// The same as the centre mode, except the click rect keeps the full 150x150 size.
    /// </summary>
    void HaveMaskAndClickBuildPoint()
    {
        m_UITexture.alpha = 0.01f;
        m_NoobHighLight.width = 150;
        m_NoobHighLight.height = 150;
        float x = Screen.width / 2f - m_NoobHighLight.width / 2f;
        float y = Screen.height / 2f - m_NoobHighLight.height / 2f;
        UIValueCache.m_Rect.x = x;
        UIValueCache.m_Rect.y = y;
        UIValueCache.m_Rect.width = m_NoobHighLight.width;
        UIValueCache.m_Rect.height = m_NoobHighLight.height;
        m_NoobHighLight.transform.localPosition = Vector3.zero;
    }
    /// <summary>
    /// 锁定UI的规则
    /// </summary>
    void NoMaskAndLockUIClick()
    {
        // No mask is shown; for this type, SecondStep also sets m_bLockUIClick after this returns.
        m_UITexture.alpha = 0;
        fWidth = 0;
        fHeight = 0;
        // Condition 5 follows the first NPC monster returned by the battle AI and sizes the
        // highlight to that unit's width and height, rounded.
        if (_NoobPoolDT.m_NoobDT.m_iCondition == 5)
        {
            m_NoobArrow.SetActive(true);
            List<MonsterPoolDT> tRoleTable = BattleMain.GetInstance().m_BattleAI.GetMonsterNpc();
            if (tRoleTable.Count == 0)
            {
                MessageBox.ASSERT("获取个数为0，报错！");
                return;
            }
            RoleControl tRoleControl = RoleTools.f_GetRoleControl(tRoleTable[0]);
            fWidth = tRoleControl.f_GetWidth();
            fHeight = tRoleControl.f_GetHeight();
            _ArrowFollowTrans = tRoleControl.transform;
            m_NoobHighLight.width = Mathf.RoundToInt(fWidth);
            m_NoobHighLight.height = Mathf.RoundToInt(fHeight);
            _isUpdateInMap = true;
        }
        else if (_NoobPoolDT.m_NoobDT.m_iCondition == 7)
        {
            m_NoobArrow.SetActive(true);
            BuildInfor tempBuildInfor = StaticValue.m_BattleDT.m_DefendBuildPool.f_GetBuildInforForMapBuildId(_NoobPoolDT.m_NoobDT.iMapPosIndex);
            _ArrowFollowTrans = tempBuildInfor.m_hBuildHandler.transform;
            fHeight = tempBuildInfor.m_hBuild.f_GetHeight() / GloData.glo_fGameXYPos;
            fWidth = tempBuildInfor.m_hBuild.f_GetWidth();
            _isUpdateInMap = true;
        }
    }

    /// <summary>
    /// Ends the step only for the exact object that SetNoobMask lifted. The flag is cleared before
    /// the handler runs, so a repeated message for the same button is ignored.
    /// </summary>
    void Callback_NGUIExecute(object data)
    {
        GameObject _btnObj = (GameObject)data;
        if (_btnObj == _curBtnObj && _bReciveMsg)
        {
            EndCurNoob();
            _bReciveMsg = false;
            if(_Callback!=null)
            {
                _Callback();
            }
        }
    }

    /// <summary>
    /// Does nothing when no button is lifted. Both references are cleared, so a second call is
    /// harmless.
    /// </summary>
    void EndCurNoob()
    {
        if (_curBtnObj != null)
        {
            if (_curParent != null)//将它还原为指定的祖先
            {
                _curBtnObj.transform.parent = _curParent;
                NGUITools.MarkParentAsChanged(_curBtnObj);//子物体头上图标脱落重接
            }
            else//如果没有祖先则销毁
            {
                Destroy(_curBtnObj);
            }
            _curBtnObj = null;
            _curParent = null;
        }
    }
    
    void GetMapPointPos()
    {
        StaticValue.m_CurMapMain.f_GetFreePos(_NoobPoolDT.m_NoobDT.iMapPosIndex);
    }

    /// <summary>
    /// Sends the free position at iMapPosIndex to listeners of the camera-move message.
    /// </summary>
    void MoveCamera()
    {
        Vector3 temp = StaticValue.m_CurMapMain.f_GetFreePos(_NoobPoolDT.m_NoobDT.iMapPosIndex);
        glo_Main.GetInstance().m_GameMessagePool.f_Broadcast(MessageDef.MOVECAMERA, temp); //摄像机引导
    }

    void Update()
    {
        // Following runs before the pause check, so the arrow keeps tracking its target during a
        // step's delay.
        if (_NoobPoolDT == null) return;
        if (_isUpdateInMap && _ArrowFollowTrans != null)
        {
            ///只关心X和Y，这样箭头就不会旋转到奇怪得方向
            m_NoobArrow.transform.localRotation = Quaternion.identity;
            //将箭头位置一直定位在那个指定的地方。
            Vector3 temp = Camera.main.WorldToScreenPoint(_ArrowFollowTrans.localPosition);
            temp = new Vector3(temp.x, temp.y + fHeight, 0);
            _ArrowFollowPos = UICamera.currentCamera.ScreenToWorldPoint(temp);

            m_NoobArrow.transform.position = _ArrowFollowPos;
            //高亮顺滑器
            if (m_NoobHighLight.gameObject.activeSelf)
            {
                // The highlight sits fHeight below the arrow in local units.
                m_NoobHighLight.transform.localPosition = new Vector3(m_NoobArrow.transform.localPosition.x, m_NoobArrow.transform.localPosition.y - fHeight, 0);
            }
        }
        if (_isPause) return; //如果是被暂停，则不往下执行
        //正处于场景事件监听过程中
        if (NoobManager.GetInstance().IsNoobEventListener) return;
        if (_bReciveMsg) return; //正处于程序作用域
        // A step with button type 0, an empty notice and condition 0 passes as soon as it is
        // unpaused, without waiting for input.
        if (0 == _NoobPoolDT.m_NoobDT.m_iButtonType && string.Empty == _NoobPoolDT.m_NoobDT.sNotice && 0 == _NoobPoolDT.m_NoobDT.m_iCondition)
        { 
            //当按钮类型为0(用屏幕作为点击模拟物体目标)，没有对话框，并且判定为空（无判定条件、直接通过）
            _Callback(); //直接执行函数
            return;
        }
       
        // A tap is a left press and release less than 3 pixels apart, and it also needs
        // PlayerTools.f_CheckNoobModeState to be true.
        if (Input.GetMouseButtonDown(0))//记录按下
        {
            isPressed = true;
            downPos = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0) && isPressed && PlayerTools.f_CheckNoobModeState())//记录拿起
        {
            isPressed = false;
            upPos = Input.mousePosition;
            if (Vector3.Distance(downPos, upPos) < 3)
            {
                // In click mode (type 666), any release that UITools.f_CheckInDomain accepts
                // advances the step.
                if (UITools.f_CheckInDomain(upPos) && UIValueCache.m_bIsNoobClickMode)
                {
                    Ray tRay = Camera.main.ScreenPointToRay(upPos);
                    _Callback(); //执行下个新手流程操作
                }
                else if (!UIValueCache.m_bIsNoobClickMode)//这个是以前通用的方法
                {
                    // Outside click mode, type 0 needs the NGUI selected object to carry the
                    // TagNoob tag, and type 777 needs a release accepted by the domain check.
                    if (null != UICamera.selectedObject && UICamera.selectedObject.tag == "TagNoob" && 0 == _NoobPoolDT.m_NoobDT.m_iButtonType)//必须保证是以桌面进行类型检测
                    {
                        _Callback();
                    }
                    else if (UITools.f_CheckInDomain(upPos) && 777 == _NoobPoolDT.m_NoobDT.m_iButtonType)
                    {
                        {
                            BuildInfor sBuildInfor = StaticValue.m_BuildPool.f_GetBuildInforForMapBuildId(_NoobPoolDT.m_NoobDT.iMapPosIndex);
                            // On a free build slot, the build menu is opened from that slot and
                            // the build command panel is closed. Otherwise the building becomes
                            // the current hit target, with no hero selected.
                            if (sBuildInfor.m_iBuildType == EM_BUILD_TYPE.FREEBUILSPOS) //空白位置
                            {
                                GameMain.GetInstance().m_LastClickObj = sBuildInfor.m_hBuild.gameObject;
                                GameMain.GetInstance().OpenBuildMenu();
                                GameMain.GetInstance().CloseBuildCmd();
                                _Callback();
                                return;
                            }
                            SceneTools.f_SetCurHitHero(null);
                            SceneTools.f_SetCurHitBuild(sBuildInfor.m_hBuild);

                            _Callback();

                        }
                    }
                }
            }
        }
    }






    /// <summary>
    /// Acts only on battle maps. ItemLock 1 locks the three item buttons, passing true for parts up
    /// to 7 and false after that; any other value unlocks all three. If the first button is
    /// missing, nothing is changed.
    /// </summary>
    void TestItemLock()
    {
        if ( StaticValue.m_CurMapMain.f_GetMapType() == EM_MAPTYPE.BATTLEMAP )
        {
            if (1 == _NoobPoolDT.m_NoobDT.ItemLock)
            {
                GameObject Item_1 = GameObject.Find("Child/BattleUIMain/InFightUI_GRP/PKModeHide_GRP/C/Item_1");
                if (null == Item_1) return;
                bool pUnlockAttack = true;
                if (_NoobPoolDT.m_NoobDT.iPartId > 7) { pUnlockAttack = false; }//攻击物品按键
                ItemBehaviour temp = Item_1.GetComponent<ItemBehaviour>();
                temp.f_Lock(pUnlockAttack);
                GameObject Item_2 = GameObject.Find("Child/BattleUIMain/InFightUI_GRP/PKModeHide_GRP/C/Item_2");
                ItemBehaviour tempItem = Item_2.GetComponent<ItemBehaviour>();
                tempItem.f_Lock(pUnlockAttack);
                GameObject Item_3 = GameObject.Find("Child/BattleUIMain/InFightUI_GRP/PKModeHide_GRP/C/Item_3");
                ItemBehaviour tempItem2 = Item_3.GetComponent<ItemBehaviour>();
                tempItem2.f_Lock(pUnlockAttack);
            }
            else
            {
                GameObject Item_1 = GameObject.Find("Child/BattleUIMain/InFightUI_GRP/PKModeHide_GRP/C/Item_1");
                if (null == Item_1) return;
                ItemBehaviour temp = Item_1.GetComponent<ItemBehaviour>();
                temp.f_UnLock();
                GameObject Item_2 = GameObject.Find("Child/BattleUIMain/InFightUI_GRP/PKModeHide_GRP/C/Item_2");
                ItemBehaviour tempItem = Item_2.GetComponent<ItemBehaviour>();
                tempItem.f_UnLock();
                GameObject Item_3 = GameObject.Find("Child/BattleUIMain/InFightUI_GRP/PKModeHide_GRP/C/Item_3");
                ItemBehaviour tempItem2 = Item_3.GetComponent<ItemBehaviour>();
                tempItem2.f_UnLock();
            }
        }
    }
}
