/// <summary>
/// One configuration row per guild level, stored as given.
/// </summary>
public class GuildLvDT
{
	/*--------------------策划用的数据---------*/

	public int GuildLV;//			等级
	public int GuildEXP;//			升级需要的公会经验
	public int GuildMember;//		人员上限
	public int GuildBuildLV;//		公会殿等级
	public int GuildBuildHP;//		公会殿耐久
}
