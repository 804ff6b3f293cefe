/*
 * Fills the level-up panel from BuildLevelUp.BuildInfor and computes the coin cost of the next
 * level. It writes that cost back to BuildLevelUp.NeedCoin, which the send check reads. The button
 * is locked once the building has reached the player's level limit. Disabling clears the logo and
 * labels.
 */
using UnityEngine;

public class BuildLevelUpView : MonoBehaviour {

    public BuildLevelUp m_BuildLevelUp;

    public UI2DSprite m_BuildLogo;

    public UILabel m_NameLabel;
    public UILabel m_LvLabel;

    public UILabel m_VoluemLabel;
    public UILabel m_OutputLabel;
    public UILabel m_NeedCoinLabel;
    public UILabel m_CanNotLevel;

    public UILabel m_CoinLabel;

    public UISprite m_BtnEvent;

    public void f_LockButton() {
        UITools.BtnLockOrUnlock(m_BtnEvent, true);
    }

    public void f_MsgUpdate(object data) {
        Update_View();
    }

    private void Update_View() {
        m_CanNotLevel.text = string.Empty;

        m_BuildLogo.sprite2D = UITools.GetBuildLogoTex(m_BuildLevelUp.BuildInfor.m_BuildDT.BuildImage);

        m_NameLabel.text = m_BuildLevelUp.BuildInfor.m_BuildDT.strName + "  Lv " + m_BuildLevelUp.BuildInfor.m_iBuildLv;

        // These three values are linear in building level: at level 4 they show 120, 12 and 20.
        m_VoluemLabel.text = string.Empty + m_BuildLevelUp.BuildInfor.m_iBuildLv * 30;
        m_OutputLabel.text = string.Empty + m_BuildLevelUp.BuildInfor.m_iBuildLv * 3;

        m_LvLabel.text = string.Empty + m_BuildLevelUp.BuildInfor.m_iBuildLv * 5;

        int iNextLevel = m_BuildLevelUp.BuildInfor.m_iBuildLv + 1;

        // GoldCost is an expression with "LV" as a placeholder, replaced by the next level before
        // evaluation. At level 3, a cost of LV*100 becomes 4*100, which is 400.
        m_BuildLevelUp.NeedCoin = ccMath.CalcByCalcParenthesesExpression(m_BuildLevelUp.BuildInfor.m_BuildDT.GoldCost.Replace("LV", iNextLevel.ToString()));
        m_NeedCoinLabel.text = string.Empty + m_BuildLevelUp.NeedCoin;
        m_CoinLabel.text = string.Empty + StaticValue.m_PlayerDT.m_iMoneyGame;

        // At or above BuildLVLimit the button is locked. The player level needed is (level + 1) *
        // 5 - 4, so a level 5 building needs player level 26.
        if (StaticValue.m_PlayerDT.m_PlayerLvDT.BuildLVLimit <= m_BuildLevelUp.BuildInfor.m_iBuildLv) {
            UITools.BtnLockOrUnlock(m_BtnEvent ,true);

            int iNeedPlayerLevel = (m_BuildLevelUp.BuildInfor.m_iBuildLv + 1) * 5 - 4;
            m_CanNotLevel.text = string.Format("下一级需要玩家等级{0}!", iNeedPlayerLevel);
            // The requirement passes 60 from building level 12 on (13 * 5 - 4 = 61). There, the
            // message is cleared and the cost shows "--".
            if (iNeedPlayerLevel > 60) {
                m_CanNotLevel.text = string.Empty;
                m_NeedCoinLabel.text = "--";
            }
        } else {
            UITools.BtnLockOrUnlock(m_BtnEvent, false);     
        }
    }

    private void Reset_View() {
        m_BuildLogo.sprite2D = null;

        m_NameLabel.text = string.Empty;
        m_LvLabel.text = string.Empty;

        m_VoluemLabel.text = "0";
        m_OutputLabel.text = "0";
        m_NeedCoinLabel.text = "--";
    }

    void OnDisable() {
        Reset_View();
    }
}
