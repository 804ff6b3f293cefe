/*
 * Hero or monster picker opened by other panels. Each entry point sets the title and shows the
 * picker and its background. It fades the calling window to alpha 0 and stores the caller's
 * handler in HeroManager.m_Callback. It then sets UIValueCache.m_eHeroListType and loads the list:
 * heroes for three entries, monsters for one. f_CloseNPCMain clears the title, hides the picker
 * and closes the manager.
 */
using UnityEngine;

public class NPCMain : MonoBehaviour {

    public HeroManager m_HeroManager;
    public GameObject m_BGGRP;

    public GameObject m_BtnReturn;

    public UILabel m_TitleLabel;
    #region 外部接口

    public void f_Select2LevelUp(ShCallback.shCallbackParam handler) {

        m_TitleLabel.text = "选择英雄";
        this.gameObject.SetActive(true);
        m_BGGRP.SetActive(true);

        // Hiding by alpha leaves the hero window active underneath the picker.
        SettingPanelMain.instance.m_HeroMain.m_UIPanel.alpha = 0f;

        // The callback and list type are set before the list loads, and the loading call comes
        // last.
        m_HeroManager.m_Callback = handler;
        UIValueCache.m_eHeroListType = HeroListType.HERO_LEVELUP;
        m_HeroManager.f_GetHero(true);
    }

    public void f_Select2Evolution(ShCallback.shCallbackParam handler) {
        m_TitleLabel.text = "选择英雄";
        this.gameObject.SetActive(true);
        m_BGGRP.SetActive(true);

        SettingPanelMain.instance.m_HeroMain.m_UIPanel.alpha = 0f;

        m_HeroManager.m_Callback = handler;
        UIValueCache.m_eHeroListType = HeroListType.HERO_EVOLUTION;
        m_HeroManager.f_GetHero(true);
    }

    public void f_SelectHero2Battle(ShCallback.shCallbackParam handler) {

        m_TitleLabel.text = "选择英雄";
        this.gameObject.SetActive(true);
        m_BGGRP.SetActive(true);

        // The battle entries fade the battle window rather than the hero window.
        SettingPanelMain.instance.m_ChuzhanMain.m_UIPanel.alpha = 0f;

        m_HeroManager.m_Callback = handler;
        UIValueCache.m_eHeroListType = HeroListType.HERO_BATTLE;
        m_HeroManager.f_GetHero(true);
    }

    public void f_SelectMonster2Battle(ShCallback.shCallbackParam handler) {

        m_TitleLabel.text = "选择怪物";
        this.gameObject.SetActive(true);
        m_BGGRP.SetActive(true);

        SettingPanelMain.instance.m_ChuzhanMain.m_UIPanel.alpha = 0f;

        m_HeroManager.m_Callback = handler;
        UIValueCache.m_eHeroListType = HeroListType.HERO_MONSTER;
        m_HeroManager.f_GetMonster();
    }

    public void f_CloseNPCMain() {

        m_TitleLabel.text = string.Empty;
        this.gameObject.SetActive(false);
        m_BGGRP.SetActive(false);

        // The title is cleared and both objects are hidden before the manager is closed.
        m_HeroManager.f_Close();
    }
    #endregion
}
