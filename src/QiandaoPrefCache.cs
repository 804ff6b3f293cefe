/*
 * Renders one day of the sign-in calendar from a SignInDT: reward icon and count, a signed mark
 * with faded icon for days already taken, and a hint on the current day. f_Reset clears the item
 * and closes that hint for the stored day.
 */
using UnityEngine;
public class QiandaoPrefCache: PrefCacheBase
{
	public UISprite m_ItemIcon;
	public UILabel  m_CountLabel;
	public UISprite  m_Yes;
	private SignInDT _SignInDT;
    public  SignInDT SignInDT
    {
        get
        {
            return this._SignInDT;
        }
    }
    /// <summary>
    /// Kept after f_Init because f_Reset compares against it after the row is cleared.
    /// </summary>
    private int signInId;
	
	
	public override void f_Init(object temp, UIEventListener.VoidDelegate onClickFunc)
	{
		this._SignInDT = (SignInDT)temp;
        signInId = _SignInDT.Id;
		this.gameObject.SetActive(true);
	    
        // Rewards is "goodsId;count"; only the first pair is shown.
        int[] tempArray = ccMath.f_String2ArrayInt(this._SignInDT.Rewards, ";");		
        GoodDT tempGoodDT =
            glo_Main.GetInstance().m_SC_Pool.m_GoodsSC.f_Get(tempArray[0]);
		this.m_ItemIcon.atlas = glo_Main.GetInstance().m_SC_Pool.m_PngAtlasSC.f_Get( int.Parse(tempGoodDT.ItemIcon));
		this.m_ItemIcon.spriteName = tempGoodDT.ItemIcon;
        this.m_CountLabel.text = tempArray[1].ToString();

        m_ItemIcon.alpha = 1;
        m_Yes.alpha = 0;

        // Above 100000 every day up to index minus 100000 is marked, e.g. 100003 marks days 1–3;
        // otherwise days below the index are marked and the day equal to it gets the hint, e.g.
        // index 4 marks 1–3 and hints on 4.
        if (StaticValue.m_PlayerDT.m_iSignIndex > 100000)
        {
            //补签的ID-100000, 是小于普通签到的ID的
            if (StaticValue.m_PlayerDT.m_iSignIndex - 100000 >= this._SignInDT.Id)
            {
                m_Yes.alpha = 1;
                m_ItemIcon.alpha = 0.5f;
            }
        }
        else
        {
            if (StaticValue.m_PlayerDT.m_iSignIndex > this._SignInDT.Id)
            {
                m_Yes.alpha = 1;
                m_ItemIcon.alpha = 0.5f;
            }

            if (StaticValue.m_PlayerDT.m_iSignIndex == this._SignInDT.Id)
            {
                GameGloHintDT tempghdt = 
                    new GameGloHintDT(UIHintMsgType.HintSub, new Vector3(30, 30, 0), this.m_ItemIcon);
                glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_MSGHINT_OPEN
                , tempghdt);


            }
        }
        
		// The row name is the reward's goods id, not the sign-in day id.
		this.gameObject.name = tempGoodDT.Id.ToString();

        UIEventListener.Get(this.gameObject).onClick = onClickFunc;
	}
	
	public override void f_Reset()
	{


        this.m_ItemIcon.atlas = null;
        this.m_CountLabel.text = string.Empty;
        this.m_Yes.alpha = 0f;
        UIEventListener.Get(this.gameObject).onClick = null;
        this.gameObject.name = "0";
        
        this.gameObject.SetActive(false);

        // The close message is sent only when m_iSignIndex minus 100000 equals the stored day,
        // e.g. 100004 for day 4.
        if (StaticValue.m_PlayerDT.m_iSignIndex-100000 == this.signInId)
        {
            GameGloHintDT tempghdt =
                new GameGloHintDT(UIHintMsgType.HintSub, new Vector3(30, 30, 0), this.m_ItemIcon);
            glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(UIMessageDef.GLO_UI_MSGHINT_CLOSE
            , tempghdt);
        }

        this.signInId = 0;
	}
}
