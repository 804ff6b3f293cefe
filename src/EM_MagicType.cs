//技能释放方式 (MagicDT.CastingType)
public enum EM_MagicType
{
    SummonSlave = 3,
}
