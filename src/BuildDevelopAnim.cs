/*
 * Plays every UI2DSpriteAnimation together over a building's world position, and hides itself once
 * the first animation stops. The position is mapped from the main camera to the UI camera at start
 * and again every frame, so the effect stays over the building.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuildDevelopAnim : MonoBehaviour
{
	/// <summary>
    /// 建筑升级动画脚本
	/// </summary>
	
	public UI2DSpriteAnimation[] m_UI2DSpriteAnimation;
    

    private Vector3 buildPos;
    public void PlayAnim(Vector3 _buildPos)
    {
        buildPos = _buildPos;
        this.gameObject.SetActive(true);
        SetPos();
        StartCoroutine("Anim");
    }
    IEnumerator Anim()
    {
        for(int i =0;i<m_UI2DSpriteAnimation.Length; i++)
        {
            m_UI2DSpriteAnimation[i].Play();
        }

        while(m_UI2DSpriteAnimation[0].isPlaying)
        {
            yield return null;
        }

        this.gameObject.SetActive(false);
    }

    void Update()
    {
        SetPos();
    }

    private void SetPos()
    {
        Vector3 vPos = Camera.main.WorldToScreenPoint(buildPos);

        Vector3 _vPos = SettingPanelMain.instance.m_UICamera.ScreenToWorldPoint(vPos);
        _vPos.z = 0f;
        this.transform.position = _vPos;
    }

}
