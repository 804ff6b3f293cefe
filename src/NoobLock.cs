/*
 * Each time the object is enabled and the tutorial mode check passes, b_Deactive hides only the
 * lock sprite. Otherwise every UISprite under the lock sprite turns grey and loses its collider,
 * so it stops taking clicks.
 */
using UnityEngine;

public class NoobLock : MonoBehaviour {
    public UISprite m_LockSprite;
    /// <summary>
    /// b_Deactive表示有些功能有限开启
    /// 里面有开启状态时，还有一种显示状态是显示 这个物体显示，并且这个物体下面的子物体 UISprite全部灰化和去Collider
    /// </summary>
    public bool b_Deactive = false;

    void OnEnable()
    {
        if(PlayerTools.f_CheckNoobModeState()) //检查引导是否完成，没完成则开启锁定界面
        {
            if (b_Deactive)
            {
                m_LockSprite.gameObject.SetActive(false);
            }
            else //此功能是开启， 颜色和这个物体下面的子物体都变灰和去掉碰撞器
            {
               UISprite[] m_UIObj = m_LockSprite.gameObject.GetComponentsInChildren<UISprite>();
               foreach (UISprite temp in m_UIObj)
               {
                   temp.color = Color.gray;
                   if (null != temp.collider)
                   {
                       temp.collider.enabled = false;
                   }
               }
            }
        }
    }
}
