//HP监听命令 (HPListen.m_iCommand 保存的是 BuffHarmDT 的 Id)
public enum EM_HPLISTEN_COMMAND
{
    CHANGE_ATTACK_ADD = BuffHarmDT.const_HarmType_Hp_InRang_First,
    CHANGE_BASICATTACK_ADD = BuffHarmDT.const_HarmType_Hp_InRang_Only,
}
