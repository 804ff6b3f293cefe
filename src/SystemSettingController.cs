/*
 * Drives the settings page. f_Open shows it, sets each toggle sprite's alpha from the StaticValue
 * sound, music and effect flags, and hides the main page; f_Close reverses that. Each toggle
 * handler reads the current flag, flips its sprite and calls the matching SceneTools open or close
 * routine. The remaining handlers swap between the system group and the text group, or show a
 * fixed notice.
 */
using UnityEngine;

public class SystemSettingController : MonoBehaviour {

    public UISprite soundSprite;
    public UISprite musicSprite;

    public UISprite effectSprite;

    public GameObject m_SystemGRP;
    public GameObject m_TextGRP;

    public void f_Open()
    {
        this.gameObject.SetActive(true);

        // Alpha 1 shows the sprite for an enabled option and 0 hides it, so the page reflects the
        // stored state each time it opens.
        if (StaticValue.m_isPlaySound)
        {
            soundSprite.alpha = 1;
        }
        else
        {
            soundSprite.alpha = 0;
        }

        if (StaticValue.m_isPlayMusic)
        {
            musicSprite.alpha = 1;
        }
        else
        {
            musicSprite.alpha = 0;
        }

        if (StaticValue.m_isPlayEffect)
        {
            effectSprite.alpha = 1;
        }
        else
        {
            effectSprite.alpha = 0;
        }

        SettingPanelMain.instance.f_CloseMainPage();
    }

    public void f_Close()
    {
        // The main page is reopened before this page deactivates itself.
        SettingPanelMain.instance.f_OpenMainPage();
        this.gameObject.SetActive(false);
    }

    public void f_SoundControlFunc()
    {
        // The flag is read before the SceneTools call, so when sound was on the sprite is hidden
        // and sound is closed; the music and effect handlers follow the same pattern.
        if (StaticValue.m_isPlaySound)
        {
            soundSprite.alpha = 0;
            SceneTools.f_ControlSound_Close();
        }
        else
        {
            soundSprite.alpha = 1;
            SceneTools.f_ControlSound_Open();
        }
    }

    public void f_MusicControlFunc()
    {
        if (StaticValue.m_isPlayMusic)
        {
            musicSprite.alpha = 0;
            SceneTools.f_ControlMusic_Close();
        }
        else
        {
            musicSprite.alpha = 1;
            SceneTools.f_ControlMusic_Open();
        }
    }

    public void f_EffectontrolFunc()
    {
        if (StaticValue.m_isPlayEffect)
        {
            effectSprite.alpha = 0;
            SceneTools.f_ControlEffect_Close();
        }
        else
        {
            effectSprite.alpha = 1;
            SceneTools.f_ControlEffect_Open();
        }
    }

    public void f_OpenGonglue()
    {
        // Only one of the two groups is shown at a time: opening the text group hides the system
        // controls, and f_CloseGonglue restores them.
        m_SystemGRP.SetActive(false);
        m_TextGRP.SetActive(true);
    }

    public void f_CloseGonglue()
    {
        m_SystemGRP.SetActive(true);
        m_TextGRP.SetActive(false);
    }

    public void f_Invitation()
    {
        string _InvitationTips = "此功能暂未开放";
        // Shows a fixed notice text through the main panel's result animation.
        SettingPanelMain.instance.ShowTextAnim_ResultInfo(_InvitationTips, 35);
        
    }
}
