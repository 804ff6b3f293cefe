// Stand-in for the SimpleAI navigation asset: SteeringAgentComponent moves its object along a path at
// m_maxSpeed units a second in Update, on the ground (x/z; its height stays), and stops within the stop
// distance of the last point or at it.
using System.Collections.Generic;
using UnityEngine;

namespace SimpleAI.Steering
{
    public class SteeringAgentComponent : MonoBehaviour
    {
        public float m_maxSpeed = 3f;
        List<Vector3> mPath;
        int mNext;
        float mStopDis;
        System.Action mOnArrived;

        internal void f_SteerAlongPath(List<Vector3> path, float fStopDis, System.Action onArrived)
        {
            mPath = path;
            mNext = 0;
            mStopDis = fStopDis;
            mOnArrived = onArrived;
        }

        public void StopSteering()
        {
            mPath = null;
            mOnArrived = null;
        }

        void Update()
        {
            if (mPath == null) return;
            Vector3 pos = transform.position;
            float step = m_maxSpeed * Time.deltaTime;
            while (true)
            {
                Vector3 goal = mPath[mPath.Count - 1];
                if (Flat(pos, goal) <= mStopDis) break;
                Vector3 to = mPath[mNext];
                to = new Vector3(to.x, pos.y, to.z);
                float dis = Flat(pos, to);
                if (dis > step)
                {
                    transform.position = Vector3.MoveTowards(pos, to, step);
                    return;
                }
                pos = to;
                step -= dis;
                if (++mNext == mPath.Count) break;
            }
            transform.position = pos;
            System.Action arrived = mOnArrived;
            StopSteering();
            if (arrived != null) arrived();
        }

        static float Flat(Vector3 a, Vector3 b)
        {
            return Vector3.Distance(new Vector3(a.x, 0f, a.z), new Vector3(b.x, 0f, b.z));
        }
    }
}
