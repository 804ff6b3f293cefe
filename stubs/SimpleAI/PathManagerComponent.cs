// Stand-in for the SimpleAI navigation asset: PathManagerComponent, the planner. Agents hand it path requests;
// in its next Update it answers each over the scene's PathGridComponent: a straight line from start to goal.
using System.Collections.Generic;
using SimpleAI.Navigation;
using UnityEngine;

public class PathManagerComponent : MonoBehaviour
{
    readonly List<PathRequest> mPending = new List<PathRequest>();

    internal void f_Submit(PathRequest request)
    {
        mPending.Add(request);
    }

    void Update()
    {
        if (mPending.Count == 0) return;
        PathRequest[] requests = mPending.ToArray();
        mPending.Clear();
        PathGridComponent grid = FindObjectOfType<PathGridComponent>();
        foreach (PathRequest request in requests)
        {
            request.m_aPath = grid == null ? null : f_FindPath(grid, request.m_vStart, request.m_vGoal);
            request.m_iResult = request.m_aPath != null ? PathRequest.SUCCESS : PathRequest.FAIL;
            request.m_Agent.f_OnPathPlanned(request);
        }
    }

    // the points to walk through, ending at goal; null when the start is off the grid or the goal is blocked.
    // Nothing inside the grid is blocked, so the straight line from start to goal is always free.
    internal List<Vector3> f_FindPath(PathGridComponent grid, Vector3 start, Vector3 goal)
    {
        Vector3 s = grid.GetCell2IndexXY(start);
        if (grid.f_CheckPosIsBlockForIndexXY((int)s.x, (int)s.y) || grid.f_CheckPosIsBlock(goal)) return null;
        return new List<Vector3> { goal };
    }
}
