/*
 * Unity component holding inspector-assigned references to three hero logo objects and three HP
 * objects. It has no behaviour of its own.
 */
using UnityEngine;

public class HeroPanel : MonoBehaviour {

    public GameObject m_HeroLogo1;
    public GameObject m_HeroLogo2;
    public GameObject m_HeroLogo3;

    public GameObject m_HP1;
    public GameObject m_HP2;
    public GameObject m_HP3;

}
