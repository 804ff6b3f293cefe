using UnityEngine;

/// <summary>
/// 遮罩层点击检测用的 GUILayer (SetRealClickGuiMaskLayer 设置)
/// </summary>
public class RealClickListener
{
    public static GUILayer HitTestMaskGUILayer;
}
