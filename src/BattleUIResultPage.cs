/*
 * Shows the battle result page once the server sends the battle-end reward. The win flag comes
 * earlier from the BATTLEOVER message, so that message has to arrive before CallBack_BattleEnd for
 * the right panel to show. The rewards are turned into a text list, one line per reward, with
 * currencies named by type and items by goods name.
 */
using UnityEngine;
using System.Collections;

//=====================================================================================
//作　用:战斗结果页 (胜利/失败, 服务器返回的奖励)
//=====================================================================================
public class BattleUIResultPage : MonoBehaviour
{
    public GameObject m_waitPanel;      //等待服务器结果
    public UILabel m_AwardLabel;        //奖励

    GameObject m_WinPanel;
    GameObject m_LosePanel;
    bool m_bWin = false;

    void Awake()
    {
        m_WinPanel = transform.Find("Win_Panel").gameObject;
        m_LosePanel = transform.Find("Lose_Panel").gameObject;
        m_WinPanel.SetActive(false);
        m_LosePanel.SetActive(false);
        // Registered in Awake, so this page only hears BATTLEOVER after it has been awakened.
        glo_Main.GetInstance().m_GameMessagePool.f_AddListener(MessageDef.BATTLEOVER, Callback_BattleOver, this);
    }

    void Callback_BattleOver(object oData)
    {
        m_bWin = (bool)oData;
    }

    /// <param name="iData1">1 收到奖励, 2 没有奖励</param>
    /// <param name="aData">奖励 basicNode2: value1 类型, value2 物品Id, value3 数量</param>
    public void CallBack_BattleEnd(int iData1, int iData2, ArrayList aData)
    {
        gameObject.SetActive(true);
        m_waitPanel.SetActive(false);
        // The win and lose panels are mutually exclusive and driven by the last BATTLEOVER value.
        m_WinPanel.SetActive(m_bWin);
        m_LosePanel.SetActive(!m_bWin);

        string strAward = string.Empty;
        // Rewards are listed only when iData1 is 1 and a list is present; otherwise the label is
        // cleared.
        if (iData1 == 1 && aData != null)
        {
            foreach (basicNode2 tNode in aData)
            {
                // A node with type 1 and value3 100 adds the line "金币 x100".
                strAward += GetAwardName(tNode) + " x" + tNode.value3 + "\n";
            }
        }
        m_AwardLabel.text = strAward;
    }

    string GetAwardName(basicNode2 tNode)
    {
        if (tNode.value1 == 1)
        {
            return "金币";
        }
        else if (tNode.value1 == 2)
        {
            return "钻石";
        }
        else if (tNode.value1 == 5)
        {
            return "体力";
        }
        else if (tNode.value1 == 6)
        {
            return "勋章";
        }
        else if (tNode.value1 == 10)
        {
            return "经验";
        }
        // Any type not matched above is treated as an item and named through the goods table by
        // value2.
        return glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(tNode.value2).ItemName;
    }
}
