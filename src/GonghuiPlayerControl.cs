/*
 * Lets the creator or an admin manage their own union's members. Each page of the cached member
 * list gets buttons according to the viewer's role, and those buttons start kick, role-change,
 * leadership-transfer and dissolve requests through UnionPool. Enabling requests the member list.
 * Callback_PlayerList recalculates the role flags, shows creator-only buttons, stores the list in
 * UIValueCache.friendDTList and calls Get. Kick and role-change results come back through
 * Callback_ChangeListPlayer, which requests the list again on success so rows redraw with new
 * roles. iFriendUserId holds the clicked row's user ID between the confirmation dialog and the
 * request.
 */
using UnityEngine;
using System.Collections.Generic;
using ccU3DEngine;

/// <summary>
/// 公会 管理公会成员
/// </summary>
public class GonghuiPlayerControl : GonghuiAbstractClass {

	public GonghuiChangePower m_GonghuiChangePower;
	public UISprite m_DissolveBtn;
	public UISprite m_TransferBtn;

	//权限
	private bool isCreater = false;
	/// <summary>
	/// Both role flags are refreshed from UnionPool each time the member list arrives, before rows
	/// are drawn.
	/// </summary>
	private bool isAdmin = false;


	/// <summary>
	/// The role chosen in the power dialog. It keeps the previous choice until the dialog reports a
	/// new one.
	/// </summary>
	private int m_iPowerID = 0;
	/// <summary>
	/// The name of the member chosen as new leader, kept for the transfer request after
	/// confirmation.
	/// </summary>
	private string m_strName = string.Empty;

	protected override void Gonghui_Click(GameObject obj){
	}

	protected override void Init_List(){
		
		SettingPanelMain.instance.gonghuiMain.ResetGonghuiItems ();

		// Uses the same round-up paging as the guild list: 7 members with iPageNum 5 give 2 pages.
		iPageMax = UIValueCache.friendDTList.Count / iPageNum;
		if (UIValueCache.friendDTList.Count % iPageNum != 0) {
			iPageMax = iPageMax + 1;
		}

		int index = 0;
		for (int i = iPage * iPageNum; i < UIValueCache.friendDTList.Count; i++) {
			if (i >= iPage * iPageNum && i < (iPage + 1) * iPageNum) {
				SettingPanelMain.instance.gonghuiMain.m_gonghuiItems [index].SetActive (true);

				tGonghuiPrefCache = SettingPanelMain.instance.gonghuiMain.m_gonghuiItems [index].GetComponent<GonghuiPrefCache> ();
				tGonghuiPrefCache.name = ((FriendDT)UIValueCache.friendDTList [i]).iUserId.ToString ();

				GameNpcDT gameNpcDT = glo_Main.GetInstance().m_SC_Pool.m_NpcSC.f_Get (((FriendDT)UIValueCache.friendDTList [i]).iTeamLeaderNpcId);
				tGonghuiPrefCache.m_HeadIcon.atlas = glo_Main.GetInstance ().m_SC_Pool.m_PngAtlasSC.f_Get (gameNpcDT.iNpcIcon);
				tGonghuiPrefCache.m_HeadIcon.spriteName = gameNpcDT.iNpcIcon.ToString();

				//ui显示
				tGonghuiPrefCache.m_1_Name.text = ((FriendDT)UIValueCache.friendDTList [i]).strName.Replace ("#99", string.Empty);
				tGonghuiPrefCache.m_2_Att.text = string.Empty;
				tGonghuiPrefCache.m_3_Level.text = "等级:" + ((FriendDT)UIValueCache.friendDTList [i]).iLv.ToString ();
				tGonghuiPrefCache.m_4_Label.text = "会阶:" + GetMembersPost(((FriendDT)UIValueCache.friendDTList [i]).iUserId);

				//按钮逻辑&&UI显示
				tGonghuiPrefCache.AllClose ();
				// Admin is tested first. An admin gets only a kick button, and only on rows of
				// plain members. The creator gets role edit and kick on every row.
				if (isAdmin) {
					if (UnionPool.GetInstance ().f_CheckIsMember (((FriendDT)UIValueCache.friendDTList [i]).iUserId) == true) {
						tGonghuiPrefCache.IsAdmin (); //会员

						UIEventListener.Get (tGonghuiPrefCache.m_Kick.gameObject).onClick = 
							new UIEventListener.VoidDelegate (KickPlayer); //only kick
					}

				} else if (isCreater) {
					tGonghuiPrefCache.IsCreater ();

					UIEventListener.Get (tGonghuiPrefCache.m_Edit.gameObject).onClick = 
						new UIEventListener.VoidDelegate (f_WantToChangePowerID);

					UIEventListener.Get (tGonghuiPrefCache.m_Kick.gameObject).onClick = 
						new UIEventListener.VoidDelegate (KickPlayer);
				}

				// The player's own row is marked last, so its state is applied after the role
				// buttons above.
				if (((FriendDT)UIValueCache.friendDTList [i]).iUserId == StaticValue.m_PlayerDT.m_iUserId) {
					tGonghuiPrefCache.IsSelf ();
				}

				index += 1;
			}
		}
	}

	#region 业务
	public void f_WantToChangePowerID(GameObject obj){
		// The slot name holds the user ID written in Init_List.
		iFriendUserId = int.Parse(obj.transform.parent.name);
		// The dialog opens with the target's current role, so Real_EditPowerPlayer can tell
		// whether the choice changed.
		if (UnionPool.GetInstance().f_CheckIsAdmin(iFriendUserId) == true) {
			m_GonghuiChangePower.f_InitPower ((int)CH_Executive.Admin,
				new ShCallback.shCallbackParam (Callback_ChangePowerID));
		} else {
			m_GonghuiChangePower.f_InitPower ((int)CH_Executive.Member,
				new ShCallback.shCallbackParam (Callback_ChangePowerID));
		}
	}
	private void Callback_ChangePowerID(object data){
		m_iPowerID = (int)data;
	}

	/// <summary>
	/// Edits the power player. 权限变更
	/// </summary>
	public void Real_EditPowerPlayer(){

		m_GonghuiChangePower.gameObject.SetActive (false);

		// Picking the target's current role only closes the dialog.
		if (m_iPowerID == m_GonghuiChangePower.curPowerID)
			return;

		// Leadership transfer asks for confirmation first, since the two players' ranks are
		// swapped. The target's name is taken from the cached list for the prompt and the request.
		if (m_iPowerID == (int)CH_Executive.Creater) {
			m_strName = ((FriendDT)UIValueCache.friendDTList.
				Find(p=>((FriendDT)p).iUserId == iFriendUserId)).strName;
			string Tmpstr = string.Format ("确定要将{0}更改为会长吗?\n[FF6464](慎重选择!玩家会阶将对调!)", m_strName);

			SettingPanelMain.instance.f_Show2Confirm (Tmpstr,
				new UIEventListener.VoidDelegate (Real_ChangeCreater));
		} else if (m_iPowerID == (int)CH_Executive.Admin) {
			// Admin and member changes are sent at once, and Callback_ChangeListPlayer handles the
			// reply.
			SettingPanelMain.instance.f_ShowWaitHint ();
			
			UnionPool.GetInstance ().f_Add2Admin (iFriendUserId,
				new ccU3DEngine.ccCallback (Callback_ChangeListPlayer), null);
		}else if(m_iPowerID == (int)CH_Executive.Member){
			SettingPanelMain.instance.f_ShowWaitHint ();

			UnionPool.GetInstance ().f_Add2Member (iFriendUserId,
				new ccU3DEngine.ccCallback (Callback_ChangeListPlayer), null);
		}
	}
	private void Real_ChangeCreater(GameObject obj){

		SettingPanelMain.instance.f_ShowWaitHint ();

		UnionPool.GetInstance ().f_Add2Create (iFriendUserId, m_strName,
			new ccU3DEngine.ccCallback (Callback_ChangeCreater), null);
	}

	/// <summary>
	/// Kicks the player. 踢人
	/// </summary>
	/// <param name="obj">Object.</param>
	public void KickPlayer(GameObject obj){
		// Reads the target ID from the slot name and keeps it until the confirmation dialog calls
		// Real_KickPlayer.
		iFriendUserId = int.Parse(obj.transform.parent.name);

		SettingPanelMain.instance.f_Show2Confirm ("确定要踢出该玩家?", 
			new UIEventListener.VoidDelegate (Real_KickPlayer));
	}
	private void Real_KickPlayer(GameObject obj){
		SettingPanelMain.instance.f_ShowWaitHint ();

		UnionPool.GetInstance ().f_KickUser (iFriendUserId,new ccU3DEngine.ccCallback (Callback_ChangeListPlayer), null);
	}

	/// <summary>
	/// Uns the gonghui. 解散公会
	/// </summary>
	/// <param name="obj">Object.</param>
	public void f_UnCreateUnion(GameObject obj){
		SettingPanelMain.instance.f_Show2Confirm ("是否要解散公会？", new UIEventListener.VoidDelegate (Confirm_1_UnCreateUnion));
	}
	/// <summary>
	/// Dissolving needs two confirmations before the request is sent.
	/// </summary>
	private void Confirm_1_UnCreateUnion(GameObject obj){
		SettingPanelMain.instance.f_Show2Confirm ("[FF6464]再次确认是否要解散公会？", new UIEventListener.VoidDelegate (Real_UnCreateUnion));
	}
	private void Real_UnCreateUnion(GameObject obj){
		SettingPanelMain.instance.f_ShowWaitHint ();
		UnionPool.GetInstance ().f_UnCreateUnion (new ccCallback (Callback_UnCreateUnion));
	}
	private void Callback_UnCreateUnion(object data){
		int m_iTmpResult = (int)data;
		// Success only closes the wait hint. Any other code shows its localized text.
		if (m_iTmpResult == 0) {
			SettingPanelMain.instance.f_CloseWaitHint ();
		} else {
			SettingPanelMain.instance.f_ShowResult (LanguageManager.GetKey(((eMsgOperateResult)m_iTmpResult).ToString ()),
				null, "确定", false);
		}
	}
	#endregion

	#region 回调
	private void Callback_ChangeCreater(object data){
		int m_iTmpResult = (int)data;
		if (m_iTmpResult == 0) {
			// On success, the pool's current union is passed to GonghuiMain, which refreshes the
			// role buttons and opens the main page.
			SettingPanelMain.instance.gonghuiMain.f_OperateMyUnion(UnionPool.GetInstance().m_MyUnionDT);

			SettingPanelMain.instance.f_CloseWaitHint ();
		} else {
			SettingPanelMain.instance.f_ShowResult (LanguageManager.GetKey(((eMsgOperateResult)m_iTmpResult).ToString ()),
				null, "确定", false);
		}	
	}

	private void Callback_ChangeListPlayer(object data){
		int m_iTmpResult = (int)data;
		if (m_iTmpResult == 0) {
			// Success requests the member list again so changed roles and removed members appear.
			UnionPool.GetInstance ().f_GetMyUnionUserList (-99, new ccCallback (Callback_PlayerList), null);

			SettingPanelMain.instance.f_CloseWaitHint ();
		} else {
			SettingPanelMain.instance.f_ShowResult (LanguageManager.GetKey(((eMsgOperateResult)m_iTmpResult).ToString ()),
				null, "确定", false);
		}
	}
	#endregion

	protected override void Get(){
		base.Get ();
	}

	protected override void OnEnable(){
		// Requests the list only. Rows are drawn once Callback_PlayerList calls Get.
		UnionPool.GetInstance ().f_GetMyUnionUserList (-99, new ccU3DEngine.ccCallback (Callback_PlayerList), null);
	}
	protected override void OnDisable(){
		//unbind callback
		foreach (GameObject item in SettingPanelMain.instance.gonghuiMain.m_gonghuiItems) {
			tGonghuiPrefCache = item.GetComponent<GonghuiPrefCache> ();
			UIEventListener.Get (tGonghuiPrefCache.m_Battle.gameObject).onClick = null;

			if (tGonghuiPrefCache.m_Add.gameObject.activeSelf) {
				UIEventListener.Get (tGonghuiPrefCache.m_Add.gameObject).onClick = null;
			}
		}

		base.OnDisable ();
	}

	private void Callback_PlayerList(object data){
		if (data != null) {
			
			// Both buttons are hidden first and shown again only for the creator. The transfer
			// button gets no click handler here.
			m_DissolveBtn.gameObject.SetActive (false);
			m_TransferBtn.gameObject.SetActive (false);

			isCreater = UnionPool.GetInstance ().f_CheckIsCreate (StaticValue.m_PlayerDT.m_iUserId);
			isAdmin = UnionPool.GetInstance ().f_CheckIsAdmin (StaticValue.m_PlayerDT.m_iUserId);

			if (isCreater) {
				m_TransferBtn.gameObject.SetActive (true);
				m_DissolveBtn.gameObject.SetActive (true);
				UIEventListener.Get (m_DissolveBtn.gameObject).onClick = 
					new UIEventListener.VoidDelegate (f_UnCreateUnion);
			}

			// The entries are pool base objects; Init_List casts each one to FriendDT.
			UIValueCache.friendDTList = (List<ccU3DEngine.BasePoolDT>)data;
			Get ();
		} else {
			SettingPanelMain.instance.f_ShowResult ("获取数据列表失败！" , null, "确定", false);
		}
	}
}
