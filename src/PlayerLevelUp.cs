/*
 * Shows a level-up panel when the global UI message pool sends the player-level-up message.
 * OnUpdateShow compares the previous level's table row, looked up by the id in the message, with
 * the player's current level row. It fills old and new values for level, energy and carry points.
 * It also adds one row for each unlock limit that rose, then sizes the background to fit the rows
 * shown. Awake registers the listener and OnDestroy removes it, and f_Close hides the panel again.
 */
using System;
using UnityEngine;
using ccU3DEngine;
using System.Linq.Expressions;
public class PlayerLevelUp : MonoBehaviour 
{
    public UIPanel m_UIPanel;
    public UILabel m_OldLevelLabel;
    public UILabel m_CurLevelLabel;
    public UILabel m_OldEnergyRecoverLabel;
    public UILabel m_CurEnergyRecoverLabel;
    public UILabel m_OldCarryPointLabel;
    public UILabel m_CurCarryPointLabel;
    public UILabel[] m_OldBackUpLabels;
    public UILabel[] m_CurBackUpLabels;
    public UILabel m_NewStateLabel;
    public UITexture m_BGUITexture;

    /// <summary>
    /// data is either a plain level table id or an id followed by "#" and further fields; only the
    /// part before the first "#" is used, and a non-numeric id throws from int.Parse.
    /// </summary>
    void OnUpdateShow(object data)
    {
        MessageBox.DEBUG("升级广播我接到啦!");
        int currentId = 0;
        string datastr = data.ToString();//这可能是包含“#就是，还得再次分割

        if (datastr.IndexOf('#') != -1)
        {
            string[] temps = datastr.Split('#');
            currentId = int.Parse(temps[0]);
        }
        else
        {   
            currentId = int.Parse( datastr);
        }
        
        // Base background height; each extra row shown below adds 35.
        int tHeight = 400;
        // Ids above 800 leave the panel untouched and hidden.
        if (currentId > 800)
        {
            return;
        }
        
        // The row for the previous level supplies the "old" column; the current values come from
        // the player's own level row.
        PlayerLvDT tPlayerLvDT = glo_Main.GetInstance().m_SC_Pool.m_PlayerLvSC.f_Get(currentId); //较低等级等级
        m_OldLevelLabel.text = string.Empty + tPlayerLvDT.LV.ToString();//这是较低等级
        m_CurLevelLabel.text = string.Empty + StaticValue.m_PlayerDT.m_PlayerLvDT.LV.ToString();     //当前等级



        // Below current level 7 both energy labels show the same current energy; from level 7 the
        // old value is current energy minus the previous row's EnargyReward, for example 120 and
        // reward 20 give 100 to 120.
        if (StaticValue.m_PlayerDT.m_PlayerLvDT.LV < 7)
        {
            //升级奖励无体力
            m_OldEnergyRecoverLabel.text = string.Empty + StaticValue.m_PlayerDT.m_iEnergy;
            m_CurEnergyRecoverLabel.text = string.Empty + StaticValue.m_PlayerDT.m_iEnergy;

        }
        else
        {
            m_OldEnergyRecoverLabel.text = string.Empty + (StaticValue.m_PlayerDT.m_iEnergy - tPlayerLvDT.EnargyReward);
            m_CurEnergyRecoverLabel.text = string.Empty + StaticValue.m_PlayerDT.m_iEnergy;

        }
        m_OldCarryPointLabel.text = string.Empty + tPlayerLvDT.CarryPoint;
        m_CurCarryPointLabel.text = string.Empty + StaticValue.m_PlayerDT.m_PlayerLvDT.CarryPoint;

        // Clears and hides every extra row before filling, so rows from an earlier level-up don't
        // linger; m_CurBackUpLabels must be at least as long as m_OldBackUpLabels.
        for (int i = 0; i < m_OldBackUpLabels.Length; i++)
        {
            m_OldBackUpLabels[i].text = string.Empty;
            m_CurBackUpLabels[i].text = string.Empty;
            m_OldBackUpLabels[i].transform.parent.gameObject.SetActive(false);
        }
        // One flag per unlock type, in this order: monster count, building count, building level
        // cap; each is set only when the new limit is strictly higher.
        bool[] bs = new bool[3];

        if (tPlayerLvDT.MonsterBoxLimit < StaticValue.m_PlayerDT.m_PlayerLvDT.MonsterBoxLimit)
        {
            bs[0] = true;
        }
        if (tPlayerLvDT.BuildLimit < StaticValue.m_PlayerDT.m_PlayerLvDT.BuildLimit)
        {
            bs[1] = true;
        }
        if (tPlayerLvDT.BuildLVLimit < StaticValue.m_PlayerDT.m_PlayerLvDT.BuildLVLimit)
        {
            bs[2] = true;
        }
        //遍历

        int k = 0;
        // k packs the shown rows to the top: if only the building level cap rose, it goes into row
        // 0, not row 2.
        for (int i = 0; i < bs.Length; i++)
        {
            if (bs[i])
            {
                string tHead = string.Empty;
                string tBody = string.Empty;

                if (i == 0)
                {
                    tHead = "怪物出战数量  " + tPlayerLvDT.MonsterBoxLimit;
                    tBody = string.Empty + StaticValue.m_PlayerDT.m_PlayerLvDT.MonsterBoxLimit;
                }
                else if (i == 1)
                {
                    tHead = "建筑数量  " + tPlayerLvDT.BuildLimit;
                    tBody = string.Empty + StaticValue.m_PlayerDT.m_PlayerLvDT.BuildLimit;
                }
                else
                {
                    tHead = "建筑等级上限  " + tPlayerLvDT.BuildLVLimit;
                    tBody = string.Empty + StaticValue.m_PlayerDT.m_PlayerLvDT.BuildLVLimit;
                }

                // The row's parent object is what gets shown, and it is hidden again by the reset
                // loop above and by f_Close.
                m_OldBackUpLabels[k].transform.parent.gameObject.SetActive(true);
                m_OldBackUpLabels[k].text = tHead;
                m_CurBackUpLabels[k].text = tBody;
                k++;
                //这是高度
                tHeight += 35;

            }
        }

        // For example, two raised limits plus a new-function text give 400 + 35 + 35 + 35 = 505.
        if (StaticValue.m_PlayerDT.m_PlayerLvDT.sNewFunctionDes != string.Empty)
        {
            m_NewStateLabel.gameObject.SetActive(true);
            m_NewStateLabel.text = StaticValue.m_PlayerDT.m_PlayerLvDT.sNewFunctionDes;
            tHeight += 35;
        }
        else
        {
            m_NewStateLabel.text = string.Empty;
            m_NewStateLabel.gameObject.SetActive(false);
        }

        // Applied last, so the background height counts every row enabled above.
        m_BGUITexture.height= tHeight;
        m_UIPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Clears the labels and extra rows and hides the panel; the next level-up message fills them
    /// again.
    /// </summary>
    public void f_Close()
    {
        //--初始化信息
        for (int i = 0; i < m_OldBackUpLabels.Length; i++)
        {
            m_OldBackUpLabels[i].text = string.Empty;
            m_CurBackUpLabels[i].text = string.Empty;
            m_OldBackUpLabels[i].transform.parent.gameObject.SetActive(false);
        }
        m_OldEnergyRecoverLabel.text = string.Empty;
        m_CurEnergyRecoverLabel.text = string.Empty;
        m_OldLevelLabel.text = string.Empty;
        m_CurLevelLabel.text = string.Empty;
        m_OldCarryPointLabel.text = string.Empty;
        m_CurCarryPointLabel.text = string.Empty;
        
        m_UIPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Registering in Awake lets the panel receive the message while it is still hidden.
    /// </summary>
    void Awake()
    {
        glo_Main.GetInstance().m_UIMessagePool.f_AddListener(UIMessageDef.GLO_UI_PLAYLEVELUP, OnUpdateShow, null);
    }

    void OnDestroy()
    {
        glo_Main tglo_Main = glo_Main.GetInstance();
        // The global instance may already be gone during shutdown, so the listener is removed only
        // when it still exists.
        if (tglo_Main != null)
        {
            glo_Main.GetInstance().m_UIMessagePool.f_RemoveListener(UIMessageDef.GLO_UI_PLAYLEVELUP, OnUpdateShow, null);
        }

    }
}
