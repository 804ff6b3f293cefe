/*
 * Passes clicks on this object, with its hero number, to the battle panel.
 */
using UnityEngine;

public class BattleHeroBehaviour : MonoBehaviour
{
	public BattlePanel m_BattlePanel;
	public int m_HeroNumber;
	
	void OnClick()
	{
		m_BattlePanel.f_OpenHeroPanel(gameObject, m_HeroNumber);
	}
}
