/*
 * Builds the model for a building's monster-summon panel and sends UI_UPDATE_VIEW events that
 * SummonMonsterView renders. f_Open gathers the building's owned monsters, sorted by NPC id,
 * followed by the building's NPCs not yet owned, into parallel lists that share an index.
 * f_SelectMonster picks one entry by the numeric name of the clicked object. From that entry it
 * loads skill ids and, for an unowned one, the raw summon entry. f_CallMonster checks the item and
 * team requirements, then asks the server to create the monster; on success the callback plays the
 * summon animation and reopens the panel to rebuild the lists.
 */
using System;
using System.Collections.Generic;
using ccU3DEngine;
using System.Linq.Expressions;
using UnityEngine;



public class SummonMonster : FLEventDispatcherMono
{
    public SummonMonsterView m_SummonMonsterView;
    public SummonAnim m_SummonAnim;
    public GameObject[] m_GameObjectList;
    private int iIndex;//当前选择中的NPC索引ID
    /// <summary>
    /// Count of owned monsters; owned entries occupy indexes 0 to iOffset-1 of the NPC list, and
    /// unowned entries follow.
    /// </summary>
    private int iOffset;
    //条件
    private int iNeedGood;
    private int iConditionID;
    /// <summary>
    /// Raw building entries for unowned NPCs, in the same order as the unowned part of the NPC
    /// list.
    /// </summary>
    private List<string> sNpcIDs;
    private string sNpcID;
    private BuildInfor m_BuildInfor;
    private GameNpcDT m_GameNpcDT;
    private MonsterPoolDT m_MonsterPoolDT;
    private List<MonsterPoolDT> m_MonsterPoolDTList;
    private List<GameNpcDT> m_GameNpcDTList;
    private List<int> m_MagicIDList;
    private List<bool> isHasList;
    private bool b_OpenSelectMonster = false;
    public BuildInfor BuildInfor
    {
        get { return m_BuildInfor; }
    }
    public MonsterPoolDT MonsterPoolDT
    {
        get { return m_MonsterPoolDT; }
    }
    public List<GameNpcDT> GameNpcDTList
    {
        get { return m_GameNpcDTList; }
    }
    public List<int> MagicIDList
    {
        get { return m_MagicIDList; }
    }
    /// <summary>
    /// True at an index when the NPC at the same index of GameNpcDTList is owned.
    /// </summary>
    public List<bool> IsHasLit
    {
        get { return isHasList; }
    }
    public GameNpcDT GameNpcDT
    {
        get { return m_GameNpcDT; }
    }

    public int Index
    {
        get { return iIndex; }
        set { iIndex = value; }
    }
    public string NpcID
    {
        get { return sNpcID; }
    }
    /// <summary>
    /// 打开面板
    /// </summary>
    public void f_Open()
    {
        // Leaves m_GameNpcDT null so that the first update event makes the view draw the list
        // icons, not the details.
        m_BuildInfor = StaticValue.m_CurHitBuild.f_GetBuildInfor();
        m_GameNpcDT = null;
        m_MonsterPoolDTList = StaticValue.m_MonsterPool.f_GetBuildHaveMonster(m_BuildInfor.m_iBuildId);
        m_GameNpcDTList = new List<GameNpcDT>();
        isHasList = new List<bool>();
        m_MagicIDList = new List<int>();
        //排序
        m_MonsterPoolDTList.Sort((t, p) =>
        {
            if (t.m_GameNpcDT.Id > p.m_GameNpcDT.Id)
            {
                return 1;
            }
            else if (t.m_GameNpcDT.Id < p.m_GameNpcDT.Id)
            {
                return -1;
            }
            return 0;
        });
        // Sorting by NPC id before this loop keeps m_MonsterPoolDTList indexes equal to the owned
        // part of the NPC and ownership lists.
        iOffset = 0;
        foreach (MonsterPoolDT t in m_MonsterPoolDTList)
        {
                m_GameNpcDTList.Add(t.m_GameNpcDT);
                isHasList.Add(true);
                iOffset += 1;
        }
        // Each "#"-separated entry is ";"-separated ints: [0] is sent to the server, [1] is the
        // required NPC, [2] is the required item and [3] is the NPC index id.
        string[] aNpcIds = ccMath.f_String2ArrayString(m_BuildInfor.m_BuildDT.NpcID, "#");
        if (sNpcIDs == null)
        {
            sNpcIDs = new List<string>();
        }
        sNpcIDs.Clear();
        int iNotHaveNum = 0;
        foreach (string t in aNpcIds)
        {
            int[] npcs = ccMath.f_String2ArrayInt(t, ";");
            // NPCs the player already owns, matched by NPC index id, are left out so each appears
            // only once.
            if (CheckHaveMonster(npcs[3]))
            {
                continue;
            }
            // An unowned NPC is shown by the table row of its starting level.
            NpcIndexDT tNpcIndexDT = glo_Main.GetInstance().m_SC_Pool.m_NpcIndexSC.f_Get(npcs[3]);
            GameNpcDT gnd = glo_Main.GetInstance().m_SC_Pool.m_NpcSC.f_Get(tNpcIndexDT.StartLvIndex);
            m_GameNpcDTList.Add(gnd);
            isHasList.Add(false);
            sNpcIDs.Add(t);
            iNotHaveNum++;
        }
        
        
        // This event runs while no NPC is selected, so the view draws the icon list first.
        f_Update_View();
        // Marks the following selection as automatic so it plays no choose voice.
        b_OpenSelectMonster = true;
        // Reuses the index kept from the last selection, which must still be valid for the rebuilt
        // lists.
        f_SelectMonster(m_GameObjectList[iIndex]);
    }

    /// <summary>
    /// 选中怪物
    /// </summary>
    /// <param name="obj"></param>
    public void f_SelectMonster(GameObject obj)
    {
        // The object's name must be its index in the lists; selection data is reset here so
        // nothing from the previous choice is kept.
        iIndex = int.Parse(obj.name);
        m_MonsterPoolDT = null;
        iNeedGood = -1;
        iConditionID = -1;
        m_GameNpcDT = m_GameNpcDTList[iIndex];
        m_MagicIDList.Clear();
        // Owned monsters take their four skill ids from slots 1 to 4 of their own skills; unowned
        // ones take them from the table row.
        if(isHasList[iIndex])
        {
            m_MonsterPoolDT = m_MonsterPoolDTList[iIndex];
            m_MagicIDList.Add(m_MonsterPoolDTList[iIndex].m_RoleMagic.f_GetMagicID(1));
            m_MagicIDList.Add(m_MonsterPoolDTList[iIndex].m_RoleMagic.f_GetMagicID(2));
            m_MagicIDList.Add(m_MonsterPoolDTList[iIndex].m_RoleMagic.f_GetMagicID(3));
            m_MagicIDList.Add(m_MonsterPoolDTList[iIndex].m_RoleMagic.f_GetMagicID(4));
        }
        else
        {
            m_MagicIDList.Add(m_GameNpcDTList[iIndex].iMagicId1);
            m_MagicIDList.Add(m_GameNpcDTList[iIndex].iMagicId2);
            m_MagicIDList.Add(m_GameNpcDTList[iIndex].iMagicId3);
            m_MagicIDList.Add(m_GameNpcDTList[iIndex].iSpellH);
            // Example: with 2 owned monsters, index 3 maps to the second unowned entry,
            // sNpcIDs[1].
            sNpcID = sNpcIDs[iIndex - iOffset];
        }

        // A voice of 0 means none.
        if (!b_OpenSelectMonster)
        {
            int sound = ccMath.atoi(m_GameNpcDT.sChooseVoice);
            if (sound!=0){
                SoundPool.GetInstance().f_PlaySound(sound, false, -99);
            }
        }
        
        b_OpenSelectMonster = false;
        f_Update_View();
    }
    /// <summary>
    /// 怪物升级
    /// </summary>
    public void f_MonsterLevelUp()
    {
        // Only owned monsters can be levelled up.
        if (m_MonsterPoolDT==null){
            return;
        }
        SettingPanelMain.instance.m_SummonMain.f_OpenMonsterLevelUp(m_MonsterPoolDT);
    }
    public void f_CallMonster()
    {
        // Uses the summon entry of the last unowned selection, split on ";".
        int[] npcs = ccMath.f_String2ArrayInt(NpcID, ";");
        // The call fails early when the required item, field [2], is not in the goods pool.
        GoodsPoolDT Info = StaticValue.m_GoodsPool.f_Get(npcs[2], false);
        if (Info == null)
        {
            SettingPanelMain.instance.f_ShowResult("所需物品不足，无法召唤！", null, "确定", false);
            return;
        }
        GameNpcDT tMasterGameNpcDT = glo_Main.GetInstance().m_SC_Pool.m_NpcSC.f_Get(npcs[1]);
        // The team requirement is met when some listed NPC shares the required NPC's team id.
        GameNpcDT tSummonGameNpcDT = GameNpcDTList.Find((GameNpcDT p) => { return p.iTeamID == tMasterGameNpcDT.iTeamID; });
        if (tSummonGameNpcDT == null)
        {
            SettingPanelMain.instance.f_ShowResult("所需怪物等级不足，无法召唤！", null, "确定", false);
            return;
        }
        // The shared cache is filled with one of the required item, which is the cost sent with
        // the request.
        UIValueCache.aUseGood.Clear();
        UIValueCache.itemArray[0].iKeyId = Info.m_iKeyId;
        UIValueCache.itemArray[0].iNum = 1;
        UIValueCache.aUseGood.Add(UIValueCache.itemArray[0]);
        SettingPanelMain.instance.f_ShowWaitHint();
        // The wait hint stays up until Callback_Server closes it.
        GameSocket.GetInstance().f_BuildCreateNewMonster(m_BuildInfor, npcs[0], npcs[3], UIValueCache.aUseGood, Callback_Server, this);
    }

    /// <summary>
    /// data must be a boxed bool saying whether the server created the monster.
    /// </summary>
    private void Callback_Server(object data)
    {
        bool retult = (bool)data;
        SettingPanelMain.instance.f_CloseWaitHint();
        if (retult)
        {

            // Plays the animation for the current selection before f_Open rebuilds the lists and
            // resets the selection.
            m_SummonAnim.f_StartPlay(this.GameNpcDT);
            UIValueCache.itemArray[0].iKeyId = 0;
            UIValueCache.itemArray[0].iNum = 0;
            f_Open();
            
        }
        else 
        {
            SettingPanelMain.instance.f_ShowResult("怪物召唤失败!", null, "确定", false);

        }
    }

    //-------------------------------战斗怪物切换----------------------------------------
    public void f_ChangeBattleMonster()
    {
        // Only an owned monster can be set as the building's attacking monster.
        if (m_MonsterPoolDT == null)
        {
            return;
        }
        StaticValue.m_BuildPool.f_ChangeAttackMonster(m_BuildInfor.m_iBuildId, m_MonsterPoolDT.m_iId);
        f_Update_View();
    }

    /// <summary>
    /// Returns true when an owned monster has the given NPC index id.
    /// </summary>
    private bool CheckHaveMonster(int  iIndexID)
    {
        MonsterPoolDT tmonster = m_MonsterPoolDTList.Find((MonsterPoolDT p) => { return p.m_iNpcIndexId == iIndexID; });
        if (tmonster==null)
        {
            return false;
        }
        return true;
    }
    //添加事件--新
    public void f_Update_View()
    {
        // Every listener of this dispatcher gets the event; the data itself is read from this
        // object's properties.
        FLEventBase AddMessageSucEvent = new FLEventBase(UIMessageDef.UI_UPDATE_VIEW);
        DispatchEvent(AddMessageSucEvent);
    }
    private void Awake()
    {
        // Connects the view before f_Open can dispatch, and OnDestroy removes the link.
        AddEventListener(UIMessageDef.UI_UPDATE_VIEW, m_SummonMonsterView.f_MsgUpdate);
    }
    private void OnDestroy()
    {
        RemoveEventListener(UIMessageDef.UI_UPDATE_VIEW, m_SummonMonsterView.f_MsgUpdate);
    }


}
