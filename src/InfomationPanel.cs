/*
 * Runs one hero's detail panel. Opening it hides the hero list and fades the hero panels, then
 * loads the hero's equipped item. Each change ends in f_Update_View, which rebuilds the four skill
 * ids and dispatches UI_UPDATE_VIEW so InfomationPanelView redraws. The held equipment calls
 * f_TmpUseGood with -1 when it is taken and with 1 when it is released, so those calls must stay
 * paired. Equipment and skill changes go through GameSocket callbacks. Closing, leaving for
 * level-up or evolution, and swiping to another hero all push the equipment through
 * SaveInfoToServer when it differs from the id recorded at load.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfomationPanel : FLEventDispatcherMono
{
	public InfomationPanelView m_InfomationPanelView;
	
	public GameObject m_HeroListBG;
	
	public List<int> MagicIdList
	{
		get
		{
			return _MagicIdList;
		}
	}
	
	public MonsterPoolDT MonsterPoolDT
	{
		get
		{
			return m_MonsterPoolDT;
		}
	}
	
	public GoodsPoolDT EquipGoodPoolDT
	{
		get
		{
			return m_GoodsPoolDT;
		}
	}

	public bool IsOpen
	{
		get
		{
			return isOpen;
		}
	}

	#region 成员变量
	
	/// <summary>
	/// Skill ids for slots 1 to 4 in order, rebuilt by f_Update_View; null until the first update
	/// and again after SaveInfomation.
	/// </summary>
	List<int> _MagicIdList;
	
	/// <summary>
	/// Clone of the equipped item as currently shown; while non-null its key has had
	/// f_TmpUseGood(-1), and the code that replaces or clears it calls f_TmpUseGood(1) first.
	/// </summary>
	GoodsPoolDT m_GoodsPoolDT;
	//临时技能
	MagicDT tMagicDT;

	/// <summary>
	/// Skill slot parsed from the clicked object's name; used as the slot when learning and when
	/// looking up the description.
	/// </summary>
	int magicIndexID;
	
	int learnSkillID;
	
	int skillItemID;

	float attrange;

	bool isOpen = false;
	#endregion 
	
	#region 角色面板
	
	MonsterPoolDT m_MonsterPoolDT;

	/// <summary>
	/// Equipment id the hero had when UpdateHero loaded it, 0 if none; SaveInfoToServer compares
	/// the held item against this baseline.
	/// </summary>
	int iEquipID = 0;
	
	/// <summary>
	/// Hooks the view's redraw to UI_UPDATE_VIEW before any dispatch; OnDestroy removes the same
	/// delegate.
	/// </summary>
	void Awake()
	{
		AddEventListener(UIMessageDef.UI_UPDATE_VIEW, m_InfomationPanelView.f_MsgUpdate);
	}
	
	void OnDestroy()
	{
		RemoveEventListener(UIMessageDef.UI_UPDATE_VIEW, m_InfomationPanelView.f_MsgUpdate);
	}
	
	/// <summary>
	/// Expects data to be a HeroItemInfo, otherwise the cast throws; must run before the other
	/// members, since most of them read m_MonsterPoolDT.
	/// </summary>
	public void f_OpenInfomation(object data)
	{
		m_HeroListBG.SetActive(false);
		isOpen = true;
		gameObject.SetActive(true);
		
		HeroItemInfo tHeroItemInfo = (HeroItemInfo)data;
		
		m_MonsterPoolDT = tHeroItemInfo.MonsterPoolDT.Clone();
		
		SettingPanelMain.instance.m_HeroMain.m_UIPanel.alpha = 0;
		
		SettingPanelMain.instance.m_HeroMain.m_HeroManager.m_UIPanel.alpha = 0;
	
		UpdateHero();
	}
	
	/// <summary>
	/// Restores the hero manager panel's alpha; SaveInfomation restores the hero main panel and
	/// does the rest of the teardown.
	/// </summary>
	public void f_CloseInfomation()
	{
		SettingPanelMain.instance.m_HeroMain.m_HeroManager.m_UIPanel.alpha = 1;
		
		SaveInfomation();
	}

	/// <summary>
	/// Shared teardown for close, level-up and evolution: releases the held item, clears the
	/// highlight, sends any equipment change, refreshes the hero list only if a save was sent, then
	/// drops state and swaps back to the hero list.
	/// </summary>
	void SaveInfomation()
	{
		isOpen = false;
		
		if(m_GoodsPoolDT != null)
		{
			// Returns what UpdateHero or Callback_SetEquip took with f_TmpUseGood(-1).
			StaticValue.m_GoodsPool.f_TmpUseGood(m_GoodsPoolDT.m_iKeyId, 1);
		}
		SettingPanelMain.instance.m_HeroMain.m_UIPanel.alpha = 1;

		//清除英雄残枝
		if (UIValueCache.spCache != null)
			UITools.SetOrCancleHighlight(UIValueCache.spCache, false);

		//判断是否改变装备
		if(SaveInfoToServer())
		{
			// The hero list reloads only when SaveInfoToServer actually sent a request.
			SettingPanelMain.instance.m_HeroMain.m_HeroManager.f_GetHero(false);
		}

		// Cleared only after the save check, which still reads m_GoodsPoolDT and m_MonsterPoolDT.
		_MagicIdList = null;
		m_GoodsPoolDT = null;
		m_MonsterPoolDT = null;

		m_HeroListBG.SetActive(true);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Releases any previously held item and records the hero's equipment id in iEquipID as the
	/// save baseline. Then it takes a clone of the equipped item with f_TmpUseGood(-1) and redraws.
	/// </summary>
	void UpdateHero()
	{
		MessageBox.DEBUG(m_MonsterPoolDT.m_iId + " UpdateHero " + m_MonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentKeyId + " " + m_MonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentId );

		if(m_GoodsPoolDT != null)
		{
			StaticValue.m_GoodsPool.f_TmpUseGood(m_GoodsPoolDT.m_iKeyId, 1);
			m_GoodsPoolDT = null;
		}

		iEquipID = 0;
		
		if(m_MonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentId > 0)
		{
			iEquipID = m_MonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentId;
			GoodsPoolDT tGoodsPoolDT = StaticValue.m_GoodsPool.f_GetGoodPoolDT(m_MonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentKeyId);
			if(tGoodsPoolDT == null)
			{
				MessageBox.ASSERT("m_iEquipmentId == 0  &&&&&&  m_iEquipmentKeyId != 0   " + m_MonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentKeyId);
			}
		
			m_GoodsPoolDT = tGoodsPoolDT.Clone();

			StaticValue.m_GoodsPool.f_TmpUseGood(m_GoodsPoolDT.m_iKeyId, -1);
		}
		else
		{
			m_GoodsPoolDT = null;
		}
		
		f_Update_View();
	}

	#region 装备选取
	
	//游戏面板控制 -- 装备

	public void f_OpenEquipPanel()
	{
		// Opens the item screen in equip-select mode for this hero and hides this panel;
		// SetInfoEquip and f_CancleSelectItem both show it again.
		SettingPanelMain.instance.m_ItemMain.f_Open2SelectEquip(m_MonsterPoolDT.m_iId);
		gameObject.SetActive(false);
	}
	
	#endregion 
	
	#region 技能选取


	//游戏面板控制 -- 技能

	public void f_OpenSkillItemPanel(GameObject obj)
	{
		// The clicked object's name must be an integer slot number, or int.Parse throws.
		magicIndexID = int.Parse(obj.name);
		
		// LearnSkillConfirm receives the chosen skill item.
		SettingPanelMain.instance.m_ItemMain.f_Open2SelectSkill(LearnSkillConfirm);
		
		gameObject.SetActive(false);

	}

	//取消选择物品
	public void f_CancleSelectItem(Object obj)
	{
		gameObject.SetActive(true);
		SettingPanelMain.instance.m_ItemMain.f_CloseSelectModePanel(this);
	}	
	
	/// <summary>
	/// Moves the highlight to the clicked slot's skillBG sprite, tracked in UIValueCache.spCache so
	/// only one slot stays lit; slot 4 shows fixed text instead of skill data.
	/// </summary>
	public void f_ShowSkillDescription(GameObject obj)
	{
		magicIndexID = int.Parse(obj.name);
		//清除英雄残枝
		if (UIValueCache.spCache != null)
		{
			UITools.SetOrCancleHighlight(UIValueCache.spCache, false);
		}
		UIValueCache.spCache = obj.transform.FindChild("skillBG").GetComponent<UISprite>();
		UITools.SetOrCancleHighlight(UIValueCache.spCache, true); 
		if (magicIndexID==4)//第四技能
		{
			SettingPanelMain.instance.ShowItemInfo("[FF0000]觉醒之力[-]", "此英雄潜藏着一个未知的觉醒之力");
		}
			else
		{
		
		tMagicDT = m_MonsterPoolDT.m_RoleMagic.f_GetMagicDT(int.Parse(obj.name));
		UITools.ShowSkillInfo(tMagicDT, m_MonsterPoolDT.m_GameNpcDT);
		}
	}

	//移除技&玉璋
	void Callback_RemoveSkill(object tData)
	{
		f_Update_View();
	}
	
	/// <summary>
	/// Takes element 1 of the item's ';'-separated UseEffect values as the skill id, e.g. "2;205"
	/// gives 205, so it needs at least two entries. It stores the skill and item key for
	/// LearnSkill, then asks for confirmation.
	/// </summary>
	void LearnSkillConfirm(object data)
	{
		ItemInfo tItemInfo = (ItemInfo)data;
		
		int[] iEffect = ccMath.f_String2ArrayInt(tItemInfo.GoodsPoolDT.m_GoodDT.UseEffect, ";");
		
		learnSkillID = iEffect[1];

		skillItemID = tItemInfo.GoodsPoolDT.m_iKeyId;
		
		tMagicDT = glo_Main.GetInstance().m_SC_Pool.m_MagicSC.f_Get(learnSkillID);
		
		string charcter = string.Format("是否学习{0}", tMagicDT.strName);
		
		string desc = string.Format("技能说明:{0}", tMagicDT.Readme.Replace("#", string.Empty));
		
		string Sstr = charcter + "\n" + desc;
		
		SettingPanelMain.instance.f_Show2Confirm(Sstr, new UIEventListener.VoidDelegate(LearnSkill));
	}
	
	/// <summary>
	/// Confirm-button handler: sends the current hero with slot magicIndexID, skill learnSkillID
	/// and item key skillItemID.
	/// </summary>
	void LearnSkill(GameObject obj)
	{
		if(tMagicDT != null)
		{
			GameSocket.GetInstance().f_RoleStudyMagic(m_MonsterPoolDT, magicIndexID, learnSkillID, skillItemID, Callback_LearnSkill, null);

			MessageBox.DEBUG("学习了技能: " + tMagicDT.strName);
		}
	}
	
	/// <summary>
	/// tData must be an int result code, where 0 is success and anything else is failure; either
	/// way the info panel is shown again.
	/// </summary>
	void Callback_LearnSkill(object tData)
	{
		int tResult = (int)tData;
		
		if(tResult == 0)
		{
			SettingPanelMain.instance.f_ShowResult("学习技能成功！", null, "确定", false);
			
			f_Update_View();
			SettingPanelMain.instance.m_HeroMain.m_HeroManager.f_GetHero(false);	// 英雄列表的副本也换成学会技能的
		}
		else
		{
			SettingPanelMain.instance.f_ShowResult("学习技能失败！", null, "确定", false);
		}
		SettingPanelMain.instance.infoPanel.gameObject.SetActive(true);
	}
	
	#endregion 
	
	//移除装备
	public void SetInfoEquip(GoodsPoolDT tGoodsPoolDT)
	{
		// Picking an item with the same m_iId as the held one sends null, which unequips it;
		// otherwise the picked item is sent. The result arrives in Callback_SetEquip.
		SettingPanelMain.instance.infoPanel.gameObject.SetActive(true);
		
		SettingPanelMain.instance.m_ItemMain.f_CloseSelectModePanel(this);
		
		if(m_GoodsPoolDT == null)
		{
			GameSocket.GetInstance().f_RoleSetEquipment(m_MonsterPoolDT.m_iId, tGoodsPoolDT, Callback_SetEquip, null);
		}
		else
		{
			if(m_GoodsPoolDT.m_iId == tGoodsPoolDT.m_iId)
			{
				GameSocket.GetInstance().f_RoleSetEquipment(m_MonsterPoolDT.m_iId, null, Callback_SetEquip, null);
			}
			else
			{
				GameSocket.GetInstance().f_RoleSetEquipment(m_MonsterPoolDT.m_iId, tGoodsPoolDT, Callback_SetEquip, null);
			}
		}
	}
	
	/// <summary>
	/// data must be the updated MonsterPoolDT, which replaces the current hero. Releases the old
	/// item, then takes the new one by equipment key, where 0 means none. iEquipID is left alone so
	/// SaveInfoToServer can still see the change.
	/// </summary>
	void Callback_SetEquip(object data)
	{
		m_MonsterPoolDT = (MonsterPoolDT)data;

		if(m_GoodsPoolDT != null)
		{
			StaticValue.m_GoodsPool.f_TmpUseGood(m_GoodsPoolDT.m_iKeyId, 1);
		}
		
		if(m_MonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentKeyId == 0)
		{
			m_GoodsPoolDT = null;
		}
		else
		{
			m_GoodsPoolDT = StaticValue.m_GoodsPool.f_GetGoodPoolDT(m_MonsterPoolDT.m_HeroExtendDataDT.m_iEquipmentKeyId).Clone();

			StaticValue.m_GoodsPool.f_TmpUseGood(m_GoodsPoolDT.m_iKeyId, -1);

		}
		f_Update_View();
	}

	/// <summary>
	/// Does nothing when no item is held.
	/// </summary>
	public void f_DragToRemove()
	{
		if(m_GoodsPoolDT == null)
		{
			return;
		}
		GameSocket.GetInstance().f_RoleSetEquipment(m_MonsterPoolDT.m_iId, null, Callback_SetEquip, null);
		f_Update_View();
	}

	#region 英雄升级 & 进化

	/// <summary>
	/// Blocked when basicLV equals maxLV. The id is saved before SaveInfomation clears
	/// m_MonsterPoolDT, and the hero is then fetched again from the pool for the level-up screen.
	/// </summary>
	public void f_Go2LevelUp()
	{
		//判断等级
		if(m_MonsterPoolDT.m_GameNpcDT.basicLV == m_MonsterPoolDT.m_GameNpcDT.maxLV)
		{
			SettingPanelMain.instance.f_ShowResult("无法继续升级，请先进化!", null, "确定", false);
			return;
		}
		
		int tId = m_MonsterPoolDT.m_iId;
		SaveInfomation();
		
		MonsterPoolDT tHeroPool = StaticValue.m_HeroPool.f_GetMonster(tId);
		
		SettingPanelMain.instance.m_HeroMain.f_Go2LevelUp(tHeroPool);
	}
	
	/// <summary>
	/// Needs basicLV at least maxLV. The clone is taken before SaveInfomation nulls
	/// m_MonsterPoolDT, so this order must stay.
	/// </summary>
	public void f_Go2Evolution()
	{
		//判断等级
		if(m_MonsterPoolDT.m_GameNpcDT.basicLV < m_MonsterPoolDT.m_GameNpcDT.maxLV)
		{
			SettingPanelMain.instance.f_ShowResult("无法进化，请先升级!", null, "确定", false);
			return;
		}

		SettingPanelMain.instance.m_HeroMain.f_Go2Evolution(m_MonsterPoolDT.Clone());
		SaveInfomation();
	}
	
	#endregion 
	
	#region 保存接口

	/// <summary>
	/// Shows the wait hint, sends f_RoleSetEquipment2Svr and returns true when the held item
	/// differs from iEquipID. E.g. baseline 5 with nothing held sends; baseline 0 with nothing held
	/// returns false; baseline 5 with held id 7 sends.
	/// </summary>
	bool SaveInfoToServer()
	{
		//判断是否改变装备
		if(m_GoodsPoolDT == null)
		{
			if(iEquipID > 0)
			{
				SettingPanelMain.instance.f_ShowWaitHint();
				GameSocket.GetInstance().f_RoleSetEquipment2Svr( m_MonsterPoolDT.m_iId, Callback_Result, null);
				return true;
			}
		}
		else
		{
			if(iEquipID == 0 || m_GoodsPoolDT.m_iId != iEquipID)
			{
				SettingPanelMain.instance.f_ShowWaitHint();
				GameSocket.GetInstance().f_RoleSetEquipment2Svr( m_MonsterPoolDT.m_iId, Callback_Result, null);
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Only closes the wait hint; the result is not checked.
	/// </summary>
	void Callback_Result(object data)
	{
		SettingPanelMain.instance.f_CloseWaitHint();
	}
	#endregion 
	//英雄左右切换
	Vector3 _initPos;

	/// <summary>
	/// Start point for the swipe that f_Drag2ChangeHeroReleased measures.
	/// </summary>
	public void f_Drag2ChangeHeroPressed()
	{
		_initPos = Input.mousePosition;
	}

	/// <summary>
	/// A horizontal move beyond Screen.width * m_dragPercent switches hero. E.g. width 1000 and
	/// percent 0.2: going from x 600 to 350 is 250 &gt; 200, so the previous hero; the opposite
	/// direction gives the next.
	/// </summary>
	public void f_Drag2ChangeHeroReleased()
	{
		if((_initPos - Input.mousePosition).x > Screen.width * UIValueCache.m_dragPercent)
		{
			f_PreHeroInfo();
		}
		else if((_initPos - Input.mousePosition).x < -Screen.width * UIValueCache.m_dragPercent)
		{
			f_NextHeroInfo();
		}
	}

	/// <summary>
	/// Steps back through f_GetAllSort(2), wrapping index 0 to the last, e.g. with 3 heroes, 0
	/// becomes 2. Returns early with one hero. The current equipment is pushed before switching,
	/// and UpdateHero then sets a new baseline.
	/// </summary>
	public void f_PreHeroInfo()
	{
		List<MonsterPoolDT> allHero = StaticValue.m_HeroPool.f_GetAllSort(2);

		if(allHero.Count == 1)
		{
			return;
		}

		SaveInfoToServer();

		int m_ID = 0;
		
		m_ID = allHero.FindIndex(p => p.m_iId == m_MonsterPoolDT.m_iId);
		
		m_ID --;
		
		if(m_ID == -1)
		{
			m_ID = allHero.Count - 1;
		}
		
		m_MonsterPoolDT = allHero[m_ID];
		
		UpdateHero();
	}
	
	/// <summary>
	/// Same as f_PreHeroInfo but forward, wrapping from the last index back to 0.
	/// </summary>
	public void f_NextHeroInfo()
	{
		List<MonsterPoolDT> allHero = StaticValue.m_HeroPool.f_GetAllSort(2);

		if(allHero.Count == 1)
		{
			return;
		}
		
		SaveInfoToServer();

		int m_ID = 0;
		
		m_ID = allHero.FindIndex(p => p.m_iId == m_MonsterPoolDT.m_iId);
		
		m_ID ++;
		
		if(m_ID == allHero.Count)
		{
			m_ID = 0;
		}
		
		m_MonsterPoolDT = allHero[m_ID];
		
		UpdateHero();
	}


	#endregion 
	
	/// <summary>
	/// For each slot, uses a usable learned skill's id if one exists, otherwise the hero's default
	/// iMagicId1..3 or, for slot 4, iSpellH. Then dispatches UI_UPDATE_VIEW. The same list instance
	/// is cleared and refilled.
	/// </summary>
	public void f_Update_View()
	{
		if(_MagicIdList == null)
		{
			_MagicIdList = new List<int>();
		}
		
		_MagicIdList.Clear();
		
		// i runs 1 to 4 to match the switch cases; the list index is i - 1.
		for (int i = 1; i < 5; i++)
		{
			MagicDT tMagic = m_MonsterPoolDT.m_RoleMagic.f_GetCanUseMagicForIndex(i);
			
			//学习了技能
			if(tMagic != null)
			{
				_MagicIdList.Add(tMagic.Id);
			}
			else
			{
				//未学过技能
				switch (i)
				{
					case 1:
						_MagicIdList.Add(m_MonsterPoolDT.m_GameNpcDT.iMagicId1);
					break;
					case 2:
						_MagicIdList.Add(m_MonsterPoolDT.m_GameNpcDT.iMagicId2);
					break;
					case 3:
						_MagicIdList.Add(m_MonsterPoolDT.m_GameNpcDT.iMagicId3);
					break;
					case 4:
						_MagicIdList.Add(m_MonsterPoolDT.m_GameNpcDT.iSpellH);
					break;
				}
			}
		}
		
		FLEventBase tFLEventBase = new FLEventBase(UIMessageDef.UI_UPDATE_VIEW, null);
		
		DispatchEvent(tFLEventBase);
	}

	//fvoice
	float fCanPlayTime = 0;

	/// <summary>
	/// Plays at most once a second, using fCanPlayTime (seconds counted by Update). It starts at a
	/// random index among the hero's ';'-separated voice ids and tries each in turn until one
	/// plays, e.g. with 3 ids and start 2 it tries 2, 0, 1.
	/// </summary>
	public void f_PlayVoice()
	{
		if(!StaticValue.m_isPlaySound)
		{
			return;
		}
		
		if(fCanPlayTime > 1)
		{
			fCanPlayTime = 0;
			
			int[] id = ccMath.f_String2ArrayInt(m_MonsterPoolDT.m_GameNpcDT.sUIVoice, ";");
			int n = -1;
			int start = Random.Range(0, id.Length);
			
			for(int k = 0; k < id.Length; k++)
			{
				int newn = (start + k) % id.Length;
				if(n == newn)
				{
					//短时间内两次负荷不播放声音
					continue;
				}
				n = newn;
				bool play = SoundPool.GetInstance().f_PlaySound(id[newn], false);
				
				if(play)
				{
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Counting stops once past 2, which keeps the timer bounded while still passing the 1-second
	/// check.
	/// </summary>
	void Update()
	{
		if(fCanPlayTime < 2)
		{
			fCanPlayTime += Time.deltaTime;
		}
	}
}
