/*
 * Drives one health bar. It shows or hides the bar through the foreground and background alpha
 * while keeping isDisable in step, and it sets colour, height and slider fill. Damage and heal
 * text go to separate BloodMain displays, and GetShowPosIndex maps a hero id to a display
 * position.
 */
using UnityEngine;
using System.Collections.Generic;


//Simple script that manages a healthbar
public class HealthBarManager : MonoBehaviour
{
    public UISlider m_Slider;
    public UISprite m_HPFG;
    public UISprite m_HPBG;

    public BloodMain m_LostBloodHeroMain;
    public BloodMain m_AddBloodMain;
    public BloodMain m_LostBloodEnemyMain;

    [HideInInspector]
    public int m_showPosIndex;

    public bool isDisable = true;

    public Dictionary<int, int> m_HeroToPos = new Dictionary<int, int>();//_heroId,_posId

    public void f_EnableHealthBar()
    {
        isDisable = false;
        m_HPFG.alpha = 1;
        m_HPBG.alpha = 1;
    }

    public void f_DisableHealthBar()
    {
        isDisable = true;
        m_HPFG.alpha = 0;
        m_HPBG.alpha = 0;
    }

    //Changes the colour of the healthbar to the one specified
    public void f_SetForegroundColor(Color tFGColor)
    {
        m_HPFG.color = tFGColor;
    }

    public void f_SetHeight(int iHeightFG,int iHeightBG)
    {
        m_HPFG.height = iHeightFG;
        m_HPBG.height = iHeightBG;
    }

    public void f_LostBlood(string str, int iAttackType = 0, bool isEnemy = true, int iNpcId = -1)
    {
        // isEnemy picks the enemy or the hero damage display; both receive the same arguments.
        if(isEnemy)
            m_LostBloodEnemyMain.f_Show(str, iAttackType, isEnemy, iNpcId);
        else
            m_LostBloodHeroMain.f_Show(str, iAttackType,isEnemy, iNpcId);
    }

    public void f_AddBlood(string str, int iAttackType = 0, bool isEnemy = true)
    {
        // A single heal display serves both sides, with the npc id fixed at 0.
        m_AddBloodMain.f_Show(str, iAttackType, isEnemy, 0);
    }

    public void f_SetSliderValue(float fValue)
    {
        m_Slider.value = fValue;
    }

    public int GetShowPosIndex(int _id)
    {
        // An empty map yields 0 for any id. A non-empty map without the id throws
        // KeyNotFoundException.
        if (m_HeroToPos.Count == 0)
        {
            return 0;
        }
        return m_HeroToPos[_id];
    }

}
