/*
 * Shows the player's friends six per page: Update_List copies StaticValue.m_FriendPool into a
 * local list, works out the page count and fills the cached prefab cells, and a cell click asks
 * the server for that friend's details. It also runs a search by user id. The player's own id is
 * rejected, an id already in the list opens from local data, and any other id is looked up on the
 * server. Both the detail and search results open through SettingPanelMain's friend detail view.
 * f_Open highlights the tab and rebuilds the list, and f_Close returns to the first page and
 * releases the base behaviour.
 */
using System.Collections.Generic;
using UnityEngine;
using ccU3DEngine;


public class FriendPanel : UIDragMainV2
{
    public UILabel m_FriendCount;

    public UIInput m_Input;

    public GameObject m_SearchPanel;

    public UISprite m_BtnSprite;

	GameObject _Temp;
	int iFriendUserId;
	int m_UID;

	/// <summary>
	/// Rebuilt from the friend pool on every Update_List and scanned by CheckIsFriend, so it must
	/// be filled before a search runs.
	/// </summary>
	List<FriendDT> _FriendDTList;

    protected override int iPageNum
    {
        get
        {
            return 6;
        }
    }

    protected override float XPos
    {
        get
        {
            return 197.5f;
        }
    }

    protected void OpenFriendDetail(GameObject obj)
    {
		// The clicked cell's GameObject name holds the pool id, so int.Parse turns it back into
		// the key for f_Get.
		int id = int.Parse(obj.name);
		FriendDT _FriendDT = StaticValue.m_FriendPool.f_Get (id);
		SettingPanelMain.instance.f_ShowWaitHint ();
		GameSocket.GetInstance ().f_LookFriendInfor (_FriendDT.iUserId, new ccU3DEngine.ccCallback (Callback_Detail), this);
    }

	void Callback_Detail(object data)
	{		
		SettingPanelMain.instance.f_CloseWaitHint ();
		FriendDT _FriendDT = (FriendDT)data;
		SettingPanelMain.instance.m_FriendMain.f_OpenFriendDetail (_FriendDT, false);
	}
	#region implemented abstract members of UIDragMainV2

	protected override void Create_List ()
	{
		int ipref = 0;
		// The loop starts at the page's first index and fills caches from slot 0. With 13 friends
		// on page 1, indexes 6 to 11 fill slots 0 to 5; on page 2 only index 12 fills slot 0.
		for (int i=iPage * iPageNum; i<_FriendDTList.Count; i ++) {
			if( i >= iPage * iPageNum && i < (iPage + 1) * iPageNum){
				m_PrefCaches[ipref].f_Init(_FriendDTList[i], new UIEventListener.VoidDelegate(OpenFriendDetail), OnDragToChangePage);
				ipref ++;
			}
		}
		// Runs the animation callback assigned in Awake, so Awake must have run before the first
		// Create_List.
		m_shAnimCallBackParam(m_PrefCaches, true, XPos);
	}

	protected virtual void Callback_FriendAdd(object data)
	{		
		string str = "添加好友成功!";
		_Temp.SetActive (false);
		UIEventListener.Get (_Temp).onClick = null;
		SettingPanelMain.instance.f_ShowResult (str, null, "确定", false);
	}

	public void f_UpdateList()
	{
		Update_List ();
	}

	protected override void Update_List ()
	{		
		List<BasePoolDT> _tempList = new List<BasePoolDT>();
		_tempList = StaticValue.m_FriendPool.f_GetALL ();

		if (_FriendDTList == null) {
			_FriendDTList = new List<FriendDT>();
		}
		_FriendDTList.Clear ();

		for (int i=0; i<_tempList.Count; i++) {
			_FriendDTList.Add ((FriendDT)_tempList[i]);
		}

		f_ResetPrefCaches ();
		
		// Rounds up: 13 friends give 13 / 6 = 2, plus one for the remainder, so 3 pages.
		iPageMax = _FriendDTList.Count / iPageNum;
		if (_FriendDTList.Count % iPageNum != 0) {
			iPageMax++;
		}

        ///更新现有的好友数量
		m_FriendCount.text = _FriendDTList.Count + "/50";
		// Arrow state is checked only after iPageMax has been recomputed for the new list.
		f_CheckArrowState ();
		Create_List ();
	}
	#endregion

	public void f_SearchFriend()
	{
		m_SearchPanel.SetActive (true);
		m_Input.value = string.Empty;
	}

    /// <summary>
    /// 根据Uid查找好友
    /// </summary>
	public void f_ConfirmAddFriend()
	{
		// Empty input does nothing. The player's own id clears the field and shows a notice
		// without sending any request.
		if (!string.IsNullOrEmpty (m_Input.value)) {
			m_UID = int.Parse(m_Input.value);
			if(m_UID == StaticValue.m_PlayerDT.m_iUserId){               //查询自己
				m_Input.value = string.Empty;
				string _tempStr = "不能查询自己";
                SettingPanelMain.instance.ShowTextAnim_ResultInfo(_tempStr, 35);
				return;
			}
			// CheckIsFriend opens an existing friend's details straight from the local list, so no
			// server request is made for them.
			if(!CheckIsFriend(m_UID))
			{
				SettingPanelMain.instance.f_ShowWaitHint ();
				GameSocket.GetInstance ().f_FindFriend (m_UID, new ccCallback(Callback_SearchFriend), this);
			}
		}
	}

	bool CheckIsFriend(int iUserID)
	{
		foreach(FriendDT item in _FriendDTList){
			if(item.iUserId == iUserID){
				Callback_SearchFriend(item);
				return true;
			}
		}
		return false;
	}


	void Callback_SearchFriend(object data)
	{
		FriendDT _FriendDT = (FriendDT)data;
		SettingPanelMain.instance.f_CloseWaitHint ();
		// A null result leaves the search panel open so another id can be typed. A found user
		// hides it and opens details with true, where the cell-click path passes false.
		if(_FriendDT == null){
			SettingPanelMain.instance.f_ShowResult ("无法查找此ID", null, "确定", false);
			return ;
		}
		m_SearchPanel.SetActive (false);
		SettingPanelMain.instance.m_FriendMain.f_OpenFriendDetail (_FriendDT,true);
	}

	public void f_Open()
	{
		UITools.SetOrCancleHighlight (m_BtnSprite, true);
		InitBehaviour ();
		Update_List ();
	}

	public void f_Close()
	{
		UITools.SetOrCancleHighlight (m_BtnSprite, false);
		// The page is reset so the next f_Open starts on the first page.
		iPage = 0;
		f_ResetPrefCaches ();
		ReleaseBehaviour ();
	}

	void Awake()
	{
		m_shAnimCallBackParam = SettingPanelMain.instance.m_UIAnimationTools.f_Anim_Two;

	}
}
