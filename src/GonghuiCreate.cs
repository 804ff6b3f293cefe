/*
 * Drives the guild-creation screen. On enable it fills the icon grid from an atlas and wires each
 * icon to a selection handler. The name-entry group opens only after a level and diamond check.
 * Confirming sends the name and chosen icon ID to UnionPool; on a zero result the returned union
 * goes to GonghuiMain, which opens the main page. Disabling resets the icon choice to 0 and hides
 * the selection mark.
 */
using UnityEngine;

public class GonghuiCreate : MonoBehaviour {

	public UIAtlas m_Atlas;
	public UISprite m_SelMark;
	public UISprite[] headIconList;
	public UIScrollView m_UIScrollView;

	public GameObject m_CreateInputGRP;
	public UIInput m_Input;

	public UISprite m_BtnSprite;

	/// <summary>
	/// Set from the clicked icon's name. It stays 0 when the player confirms without picking an
	/// icon.
	/// </summary>
	private int iIconID = 0;
	private string unionName = string.Empty;

	/// <summary>
	/// 选择公会图标
	/// </summary>
	/// <param name="obj">Object.</param>
	private void f_SelGonghuiIcon(GameObject obj){
		// GetIconList sets the icon's name to its sprite name, so sprite names must be numeric or
		// int.Parse throws FormatException.
		iIconID = int.Parse (obj.name);
		// The mark is reparented under the clicked icon and centred on it, so it follows that icon
		// inside the scroll view.
		m_SelMark.transform.parent = obj.transform;
		m_SelMark.transform.localPosition = Vector3.zero;
		m_SelMark.gameObject.SetActive (true);
	}

	/// <summary>
	/// 创建公会
	/// </summary>
	public void f_CreateUnion(){
		if (!GloData.m_bDebug) {
			// Outside debug mode, creation is blocked when the level is below 20 or diamonds are
			// below 2000; for example, level 25 with 1500 diamonds is refused.
			if (StaticValue.m_PlayerDT.m_iLv < 20 || 
				StaticValue.m_PlayerDT.m_iMoneyDiamond < 2000) {
				SettingPanelMain.instance.f_ShowResult ("创建公会条件不足!\n" +
				"[FF6400](玩家等级不足20或钻石币不足2000)", null, "确定", false);
				return;
			}
		}

		m_CreateInputGRP.SetActive (true);
	}
	public void f_CloseCreateUnion(){
		m_Input.value = string.Empty;
		m_CreateInputGRP.SetActive (false);
	}

	public void f_ConfirmCreateUnion(){
		if (string.IsNullOrEmpty (m_Input.value)) {
			return;
		}
		// Copied before f_CloseCreateUnion runs, because that call empties the input.
		unionName = m_Input.value;

		f_CloseCreateUnion ();
		SettingPanelMain.instance.f_ShowWaitHint ();

		UnionPool.GetInstance ().f_CreateUnion (unionName, iIconID, 
			new ccU3DEngine.ccCallback (Callback_CreateUnion), null);
	}
	private void Callback_CreateUnion(object data){
		UnionDT tUnionDT = (UnionDT)data;
		if (tUnionDT != null) {
			// Zero means success. Any other value is cast to eMsgOperateResult, and its name is
			// used as a language key.
			if (tUnionDT.m_iTmpResult == 0) {
				SettingPanelMain.instance.gonghuiMain.f_OperateMyUnion (tUnionDT);
				SettingPanelMain.instance.f_ShowResult ("创建公会成功!", null, "确定", false);
			} else {
				SettingPanelMain.instance.f_ShowResult (LanguageManager.
					GetKey ( ((eMsgOperateResult) tUnionDT.m_iTmpResult).ToString () ), null, "确定", false);
			}
		} else {
			SettingPanelMain.instance.f_ShowResult ("创建公会失败!", null, "确定", false);
		}
	}

	private void GetIconList(){
		// When no icons are assigned in the inspector, they are collected from the scroll view's
		// child sprites.
		if (headIconList == null || headIconList.Length == 0) {
			headIconList = m_UIScrollView.GetComponentsInChildren<UISprite> ();
		}

		// Each branch loops over the shorter collection so neither index runs past its end. With
		// 12 sprites and 8 icons, icons 0–7 get sprites 0–7; with 5 sprites and 8 icons, only
		// icons 0–4 change.
		if (m_Atlas.spriteList.Count < headIconList.Length) {
			int index = 0;
			foreach (UISpriteData uis in m_Atlas.spriteList) {
				headIconList [index].atlas = m_Atlas;
				headIconList [index].spriteName = uis.name;
				headIconList [index].name = uis.name;
				UIEventListener.Get (headIconList [index].gameObject).onClick = 
					new UIEventListener.VoidDelegate (f_SelGonghuiIcon);
				index += 1;	//集合内循环次数
			}
		} else {
			int index = 0;
			foreach (UISprite uis in headIconList) {
				uis.atlas = m_Atlas;
				uis.spriteName = m_Atlas.spriteList[index].name;
				uis.name = m_Atlas.spriteList[index].name;
				UIEventListener.Get (uis.gameObject).onClick = 
					new UIEventListener.VoidDelegate (f_SelGonghuiIcon);
				index += 1;	//集合内循环次数
			}
		}
	}

	void OnEnable(){
		GetIconList ();
		UITools.SetOrCancleHighlight (m_BtnSprite, true);

	}
	void OnDisable(){
		iIconID = 0;
		m_SelMark.gameObject.SetActive (false);
		UITools.SetOrCancleHighlight (m_BtnSprite, false);
	}
}
