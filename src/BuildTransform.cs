/*
 * Pairs an integer map build id with a scene GameObject.
 */
using UnityEngine;

internal struct BuildTransform
{
    public int m_iMapBuildId;
    public GameObject BuildObj;
}
