/*
 * Draws the team held by BattlePanel each time BattlePanel dispatches UI_UPDATE_VIEW. Update_View
 * first decides which hero and monster icons are unlocked: all of them when GloData.m_bCloseSocket
 * is true, otherwise up to the player level's box limits. Locked icons get a lock sprite at half
 * alpha. Unlocked icons are then filled with heroes and monsters, the three item icons show owned
 * counts, carry points and stats are summed, and the selected team's dot is enlarged. The carry
 * total also resets UIValueCache.m_LeftoverCarryPoint, which BattlePanel's pickers adjust.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattlePanelView: MonoBehaviour {

	public BattlePanel m_BattlePanel;
	
	public UISprite[] m_HeroIcons;
	public List<UISprite> battleMonsterSPs;
	public List<UISprite> battleItemSPs;
	
	public UILabel m_HealthLabel;
	public UILabel m_AttLabel;
	public UILabel m_CarryPointLabel;
	
	public UISprite[] m_SelectRound;
	
	/// <summary>
	/// Unlocked icons, rebuilt on every refresh; their order maps to hero slots and monster list
	/// indexes.
	/// </summary>
	private List<UISprite> openHeroList;
	private List<UISprite> openMonsterList;
	/// <summary>
	/// Sums of CarryPoint over filled, unlocked slots, zeroed at the start of Update_View and read
	/// by UpdateBattleInfo.
	/// </summary>
	private int heroCarryPoint;
	private int monsterCarryPoint;
	private int healthTotal;
	private int attTotal;
	private int recoverTotal;

	private BattleTeamDT _BattleTeamDT;
	public BattleTeamDT TempBattleTeamDT{
		set{
			_BattleTeamDT = value;
		}
	}

	public void f_MsgUpdate( object data )
    {
		Update_View( );
	}

	void Update_View()
    {
		heroCarryPoint = 0;
		monsterCarryPoint = 0;
		//英雄显示
		openHeroList = new List<UISprite>();
		for (int i=0;i<m_HeroIcons.Length;i++){
			if (GloData.m_bCloseSocket == true) {
				m_HeroIcons[i].transform.parent.GetComponent<UISprite>().alpha = 1;
				openHeroList.Add(m_HeroIcons[i]);
			}else if (i < StaticValue.m_PlayerDT.m_PlayerLvDT.HeroBoxLimit){
				m_HeroIcons[i].transform.parent.GetComponent<UISprite>().alpha = 1;
				openHeroList.Add(m_HeroIcons[i]);
			}else{
				// Lock look: the Icon_Lock sprite from the main atlas and a half-transparent
				// parent frame.
				m_HeroIcons[i].atlas = SettingPanelMain.instance.m_MainUIAtlas;
				m_HeroIcons[i].spriteName = "Icon_Lock";
				m_HeroIcons[i].transform.parent.GetComponent<UISprite>().alpha = 0.5f;
			}
		}
		
		//怪物显示
		openMonsterList = new List<UISprite>();
		for (int i=0;i<battleMonsterSPs.Count;i++){
			if (GloData.m_bCloseSocket == true) {
				battleMonsterSPs[i].alpha = 1;
				openMonsterList.Add(battleMonsterSPs[i]);
			}else if (i < StaticValue.m_PlayerDT.m_PlayerLvDT.MonsterBoxLimit){
				battleMonsterSPs[i].alpha = 1;
				openMonsterList.Add(battleMonsterSPs[i]);
			}else{
				battleMonsterSPs[i].atlas = SettingPanelMain.instance.m_MainUIAtlas;
				battleMonsterSPs[i].spriteName = "Icon_Lock";
				battleMonsterSPs[i].alpha = 0.5f;
			}
		}
		
		//NPC信息
		GetBattleHeroInfo();
		//道具信息
		GetBattleItemInfo();
		//获取怪物信息
		GetBattleMonsterInfo();
		
		UpdateBattleInfo();
		UpdateSelectRound();
	}
	
	/// <summary>
	/// 获取英雄 以及次要怪物 怪物的信息获取
	/// </summary>
	void GetBattleHeroInfo(){
		// Icon indexes 0 to 2 map to hero slots 1 to 3. A hero in a locked slot is neither drawn
		// nor counted toward carry points.
		for (int i=0;i<openHeroList.Count;i++){
			MonsterPoolDT npc;
			switch(i){
			case 0:
				npc = m_BattlePanel.BattleTeamDT.m_MonsterPoolDT1;
				break;
			case 1:
				npc = m_BattlePanel.BattleTeamDT.m_MonsterPoolDT2;
				break;
			case 2:
				npc = m_BattlePanel.BattleTeamDT.m_MonsterPoolDT3;
				break;
			default:
				npc = null;
				break;
			}
			if (npc!=null)
            {
				openHeroList[i].GetComponent<BattleHeroPref>().f_Init(npc);
				heroCarryPoint+=npc.m_GameNpcDT.CarryPoint;
			}else{
				openHeroList[i].GetComponent<BattleHeroPref>().f_Reset();
			}
		}
		
	}
	
	/// <summary>
	/// 获取消耗品信息
	/// </summary>
	void GetBattleItemInfo(){
		
		// Each item slot shows its icon from the atlas looked up by the parsed ItemIcon, plus the
		// owned count, greyed when none is owned. An empty slot clears the sprite and count label.
		// Each icon's parent needs a Count_Label child.
		if (m_BattlePanel.BattleTeamDT.tGoodsPoolDT1!=null){
            battleItemSPs[0].atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(int.Parse(m_BattlePanel.BattleTeamDT.tGoodsPoolDT1.m_GoodDT.ItemIcon));
            battleItemSPs[0].spriteName = m_BattlePanel.BattleTeamDT.tGoodsPoolDT1.m_GoodDT.ItemIcon;
            string countStr = string.Empty;
			int haveNum = StaticValue.m_GoodsPool.f_GetHaveNum(m_BattlePanel.BattleTeamDT.tGoodsPoolDT1.m_GoodDT.Id);
			countStr = haveNum.ToString();
			
            battleItemSPs[0].color = UnityEngine.Color.white;
            if (haveNum == 0)
            {
                battleItemSPs[0].color = UnityEngine.Color.gray;
            }
            battleItemSPs[0].parent.transform.FindChild("Count_Label").GetComponent<UILabel>().text = countStr;
		}else{
            battleItemSPs[0].spriteName = string.Empty;
            battleItemSPs[0].parent.transform.FindChild("Count_Label").GetComponent<UILabel>().text = string.Empty;
		}
		
        if (m_BattlePanel.BattleTeamDT.tGoodsPoolDT2 != null)
        {
            battleItemSPs[1].atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(int.Parse(m_BattlePanel.BattleTeamDT.tGoodsPoolDT2.m_GoodDT.ItemIcon));
            battleItemSPs[1].spriteName = m_BattlePanel.BattleTeamDT.tGoodsPoolDT2.m_GoodDT.ItemIcon;
			string countStr = string.Empty;
			int haveNum = StaticValue.m_GoodsPool.f_GetHaveNum(m_BattlePanel.BattleTeamDT.tGoodsPoolDT2.m_GoodDT.Id);
			countStr = haveNum.ToString();
						
            battleItemSPs[1].color = UnityEngine.Color.white;
            if (haveNum == 0)
            {
                battleItemSPs[1].color = UnityEngine.Color.gray;
            }
            battleItemSPs[1].parent.transform.FindChild("Count_Label").GetComponent<UILabel>().text = countStr;		
		}else{
            battleItemSPs[1].spriteName = string.Empty;
            battleItemSPs[1].parent.transform.FindChild("Count_Label").GetComponent<UILabel>().text = string.Empty;
		}
		
        if (m_BattlePanel.BattleTeamDT.tGoodsPoolDT3 != null)
        {
            battleItemSPs[2].atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(int.Parse(m_BattlePanel.BattleTeamDT.tGoodsPoolDT3.m_GoodDT.ItemIcon));
            battleItemSPs[2].spriteName = m_BattlePanel.BattleTeamDT.tGoodsPoolDT3.m_GoodDT.ItemIcon;
			string countStr = string.Empty;
			int haveNum = StaticValue.m_GoodsPool.f_GetHaveNum(m_BattlePanel.BattleTeamDT.tGoodsPoolDT3.m_GoodDT.Id);
			countStr = haveNum.ToString();
						
            battleItemSPs[2].color = UnityEngine.Color.white;
            if (haveNum == 0)
            {
                battleItemSPs[2].color = UnityEngine.Color.gray;
            }
            battleItemSPs[2].parent.transform.FindChild("Count_Label").GetComponent<UILabel>().text = countStr;
		}else{
            battleItemSPs[2].spriteName = string.Empty;
            battleItemSPs[2].parent.transform.FindChild("Count_Label").GetComponent<UILabel>().text = string.Empty;
		}
	}
	
	/// <summary>
	/// 获取怪物的信息
	/// </summary>
	void GetBattleMonsterInfo(){
        // Only indexes covered by unlocked icons are read, so monsters in locked slots are neither
        // drawn nor charged carry points.
        if (m_BattlePanel.BattleTeamDT.m_aMonsterList != null)
        {
            for (int i = 0; i < openMonsterList.Count; i++)
            {
				MonsterPoolDT monsterPoolDT = (MonsterPoolDT)m_BattlePanel.BattleTeamDT.m_aMonsterList[i];
                if (monsterPoolDT != null)
                {
					
					openMonsterList[i].GetComponent<BattleMonsterPref>().f_Init(monsterPoolDT);
					
					monsterCarryPoint+=monsterPoolDT.m_GameNpcDT.CarryPoint;
				}else{
					openMonsterList[i].GetComponent<BattleMonsterPref>().f_Reset();
				}
			}
		}
	}
	
	/// <summary>
	/// 更新界面数据显示
	/// </summary>
	void UpdateBattleInfo(){
		// Recomputed from scratch, which replaces any refund BattlePanel added. For example,
		// capacity 20 with heroes costing 6 and monsters costing 9 leaves 5 and shows 15/20.
		UIValueCache.m_LeftoverCarryPoint = StaticValue.m_PlayerDT.m_iCarryNum - (heroCarryPoint + monsterCarryPoint);
		
		int hp = 0;
		int fp = 0;
		int hps = 0;
		
		if (m_BattlePanel.BattleTeamDT.m_MonsterPoolDT1 != null){
			hp+=m_BattlePanel.BattleTeamDT.m_MonsterPoolDT1.m_GameNpcDT.HP;
			fp+=m_BattlePanel.BattleTeamDT.m_MonsterPoolDT1.m_GameNpcDT._FP;
			hps+=m_BattlePanel.BattleTeamDT.m_MonsterPoolDT1.m_GameNpcDT.HPS;
		}
		if (m_BattlePanel.BattleTeamDT.m_MonsterPoolDT2 != null){
			hp+=m_BattlePanel.BattleTeamDT.m_MonsterPoolDT2.m_GameNpcDT.HP;
			fp+=m_BattlePanel.BattleTeamDT.m_MonsterPoolDT2.m_GameNpcDT._FP;
			hps+=m_BattlePanel.BattleTeamDT.m_MonsterPoolDT2.m_GameNpcDT.HPS;
		}
		if (m_BattlePanel.BattleTeamDT.m_MonsterPoolDT3 != null){
			hp+=m_BattlePanel.BattleTeamDT.m_MonsterPoolDT3.m_GameNpcDT.HP;
			fp+=m_BattlePanel.BattleTeamDT.m_MonsterPoolDT3.m_GameNpcDT._FP;
			hps+=m_BattlePanel.BattleTeamDT.m_MonsterPoolDT3.m_GameNpcDT.HPS;
		}
		
        // Monster stats count every monster in the list, locked slots included, each multiplied by
        // PileQuantity; HP 100 with PileQuantity 3 adds 300.
        if (m_BattlePanel.BattleTeamDT.m_aMonsterList != null)
        {
            foreach (MonsterPoolDT m in m_BattlePanel.BattleTeamDT.m_aMonsterList)
            {
                if (m == null)
                {
					continue;
				}
				hp+=m.m_GameNpcDT.HP*m.m_GameNpcDT.PileQuantity;
				fp+=m.m_GameNpcDT._FP*m.m_GameNpcDT.PileQuantity;
				hps+=m.m_GameNpcDT.HPS*m.m_GameNpcDT.PileQuantity;
			}
		}
		
		m_CarryPointLabel.text = (heroCarryPoint + monsterCarryPoint)+"/"+StaticValue.m_PlayerDT.m_iCarryNum;
		m_HealthLabel.text = hp.ToString();
		m_AttLabel.text = fp.ToString();
	}
	
	void UpdateSelectRound(){
		for (int i=0;i<m_SelectRound.Length;i++){
			// Dot i stands for team i+1. The selected dot is white, 40x40 with its label shown,
			// and the others are grey 25x25 with the label hidden.
			if (UIValueCache.battleTeamNum == i+1){
				m_SelectRound[i].color = Color.white;
				m_SelectRound[i].SetDimensions(40, 40);
				m_SelectRound[i].transform.FindChild("Label").gameObject.SetActive(true);
			}else{
				m_SelectRound[i].color = Color.gray;
				m_SelectRound[i].SetDimensions(25, 25);
				m_SelectRound[i].transform.FindChild("Label").gameObject.SetActive(false);
			}
		}
	}
}


public class BattleTeamSelect : MonoBehaviour{

	public int battleTeamNum ;
}
