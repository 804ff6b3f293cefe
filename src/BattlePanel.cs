/*
 * Edits the five saved battle teams. Each team has three hero slots, three consumable slots and a
 * list of monster slots. f_OpenBattleTeam loads the player's current team and snapshots its ids.
 * The f_Open*Panel methods record the chosen slot, its screen transform and any carry-point refund
 * in shared fields, then open a picker whose callback writes the choice into m_BattleTeamDT. Every
 * edit is saved to StaticValue.m_BattleTeamPool and followed by f_Update_View, which reloads the
 * team and dispatches UI_UPDATE_VIEW to BattlePanelView. f_CloseBattlePanel compares the team with
 * the snapshot and passes a team switch or change to PlayerTools.
 */
using UnityEngine;

public class BattlePanel : FLEventDispatcherMono {	
	/// <summary>
	/// Slot chosen by the last f_Open*Panel call. Hero and item slots use 1 to 3, monster slots are
	/// 0-based list indexes, and -1 means no slot after closing.
	/// </summary>
	private int _iSlot = -1;
    public int iSlot
    {
		get
        {
			return _iSlot;
		}
	}

	public BattlePanelView m_BattlePanelView;

	public ChuzhanSelectItemMain m_ChuzhanSelectItemMain;
	/// <summary>
	/// Background group, hidden while a hero, monster or item picker is open and shown again by
	/// every cancel and callback path.
	/// </summary>
	public GameObject m_BGGRP;
	
	/// <summary>
	/// Team currently shown and edited, replaced by f_Update_View with whatever the pool returns
	/// for UIValueCache.battleTeamNum.
	/// </summary>
	private BattleTeamDT m_BattleTeamDT;
	public BattleTeamDT BattleTeamDT{
		get{
			return m_BattleTeamDT;
		}
	}
	public void f_OpenBattleTeam(){
		// f_Update_View reads this number, so it must be set before the refresh below.
		UIValueCache.battleTeamNum = StaticValue.m_PlayerDT.m_iBattleTeamId;//载入当前最后编辑作战序号以便设置指定英雄单位
		this.gameObject.SetActive(true);
		f_Update_View();
		// The snapshot is taken after the refresh, so it reflects the loaded team that
		// f_CloseBattlePanel later compares against.
		NoteBettleElementIDs();
	  }
	
	/// <summary>
	/// 初始化当前最后编辑作战的数据对象，以便做比对，返回上个UI位置时，如有改变的话，刷新玩家数据
	/// </summary>
	private int iNPC_1;
	private int iNPC_2;
	private int iNPC_3;
	/// <summary>
	/// Ids of the first eight monster slots at open time, 0 for an empty slot, and set to null
	/// again in f_CloseBattlePanel.
	/// </summary>
	int[] iMonsters;
	
	int iItem_1;
	int iItem_2;
	int iItem_3;
	/// <summary>
	/// Fills the snapshot fields from m_BattleTeamDT, storing the id of each occupied slot.
	/// </summary>
	private void NoteBettleElementIDs()
    {
		iNPC_1 = 1;
		if (m_BattleTeamDT.m_MonsterPoolDT1!=null){
			iNPC_1 = m_BattleTeamDT.m_MonsterPoolDT1.m_iId;}
		
		iNPC_2 = 0;
		if (m_BattleTeamDT.m_MonsterPoolDT2!=null){
			iNPC_2 = m_BattleTeamDT.m_MonsterPoolDT2.m_iId;}
		
		iNPC_3 = 0;
		if (m_BattleTeamDT.m_MonsterPoolDT3!=null){
			iNPC_3 = m_BattleTeamDT.m_MonsterPoolDT3.m_iId;}
		
		
		iItem_1 = 0;
		if (m_BattleTeamDT.tGoodsPoolDT1 != null){
			iItem_1 = m_BattleTeamDT.tGoodsPoolDT1.m_iId;}
		
		iItem_2 = 0;
		if (m_BattleTeamDT.tGoodsPoolDT2 != null){
			iItem_2 = m_BattleTeamDT.tGoodsPoolDT2.m_iId;}
		
		iItem_3 = 0;
		if (m_BattleTeamDT.tGoodsPoolDT3 != null){
			iItem_3 = m_BattleTeamDT.tGoodsPoolDT3.m_iId;}
		
		
		// Reads indexes 0 to 7 of m_aMonsterList, so the list needs at least eight entries; later
		// entries are not part of the snapshot.
		iMonsters  = new int[8];
		for (int i=0;i<iMonsters.Length;i++)
        {
			iMonsters[i]=0;
			MonsterPoolDT monsterPoolDT = (MonsterPoolDT)m_BattleTeamDT.m_aMonsterList[i];
			if (monsterPoolDT!=null){
				iMonsters[i]=monsterPoolDT.m_iId;
			}
		}		
		
		
	}
	
	/// <summary>
	/// 设置NPC出战位置
	/// </summary>
	public void f_OpenHeroPanel(GameObject obj, int iIndex){
		// Hero slots are 1-based, so with HeroBoxLimit 2 slot 3 is refused unless
		// UITools.f_CheckButtonLock returns true for it; BattlePanelView locks the same icon.
		if (iIndex > StaticValue.m_PlayerDT.m_PlayerLvDT.HeroBoxLimit && UITools.f_CheckButtonLock (190015) == false) {
			return;
		}

		SoundPool.GetInstance ().PlaySound ("OpenUI");
		// iCost is the carry point of the hero being replaced, and adding it to the leftover lets
		// the picker treat those points as free. For example, a leftover of 3 with an occupant
		// costing 4 shows 7. CancleSelect_NPC subtracts it again, while a successful pick ends in
		// a refresh that recomputes the leftover.
		iCost = 0;
		_iSlot = iIndex;
		_endPosTrans = obj.transform;
		if (_iSlot==1 && m_BattleTeamDT.m_MonsterPoolDT1!=null){
			iCost = m_BattleTeamDT.m_MonsterPoolDT1.m_GameNpcDT.CarryPoint;
		}else if (_iSlot == 2 && m_BattleTeamDT.m_MonsterPoolDT2!=null){
			iCost = m_BattleTeamDT.m_MonsterPoolDT2.m_GameNpcDT.CarryPoint;
		} else if (_iSlot == 3 && m_BattleTeamDT.m_MonsterPoolDT3!=null){
			iCost = m_BattleTeamDT.m_MonsterPoolDT3.m_GameNpcDT.CarryPoint;
		}
		UIValueCache.m_LeftoverCarryPoint+=iCost;
		// The picker answers through Callback_SetHero2Battle, which reads _iSlot and _endPosTrans
		// set above, and the return button is rewired to CancleSelect_NPC.
		SettingPanelMain.instance.m_NPCMain.f_SelectHero2Battle(new ShCallback.shCallbackParam(Callback_SetHero2Battle));
		UIEventListener.Get(SettingPanelMain.instance.m_NPCMain.m_BtnReturn).onClick = CancleSelect_NPC;
		m_BGGRP.SetActive(false);
	}
	
	/// <summary>
	/// 设置消耗品出战位置
	/// </summary>
	public void f_OpenItemPanel(GameObject obj, int iIndex){
		// Items get no lock or carry-point check. The selection panel receives the team and slot
		// and later calls f_SetItem2Battle or f_CancleSelect_Item.
		_iSlot = iIndex;
		_endPosTrans = obj.transform;
		
		m_ChuzhanSelectItemMain.f_Open (m_BattleTeamDT, _iSlot);		
		m_BGGRP.SetActive(false);
		// Fades the outer panel out; f_SetItem2Battle and f_CancleSelect_Item set its alpha back
		// to 1.
		SettingPanelMain.instance.m_ChuzhanMain.m_UIPanel.alpha =0;
	}
	
	/// <summary>
	/// 设置怪物NPC出战位置
	/// </summary>
	public void f_OpenMonsterPanel(GameObject obj, int iIndex){
		// Monster slots are 0-based: with MonsterBoxLimit 4, indexes 0 to 3 open a picker and
		// index 4 shows the level needed to unlock it.
		if (iIndex >= StaticValue.m_PlayerDT.m_PlayerLvDT.MonsterBoxLimit){
			int iLv = PlayerTools.f_CheckNextLvForAddMonster(iIndex);
			// A level of 0 only adds a debug message; the hint is still shown.
			if (iLv == 0){
				MessageBox.DEBUG("获取扩展怪物格子下一等级出错");
			}
			string str = string.Format("需要军团等级达到{0}后解锁", iLv);
			SettingPanelMain.instance.ShowTextAnim_ResultInfo(str, 35);
			return;
		}

		SoundPool.GetInstance ().PlaySound ("OpenUI");
		iCost = 0;
		_iSlot = iIndex;
		_endPosTrans = obj.transform;
		// Same refund as for heroes, using the monster already at this list index.
		if (m_BattleTeamDT.m_aMonsterList[_iSlot]!=null){
			MonsterPoolDT monsterPoolDT = (MonsterPoolDT)m_BattleTeamDT.m_aMonsterList[_iSlot];
			iCost+=monsterPoolDT.m_GameNpcDT.CarryPoint;
		}
		UIValueCache.m_LeftoverCarryPoint+=iCost;
		SettingPanelMain.instance.m_NPCMain.f_SelectMonster2Battle(new ShCallback.shCallbackParam(Callback_SetMonster2Battle));
		UIEventListener.Get(SettingPanelMain.instance.m_NPCMain.m_BtnReturn).onClick = CancleSelect_NPC;
		m_BGGRP.SetActive(false);
	}
	
	/// <summary>
	/// 从出战队伍移除
	/// </summary>
	public void RemoveHeroFromBattle(){
		// Hero slots are kept packed from slot 1, so removing a slot shifts later heroes up: A,B,C
		// with slot 1 removed becomes B,C,empty.
		switch(_iSlot){
		case 1:
            // Slot 1 can only be cleared by promoting slot 2. With slot 2 empty the removal is
            // refused with a message, though the save and refresh below still run.
            if (m_BattleTeamDT.m_MonsterPoolDT2 != null)
            {
				m_BattleTeamDT.m_MonsterPoolDT1 = m_BattleTeamDT.m_MonsterPoolDT2;
				m_BattleTeamDT.m_MonsterPoolDT2 = null;
				
				if (m_BattleTeamDT.m_MonsterPoolDT3 != null){
					m_BattleTeamDT.m_MonsterPoolDT2 = m_BattleTeamDT.m_MonsterPoolDT3;
					m_BattleTeamDT.m_MonsterPoolDT3 = null;
				}
			}else{//提示必须有一个英雄
				SettingPanelMain.instance.f_ShowResult ( "无法移除，必须有一位英雄出战!",null, "确定", false);
			}
			break;
		case 2:
			m_BattleTeamDT.m_MonsterPoolDT2 = null;
			if (m_BattleTeamDT.m_MonsterPoolDT3 != null){
				m_BattleTeamDT.m_MonsterPoolDT2 = m_BattleTeamDT.m_MonsterPoolDT3;
				m_BattleTeamDT.m_MonsterPoolDT3 = null;
			}
			break;
		case 3:
			m_BattleTeamDT.m_MonsterPoolDT3 = null;
			break;
		}

		// Saved before f_Update_View, which reloads the team from the pool by number.
		StaticValue.m_BattleTeamPool.f_Save(m_BattleTeamDT);
		f_Update_View();
	}
	
	/// <summary>
	/// 移除消耗品
	/// </summary>
	public void RemoveItemFromBattle(int itemNum){
		// Same packing as for heroes: items Y and Z behind a removed slot 1 move up to slots 1 and
		// 2.
		switch (itemNum){
		case 1:
			m_BattleTeamDT.tGoodsPoolDT1=null;
            if (m_BattleTeamDT.tGoodsPoolDT2 != null)
            {
				m_BattleTeamDT.tGoodsPoolDT1 = m_BattleTeamDT.tGoodsPoolDT2;
				m_BattleTeamDT.tGoodsPoolDT2 = null;

                if (m_BattleTeamDT.tGoodsPoolDT3 != null)
                {
					m_BattleTeamDT.tGoodsPoolDT2 = m_BattleTeamDT.tGoodsPoolDT3;
					m_BattleTeamDT.tGoodsPoolDT3 = null;
				}
			}
			break;
		case 2:
			m_BattleTeamDT.tGoodsPoolDT2=null;
            if (m_BattleTeamDT.tGoodsPoolDT3 != null)
            {
				m_BattleTeamDT.tGoodsPoolDT2 = m_BattleTeamDT.tGoodsPoolDT3;
				m_BattleTeamDT.tGoodsPoolDT3 = null;
			}
			break;
		case 3:
			m_BattleTeamDT.tGoodsPoolDT3=null;
			break;
		}
		StaticValue.m_BattleTeamPool.f_Save(m_BattleTeamDT);
		f_Update_View();
	}
	
	/// <summary>
	/// 移除怪物
	/// </summary>
	public void RemoveMonsterFromBattle(int monsterNum){
		// An index outside the list changes and saves nothing but still refreshes.
		if (monsterNum < m_BattleTeamDT.m_aMonsterList.Count){
			m_BattleTeamDT.m_aMonsterList[monsterNum]=null;
			// count is the next free index, and every later non-null entry is moved down to it in
			// order. Removing index 0 from A,B,C gives B,C,empty: B moves to 0, then C moves to 1.
			int count = monsterNum;
			for (int i=monsterNum;i<m_BattleTeamDT.m_aMonsterList.Count;i++){
				if (m_BattleTeamDT.m_aMonsterList[i]!=null){
					m_BattleTeamDT.m_aMonsterList[count]=m_BattleTeamDT.m_aMonsterList[i];
					m_BattleTeamDT.m_aMonsterList[i]=null;
					count++;
				}
			}				
			StaticValue.m_BattleTeamPool.f_Save(m_BattleTeamDT);
		}
		f_Update_View();
	}
	
	/// <summary>
	/// Pointer position when a drag starts, compared in f_ChangeBattlePage_End.
	/// </summary>
	Vector3 initPosition;
	/// <summary>
	/// 点击拖动部分
	/// </summary>
	public void f_ChangeBattlePage_Start(){
		initPosition = Input.mousePosition;
	}
	
	public void f_ChangeBattlePage_End(){
		// More than 30 pixels of vertical movement means the drag is not treated as a page swipe.
		if (Mathf.Abs(Input.mousePosition.y - initPosition.y)>30){
			return;
		}
        // The horizontal move must exceed a fraction of the screen width. With a 1000-pixel screen
        // and m_dragPercent 0.1 that is over 100 pixels. Moving left acts as the left arrow,
        // moving right as the right arrow.
        if (Input.mousePosition.x - initPosition.x < - Screen.width*UIValueCache.m_dragPercent)
        {
			f_ClickLeftArrow();
        }
        else if (Input.mousePosition.x - initPosition.x > Screen.width * UIValueCache.m_dragPercent)
        {
			f_ClickRightArrow();
		}	
	}
	
	public void f_ClickLeftArrow(){
		// Team numbers run 1 to 5 and wrap: the left arrow goes from 5 to 1, the right arrow from
		// 1 to 5.
		UIValueCache.battleTeamNum++;
		if (UIValueCache.battleTeamNum > 5){
			UIValueCache.battleTeamNum = 1;
		}
		f_Update_View();
	}
		
	public void f_ClickRightArrow(){
		UIValueCache.battleTeamNum--;
		if (UIValueCache.battleTeamNum < 1 ){
			UIValueCache.battleTeamNum = 5;
		}
		f_Update_View();
	}
	//---------------------------- 更新界面 ----------------------------
	public void f_Update_View(){
		// BattlePanelView receives the event through the listener added in Awake and reads the
		// team through BattleTeamDT.
		m_BattleTeamDT = StaticValue.m_BattleTeamPool.f_Get(UIValueCache.battleTeamNum);
		FLEventBase evnt = new FLEventBase(UIMessageDef.UI_UPDATE_VIEW, null);
		this.DispatchEvent(evnt);
	}
	
	/// <summary>
	/// Carry point refunded when the last hero or monster picker opened, taken back by
	/// CancleSelect_NPC.
	/// </summary>
	int iCost;
	/// <summary>
	/// Screen target for the icon animation that follows a pick.
	/// </summary>
	private Transform _endPosTrans;
	/// <summary>
	/// 取消选择NPC
	/// </summary>
	void CancleSelect_NPC(UnityEngine.Object data){
		m_BGGRP.SetActive(true);
		// Takes back the refund added when the picker opened, since the team is unchanged.
		UIValueCache.m_LeftoverCarryPoint-=iCost;
		SettingPanelMain.instance.m_ChuzhanMain.m_UIPanel.alpha =1;
		SettingPanelMain.instance.m_NPCMain.f_CloseNPCMain();
	}
	
	/// <summary>
	/// 取消道具引用
	/// </summary>
	public void f_CancleSelect_Item(){
		m_BGGRP.SetActive(true);
		SettingPanelMain.instance.m_ChuzhanMain.m_UIPanel.alpha =1;
		SettingPanelMain.instance.m_ItemMain.f_CloseSelectModePanel(this);
	}
	
	/// <summary>
	/// 返回调用信息，设置出战队伍中的NPC位置
	/// </summary>
	void Callback_SetHero2Battle(object data)
    {
		m_BGGRP.SetActive(true);
		HeroItemInfo heroItemInfo = (HeroItemInfo)data;
        SettingPanelMain.instance.m_ChuzhanMain.m_UIPanel.alpha=1;
		SettingPanelMain.instance.m_NPCMain.f_CloseNPCMain();
		
        //英雄单位 正在选择中已出战的英雄 出战ID
		int iNPCPngID = heroItemInfo.MonsterPoolDT.m_GameNpcDT.iNpcIcon;
		// Picking the hero already in this slot deselects it. Slot 1 goes through
		// RemoveHeroFromBattle, so the one-hero rule and packing apply, while slots 2 and 3 are
		// simply emptied. Any other pick stores a clone in the slot.
		bool isFight=false;
        switch(_iSlot){
		case 1:
			if (BattleTeamDT.m_MonsterPoolDT1!=null && heroItemInfo.MonsterPoolDT.m_iId==BattleTeamDT.m_MonsterPoolDT1.m_iId){
				isFight = true;
				RemoveHeroFromBattle();
			}else{
				isFight = false;
				m_BattleTeamDT.m_MonsterPoolDT1 = heroItemInfo.MonsterPoolDT.Clone();
			}

			break;
		case 2:
			if (BattleTeamDT.m_MonsterPoolDT2!=null && heroItemInfo.MonsterPoolDT.m_iId==BattleTeamDT.m_MonsterPoolDT2.m_iId){
				isFight = true;
				m_BattleTeamDT.m_MonsterPoolDT2 = null;
			}else{
				isFight = false;
				m_BattleTeamDT.m_MonsterPoolDT2 = heroItemInfo.MonsterPoolDT.Clone();
			}

			break;
		case 3:
			if (BattleTeamDT.m_MonsterPoolDT3!=null && heroItemInfo.MonsterPoolDT.m_iId==BattleTeamDT.m_MonsterPoolDT3.m_iId){
				isFight = true;
				m_BattleTeamDT.m_MonsterPoolDT3 = null;
			}else{
				isFight = false;
				m_BattleTeamDT.m_MonsterPoolDT3 = heroItemInfo.MonsterPoolDT.Clone();
			}

			break;
		}
		StaticValue.m_BattleTeamPool.f_Save(m_BattleTeamDT);

		// A deselect refreshes at once. A new hero plays the voice numbered by sChooseVoice and
		// flies its icon to the slot, refreshing when the animation ends.
		if (isFight){
			f_Update_View();
		} else {
			int iSoundNum = int.Parse(heroItemInfo.MonsterPoolDT.m_GameNpcDT.sChooseVoice);
			SoundPool.GetInstance().f_PlaySound(iSoundNum);
			SettingPanelMain.instance.f_IconAnim(iNPCPngID, new Vector3(20, 0, 0), _endPosTrans.position, Vector2.zero, f_Update_View);
		}
		
	}
	/// <summary>
	/// Called back by the item selection panel. Null data empties the slot and refreshes without
	/// animation. The goods object is stored as given, not cloned.
	/// </summary>
	public void f_SetItem2Battle(object data)
    {
		m_BGGRP.SetActive(true);
		GoodsPoolDT goodsPoolD = (GoodsPoolDT)data;
		SettingPanelMain.instance.m_ChuzhanMain.m_UIPanel.alpha =1;
		
        // _iSlot is the 1-based item slot recorded by f_OpenItemPanel.
        switch (_iSlot)
        {
		case 1:
			m_BattleTeamDT.tGoodsPoolDT1 = goodsPoolD;
			break;
		case 2:
			m_BattleTeamDT.tGoodsPoolDT2 = goodsPoolD;
			break;
		case 3:
			m_BattleTeamDT.tGoodsPoolDT3 = goodsPoolD;
			break;
		}
		StaticValue.m_BattleTeamPool.f_Save(m_BattleTeamDT);
		
		SettingPanelMain.instance.m_ItemMain.f_CloseSelectModePanel(this);
		if (goodsPoolD != null){
			int iGoodsPngID = int.Parse(goodsPoolD.m_GoodDT.ItemIcon);
			SettingPanelMain.instance.f_IconAnim(iGoodsPngID, new Vector3(20, 0, 0), _endPosTrans.position, Vector2.zero, f_Update_View);
		} else {
			f_Update_View();
		}
	}
	/// <summary>
	/// 返回调用信息，设置出战队伍中的怪物位置
	/// </summary>
	void Callback_SetMonster2Battle(object data){
		m_BGGRP.SetActive(true);
		HeroItemInfo heroItemInfo = (HeroItemInfo)data;
		SettingPanelMain.instance.m_ChuzhanMain.m_UIPanel.alpha=1;
		SettingPanelMain.instance.m_NPCMain.f_CloseNPCMain();
		
		int iNPCPngID = heroItemInfo.MonsterPoolDT.m_GameNpcDT.iNpcIcon;
		
        //英雄单位 正在选择中已出战的英雄 出战ID
		bool isFight = false;
		int count = 0;
        // Searches the whole monster list, not only the current slot. If the picked monster is
        // already placed anywhere, the current slot is emptied instead of filled.
        foreach (MonsterPoolDT m in m_BattleTeamDT.m_aMonsterList)
        {
            if (m == null)
            {
				continue;
			}
            if (m.m_iId == heroItemInfo.MonsterPoolDT.m_iId)
            {
				isFight = true;
				break;
			}
			count++;
		}
		bool isRemoveFromBattleTeam = false;
		if (isFight){
			isRemoveFromBattleTeam = true;
			m_BattleTeamDT.m_aMonsterList[_iSlot] = null;
		}else{
			isRemoveFromBattleTeam = false;
			m_BattleTeamDT.m_aMonsterList[_iSlot]=heroItemInfo.MonsterPoolDT.Clone();
		}
		StaticValue.m_BattleTeamPool.f_Save(m_BattleTeamDT);

		if (isRemoveFromBattleTeam){
			f_Update_View();
		}else{
			// An empty sChooseVoice skips the sound; the icon animation still runs.
			if (heroItemInfo.MonsterPoolDT.m_GameNpcDT.sChooseVoice != string.Empty){
				int iSoundNum = int.Parse(heroItemInfo.MonsterPoolDT.m_GameNpcDT.sChooseVoice);
				SoundPool.GetInstance().f_PlaySound(iSoundNum);
			}
			SettingPanelMain.instance.f_IconAnim(iNPCPngID, new Vector3(20, 0, 0), _endPosTrans.position, Vector2.zero, f_Update_View);
		}
	}
	
	/// <summary>
	/// 检测当前队伍是否改变
	/// </summary>
	/// <returns><c>true</c>, if team change was checked, <c>false</c> otherwise.</returns>
	bool CheckBattleTeamChange(){
		//检测英雄是否发生改变
		if (iNPC_1 != (m_BattleTeamDT.m_MonsterPoolDT1!=null ? m_BattleTeamDT.m_MonsterPoolDT1.m_iId : 0) || 
		    iNPC_2 != (m_BattleTeamDT.m_MonsterPoolDT2!=null ? m_BattleTeamDT.m_MonsterPoolDT2.m_iId : 0) ||
		    iNPC_3 != (m_BattleTeamDT.m_MonsterPoolDT3!=null ? m_BattleTeamDT.m_MonsterPoolDT3.m_iId : 0)) {
			return true;
		}
		
		//检测道具怪物是否发生改变
		if (iItem_1 != (m_BattleTeamDT.tGoodsPoolDT1 != null ? m_BattleTeamDT.tGoodsPoolDT1.m_iId : 0) ||
		    iItem_2 != (m_BattleTeamDT.tGoodsPoolDT2 != null ? m_BattleTeamDT.tGoodsPoolDT2.m_iId : 0) ||
		    iItem_3 != (m_BattleTeamDT.tGoodsPoolDT3 != null ? m_BattleTeamDT.tGoodsPoolDT3.m_iId : 0))
        {
			return true;
		}

		// An empty monster slot matches a snapshot 0, and an occupied slot must match its
		// snapshotted id. This needs the snapshot from NoteBettleElementIDs, since iMonsters is
		// null after f_CloseBattlePanel.
		for (int i=0;i<iMonsters.Length;i++)
        {
			MonsterPoolDT monsterPoolDT = (MonsterPoolDT)m_BattleTeamDT.m_aMonsterList[i];
			if (monsterPoolDT ==null){
				if (iMonsters[i] != 0){
					return true;
				}
				continue;
			}
            if (iMonsters[i] != monsterPoolDT.m_iId)
            {
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// 关闭出战界面
	/// </summary>
	public void f_CloseBattlePanel(){
		_iSlot = -1;
        // Browsing to another team makes that team current only if it has a hero in slot 1.
        // Staying on the same team reports it only when CheckBattleTeamChange finds a difference
        // from the snapshot.
        if (StaticValue.m_PlayerDT.m_iBattleTeamId != UIValueCache.battleTeamNum)
        {
            if (m_BattleTeamDT != null && m_BattleTeamDT.m_MonsterPoolDT1 != null)
            {
				PlayerTools.f_SetBattleTeamNum(UIValueCache.battleTeamNum);
			}
		}else{
			if (CheckBattleTeamChange()){
				PlayerTools.f_UpdateCurBattleTeam();
				PlayerTools.f_SetBattleTeamNum(UIValueCache.battleTeamNum);
				
			}
		}
		m_BattlePanelView.TempBattleTeamDT = null;
		// The next f_OpenBattleTeam rebuilds this snapshot.
		iMonsters = null;
	}
	
	void Awake()
    {
		// Links the dispatched refresh event to the view; OnDestroy removes the same listener.
		this.AddEventListener(UIMessageDef.UI_UPDATE_VIEW, m_BattlePanelView.f_MsgUpdate);
	}
	
	void OnDestroy()
    {
		this.RemoveEventListener(UIMessageDef.UI_UPDATE_VIEW, m_BattlePanelView.f_MsgUpdate);
	}
}
