/*
 * Runs one map building: its look, health bar, guard monsters and timed resource production.
 * f_Init stores the BuildInfor record, and Update/FixedUpdate stay idle until then. After that,
 * FixedUpdate advances production, ticks BuildAI, spawns guards through a timer in m_fLiveTime and
 * adjusts the building's height. A delayed coroutine started by f_ChangeBuildForId picks the
 * visual, either a prefab with Head/Foot children or a ccSprite sheet, and adds a collider. Most
 * later size and hit-height queries branch on whether m_Build2Obj exists. Guards spawned here are
 * kept in m_aAttackMonster, and every kill, help and move-order call goes through that list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ccU3DEngine;

//=====================================================================================
//作　用:基地
//=====================================================================================

public partial class Build : MonoPauseRun{
	#region 变量

	public int			m_iMapBuildId;			//地图建筑的编号
	public int			m_iBuildSCId;			//建筑SC表的Id
	/// <summary>
	/// Set only when the prefab visual is used, and cleared again when the sprite visual replaces
	/// it.
	/// </summary>
	private ccAnimationControl  m_ccAnimationControl;
	/// <summary>
	/// Prefab visual parented under m_Build. While it is non-null, height, width, hit height and
	/// HP-bar position come from its Head/Foot children instead of the ccSprite.
	/// </summary>
	private GameObject  m_Build2Obj;
	private Transform m_tfHeadPos;
	private Transform m_tfFootPos;
	private bool		m_bBaseBuild = false;				//是否是基地
	private Vector3     m_PostDoor;             //大门的位置
	/// <summary>
	/// Stored by f_SetPostDoor and only read back through f_GetNextRandPathId.
	/// </summary>
	private int         m_iNextRandPathId;       //门外的寻路的点

	private BuildAI		m_BuildAI;
	/// <summary>
	/// Assigned only by f_AddBoxCollider. OnCanBuilding toggles it, so it is expected to exist
	/// whenever a free build spot receives that message.
	/// </summary>
	private BoxCollider	m_BoxCollider;
	private SphereCollider	m_SphereCollider;
	private SpriteRenderer	m_SpriteRenderer;
	bool m_bShowWaitBuildPopMenu = false;
	private ccSprite		m_RoleccSprite;
	public HealthBarManager  m_HPClone;
	/// <summary>
	/// Created lazily by CreateHP on the first f_LostBlood. Every caller checks it for null first.
	/// </summary>
	private HealthBarManager m_HpManager;
	public UISprite m_StoneSp;
	/// <summary>
	/// Clickable production icon in the 2D UI. Created on the first ShowWaitClickProduce that has
	/// stock, then only shown, hidden and moved.
	/// </summary>
	private UISprite m_Stone;
	/// <summary>
	/// GameObjects of the guard roles spawned by this building. Its Count is compared with
	/// BuildInfor.iCurSelAttackNpcNum to decide whether more guards are needed.
	/// </summary>
	private ArrayList m_aAttackMonster = new ArrayList();  
	private BuildInfor m_BuildInfor;
	private Transform Sel, m_Build;
	/// <summary>
	/// Last value computed by UpdateDepth on the walking layer: 50 minus the distance to
	/// StaticValue.m_YPos.
	/// </summary>
	public float tt;
	/// <summary>
	/// Spawn timer in seconds, also used as a state marker. -99 means spawning is stopped. 0 and
	/// upward means time is counting toward m_fRetime.
	/// </summary>
	float m_fLiveTime = 0f;
	/// <summary>
	/// Set at the end of f_Init. Update and FixedUpdate do nothing while it is false.
	/// </summary>
	bool m_bInitIsOK = false;
	private float m_fBuildPos = -0.4415398f;
	/// <summary>
	/// Delay between spawn steps in TestCanNeedCreateMonster.
	/// </summary>
	private float m_fRetime = 0.3f;
	private Vector3 temp;
	private Vector3 nguiPos;
	private Vector3 screenPos;

	public bool m_bDebug = true;
	/// <summary>
	/// Passed to the current map's f_MapDieEvent when this building dies. Set by
	/// f_SaveBirthPosDieEventData.
	/// </summary>
	private string m_strBirthPosDieEventData = string.Empty;
	private int m_iDestTeam = -97;

	//怪物明雷停留的点
	private string m_strNpcWalkPos = string.Empty;
	
	#endregion

	
	/// <summary>
	/// 初始化
	/// </summary>
	void Awake(){
		// BuildAI gets a back reference to this building and is ticked in FixedUpdate.
		m_BuildAI = new BuildAI(this);

		f_SetChildIsBuild();

		//获得建筑物资
		m_Build= transform.FindChild("Build");		//地图上小人
		m_RoleccSprite = m_Build.GetComponent<ccSprite>();
		m_SpriteRenderer = m_Build.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;

		Sel= transform.Find("Sel");
		// Initial value only. UpdateDepth overwrites this vector with the world position on each
		// run.
		m_vCheckLocalPos = new Vector3(m_Build.transform.localPosition.x,0,m_Build.transform.localPosition.z);
	}

	/// <summary>
	/// Clones m_HPClone into the "CustomPanel" UI object, so that object must exist in the scene.
	/// The bar is green for the local player's buildings and red otherwise, and it starts disabled;
	/// f_LostBlood enables it.
	/// </summary>
	void CreateHP() {
		m_HpManager = Object.Instantiate(m_HPClone) as HealthBarManager;
		m_HpManager.transform.parent = GameObject.Find("CustomPanel").transform;
		m_HpManager.transform.localRotation = Quaternion.identity;
		m_HpManager.transform.localScale = Vector3.one;

		Vector3 vGo;
		vGo = transform.position;

		// For the sprite visual, the bar sits f_GetBeHitZForPixel(30) above the building on z. For
		// the prefab visual, it sits 0.04 above the Head child.
		if (m_Build2Obj == null) {
			vGo.z += f_GetBeHitZForPixel(30);
		} else {
			vGo =  m_tfHeadPos.position;
			vGo.z += 0.04f;
		}
		m_HpManager.transform.position = vGo;
		
		if (m_BuildInfor.m_iUserId == StaticValue.m_PlayerDT.m_iUserId) {
			m_HpManager.f_SetForegroundColor(new Color(0f / 255.0f, 255f / 255.0f, 132f / 255.0f));
		} else {
			m_HpManager.f_SetForegroundColor(new Color(255f / 255.0f, 0f / 255.0f, 132f / 255.0f));
		}

		m_HpManager.f_SetHeight(30,30);
		m_HpManager.f_DisableHealthBar();
	}

	/// <summary>
	/// Stores the door position and the next path point outside it, for movement code elsewhere to
	/// read through the two getters.
	/// </summary>
	public void f_SetPostDoor(Vector3 Pos,int iNextRandPathId)
	{
		m_PostDoor = Pos;  //大门的位置
		m_iNextRandPathId = iNextRandPathId;
	}

	public Vector3 f_GetPostDoor()
	{
		return m_PostDoor;  //大门的位置		
	}

	public int f_GetNextRandPathId()
	{
		return m_iNextRandPathId;
	}

	/// <summary>
	/// 获得建筑的测试ID
	/// </summary>
	public int f_GetBuildId(){
		return m_iMapBuildId;
	}

	public BuildInfor f_GetBuildInfor(){
		return m_BuildInfor;
	}

	/// <summary>
	/// 初始化地图建筑物
	/// </summary>
	public void f_Init(int iMapBuildId, BuildInfor tBuildInfor)
	{
		m_iMapBuildId = iMapBuildId;
		m_BuildInfor = tBuildInfor;
		InitMessage();
		f_UpdateBlood();
		//基地封装成AI
		if(BuildTools.f_CheckBuildIsBaseBuild(m_BuildInfor))
		{
			m_bBaseBuild = true;
		}

		m_bInitIsOK = true;
	}

	/// <summary>
	/// Message handler for free build spots only. When the player's basic-building count has
	/// reached m_iBuildLimit and the player is also at max level, "CantBuild" is shown and clicks
	/// are disabled; otherwise "WaitBuild" is shown.
	/// </summary>
	void OnCanBuilding(object obj)
	{
		if (m_BuildInfor.m_iBuildType == EM_BUILD_TYPE.FREEBUILSPOS) {
			Transform trWaitBuild = m_BuildInfor.m_hBuildHandler.transform.FindChild("WaitBuild");
			Transform trCantBuild = m_BuildInfor.m_hBuildHandler.transform.FindChild("CantBuild");

			//判断是否可以建造；
			bool isLvLimit = StaticValue.m_PlayerDT.m_iBuildLimit <= StaticValue.m_BuildPool.f_GetBasicBuidNum(StaticValue.m_PlayerDT.m_iUserId);
			bool isPlayerMax = StaticValue.m_PlayerDT.m_iLv == GloData.glo_PlayerMaxLv;
			if (isLvLimit && isPlayerMax) {
				trWaitBuild.gameObject.SetActive (false);
				trCantBuild.gameObject.SetActive (true);
				m_BoxCollider.enabled = false;
			}  else {
				trWaitBuild.gameObject.SetActive (true);
				trCantBuild.gameObject.SetActive (false);
				m_BoxCollider.enabled = true;
			}

		}



	
	}

	/// <summary>
	/// Applies the global StaticValue.m_bShowBlood toggle to this building's bar, if it has one.
	/// </summary>
	void OnUIOpenCloseBlood(object obj)
	{
		if (m_HpManager != null) {
			if (StaticValue.m_bShowBlood == true) {
				m_HpManager.f_EnableHealthBar ();
			} else {
				m_HpManager.f_DisableHealthBar ();		
			}
		}
	}

	public void f_CloseBlood(){
		if (m_HpManager != null) {
			m_HpManager.f_DisableHealthBar ();		
		}
	}

	/// <summary>
	/// Records the new table id and defers the visual rebuild to ChangeBuildOutSize. The rebuild
	/// reads its data from m_BuildInfor.m_BuildDT, not from tBuildDT. The method always returns
	/// true.
	/// </summary>
	public bool f_ChangeBuildForId(BuildDT tBuildDT,float fDelayTime = 0)
	{
		m_iBuildSCId = tBuildDT.Id;

		StartCoroutine(ChangeBuildOutSize(fDelayTime));
		return true;
	}

	/// <summary>
	/// Waits fDelayTime, then rebuilds the visual. After that it adds a collider only if none
	/// exists: a 1.2-wide box on the player map, a sphere elsewhere. Base buildings have production
	/// stopped and all others have it started. Finally the visual holder is shifted by -fFoot on z.
	/// </summary>
	IEnumerator ChangeBuildOutSize(float fDelayTime)
	{	
		yield return new WaitForSeconds(fDelayTime);

			//显示模型资料
			string strPngFile = m_BuildInfor.m_BuildDT.strPngFile;
		
			// Prefab visuals replace the sprite. The sprite path reloads the sheet and then
			// destroys any earlier prefab, so only one of the two visuals is live at a time.
			if(BuildTools.f_CheckIsBuild2(strPngFile))
			{
			CreateBuild2(strPngFile);
			m_RoleccSprite = null;
			}else{

			if(m_RoleccSprite == null){
				m_RoleccSprite = m_Build.GetComponent<ccSprite>();
			}
			m_RoleccSprite.f_LoadBuild((m_BuildInfor.m_BuildDT.strPngFile), m_BuildInfor.m_BuildDT.iCol, m_BuildInfor.m_BuildDT.iRow, m_BuildInfor.m_BuildDT.DeathEffect,false,false);
			if(m_Build2Obj != null){
				GameObject.Destroy(m_Build2Obj);
			}
			m_ccAnimationControl = null;
			m_Build2Obj = null;
			}

			//显示Collider;
			Collider tCollider = GetComponent<Collider>();
			if(tCollider == null)
			{
				if(StaticValue.m_CurMapMain.f_GetMapType() == EM_MAPTYPE.PLAYERMAP)
				{
					f_AddBoxCollider(1.2f, 0f);
				}
				else
				{		
					f_AddSphereCollider();		
				}
			}

			//清空攻击区域显示
			Transform tRang = transform.FindChild("Rang");
			Vector3 vSize = new Vector3(0f,0f,0f);
			tRang.localPosition = vSize;

			//如果是基地
			if(BuildTools.f_CheckBuildIsBaseBuild(m_BuildInfor))
			{
				m_bBaseBuild = true;
				f_ProduceStop();
			}else{
				f_ProduceStart();
			}

			//大小
			Vector3 Pos = new Vector3(0f,0f,0f);
			Pos.z +=(-1 * m_BuildInfor.m_BuildDT.fFoot);

			m_Build.localPosition = Pos;

			OnUIOpenCloseBlood(null);

	}

	/// <summary>
	/// Loads the prefab from glo_MBuild2Path + name + "/" + name. If loading or instantiating
	/// fails, it returns with m_Build2Obj null, and callers fall back to the sprite paths. On
	/// success, m_tfHeadPos and m_tfFootPos come from the prefab's "Head" and "Foot" children.
	/// </summary>
	void CreateBuild2(string strBuild)
	{

		if(m_Build2Obj != null){
			GameObject.Destroy(m_Build2Obj);
			m_Build2Obj = null;
		}

		Object build = ResLoad.LoadRes(GloData.glo_MBuild2Path+strBuild+"/"+strBuild,true);

		if(build == null){
			return;
		}

		m_Build2Obj = Object.Instantiate(build) as GameObject;

		if(m_Build2Obj == null){
			return;
		}

		m_Build2Obj.transform.parent = m_Build;
		m_Build2Obj.transform.localPosition = new Vector3(0,0,0);
		m_Build2Obj.transform.localRotation = new Quaternion(0,0,0,0);

		m_ccAnimationControl = m_Build2Obj.GetComponent<ccAnimationControl>();	
		if(m_ccAnimationControl == null){
			m_ccAnimationControl = m_Build2Obj.AddComponent<ccAnimationControl>();
		}
		// The animation controller is added if the prefab lacks one, then resumed.
		m_ccAnimationControl.f_Resume();

		m_tfHeadPos = m_Build2Obj.transform.FindChild("Head");
		m_tfFootPos = m_Build2Obj.transform.FindChild("Foot");

		f_ShowRole();	
	}

	/// <summary>
	/// 播放一次出生后的动画
	/// </summary>
	void OnPlayComplete(FLEventBase e)
	{

	}


	/// <summary>
	/// 打开护卫建筑的AI控制逻辑
	/// </summary>
	public void f_OpenAI()
	{
		m_BuildAI.f_OpenAI();
	}
	
	void Update () {
		// All four conditions must hold before per-frame work runs. A building hidden through
		// f_UnShowRole also stops updating.
		if (m_bInitIsOK == false || IsPaused() || m_BuildInfor == null || f_IsShowRole() == false)
			return;

		UpdateProduceStoneXY();
	}

	void FixedUpdate () {
		if (m_bInitIsOK == false || IsPaused() || m_BuildInfor == null || f_IsShowRole() == false)
			return;

		DoProduceing();

		// BuildAI ticks after production and before guard spawning.
		m_BuildAI.f_Update();

		//补世界服务器怪
		if (m_BuildInfor.m_iUserId != -99) {
			UpdateDefendNpcNum();
			TestCanNeedCreateMonster();
		}


		UpdateDepth();
	}

	private float m_fUpdateDepthSleep = 0f;
	private ShowRang _ShowRang;
	private Vector3 m_vCheckLocalPos = new Vector3(0,0,0);
	private bool m_bMapUnShow = false;
	/// <summary>
	/// Sets the building's world y. LayerType 1 buildings are pinned to a fixed y, and the check is
	/// repeated every 0.5 s. All other buildings store -99 in the sleep timer, so the throttle
	/// never triggers and they update every call. For them, y = (50 - distance to
	/// StaticValue.m_YPos) * 0.01. For example, a distance of 20 gives tt = 30 and y = 0.3, so
	/// nearer buildings sit higher.
	/// </summary>
	private void UpdateDepth() {
		if (m_fUpdateDepthSleep > 0) {
			m_fUpdateDepthSleep -= Time.deltaTime;
			return;
		}

		m_fUpdateDepthSleep = 0.5f;

		if ((m_BuildInfor.m_BuildDT != null) && (m_BuildInfor.m_BuildDT.LayerType == 1)) {
			m_vCheckLocalPos = transform.position;
			m_vCheckLocalPos.y = 0.1258294f;	
			transform.position = m_vCheckLocalPos;
		} else {			//行走层
			m_fUpdateDepthSleep = -99f;
			tt = (50 - Vector3.Distance(StaticValue.m_YPos.position,transform.position));
			m_vCheckLocalPos = transform.position;
			m_vCheckLocalPos.y = (float)(tt * 0.01);
			transform.position = m_vCheckLocalPos;
		}
	}

	/// <summary>
	/// Spawn timer driven from FixedUpdate. A base building switches it off (-99) permanently until
	/// something resets it. On the player map, once 0.3 s have built up, the whole pool group is
	/// spawned at once and the timer stops. On the battle map, one guard is spawned every 0.3 s
	/// until m_aAttackMonster.Count reaches iCurSelAttackNpcNum.
	/// </summary>
	private void TestCanNeedCreateMonster()
	{
		if(m_fLiveTime == -99f)
		{
			return;
		}else if(m_bBaseBuild == true)
		{
			m_fLiveTime = -99f;
		}
		else	//检测怪是否已经够了。
		{
				//判断是否大于上限
				if (m_BuildInfor.iCurSelAttackNpcNum > 50) {
					MessageBox.ASSERT("建筑设置的防守怪超上限。错误怪Id及数量 " + m_BuildInfor.iCurSelAttackNpcId);
				}

				if(m_BuildInfor.iCurSelAttackNpcId > 0 )		//是否选择了怪
				{
					if (StaticValue.m_CurMapMain.f_GetMapType() == EM_MAPTYPE.PLAYERMAP) {
						m_fLiveTime += Time.deltaTime;
						if(m_fLiveTime > m_fRetime)
						{
							f_CreateMonsterForMyWorld();
							m_fLiveTime = -99f;
						}
					} else if (StaticValue.m_CurMapMain.f_GetMapType() == EM_MAPTYPE.BATTLEMAP) {
						//在战斗地图上
						m_fLiveTime += Time.deltaTime;
						if(m_fLiveTime > m_fRetime)
						{
							m_fLiveTime = 0f;
							f_CreateMonster();
						}

						if (m_aAttackMonster.Count >= m_BuildInfor.iCurSelAttackNpcNum) {
							m_fLiveTime = -99f;
						}						
						
					}
				}

		}

	}

	/// <summary>
	/// Spawns one guard from an existing pool entry, marked as HERO whichever pool created it. On
	/// the battle map, state type 1 uses the defend-hero pool and other states use the defend-NPC
	/// pool. The spawn centre is m_MonsterDefendPos at MONSTER_Y, or the building position if that
	/// vector is zero. The actual position is a random offset from BaseAITools.f_GetRandPos with
	/// 0.5.
	/// </summary>
	public void f_CreateHeroMonster(MonsterPoolDT tMonsterPoolDT) {
		//根据怪物池的怪物来补充。
		MonsterPoolDT tData = null;
		int iBuildMapId = f_GetBuildInfor().m_iBuildId;

		if (StaticValue.m_CurMapMain.f_GetMapType() == EM_MAPTYPE.PLAYERMAP) {
			//生成一个Npc
			tData = StaticValue.m_NpcMonsterPool.f_CreateMonster(tMonsterPoolDT.m_iId, tMonsterPoolDT.m_iNpcIndexId, tMonsterPoolDT.m_iMonsterScId, m_BuildInfor.m_iUserId, tMonsterPoolDT.m_iId);
		} else if (StaticValue.m_CurMapMain.f_GetMapType () == EM_MAPTYPE.BATTLEMAP) {
			if (StaticValue.m_BattleDT.m_StateDT.m_iStateType == 1) {
				tData = StaticValue.m_BattleDT.m_DefendHeroPool.f_CreateMonster (iBuildMapId, tMonsterPoolDT.m_iNpcIndexId, tMonsterPoolDT.m_iMonsterScId, 
				                                                                             m_BuildInfor.m_iUserId, tMonsterPoolDT.m_iId);		//生成临时的怪物池
				tData.m_Role_Type = EM_ROLE_TYPE.HERO;
			} else {
				tData = StaticValue.m_BattleDT.m_DefendNpcMonsterPool.f_CreateMonster (iBuildMapId, tMonsterPoolDT.m_iNpcIndexId, tMonsterPoolDT.m_iMonsterScId, 
				                                                                       m_BuildInfor.m_iUserId, tMonsterPoolDT.m_iId);		//生成临时的怪物池
			}
				
		}
		
		
		Vector3 vBuildPos = new Vector3(m_BuildInfor.m_MonsterDefendPos.x ,ConstCode.MONSTER_Y,m_BuildInfor.m_MonsterDefendPos.z);
		if(m_BuildInfor.m_MonsterDefendPos == Vector3.zero)
		{
			vBuildPos = transform.position;
			vBuildPos.y = ConstCode.MONSTER_Y;
		}

		tData.m_Role_Type = EM_ROLE_TYPE.HERO;
		tData.m_AI_Type = m_BuildInfor.m_AI_Type;
		tData.f_ChangeUserId(f_GetBuildInfor().m_iUserId);
		
		Vector3 newPos = BaseAITools.f_GetRandPos(vBuildPos,0.5f, -99);
		
		GameObject tRole = RoleTools.f_CreateRole(newPos, vBuildPos, true,tData,this);
		m_aAttackMonster.Add(tRole);		//加入到集合						

	}

	/// <summary>
	/// Spawns one guard for each pool entry assigned to this building. A null entry ends the method
	/// at once, so the count below is not written. Each guard gets this building's owner, AI type
	/// and monster type, plus the walk path set by f_SetAutoMove2Pos.
	/// </summary>
	public void f_CreateMonsterForMyWorld() {
		int iBuildMapId = f_GetBuildInfor().m_iBuildId;

		int monsterId = 0;
		int monsterScId = 0;
		MonsterPoolDT tData = null;

		System.Collections.Generic.List<MonsterPoolDT> monsterLst = StaticValue.m_MonsterPool.f_GetBuildHaveMonster(m_BuildInfor.m_iBuildId);

		foreach (MonsterPoolDT p in monsterLst) {
			if (p == null)
				return ;
			
			monsterScId = p.m_iMonsterScId;
			monsterId = p.m_iNpcIndexId;


			tData = StaticValue.m_NpcMonsterPool.f_CreateMonster(iBuildMapId, monsterId, monsterScId, 
			                                                              m_BuildInfor.m_iUserId, 0);		//生成临时的怪物池

			tData.m_hParentMonsterPool = StaticValue.m_NpcMonsterPool;

			Vector3 vBuildPos = new Vector3(m_BuildInfor.m_MonsterDefendPos.x ,ConstCode.MONSTER_Y,m_BuildInfor.m_MonsterDefendPos.z);
			if(m_BuildInfor.m_MonsterDefendPos == Vector3.zero)
			{
				vBuildPos = transform.position;
				vBuildPos.y = ConstCode.MONSTER_Y;
			}

			tData.m_AI_Type = m_BuildInfor.m_AI_Type;
			tData.f_ChangeUserId(f_GetBuildInfor().m_iUserId);
			Vector3 newPos = BaseAITools.f_GetRandPos(vBuildPos,0.5f, -99);

			GameObject tRole = RoleTools.f_CreateRole(newPos, vBuildPos, true,tData,this);
			tData.m_Role_Type = m_BuildInfor.m_BuildMonsterType;

			RoleTools.f_GetRoleControl(tData).f_SetAutoMove2Pos(m_strNpcWalkPos);

			m_aAttackMonster.Add(tRole);		//加入到集合				
		}

		// The list size becomes the target that UpdateDefendNpcNum compares with
		// m_aAttackMonster.Count.
		m_BuildInfor.iCurSelAttackNpcNum = monsterLst.Count;
	}

	/// <summary>
	/// 创建怪物
	/// </summary>
	public void f_CreateMonster(){
		int iBuildMapId = f_GetBuildInfor().m_iBuildId;

		int monsterId = 0;
		int monsterScId = 0;
		MonsterPoolDT tData = null;
		MonsterPoolDT tMonsterPoolDT = null;

		if(m_BuildInfor.m_iBuildType == EM_BUILD_TYPE.NPCBUILD)
		{
			monsterScId = m_BuildInfor.iCurSelAttackNpcId;
			monsterId = m_BuildInfor.iCurSelAttackNpcId;
		}else
		{
			tMonsterPoolDT = StaticValue.m_MonsterPool.f_GetMonster(m_BuildInfor.iCurSelAttackNpcId);
			if (tMonsterPoolDT == null){
				return ;
			}
			monsterScId = tMonsterPoolDT.m_iMonsterScId;
			monsterId = tMonsterPoolDT.m_iNpcIndexId;
		}

		if (StaticValue.m_CurMapMain.f_GetMapType() == EM_MAPTYPE.PLAYERMAP) {
			//生成一个Npc
			tData = StaticValue.m_NpcMonsterPool.f_CreateMonster(iBuildMapId, monsterId, monsterScId, m_BuildInfor.m_iUserId, 0);
			tData.m_hParentMonsterPool = 
				StaticValue.m_NpcMonsterPool;
		} else if (StaticValue.m_CurMapMain.f_GetMapType() == EM_MAPTYPE.BATTLEMAP) {
			//在战斗地图上
			//生成现在这个世界的Npc
			if (m_BuildInfor.m_AI_Type == EM_AI_TYPE.ATTACK) {
				tData = StaticValue.m_BattleDT.m_AttackFriendMonsterPool.f_CreateMonster (iBuildMapId, monsterId, monsterScId, 
				                                                                          m_BuildInfor.m_iUserId, 0);		//生成临时的怪物池
				tData.m_hParentMonsterPool = StaticValue.m_BattleDT.m_AttackFriendMonsterPool;
			} else {
				tData = StaticValue.m_BattleDT.m_DefendNpcMonsterPool.f_CreateMonster (iBuildMapId, monsterId, monsterScId, 
				                                                                       m_BuildInfor.m_iUserId, 0);		//生成临时的怪物池
				//设置生成的怪物的MonsterPool
				tData.m_hParentMonsterPool = StaticValue.m_BattleDT.m_DefendNpcMonsterPool;
			}			
		}
		
		Vector3 vBuildPos = new Vector3(m_BuildInfor.m_MonsterDefendPos.x ,ConstCode.MONSTER_Y,m_BuildInfor.m_MonsterDefendPos.z);
		if(m_BuildInfor.m_MonsterDefendPos == Vector3.zero)
		{
			vBuildPos = transform.position;
			vBuildPos.y = ConstCode.MONSTER_Y;
		}

		tData.m_AI_Type = m_BuildInfor.m_AI_Type;
		tData.f_ChangeUserId(f_GetBuildInfor().m_iUserId);
		
		Vector3 newPos = BaseAITools.f_GetRandPos(vBuildPos,0.5f, -99);
		
		GameObject tRole = RoleTools.f_CreateRole(newPos, vBuildPos, true,tData,this);
		// The role type is set only after f_CreateRole has returned.
		tData.m_Role_Type = m_BuildInfor.m_BuildMonsterType;

		RoleTools.f_GetRoleControl(tData).f_SetAutoMove2Pos(m_strNpcWalkPos);


		m_aAttackMonster.Add(tRole);		//加入到集合
	}

	/// <summary>
	/// 杀掉所有怪物
	/// </summary>
	public void f_KillMonster(){
		for (int i = 0; i < m_aAttackMonster.Count; i++)
		{
			KillMonster((GameObject)(m_aAttackMonster[i]));		
			Destroy((GameObject)(m_aAttackMonster[i]));					//强行回收
		}
		
		m_aAttackMonster.Clear();
	}

	private void KillMonster(GameObject tAttackMonster){
		RoleControl thisRoleControl = tAttackMonster.GetComponent<RoleControl>();
		
		thisRoleControl.f_ClearParentBuild();
		thisRoleControl.f_Die2Pool();
	}


    /// <summary>
    /// 销毁建筑
    /// </summary>
	public void f_Destory(bool bKillMonst = true){
		//保证在经过删除之后的update里面不会再去取到m_BuildInfo的值
		//取到之后则会报错
        OnPauseGame(null);
        UnInitMessage();

		//杀掉怪物
		if (bKillMonst) {
			f_KillMonster ();
		}

		Destroy(m_BuildInfor.m_hBuildHandler);

		if (m_Stone != null) {
			Destroy(m_Stone.gameObject);		
		}
	}

	/// <summary>
	/// 拆除重建
	/// </summary>
	public void f_UnBuild2FreePos(){
		//杀掉怪物
		f_KillMonster();
		transform.tag = "TagWaitBuild";
		
		//攻击类的修改
		m_BuildInfor.f_ChangeCurSelAttackNpcId(0,0);
		m_BuildInfor.m_MonsterDefendPos = new Vector3(0,0,0);
		
		//设置建筑物没有被建造
		m_BuildInfor.f_ChangeBuildType(EM_BUILD_TYPE.FREEBUILSPOS);
		m_BuildInfor.f_ChangeUserId(0);
		
		//碰撞有关的控件
		Collider tCollider = transform.GetComponent<Collider>();
		if(tCollider != null)
		{
			f_DestroyCollider();
		}


		//碰撞类
		if (StaticValue.m_CurMapMain.f_GetMapType() == EM_MAPTYPE.PLAYERMAP) {
			f_AddBoxCollider(1.5f, 0);
		} else {
			f_AddSphereCollider();
		}




		//关闭血条
		f_CloseBlood ();

		//撤销选中;
		f_UnSelBuild();

		//顶上的字段；
		m_Build.active = false;
		Transform FreePosObj = m_BuildInfor.m_hBuildHandler.transform.FindChild("WaitBuild");
		FreePosObj.active = true;
		
		Transform FreePosObj2 = m_BuildInfor.m_hBuildHandler.transform.FindChild("CantBuild");
		FreePosObj2.gameObject.SetActive(false);

		//销毁相关Ngui界面；
		if (m_HpManager != null)
			Destroy(m_HpManager.gameObject);

		if (m_Stone != null)
			Destroy(m_Stone.gameObject);

		f_ProduceStop ();
	}

	/// <summary>
	/// 移动建造中刷新
	/// </summary>
	public void f_MovingBuildReflush(){
		// Resetting the timer to 0 restarts guard spawning if it had been stopped at -99.
		m_fLiveTime = 0f;

		m_BuildInfor.m_hBuildHandler.transform.position = m_BuildInfor.m_vPos;
		f_UnSelBuild();
	}

	/// <summary>
	/// 设置怪物的信息
	/// </summary>
	/// <param name="tAttackMonster">Tattackmonster</param>
	void SetMonsterInfor(GameObject tAttackMonster){
		RoleControl tRoleControl = tAttackMonster.GetComponent<RoleControl>();
		
		int monsterId = m_BuildInfor.iCurSelAttackNpcId;
		
		if(m_BuildInfor.m_MonsterDefendPos == Vector3.zero)
		{
			tRoleControl.f_GotoRandPosAndDefend();
			return;
		}
		
		tRoleControl.f_ChangeMonsterDefendPos(m_BuildInfor.m_MonsterDefendPos);
	}
	
	/// <summary>
	/// 改变所有怪物防守的位置
	/// </summary>
	/// <param name="Pos">Position.</param>
	void ChangeMonsterDefendPos(Vector3 Pos)
	{
		for (int i = 0; i < m_aAttackMonster.Count; i++)
		{
			Vector3 newPos = BaseAITools.f_GetRandPos(Pos,0.5f, -99);
			
			RoleControl tRoleControl = ((GameObject)m_aAttackMonster[i]).GetComponent<RoleControl>();			
			tRoleControl.f_ChangeMonsterDefendPos(newPos);		
		}
	}

	public EM_BUILD_TYPE f_GetBuildType()
	{
		return m_BuildInfor.m_iBuildType;
	}


	/// <summary>
	/// 判断建筑下需要的怪是否已经初始化完毕
	/// </summary>
	/// <returns></returns>
	public bool f_CheckInitSuc()
	{
		return true;
		
	}
	
	bool CheckMonsterInitSuc(GameObject tAttackMonster)
	{		
		RoleControl tRoleControl = tAttackMonster.GetComponent<RoleControl>();

		return tRoleControl.f_CheckInitDefendPosSuc();
	}

	void ChangeAttackMonsterInfor(GameObject tAttackMonster){
		RoleControl tRoleControl = tAttackMonster.GetComponent<RoleControl>();
		
		//设置攻击怪的信息
		MonsterPoolDT tMonsterPoolDT = 
			StaticValue.m_MonsterPool.f_GetMonster(m_BuildInfor.iCurSelAttackNpcId);
		
		tRoleControl.f_ChangeRoleInfor(tMonsterPoolDT);
	}
	
	/// <summary>
	/// 改变攻击怪数量
	/// </summary>
	private void UpdateDefendNpcNum()
	{
		//说明数量已经到了上限;
		if (m_BuildInfor.iCurSelAttackNpcNum != -99 && m_aAttackMonster.Count >= m_BuildInfor.iCurSelAttackNpcNum)
		{
			return;
		}
		
		//如果选中了一个，一个都没有生成的时候
		if (m_BuildInfor.iCurSelAttackNpcId > 0 && m_BuildInfor.iCurSelAttackNpcNum == -99)
		{

			if (m_BuildInfor.m_iBuildType == EM_BUILD_TYPE.NPCBUILD) 
			{
				GameNpcDT NpcSC = glo_Main.GetInstance().m_SC_Pool.m_NpcSC.f_Get(m_BuildInfor.iCurSelAttackNpcId);
				m_BuildInfor.iCurSelAttackNpcNum = NpcSC.PileQuantity;
			}else{
				MonsterPoolDT tMonsterPoolDT = 
					StaticValue.m_MonsterPool.f_GetMonster(m_BuildInfor.iCurSelAttackNpcId);
				m_BuildInfor.iCurSelAttackNpcNum = tMonsterPoolDT.m_GameNpcDT.PileQuantity;
			}

			// Asserts only; the value read is kept as the target.
			if (m_BuildInfor.iCurSelAttackNpcNum > 10) {
				MessageBox.ASSERT("建筑设置的防守怪超上限。错误怪Id及数量 " + m_BuildInfor.iCurSelAttackNpcId);
			}
			

			m_fLiveTime = 0f;		//立即执行
		}
		
		 
		//如果是设置少了怪，继续生成
		if (m_BuildInfor.iCurSelAttackNpcId > 0 
		    && m_BuildInfor.iCurSelAttackNpcNum != -99 
		    && m_fLiveTime == -99f)
		{
			m_fLiveTime = 0f;		//立即执行
		}
	}

	/// <summary>
	/// 改变被攻击的怪
	/// </summary>
	/// <param name="tBuildInfor">T build infor.</param>
	public void f_ChangeAttackMonster(BuildInfor tBuildInfor){
		UpdateDefendNpcNum();
	}

	/// <summary>
	/// Kills all current guards and resets the timer, so TestCanNeedCreateMonster spawns a new
	/// group.
	/// </summary>
	public void f_ChangeAttackHero() {
		f_KillMonster();
		m_fLiveTime = 0f;		//立即执行

	}
	
	/// <summary>
	/// 改变攻击怪位置
	/// </summary>
	/// <param name="Pos">Position.</param>
	public void f_ChangeMonsterDefendPos(Vector3 Pos){
		
		float fDistance = Vector3.Distance(Pos, transform.position);
		
		if(fDistance <= m_BuildInfor.m_BuildDT.Range)
		{
			ChangeMonsterDefendPos(Pos);
		}else{
			glo_Main.GetInstance().m_GameMessagePool.f_Broadcast(MessageDef.SETWALKPOS,new SetWalkPosDT(Pos,ConstCode.FAIL));
			return;
		}
	}

	/// <summary>
	/// 保存怪物防守的位置
	/// </summary>
	/// <param name="Pos">Position.</param>
	public void f_SaveMonsterDefendPos(Vector3 Pos){		
		//本地修改
		StaticValue.m_BuildPool.f_ChangeMonsterDefendPos(m_BuildInfor.m_iBuildId, Pos);
	}

	/// <summary>
	/// 更新血量条；
	/// </summary>
	public void f_UpdateBlood(){
		if (m_BuildInfor.m_BuildDT == null) {
			return;
		}
		int sumHp = m_BuildInfor.m_BuildDT.HP;
		if(m_HpManager == null){
			return ;
		}
		float hp = (float)m_BuildInfor.iHp / (float)sumHp;
		m_HpManager.f_SetSliderValue(hp);
	}

    /// <summary>
    /// 掉血
    /// </summary>
    /// <param name="iNum">损失血量</param>
    /// <returns>是否死了</returns>
	public override bool f_LostBlood(int iNum, int iAttackType = 0, int iTemp1 = 0, int iTemp2 = 0){
		if (m_BuildInfor.m_bInvincible) {
			return false;
		}

		if(m_HpManager == null){
			CreateHP();
		}
		
		if (m_HpManager.isDisable == true) {
			m_HpManager.f_EnableHealthBar();		
		}

		m_HpManager.f_LostBlood(iNum.ToString(), iAttackType,true,iTemp1);
		
		m_BuildInfor.iHp = m_BuildInfor.iHp - iNum;

		if(m_BuildInfor.iHp <= 0)
		{
			f_UpdateBlood();

			m_BuildInfor.iHp = 0;
			f_Die();
			return true;
		}
		f_UpdateBlood();
		return false;
	}

	
	/// <summary>
	/// Removes the building from the battle defend pool or the player build pool, depending on map
	/// type. It then fires the map's die event with the saved data, broadcasts BUILDDIE with the
	/// record and hides the bar. It does not destroy the GameObject.
	/// </summary>
	public void f_Die()
	{	
		if (m_BuildInfor.m_bInvincible) {
			return;
		}

		//从建筑封闭中删除
		if (StaticValue.m_CurMapMain.f_GetMapType () == EM_MAPTYPE.BATTLEMAP) {
			StaticValue.m_BattleDT.m_DefendBuildPool.f_Die(m_BuildInfor);
		} else {
			StaticValue.m_BuildPool.f_Die(m_BuildInfor);
		}

		//执行建筑出问题的触发
		StaticValue.m_CurMapMain.f_MapDieEvent(m_strBirthPosDieEventData);

		glo_Main.GetInstance().m_UIMessagePool.f_Broadcast(MessageDef.BUILDDIE,m_BuildInfor);
		if (m_HpManager != null) {
			m_HpManager.f_DisableHealthBar();		
		}
	}

	/// <summary>
	/// 是否死亡
	/// </summary>
	/// <returns></returns>
	public bool f_IsDie(){
		//没血了为死亡
		if(m_BuildInfor.iHp <= 0){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// 选中控制
	/// 方法会被其它的方法调用
	/// </summary>
	public void f_SelBuild(){
		Sel.active= true;

	}
	
	/// <summary>
	/// 取消选择;
	/// 方法会被其它的方法调用
	/// </summary>
	public void f_UnSelBuild(){
		Sel.active= false;

	}

	/// <summary>
	/// 设置怪物的鼠标点击
	/// </summary>
	/// <param name="tAttackMonster"></param>
	void OpenDefendMonsterMouseClick(GameObject tAttackMonster){
		RoleControl tRoleControl = tAttackMonster.GetComponent<RoleControl>();

		tRoleControl.f_OpenMouseClick();
	}
	
	void CloseDefendMonsterMouseClick(GameObject tAttackMonster){
		RoleControl tRoleControl = tAttackMonster.GetComponent<RoleControl>();
		
		tRoleControl.f_CloseMouseClick();
	}

	/// <summary>
	/// 在编辑模式下面划线
	/// </summary>
	void OnDrawGizmosSelected()
	{			

		if (m_bDebug == false) {
			return;		
		}
		
		if(m_BuildInfor != null && m_BuildInfor.m_BuildDT != null)
		{
			Gizmos.color = Color.white;
			Gizmos.DrawWireSphere(transform.position, m_BuildInfor.m_BuildDT.Range);
		}
		
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(transform.position, 0.01f);
		
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere(new Vector3(transform.position.x, 1.1f, transform.position.z), 0.01f);
	}

	/// <summary>
	/// Base buildings never send help. Any other building orders every listed guard to help against
	/// the given role.
	/// </summary>
	public void f_Help(RoleControl tRoleControl)
	{
		//基地不支援
		if(m_bBaseBuild == true)
		{
			return;		
		}

		//支援自己的护卫怪支援
		for(int i = 0; i < m_aAttackMonster.Count; i++)
		{
			((GameObject)m_aAttackMonster[i]).GetComponent<RoleControl>().f_HelpBuild(tRoleControl);
		}
	}

	/// <summary>
	/// 获取驻防怪的信息
	/// </summary>
	/// <returns></returns>
	public System.Collections.Generic.List<MonsterPoolDT> f_GetDefendMonsterList()
	{
		System.Collections.Generic.List<MonsterPoolDT> tADefendMonster = 
			new System.Collections.Generic.List<MonsterPoolDT>();

		for(int i = 0; i < m_aAttackMonster.Count; i++)
		{
			RoleControl tRoleControl = ((GameObject)m_aAttackMonster[i]).GetComponent<RoleControl>();
			
			tADefendMonster.Add(tRoleControl.f_Get_MonsterPoolDT());			
		}	
		
		return tADefendMonster;
	}

		/// <summary>
		/// For the prefab visual, the height is the Head child's local y minus the Foot child's
		/// local y.
		/// </summary>
		public float f_GetHeight() {
			if (m_Build2Obj == null) {
				return m_RoleccSprite.f_GetHeight();
			}

			float fHeight;
			fHeight = m_tfHeadPos.localPosition.y - m_tfFootPos.localPosition.y;
			return fHeight;
		}

		public float f_GetWidth()
		{
		if (m_Build2Obj == null) {
			return m_RoleccSprite.f_GetWidth();		//单位像素对9个单位
			}

		SpriteRenderer renderer = m_Build2Obj.GetComponent<SpriteRenderer>();		

		return renderer.sprite.rect.height;

		}

		public Transform f_GetHeadObj() {
			return m_tfHeadPos;
		}

	    public Vector3 f_GetFoot()
	    {
	      return m_tfFootPos.position;
	    }

		/// <summary>
		/// Returns the z height on the building for a ratio from foot (0) to head (1). For a prefab
		/// visual, 0 and 1 map straight to the Foot/Head local y. Every other case uses (fHead -
		/// fFoot) * ratio - fFoot; for example fHead 1.0, fFoot 0.2 and ratio 0.5 give 0.2.
		/// </summary>
		public float f_GetBeHitZ(float ACThit_Y)
		{
			if (m_Build2Obj != null) {
				if (ACThit_Y == 0f) {
					return m_tfFootPos.localPosition.y;
				} else if (ACThit_Y == 1f) {
					return m_tfHeadPos.localPosition.y;
				}
			}

			float fBeHitZ = 0f;
			float fd = m_BuildInfor.m_BuildDT.fHead - m_BuildInfor.m_BuildDT.fFoot; 
			fBeHitZ = fd * ACThit_Y - m_BuildInfor.m_BuildDT.fFoot;
			
			return fBeHitZ;
		}

		/// <summary>
		/// Pixel variant of the hit height: (fHead - fFoot) - fFoot + pixels * glo_fGameXYPos.
		/// CreateHP uses it with 30 to place the bar above the sprite.
		/// </summary>
		public float f_GetBeHitZForPixel(float ACThit_Y)
		{
			float fBeHitZ = 0f;
			float fd = m_BuildInfor.m_BuildDT.fHead - m_BuildInfor.m_BuildDT.fFoot; 
			fBeHitZ = fd - m_BuildInfor.m_BuildDT.fFoot + ACThit_Y * GloData.glo_fGameXYPos;
			return fBeHitZ;
		}

	public void f_SaveBirthPosDieEventData(int iMapBuildId, string strBirthPosDieEventData) {
		m_strBirthPosDieEventData = strBirthPosDieEventData;
		m_iMapBuildId = iMapBuildId;
	}

	/// <summary>
	/// 获得MapId
	/// </summary>
	/// <returns>The map build identifier.</returns>
	public int f_GetMapBuildId() {
		return m_iMapBuildId;
	}

	/// <summary>
	/// Master
	/// </summary>
	/// <param name="iTeam">I team.</param>
	public void f_SetDestTeam(int iTeam) {
		m_iDestTeam = iTeam;
	}

	public int f_GetDestTeam() {
		return m_iDestTeam;
	}

	/// <summary>
	/// The map-hide flag makes later f_ShowRole calls, such as the one in CreateBuild2, do nothing
	/// until f_ShowRoleForMap clears it.
	/// </summary>
	public void f_UnShowRoleForMap() {
		m_bMapUnShow = true;
		f_UnShowRole();
	}

	public void f_ShowRoleForMap() {
		m_bMapUnShow = false;
		f_ShowRole();
	}

	/// <summary>
	/// Update and FixedUpdate use this as a gate, so a hidden visual also pauses production and
	/// spawning.
	/// </summary>
	public bool f_IsShowRole() {
		return m_Build.gameObject.activeSelf;
	}

	public void f_ShowRole() {
		if (m_bMapUnShow == true) {
			return;
		}

		m_Build.gameObject.SetActive (true);

		OnUIOpenCloseBlood (null);
	}

	public void f_UnShowRole() {
		m_Build.gameObject.SetActive (false);

		f_CloseBlood ();
	}

	/// <summary>
	/// Runs every frame while there is stock and an icon. It projects a point from the main camera
	/// to the screen, then into the NGUI camera's world with z forced to 0. sSoulFit is parsed into
	/// aSoulPos once and cached on the shared table row.
	/// </summary>
	private void UpdateProduceStoneXY() {
		if (m_BuildInfor.m_iProduceNum > 0 && m_Stone != null) {
			if (m_BuildInfor.m_BuildDT.aSoulPos == null) {
				m_BuildInfor.m_BuildDT.aSoulPos = ccMath.f_String2ArrayInt (m_BuildInfor.m_BuildDT.sSoulFit);
			} 

			if (m_Build2Obj == null) {
				// For the sprite visual, x starts at the sprite's left edge (half the width scaled
				// by glo_fGameXYPos) and adds the first aSoulPos offset. z starts at the foot and
				// adds the second offset.
				temp = transform.position;
				temp.x -= f_GetWidth () * GloData.glo_fGameXYPos / 2f;
				temp.x += m_BuildInfor.m_BuildDT.aSoulPos [0] * GloData.glo_fGameXYPos;
				temp.z += f_GetBeHitZ(0f);
				temp.z += m_BuildInfor.m_BuildDT.aSoulPos [1] * GloData.glo_fGameXYPos;
				screenPos = Camera.main.WorldToScreenPoint(temp);
				nguiPos = SettingPanelMain.instance.m_UICamera.ScreenToWorldPoint(screenPos);
				nguiPos.z = 0;
				m_Stone.transform.position = nguiPos;
			} else {
				screenPos = Camera.main.WorldToScreenPoint(m_tfHeadPos.position);
				nguiPos = SettingPanelMain.instance.m_UICamera.ScreenToWorldPoint(screenPos);
				nguiPos.z = 0;
				m_Stone.transform.position = nguiPos;
			}
		}
	}

	bool isProduce;
	/// <summary>
	/// Production runs only off the battle map and while it is not stopped. Stock is capped at
	/// level * 30 and grows by level * 3 each time m_fProduceTime drops below 0. For example, level
	/// 2 caps at 60 and gains 6 per cycle. The countdown uses wall-clock time since
	/// m_fLastProduceTime, not frame time.
	/// </summary>
	private void DoProduceing() {
		if (m_BuildInfor.m_bStopProduce) {
			return;
		}

		if (StaticValue.m_CurMapMain.f_GetMapType () == EM_MAPTYPE.BATTLEMAP) {
			return;
		}
		
		if (m_BuildInfor.m_iProduceNum >= m_BuildInfor.m_iBuildLv * 30) {
			return;
		}

		if (m_BuildInfor.m_fProduceTime < 0f) {
			m_BuildInfor.m_fProduceTime = GloData.glo_fBuildProduceTime;
			m_BuildInfor.m_iProduceNum += m_BuildInfor.m_iBuildLv * 3;

			// Shows or refreshes the icon as soon as new stock is added.
			StartCoroutine (ShowWaitClickProduce (0f));
		}

		System.TimeSpan ts2 = System.DateTime.Now - m_BuildInfor.m_fLastProduceTime;
		m_BuildInfor.m_fProduceTime -= (float)ts2.TotalSeconds;

		if (m_BuildInfor.m_iProduceNum >= m_BuildInfor.m_iBuildLv * 30) {
			m_BuildInfor.m_iProduceNum = m_BuildInfor.m_iBuildLv * 30;
		}
		
		m_BuildInfor.m_fLastProduceTime = System.DateTime.Now;
	}
	
	/// <summary>
	/// Bails out if production is stopped, waits, then needs stock above 0. The first time, it
	/// creates the icon under "UI Root (2D)/Camera", names it after m_iMapBuildId, fills in the
	/// count and hooks ProduceClick; that path then ends. Later calls just show the icon again and
	/// update its count.
	/// </summary>
	IEnumerator ShowWaitClickProduce(float waitTime) {
		if (m_BuildInfor.m_bStopProduce) {
			yield break;
		}

		yield return new WaitForSeconds(waitTime);

		if (m_BuildInfor.m_iProduceNum <= 0) {
			yield break;
		}

		if (m_Stone == null) {
			m_Stone = Object.Instantiate(m_StoneSp) as UISprite;
			m_Stone.transform.parent = GameObject.Find("UI Root (2D)/Camera").transform;
    		m_Stone.transform.localScale = Vector3.one;

			m_Stone.name = "UI_GetStone" + m_iMapBuildId;

			int[] iPos = ccMath.f_String2ArrayInt(m_BuildInfor.m_BuildDT.sSoulFit);
			Transform t = transform;
			Vector3 temp = t.transform.localPosition;
			temp.x += iPos[0] * GloData.glo_fGameXYPos;
			temp.z += iPos[0] * GloData.glo_fGameXYPos;
			Vector3 screenPos = Camera.main.WorldToScreenPoint(temp);
			Vector3 nguiPos = SettingPanelMain.instance.m_UICamera.ScreenToWorldPoint(screenPos);
			nguiPos.z = 0;
			m_Stone.transform.position = nguiPos;
			
			
			m_Stone.transform.Find("Count_Label").GetComponent<UILabel>().text = m_BuildInfor.m_iProduceNum.ToString();
			EventDelegate ed =  new EventDelegate(ProduceClick);
			// The click list is cleared before adding, so the icon holds a single ProduceClick
			// handler.
			m_Stone.GetComponent<UIEventTrigger>().onClick.Clear();
			m_Stone.GetComponent<UIEventTrigger>().onClick.Add(ed);
			UpdateDepth();
			yield break;
		}
		
		if (m_BuildInfor.m_iProduceNum > 0) {
			m_Stone.gameObject.SetActive(true);

			if (PlayerTools.f_CheckNoobModeState()) {
				NGUITools.MarkParentAsChanged(m_Stone.gameObject);
			}

			m_Stone.transform.Find("Count_Label").GetComponent<UILabel>().text = m_BuildInfor.m_iProduceNum.ToString();
			UpdateDepth();
		}			
	}
	
	/// <summary>
	/// isProduce blocks repeated clicks until the server answers. Production also stops while the
	/// icon animation plays. Callback_BroadcastAnim then sends the collect request for the whole
	/// stock.
	/// </summary>
	private void ProduceClick() {
		if (m_BuildInfor.m_iProduceNum == 0) {
			return;
		}
		if (isProduce == true) {
			return;
		}
		isProduce = true;
		m_BuildInfor.m_bStopProduce = true;

		string szIcon = m_Stone.transform.FindChild("Icon_Sprite").GetComponent<UISprite>().spriteName;
		SettingPanelMain.instance.f_IconAnim(szIcon, m_Stone.transform.position, new Vector3( 20.79659f, 0.875562f, 0.0F), new Vector2(33,30f),Callback_BroadcastAnim);

	}
	
	private void Callback_BroadcastAnim() {
		SoundPool.GetInstance().PlaySound("GetSoul");
		GameSocket.GetInstance ().f_BuildProduceClick (m_BuildInfor, m_BuildInfor.m_iProduceNum, CallBack_OnProduceClickSuc, this);

	}

	/// <summary>
	/// On a nonzero error code, it clears isProduce and returns, leaving the stock and
	/// m_bStopProduce as they were. On success, production restarts from a full interval with zero
	/// stock and the icon is hidden.
	/// </summary>
	private void CallBack_OnProduceClickSuc(object Obj) {
		isProduce = false;
		int ierror = (int)Obj;
		if (ierror != 0) {
			MessageBox.ASSERT ("收取失败 " + ierror);
			return;		
		}

		MessageBox.DEBUG ("收取成功 " + ierror);

		m_BuildInfor.m_bStopProduce = false;
		m_BuildInfor.m_fProduceTime = GloData.glo_fBuildProduceTime;
		m_BuildInfor.m_fLastProduceTime = System.DateTime.Now;
		m_BuildInfor.m_iProduceNum = 0;
		m_Stone.gameObject.SetActive (false);
	}

	/// <summary>
	/// Only NPC and player buildings produce. If stock is already waiting, the icon appears after 2
	/// s.
	/// </summary>
	public void f_ProduceStart() {
		//用户建筑才有招魂；
		if (m_BuildInfor.m_iBuildType == EM_BUILD_TYPE.NPCBUILD || m_BuildInfor.m_iBuildType == EM_BUILD_TYPE.PLAYERBUILD) {
			m_BuildInfor.m_bStopProduce = false;

			if (m_BuildInfor.m_iProduceNum > 0) {
				StartCoroutine (ShowWaitClickProduce (2f));
			}
		}
	}

	public void f_ProduceStop() {
		m_BuildInfor.m_bStopProduce = true;
	}

	/// <summary>
	/// 获得npc在世界中走到的位置，调用时，设置
	/// 这样才会生效
	/// </summary>
	/// <param name="strNpcWalkPos">字符串格式是："1,2;2,3;"</param>
	public void f_SetAutoMove2Pos(string strNpcWalkPos) {
		m_strNpcWalkPos = strNpcWalkPos;
	}

	/// <summary>
	/// Adds a new box on each call without removing an older collider. Callers remove the old one
	/// first with f_DestroyCollider or add only when none exists.
	/// </summary>
	public void f_AddBoxCollider(float sizeX,float offsetZ = 0f) {
		m_BoxCollider = gameObject.AddComponent<BoxCollider>();
		m_BoxCollider.center = new Vector3(0,0,offsetZ);
		m_BoxCollider.size = new Vector3(sizeX,1f,1f);
	}

	public void f_AddSphereCollider() {
		m_SphereCollider = gameObject.AddComponent<SphereCollider>();
		// The sphere is centred at half the building's height on z.
		float fHitZ = f_GetBeHitZ(0.5f);
		m_SphereCollider.center = new Vector3(0,0,fHitZ);
		m_SphereCollider.radius = 0.45f;
	}

	public void f_DestroyCollider()
	{
		Collider ColliderTmp = gameObject.GetComponent<Collider>();
		if (ColliderTmp != null)
			Destroy (ColliderTmp);
	}
}
