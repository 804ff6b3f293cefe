/*
 * Shows the alchemy diamond cost, remaining daily uses and gold per use from player data. While
 * shown, it sets the global open-panel flag. AddCoin exposes the gold amount last displayed.
 */
using UnityEngine;

public class LianjinView : MonoBehaviour
{
	public GameObject m_Grp;
	
	public UILabel m_CountLabel;
	
	public UILabel m_NeedDiamondLabel;
	
	public UILabel m_AddCoinLabel;
	
	private int _iAddCoin;
	public int AddCoin
	{
		get{return _iAddCoin;}
	}
	
	public void f_Open()
	{
		StaticValue.m_isOpenUIPanel = true;
		m_Grp.SetActive(true);
	}
	
	public void f_Close()
	{
		StaticValue.m_isOpenUIPanel = false;
		m_Grp.SetActive(false);
	}
	
	public void f_MsgUpdate(object data)
	{
		Update_View();
	}
	
	private void Update_View()
	{
	    // This uses the same stepped formula as the panel, with the shown cost capped at 50. The
	    // cap is first reached at 44 uses: 5 + 5 * 9 = 50.
	    int iNeedDiamond = 5+5*((StaticValue.m_PlayerDT.m_iGoldTimes+1)/5);
	    if(iNeedDiamond > 50)
	    {
	        iNeedDiamond = 50;
	    }
		m_NeedDiamondLabel.text = iNeedDiamond.ToString();
		int buyCoinLimit = StaticValue.m_PlayerDT.m_VipLvDT.BuyColdLimit;
		// Shows the limit minus uses over the limit, so 3 uses of 10 reads 7/10.
		m_CountLabel.text = "今日可炼金次数:"+(buyCoinLimit -StaticValue.m_PlayerDT.m_iGoldTimes )+"/"+buyCoinLimit;
		_iAddCoin = StaticValue.m_PlayerDT.m_nCanGainGold;
		m_AddCoinLabel.text = _iAddCoin.ToString();
	}
}
