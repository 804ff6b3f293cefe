/*
 * Shows the sign-in calendar for the month of the player's current sign-in entry. Update_List
 * resolves that SignInDT from m_iSignIndex, loads the month's entries and fills the
 * m_QiandaoPrefList slots through Create_List. Tapping the current entry requests its award, and a
 * successful reply shows the reward, rebuilds the calendar and broadcasts the hint-close message.
 * Tapping any other entry shows its first reward item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QiandaoPanel : MonoBehaviour
{
    public UIPanel m_QiandaoUIPanel;
    public UILabel m_CountLabel;
    public GameObject m_GRP;
    public QiandaoPrefCache[] m_QiandaoPrefList;
    public UIWidget m_BGSprite;
    private List<SignInDT> _SignInList;
    /// <summary>
    /// 奖励
    /// </summary>
    private int []m_aReward;
    /// <summary>
    /// Needs at least as many slots as the month has entries. More than 28 entries give the
    /// background a height of 580; otherwise it is 490.
    /// </summary>
    private void Create_List()
    {
        ResetPrefCache();
        for (int a = 0; a < _SignInList.Count; a++)
        {
            m_QiandaoPrefList[a].f_Init(_SignInList[a],OnClickFunc);
        }
        if (_SignInList.Count > 28)
        {
            m_BGSprite.height = 580;
        }
        else
        {
            m_BGSprite.height = 490;
        }
    }
    private void Update_List()
    {
        int q = StaticValue.m_PlayerDT.m_iSignIndex;
        SignInDT t;
        // Indexes above 100000 are offset before lookup. 100012 looks up entry 12 and the label
        // shows its Count unchanged, while 12 looks up entry 12 and shows Count - 1.
        if (StaticValue.m_PlayerDT.m_iSignIndex > 100000)
        {
            q = StaticValue.m_PlayerDT.m_iSignIndex - 100000;
            t = glo_Main.GetInstance().m_SC_Pool.m_SignInSC.f_Get(q);
            _SignInList = glo_Main.GetInstance().m_SC_Pool.m_SignInSC.f_GetByMonth(t.Year, t.Month);
            //累计签到的次数,跳了一个签到,+1
            m_CountLabel.text = "本月累计签到 [00FF00]" + t.Count + "[-] 次";
        }
        else
        {
            t = glo_Main.GetInstance().m_SC_Pool.m_SignInSC.f_Get(q);
            //累计签到的次数,还未跳签到,-1
            m_CountLabel.text = "本月累计签到 [00FF00]" + (t.Count - 1) + "[-] 次";
        }
        _SignInList = glo_Main.GetInstance().m_SC_Pool.m_SignInSC.f_GetByMonth(t.Year, t.Month);
        Create_List();
    }
    private void OnClickFunc(GameObject obj)
    {
        QiandaoPrefCache pref = obj.GetComponent<QiandaoPrefCache>();
        if (pref == null)
        {
            MessageBox.ASSERT("获取不到SignInDT");
        }
        // Rewards are split on ";": the first value is an item ID, and the second goes into value3
        // of the reward node.
        m_aReward = pref.SignInDT.Rewards.f_String2ArrayInt(";");
        // Only the entry whose Id equals the raw m_iSignIndex sends the request; any other entry
        // shows item info and moves the shared highlight.
        if (pref.SignInDT.Id == StaticValue.m_PlayerDT.m_iSignIndex)
        {
            GameSocket.GetInstance().f_RequestSignAward(Callback_RequestSignAward);
            return;
        }
        GoodDT item = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(m_aReward[0]);
        if (UIValueCache.spCache != null)
            UITools.SetOrCancleHighlight(UIValueCache.spCache, false);
        UIValueCache.spCache = obj.GetComponent<UISprite>();
        UITools.SetOrCancleHighlight(UIValueCache.spCache, true);
        string des = UITools.GetItemDes(item);
        SettingPanelMain.instance.ShowItemInfo(item.ItemName, des);
    }
    private void Callback_RequestSignAward(object data)
    {
        int iResult = (int)data;
        // Result 0 is success, and the list is then rebuilt from StaticValue; any other result
        // shows the failure text.
        if (iResult == 0)
        {
            ArrayList reward = new ArrayList();
            basicNode2 bn = new basicNode2();
            bn.value1 = 3;
            bn.value2 = m_aReward[0];
            bn.value3 = m_aReward[1];
            reward.Add(bn);
            SettingPanelMain.instance.f_ShowResultGetItem(reward);
            Update_List();
            //签到图标发送广播关闭
            GameGloHintDT s = new GameGloHintDT(UIHintMsgType.HintSignUp, null);
            glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_MSGHINT_CLOSE, s);
        }
        else
        {
            SettingPanelMain.instance.ShowTextAnim_ResultInfo("签到失败", 35);
        }
    }
    private void ResetPrefCache()
    {
        for (int i = 0; i < m_QiandaoPrefList.Length; i++)
        {
            m_QiandaoPrefList[i].f_Reset();
        }
    }
    public void f_Open()
    {
        StaticValue.m_isOpenUIPanel = true;
        m_GRP.SetActive(true);
        m_QiandaoUIPanel.gameObject.SetActive(true);
        Update_List();
    }

    public void f_Close()
    {
        StaticValue.m_isOpenUIPanel = false;
        UITools.SetOrCancleHighlight(UIValueCache.spCache, false);
        m_GRP.SetActive(false);
        m_QiandaoUIPanel.gameObject.SetActive(false);
    }
}
