/*
 * Holds a map's layout points and answers position queries for battle code. Awake reads the
 * numbered children of "Build" into a table of build points keyed by name, caches the start, end,
 * test and Y points, and hides the map's own mesh. f_CreateRandPathData must run before the path
 * queries: it turns a semicolon list of ids into linked path points. These are stored in
 * eventTable for lookup by id and in m_aRandPathList, which keeps the given order. The region at
 * the end reacts to map events by moving the birth point, or by hiding, showing or killing
 * defending roles and buildings tied to a build point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapMain : MonoPauseRun {
	/// <summary>
	/// Path points by id, filled by SaveRandPath and read by f_GetNextRandPath and f_GetRandPath.
	/// </summary>
	private Dictionary<int, stRandPath> eventTable =  new Dictionary<int, stRandPath>();
	/// <summary>
	/// The same path points in the order of the id list, so the first and last entries are the
	/// route's ends.
	/// </summary>
	private List<stRandPath> m_aRandPathList = new List<stRandPath>();
	public GameObject m_BirthPoint;
	EM_MAPTYPE m_MapType;
	private Vector3 m_StartPos;
	private Transform m_EndPos;
	private Transform m_TestPos;
	private Transform m_YPos;
	/// <summary>
	/// Keys are the Build children's names parsed with ccMath.atoi, e.g. a child named "12" becomes
	/// key 12.
	/// </summary>
	private Dictionary<int, Vector3> m_DirFreePos = new Dictionary<int, Vector3>(); //建筑物坐标

	public void f_SetMapType(EM_MAPTYPE tMapType){
		m_MapType = tMapType;
	}
	public EM_MAPTYPE f_GetMapType(){
		return m_MapType;
	}
		
	void Awake () {
		// Two children whose names give the same number make Dictionary.Add throw.
		Transform tBuildContainer = this.transform.FindChild("Build");
		for(int i = 0; i < tBuildContainer.GetChildCount(); i++){
			Transform tBuildPointTransform = tBuildContainer.GetChild(i);
			m_DirFreePos.Add(
				ccMath.atoi(tBuildPointTransform.name),
				tBuildPointTransform.position
				);
		}

		MeshRenderer  tMeshRenderer = this.gameObject.GetComponent<MeshRenderer>();
		tMeshRenderer.enabled = false;
		m_StartPos = this.transform.FindChild("StartPos").position;
		m_EndPos = this.transform.FindChild("EndPos");
		m_TestPos = this.transform.FindChild("TestPos");
		m_YPos = this.transform.FindChild("YPos");
		// Published in StaticValue so the Y reference point can be read without a MapMain
		// reference.
		StaticValue.m_YPos = m_YPos;
	}

	/// <summary>
	/// Waits ten seconds, then destroys the NoWalkPath child; it runs only when started as a
	/// coroutine.
	/// </summary>
	IEnumerator Clear(){
		yield return new WaitForSeconds(10f);
		GameObject NoWalkPath = this.transform.FindChild("NoWalkPath").gameObject;
		Destroy(NoWalkPath);
	}

	//创建寻路数据
	public void f_CreateRandPathData(string strRandPath){
		// Each id links to the one after it, and the last links to 999, which f_GetNextRandPath
		// treats as the route's end: "1;3;5" gives 1→3, 3→5, 5→999. An empty string leaves the
		// list empty.
		m_aRandPathList.Clear();
		if(strRandPath == string.Empty){
			return;
		}
		Transform tRandPath = this.transform.FindChild("RandPath");
		int[] iRandPaths = ccMath.f_String2ArrayInt(strRandPath,";");
		for(int i = 0; i < iRandPaths.Length; i++){
			int iRandPathId = iRandPaths[i];
			// 999 marks that no point follows.
			int iNextRandPathId = 999;
			if(i+1 < iRandPaths.Length){
				iNextRandPathId = iRandPaths[i+1];
			}
			// Points are children of RandPath named "RP_" plus the id, e.g. RP_3.
			Transform oTransform = tRandPath.FindChild("RP_"+iRandPathId);
			if(oTransform == null){
				MessageBox.ASSERT("无法找到对应的寻路点 "+this.name+" RP_"+iRandPathId);
			}
			SaveRandPath(iRandPathId,iNextRandPathId,oTransform);
		}
	}

	//保存随机点
	private void SaveRandPath(int iRandPathId, int iNextRandPathId, Transform oRandPath)
	{
		// Builds one path point whose list of next ids holds a single entry; Dictionary.Add throws
		// if the id is already in eventTable.
		stRandPath tRandPath = new stRandPath();
		tRandPath.m_iId = iRandPathId;
		tRandPath.m_oRandPath = oRandPath;
		tRandPath.m_aNextRandPath = new ArrayList();
		tRandPath.m_aNextRandPath.Add (iNextRandPathId);
		eventTable.Add(tRandPath.m_iId, tRandPath);
		m_aRandPathList.Add (tRandPath);
	}


	/// <summary>
	/// Returns null for an unknown id. With the single next id SaveRandPath stores, Random.Range(0,
	/// 1) always picks index 0. For the end marker 999 it returns a fresh point with id 999 that
	/// reuses the current point's transform, so the caller stays at the final position.
	/// </summary>
	public stRandPath f_GetNextRandPath(int iId){
		if(!eventTable.ContainsKey(iId)){
			return null;
		}
		stRandPath tRandPath = eventTable[iId];
		int iRand = Random.Range(0,tRandPath.m_aNextRandPath.Count);
		int iRandId = (int)tRandPath.m_aNextRandPath[iRand];

		//小兵类必然进入 最后一个
		if(iRandId == 999 ){
			return new stRandPath(){m_iId = 999, m_oRandPath = tRandPath.m_oRandPath};
		}
		return f_GetRandPath(iRandId);
	}
	public stRandPath f_GetLastRandPath(){
		// Throws when the list is empty, i.e. when no path data has been created.
		return m_aRandPathList[m_aRandPathList.Count -1] ;
	}
	public stRandPath f_GetFirstRandPath(){
		return m_aRandPathList[0] ;
	}

	//获取距离最近的随机点
	public stRandPath f_GetNearRandPath(Vector3 Pos){
		// Only points closer than 99 units count, so the result is null when none is. Example:
		// points at 120 and 40 units give the 40-unit one.
		float fDistance = 99;
		float fTempDistance = 0;
		stRandPath rd = null;
		for(int i = 0; i < m_aRandPathList.Count; i++){
			Transform  oRandPath = m_aRandPathList[i].m_oRandPath;
			fTempDistance = Vector3.Distance(Pos,oRandPath.transform.position);
			if(fDistance> fTempDistance){
				fDistance = fTempDistance;
				rd = m_aRandPathList[i];
			}
		}
		if(rd != null)return rd;
		return null;
	}


	public stRandPath f_GetRandPath(int iId){
		
		if(!eventTable.ContainsKey(iId)){
			return null;
		}
		stRandPath tRandPath = eventTable[iId];
		return tRandPath;
	}
	public Vector3 f_GetStartPos(){
		return m_StartPos;
	}
	public Vector3 f_GetTestPos(){
		// Found on demand while the field is still null, e.g. if called before Awake ran.
		if(m_TestPos == null){
			m_TestPos = this.transform.FindChild("TestPos");
		}
		return m_TestPos.position;
	}

	//获取建筑点
	public Vector3 f_GetFreePos(int iIndex){
		Vector3 ts = Vector3 .zero;
		// An unknown index logs an assertion and yields Vector3.zero, which f_ChangeStartPos
		// treats as no position.
		if(m_DirFreePos.TryGetValue(iIndex,out ts)){
			return ts;
		}
		MessageBox.ASSERT("建筑点坐标错误 "+iIndex +"如果是0查对脚本是否存在空的分号");
		return Vector3.zero;

	}

	#region 关于建筑物死亡地图变化

	public void f_UpdateBirthPoint(List<MapDT> aMapData){
		// -99 stays when no birth entry exists, and f_GetFreePos then reports it and returns
		// Vector3.zero.
		int iValue = -99;
		foreach (var item in aMapData) {
			if(item.iType == 5 && item.strData1=="1"){
				//类型5 data1为1的 是出生点
				iValue = item.iMapBuildId;
				break;
			}
		}
		Vector3 tPos = f_GetFreePos(iValue);
		m_StartPos = tPos;
		// The marker keeps y at 2 and takes only x and z from the build point.
		m_BirthPoint.transform.position = new Vector3(tPos.x,2,tPos.z);
		PlayBirthMove();
	}

	//改变出生点位置
	public void f_ChangeStartPos(int iNewPosId){
		if(iNewPosId == 0)return;
		Vector3 tPos = f_GetFreePos(iNewPosId);
		// A zero result leaves the old start position, yet the marker below still moves to the
		// returned x and z.
		if(tPos != Vector3.zero){
			m_StartPos = tPos;
		}
		m_BirthPoint.transform.position = new Vector3(tPos.x,2,tPos.z);
		PlayBirthMove();
	}

	//播放出生点动画
	private void PlayBirthMove(){
		// Needs a BirthPoint child whose Animator has a state named BirthPoint.
		Transform tBirthPoint = m_BirthPoint.transform.FindChild("BirthPoint");
		Animator tAnimator = tBirthPoint.GetComponent<Animator>();
		tAnimator.Play("BirthPoint");

		Vector3 pos = m_BirthPoint.transform.position;
		pos.x += 250f * GloData.glo_fGameXYPos;
		pos.z += 250f * GloData.glo_fGameXYPos;
	}
	//地图死亡事件  出生点||人物出现消失设置
	public void f_MapDieEvent(string strBirthPosDieEventData){
		// Entries are split by # and their numbers by ;. For example, "1;5#2;7;0" moves the start
		// to build point 5 and hides roles at build id 7. Type 1 needs two numbers and type 2
		// three; other entries are ignored.
		if(strBirthPosDieEventData == string.Empty)return;
		string[] aData = ccMath.f_String2ArrayString(strBirthPosDieEventData,"#");
		if(aData.Length > 0){
			for(int i = 0; i < aData.Length; i++){
				int[] iData = ccMath.f_String2ArrayInt(aData[i],";");
				if(iData.Length >= 2){
					//出生点
					if(iData[0]  == 1){
						f_ChangeStartPos(iData[1]);
					}
					//人物 型类
					else if(iData[0] == 2 && iData.Length >= 3){
						f_RoleShowEvent(iData[1],iData[2]);
					}
				}
			}
		}
	}
	//改变人物显示设置
	public void f_RoleShowEvent(int iMapBuildId, int iOpType){
		//当前防守英雄
		List<MonsterPoolDT> aNpcList = StaticValue.m_BattleDT.m_DefendNpcMonsterPool.f_GetAll();
		// iOpType 0 hides, 1 shows and 2 kills; other values change nothing. Defending NPC
		// monsters, heroes and buildings are handled in that order.
		RoleShowEvent(aNpcList, iMapBuildId,  iOpType);

		//当前防守英雄
		aNpcList = StaticValue.m_BattleDT.m_DefendHeroPool.f_GetAll();
		RoleShowEvent(aNpcList, iMapBuildId,  iOpType);

		//当前防守建筑
		List<BuildInfor> aBuildList = StaticValue.m_BattleDT.m_DefendBuildPool.f_GetAll();
		BuildShowEvent(aBuildList, iMapBuildId,  iOpType);
	}

	//防守建筑物
	void BuildShowEvent(List<BuildInfor> aNpcList, int iMapBuildId, int iOpType){
		for(int i = 0; i < aNpcList.Count; i++){
			BuildInfor oSoldierInfor = aNpcList[i];
			// Entries on other build points are skipped.
			if(oSoldierInfor.m_hBuild.f_GetMapBuildId() == iMapBuildId){
				//死亡过的不处理
				if(RoleTools.f_CheckBuildIsDie(oSoldierInfor)){
					continue;
				}
				if(iOpType == 0){
						oSoldierInfor.m_hBuild.f_UnShowRoleForMap();
				}else if(iOpType == 1){
						oSoldierInfor.m_hBuild.f_ShowRoleForMap();
				}else if(iOpType == 2){
						oSoldierInfor.m_hBuild.f_Die();
						// After a kill, i is set to 0, so the loop's increment resumes at index 1
						// and scans the list again; builds already dead are skipped by the check
						// above.
						i = 0;
				}
			}
		}
	}
	
	//人物显示设置
	void RoleShowEvent(List<MonsterPoolDT> aNpcList ,int iMapBuildId, int iOpType){
		for(int i = 0; i < aNpcList.Count; i++){
			RoleControl oRC = RoleTools.f_GetRoleControl(aNpcList[i]);
			// Entries without a RoleControl are skipped.
			if(oRC == null) {
				continue;
			}
			if(oRC.f_GetMapBuildId() == iMapBuildId){
				//死亡过的不处理
				if(RoleTools.f_CheckNpcIsDie(aNpcList[i])){
					continue;
				}
				if(iOpType == 0){
					oRC.f_UnShowRoleForMap();
				}else if(iOpType == 1){
					oRC.f_ShowRoleForMap();
				}else if(iOpType == 2){
					//直接杀掉
					oRC.f_Die(true);
					// Same rescan as in BuildShowEvent: the loop carries on from index 1.
					i = 0;
				}
            }
		}

	}

	
	#endregion
}
