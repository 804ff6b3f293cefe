// Stand-in for the SimpleAI navigation asset: NavigationAgentComponent and PathRequest. MoveToPosition hands a
// path request to the scene's PathManagerComponent; when it is answered (a frame later) the agent's
// SteeringAgentComponent walks the path (if the request asks to move), then the callback gets the request.
// At the goal the agent sends "OnNavigationRequestSucceeded" to its object; a request without a path sends
// "OnNavigationRequestFailed".
using System.Collections.Generic;
using SimpleAI.Steering;
using UnityEngine;

namespace SimpleAI.Navigation
{
    public class PathRequest
    {
        internal const int SUCCESS = 1;   // the game's ConstCode.SUCESS
        internal const int FAIL = 0;      // the game's ConstCode.FAIL

        public bool m_bAutoMove;
        public int m_iResult;
        internal NavigationAgentComponent m_Agent;
        internal Vector3 m_vStart;
        internal Vector3 m_vGoal;
        internal float m_fStopLimitDis;
        internal System.Delegate m_Callback;
        internal List<Vector3> m_aPath;
    }

    public class NavigationAgentComponent : MonoBehaviour
    {
        PathRequest mRequest;

        // callback: the game's CallBack_Path (void (object)), called with the answered PathRequest.
        // The game's delegate type lives in the game's assembly, so it is taken as a System.Delegate.
        // fReplanInterval, iFindPathConst and bOption are accepted as the game passes them; this planner
        // answers once and does not use them.
        public bool MoveToPosition(Vector3 pos, float fReplanInterval, bool bAutoMove, System.Delegate callback,
            int iFindPathConst, bool bOption, float fStopLimitDis)
        {
            PathManagerComponent manager = FindObjectOfType<PathManagerComponent>();
            if (manager == null) return false;
            Steering().StopSteering();
            mRequest = new PathRequest();
            mRequest.m_bAutoMove = bAutoMove;
            mRequest.m_Agent = this;
            mRequest.m_vStart = transform.position;
            mRequest.m_vGoal = pos;
            mRequest.m_fStopLimitDis = fStopLimitDis;
            mRequest.m_Callback = callback;
            manager.f_Submit(mRequest);
            return true;
        }

        internal void f_OnPathPlanned(PathRequest request)
        {
            if (request != mRequest || this == null) return;   // replaced by a newer request, or destroyed
            mRequest = null;
            if (request.m_iResult == PathRequest.SUCCESS && request.m_bAutoMove)
                Steering().f_SteerAlongPath(request.m_aPath, request.m_fStopLimitDis, Arrived);
            if (request.m_Callback != null)
            {
                System.Action<object> call = (System.Action<object>)System.Delegate.CreateDelegate(
                    typeof(System.Action<object>), request.m_Callback.Target, request.m_Callback.Method);
                call(request);
            }
            if (request.m_iResult != PathRequest.SUCCESS && this != null)
                gameObject.SendMessage("OnNavigationRequestFailed");
        }

        void Arrived()
        {
            gameObject.SendMessage("OnNavigationRequestSucceeded");
        }

        SteeringAgentComponent Steering()
        {
            SteeringAgentComponent steering = GetComponent<SteeringAgentComponent>();
            if (steering == null) steering = gameObject.AddComponent<SteeringAgentComponent>();
            return steering;
        }
    }
}
