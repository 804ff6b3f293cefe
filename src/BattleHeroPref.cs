/*
 * Fills a pooled battle hero slot from a MonsterPoolDT: icon atlas and sprite, a glow tinted by
 * UITools.GetColor of the NPC's iProperty, and the level text; f_Reset clears it all for reuse.
 */
using UnityEngine;

public class BattleHeroPref : PrefCacheBase
{
	public UISprite m_HeroIcon;
	public UISprite m_PropertyGlowSp;
	public UILabel m_HeroLvLabel;
	
	private int _iMonsterKeyID;
	public void f_Init( MonsterPoolDT tMonsterPoolDT )
	{
		// Showing the same pool entry again does nothing; f_Reset sets the id to 0, so the next
		// f_Init repaints.
		if(_iMonsterKeyID == tMonsterPoolDT.m_iId)return;
		
		_iMonsterKeyID = tMonsterPoolDT.m_iId;
		m_HeroIcon.atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get( tMonsterPoolDT.m_GameNpcDT.iNpcIcon );
		m_HeroIcon.spriteName = tMonsterPoolDT.m_GameNpcDT.iNpcIcon.ToString();
		m_PropertyGlowSp.color = UITools.GetColor( tMonsterPoolDT.m_GameNpcDT.iProperty );
		m_HeroLvLabel.text = "" + tMonsterPoolDT.m_GameNpcDT.basicLV;
	}
	
	public override void f_Reset()
	{
		_iMonsterKeyID = 0;
		
		m_HeroIcon.atlas = null;
		m_HeroIcon.spriteName = "";
		m_PropertyGlowSp.spriteName = "";
		m_HeroLvLabel.text = "0";
	}

}
