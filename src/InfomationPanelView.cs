/*
 * Redraws the hero detail panel from InfomationPanel's current hero, held item and skill list each
 * time f_MsgUpdate receives UI_UPDATE_VIEW. It fills the equipment slot, the skill slots with
 * their click handlers, the stats and bar fills, the level-up and evolution button locks, and
 * their red-dot hints.
 */
using UnityEngine;

public class InfomationPanelView : MonoBehaviour
{
	#region view
	public InfomationPanel m_InfomationPanel;
	/// <summary>
	/// Indexed in step with MagicIdList, so it needs at least as many entries.
	/// </summary>
	public UISprite[] skill;
	public UISprite equip;
	
	public UITexture texture;
	public UIAtlas m_MainUIAtlas;
	public UISprite m_PropertySp;
	public UISprite m_TendencySp;
	
	public UILabel m_NameLabel;
	public UILabel m_JobLabel;
	public UILabel m_HealthLabel;
	public UILabel m_AttLabel;
	public UILabel m_MoveSpeedLabel;
	public UISprite m_AttRangeSp;
	public UISprite m_RecoverSp;
	public UILabel m_LvLabel;
	public UILabel m_CarryPointLabel;
	public UILabel m_HeroDesLabel;

	public GameObject m_AddEquipSp;

	public UISprite m_BtnLevelUpEvent;
	public UISprite m_BtnEvolutionEvent;
	
	/// <summary>
	/// Casting range of the skill in slot 1; when slot 1 has none, the value from the previous draw
	/// stays.
	/// </summary>
	float attrange;
	#endregion 
	
	public void f_MsgUpdate(object data)
	{
		Update_View();
	}

	void Update_View()
	{
		//装备
		if(m_InfomationPanel.EquipGoodPoolDT == null)
		{
			equip.atlas = null;
			m_AddEquipSp.SetActive(true);
		}
		else
		{
			m_AddEquipSp.SetActive(false);
			// The item's icon name must parse as an int to find its atlas.
			equip.atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(int.Parse(m_InfomationPanel.EquipGoodPoolDT.m_GoodDT.ItemIcon));
			equip.spriteName = m_InfomationPanel.EquipGoodPoolDT.m_GoodDT.ItemIcon;
		}

		texture.mainTexture = UITools.GetLogoTex(m_InfomationPanel.MonsterPoolDT.m_GameNpcDT.NpcImage);
		for (int i = 0; i < m_InfomationPanel.MagicIdList.Count; i++)
		{
			// -99 shows a quest icon and still opens the description on click.
			if(m_InfomationPanel.MagicIdList[i] == -99)
			{
				skill[i].atlas = m_MainUIAtlas;
				skill[i].spriteName = "Icon_Quest4";
				UIEventListener.Get(skill[i].gameObject).onClick = m_InfomationPanel.f_ShowSkillDescription;
				continue;
			}
			
			// The icon comes from the hero's learned skill in slot i + 1, not from the id in
			// MagicIdList; an empty slot shows an add icon that opens skill selection.
			MagicDT tMagicDT = m_InfomationPanel.MonsterPoolDT.m_RoleMagic.f_GetMagicDT(i + 1);
			
			//卸载技能判断
			if(tMagicDT != null)
			{
				if(i == 0)
				{
					attrange = tMagicDT.fCastingRange;
				}
				int iconID = ccMath.atoi(tMagicDT.strIcon);
				skill[i].atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(iconID);
				skill[i].spriteName = iconID.ToString();
				UIEventListener.Get(skill[i].gameObject).onClick = m_InfomationPanel.f_ShowSkillDescription;
			}
			else
			{
				skill[i].atlas = m_MainUIAtlas;
				skill[i].spriteName = "Icon_Add";
				UIEventListener.Get(skill[i].gameObject).onClick = m_InfomationPanel.f_OpenSkillItemPanel;
			}
		}
		//英雄属性
		m_LvLabel.text = string.Empty + m_InfomationPanel.MonsterPoolDT.m_GameNpcDT.basicLV;
		
		m_PropertySp.spriteName = UITools.GetPropertySprite(m_InfomationPanel.MonsterPoolDT.m_GameNpcDT.iProperty);
		m_TendencySp.spriteName = UITools.GetTendencyStr(m_InfomationPanel.MonsterPoolDT.m_GameNpcDT.iAI);
		m_NameLabel.text = m_InfomationPanel.MonsterPoolDT.m_GameNpcDT.strName;
		
		m_HealthLabel.text = m_InfomationPanel.MonsterPoolDT.m_GameNpcDT.HP.ToString();
		m_AttLabel.text = m_InfomationPanel.MonsterPoolDT.m_GameNpcDT.iFP.ToString();
		
		m_JobLabel.text = m_InfomationPanel.MonsterPoolDT.m_GameNpcDT.job;
		//携带值
		m_CarryPointLabel.text = "携带值 " + m_InfomationPanel.MonsterPoolDT.m_GameNpcDT.CarryPoint;
		
		m_MoveSpeedLabel.text = (m_InfomationPanel.MonsterPoolDT.m_GameNpcDT.fMoveSpeed * 10).ToString();
		
		// Range bar on a 6-unit scale: above 2 it fills (r + 2) / 6, e.g. 4 gives 1.0; up to 2 it
		// fills 2r / 6, e.g. 1.5 gives 0.5.
		if(attrange > 2)
		{
			m_AttRangeSp.fillAmount = (attrange + 2) / 6;
		}
		else
		{
			m_AttRangeSp.fillAmount = attrange * 2/ 6;
		}
		
		// Regen bar, e.g. HPS 14 gives ((14 - 10) / 2 + 1) / 6 = 0.5.
		m_RecoverSp.fillAmount = ((m_InfomationPanel.MonsterPoolDT.m_GameNpcDT.HPS - 10) / 2 + 1) / 6f;
		
		m_HeroDesLabel.text = m_InfomationPanel.MonsterPoolDT.m_GameNpcDT.Readme;

		//升级 - 进化 按钮状态控制
		UITools.BtnLockOrUnlock(m_BtnLevelUpEvent, true);
		//判断等级
		if(m_InfomationPanel.MonsterPoolDT.m_GameNpcDT.basicLV < m_InfomationPanel.MonsterPoolDT.m_GameNpcDT.maxLV)
		{
			UITools.BtnLockOrUnlock(m_BtnLevelUpEvent, false);
		}

		UITools.BtnLockOrUnlock(m_BtnEvolutionEvent, true);
		if(UIValueCache.m_lockButton_190006 != 0 && m_InfomationPanel.MonsterPoolDT.m_GameNpcDT.AdvancedID > 0)
		{
			UITools.BtnLockOrUnlock(m_BtnEvolutionEvent, false);
		}

		//英雄进化红点
		GameGloHintDT tGameGloHintDT = new GameGloHintDT(UIHintMsgType.HintSub, new Vector3(-68,20,0), m_BtnEvolutionEvent);
		
		// Each hint is closed first and reopened only if its check passes, so a hint left by a
		// previous hero does not stay.
		glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_MSGHINT_CLOSE, tGameGloHintDT);
				
		if (UITools.f_CheckCanHeroEvo(m_InfomationPanel.MonsterPoolDT.m_GameNpcDT))
		{
			tGameGloHintDT = new GameGloHintDT(UIHintMsgType.HintSub, new Vector3(-68,20,0), m_BtnEvolutionEvent);
			
			glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_MSGHINT_OPEN, tGameGloHintDT);
		}
		
		//英雄升级红点
		GameGloHintDT tGameGloHintLvDT = new GameGloHintDT(UIHintMsgType.HintSub, new Vector3(-68,20,0), m_BtnLevelUpEvent);
		
		glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_MSGHINT_CLOSE, tGameGloHintLvDT);
		
		if (UITools.f_CheckCanHeroLevelUp(m_InfomationPanel.MonsterPoolDT.m_GameNpcDT))
		{
			tGameGloHintDT = new GameGloHintDT(UIHintMsgType.HintSub, new Vector3(-68,20,0), m_BtnLevelUpEvent);
			
			glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_MSGHINT_OPEN, tGameGloHintDT);
		}
	}
}
