/*
 * Redraws the monster level-up screen from m_MonsterLevelUp.MonsterPoolDT whenever the
 * UI_UPDATE_VIEW event reaches f_MsgUpdate. Update_View shows the current stats, gold and
 * experience-item counts, and pushes the gold cost back into MonsterLevelUp.NeedCoin. It looks up
 * the next-level record for the after-upgrade column, and locks or unlocks the upgrade button by
 * whether owned experience items cover the requirement. OnDisable resets all labels and locks the
 * button, so a stale screen never shows on the next open.
 */
using UnityEngine;

public class MonsterLevelUpView : MonoBehaviour
{

    public MonsterLevelUp m_MonsterLevelUp;

    //怪物名称
    public UILabel m_NameLabel;

    //金币及需要
    public UILabel m_CoinLabel;
    public UILabel m_StoneLabel;

    //等级
    public UILabel m_CurLevelLabel;
    public UILabel m_NextLevelLabel;

    //生命
    public UILabel m_CurHealthLabel;
    public UILabel m_NextHealthLabel;

    //攻击
    public UILabel m_CurAttLabel;
    public UILabel m_NextAttLabel;

    //升级需要
    public UILabel m_NeedCoinLabel;
    public UILabel m_NeedStoneLabel;

    //经验条
    public UISlider slider;

    public UITexture m_headLogo;

    public UISprite m_BtnEvent;

    GameNpcDT m_NextNPCDT;

    int[] needItemsID;

    public void f_MsgUpdate(object data)
    {
        Update_View();
    }

    void Update_View()
    {
        needItemsID = ccMath.f_String2ArrayInt(m_MonsterLevelUp.MonsterPoolDT.m_GameNpcDT.LvUpGoods, "#");

        // Progress toward the next level: m_iExp 40 of iUpLvExp 100 gives 0.4.
        slider.value = (float)m_MonsterLevelUp.MonsterPoolDT.m_iExp / (float)m_MonsterLevelUp.MonsterPoolDT.m_GameNpcDT.iUpLvExp;
        m_NameLabel.text = m_MonsterLevelUp.MonsterPoolDT.m_GameNpcDT.strName;

        m_headLogo.mainTexture = UITools.GetLogoTex(m_MonsterLevelUp.MonsterPoolDT.m_GameNpcDT.NpcImage);

        //当前属性
        //血
        m_CurHealthLabel.text = string.Empty + m_MonsterLevelUp.MonsterPoolDT.m_GameNpcDT.HP;
        //攻
        m_CurAttLabel.text = string.Empty + m_MonsterLevelUp.MonsterPoolDT.m_GameNpcDT._FP;
        //等级
        m_CurLevelLabel.text = string.Empty + m_MonsterLevelUp.MonsterPoolDT.m_GameNpcDT.basicLV;


        //金币
        m_CoinLabel.text = string.Empty + StaticValue.m_PlayerDT.m_iMoneyGame;
        int haveNum = StaticValue.m_GoodsPool.f_GetHaveNum(GloData.glo_ExpItemId);
        m_StoneLabel.text = string.Empty + haveNum;

        m_NeedCoinLabel.text = m_MonsterLevelUp.MonsterPoolDT.m_GameNpcDT.iGoldCost.ToString();
        // MonsterLevelUp checks the player's gold against this value before sending.
        m_MonsterLevelUp.NeedCoin = m_MonsterLevelUp.MonsterPoolDT.m_GameNpcDT.iGoldCost;
        GoodDT tGoodDT = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(GloData.glo_ExpItemId);
        int needExp = m_MonsterLevelUp.MonsterPoolDT.m_GameNpcDT.iUpLvExp;

        // The NGUI color tag tints the required amount when owned items fall short, for example 30
        // owned against 100 needed.
        if (haveNum < needExp)
        {
            m_NeedStoneLabel.text = "[FF6464]" + needExp;
        }
        else
        {
            m_NeedStoneLabel.text = string.Empty + needExp;
        }

        // When there is no next record, the current stats are shown in both columns, so the
        // comparison shows no change.
        m_NextNPCDT = glo_Main.GetInstance().m_SC_Pool.m_NpcSC.f_GetNextLvDT(m_MonsterLevelUp.MonsterPoolDT, needExp);

        if (m_NextNPCDT != null)
        {

            //攻
            m_NextAttLabel.text = string.Empty + m_NextNPCDT._FP;
            //血
            m_NextHealthLabel.text = string.Empty + m_NextNPCDT.HP;
            //等级
            m_NextLevelLabel.text = string.Empty + m_NextNPCDT.basicLV;
        }
        else
        {
            //攻
            m_NextAttLabel.text = string.Empty + m_MonsterLevelUp.MonsterPoolDT.m_GameNpcDT._FP;
            //血
            m_NextHealthLabel.text = string.Empty + m_MonsterLevelUp.MonsterPoolDT.m_GameNpcDT.HP;
            //等级
            m_NextLevelLabel.text = string.Empty + m_MonsterLevelUp.MonsterPoolDT.m_GameNpcDT.basicLV;
        }

        // Each pair compares the current label with its next-level label.
        UITools.SetPropertiesCompare(m_CurHealthLabel, m_NextHealthLabel);
        UITools.SetPropertiesCompare(m_CurAttLabel, m_NextAttLabel);
        UITools.SetPropertiesCompare(m_CurLevelLabel, m_NextLevelLabel);



        // Only experience items decide the button state here; gold is checked later in
        // MonsterLevelUp when sending.
        if (haveNum >= needExp)
        {
            UITools.BtnLockOrUnlock(m_BtnEvent, false, 2);
        }
        else
        {
            UITools.BtnLockOrUnlock(m_BtnEvent, true, 2);
        }
    }

    void Update_Exp()
    {

    }

    /// <summary>
    /// Puts every stat back to "0", empties the slider and icon, and locks the button.
    /// </summary>
    void Reset_View()
    {
        m_headLogo.mainTexture = null;
        m_CurLevelLabel.text = "0";
        m_NextLevelLabel.text = "0";
        m_CurHealthLabel.text = "0";
        m_NextHealthLabel.text = "0";
        m_CurAttLabel.text = "0";
        m_NextAttLabel.text = "0";
        slider.value = 0;

        UITools.BtnLockOrUnlock(m_BtnEvent, true, 2);
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
        Reset_View();
    }
}
