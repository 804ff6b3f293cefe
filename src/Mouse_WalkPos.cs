/*
 * Shows a marker at a requested walk position. On success the success child is shown; otherwise a
 * "Fail" sprite is shown. Update hides a fail marker after a few frames and ends the display after
 * one second.
 */
using UnityEngine;

public class Mouse_WalkPos : MonoBehaviour {
	public UISprite  m_Sprite;
	public Transform m_SucessSuc;

	private bool m_bRun;//正在播放标识
	private float m_iFramTime;
	SetWalkPosDT m_LastSetWalkPosDT;
	private bool m_bIsShowFail;
	private int  m_iFailFrameCount;
	// Use this for initialization
	void Start () {
		// Hidden until f_Show is called.
		this.active = false;
		m_bRun = false;
		m_SucessSuc.active = false;
	}
	public void f_Show(SetWalkPosDT tSetWalkPosDT){
		m_bRun = true;
		m_iFailFrameCount = 0;
		m_iFramTime = 0;
		this.active = true;
		// The y is set to 3 before use, so the marker sits at a fixed height.
		tSetWalkPosDT.m_Pos.y = 3f;
		this.transform.position = tSetWalkPosDT.m_Pos;
		m_LastSetWalkPosDT = tSetWalkPosDT;
		if(tSetWalkPosDT.m_iResult == ConstCode.SUCESS){
			m_SucessSuc.active = true; 
			m_Sprite.active = false;
			m_bIsShowFail = false;
		}else{
			m_bIsShowFail = true;
			m_SucessSuc.active = false; 
			m_Sprite.active = true;
			m_Sprite.spriteName = "Fail";
		}



	}
	public void f_UnShow(SetWalkPosDT tSetWalkPosDT){
		m_SucessSuc.active = false;
		m_bRun = false;
		this.active = false;
	}
	
	// Update is called once per frame 
	void Update () {
		// Only the fail display is timed here; the success child stays until f_UnShow.
		if(m_bRun && !m_SucessSuc.active){
			if(m_Sprite.spriteName == "Fail")
			{
				// Each frame at or below 10 adds two to the counter, once per check, so from 0 the
				// marker hides on the seventh frame, when the counter reads 12.
				if(m_iFailFrameCount++ > 10){
					this.active = false;
				}else{
					if(m_iFailFrameCount++ > 20){
						this.active = true;
						m_iFailFrameCount = 0;
					}
				}
			}
			m_iFramTime += Time.deltaTime;
			// After one second of accumulated deltaTime the marker hides and stops running.
			if(m_iFramTime > 1){
				this.active = false;
				m_bRun = false;
			}
		}
	}
}
