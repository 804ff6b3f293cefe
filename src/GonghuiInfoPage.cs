/*
 * Shows the player's cached union: name, level, experience and member count against the level's
 * limits, and the notice. It also lets the notice be edited. Submitting sends the text to
 * UnionPool, and on a zero result the labels are redrawn from UIValueCache.myUnionDT.
 */
using UnityEngine;
using ccU3DEngine;

public class GonghuiInfoPage : MonoBehaviour {

	public UILabel m_GonghuiName;
	public UILabel m_GonghuiLv;
	public UILabel m_GonghuiAtt;
	public UILabel m_GonghuiExp;
	public UILabel m_GonghuiPlayerCount;
	public UILabel m_GonghuiNotice;
	public BoxCollider m_BC;
	public GameObject m_InputGRP;
	public UIInput m_Input;

	public void f_Open(){
		Update_Info ();
	}
	private void Update_Info(){
		m_GonghuiName.text = UIValueCache.myUnionDT.strName;

		m_GonghuiLv.text = "等级:" + UIValueCache.myUnionDT.iLv;
		m_GonghuiAtt.text = "战斗力:" + 88888;
		// Both denominators come from the union's level data, so a label reads, for example,
		// 120/500.
		m_GonghuiExp.text = "经验:" + UIValueCache.myUnionDT.iExp +"/"+ UIValueCache.myUnionDT.m_GuildLvDT.GuildEXP;
		m_GonghuiPlayerCount.text = "成员:" + UIValueCache.myUnionDT.iUserCount +"/"+ UIValueCache.myUnionDT.m_GuildLvDT.GuildMember;
		m_GonghuiNotice.text = UIValueCache.myUnionDT.strReadme;

	}
	public void f_EditNotice(){
		m_InputGRP.SetActive (true);
	}
	public void f_SubmitNotice(){
		if (string.IsNullOrEmpty (m_Input.value)) {
			return;
		}

		SettingPanelMain.instance.f_ShowWaitHint ();

		UnionPool.GetInstance ().f_NoticeUnion ((int)UIValueCache.myUnionDT.iId, m_Input.value,
			new ccU3DEngine.ccCallback (Callback_SubmitNotic), null);
	}
	private void Callback_SubmitNotic(object data){
		int m_iTmpResult = (int)data;

		// Zero is success: labels are refreshed from the cache and the wait hint is closed.
		if (m_iTmpResult == 0) {
			Update_Info ();
			SettingPanelMain.instance.f_CloseWaitHint ();
		} else {
			// Shows the raw enum name rather than a LanguageManager text.
			SettingPanelMain.instance.f_ShowResult (((eMsgOperateResult)m_iTmpResult).ToString (),
				null, "确定", false);
		}
	}
	public void f_CancleNotice(){
		m_Input.value = string.Empty;
		m_InputGRP.SetActive (false);
	}

	void OnEnable(){
		f_Open ();
		// The collider is enabled only for plain members, that is, when the player is neither
		// creator nor admin.
		m_BC.enabled = false;
		if (SettingPanelMain.instance.gonghuiMain.CheckIsMember () == true) {
			m_BC.enabled = true;
		}

	}
}
