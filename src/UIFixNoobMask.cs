/*
 * While isSet is false, copies m_Widget's width and height into UIValueCache on every LateUpdate.
 */
using UnityEngine;

public class UIFixNoobMask : MonoBehaviour {

    public UIWidget m_Widget;
    private bool isSet;

    void LateUpdate()
    {
        if (!isSet)
        {
            UIValueCache.m_FixWidth = m_Widget.width;
            UIValueCache.m_FixHeight = m_Widget.height;
        }
    }
}
