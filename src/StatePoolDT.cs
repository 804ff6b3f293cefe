/*
 * Holds the run-time counters of one state together with its StateDT row.
 */
using UnityEngine;



public class StatePoolDT
{
    public int iStateId;
    public int iComplete;
    public int iRace;


    public int iTimeCount;
    public int iSurplusTime;

    public StateDT m_StateDT;
}
