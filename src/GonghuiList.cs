/*
 * Lists guilds page by page in the shared item slots owned by GonghuiMain, and lets the player
 * apply to one or search by numeric ID. Enabling requests the list from UnionPool with -99 in
 * place of an ID. The callback stores the result in UIValueCache.unionDTList and calls Get, and
 * Init_List fills the slots from that cache. Disabling unbinds the slot buttons, because the same
 * slots are reused by the other guild list screens.
 */
using UnityEngine;
using System.Collections.Generic;
using ccU3DEngine;

public class GonghuiList : GonghuiAbstractClass {

	public GameObject m_FindUnionGRP;
	public UIInput m_Input;

	protected override void Gonghui_Click(GameObject obj){
	}

	protected override void Init_List(){
		SettingPanelMain.instance.gonghuiMain.ResetGonghuiItems ();

		// The page count rounds up: 23 unions with iPageNum 10 give 2, and the remainder makes it
		// 3.
		iPageMax = UIValueCache.unionDTList.Count / iPageNum;
		if (UIValueCache.unionDTList.Count % iPageNum != 0) {
			iPageMax = iPageMax + 1;
		}

		int index = 0;
		// The loop starts at the current page's first entry, and the inner test fills at most
		// iPageNum slots. On page 1 of 23 entries, entries 10–19 go to slots 0–9.
		for (int i = iPage * iPageNum; i < UIValueCache.unionDTList.Count; i++) {
			if (i >= iPage * iPageNum && i < (iPage + 1) * iPageNum) {
				SettingPanelMain.instance.gonghuiMain.m_gonghuiItems [index].SetActive (true);

				tGonghuiPrefCache = SettingPanelMain.instance.gonghuiMain.m_gonghuiItems [index].GetComponent<GonghuiPrefCache> ();
				// The slot's name carries the union ID, which AddUnion reads back through the
				// button's parent.
				tGonghuiPrefCache.name = UIValueCache.unionDTList[i].iId.ToString ();

				//ui显示
				tGonghuiPrefCache.m_1_Name.text = UIValueCache.unionDTList[i].strName.Replace ("#99", string.Empty);
				tGonghuiPrefCache.m_2_Att.text = string.Empty;
				tGonghuiPrefCache.m_3_Level.text = "等级:" + UIValueCache.unionDTList[i].iLv.ToString ();
				tGonghuiPrefCache.m_4_Label.text = "人数:" + UIValueCache.unionDTList[i].iUserCount;

				//按钮逻辑
				tGonghuiPrefCache.IsGonghui ();
				UIEventListener.Get (tGonghuiPrefCache.m_Add.gameObject).onClick = 
					new UIEventListener.VoidDelegate (AddUnion);

				index += 1;
			}
		}
	}

	private void AddUnion(GameObject obj){
		// Relies on the add button being a direct child of the slot named in Init_List.
		iBattleUserId = int.Parse (obj.transform.parent.name);

		SettingPanelMain.instance.f_Show2Confirm ("确定要加入此公会吗?" , 
			new UIEventListener.VoidDelegate (Confirm_AddUnion));
	}
	private void Confirm_AddUnion(GameObject obj){

		// The notice is shown before the request is sent. The request passes no callback, so its
		// outcome is not shown here.
		SettingPanelMain.instance.f_ShowResult ("加入公会申请已发送，等待管理人员审核!" , null,
			"确定", false);

		UnionPool.GetInstance().f_MyRequestJionUnion (iBattleUserId, null,null);
	}

	private void f_OpenFindUnion(){
		m_Input.value = string.Empty;
		m_FindUnionGRP.SetActive (true);
	}
	public void f_Confirm_FindUnion(){
		if (string.IsNullOrEmpty (m_Input.value)) {
			return;
		}

		// Non-numeric input makes int.Parse throw FormatException.
		int unionID = int.Parse (m_Input.value);

		SettingPanelMain.instance.f_ShowWaitHint ();
		m_FindUnionGRP.SetActive (false);

		UnionPool.GetInstance ().f_FindUnion (unionID, new ccU3DEngine.ccCallback (Callback_GonghuiList), null);
	}

	protected override void Get(){
		base.Get ();
	}
	protected override void OnEnable(){
		
		InitBehaviour ();
		SettingPanelMain.instance.f_ShowWaitHint ();

		//获取列表
		UnionPool.GetInstance().f_FindUnion (-99, new ccU3DEngine.ccCallback (Callback_GonghuiList), null);
	}
	protected override void OnDisable(){
		
		foreach (GameObject item in SettingPanelMain.instance.gonghuiMain.m_gonghuiItems) {
			tGonghuiPrefCache = item.GetComponent<GonghuiPrefCache> ();
			UIEventListener.Get (tGonghuiPrefCache.m_Battle.gameObject).onClick = null;

			if (tGonghuiPrefCache.m_Add.gameObject.activeSelf) {
				UIEventListener.Get (tGonghuiPrefCache.m_Add.gameObject).onClick = null;
			}
		}

		base.OnDisable ();
	}

	private void Callback_GonghuiList(object data){
		// An empty list is treated as a failure and leaves the cache unchanged.
		if (((List<UnionDT>)data).Count != 0) {
			SettingPanelMain.instance.f_CloseWaitHint ();

			//获取列表数据
			List<UnionDT> tList2 = new List<UnionDT>();
			// Copied into a new list so the cache does not hold the same instance passed to the
			// callback.
			tList2.AddRange((List<UnionDT>)data);

			UIValueCache.unionDTList = tList2;
			Get ();
		} else {
			SettingPanelMain.instance.f_ShowResult ("获取数据列表失败！" , null, "确定", false);
		}
	}
}
