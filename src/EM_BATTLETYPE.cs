//关卡战斗类型 (StateDT.m_iStateType)
public enum EM_BATTLETYPE
{
    /// <summary>
    /// Each value equals its EM_State_Type member, so the two compare directly as ints.
    /// </summary>
    RECENT = (int)EM_State_Type.BraveBattle,
    ARENA = (int)EM_State_Type.LadderBattle,
}
