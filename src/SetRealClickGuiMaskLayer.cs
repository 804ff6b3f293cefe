/*
 * Runs once at setup: in Awake it hands its GUILayer to RealClickListener.HitTestMaskGUILayer,
 * then removes itself.
 */
using UnityEngine;

[RequireComponent(typeof(GUILayer))]
public class SetRealClickGuiMaskLayer : MonoBehaviour
{
    private void Awake()
    {
        GUILayer curr_gui = GetComponent<GUILayer>();
        if (curr_gui != null)
        {
            RealClickListener.HitTestMaskGUILayer = curr_gui;
        }
        // Destroying only this component leaves the GameObject and its GUILayer in place.
        UnityEngine.Object.Destroy(this);
    }
}
