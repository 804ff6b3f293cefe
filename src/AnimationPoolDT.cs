/*
 * Pairs an integer magic id with an AnimationDT value.
 */
using UnityEngine;

public struct AnimationPoolDT
{
    public int m_iMagicId;
    public AnimationDT m_AnimationDT;
}
