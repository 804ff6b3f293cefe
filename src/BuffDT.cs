/*
 * Holds one buff: its designer-table columns, the runtime timers, and a list of harm entries. The
 * m_RoleControl setter passes the casting role on to every harm entry. m_iAttackFP reports the
 * caster's current attack power while the caster lives, and the stored _iAttackFP otherwise. Clone
 * gives each copy its own freshly reset harm list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BuffDT{
	
	/*--------------------策划用的BUFF数据---------*/
	
	public int Id;			//	BUFFID
	public string strName;		//	名称
	public int EffectID;		//	特效ID	
	public string Readme;		//	描述
	public int Property;		//	属性
	public float fTime;		//	持续时间
	public int iType;			//	类型(0广播增益1广播伤害2单体增益3单体伤害4广播治疗5单体治疗,6怪物冲锋给自己加动画,7持续性战术)
	public float fPreSec;		//	跳动几秒生效	/怪物是移动速度
	public string SpellDamage;	//	伤害比例	(给自己的)	
	public int iClass;		//	类型分类
	public int iSoundId;       //  触发状态的音效
	public int iEffect;        //  生成的特效
	public int iAureoleShow_My;  //显示BUFF光环
	public int iAureoleShow_Other;  //显示BUFF光环
	public int iEffectShowType;  //特效同时显示(1)
    public int iDieHaveRun;     //死亡时是否继续运行(1)
	public float DelayTime;  //延迟多久生效
	
	/*--------------------策划用的BUFF数据---------*/

	/*--------------------服务器BUFF需要的数据---------*/

	//已持续的时间
	public float m_iLiveTime = 0f;
	
	//已休息的时间
	public float m_iSleepTime = 0f;
	
	//施法时的攻击力
	public int _iAttackFP = 0;

	//控制角色
    RoleControl _RoleControl=null;
    /// <summary>
    /// The setter copies the role only into harm entries already in m_aBuffHarmDT. Entries added
    /// later keep whatever role they had until the setter runs again.
    /// </summary>
    public RoleControl m_RoleControl
    {
        get
        {
            return _RoleControl;
        }
        set
        {

            _RoleControl = value;

            foreach (BuffHarmDT tBuffHarmDT in m_aBuffHarmDT) {
                tBuffHarmDT.m_RoleControl = _RoleControl;
            }

        }
    }

    /// <summary>
    /// 角色死亡后不再修改buff的施法角色
    /// </summary>
    public int m_iAttackFP {
        // The death check comes first, so a dead caster always yields the stored _iAttackFP. A
        // live caster yields its current FP, and a null caster falls back to the stored value.
        get {

            if (RoleTools.f_CheckNpcIsDie(m_RoleControl)) { //角色死亡后就不再修改施法角色的攻击力
                return _iAttackFP;
            }
            else {
                if (m_RoleControl != null)
                {
                    return RolePropertyTools.f_GetFP(m_RoleControl);
                }
                else {
                    return _iAttackFP;
                }
            }
        }
    }
	
	//使用技能的对象
	public MagicDT m_MagicDT=null;
	
    //限制DelayTime
    public float m_fDelayTime = 0f;

	/*--------------------服务器BUFF需要的数据---------*/
	
	//配置 BuffHarm
	public EffectDT m_EffectDT = null;
	
	public List<BuffHarmDT> m_aBuffHarmDT = new List<BuffHarmDT>();

    //复活的BUFF
    public bool m_bIsReBirth = false;

    /// <summary>
    /// MemberwiseClone shares m_MagicDT, m_EffectDT and the role with the source. Only the harm
    /// list is rebuilt.
    /// </summary>
    public BuffDT Clone() {

        BuffDT t = (BuffDT)this.MemberwiseClone();

        t.m_aBuffHarmDT = new List<BuffHarmDT>();

        foreach (BuffHarmDT v in m_aBuffHarmDT)
        {
            BuffHarmDT t2 = v.Clone();
            // Both flags are cleared on each cloned harm entry, so the new buff can apply its
            // harms again even if the source's entries were used or removed.
            t2.bUnUse = false;
            t2.bUse = false;
            

            t.m_aBuffHarmDT.Add(t2);
        }

        return t;

    }
}
