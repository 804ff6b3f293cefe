/*
 * Shows the player's union members page by page with contribution, level and rank, and offers
 * battle and add-friend buttons on each row. Enabling first draws whatever member list is already
 * cached, then requests a fresh one with -99 and redraws when Callback_PlayerList stores it.
 * Disabling unbinds the row buttons, because the slots are shared with the other guild screens.
 */
using UnityEngine;
using System.Collections.Generic;
using ccU3DEngine;

/// <summary>
/// 公会 查看公会成员
/// </summary>
public class GonghuiPlayerList : GonghuiAbstractClass {
	public UILabel m_tiantiquan;

	protected override void Gonghui_Click(GameObject obj){
	}

	protected override void Init_List(){

		SettingPanelMain.instance.gonghuiMain.ResetGonghuiItems ();

		// Rounds up: 10 members with iPageNum 5 give exactly 2 pages, and 11 give 3.
		iPageMax = UIValueCache.friendDTList.Count / iPageNum;
		if (UIValueCache.friendDTList.Count % iPageNum != 0) {
			iPageMax = iPageMax + 1;
		}

		int index = 0;
		for (int i = iPage * iPageNum; i < UIValueCache.friendDTList.Count; i++) {
			if (i >= iPage * iPageNum && i < (iPage + 1) * iPageNum) {
				SettingPanelMain.instance.gonghuiMain.m_gonghuiItems [index].SetActive (true);

				tGonghuiPrefCache = SettingPanelMain.instance.gonghuiMain.m_gonghuiItems [index].GetComponent<GonghuiPrefCache> ();
				// The slot name holds the member's user ID for the handlers bound below.
				tGonghuiPrefCache.name = ((FriendDT)UIValueCache.friendDTList [i]).iUserId.ToString ();
				// The head icon comes from the member's team leader NPC; its icon number selects
				// both the atlas and the sprite name.
				GameNpcDT gameNpcDT = glo_Main.GetInstance().m_SC_Pool.m_NpcSC.f_Get (((FriendDT)(UIValueCache.friendDTList [i])).iTeamLeaderNpcId);
				tGonghuiPrefCache.m_HeadIcon.atlas = glo_Main.GetInstance ().m_SC_Pool.m_PngAtlasSC.f_Get (gameNpcDT.iNpcIcon);
				tGonghuiPrefCache.m_HeadIcon.spriteName = gameNpcDT.iNpcIcon.ToString();

				//ui显示
				tGonghuiPrefCache.m_1_Name.text = ((FriendDT)(UIValueCache.friendDTList [i])).strName.Replace ("#99", string.Empty);
				tGonghuiPrefCache.m_2_Att.text = "贡献:" + ((FriendDT)(UIValueCache.friendDTList[i])).iGongxian;
				tGonghuiPrefCache.m_3_Level.text = "等级:" + ((FriendDT)(UIValueCache.friendDTList [i])).iLv.ToString ();
				// The rank text comes from GetMembersPost in the base class.
				tGonghuiPrefCache.m_4_Label.text = "会阶:" + GetMembersPost(((FriendDT)(UIValueCache.friendDTList [i])).iUserId);

				//按钮逻辑
				UIEventListener.Get (tGonghuiPrefCache.m_Battle.gameObject).onClick = 
					new UIEventListener.VoidDelegate (f_StartBattle);

				// A hit in the friend pool means the member is already a friend. This is checked
				// before the self test, so a friend row never reaches IsSelf.
				FriendDT tempfriendDT = StaticValue.m_FriendPool.f_Get (((FriendDT)(UIValueCache.friendDTList [i])).iUserId);
				if (tempfriendDT != null) { //好友
					tGonghuiPrefCache.IsFriend ();
					UIEventListener.Get (tGonghuiPrefCache.m_Add.gameObject).onClick = 
						new UIEventListener.VoidDelegate (f_AddFriend);
				} else {					//非好友
					// The player's own row gets no add handler.
					if (((FriendDT)(UIValueCache.friendDTList [i])).iUserId == StaticValue.m_PlayerDT.m_iUserId) {
						tGonghuiPrefCache.IsSelf (); //本人	
					} else {
						tGonghuiPrefCache.IsNotBoth (); //非本人
						UIEventListener.Get (tGonghuiPrefCache.m_Add.gameObject).onClick = 
							new UIEventListener.VoidDelegate (f_AddFriend);
					}
				}

				index += 1;
			}
		}
	}

	protected override void Get(){
		base.Get ();
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	protected override void OnEnable(){
		InitBehaviour ();
		// Draws from the list already cached before the fresh one arrives.
		Get ();
		// haveTiantiquan comes from the base class and is shown as plain text.
		m_tiantiquan.text = haveTiantiquan.ToString ();

		//获取列表
		UnionPool.GetInstance ().f_GetMyUnionUserList (-99, new ccU3DEngine.ccCallback (Callback_PlayerList), null);
	}
	protected override void OnDisable(){
		//unbind callback
		foreach (GameObject item in SettingPanelMain.instance.gonghuiMain.m_gonghuiItems) {
			tGonghuiPrefCache = item.GetComponent<GonghuiPrefCache> ();
			UIEventListener.Get (tGonghuiPrefCache.m_Battle.gameObject).onClick = null;

			// The add handler is cleared only on visible buttons, while the battle handler is
			// cleared on every slot.
			if (tGonghuiPrefCache.m_Add.gameObject.activeSelf) {
				UIEventListener.Get (tGonghuiPrefCache.m_Add.gameObject).onClick = null;
			}
		}

		base.OnDisable ();
	}

	private void Callback_PlayerList(object data){
		if (data != null) {
			UIValueCache.friendDTList = (List<ccU3DEngine.BasePoolDT>)data;
			Get ();
		} else {
			SettingPanelMain.instance.f_ShowResult ("获取数据列表失败！" , null, "确定", false);
		}
	}
}
