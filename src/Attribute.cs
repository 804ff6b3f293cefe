/*
 * Holds one float per kind of bonus. f_Format fills eleven of them from a parsed string. fHPS,
 * fMoveSpeed and fViewSize are never parsed, so they stay at zero.
 */
using System;

public class Attribute
{
    public float fMoney;
    public float fDiamond;
    public float fNpcExp;
    public float fNpcHp;
    public float fNpcAttack;
    public float fBuildHp;
    public float fBuildExp;
    public float fPlayerExp;
    public float fPlayerPower;
    public float fPlayerData;
    public float fPlayerFeats;
    public float fHPS;
    public float fMoveSpeed;
    public float fViewSize;

    /// <summary>
    /// Every one of the fourteen fields starts at zero, so any kind that the parsed string leaves
    /// out reads as no bonus.
    /// </summary>
    public Attribute(int f)
    {
        fMoney = 0;
        fDiamond = 0;
        fNpcExp = 0;
        fNpcHp = 0;
        fNpcAttack = 0;
        fBuildHp = 0;
        fBuildExp = 0;
        fPlayerExp = 0;
        fPlayerPower = 0;
        fPlayerData = 0;
        fPlayerFeats = 0;
        fHPS = 0;
        fMoveSpeed = 0;
        fViewSize = 0;
    }
}
