/*
 * Turns a MsgDT into a mail list row: a relative send-time text, sender head icon, title and read
 * mark, with click and press callbacks on the row. f_Reset hides the mark, drops both callbacks
 * and deactivates the row so the pool can hand it out again.
 */
using System;


using UnityEngine;
public class EmailPrefCache : PrefCacheBase
{
	public UILabel m_EmailName;
	public UILabel m_EmailTimeLabel;
    public UISprite m_EmailHeadIcon;
    public GameObject m_ReadMark;
	
	private MsgDT _MsgDT;

    public override void f_Init (object  temp, UIEventListener.VoidDelegate onClickFunc,UIEventListener.BoolDelegate onDragFunc)
	{
		this._MsgDT = (MsgDT)temp;
		this.gameObject.name = this._MsgDT.Id.ToString();
        // iSendTime is Unix seconds, converted to local time so it can be subtracted from
        // DateTime.Now.
        DateTime dt = 
            new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds((double)_MsgDT.iSendTime).ToLocalTime();
        TimeSpan ts = DateTime.Now - dt;
        string time = string.Empty;
        // Only the largest whole unit is shown: e.g. 2 hours 5 minutes gives hours text, 3 days 4
        // hours gives days text, and anything under a minute still reads as one minute.
        if (ts.Days == 0)
        {
            if (ts.Hours == 0)
            {
                if (ts.Minutes == 0)
                {
                    time = "1分钟前";
                }
                else
                {
                    time = ts.Minutes + "分钟前";
                }
                
            }
            else
            {
                time = ts.Hours+"小时前";
            }
            
        }
        else
        {
            time = ts.Days+"天前";
        }
		this.m_EmailTimeLabel.text = time;

        // Rows from user id 999 keep whatever head icon the sprite already had; all others take
        // the icon of their team leader NPC.
        if (this._MsgDT.m_iUserId == 999)
        {

        }
        else
        {

            GameNpcDT tempNpcDT =
            glo_Main.GetInstance().m_SC_Pool.m_NpcSC.f_Get(_MsgDT.iTeamLeaderNpcId);
            this.m_EmailHeadIcon.atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get(tempNpcDT.iNpcIcon);
            this.m_EmailHeadIcon.spriteName = tempNpcDT.iNpcIcon.ToString();            

        }
        this.m_EmailName.text = _MsgDT.strTitle;

        UIEventListener.Get(this.gameObject).onClick = onClickFunc;
        UIEventListener.Get(this.gameObject).onPress = onDragFunc;
        // Only iIsRead 2 turns the mark on; f_Reset turns it off, so other values leave a reused
        // row unmarked.
        if (_MsgDT.iIsRead == 2)
        {
            m_ReadMark.SetActive(true);
        }
        this.gameObject.SetActive(true);
    }

    public override void f_Reset()
    {
        m_ReadMark.SetActive(false);
        UIEventListener.Get(this.gameObject).onClick = null;
        UIEventListener.Get(this.gameObject).onPress = null;
        this.gameObject.SetActive(false);
    }
}
