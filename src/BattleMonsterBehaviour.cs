/*
 * Passes clicks on this object, with its monster number, to the battle panel.
 */
using UnityEngine;

public class BattleMonsterBehaviour : MonoBehaviour
{
	public BattlePanel m_BattlePanel;
	public int m_iMonsterNumber;
	
	void OnClick()
	{
		m_BattlePanel.f_OpenMonsterPanel(gameObject, m_iMonsterNumber);
	}
}
