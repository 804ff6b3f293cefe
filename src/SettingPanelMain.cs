/*
 * Serves as the main-city hub: the scene's instance stores itself in the static instance field, so
 * any code can reach the panels, dialogs and templates wired in the inspector. Awake subscribes to
 * UI messages for new heroes, red-dot hints and feature locks. The dialog methods pass through to
 * their dialog components. Floating text and flying icons are made by cloning a template under the
 * template's own parent and activating the clone. A flying icon moves for half a second in a
 * coroutine, is destroyed and then fires its callback.
 */
using UnityEngine;
using System.Collections;
using ccU3DEngine;
using ShCallback;

/// <summary>
/// 主城界面的总控: 各面板的引用, 公用的对话框与提示, 主界面菜单的开关
/// </summary>
public class SettingPanelMain : FLEventDispatcherMono
{
    /// <summary>
    /// Set in Awake, so the most recently woken instance is the one other code reaches.
    /// </summary>
    public static SettingPanelMain instance;

    #region 面板
    public ChuzhanMain m_ChuzhanMain;
    public HeroMain m_HeroMain;
    public InfomationPanel infoPanel;
    public ItemMain m_ItemMain;
    public NPCMain m_NPCMain;
    public SummonMain m_SummonMain;
    public SynthesisMain m_SynthesisMain;
    public BuildMain m_BuildMain;
    public GonghuiMain gonghuiMain;
    public MinglunMain minglunMain;
    public ShopMain shopMain;
    public LevelUpAnimMain m_LevelUpAnimMain;
    public UIAnimationTools m_UIAnimationTools;
    public FriendMain m_FriendMain;
    public UIOpenAppoinUI m_UIOpenAppoinUI;
    public ConfirmClass m_ConfirmClass;
    #endregion

    #region 公用的物件
    public GameObject m_MainPage;       //主界面菜单按钮
    public GameObject m_DragDomain;     //拖动翻页区域
    public GameObject m_ArrowGRP;       //翻页箭头
    public UILabel m_PageCount;         //页数
    public UIAtlas m_MainUIAtlas;
    public Camera m_UICamera;
    public UISprite m_BtnEmail;         //主界面的邮件, 任务, 签到按钮 (没指明按钮的红点挂在这里)
    public UISprite m_BtnTask;
    public UISprite m_BtnQiandao;
    public UISprite m_HintSp;           //红点的模板
    #endregion

    #region 对话框
    public ShowResultInfo m_ShowResultInfo;
    public ShowResultGo2Panel m_ShowResultGo2Panel;
    public ShowResultItemInfo m_ShowResultItemInfo;
    public ShowItemInfo m_ShowItemInfo;
    public ShowTextAnim m_ShowTextAnim;     //飘字的模板
    public UISprite m_IconAnimSp;           //飞图标的模板
    #endregion

    void Awake()
    {
        instance = this;
        // Listeners are registered with this component as owner; the two lambdas map the hint open
        // and close messages onto ShowHint with bShow true and false.
        glo_Main.GetInstance().m_UIMessagePool.f_AddListener(UIMessageDef.GLO_UI_GETNEWNPC, OnGetNewNpc, this);
        glo_Main.GetInstance().m_UIMessagePool.f_AddListener(UIMessageDef.GLO_UI_MSGHINT_OPEN, o => ShowHint((GameGloHintDT)o, true), this);
        glo_Main.GetInstance().m_UIMessagePool.f_AddListener(UIMessageDef.GLO_UI_MSGHINT_CLOSE, o => ShowHint((GameGloHintDT)o, false), this);
        // Lock-state changes go to the static UITools.f_UpdateButtonLock, which recolors the
        // buttons it grayed before.
        glo_Main.GetInstance().m_UIMessagePool.f_AddListener(UIMessageDef.LOCK_BUTTON_STATE, UITools.f_UpdateButtonLock, this);
    }

    /// <summary>
    /// 红点提示: 显示或隐藏在提示指明的按钮上, 没指明时在主界面它那类的按钮上
    /// </summary>
    void ShowHint(GameGloHintDT tDT, bool bShow)
    {
        UISprite tBtn = tDT.m_BtnSprite;
        // A hint without a button falls back to the main-screen email, task or sign-in button; any
        // other type with no button is ignored.
        if (tBtn == null)
        {
            switch (tDT.m_eHintType)
            {
                case UIHintMsgType.HintEmail: tBtn = m_BtnEmail; break;
                case UIHintMsgType.HintTask: tBtn = m_BtnTask; break;
                case UIHintMsgType.HintSignUp: tBtn = m_BtnQiandao; break;
                default: return;
            }
        }
        // The red dot is found by the child name "Hint", which is why the created clone is renamed
        // below; without that name each show would add another dot.
        Transform tHint = tBtn.transform.Find("Hint");
        // A dot is created only when showing; hiding a button that never had one does nothing.
        if (tHint == null && bShow)
        {
            tHint = NGUITools.AddChild(tBtn.gameObject, m_HintSp.gameObject).transform;
            tHint.name = "Hint";
            // The hint's m_Pos is applied only when the dot is created; later hints for the same
            // button keep the first position.
            tHint.localPosition = tDT.m_Pos;
        }
        if (tHint != null)
        {
            tHint.gameObject.SetActive(bShow);
        }
    }

    /// <summary>
    /// 得到新英雄: 提示它的名字, 关掉提示后通知等着的界面 (抽奖结果)
    /// </summary>
    void OnGetNewNpc(object data)
    {
        // The callback broadcast lets the waiting screen go on only after the player closes this
        // box.
        f_ShowResult("获得新英雄: " + ((GameNpcDT)data).strName,
            o => glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_GETNEWNPC_CALLBACK));
    }

    #region 主界面
    public void f_OpenMainPage()
    {
        m_MainPage.SetActive(true);
        // m_isOpenUIPanel is kept as the opposite of the main menu's visibility.
        StaticValue.m_isOpenUIPanel = false;
    }

    public void f_CloseMainPage()
    {
        m_MainPage.SetActive(false);
        StaticValue.m_isOpenUIPanel = true;
    }
    #endregion

    #region 对话框
    /// <summary>
    /// 结果提示框
    /// </summary>
    public void f_ShowResult(string strContent, ccCallback handler = null, string strBtn = "确定", bool bShowClose = false)
    {
        m_ShowResultInfo.f_ShowResult(strContent, handler, strBtn, bShowClose);
    }

    public void f_ShowWaitHint()
    {
        m_ShowResultInfo.f_ShowWait();
    }

    public void f_CloseWaitHint()
    {
        // The same m_ShowResultInfo serves result boxes and the wait hint, so it is closed here
        // only while its loading object is active.
        if (m_ShowResultInfo.m_Loding.activeSelf)
        {
            m_ShowResultInfo.f_Close();
        }
    }

    /// <summary>
    /// 确认框
    /// </summary>
    public void f_Show2Confirm(string strContent, UIEventListener.VoidDelegate confirm)
    {
        // A plain confirm passes empty name and cost.
        m_ConfirmClass.f_Show(string.Empty, strContent, string.Empty, confirm);
    }

    /// <summary>
    /// 购买确认框: 物品名, 说明, 花费
    /// </summary>
    public void f_Show2Confirm(string strName, string strDes, string strCost, UIEventListener.VoidDelegate confirm)
    {
        m_ConfirmClass.f_Show(strName, strDes, strCost, confirm);
    }

    /// <summary>
    /// 不足时前往: 1 炼金(金币) 2 祈祷(活力) 3 整理背包
    /// </summary>
    public void f_ShowResultGo2Panel(int iGo2Type, string strContent = "")
    {
        m_ShowResultGo2Panel.f_ShowResult(iGo2Type, strContent);
    }

    /// <summary>
    /// 获得物品 (basicNode2 列表)
    /// </summary>
    public void f_ShowResultGetItem(ArrayList aList)
    {
        m_ShowResultItemInfo.f_ShowResult(aList);
    }

    /// <summary>
    /// 物品/技能说明
    /// </summary>
    public void ShowItemInfo(string strName, string strDes)
    {
        m_ShowItemInfo.gameObject.SetActive(true);
        m_ShowItemInfo.Show_ItemInfo(strName, strDes);
    }

    /// <summary>
    /// 飘字提示
    /// </summary>
    public void ShowTextAnim_ResultInfo(string strContent, int iSize = 35)
    {
        // Each call clones the text template and activates the clone, so several floating texts
        // can show at once.
        GameObject oText = NGUITools.AddChild(m_ShowTextAnim.transform.parent.gameObject, m_ShowTextAnim.gameObject);
        oText.SetActive(true);
        oText.GetComponent<ShowTextAnim>().f_Init(strContent, iSize);
    }
    #endregion

    #region 飞图标
    /// <summary>
    /// 图标(PngAtlas 图标Id)从 startPos 飞到 endPos, 到了回调
    /// </summary>
    public void f_IconAnim(int iPngId, Vector3 startPos, Vector3 endPos, Vector2 size, shCallback callback)
    {
        UISprite tSprite = CreateIcon(startPos, size);
        // The atlas is looked up by the icon id, and the sprite inside it is named by the same id,
        // e.g. 3012 uses sprite "3012".
        tSprite.atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(iPngId);
        tSprite.spriteName = iPngId.ToString();
        StartCoroutine(IconAnim(tSprite, endPos, callback));
    }

    /// <summary>
    /// 主界面图集里的图标飞动
    /// </summary>
    public void f_IconAnim(string strSpriteName, Vector3 startPos, Vector3 endPos, Vector2 size, shCallback callback)
    {
        UISprite tSprite = CreateIcon(startPos, size);
        tSprite.atlas = m_MainUIAtlas;
        tSprite.spriteName = strSpriteName;
        StartCoroutine(IconAnim(tSprite, endPos, callback));
    }

    UISprite CreateIcon(Vector3 startPos, Vector2 size)
    {
        GameObject oIcon = NGUITools.AddChild(m_IconAnimSp.transform.parent.gameObject, m_IconAnimSp.gameObject);
        oIcon.SetActive(true);
        oIcon.transform.position = startPos;
        UISprite tSprite = oIcon.GetComponent<UISprite>();
        // A zero width or height keeps the template's size.
        if (size.x != 0 && size.y != 0)
        {
            tSprite.width = (int)size.x;
            tSprite.height = (int)size.y;
        }
        return tSprite;
    }

    IEnumerator IconAnim(UISprite tSprite, Vector3 endPos, shCallback callback)
    {
        Vector3 startPos = tSprite.transform.position;
        float fTime = 0f;
        // Linear move over 0.5 s; on the last frame fTime/0.5 can pass 1, Vector3.Lerp clamps it,
        // and the icon ends exactly at endPos. At 60 fps this takes about 30 frames.
        while (fTime < 0.5f)
        {
            fTime += Time.deltaTime;
            tSprite.transform.position = Vector3.Lerp(startPos, endPos, fTime / 0.5f);
            yield return null;
        }
        // The icon is destroyed before the callback runs.
        Destroy(tSprite.gameObject);
        if (callback != null)
        {
            callback();
        }
    }
    #endregion
}
