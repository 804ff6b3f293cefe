/*
 * Plain holder for a spell's targets, data, use position and iWay.
 */
using UnityEngine;

public class MagicPoolDT {
	//----------输出显示
	public	MonsterPoolDT	m_BeAttackMonsterPoolDT;
	public	BuildInfor	m_BeAttackBuildInfor;
	
	public	MagicDT		m_MagicDT;
	public	Vector3		m_UsePos;
	public	int			iWay;
}
