/*
 * Shows a hero's current name and level, the evolved form named by its AdvancedID, and each
 * required material as held/needed, and locks the evolve button while UITools.f_CheckCanHeroEvo
 * fails. On send it checks again, turns each material into a bag key and count, locks the button
 * and asks GameSocket to evolve. The reply closes the wait hint and plays the level-up animation,
 * which calls Update_View again when it ends.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 英雄进化: 满级英雄用进阶材料(AdvancedStone "物品Id;数量#...")进化为 AdvancedID
/// </summary>
public class BattleEvolution : MonoBehaviour
{
    public UILabel m_CurNameLabel;
    public UILabel m_NextNameLabel;
    public UILabel m_StoneLabel;
    public UISprite m_BtnEvent;

    MonsterPoolDT m_MonsterPoolDT;

    public void f_GoToOpen(MonsterPoolDT tMonsterPoolDT)
    {
        m_MonsterPoolDT = tMonsterPoolDT;
        Update_View();
    }

    void Update_View()
    {
        GameNpcDT tGameNpcDT = m_MonsterPoolDT.m_GameNpcDT;
        m_CurNameLabel.text = tGameNpcDT.strName + " LV" + tGameNpcDT.basicLV;
        // The evolved form is looked up by AdvancedID, and the label is left empty when the table
        // has no such NPC.
        GameNpcDT tNextNpcDT = glo_Main.GetInstance().m_SC_Pool.m_NpcSC.f_Get(tGameNpcDT.AdvancedID);
        m_NextNameLabel.text = tNextNpcDT == null ? string.Empty : tNextNpcDT.strName;
        m_StoneLabel.text = string.Empty;
        // Each entry gives the goods id at index 0 and the needed count at index 1, so holding 3
        // of 5 shows "name 3/5".
        foreach (int[] aStone in UITools.f_GetHeroEvoStones(tGameNpcDT))
        {
            GoodDT tGoodDT = glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(aStone[0]);
            m_StoneLabel.text += tGoodDT.ItemName + " " + StaticValue.m_GoodsPool.f_GetHaveNum(aStone[0]) + "/" + aStone[1] + "\n";
        }
        // The button is locked whenever the evolve check fails, so it is re-evaluated on every
        // redraw, including the one after the animation.
        UITools.BtnLockOrUnlock(m_BtnEvent, !UITools.f_CheckCanHeroEvo(tGameNpcDT, true));
    }

    public void f_SendEvolutionMessage()
    {
        // The check is repeated here, so no request goes out unless it passes, whatever state the
        // button is in.
        if (!UITools.f_CheckCanHeroEvo(m_MonsterPoolDT.m_GameNpcDT, true))
        {
            return;
        }
        List<stUseGood> aUseGood = new List<stUseGood>();
        foreach (int[] aStone in UITools.f_GetHeroEvoStones(m_MonsterPoolDT.m_GameNpcDT))
        {
            stUseGood tUseGood = new stUseGood();
            // The material is turned into a bag entry key by goods id and needed count, and that
            // key is what the server receives.
            tUseGood.iKeyId = StaticValue.m_GoodsPool.f_GetKeyId(aStone[0], aStone[1]);
            tUseGood.iNum = aStone[1];
            aUseGood.Add(tUseGood);
        }
        // The button stays locked until Update_View runs again after the animation, which blocks
        // repeat sends while the request is pending.
        UITools.BtnLockOrUnlock(m_BtnEvent, true);
        SettingPanelMain.instance.f_ShowWaitHint();
        GameSocket.GetInstance().f_RoleAdvanced(m_MonsterPoolDT, aUseGood, Callback_Evolution, this);
    }

    void Callback_Evolution(object data)
    {
        SettingPanelMain.instance.f_CloseWaitHint();
        if (data is MonsterPoolDT)
        {
            m_MonsterPoolDT = (MonsterPoolDT)data;
        }
        // Update_View is passed as the end callback, so the labels refresh only once the animation
        // is done.
        SettingPanelMain.instance.m_LevelUpAnimMain.f_Init("进化成功", m_MonsterPoolDT, Update_View);
    }
}
