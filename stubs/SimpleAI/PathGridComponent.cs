// Stand-in for the SimpleAI navigation asset: PathGridComponent, a grid of square cells on the ground (x/z plane).
// Its lower-left corner is the object's position; cell (x, y) lies m_cellSize * x along world x and m_cellSize * y
// along world z from there. Cells outside the grid count as blocked; nothing marks a cell inside it as blocked.
using SimpleAI.Planning;
using UnityEngine;

public class PathGridComponent : MonoBehaviour, IPlanningWorld
{
    public int m_numberOfColumns = 100;   // cells along x
    public int m_numberOfRows = 100;      // cells along z
    public float m_cellSize = 1f;

    // cell index of a position: (x, y, 0)
    public Vector3 GetCell2IndexXY(Vector3 curPos)
    {
        Vector3 o = transform.position;
        return new Vector3((float)System.Math.Floor((curPos.x - o.x) / m_cellSize),
                           (float)System.Math.Floor((curPos.z - o.z) / m_cellSize), 0f);
    }

    // centre of a cell, at the grid's height
    public Vector3 f_GetCellIndexXY2Pos(int indexx, int indexy)
    {
        Vector3 o = transform.position;
        return new Vector3(o.x + (indexx + 0.5f) * m_cellSize, o.y, o.z + (indexy + 0.5f) * m_cellSize);
    }

    public bool f_CheckPosIsBlockForIndexXY(int indexx, int indexy)
    {
        return indexx < 0 || indexy < 0 || indexx >= m_numberOfColumns || indexy >= m_numberOfRows;
    }

    public bool f_CheckPosIsBlock(Vector3 destPos)
    {
        Vector3 cell = GetCell2IndexXY(destPos);
        return f_CheckPosIsBlockForIndexXY((int)cell.x, (int)cell.y);
    }
}
