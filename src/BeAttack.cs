/*
 * Plays a four-frame sideways shake on m_Role. Its local x moves +0.01, back, -0.01 and back
 * again, so it ends where it started, and the component then idles at -99 until f_BeAttack
 * restarts it.
 */
using UnityEngine;

public class BeAttack : MonoBehaviour {

    float _fFrameTime = 0f;
    float _fPos = 0.01f;
    public GameObject m_Role;
    public void f_BeAttack()
    {
        // Only restarts when idle, so a hit during a shake does not lengthen it.
        if(_fFrameTime == -99f)
        {
            _fFrameTime = 0;
        }
    }
	// Use this for initialization
	void Start () 
    {
	
	}

    void Update()
    {
        if (_fFrameTime == -99f)
        {
            return;
        }

        // Counts frames, not seconds, so the shake lasts four rendered frames. Because the counter
        // starts at 0, the shake also plays once after the component starts.
        _fFrameTime++;
        if (_fFrameTime == 1f)
        {
            Vector3 v3 = m_Role.transform.localPosition;
            v3.x += _fPos;
            m_Role.transform.localPosition = v3;
        }
        else if (_fFrameTime == 2f)
        {
            Vector3 v3 = m_Role.transform.localPosition;
            v3.x -= _fPos;
            m_Role.transform.localPosition = v3;
        }
        else if (_fFrameTime == 3f)
        {
            Vector3 v3 = m_Role.transform.localPosition;
            v3.x -= _fPos;
            m_Role.transform.localPosition = v3;
        }
        else if (_fFrameTime == 4f)
        {
            Vector3 v3 = m_Role.transform.localPosition;
            v3.x += _fPos;
            m_Role.transform.localPosition = v3;
        }
        else
        {
            _fFrameTime = -99f;
        }
    }
}
