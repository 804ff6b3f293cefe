/*
 * Fills one row of the creature list from a MonsterPoolDT and decides whether the row can be
 * clicked, based on the list mode held in UIValueCache.m_eHeroListType. f_Init first clears any
 * state a row carries from earlier use: background color, selection mark, condition label and
 * red-dot hint. This matters because rows are reused for different entries. One branch per mode
 * then writes the stats and may gray the row and disable its background collider. The battle and
 * monster modes also read the chosen team and the open slot from StaticValue.m_BattleTeamPool and
 * SettingPanelMain to mark creatures that are picked or already used.
 */
using UnityEngine;

public class HeroItemInfo : MonoBehaviour
{
    MonsterPoolDT m_MonsterPoolDT;
    /// <summary>
    /// Exposes the clone made in f_Init, not the object that was passed in.
    /// </summary>
    public MonsterPoolDT MonsterPoolDT { get { return m_MonsterPoolDT; } }

    public UISprite m_HeroSp;
    public UISprite m_PropertySp;
    public UISprite m_TypeSp;
    public UILabel m_NameLabel;
    public UILabel m_HealthLabel;
    public UILabel m_AttLabel;
    public UILabel m_LvLabel;
    public UILabel m_CarryPointLabel;
    public UILabel m_ConditionLabel;
    public UISprite m_SelSprite;
    public UISprite m_BG;

    public void f_Init(MonsterPoolDT temp)
    {
        // The row keeps its own copy, so later changes to the pooled entry do not reach it until
        // f_Init runs again.
        m_MonsterPoolDT = temp.Clone();
        m_HeroSp.atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(m_MonsterPoolDT.m_GameNpcDT.iNpcIcon);
        m_HeroSp.spriteName = m_MonsterPoolDT.m_GameNpcDT.iNpcIcon.ToString();
        m_BG.color = Color.white;
        m_ConditionLabel.gameObject.SetActive(false);
        m_SelSprite.gameObject.SetActive(false);
        // The hint is keyed to m_HeroSp, so closing it here removes any dot left by the entry the
        // row showed before.
        GameGloHintDT tDT = new GameGloHintDT(UIHintMsgType.HintSub,new Vector3(312, 62),m_HeroSp);
        //隐藏小红点
        glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_MSGHINT_CLOSE, tDT);

        #region HeroList主列表用
        // If the mode matches none of the branches, the row keeps only the icon and the reset
        // state set above before it is shown.
        if (UIValueCache.m_eHeroListType == HeroListType.HERO_LIST)
        {
            m_TypeSp.spriteName = UITools.GetTendencyStr(m_MonsterPoolDT.m_GameNpcDT.iAI);
            m_PropertySp.spriteName = UITools.GetPropertySprite(m_MonsterPoolDT.m_GameNpcDT.iProperty);
            m_NameLabel.text = m_MonsterPoolDT.m_GameNpcDT.strName;
            m_HealthLabel.text = m_MonsterPoolDT.m_GameNpcDT.HP.ToString();
            m_AttLabel.text = m_MonsterPoolDT.m_GameNpcDT._FP.ToString();
            m_LvLabel.text = "LV " + m_MonsterPoolDT.m_GameNpcDT.basicLV + "/" + m_MonsterPoolDT.m_GameNpcDT.maxLV;
            m_CarryPointLabel.text = string.Empty;
            // In the main list every row can be clicked, and a red dot opens when the creature can
            // evolve or level up.
            m_BG.collider.enabled = true;
            //---------------------------------------------------------主界面点出来的显示小红点-进化 升级
            if (UITools.f_CheckCanHeroEvo(m_MonsterPoolDT.m_GameNpcDT, true) 
                || UITools.f_CheckCanHeroLevelUp(m_MonsterPoolDT.m_GameNpcDT))
            {
                // Uses the same position and sprite as the close message above, so it targets the
                // same dot.
                tDT = new GameGloHintDT(UIHintMsgType.HintSub, new Vector3(312, 62), m_HeroSp);
                //打开小红点
                glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_MSGHINT_OPEN, tDT);
            }
        }
        #endregion
        #region 出战界面显示
        else if (UIValueCache.m_eHeroListType == HeroListType.HERO_BATTLE)//出战的
        {
            m_TypeSp.spriteName = UITools.GetTendencyStr(m_MonsterPoolDT.m_GameNpcDT.iAI);
            m_PropertySp.spriteName = UITools.GetPropertySprite(m_MonsterPoolDT.m_GameNpcDT.iProperty);
            m_NameLabel.text = m_MonsterPoolDT.m_GameNpcDT.strName;
            m_HealthLabel.text = m_MonsterPoolDT.m_GameNpcDT.HP.ToString();
            m_AttLabel.text = m_MonsterPoolDT.m_GameNpcDT._FP.ToString();
            m_LvLabel.text = "LV " + m_MonsterPoolDT.m_GameNpcDT.basicLV + "/" + m_MonsterPoolDT.m_GameNpcDT.maxLV;
            m_CarryPointLabel.text = "携带值" + m_MonsterPoolDT.m_GameNpcDT.CarryPoint.ToString();
            // The team is chosen by UIValueCache.battleTeamNum and is used below to tell whether
            // this creature already fills another slot.
            BattleTeamDT mBattleTeamDT = StaticValue.m_BattleTeamPool.f_Get(UIValueCache.battleTeamNum);//数字表示第几队
            m_BG.collider.enabled = true;
            // The open slot iSlot (1, 2 or 3) is checked against the team held by the battle
            // panel. A match shows the selection mark and leaves the row clickable.
            if (SettingPanelMain.instance.m_ChuzhanMain.m_BattlePanel.iSlot == 1 && SettingPanelMain.instance.m_ChuzhanMain.m_BattlePanel.BattleTeamDT.m_MonsterPoolDT1 != null && m_MonsterPoolDT.m_iId == SettingPanelMain.instance.m_ChuzhanMain.m_BattlePanel.BattleTeamDT.m_MonsterPoolDT1.m_iId)
            {
                m_SelSprite.gameObject.SetActive(true);
            }
            else if (SettingPanelMain.instance.m_ChuzhanMain.m_BattlePanel.iSlot == 2 && SettingPanelMain.instance.m_ChuzhanMain.m_BattlePanel.BattleTeamDT.m_MonsterPoolDT2 != null && m_MonsterPoolDT.m_iId == SettingPanelMain.instance.m_ChuzhanMain.m_BattlePanel.BattleTeamDT.m_MonsterPoolDT2.m_iId)
            {
                m_SelSprite.gameObject.SetActive(true);
            }
            else if (SettingPanelMain.instance.m_ChuzhanMain.m_BattlePanel.iSlot == 3 && SettingPanelMain.instance.m_ChuzhanMain.m_BattlePanel.BattleTeamDT.m_MonsterPoolDT3 != null && m_MonsterPoolDT.m_iId == SettingPanelMain.instance.m_ChuzhanMain.m_BattlePanel.BattleTeamDT.m_MonsterPoolDT3.m_iId)
            {
                m_SelSprite.gameObject.SetActive(true);
            }
            else
            {
                // A creature that costs more carry points than remain is shown in red with the
                // condition label, grayed and not clickable.
                if (m_MonsterPoolDT.m_GameNpcDT.CarryPoint > UIValueCache.m_LeftoverCarryPoint)
                {
                    m_CarryPointLabel.text = "携带值[FF0000]" + m_MonsterPoolDT.m_GameNpcDT.CarryPoint.ToString();
                    m_ConditionLabel.gameObject.SetActive(true);
                    m_BG.color = Color.gray;
                    m_BG.collider.enabled = false;
                }
                else
                {
                    m_CarryPointLabel.text = "携带值" + m_MonsterPoolDT.m_GameNpcDT.CarryPoint.ToString();
                    m_BG.collider.enabled = true;
                    // Even when it is affordable, a creature already in any slot of the team is
                    // grayed and locked, so it cannot fill two slots.
                    if (mBattleTeamDT.m_MonsterPoolDT1 != null && mBattleTeamDT.m_MonsterPoolDT1.m_iId == m_MonsterPoolDT.m_iId ||
                        mBattleTeamDT.m_MonsterPoolDT2 != null && mBattleTeamDT.m_MonsterPoolDT2.m_iId == m_MonsterPoolDT.m_iId ||
                        mBattleTeamDT.m_MonsterPoolDT3 != null && mBattleTeamDT.m_MonsterPoolDT3.m_iId == m_MonsterPoolDT.m_iId)
                    {
                        m_BG.color = Color.gray;
                        m_BG.collider.enabled = false;
                    }
                }
            }
        }
        #endregion
        #region 升级列表
        else if (UIValueCache.m_eHeroListType == HeroListType.HERO_LEVELUP)
        {
            m_TypeSp.spriteName = UITools.GetTendencyStr(m_MonsterPoolDT.m_GameNpcDT.iAI);
            m_PropertySp.spriteName = UITools.GetPropertySprite(m_MonsterPoolDT.m_GameNpcDT.iProperty);
            m_NameLabel.text = m_MonsterPoolDT.m_GameNpcDT.strName;
            m_HealthLabel.text = m_MonsterPoolDT.m_GameNpcDT.HP.ToString();
            m_AttLabel.text = m_MonsterPoolDT.m_GameNpcDT._FP.ToString();
            m_CarryPointLabel.text = string.Empty;
            // Only creatures below maxLV can be picked for levelling. Those at the cap show their
            // level in red and are locked.
            if (m_MonsterPoolDT.m_GameNpcDT.basicLV < m_MonsterPoolDT.m_GameNpcDT.maxLV)
            {
                m_LvLabel.text = "LV " + m_MonsterPoolDT.m_GameNpcDT.basicLV + "/" + m_MonsterPoolDT.m_GameNpcDT.maxLV ;
                m_BG.collider.enabled = true;
            }
            else
            {
                m_LvLabel.text = "[FF0000]" + "LV " + m_MonsterPoolDT.m_GameNpcDT.basicLV + "/" + m_MonsterPoolDT.m_GameNpcDT.maxLV;
                m_BG.color = Color.gray;
                m_BG.collider.enabled = false;
            }
        }
        #endregion
        #region 进化列表
        else if (UIValueCache.m_eHeroListType == HeroListType.HERO_EVOLUTION)
        {
            
            m_TypeSp.spriteName = UITools.GetTendencyStr(m_MonsterPoolDT.m_GameNpcDT.iAI);
            m_PropertySp.spriteName = UITools.GetPropertySprite(m_MonsterPoolDT.m_GameNpcDT.iProperty);
            m_NameLabel.text = m_MonsterPoolDT.m_GameNpcDT.strName;
            m_HealthLabel.text = m_MonsterPoolDT.m_GameNpcDT.HP.ToString();
            m_AttLabel.text = m_MonsterPoolDT.m_GameNpcDT._FP.ToString();
            m_CarryPointLabel.text = string.Empty;
            // An AdvancedID above 0 lets the row be picked; otherwise the level shows in red and
            // the row is grayed and locked.
            if (m_MonsterPoolDT.m_GameNpcDT.AdvancedID > 0)
            {
                m_LvLabel.text = "LV " + m_MonsterPoolDT.m_GameNpcDT.basicLV + "/" + m_MonsterPoolDT.m_GameNpcDT.maxLV ;
                m_BG.collider.enabled = true;
            }
            else
            {
                m_LvLabel.text = "[FF0000]" + "LV " + m_MonsterPoolDT.m_GameNpcDT.basicLV + "/" + m_MonsterPoolDT.m_GameNpcDT.maxLV;
                m_BG.color = Color.gray;
                m_BG.collider.enabled = false;
            }
        }
        #endregion
        #region 怪物列表
        else if (UIValueCache.m_eHeroListType == HeroListType.HERO_MONSTER)
        {
            m_TypeSp.spriteName = UITools.GetTendencyStr(m_MonsterPoolDT.m_GameNpcDT.iAI);
            m_PropertySp.spriteName = UITools.GetPropertySprite(m_MonsterPoolDT.m_GameNpcDT.iProperty);
            m_NameLabel.text = m_MonsterPoolDT.m_GameNpcDT.strName;
            m_HealthLabel.text = m_MonsterPoolDT.m_GameNpcDT.HP.ToString();
            m_AttLabel.text = m_MonsterPoolDT.m_GameNpcDT._FP.ToString();
            m_LvLabel.text = "LV " + m_MonsterPoolDT.m_GameNpcDT.basicLV + "/" + m_MonsterPoolDT.m_GameNpcDT.maxLV;
            m_CarryPointLabel.text = "携带值" + m_MonsterPoolDT.m_GameNpcDT.CarryPoint.ToString();
            BattleTeamDT mBattleTeamDT = StaticValue.m_BattleTeamPool.f_Get(UIValueCache.battleTeamNum);//数字表示第几队
            bool isAlready = false;//是否为已出战
            // pos is increased before the null check, so it ends as the list index of the match,
            // counting empty slots. For [null, A, B] with this creature as B, pos is 2.
            int pos = -1;
            foreach (MonsterPoolDT tMonster in mBattleTeamDT.m_aMonsterList)
            {
                ++pos;
                if (tMonster == null)
                {
                    continue;
                }
                if (tMonster.m_iId == m_MonsterPoolDT.m_iId)
                {
                    isAlready = true;
                    break;
                }
            }
            // Unlike in the battle branch, an unaffordable row here is locked and labelled but its
            // background is not grayed.
            if (m_MonsterPoolDT.m_GameNpcDT.CarryPoint > UIValueCache.m_LeftoverCarryPoint)//携带值不够
            {
                m_CarryPointLabel.text = "携带值[FF0000]" + m_MonsterPoolDT.m_GameNpcDT.CarryPoint.ToString();
                m_ConditionLabel.gameObject.SetActive(true);
                m_BG.collider.enabled = false;
            }
            else
            {
                m_CarryPointLabel.text = "携带值" + m_MonsterPoolDT.m_GameNpcDT.CarryPoint.ToString();
                m_BG.collider.enabled = true;
                if (isAlready)
                {
                    // The creature's list index is compared with the panel's iSlot. On a match the
                    // row shows as selected and stays clickable; in any other slot it is grayed
                    // and locked.
                    if (pos == SettingPanelMain.instance.m_ChuzhanMain.m_BattlePanel.iSlot)
                    {
                        m_SelSprite.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_BG.color = Color.gray;
                        m_BG.collider.enabled = false;
                    }
                }
            }
        }
        #endregion
        // The row is switched on only after all of its fields are set.
        gameObject.SetActive(true);
    }
}
