/*
 * Fills a pooled battle monster slot from a MonsterPoolDT with icon, tinted glow, level and pile
 * count; f_Reset blanks every field and the cached id so the slot can be reused.
 */
using UnityEngine;

public class BattleMonsterPref : PrefCacheBase
{
    public UISprite m_MonsterIcon;
    public UISprite m_PropertyGlowSp;
    public UILabel m_MonsterLvLabel;
    public UILabel m_CountLabel;

    private int _iMonsterKeyID;
    public void f_Init(MonsterPoolDT tMonsterPoolDT)
    {
        // The level label is written before the id check, so it refreshes on every call; icon,
        // glow and count only change when a different pool entry id arrives.
        m_MonsterLvLabel.text = "LV" + tMonsterPoolDT.m_GameNpcDT.basicLV;
        if (_iMonsterKeyID == tMonsterPoolDT.m_iId) return;
        _iMonsterKeyID = tMonsterPoolDT.m_iId;
        m_MonsterIcon.atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(tMonsterPoolDT.m_GameNpcDT.iNpcIcon);
        m_MonsterIcon.spriteName = tMonsterPoolDT.m_GameNpcDT.iNpcIcon.ToString();
        m_PropertyGlowSp.color = UITools.GetColor(tMonsterPoolDT.m_GameNpcDT.iProperty);

        // PileQuantity is only rewritten on an id change, so a new count for the same entry keeps
        // the old text until f_Reset.
        m_CountLabel.text = "" + tMonsterPoolDT.m_GameNpcDT.PileQuantity;
    }

    public override void f_Reset()
    {
        _iMonsterKeyID = 0;

        m_MonsterIcon.atlas = null;
        m_MonsterIcon.spriteName = "";
        m_PropertyGlowSp.spriteName = "";

        m_MonsterLvLabel.text = "";
        m_CountLabel.text = "";
    }

}
