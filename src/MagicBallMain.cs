/*
 * Drives one spell effect through its stages, tracked in m_iStep: cast (C), hit (H) and return
 * (B). f_Start stores the caster, target and MagicDT and starts stage C at once. Each stage plays
 * either a ccSprite state or an instantiated Magic2 prefab, held in m_Magic2Obj and
 * m_ccAnimationControl. Update moves the ball toward m_EndPos. Arrival or the end of an animation
 * reports back through the caster's RoleControl callbacks, and the public f_Play_H and f_Play_B
 * start the later stages.
 */
using UnityEngine;

public class MagicBallMain : MonoBehaviour {
	
	public int				m_iMagicId;
	/// <summary>
	/// Read-only view of the bCalcAttack argument to f_Start; nothing in this class acts on it.
	/// </summary>
	public	bool	m_bCalcAttack {
		get {
			return _bCalcAttack;
		}
	}
	bool _bCalcAttack = false;
	/// <summary>
	/// Non-null only while a Magic2 prefab is live; Walking and OnPlayComplete use it to decide
	/// whether m_Magic2Obj must be destroyed.
	/// </summary>
	ccAnimationControl		m_ccAnimationControl;
	GameObject				m_Magic2Obj;
	bool					m_bDoUpdateDepth = false;
	
	float		m_CastingTime;
	
	public float 	m_fH_Z = 0;
	int			m_iStep 		= 0;						//0未播放, 1播放C, 2播放H, 3播放B
	/// <summary>
	/// End point when there is no target, and for summons.
	/// </summary>
	Vector3		m_UsePos;
	/// <summary>
	/// 技能使用位置
	/// </summary>
	/// <returns>The use position.</returns>
	public Vector3 f_GetUsePos() {
		return m_UsePos;
	}

	public	Vector3	m_EndPos;

	ccSprite						m_ccSprite;
	RoleControl						m_RoleControl;
	MonsterPoolDT					m_BeAttackMonsterPoolDT	= null;
	BuildInfor						m_BeBuildInfor = null;	
	/// <summary>
	/// Distance per second passed to MoveTowards in Walking.
	/// </summary>
	float							m_fSpeed;
	/// <summary>
	/// Stage marker for the callbacks: waiting in C, walking in H, attacking in B.
	/// </summary>
	PlayerState						m_State;
	/// <summary>
	/// Set by f_Start; Play_C, f_Play_H and f_Play_B do nothing until then.
	/// </summary>
	bool							m_bInitOK;
	public	MagicDT					m_MagicDT;
	Transform						m_MagicBall;
	public	int						m_iOpType;				//0主动攻击, 被动攻击
	public  int						m_iMagicAttackNum;
	GameObject				m_Target;
	
	
	
	

	/// <summary>
	/// Placement mode from MagicDT: 1 leaves from the caster and turns to face the target; 2 and 3
	/// appear at the end point with fixed offsets; 4 and 5 stay still during stage C and finish it
	/// when the animation completes.
	/// </summary>
	int					m_iActCType = 1;
	/// <summary>
	/// When true, Play_C scatters the end point in x and z.
	/// </summary>
	bool				m_bStartRandY = false;
	/// <summary>
	/// Where stage H placed the ball; f_Play_B restarts from here.
	/// </summary>
	Vector3				m_LastPos;
	
	public MagicDT f_GetMagicDT() {
		return m_MagicDT;
	}
	
	
	public MonsterPoolDT f_GetBeAttackRole() {
		return m_BeAttackMonsterPoolDT;
	}
	
	public BuildInfor f_GetBeAttackBuild() {
		return m_BeBuildInfor;
	}
	
	/// <summary>
	/// Requires f_Start first, since m_MagicDT is only assigned there.
	/// </summary>
	public	bool	f_CheckIsRangAttackMagic() {
		if (m_MagicDT.CastingType == 2 || m_MagicDT.CastingType == 5)
			return true;
		return false;
	}
	
	public	bool	f_CheckIsSunmmon() {
		if (m_MagicDT.CastingType == 3) {
			return true;
		}
		
		return false;
	}
	
	
	public GameObject f_GetTarget() {
		return m_Target;
	}
	
	
	/// <summary>
	/// Expects a child named "MagicBall" carrying a ccSprite; sprite completion drives stage
	/// changes through OnPlayComplete.
	/// </summary>
	void Awake() {
		m_MagicBall					= transform.Find("MagicBall");
		m_ccSprite					= m_MagicBall.GetComponent<ccSprite>();					
		m_ccSprite.AddEventListener(MessageDef.PLAYSPRITECOMPLETE, OnPlayComplete);
		m_ccSprite.f_ForceUpdateXY();
		m_ccSprite.intervalTime		= 0.05f;
		
		m_Target		= null;
		m_iStep 		= 0;						//0未播放, 1播放C, 2播放H, 3播放B
	}

	/// <param name="tRoleControl">发技能的角色</param>
	/// <param name="tBeAttackMonsterPoolDT">被攻击的目标.</param>
	/// <param name="tMagicDT">技能数据</param>
	/// <param name="iOpType">0播放在支援技能角色身上.</param>
	public void		f_Start(RoleControl tRoleControl, MonsterPoolDT tBeAttackMonsterPoolDT, BuildInfor tBuildInfor, MagicDT tMagicDT, int iOpType, int iMagicAttackNum, Vector3 tUsePos, bool bStartRandY = false, bool bCalcAttack = true) {
		_bCalcAttack = bCalcAttack;
		m_bStartRandY = bStartRandY;
		m_UsePos = tUsePos;
		m_RoleControl				= tRoleControl;
		m_MagicDT					= tMagicDT;
		m_BeAttackMonsterPoolDT		= tBeAttackMonsterPoolDT;
		m_BeBuildInfor				= tBuildInfor;
		m_iOpType					= iOpType;
		m_iMagicAttackNum			= iMagicAttackNum;
		m_fSpeed					= tMagicDT.fSpeed;
		m_iActCType 				= tMagicDT.iActCType;
		if (!MagicTools.f_CheckIsMagic2(m_MagicDT.ACThit)) {
			m_ccSprite.f_LoadMagicV2(tMagicDT, m_MagicDT.ACTc, m_MagicDT.ACThit, m_MagicDT.ACTb, m_MagicDT.aFrame);
		}
		
		// Must come before Play_C, which returns early while this is false.
		m_bInitOK		= true;
		
		m_iMagicId		= m_MagicDT.Id;
		Play_C();
	}
	
	
	/// <summary>
	/// Stage C: chooses the target and end point, places the ball according to m_iActCType, and
	/// starts the cast animation.
	/// </summary>
	void Play_C() {
		if (!m_bInitOK)
			return;
		
		m_ccAnimationControl	= null;
			
		m_iStep			= 1;
		float	fSaveX		= 0;
		float	fSaveZ		= 0;
		if (m_bStartRandY) {
			// With fEffectRange 4 the scatter is drawn from -2 to 2 on each axis.
			float	fRange		= m_MagicDT.fEffectRange / 2;
			fSaveX = ccMath.f_GetRand(fRange * -1, fRange);
			fSaveZ = ccMath.f_GetRand(fRange * -1, fRange);
		}
		if (MagicTools.f_CheckIsSunmmon(m_MagicDT)) {
			//-------------召唤
			m_EndPos		= m_UsePos;
			m_fH_Z			= 0;
		}
		else {
			// With no target, m_Target stays null, so Walking does not re-aim and the ball flies
			// to m_UsePos.
			if (m_BeAttackMonsterPoolDT == null && m_BeBuildInfor == null) {
				m_Target		= null;
				m_EndPos		= m_UsePos;
			} else {
				if (m_BeAttackMonsterPoolDT != null) {
					m_Target		= m_BeAttackMonsterPoolDT.m_RoleObj;	
				} else if (m_BeBuildInfor != null) {
					m_Target		= m_BeBuildInfor.m_hBuildHandler;
				}
				m_EndPos	= m_Target.transform.position;
			}
			
			
			m_fH_Z			= 0;
			// With ACThit_Y of 0, only a building supplies a hit height; otherwise the target, or
			// the caster when there is no target, is asked for it.
			if (m_MagicDT.ACThit_Y == 0f) {
				if (m_BeBuildInfor != null) {
					m_fH_Z			= m_BeBuildInfor.m_hBuild.f_GetBeHitZ(m_MagicDT.ACThit_Y);
				}
			} else {
				if (m_BeAttackMonsterPoolDT != null) {
					RoleControl	tRoleControl	= RoleTools.f_GetRoleControl(m_BeAttackMonsterPoolDT);
					m_fH_Z			= tRoleControl.f_GetBeHitZ(m_MagicDT.ACThit_Y);
				} else if (m_BeBuildInfor != null) {
					m_fH_Z			= m_BeBuildInfor.m_hBuild.f_GetBeHitZ(m_MagicDT.ACThit_Y);
				} else {
					m_fH_Z			= m_RoleControl.f_GetBeHitZ(m_MagicDT.ACThit_Y);
				}
			}
			
			// The hit height goes into z; y is set separately to 1 or 2.
			m_EndPos.z		= m_EndPos.z + m_fH_Z;
		}
		
		
		
		
		Vector3	vPos			= m_RoleControl.transform.position;
		// Without a cast animation, the ball jumps to the end point and reports stage C at once
		// (else branch).
		if (m_MagicDT.ACTc != string.Empty) {
			m_State = PlayerState.waiting;			
			// The branch only decides m_bDoUpdateDepth, because y is set to 1 for every type just
			// below.
			if (m_iActCType == 2 || m_iActCType == 3 || m_iActCType == 4 || m_iActCType == 5) {
				vPos.y = 1;
				m_bDoUpdateDepth	= false;
			} else {
				m_bDoUpdateDepth	= true;
			}
			vPos.y = 1;
			// Type 5 casts wait a random 0.6 to 1.6 seconds, held paused until DoSleepTime resumes
			// them.
			if (m_MagicDT.CastingType == 5) {
				//-------------2008-06-22: 用在大招上
				if (m_iActCType == 2) {
					// Type 2 appears at the scattered end point raised 1 in z; type 3 is offset 1
					// in x and 1.75 in z; other types sit on the end point with y 1.
					vPos	= m_EndPos;
					vPos.x	+= fSaveX;
					vPos.z	+= fSaveZ;
					m_EndPos.x	+= fSaveX;
					m_EndPos.z	+= fSaveZ;
					vPos.z += 1;
					transform.position	= vPos;
					transform.rotation	= Quaternion.Euler (0, 0, 0);
				} else if (m_iActCType == 3) {
					vPos	= m_EndPos;
					vPos.x	+= fSaveX;
					vPos.z	+= fSaveZ;
					m_EndPos.x	+= fSaveX;
					m_EndPos.z	+= fSaveZ;
					
					vPos.x += 1;
					vPos.z += 1.75f;
					transform.position	= vPos;
					transform.rotation	= Quaternion.Euler (0, 0, 0);
				} else {
					m_EndPos.x	+= fSaveX;
					m_EndPos.z	+= fSaveZ;
					m_EndPos.y	= 1;
					vPos		= m_EndPos;
					transform.position = vPos;					
				}
				m_fStartSleep	= ccMath.f_GetRand(0.6f, 1.6f);
				if (MagicTools.f_CheckIsMagic2(m_MagicDT.ACTc)) {
					CreateMagicMovie_ACTc();
					if (m_fStartSleep > 0) {
						m_ccAnimationControl.f_Pause();
					}
				} else {
					// Types 4 and 5 pass the frame count from f_GetFrameNum; all other types pass
					// -99.
					int iFrame	= m_ccSprite.f_GetFrameNum(m_State);
					if (m_iActCType == 4 || m_iActCType == 5) {
						//不处理
					} else {
						iFrame	= -99;
					}
					if (m_fStartSleep > 0) {
						m_ccSprite.f_PlayerState(m_State, 0, iFrame, true);
					} else
						m_ccSprite.f_PlayerState(m_State, 0, iFrame);
				}
			} else {
				// Type 1 starts at the caster, raised by the caster's hit height for 0.5. Type 4
				// gets no position here.
				if (m_iActCType == 1) {
					vPos.z += m_RoleControl.f_GetBeHitZ(0.5f);
					transform.position = vPos;
				} else if (m_iActCType == 2) {
					vPos	= m_EndPos;
					vPos.x	+= fSaveX;
					vPos.z	+= fSaveZ;
					m_EndPos.x	+= fSaveX;
					m_EndPos.z	+= fSaveZ;
					vPos.z += 1;
					transform.position	= vPos;
					transform.rotation	= Quaternion.Euler (0, 0, 0);
				} else if (m_iActCType == 3) {
					vPos	= m_EndPos;
					vPos.x	+= fSaveX;
					vPos.z	+= fSaveZ;
					m_EndPos.x	+= fSaveX;
					m_EndPos.z	+= fSaveZ;
					
					vPos.x += 1;
					vPos.z += 1.75f;
					transform.position	= vPos;
					transform.rotation	= Quaternion.Euler (0, 0, 0);
				} else if (m_iActCType == 5) {
					transform.position = m_EndPos;
				}
				if (MagicTools.f_CheckIsMagic2(m_MagicDT.ACTc)) {
					CreateMagicMovie_ACTc();
				} else {
					int iFrame	= m_ccSprite.f_GetFrameNum(m_State);
					if (m_iActCType == 4 || m_iActCType == 5) {
						//不处理
					} else {
						iFrame	= -99;
					};
					m_ccSprite.f_PlayerState(m_State, 0, iFrame);
				}
			}
		} else {
			transform.position = m_EndPos;
			m_RoleControl.f_CallBack_MagicBall_C(this);
		}
		
		
		// Type 1 hides the sprite; Update shows it again once m_fShowSleep runs out.
		if (m_iActCType == 1) {
			m_fShowSleep = 0.07f;
			m_ccSprite.active		= false;
		} else {
			m_fShowSleep = 0;
		}
	}
	
	/// <summary>
	/// Loads the prefab from base path + name + "/" + name, parents it at the local origin, and
	/// finds the child of the same name. It gives that child a ccAnimationControl if it has none
	/// and listens for completion and attack events. It returns silently if loading fails.
	/// </summary>
	void CreateMagicMovie_ACTc() {
		//------------------------2008-06-15 Magic2
		Object	_MagicObj		= ResLoad.LoadRes(GloData.glo_MMagic2Path+ m_MagicDT.ACTc+ "/" + m_MagicDT.ACTc);
		if (_MagicObj == null)
			return;
		m_Magic2Obj							= Instantiate(_MagicObj) as GameObject;		
		if (m_Magic2Obj == null)
			return;
		m_Magic2Obj.transform.parent				= transform;
		m_Magic2Obj.transform.localPosition			= new Vector3(0, 0, 0);
		Transform	MagicName			= m_Magic2Obj.transform.FindChild(m_MagicDT.ACTc);
		
		m_ccAnimationControl				= MagicName.GetComponent<ccAnimationControl>();
		if (m_ccAnimationControl == null)
			m_ccAnimationControl			= MagicName.gameObject.AddComponent<ccAnimationControl>();
		m_ccAnimationControl.AddEventListener(MessageDef.PLAYSPRITECOMPLETE, OnPlayComplete);
		m_ccAnimationControl.AddEventListener(MessageDef.MAGICATTACK, OnMagicAttack);
		
		m_ccAnimationControl.f_Resume();
	}
	

	/// <summary>
	/// Same steps for the hit animation, placed 2 up in local y; load failures raise an assert.
	/// </summary>
	void CreateMagicMovie_ACThit() {
		//------------------------2008-06-15 Magic2
		Object	_MagicObj		= ResLoad.LoadRes(GloData.glo_MMagic2Path + m_MagicDT.ACThit+ "/" + m_MagicDT.ACThit);
		if (_MagicObj == null) {
			MessageBox.ASSERT("CreateMagicMovie_ACThit Fail " + m_MagicDT.ACThit);
			return;
		}
		
		m_Magic2Obj							= Instantiate(_MagicObj) as GameObject;		
		if (m_Magic2Obj == null) {
			MessageBox.ASSERT("2CreateMagicMovie_ACThit Fail " + m_MagicDT.ACThit);
			return;
		}
		m_Magic2Obj.transform.parent				= transform;
		m_Magic2Obj.transform.localPosition			= new Vector3(0, 2, 0);
		Transform	MagicName			= m_Magic2Obj.transform.FindChild(m_MagicDT.ACThit);
		m_ccAnimationControl				= MagicName.GetComponent<ccAnimationControl>();
		if (m_ccAnimationControl == null)
			m_ccAnimationControl			= MagicName.gameObject.AddComponent<ccAnimationControl>();
		m_ccAnimationControl.AddEventListener(MessageDef.PLAYSPRITECOMPLETE, OnPlayComplete);
		m_ccAnimationControl.AddEventListener(MessageDef.MAGICATTACK, OnMagicAttack);
		m_ccAnimationControl.f_Resume();
	}
	
	/// <summary>
	/// Same steps for the return animation, at the local origin.
	/// </summary>
	void CreateMagicMovie_ACTb() {
		//------------------------2008-06-15 Magic2		
		Object	_MagicObj		= ResLoad.LoadRes(GloData.glo_MMagic2Path + m_MagicDT.ACTb+ "/" + m_MagicDT.ACTb);
		if (_MagicObj == null) {
			MessageBox.ASSERT("CreateMagicMovie_ACTb Fail " + m_MagicDT.ACTb);
			return;
		}
		
		m_Magic2Obj							= Instantiate(_MagicObj) as GameObject;		
		if (m_Magic2Obj == null) {
			MessageBox.ASSERT("2CreateMagicMovie_ACTb Fail " + m_MagicDT.ACTb);
			return;
		}
		m_Magic2Obj.transform.parent				= transform;
		m_Magic2Obj.transform.localPosition			= new Vector3(0, 0, 0);
		Transform	MagicName			= m_Magic2Obj.transform.FindChild(m_MagicDT.ACTb);
		m_ccAnimationControl				= MagicName.GetComponent<ccAnimationControl>();
		if (m_ccAnimationControl == null)
			m_ccAnimationControl			= MagicName.gameObject.AddComponent<ccAnimationControl>();
		m_ccAnimationControl.AddEventListener(MessageDef.PLAYSPRITECOMPLETE, OnPlayComplete);
		m_ccAnimationControl.AddEventListener(MessageDef.MAGICATTACK, OnMagicAttack);
		m_ccAnimationControl.f_Resume();
	}
	
	/// <summary>
	/// Stage H: the ball stands at the end point with y 2, and Update does not move it. The stage
	/// ends on animation completion, or immediately when there is no hit animation.
	/// </summary>
	public void f_Play_H() {
		if (!m_bInitOK)
			return;
		m_iStep			= 2;
		m_EndPos.z 		= m_EndPos.z + m_fH_Z;
		transform.rotation	= Quaternion.Euler (0, 0, 0);		
		
		Vector3 vPos	= new Vector3(m_EndPos.x, 2, m_EndPos.z);
		transform.position	= vPos;
		m_LastPos	= transform.position;

		if (m_MagicDT.ACThit != string.Empty) {
			m_State = PlayerState.walking;
			if (MagicTools.f_CheckIsMagic2(m_MagicDT.ACThit)) {
				CreateMagicMovie_ACThit();
			} else {
				m_ccSprite.f_PlayerState(PlayerState.walking, 0, -99);
			}
		} else {
			m_RoleControl.f_CallBack_MagicBall_H(this);
		}
	}
	/// <summary>
	/// Stage B: ends at once if the caster is dead. Otherwise the ball flies from m_LastPos back to
	/// the caster. Needs a ccLookAt on this object.
	/// </summary>
	public void f_Play_B() {
		if (!m_bInitOK)
			return;
		if (RoleTools.f_CheckNpcIsDie(m_RoleControl)) {
			m_RoleControl.f_CallBack_MagicBall_B(this);
			return;
		}
		
		m_iStep			= 3;
		transform.position	= m_LastPos;
		
		if (m_MagicDT.ACTb != string.Empty) {
			m_State = PlayerState.attacking;
			if (MagicTools.f_CheckIsMagic2(m_MagicDT.ACTb)) {
				CreateMagicMovie_ACTb();
				transform.localRotation	= new Quaternion(0, 0, 0, 0);
			} else {
				m_ccSprite.f_PlayerState(PlayerState.attacking, 0, -99);
			}
			
			// The caster becomes the target, so Walking follows it as it moves; arrival in the
			// attacking state fires the B callback.
			m_Target	= m_RoleControl.gameObject;
			m_EndPos	= m_RoleControl.gameObject.transform.position;
			transform.GetComponent<ccLookAt>().Obj = m_RoleControl.gameObject;
		} else {
			m_RoleControl.f_CallBack_MagicBall_B(this);
		}		
	}
	
	
	/// <summary>
	/// Seconds the sprite stays hidden; Play_C overwrites the default.
	/// </summary>
	float		m_fShowSleep	= 0.1f;
	/// <summary>
	/// Negative means no start delay; -99 marks it as spent.
	/// </summary>
	float		m_fStartSleep	= -99;
	
	/// <summary>
	/// Returns true while the start delay runs, which blocks Update. When it expires it resumes the
	/// Magic2 animation, or the sprite if there is none. A 0.8 s delay at 60 fps lasts about 48
	/// frames.
	/// </summary>
	bool	DoSleepTime() {	
		if (m_fStartSleep < 0) {
			return false;
		}
		
		m_fStartSleep -= Time.deltaTime;
		
		if (m_fStartSleep < 0) {
			m_fStartSleep = -99;
			if (m_ccAnimationControl != null) {
				m_ccAnimationControl.f_Resume();
			} else {
				m_ccSprite.OnResumeGame();
			}
			return false;
		}
		return true;
	}
	
	
	
	// Update is called once per frame
	void Update () {
		if (DoSleepTime()) {
			return;
		}
		
		// Keeps the sprite hidden every frame until the countdown crosses zero.
		if (m_fShowSleep > 0) {
			m_ccSprite.active	= false;
			m_fShowSleep -= Time.deltaTime;
			if (m_fShowSleep < 0) {
				m_ccSprite.active = true;
			}
		}
		
		// Stage C of types 4 and 5 and all of stage H stay put; every other case moves.
		if (m_iStep == 1 && (m_iActCType == 4 || m_iActCType == 5)){
		} else if (m_iStep != 2) {
			Walking();
		}
		
		if (m_iStep != 2) {
			
			
			// Depth-updated balls take y from their distance; the rest are pinned at y 2.
			if (m_bDoUpdateDepth) {
				UpdateDepth();
			} else {
				tPos = transform.position;
				tPos.y = 2;
				transform.position = tPos;
			}
		}
	}
	/// <summary>
	/// Scratch values reused every frame.
	/// </summary>
	float fX, fZ;
	Vector3	tPos;
	/// <summary>
	/// A ball arrives once both x and z are within 0.18 of the end point, a square rather than a
	/// circle. So fX 0.1 with fZ 0.2 still moves.
	/// </summary>
	void Walking() {
		fX	= transform.position.x - m_EndPos.x;
		fZ	= transform.position.z - m_EndPos.z;
		if (fX > 0.18f || fX < -0.18f || fZ > 0.18f || fZ < -0.18f) {
			Vector3	myPos	= transform.position;
			myPos.y = m_EndPos.y;			
			// The step is taken before m_EndPos is re-aimed at the target, so the ball chases a
			// moving target one frame late.
			tPos	= Vector3.MoveTowards(myPos, m_EndPos, Time.deltaTime * m_fSpeed);
			if (m_Target != null) {
				m_EndPos	= m_Target.transform.position;
				m_EndPos.z += m_fH_Z;
			}
			tPos.y = 1f;
			transform.position = tPos;
			
			// Type 1 yaws toward the target at its own height, so it never tilts.
			if (m_iActCType == 1) {
				Vector3 StrikTarget = m_EndPos;
				StrikTarget.y = transform.position.y;
				transform.LookAt(StrikTarget);				
			}
		} else {
			// Unity's overloaded == also counts a destroyed target as null.
			if (m_MagicDT.CastingType == 1) {
				if (m_Target == null) {
					//目标消失
					m_RoleControl.f_CallBack_MagicBall_B(this);
					return;
				}
			}
			
			if (m_ccAnimationControl != null) {
				Destroy(m_Magic2Obj);
				m_ccAnimationControl		= null;
			}
			
			// This runs every frame the ball stays within range, so the callback repeats until the
			// stage changes or the object is destroyed.
			if (m_State == PlayerState.waiting) {
				
				m_RoleControl.f_CallBack_MagicBall_C(this);
			} else if (m_State == PlayerState.attacking) {
				m_RoleControl.f_CallBack_MagicBall_B(this);
			}
		}
	}
	/// <summary>
	/// Raises the magic attack event.
	/// </summary>
	/// <param name="e">E.</param>
	void OnMagicAttack(FLEventBase	e) {
		//-------------持续伤害，打3-4次
		EventRetDT		retDT		= (EventRetDT)e.oRetData;
		m_RoleControl.f_CallBack_MagicBall_H_Time(this, retDT.m_strRet);
	}
	void OnPlayComplete(FLEventBase	e) {
		//-------------继续播放飞弹效果

		if (m_ccAnimationControl != null) {
			// For a type 1 cast the prefab stays alive; arrival in Walking ends the stage instead.
			if (m_iStep == 1 && m_iActCType == 1) {
				return;
			}
			Destroy(m_Magic2Obj);
			m_ccAnimationControl		= null;
		}
		
		// Unless the spell is a rebirth, a dead caster ends the effect through the B callback.
		if (!m_MagicDT.m_bIsReBirth) {
			//————怪死了，还在过来砸，此时就算了吧
			if (RoleTools.f_CheckNpcIsDie(m_RoleControl)) {
				m_RoleControl.f_CallBack_MagicBall_B(this);
				return;
			}
		}
		
		if (m_iStep == 1) {
			if (m_iActCType == 4 || m_iActCType == 5) {
				//------------落到主角身上后开始作用
				transform.position = m_EndPos;
				m_RoleControl.f_CallBack_MagicBall_C(this);
				return;
			}
		}
		
		// Completion of the hit animation ends stage H; in other states only the steps above
		// apply.
		if (m_State == PlayerState.walking) {
			m_RoleControl.f_CallBack_MagicBall_H(this);
			
		}
	}
	
	/// <summary>
	/// Destroying this object also removes any Magic2 child parented under it.
	/// </summary>
	public void f_Destory() {
		m_ccAnimationControl		= null;
		Destroy(	gameObject);
	}
	
	/// <summary>
	/// Skipped while StaticValue.m_bLoading is set. y is (50 − distance to m_YPos) × 0.01, so a
	/// distance of 20 gives 0.3 and anything past 50 goes negative.
	/// </summary>
	public void UpdateDepth() {
		if (StaticValue.m_bLoading) {
			return;
		}
		
		
		if (m_bDoUpdateDepth) {
			tt						= 50 - Vector3.Distance(StaticValue.m_YPos.position, transform.position);
			m_vCheckLocalPos		= transform.position;
			m_vCheckLocalPos.y		= (float)(tt * 0.01);
			
			
			transform.position	= m_vCheckLocalPos;
		}
	}
	Vector3	m_vCheckLocalPos;
	float	tt;
}
