/*
 * Panel wrapper that activates itself before loading the battle-team editor, and lets the editor
 * commit team changes before hiding itself.
 */
using UnityEngine;

public class ChuzhanMain : AllPanelMain{
	public UIPanel m_UIPanel;
	public BattlePanel m_BattlePanel;

    public override void f_OpenPanel()
    {
		isOpen = true;
		this.gameObject.SetActive(true);
		m_BattlePanel.f_OpenBattleTeam();
		base.f_OpenPanel ();
		
	}
	
	public override void f_ClosePanel(){
		isOpen = false;
		m_BattlePanel.f_CloseBattlePanel();
		this.gameObject.SetActive(false);
		base.f_ClosePanel ();
	}
}
