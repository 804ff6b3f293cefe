/*
 * Button handlers: one flips a sprite between white and gray while enabling or disabling a
 * collider, and the other hides this GameObject.
 */
using UnityEngine;

public class btnErrOk1 : MonoBehaviour
{
    public UISprite sp;
    public BoxCollider bc;
    bool isShow = true;

    /// <summary>
    /// isShow starts true, so the first call makes the sprite white and enables the collider; each
    /// later call flips both back.
    /// </summary>
    public void Switch_History()
    {
        if (isShow == true)
        {            
            isShow = false;
            sp.color = Color.white;
            bc.enabled = true;
            
        }
        else
        {            
            isShow = true;
            sp.color = Color.gray;
            bc.enabled = false;
        }
    }

    public void Close_DebugBox()
    {
        NGUITools.SetActive(gameObject, false);
    }

}
