/*
 * When shown, switches the shared list into main hero mode with the info panel as the click
 * target, reloads it sorted, and highlights its tab button.
 */
using UnityEngine;

public class HeroesPanel : MonoBehaviour
{
    public UISprite m_BtnSprite;
    void OnEnable()
    {
        UIValueCache.m_eHeroListType = HeroListType.HERO_LIST;
        SettingPanelMain.instance.m_HeroMain.m_HeroManager.m_Callback = SettingPanelMain.instance.infoPanel.f_OpenInfomation;
        SettingPanelMain.instance.m_HeroMain.m_HeroManager.f_GetByType(2);
        UITools.SetOrCancleHighlight(m_BtnSprite, true);
    }
    void OnDisable()
    {
        UITools.SetOrCancleHighlight(m_BtnSprite, false);
    }
}
