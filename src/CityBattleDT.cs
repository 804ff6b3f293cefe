/*
 * Holds a hero pool and a monster pool for the attacking side. The constructor creates both, each
 * with false.
 */
using UnityEngine;

public class CityBattleDT{

	//我方英雄池
	public HeroPool m_AttackHeroPool;
	
	//我方NPC池
	public MonsterPool m_AttackMonsterPool;

	public CityBattleDT(){
		m_AttackHeroPool = new HeroPool(false);
		m_AttackMonsterPool = new MonsterPool(false);
	}
	
}
