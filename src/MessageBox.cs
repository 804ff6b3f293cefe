/*
 * Debug output helpers that return at once unless GloData.m_bDebug is set. DEBUG logs to the
 * console and adds the line to an on-screen DebugBox, which it creates from Resources on first use
 * and keeps in a static field for later calls. ASSERT goes through DEBUG and then logs the same
 * text as an error.
 */
using UnityEngine;

public class MessageBox : MonoBehaviour
{
    static GameObject glo_DebugBox;

    /// <summary>
    /// pParent is not used, so the message goes only to the console.
    /// </summary>
    public static void DEBUG_P(Transform pParent, string strMsg)
    {
        if (!GloData.m_bDebug)
            return;
        Debug.Log(strMsg);
    }

    public static void ASSERT(string strMsg, int iDepth = 0)
    {
        if (!GloData.m_bDebug)
            return;
        DEBUG(strMsg, iDepth);
        Debug.LogError(strMsg);
    }

    public static void DEBUG(string strMsg, int iDepth = 0)
    {
        if (!GloData.m_bDebug)
            return;

        Debug.Log(strMsg);

        Quaternion quat = Quaternion.identity;

        if (glo_DebugBox == null)
        {
            // iDepth sets the box's z only here, on first creation; later calls reuse the box and
            // ignore it.
            glo_DebugBox = (GameObject)Instantiate(Resources.Load("DebugBox"), new Vector3(ConstCode.UI_X - 1, 0.46f, iDepth), quat);
            glo_DebugBox.transform.parent = GameObject.Find("UI Root (2D)").transform;
            // Scale is reset after parenting because assigning transform.parent keeps the world
            // scale.
            glo_DebugBox.transform.localScale = Vector3.one;
        }
            
        // The box is reactivated on every call, so it shows again after being hidden.
        NGUITools.SetActive(glo_DebugBox, true);

        Transform ValueErrorMsg = glo_DebugBox.transform.FindChild("ValueErrorMsg");
        ValueErrorMsg.GetComponent<UITextList>().Add(strMsg);
    }

}
