/*
 * Base for full-page panels: opening sets isOpen and the shared StaticValue.m_isOpenUIPanel flag,
 * while closing resets isOpen only.
 */
using UnityEngine;

/// <summary>
/// 主界面底部按钮切换的整页面板
/// </summary>
public class AllPanelMain : MonoBehaviour
{
    [HideInInspector]
    public bool isOpen;

    public virtual void f_OpenPanel()
    {
        isOpen = true;
        //整页面板挡住地图
        StaticValue.m_isOpenUIPanel = true;
    }

    public virtual void f_ClosePanel()
    {
        isOpen = false;
    }
}
