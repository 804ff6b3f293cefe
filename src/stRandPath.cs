/*
 * Patrol waypoint: its id, its scene transform, and the ids of the waypoints that follow it.
 */
using UnityEngine;
using System.Collections;

//地图上的巡逻寻路点
public class stRandPath
{
    public int m_iId;
    public Transform m_oRandPath;
    public ArrayList m_aNextRandPath;   //下一个寻路点的Id
}
