/*
 * Fills the profile panel from the global player record. It redraws on every enable and on each
 * UI_UPDATE_VIEW event that PlayerInfo forwards. Enabling also highlights the bottom tab button,
 * and disabling removes the highlight.
 */
using UnityEngine;

public class PlayerInfoView : MonoBehaviour
{
    public PlayerInfo           m_PlayerInfo;
    public UISprite             m_PlayerIcon;
    public UILabel              m_PlayerName;
    public UILabel              m_Level;
    public UILabel              m_UID;
    public UILabel              m_Exp;
    public UILabel              m_Union;  //工会
    public UILabel              m_Repution;  //名望值
    public UILabel              m_UnionID; //工会ID
    public UILabel              m_SignValue;  //签名
    public UILabel              m_VipLevel;
    public UIInput              m_Input;
    public GameObject           m_PlayerSignGRP;//签名编辑
    public UISprite             m_BtnSprite;    //底下按钮的高亮

    public void f_MsgUpdate(object data)
    {
        Update_View();
    }

    void Update_View()
    {
        // The avatar comes from the player's battle team: the first monster's NPC icon id selects
        // both the atlas and the sprite name.
        BattleTeamDT tempBT = StaticValue.m_BattleTeamPool.f_Get(StaticValue.m_PlayerDT.m_iBattleTeamId);
        m_PlayerIcon.atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(tempBT.m_MonsterPoolDT1.m_GameNpcDT.iNpcIcon);
        m_PlayerIcon.spriteName = tempBT.m_MonsterPoolDT1.m_GameNpcDT.iNpcIcon.ToString();

        m_PlayerName.text = StaticValue.m_PlayerDT.m_strName;
        m_Level.text = "等级：" + StaticValue.m_PlayerDT.m_iLv;
        m_UID.text = "帐号ID：" + StaticValue.m_PlayerDT.m_iUserId;
        m_Exp.text = "经验：" + StaticValue.m_PlayerDT.m_iExp + "/" + StaticValue.m_PlayerDT.m_iUpLevelExp;
        // Guild name and guild ID are fixed text meaning none, and no guild data is read.
        m_Union.text ="所属公会："+"无";
        m_Repution.text = "成就："+StaticValue.m_PlayerDT.m_iAchievement;
        m_UnionID.text = "公会ID：无";
        m_VipLevel.text = "VIP："+StaticValue.m_PlayerDT.m_iVipLv;
        // This shows the record value, which SubmitSign sets locally before the server confirms.
        m_SignValue.text = StaticValue.m_PlayerDT.m_strSign;
    }

    void Reset_View()
    {
    }

    void OnEnable()
    {
        Update_View();

        UITools.SetOrCancleHighlight(m_BtnSprite, true);
    }

    void OnDisable()
    {
        Reset_View();
        UITools.SetOrCancleHighlight(m_BtnSprite, false);
    }
}
