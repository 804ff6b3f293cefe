/*
 * Passes clicks on this object, with its item number, to the battle panel.
 */
using UnityEngine;

public class BattleItemBehaviour : MonoBehaviour
{
	public BattlePanel m_BattlePanel;
	public int m_ItemNumber;
	
	void OnClick()
	{
		m_BattlePanel.f_OpenItemPanel(gameObject, m_ItemNumber);
	}
}
