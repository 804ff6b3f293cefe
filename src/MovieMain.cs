/*
 * Plays a scene's movie one part at a time. f_StartMovie hides the battle UI, pauses the game,
 * stores the end callback, looks up the scene's entries and starts part 1. StartMovie hands every
 * entry of the current part ID to the MovieManager. Update polls those entries and starts the next
 * part once all report over. When a part has no entries, EndMovie runs the callback, resumes the
 * game and hides the skip button. Update then sees isStartMovie false, deactivates the object and
 * restores the UI.
 */
using UnityEngine;
using System.Collections.Generic;

public class MovieMain : MonoBehaviour {
    /// <summary>
    /// UI事件管理員
    /// </summary>
    private MovieManager m_MovieManager;
    /// <summary>
    /// 電影內容
    /// </summary>
    private List<MoviePoolDT> m_MoviePoolDTList;
    /// <summary>
    /// 對應場景ID
    /// </summary>
    private List<MoviePoolDT> tMovieDTSceneID;
    /// <summary>
    /// 強制跳過
    /// </summary>
    public GameObject m_BtnSkip;

    private bool isAllOver;
    private bool isStartMovie;
    /// <summary>
    /// Invoked by EndMovie, so it runs on every ending path: forced skip, empty scene and last part
    /// finished.
    /// </summary>
    private ShCallback.shCallback m_Callback;
    private int iSceneID;
    /// <summary>
    /// 判定第幾段PART
    /// </summary>
    private int m_iCheckMark = -1;
    private int iPartIDCount = 1;

    private static MovieMain m_Instance;

    #region Auxiliary

    /// <summary>
    /// Returns the instance that ran Awake most recently.
    /// </summary>
    public static MovieMain GetInstance()
    {
        return m_Instance;
    }

    /// <summary>
    /// 撥放影片
    /// </summary>
    public void f_StartMovie(string sIndex, ShCallback.shCallback endCallbackHandler)
    {
        LoadingPage.GetInstance().f_Close();

        //開啟介面
        gameObject.SetActive(true);

        //關閉UI
        glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(MessageDef.BATTLEUIOPERATION, false);

        //回呼執行
        m_Callback = endCallbackHandler;

        //如果未設定SceneID則自動關閉
        if (sIndex == string.Empty || sIndex == "0")
        {
            f_EndMovie();
            return;
        }

        //如果未開啟DEBUG
        if (!GloData.m_bDebug)
        {
            //如果過關劇情有觀看過
            if (StaticValue.m_BattleDT.m_StateDT != null)
            if (StaticValue.m_BattleDT.m_StateDT.Id != 111000)
            if (PlayerPrefs.GetString(StaticValue.m_BattleDT.m_StateDT.Id.ToString()) == "true")
            {
                f_EndMovie();
                return;
            }
        }

        //開啟淡入淡出
        CamFadeInOut m_CamFadeInOut = Camera.main.GetComponent<CamFadeInOut>();
        if (m_CamFadeInOut != null)
        {
            m_CamFadeInOut.IsStart = true;
        }

        //遊戲暫停  防止所有行為
        glo_Main.GetInstance().m_GameMessagePool.f_Broadcast(MessageDef.PAUSEGAME, null);

        //開啟館訊息  需要馬上開啟 不然使用遊戲暫停後 會顯示不出來
        UIPanel tEventProgMsg = transform.FindChild("MovieMsg").GetComponent<UIPanel>();
        tEventProgMsg.alpha = 0f;

        iPartIDCount = 1;
        // int.Parse throws if sIndex is not a whole number.
        iSceneID = int.Parse(sIndex);
        tMovieDTSceneID = StaticValue.m_MoviePool.f_GetForSceneID(iSceneID);
        if (tMovieDTSceneID == null)
        {
            EndMovie();
            return;
        }
        m_BtnSkip.SetActive(true);

        StartMovie();
    }

    /// <summary>
    /// 強制跳出Movie事件
    /// </summary>
    public void f_EndMovie()
    {
        //結束所有StillImgEvent
        MovieMsg.GetInstance().f_Over();

        //相關事件的初始化
        isStartMovie = false;

        //開啟UI
        glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(MessageDef.BATTLEUIOPERATION, true);

        //電影結束
        EndMovie();

        //重置畫布
        m_MoviePoolDTList = null;
        tMovieDTSceneID = null;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 電影結束
    /// </summary>
    private void EndMovie()
    {
        //關閉淡入淡出
        CamFadeInOut m_CamFadeInOut = Camera.main.GetComponent<CamFadeInOut>();
        if (m_CamFadeInOut != null)
        {
            m_CamFadeInOut.IsStart = false;
            m_CamFadeInOut.f_SetAlpha(1f);
            m_CamFadeInOut.CanDestroy = true;
        }
        //擷取結束呼叫
        if (m_Callback != null)
        {
            // The callback runs before the manager is destroyed and the game is resumed.
            m_Callback();
        }

        //刪除EventManager
        m_MovieManager.f_Destroy();
        //解除暫停
        glo_Main.GetInstance().m_GameMessagePool.f_Broadcast(MessageDef.RESUMEGAME, null);
        //關閉跳過按鈕
        m_BtnSkip.SetActive(false);
    }

    /// <summary>
    /// 電影開始
    /// </summary>
    private void StartMovie()
    {
        //將舞台準備目錄，透過Index進行過濾直到沒有為止
        m_MoviePoolDTList = tMovieDTSceneID.FindAll(p => { return (p.m_MovieDT.iPartID == iPartIDCount); });
        if (m_MoviePoolDTList == null || m_MoviePoolDTList.Count == 0)
        {
            EndMovie();
            return;
        }
        // Records how many entries this part has, for example 3 entries gives 3.
        m_iCheckMark = m_MoviePoolDTList.Count;

        foreach (var tMoviePool in m_MoviePoolDTList)
        {
            m_MovieManager.f_Init(tMoviePool);
        }

        // Incremented only after this part is handed to the manager, so the next call searches for
        // the following part ID.
        iPartIDCount++;
        isStartMovie = true;
    }

    #endregion

    #region MonoBehaviour

    void Awake()
    {
        m_Instance = this;
    }

    void Start()
    {
        // The manager is created here, so the Update polling and f_StartMovie calls depend on
        // Start having run.
        if (m_MovieManager == null) m_MovieManager = new MovieManager();
    }
    
    void Update()
    {
        if (isStartMovie)
        {
            if (m_MoviePoolDTList == null) return;
            // Assumed finished until one entry still has iOver equal to 0.
            isAllOver = true;
            foreach (var tMoviePool in m_MoviePoolDTList)
            {
                if (tMoviePool.iOver == 0)
                {
                    isAllOver = false;
                    break;
                }
            }

            //本段事件都結束 執行下一段
            if (isAllOver)
            {
                isStartMovie = false;
                StartMovie();
            }
        }
        else
        {
            gameObject.SetActive(false);
            glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(MessageDef.BATTLEUIOPERATION, true);
        }
    }

    #endregion
}
