/*
 * Keeps a currency or energy label in sync with player data. The base component subscribes to the
 * global player info update message in Start. Each subclass overrides OnUpdateShow to write gold,
 * diamonds or energy/max into m_ShowLabel. Nothing here fills the label before the first broadcast
 * arrives.
 */
using UnityEngine;
using ccU3DEngine;

public class CoinMsgListenerUpdate : MsgListenerUpdate
{
    protected override void OnUpdateShow(object data)
    {
        m_ShowLabel.text = string.Empty + StaticValue.m_PlayerDT.m_iMoneyGame;
    }
}

public class DiamondListenerUpdate : MsgListenerUpdate
{
    protected override void OnUpdateShow(object data)
    {
        m_ShowLabel.text = string.Empty + StaticValue.m_PlayerDT.m_iMoneyDiamond;
    }
}

public class EnergyMsgListenerUpdate : MsgListenerUpdate
{
    protected override void OnUpdateShow(object data)
    {
        m_ShowLabel.text = StaticValue.m_PlayerDT.m_iEnergy + "/" + StaticValue.m_PlayerDT.m_iEnergyMax;
    }
}

public class MsgListenerUpdate : MonoBehaviour
{

    public UILabel m_ShowLabel;
    // Use this for initialization
    void Start()
    {
        glo_Main.GetInstance().m_UIMessagePool.f_AddListener(UIMessageDef.GLO_UI_PLAYERINFO_UPDATE, OnUpdateShow);
    }

    void OnDestroy()
    {
        // Skips unsubscribing when the global main instance no longer exists at destruction.
        if (glo_Main.GetInstance() != null)
            glo_Main.GetInstance().m_UIMessagePool.f_RemoveListener(UIMessageDef.GLO_UI_PLAYERINFO_UPDATE, OnUpdateShow);
    }

    protected virtual void OnUpdateShow(object data)
    {

    }
}
