/*
 * Hosts the guild screens. Each f_Open method stores an index into m_gonghuiPanelAll and shows
 * only that panel, turning the shared scroll view on for the list-style panels. Opening clears all
 * panels and the cached union, then reads UnionPool's current union to show button group 0 when
 * there is no union or group 1 when there is one. The member-control button appears only for a
 * creator or admin. It also owns the item slots that the list screens fill and reset.
 */
using UnityEngine;

public class GonghuiMain : AllPanelMain {
	public GameObject[] m_gonghuiPanelAll;
	public GameObject[] m_gonghuiItems;

	public GameObject[] m_BtnGRP;
	public GameObject m_BtnPlayerControl;

	public UIScrollView tUIScrollView;

	/// <summary>
	/// -1 means no panel is selected; ResetUI restores it.
	/// </summary>
	private int curPanel = -1;

	/// <summary>
	/// 公会列表
	/// </summary>
	public void f_OpenGonghuiList(){
		curPanel = 0;
		ChangeGonghuiPanel (curPanel);
	}

	public void f_OpenCreate(){
		curPanel = 1;
		ChangeGonghuiPanel (curPanel);
	}
	public void f_OpenMainPage(){
		curPanel = 2;
		ChangeGonghuiPanel (curPanel);
	}

	public void f_OpenPlayerList(){
		curPanel = 3;
		ChangeGonghuiPanel (curPanel);
	}
	public void f_OpenGonghuiBattle(){
		curPanel = 4;
		ChangeGonghuiPanel (curPanel);
	}

	public void f_OpenPlayerControl(){
		curPanel = 5;
		ChangeGonghuiPanel (curPanel);
	}

	private void ChangeGonghuiPanel(int index){
		// Indexes 0, 3 and 5 are the guild list, member list and member control screens, which
		// draw into the scroll view's items.
		if (index == 0 || index == 3 || index == 5) {
			tUIScrollView.gameObject.SetActive (true);
		} else {
			tUIScrollView.gameObject.SetActive (false);
		}

		foreach (GameObject item in m_gonghuiPanelAll) {
			item.SetActive (false);
		}

		// An index outside the array leaves every panel hidden.
		for (int i = 0; i < m_gonghuiPanelAll.Length; i++) {
			if (i == index) {
				m_gonghuiPanelAll [index].SetActive (true);
				break;
			}
		}
	}

	public void ResetGonghuiItems(){
		foreach (GameObject item in m_gonghuiItems) {
			item.SetActive (false);
		}
	}

	public void Callback_Battle (object data) {
		int i=(int)data;
	}

	/// <summary>
	/// Check this instance is member.
	/// </summary>
	/// <returns><c>true</c>, 普通会员, <c>false</c>, 会长/管理员.</returns>
	public bool CheckIsMember(){
		if (UnionPool.GetInstance().f_CheckIsCreate (StaticValue.m_PlayerDT.m_iUserId) == true || 
			UnionPool.GetInstance().f_CheckIsAdmin (StaticValue.m_PlayerDT.m_iUserId) == true) 
		{
			// Returns true only when the player is neither creator nor admin.
			return false;
		}

		return true;
	}

	private void Callback_GetMyUnion(object data){
		UIValueCache.myUnionDT = (UnionDT)data;
		if (UIValueCache.myUnionDT == null) {
			m_BtnGRP [0].SetActive (true);
		} else {
			m_BtnGRP [1].SetActive (true);
			// The control button is shown only when CheckIsMember is false.
			m_BtnPlayerControl.SetActive (!CheckIsMember ());
		}

		SettingPanelMain.instance.f_CloseWaitHint ();
	}
	public void f_OperateMyUnion(UnionDT data){
		UIValueCache.myUnionDT = data;
		if (UIValueCache.myUnionDT == null) {
			m_BtnGRP [0].SetActive (true);
		} else {
			m_BtnGRP [1].SetActive (true);
			m_BtnPlayerControl.SetActive (!CheckIsMember ());
		}

		// Called after creating a union or transferring leadership, so it also switches to the
		// main page.
		f_OpenMainPage ();
		SettingPanelMain.instance.f_CloseWaitHint ();
	}

	public override void f_OpenPanel(){
		isOpen = true;
		//按我的公会显示按钮 (没有公会: 列表与创建; 成员: 公会的页面; 会长/管理: 管理)
		ResetUI ();
		Callback_GetMyUnion (UnionPool.GetInstance ().m_MyUnionDT);
		this.gameObject.SetActive (true);
		UITools.f_CheckButtonLock(190014,null,true);
	}
	public override void f_ClosePanel(){
		isOpen = false;
		this.gameObject.SetActive (false);
	}

	private void ResetUI(){
		foreach (GameObject item in m_gonghuiPanelAll) {
			item.SetActive (false);
		}
		curPanel = -1;
		UIValueCache.myUnionDT = null;

		m_BtnGRP [0].SetActive (false);
		m_BtnGRP [1].SetActive (false);
	}
}
