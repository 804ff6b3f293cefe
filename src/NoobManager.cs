/*
 * Drives the tutorial as a run of configured steps grouped into parts. f_Start loads the saved
 * part, and ReadyForNextStep picks the step whose iId matches a 1-based counter. Each step then
 * either waits or starts on the NoobController, with a message listener chosen by its condition.
 * When the controller calls MarkOver, or Dispatch sees the awaited event, the listener is removed,
 * progress is saved and the counter advances. _NoobPoolDT holds the current step and is read by
 * AddListener, RemoveListener and Dispatch.
 */
using UnityEngine;
using System.Collections.Generic;
using ccU3DEngine;

/// <summary>
/// NoobPool		管理 条件 和 行为 的组合
/// NoobPoolDT		一个条件和一个行为的组合
/// NoobSC			保存 xml 文档里的 一个条件和行为 的组合
/// NoobDT			xml 数据结构
/// NoobController	引导基类
/// NoobManager		所有引导配置的清盘，初始化，start，配置流程控制
/// </summary>
public class NoobManager:MonoBehaviour
{
	private static NoobManager _instance;
	[HideInInspector]
	public bool b_isChangeName;
	private NoobController m_NoobController;
	/// <summary>
	/// Holds the list returned by NoobPool.f_GetByPartId, which is the pool's own reused list; any
	/// later call into that NoobPool clears and refills this same list.
	/// </summary>
	private List<NoobPoolDT> _NoobPoolDTList;	
	private NoobPoolDT _NoobPoolDT;
	/// <summary>
	/// 1-based step number within the current part, matched against NoobDT.iId rather than used as
	/// a list index.
	/// </summary>
	private int iIndex;
	/// <summary>
	/// Part reloaded when the current list runs out; a step saved with m_iSave 1 moves it to that
	/// step's part plus one.
	/// </summary>
	private int iSavePartId;
	private bool _isWin = true;
	public NoobPoolDT NoobPoolDT{
		get{return _NoobPoolDT;}
	}
	private bool _bIsNoobEventListener;

	public bool IsWin{
		set{_isWin = value;}
	}
	public bool IsNoobEventListener{
		get{return _bIsNoobEventListener;}
	}


	public static NoobManager GetInstance()
	{
		if(_instance == null)
		{
			//初始化之前保证游戏对象可以被找到，所以提前打开
			glo_Main.GetInstance ().Noob_Manager.SetActive(true);
			// The object is activated first because FindObjectOfType does not return components on
			// inactive objects.
			_instance = FindObjectOfType<NoobManager>();
		}
		return _instance;
	}
	public void f_Start()	{
		
		glo_Main.GetInstance ().Noob_Manager.SetActive(true);
		if(GloData.m_bCloseSocket){
			glo_Main.GetInstance ().Noob_Manager.SetActive(false);
			return;
		}

		if(m_NoobController == null)
		{
			if (StaticValue.m_CurMapMain.f_GetMapType()==EM_MAPTYPE.PLAYERMAP){
				
				UIValueCache.m_bIsNeedNoobMode = true;
				m_NoobController = this.transform.GetComponentInChildren<NoobController>();				
				// MarkOver is the controller's completion callback, so steps that finish inside
				// the controller advance through the same path as event-driven ones.
				m_NoobController.f_Init(this.MarkOver);
				
				iSavePartId=StaticValue.m_PlayerDT.iStudyStep;
				// A stored step of 0 means no progress yet, so the tutorial begins at part 1.
				if(iSavePartId==0)iSavePartId=1;
				iIndex=1;
				_NoobPoolDTList = StaticValue.m_NoobPool.f_GetByPartId(iSavePartId);
		
				ReadyForNextStep();
			}
			else 
			{
				glo_Main.GetInstance ().Noob_Manager.SetActive(false);
				return;
			}		
		}
		else
		{
			// Only the waiting conditions can resume: condition 1 on the player map and 99 on the
			// battle map; any other pairing means the two maps' configs disagree.
			if (_NoobPoolDT.m_NoobDT.m_iCondition==1&&StaticValue.m_CurMapMain.f_GetMapType()==EM_MAPTYPE.PLAYERMAP){
				m_NoobController.OnResumeNoob(this._NoobPoolDT);
			}
			else if (_NoobPoolDT.m_NoobDT.m_iCondition==99&&StaticValue.m_CurMapMain.f_GetMapType()==EM_MAPTYPE.BATTLEMAP){
				m_NoobController.OnResumeNoob(this._NoobPoolDT);
			}
			else 
			{
				// 需要配置表的两个地图的Noob.xml文档里的condition一致
				MessageBox.ASSERT( "继续引导绝壁出错了！"+_NoobPoolDT.m_NoobDT.m_iCondition +" ------ "+StaticValue.m_CurMapMain.f_GetMapType().ToString());
			}		
		}
		
		if(m_NoobController == null)
		{
			glo_Main.GetInstance ().Noob_Manager.SetActive(false);
		}
		
	}
	
	//当前这一步为止，开始进入下一步判断
	void ReadyForNextStep()
	{		
		// Past the end of the part, a saved step of -99 ends the tutorial; otherwise part
		// iSavePartId is played from step 1, e.g. a save in part 2 sets it to 3.
		if(iIndex > _NoobPoolDTList.Count){
			if( StaticValue.m_PlayerDT.iStudyStep ==-99){
				NoobModeOver();
				return;
			}
			else {
				iIndex=1;
				_NoobPoolDTList = StaticValue.m_NoobPool.f_GetByPartId(iSavePartId);
			}			
		}

		_NoobPoolDT=_NoobPoolDTList.Find(p=>p.m_NoobDT.iId == iIndex);
		// 只在这里对需要监听的事件进行侦听
		if(AddListener())
		{
			_bIsNoobEventListener=true;
			MessageBox.DEBUG("正在监听事件 : " + _NoobPoolDT.m_NoobDT.m_iCondition);
		}
		// Conditions 1 and 99 register no listener; they pause here until f_Start resumes them on
		// the matching map.
		if(_NoobPoolDT.m_NoobDT.m_iCondition==99||_NoobPoolDT.m_NoobDT.m_iCondition==1){
			m_NoobController.OnPauseNoob();
		}
		else { 
			StartPlay();
		}
	}
	void StartPlay()
	{

		m_NoobController.OnStartNoob(this._NoobPoolDT);
	}
	//上一步引导结束
	void MarkOver()
	{
		//这一条走完之后，清掉监听，（因为还没有设置完成条件的引导已经被NoobController关掉了，但是System中的NoobManager仍在等待条件的到来）
		//然后继续开启下一条引导的监听，也就是下一次的Start方法，根据是否需要监听，然后给这些需要的引导开启监听。
		
		// 如果当前引导因为特殊原因不走CheckIsRight的检查，
		// 那么直接跳过，进入下一步，但是要自己专门写代码清除监听
		// 会出现的问题，可能会被跳过好几步
		if( this.b_isChangeName)return;

		_NoobPoolDT.iOver=1;		
		// Must run before _NoobPoolDT changes, since the message to unsubscribe is chosen from the
		// current step's condition.
		if(RemoveListener())
		{
			_bIsNoobEventListener=false;
			MessageBox.DEBUG("事件监听结束,移出监听事件,进入下一局 : " + this._NoobPoolDT.m_NoobDT.m_iCondition);
		}
		
		// _NoobPoolDT.m_NoobDT.iSave == -1  这种情况是在没有保存的情况下，进来一步步操作的，不是没有储存
		// 普通 的未保存状态

		// system 储存走到哪一步
		if(_NoobPoolDT.m_NoobDT.m_iSave==1){	// 存完 iSavePartId所在的part
			iSavePartId=_NoobPoolDT.m_NoobDT.iPartId;
			iSavePartId++;
				GameSocket.GetInstance().f_SaveStudyStep(iSavePartId);
		} else if(_NoobPoolDT.m_NoobDT.m_iSave==2){
			// 存为 未赋值0 或该存的 操作完成值 -99
			GameSocket.GetInstance().f_SaveStudyStep(-99);
		}
		
		iIndex++;
		ReadyForNextStep();
	}

	void NoobModeOver()
	{
		UIValueCache.m_bLockUIClick = false;
		UIValueCache.m_bIsNoobClickMode = false;
		UIValueCache.m_bIsNeedNoobMode = false;
		m_NoobController.OnEndNoob();
	}

	void Start()
	{
		// Kept across scene loads and started inactive; f_Start activates it when a tutorial is
		// needed.
		DontDestroyOnLoad(gameObject);

		gameObject.SetActive(false);
		glo_Main.GetInstance().m_GameMessagePool.f_AddListener(MessageDef.BATTLEOVER, BattleEnd);
	}
	void Update()
	{
	}
	void BattleEnd(object data){
		UIValueCache.m_bLockUIClick = false;
	}

	public void ChangeNameOver()
	{
		b_isChangeName = false;
		MarkOver();
	
	}

	//处理接收到的事件
	void Dispatch(object data)
	{
		// The payload type depends on the condition: MonsterPoolDT for 2 and 4, a ';'-separated
		// int string for 3 and 5, an int for 6; ids not matching the current hit hero leave the
		// step waiting.
		switch(_NoobPoolDT.m_NoobDT.m_iCondition)
		{
			case 2://NCTIONCOMPLETECONDITION.SC_MOVETMSG 移动到暗黑森林
				MonsterPoolDT monster_t = (MonsterPoolDT)data;
				if(monster_t.m_iId == StaticValue.m_CurHitHero.m_iId)
				{
					MarkOver();
				}
				else
				{
					return;
				}
				break;
			case 3://NCTIONCOMPLETECONDITION.SC_APPLYMAGIC 对射箭手使用了神秘药水
				string magicString = (string)data;
				int[] para=ccMath.f_String2ArrayInt(magicString,";");
				if(para[0] == StaticValue.m_CurHitHero.m_iId)
				{
					MarkOver();
				}
				else
				{
					return;
				}
				break;
			case 4://NCTIONCOMPLETECONDITION.SC_STORY 点击对话框点位3	建筑site开始发言 SITE0000060、0070  FirstBattle  的  条件 4
				MonsterPoolDT atker_t = (MonsterPoolDT)data;
				{
					MarkOver();
				}
				break;
			case 5://NCTIONCOMPLETECONDITION.SC_STORY 对射箭手使用了射击
				string _magicString = (string)data;
				int[] para_=ccMath.f_String2ArrayInt(_magicString,";");
				if(para_[0] == StaticValue.m_CurHitHero.m_iMonsterScId && para_[1] == 1000)
				{
					MarkOver();
				}
				else
				{
					return;
				}
				break;
			case 6: // 工人准备好，并创建建筑	过分依赖数据，不灵活
				int edit_groundid=(int)data;
				MarkOver();
				break;
			case 7: // 旗主活着的时候生产兵不增基地人口上限,	旗主死了基地会自爆
				MarkOver();
				break;
			case 8: // battleOver返回胜利状态	CurHitHero
				MarkOver();
				break;
		}		
	}
	//动态添加，在给定的条件下设置监听
	bool AddListener()
	{
		// Returns true only when a listener was added; conditions 2 to 7 use the UI message pool
		// and 8 the game pool, and RemoveListener mirrors each case.
		switch (_NoobPoolDT.m_NoobDT.m_iCondition)
		{
			case 2:	// 玩家地图 移动 到wa 沼泽
				glo_Main.GetInstance ().m_UIMessagePool.f_AddListener (MessageDef.NOOB_MOVETOPOSTIONSUCC, this.Dispatch);
				return true;
			case 3:	// 玩家地图 点击药剂 应用药剂
				glo_Main.GetInstance().m_UIMessagePool.f_AddListener(MessageDef.NOOB_CHECKMAGIC, this.Dispatch);
				return true;
		    case 4:	// BattleMap 点击对话框点位3 建筑 开始发言 site
				glo_Main.GetInstance().m_UIMessagePool.f_AddListener(MessageDef.SHOWCHATMSG, this.Dispatch);
				return true;
		    case 5:	// BattleMap DEAD-WIND 强力射击
				glo_Main.GetInstance().m_UIMessagePool.f_AddListener(MessageDef.NOOB_USEMAGICSUCC, this.Dispatch);
				return true;
		    case 6:	// 物品强化 使用石头强化斧头成功
				glo_Main.GetInstance().m_UIMessagePool.f_AddListener(MessageDef.NOOB_USEGOODSSUCC, this.Dispatch);
				return true;
		    case 7: // 1、FirstBattle	玩家
				glo_Main.GetInstance().m_UIMessagePool.f_AddListener(MessageDef.BUILDDIE, this.Dispatch);
				return true;
		    case 8: // BattleMap 玩家胜利，最后一步
				glo_Main.GetInstance().m_GameMessagePool.f_AddListener(MessageDef.NOOB_BATTLEOVER, this.Dispatch);
				return true;
		}
		return false;
	}

	bool RemoveListener()
	{
		switch (_NoobPoolDT.m_NoobDT.m_iCondition)
		{
			case 2:	// 玩家地图 移动 到wa 沼泽
				glo_Main.GetInstance ().m_UIMessagePool.f_RemoveListener (MessageDef.NOOB_MOVETOPOSTIONSUCC, this.Dispatch);
				return true;
			case 3:	// 玩家地图 点击药剂 应用药剂
				glo_Main.GetInstance().m_UIMessagePool.f_RemoveListener(MessageDef.NOOB_CHECKMAGIC, this.Dispatch);
				return true;
		    case 4:	// BattleMap 点击对话框点位3 建筑 开始发言 site
				glo_Main.GetInstance().m_UIMessagePool.f_RemoveListener(MessageDef.SHOWCHATMSG, this.Dispatch);
				return true;
		    case 5:	// BattleMap DEAD-WIND 强力射击
				glo_Main.GetInstance().m_UIMessagePool.f_RemoveListener(MessageDef.NOOB_USEMAGICSUCC, this.Dispatch);
				return true;
		    case 6:	// 物品强化 使用石头强化斧头成功
				glo_Main.GetInstance().m_UIMessagePool.f_RemoveListener(MessageDef.NOOB_USEGOODSSUCC, this.Dispatch);
				return true;
		    case 7: // 1、FirstBattle	玩家
				glo_Main.GetInstance().m_UIMessagePool.f_RemoveListener(MessageDef.BUILDDIE, this.Dispatch);
				return true;
		    case 8: // BattleMap 玩家胜利，最后一步
				glo_Main.GetInstance().m_GameMessagePool.f_RemoveListener(MessageDef.NOOB_BATTLEOVER, this.Dispatch);
				return true;
		}
		return false;
	}
}
