// Stand-in for the SimpleAI navigation asset: PathManagerComponent, the planner. Agents hand it path requests;
// in its next Update it answers each over the scene's PathGridComponent: a straight line where no blocked cell
// lies between start and goal, else an A* path over the cells (8 neighbours, no cutting past blocked corners).
using System.Collections.Generic;
using SimpleAI.Navigation;
using SimpleAI.Planning;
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

    // the points to walk through, ending at goal; null when the goal is blocked or cannot be reached
    internal List<Vector3> f_FindPath(PathGridComponent grid, Vector3 start, Vector3 goal)
    {
        Vector3 s = grid.GetCell2IndexXY(start);
        Vector3 e = grid.GetCell2IndexXY(goal);
        int sx = (int)s.x, sy = (int)s.y, ex = (int)e.x, ey = (int)e.y;
        if (!grid.f_IsInside(sx, sy) || grid.f_CheckPosIsBlockForIndexXY(ex, ey)) return null;

        List<Vector3> path = new List<Vector3>();
        if (LineIsFree(grid, start, goal))
        {
            path.Add(goal);
            return path;
        }

        int cols = grid.m_numberOfColumns;
        int goalIndex = ey * cols + ex;
        float[] best = new float[cols * grid.m_numberOfRows];
        for (int i = 0; i < best.Length; i++) best[i] = float.MaxValue;
        PriorityQueue<Node, float> open = new PriorityQueue<Node, float>();
        best[sy * cols + sx] = 0f;
        open.Enqueue(new Node(sy * cols + sx, 0f, null), Heuristic(sx, sy, ex, ey));
        Node found = null;
        while (open.Count > 0)
        {
            Node node = open.Dequeue();
            if (node.g > best[node.index]) continue;   // a shorter way to this cell was found meanwhile
            if (node.index == goalIndex) { found = node; break; }
            int x = node.index % cols, y = node.index / cols;
            for (int dx = -1; dx <= 1; dx++)
            {
                for (int dy = -1; dy <= 1; dy++)
                {
                    if (dx == 0 && dy == 0) continue;
                    int nx = x + dx, ny = y + dy;
                    if (grid.f_CheckPosIsBlockForIndexXY(nx, ny)) continue;
                    if (dx != 0 && dy != 0 && (grid.f_CheckPosIsBlockForIndexXY(x + dx, y) || grid.f_CheckPosIsBlockForIndexXY(x, y + dy))) continue;
                    float g = node.g + (dx != 0 && dy != 0 ? 1.4142135f : 1f);
                    int n = ny * cols + nx;
                    if (g >= best[n]) continue;
                    best[n] = g;
                    open.Enqueue(new Node(n, g, node), g + Heuristic(nx, ny, ex, ey));
                }
            }
        }
        if (found == null) return null;

        for (Node node = found.parent; node != null && node.parent != null; node = node.parent)
        {
            Vector3 c = grid.f_GetCellIndexXY2Pos(node.index % cols, node.index / cols);
            path.Insert(0, new Vector3(c.x, goal.y, c.z));
        }
        path.Add(goal);
        return path;
    }

    // octile distance in cells
    static float Heuristic(int x, int y, int ex, int ey)
    {
        int dx = System.Math.Abs(ex - x), dy = System.Math.Abs(ey - y);
        return System.Math.Max(dx, dy) + 0.41421356f * System.Math.Min(dx, dy);
    }

    // no blocked cell under the segment (sampled every half cell)
    static bool LineIsFree(PathGridComponent grid, Vector3 a, Vector3 b)
    {
        float length = Vector3.Distance(new Vector3(a.x, 0f, a.z), new Vector3(b.x, 0f, b.z));
        int steps = (int)(length / (grid.m_cellSize * 0.5f)) + 1;
        for (int i = 0; i <= steps; i++)
        {
            Vector3 p = Vector3.Lerp(a, b, (float)i / steps);
            if (grid.f_CheckPosIsBlock(p)) return false;
        }
        return true;
    }
}
