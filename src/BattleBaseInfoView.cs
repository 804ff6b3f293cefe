/*
 * Drives the battle HUD: a running coin total, the remaining battle time and the NPC count. Start
 * registers handlers on the UI and game message pools, and OnDestroy removes them. Coin messages
 * add to the total and replay a scale pulse. While the battle runs and is not paused, Update
 * refreshes the time and NPC count every frame. A battle-over message stops those refreshes for
 * good.
 */
using ccU3DEngine;
using UnityEngine;

public class BattleBaseInfoView : MonoBehaviour
{
    public UILabel m_CoinLabe;
    public UILabel m_BattleTimeLabel;
    public UILabel m_BattleNpcCountLabel;
    public TweenScale m_CoinTweenScale;
    /// <summary>
    /// Running coin total; each DIEMONEY payload is added, e.g. payloads 5 then 3 from zero show
    /// "8".
    /// </summary>
    int iCount = 0;
    bool isBattle = false;

    private void Callback_BattleFinish(object data)
    {
        isBattle = false;
    }

    private void Callback_AddCoin(object data)
    {
        // Resetting first makes every pickup restart the pulse from its beginning, even if the
        // previous pulse is still playing.
        m_CoinTweenScale.ResetToBeginning();
        // The payload must be a boxed int, or the cast throws.
        iCount += (int)data;
        m_CoinLabe.text = iCount.ToString();
        m_CoinTweenScale.PlayForward();
    }

    private void ShowTime()
    {
        m_BattleTimeLabel.text = SceneTools.f_UpdateBattleTime();
    }

    private void ShowNpcCount()
    {
        m_BattleNpcCountLabel.text = BattleMain.GetInstance().m_BattleAI.CheckNpcCount();
    }

    private void Update()
    {
        if (paused)
            return;
        
        if (isBattle)
        {
            // The time label changes only when the battle AI allows it; otherwise it keeps the "∞"
            // set in Start.
            if (BattleMain.GetInstance().m_BattleAI.f_CheckShowLeftTime())
            {
                ShowTime();
            }

            ShowNpcCount();
        }
    }

    private void Start()
    {
        isBattle = true;
        m_BattleTimeLabel.text = "∞";
        glo_Main.GetInstance().m_UIMessagePool.f_AddListener(MessageDef.DIEMONEY, Callback_AddCoin);
        glo_Main.GetInstance().m_GameMessagePool.f_AddListener(MessageDef.BATTLEOVER, Callback_BattleFinish);

        glo_Main.GetInstance().m_GameMessagePool.f_AddListener(MessageDef.PAUSEGAME, OnPauseGame, this);
        glo_Main.GetInstance().m_GameMessagePool.f_AddListener(MessageDef.RESUMEGAME, OnResumeGame, this);
    }

    void OnDestroy()
    {
        // Destroy时候会调用此代码 在游戏运行的时候关闭脚本，此时要把监听都去掉，这个问题容易被忽略
        glo_Main a = glo_Main.GetInstance();
        // Listeners are removed only while the global instance still exists.
        if (a != null)
        {
            glo_Main.GetInstance().m_UIMessagePool.f_RemoveListener(MessageDef.DIEMONEY, Callback_AddCoin);
            glo_Main.GetInstance().m_GameMessagePool.f_RemoveListener(MessageDef.BATTLEOVER, Callback_BattleFinish);

            glo_Main.GetInstance().m_GameMessagePool.f_RemoveListener(MessageDef.PAUSEGAME, OnPauseGame, this);
            glo_Main.GetInstance().m_GameMessagePool.f_RemoveListener(MessageDef.RESUMEGAME, OnResumeGame, this);
        }
    }

    /// <summary>
    /// Set and cleared by the pause and resume messages; while true, Update skips all label
    /// refreshes.
    /// </summary>
    bool paused;
    public void OnPauseGame(object data)
    {
        paused = true;
    }
    public void OnResumeGame(object data)
    {
        paused = false;
    }
}
