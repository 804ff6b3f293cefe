/*
 * Copies one TweenAlpha's current value to every listed widget each frame, so they fade together.
 */
using UnityEngine;
//此脚本为多个UIWidget的tweenAlpha统管所用
public class TweenAlphaManager : MonoBehaviour {
	
	//TweenAlpha管理者
	public TweenAlpha m_ManagerWidget;
	
	//被管理的UIWidget组
	public UIWidget[] m_WidgetList;
	
	void Update() {
		//Alpha值同步
		foreach(UIWidget temp in m_WidgetList) {
			// Inactive widgets are skipped and keep their old alpha until they are active again.
			if(temp.gameObject.activeSelf) {
				temp.alpha = m_ManagerWidget.value;
			}
		}
	}
}
