//技能 SpellDamage 第1项中以自身为中心按范围检测的类型
public enum EM_Effect_Check
{
    EFFECT_CHECK_TYPE_BY_RANG = MagicDT.const_Self_AndFriend,
    EFFECT_CHECK_TYPE_BY_RANGE = MagicDT.const_Enemy,
    /// <summary>
    /// Only this member has a literal value; the other two take MagicDT constants.
    /// </summary>
    EFFECT_CHECK_TYPE_BY_RANG_BUILD = 6,
}
