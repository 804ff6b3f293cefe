/*
 * Turns a FriendDT into a friend list row with leader head icon, display name, level and
 * friendliness, and wires click and press callbacks; f_Reset unwires them and hides the row.
 */
using UnityEngine;
public class FriendPrefCache : PrefCacheBase
{    
	public UILabel m_FriendName;
    public UILabel m_Friendly;
	public UILabel m_FriendLevel;
	
	public UISprite m_FriendHeadIcon;
    private FriendDT _FriendDT;
    public override void f_Init(object temp, UIEventListener.VoidDelegate onClickFunc1, UIEventListener.BoolDelegate onDragFunc)
	{
        this._FriendDT = (FriendDT)temp;
		this.gameObject.SetActive(true);
		// The callbacks receive this GameObject, so its name is the per-row user id they can see.
		this.gameObject.name = this._FriendDT.iUserId.ToString();
		
        GameNpcDT tempNpcDT =
            glo_Main.GetInstance().m_SC_Pool.m_NpcSC.f_Get(_FriendDT.iTeamLeaderNpcId);
		this.m_FriendHeadIcon.atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get( tempNpcDT.iNpcIcon );
		this.m_FriendHeadIcon.spriteName = tempNpcDT.iNpcIcon.ToString();
        // A name with '@' shows only its second piece: "a@Bob" shows "Bob", "a@b@c" shows "b"; a
        // name without '@' is shown whole.
        string[] nameTmpArray = _FriendDT.strName.Split('@');
        if (nameTmpArray.Length > 1)
        {
            this.m_FriendName.text = nameTmpArray[1];
        }
        else
        {
            this.m_FriendName.text = _FriendDT.strName;
        }
		this.m_FriendLevel.text = string.Format("等级：{0}",_FriendDT.iLv);
        // The friendliness text is fixed at 0 for every friend.
        this.m_Friendly.text = string.Format("友好度：0");

        UIEventListener.Get(this.gameObject).onClick = onClickFunc1;
        UIEventListener.Get(this.gameObject).onPress = onDragFunc;
	}

	public override void f_Reset()
	{
        UIEventListener.Get(this.gameObject).onClick = null;
        UIEventListener.Get(this.gameObject).onPress = null;
		this.gameObject.SetActive(false);
	}
}
