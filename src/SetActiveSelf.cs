/*
 * Lets a GameObject switch itself on, switch itself off or destroy itself, either through its
 * public methods or, when m_SetActiveByTime is set, automatically m_Time seconds after Start.
 */
using UnityEngine;

public class SetActiveSelf : MonoBehaviour {

    public bool m_IsDestroy;
    public bool m_SetActiveByTime;
    public float m_Time;

    void Start()
    {
        if (m_SetActiveByTime)
        {
            if (m_IsDestroy)
            {
                // Invoke looks the method up by its name string, so renaming SetSelfDestroy or
                // SetSelfDeactive breaks this timer.
                Invoke("SetSelfDestroy", m_Time);
            }
            else
            {
                Invoke("SetSelfDeactive", m_Time);
            }
        }

        
    }

    public void SetSelfActive()
    {
        gameObject.SetActive(true);
    }

    public void SetSelfDeactive()
    {
        gameObject.SetActive(false);
    }

    public void SetSelfDestroy()
    {
        Destroy(this.gameObject);
    }
}
