/// <summary>
/// Binds a role, a magic entry and an index together, and the constructor stores all three exactly
/// as passed.
/// </summary>
public class UIMagicDT
{
    public int m_iIndex;
	public RoleControl m_RoleControl;
	public MagicDT m_MagicDT;
	public UIMagicDT (RoleControl tRoleControl, int iIndex, MagicDT tMagicDT)
	{
		m_RoleControl = tRoleControl;
		m_MagicDT = tMagicDT;
        m_iIndex = iIndex;
	}
}
