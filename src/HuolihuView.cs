/*
 * Redraws the energy purchase panel from player data: the diamond price, the remaining daily
 * count, and a warning when another 100 energy would exceed the maximum.
 */
using UnityEngine;

public class HuolihuView : MonoBehaviour
{
    public GameObject m_Grp;
	public UILabel m_CountLabel;
	public UILabel m_NeedDiamondLabel;
	public UILabel m_WarningLabel;
	public void f_Open()
	{
		m_Grp.SetActive(true);
	}
	
	public void f_Close()
	{
	
		m_Grp.SetActive(false);
	}
	public void f_MsgUpdate(object data)
	{
		Update_View ();
	}
	void Update_View(){
		int need=5+5*((StaticValue.m_PlayerDT.m_iEnergyTimes+1)/3);
		// This uses the panel's formula but caps the shown price at 20, which is reached at 8
		// prior purchases (9/3 = 3, so 5 + 15).
		if(need>20){
			need=20;
		}
		m_NeedDiamondLabel.text=need.ToString ();
		int maxTimes=StaticValue.m_PlayerDT.m_VipLvDT.BuyEnargyPointLimit;
		m_CountLabel.text = "今日可祈祷次数:" +( maxTimes - StaticValue.m_PlayerDT.m_iEnergyTimes) +"/"+ maxTimes;

		if(StaticValue.m_PlayerDT.m_iEnergy + 100 > StaticValue.m_PlayerDT.m_iEnergyMax)
		{
			m_WarningLabel.gameObject.SetActive(true);
		}
		else
		{
			m_WarningLabel.gameObject.SetActive(false);
		}
	}
}
