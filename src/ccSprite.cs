/*
 * Plays frame animations for buildings, roles and magic effects on a GameObject, drawing through a
 * SpriteRenderer or, when isNGUI is set, an NGUI UI2DSprite. Each f_Load method sets m_iType and
 * gets an AnimationDT holding the frames: buildings and roles slice a texture in LoadPng, while
 * magic comes from the shared pool. Each load resets the counters and sets m_bLoadSuc once it is
 * ready. Update then calls PlaySprite while IsPaused() is false and the state is neither eroing
 * nor destroy. PlaySprite advances index every intervalTime seconds, handles looping and
 * dispatches frame and completion events to listeners. f_PlayerState switches the state, resets
 * playback and either draws the first frame at once or pauses.
 */
using UnityEngine;
using FL.Engine.Network;

public class ccSprite : FLEventDispatcherMono
{
    public int m_iHaveMagicNum = 10;	// 默认值10 最多可以存在的子弹数量
    public int m_iMoveSpeed = 2;
	public float m_fW;		// 角色宽
	public float m_fH;		// 角色高
	public bool m_bFace;	// 方向 true为右

    /// <summary>
    /// Overwritten by LoadPng with the caller's column and row counts before any use.
    /// </summary>
    private int rows = 4;       // 横着产生多少行
    private int cols = 3;       // 竖着产生多少列

	public GameObject Obj;

	public int targetFrameRate = 45;
	public float intervalTime = 0.1f;	// 两贞播放的时间间隔  每隔x秒更改一次贞
	
	private SpriteRenderer _spriteRender;
    private UI2DSprite _UI2DSprite;

    /// <summary>
    /// Number of completed passes of the current animation, compared with the loop count from
    /// AnimationDT.
    /// </summary>
    private int iLoop;
    /// <summary>
    /// Index of the next frame to show within the current animation.
    /// </summary>
    private int index;
    private int currentIndex;
    /// <summary>
    /// Seconds left before the next frame: PlaySprite subtracts Time.deltaTime and refills it from
    /// intervalTime after each shown frame, so with 0.1 a new frame appears about every 0.1 s
    /// whatever the frame rate.
    /// </summary>
    private float interval;

	private Vector2 currentDir;
    private PlayerState m_State;
    /// <summary>
    /// When nonzero, frames are looked up by this value instead of by m_State.
    /// </summary>
    private int m_iStateData;
    /// <summary>
    /// Frame index at which PLAYSPRITEFRAMEEVENT fires once; -99 means no event.
    /// </summary>
    private int m_iFrameEvent;
    private int m_iType = -1;                 // 当前动画的类型1 建筑 2 角色 3 技能
    /// <summary>
    /// Handed to AnimationDT when slicing; for buildings LoadPng replaces it with a one-element
    /// array holding the column count.
    /// </summary>
    private int[] m_aAnimFrame;
    private AnimationDT m_AnimationDT;
    /// <summary>
    /// Gates Update, so no frame advances until a load has finished.
    /// </summary>
    private bool m_bLoadSuc;
    private bool m_bSendMsg = true;     // 动画播放完是否发送消息
    private string m_strPngFile;        // 当前图片来源文件

    [HideInInspector]
    public bool isNGUI;

    private bool m_bAutoUpdatePos = true;
    private float pivotX = 0.5f;           // 图片的偏移点
    private float pivotY;                  // 图片的偏移点
    private bool m_bForceUpdateXY;

    /// <summary>
    /// Multiplies the NGUI widget width and height after each frame is made pixel perfect.
    /// </summary>
    private int _iScale = 1;			// 默认为1为无放大
    private int m_iSpriteNum;
    private float _fWidthPosEro = 0;
    private Vector3 ccPos = new Vector3(0, 0, 0);

    void Awake()
    {
        index = 0;
        iLoop = 0;
        currentIndex = 0;
        currentDir = new Vector2(0, 0);

		interval = intervalTime; // 保证二贞之间的时间间隔
        OnResumeGame(null);
    }

	// Use this for initialization
	void Start ()
    {
	}

    /// <summary>
    /// 加载建筑使用的图片
    /// </summary>
    /// <param name="strPngFile">Png文件名，不需要后缀名</param>
    /// <param name="iCols">横着有多少帧</param>
    /// <param name="iRows">竖着宥多少帧</param>
    /// <param name="iDieId">死亡动画id</param>
    public void f_LoadBuild(string strPngFile, int iCols, int iRows, int iDieId, bool bSendMsg, bool bAutoUpdatePos = true)
    {
        m_bSendMsg = bSendMsg;
        m_bAutoUpdatePos = bAutoUpdatePos;

        // The type must be set before LoadPng, which picks the Build/BuildPng folder and the
        // single-row frame table from it.
        m_iType = 1;

        LoadPng(strPngFile, iCols, iRows, iDieId);
    }

    public void f_ForceUpdateXY()
    {
        m_bForceUpdateXY = true;
    }

    /// <summary>
    /// 加载游戏使用的英雄图片为了保证尺寸相等你必需放弃考虑AI特性
    /// </summary>
    public void f_LoadRole(string strPngFile, int iCols, int iRows, int[] aAnimFrame, int iDieId,
        int[] aMagicWaitRow = null, int[] aMagicWaitFrameNumS = null, int[] aMagicWaitFrameNumE = null)
    {
        // Frame table, file name and type are set before LoadPng, which hands them to AnimationDT
        // to slice the wait, walk and magic rows.
        m_aAnimFrame = aAnimFrame;
        m_strPngFile = strPngFile;

        m_iType = 2;

        LoadPng(strPngFile, iCols, iRows, iDieId, aMagicWaitRow, aMagicWaitFrameNumS, aMagicWaitFrameNumE);
    }

    /// <summary>
    /// 加载魔法图片
    /// </summary>
    public void f_LoadMagic(int iMagicId, string ACTc, string ACThit, string ACTb, int[] aAnimFrame)
    {
        m_iType = 3;

        m_aAnimFrame = aAnimFrame;
        m_strPngFile = ACTc;

        // Frames come from the shared pool rather than from LoadPng, so no texture is sliced here.
        m_AnimationDT = StaticValue.m_AnimationPool.f_LoadMagic(iMagicId, ACTc, ACThit, ACTb, aAnimFrame);

        m_bLoadSuc = false;
        iLoop = 0;
        index = 0;
        currentIndex = 0;

        // Starts in eroing, a state Update skips, so nothing plays until f_PlayerState selects
        // another state.
        m_State = PlayerState.eroing;
        m_iFrameEvent = -99;

        // 这段代码是再次启用
        if (_spriteRender == null)
        {
            // Fetched only on first use; a reused object keeps its cached SpriteRenderer.
            _spriteRender = GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
        }

        m_bLoadSuc = true;
    }

    public void f_LoadMagicV2(MagicDT tMagicDT, string ACTc, string ACThit, string ACTb, int[] aAnimFrame)
    {
        m_iType = 3;

        m_aAnimFrame = aAnimFrame;
        m_strPngFile = ACTc;

        // Same steps as f_LoadMagic, except the pool builds the animation from a MagicDT.
        m_AnimationDT = StaticValue.m_AnimationPool.f_LoadMagicV2(tMagicDT, ACTc, ACThit, ACTb, aAnimFrame);

        m_bLoadSuc = false;
        iLoop = 0;
        index = 0;
        currentIndex = 0;

        m_State = PlayerState.eroing;
        m_iFrameEvent = -99;

        if (_spriteRender == null)
        {
            _spriteRender = GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
        }

        m_bLoadSuc = true;
    }

    private void LoadPng(string strPngFile, int iCols, int iRows, int iDieId, int[] aMagicWaitRow = null, int[] aMagicWaitFrameNumS = null, int[] aMagicWaitFrameNumE = null)
    {
        // Cleared first so Update ignores this object while loading; it stays false if the texture
        // is missing.
        m_bLoadSuc = false;

        Texture2D _spriteTexture;
        string _loadTexeredPath;

        // 建筑


        if (m_iType == 1)
        {
            // Buildings load from Build/BuildPng/, all other types from Role/; strPngFile carries
            // no extension.
            _loadTexeredPath = "Build/BuildPng/" + strPngFile;
        }
        else
        {
            _loadTexeredPath = "Role/" + strPngFile;
        }

        _spriteTexture = ResLoad.LoadRes(_loadTexeredPath) as Texture2D;

        // On a missing texture the method returns early, leaving the previous AnimationDT and
        // state in place.
        if (_spriteTexture == null)
        {
            MessageBox.ASSERT("LoadPng 加载失败 " + _loadTexeredPath);
            return;
        }

        cols = iCols;
        rows = iRows;

        m_AnimationDT = new AnimationDT();

        if (m_iType == 1)
        {
            // A building has one animation row whose frame count is the column count, e.g. a 5x1
            // sheet gives m_aAnimFrame = {5}.
            m_aAnimFrame = new int[1];
            m_aAnimFrame[0] = cols;

            m_AnimationDT.f_SaveWait(_spriteTexture, cols, rows, m_aAnimFrame, -99, 0, pivotX, pivotY);
            m_AnimationDT.f_SaveBuildDie(iDieId);
        }
        else
        {
            m_AnimationDT.f_SaveWait(_spriteTexture, cols, rows, m_aAnimFrame, -99, 0, pivotX, pivotY);
            m_AnimationDT.f_SaveWalk(_spriteTexture, cols, rows, m_aAnimFrame, -99, 0, pivotX, pivotY);
            m_AnimationDT.f_SaveMagic(_spriteTexture, cols, rows, m_aAnimFrame, 1);//伤害这里是用枚举值，暂时定为枚举1是伤害数值，以后修改为公共数值。
            CreateMagicWait(_spriteTexture, cols, rows, aMagicWaitRow, aMagicWaitFrameNumS, aMagicWaitFrameNumE);
            m_AnimationDT.f_SaveRoleDie(iDieId);

        }



        iLoop = 0;
        index = 0;
        currentIndex = 0;

        m_State = PlayerState.waiting;
        m_iFrameEvent = -99;

        _spriteTexture = null;

        // Only the renderer matching isNGUI is fetched, so isNGUI must be set before loading.
        if (!isNGUI)
        {
            if (_spriteRender == null)
            {
                _spriteRender = GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
            }
        }
        else
        {
            if (_UI2DSprite == null)
            {
                _UI2DSprite = GetComponent(typeof(UI2DSprite)) as UI2DSprite;
            }
        }


        // Passing true draws the first frame immediately, ignoring the interval countdown.
        PlaySprite(true);

        m_bLoadSuc = true;
    }

    private void CreateMagicWait(Texture2D _spriteTexture, int iCols, int iRows,
        int[] aMagicWaitRow, int[] aMagicWaitFrameNumS, int[] aMagicWaitFrameNumE)
    {
        // Roles without magic-wait data skip this step.
        if (aMagicWaitRow == null)
        {
            return;
        }


        for (int i = 0; i < aMagicWaitRow.Length; i++)
        {
            // The three arrays are read in parallel by i, so the start and end arrays must be at
            // least as long as aMagicWaitRow; entries with a zero or negative row or start frame
            // are skipped, and i is passed so each kept entry keeps its slot.
            if (aMagicWaitRow[i] > 0 && aMagicWaitFrameNumS[i] > 0)
            {
                // The cols and rows fields are passed; LoadPng has already set them to iCols and
                // iRows.
                m_AnimationDT.f_SaveMagicWait(i, aMagicWaitRow[i], _spriteTexture, cols, rows,
                                              aMagicWaitFrameNumS[i], aMagicWaitFrameNumE[i]);
            }
        }
    }

    private void PlaySprite(bool bUpdate)
    {
		interval -= Time.deltaTime;

		// bUpdate forces a frame now; otherwise a frame is shown only once the countdown reaches
		// zero.
		if (interval <= 0 || bUpdate)
		{

            // The same state-or-data choice is repeated for the sprite lookup below, so both
            // always read the same frame set.
            if (m_iStateData == 0)
            {
                m_iSpriteNum = m_AnimationDT.f_GetSpriteNum(m_State, index);
            }
            else
            {
                m_iSpriteNum = m_AnimationDT.f_GetSpriteNum(m_iStateData, index);
            }
            // An index at or past the frame count means the current pass has finished.
            if (index >= m_iSpriteNum)
            {
                // 播放完了 检查是否有播放方法动画
                if (m_iFrameEvent != -99 && index == m_iFrameEvent)
                {
                    // Covers an event index equal to the frame count, just after the last frame:
                    // with 8 frames and iFrameEvent 8 it fires here when the pass ends.
                    m_iFrameEvent = -99;
                    DispatchEvent(new FLEventBase(MessageDef.PLAYSPRITEFRAMEEVENT));
                }

                // 播放结束自动切换到完结状态
                if (m_bSendMsg && index == m_iFrameEvent)
                {
                    DispatchEvent(new FLEventBase(MessageDef.PLAYSPRITECOMPLETE));
                    ++index;        // 解决显示不完整的bug

                    return;
                }

                // A single-frame animation returns without resetting index, so its only frame
                // stays on screen.
                if (m_iSpriteNum == 1)
                {
                    if (m_bSendMsg)
                    {
                        DispatchEvent(new FLEventBase(MessageDef.PLAYSPRITECOMPLETE));
                    }

                    return;
                }

                // Wraps to the first frame; if the state has a loop count other than -99, each
                // wrap adds to iLoop, and once it reaches that count the state becomes eroing,
                // which stops Update. With a count of 2, playback ends on the second wrap.
                index = 0;
                if (m_AnimationDT.f_GetLoop(m_State) != -99)
                {
                    iLoop++;
                    if (iLoop >= m_AnimationDT.f_GetLoop(m_State))
                    {
                        m_State = PlayerState.eroing;

                        if (m_bSendMsg)
                        {
                            DispatchEvent(new FLEventBase(MessageDef.PLAYSPRITECOMPLETE));
                        }

                        return;
                    }
                }
            }


            if (!isNGUI)
            {
                if (m_iStateData == 0)
                {
                    _spriteRender.sprite = m_AnimationDT.f_GetSprite(m_State, index);
                }
                else
                {
                    _spriteRender.sprite = m_AnimationDT.f_GetSprite(m_iStateData, index);
                }
            }
            else
            {
                if (m_iStateData == 0)
                {
                    _UI2DSprite.sprite2D = m_AnimationDT.f_GetSprite(m_State, index);
                }
                else
                {
                    _UI2DSprite.sprite2D = m_AnimationDT.f_GetSprite(m_iStateData, index);
                }
                // MakePixelPerfect sets the widget to the sprite's native size, so the scale is
                // applied afresh each frame rather than compounding; a 64x32 frame with _iScale 2
                // becomes 128x64.
                _UI2DSprite.MakePixelPerfect();

                _UI2DSprite.width = _UI2DSprite.width * _iScale;
                _UI2DSprite.height = _UI2DSprite.height * _iScale;
            }



            if (!isNGUI)
            {
                if (!_spriteRender.active)
                {
                    _spriteRender.active = true;
                }

                if (_spriteRender.sprite == null)
                {
                    MessageBox.ASSERT("EEEEE");
                }
            }
            else
            {
                if (!_UI2DSprite.active)
                {
                    _UI2DSprite.active = true;
                }

                if (_UI2DSprite.sprite2D == null)
                {
                    MessageBox.ASSERT("EEEEE");
                }
            }

            // 播放完了 检查是否有播放方法动画
            if (m_iFrameEvent != -99 && index == m_iFrameEvent)
            {
                // Cleared before dispatch so the event fires only once, even if later loops pass
                // this frame again.
                m_iFrameEvent = -99;
                DispatchEvent(new FLEventBase(MessageDef.PLAYSPRITEFRAMEEVENT));
            }

            // Refilled only after a frame is shown, so the early returns above leave interval at
            // or below zero and the next call runs again at once.
            interval = intervalTime;
            index++;
		}
	}

    private void ResetSprite()
    {
        // 让立即,重新 播放动画
        interval = 0;
        index = 0;
        iLoop = 0;
    }

    void Update()
    {
        // Playback is skipped while paused, before a successful load, and once the state is eroing
        // or destroy.
        if (IsPaused())
        {
            return;
        }

        if (!m_bLoadSuc)
        {
            return;
        }

        // 死掉后
        if (m_State == PlayerState.eroing || m_State == PlayerState.destroy)
        {
            return;
        }

        PlaySprite(false);
    }

    /// <summary>
    /// 播放动作
    /// </summary>
    public void f_PlayerState(PlayerState e_State, int iData = 0, int iFrameEvent = -99, bool bPause = false)
    {
        // Requesting the current state again does nothing, so a running animation is not
        // restarted.
        if (e_State != m_State)
        {
            m_State = e_State;
            // Stored even when zero, which clears any earlier data override.
            m_iStateData = iData;

            m_iFrameEvent = iFrameEvent;

            ResetSprite();
            // With bPause the counters are reset but no frame is drawn; OnPauseGame is called
            // instead.
            if (bPause)
            {
                OnPauseGame(null);
            }
            else
            {
                PlaySprite(true);
            }
        }
    }

    public PlayerState f_GetState()
    {
        return m_State;
    }

    public float f_GetWidthPosEro()
    {
        return _fWidthPosEro;
    }

    public float f_GetWidth()
    {
        // Reads the size of the frame currently shown, so a sprite must already be assigned.
        if (!isNGUI)
        {
            return _spriteRender.sprite.rect.width;
        }

        return _UI2DSprite.sprite2D.rect.width;
    }

    public float f_GetHeight()
    {
        if (!isNGUI)
        {
            return _spriteRender.sprite.rect.height;
        }

        return _UI2DSprite.sprite2D.rect.height;
    }

    /// <summary>
    /// 设置精灵的色彩值
    /// </summary>
    public void f_SetSpriteColor(int iColor)
    {
        // Only the SpriteRenderer is tinted; the NGUI widget is left unchanged.
        _spriteRender.color = UITools.Get20XColor(iColor);
    }

    void OnDrawGizmos()
    {
        if (!GloData.m_bDebug)
        {
            return;
        }

        // 原点
        Gizmos.color = Color.blue;
        // Draws a small blue sphere 0.1 units above the world origin when GloData.m_bDebug is on.
        Gizmos.DrawWireSphere(new Vector3(0, 0.1f, 0), 0.05f);
    }

    public void SetDepth(int depth)
    {
        if (!isNGUI)
        {
            _spriteRender.sortingOrder = depth;
        }
        else
        {
            _UI2DSprite.depth = depth;
        }
    }

    public void CloseAutoPos()
    {
        m_bAutoUpdatePos = false;
    }


    public int f_GetFrameNum(PlayerState e_State)
    {
        return m_AnimationDT.f_GetSpriteNum(e_State, 0);
    }

    /// <summary>
    /// 对图片进行等比例缩放
    /// </summary>
    /// <param name="scale"></param>
    public void f_ScaleTheImage(int scale)
    {
        // The scale is stored only in NGUI mode and takes effect the next time PlaySprite shows a
        // frame; SpriteRenderer mode ignores the call.
        if (isNGUI==true)
        {
            _iScale = scale;
        }
        else
        {
            return;
        }
    }
}
