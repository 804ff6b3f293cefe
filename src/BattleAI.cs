/*
 * Decides when a battle ends and whether the player won, by reading win and lose rules from the
 * current stage data and polling the battle's unit pools. f_Start clears the rule fields and
 * subscribes to building-death messages, so it must run before f_DispData, which parses the
 * stage's rule strings and sets the time limit; run the other way round, f_Start would zero the
 * parsed rules. f_Update is then polled and checks time, win rules and lose rules in that order.
 * Every ending goes through PostGameOverMsg, which latches m_bGameIsEnd so only the first result
 * is ever broadcast.
 */
using System.Collections.Generic;
using UnityEngine;
using ccU3DEngine;


public class BattleAI {
    /// <summary>
    /// Set only by PostGameOverMsg and cleared by f_Start; once true, f_Update does nothing and
    /// later game-over calls are dropped.
    /// </summary>
    private bool m_bGameIsEnd;

    // 胜利条件
    private int m_iWinConditions;
    /// <summary>
    /// Second field of the win rule string; depending on the rule it is a unit id, a building id or
    /// a threshold compared with StaticValue.m_fPlayingTime.
    /// </summary>
    private int m_iWinData;
    /// <summary>
    /// Set only when the win string has exactly three fields; rule 8 uses it as the time after
    /// which the player wins.
    /// </summary>
    private int m_iWinData2;

    // 失败条件
    private int m_iLoseConditions;
    /// <summary>
    /// Second field of the lose rule string; a third field is accepted but not stored.
    /// </summary>
    private int m_iLostData;
    /// <summary>
    /// These three fields are used only by CheckMonsterGoBattle; m_iCurGoBattleIndex is the wave
    /// index monsters are matched against.
    /// </summary>
    private float m_fCheckMonsterGoBattleSleepTime;
    private bool m_bMonsterGoEnd;
    private int m_iCurGoBattleIndex;

    public BattleAI(){
    }

    public void f_DispData(){
        // Example: "5;120" gives rule 5 with data 120, and "8;3001;60" gives rule 8, data 3001 and
        // data2 60. Four or more fields set only the rule number, and an empty result leaves the
        // values from f_Start in place.
        int[] tArr = ccMath.f_String2ArrayInt(StaticValue.m_BattleDT.m_StateDT.WinConditions, ";");
        if (tArr.Length >= 1){
            this.m_iWinConditions = tArr[0];
            if (tArr.Length == 2) {
                this.m_iWinData = tArr[1];
            } else if (tArr.Length == 3) {
                this.m_iWinData = tArr[1];
                this.m_iWinData2 = tArr[2];
            }
        }

        tArr = ccMath.f_String2ArrayInt(StaticValue.m_BattleDT.m_StateDT.LoseConditions, ";");
        if (tArr.Length >= 1){
            this.m_iLoseConditions = tArr[0];
            if (tArr.Length == 2) {
                this.m_iLostData = tArr[1];
            } else if (tArr.Length == 3) {
                this.m_iLostData = tArr[1];
            }
        }

        // f_Update fails the battle once this value is zero or below; the countdown itself happens
        // outside this class.
        StaticValue.m_fSurplusTime = ccMath.atoi(StaticValue.m_BattleDT.m_StateDT.TimeLimit);
    }

    public void f_Start(){
        this.m_bGameIsEnd = false;
        this.m_iWinConditions = 0;
        this.m_iWinData = 0;
        this.m_iLoseConditions = 0;
        this.m_iLostData = 0;
        this.m_iCurGoBattleIndex = 0;
        // f_UnInitMessage removes this listener and should be paired with this call.
        InitMessage();
    }

    private void InitMessage() {
        glo_Main.GetInstance().m_UIMessagePool.f_AddListener(MessageDef.BUILDDIE, new ccCallback(OnBuildDieMsg), null);
    }

    public void f_UnInitMessage() {
        glo_Main.GetInstance().m_UIMessagePool.f_RemoveListener(MessageDef.BUILDDIE, new ccCallback(OnBuildDieMsg), null);
    }


    /// <summary>
    /// Win is checked before lose, so if both hold in the same frame the win is posted and the lose
    /// result is dropped by the latch. When both rule numbers are 0, even the time limit is
    /// ignored.
    /// </summary>
    public void f_Update(){
        if (this.m_bGameIsEnd){
            return;
        }

        if (this.m_iWinConditions == 0 && this.m_iLoseConditions == 0){
            return;
        }

        // 时间到了  战斗失败
        if (StaticValue.m_fSurplusTime <= 0){
            this.PostGameOverMsg(false);
            return;
        }

        this.CheckIsWin();
        this.CheckIsLost();
    }

    /// <summary>
    /// For the current wave it sends every monster that is not yet shown to f_CheckMonsterGoBattle
    /// and advances the wave once all of that wave's monsters are dead. Example: after every wave-0
    /// monster dies the index becomes 1; when no monster carries the current index, m_bMonsterGoEnd
    /// stops further checks.
    /// </summary>
    private void CheckMonsterGoBattle(){
        if (this.m_bMonsterGoEnd){
            return;
        }

        if (this.m_fCheckMonsterGoBattleSleepTime < 0){
            this.m_fCheckMonsterGoBattleSleepTime = 1;
        }

        this.m_fCheckMonsterGoBattleSleepTime -= Time.deltaTime;
        // 怪物出发
        List<MonsterPoolDT> monsterNpcList = StaticValue.m_BattleDT.m_AttackMonsterPool.f_GetAll();

        bool bBeginNext = true;
        int monsterGoCount = 0;
        foreach (MonsterPoolDT npc in monsterNpcList){
            if (npc.m_iBattleIndex == this.m_iCurGoBattleIndex){
                if (!RoleTools.f_CheckNpcIsDie(npc)){
                    bBeginNext = false;
                }

                RoleControl rc = RoleTools.f_GetRoleControl(npc);

                if (!rc.f_IsShowRole()){
                    RoleTools.f_GetRoleControl(npc).f_CheckMonsterGoBattle(this.m_iCurGoBattleIndex);
                }

                monsterGoCount++;
            }
        }

        if (monsterGoCount == 0){
            this.m_bMonsterGoEnd = true;
        }

        if (bBeginNext){
            this.m_iCurGoBattleIndex += 1;
        }
    }

    /// <summary>
    /// Each branch posts a win or a loss directly; all rules except 1–4 wait for the elapsed time
    /// to pass a threshold.
    /// </summary>
    private void CheckIsWin(){
        // 玩家活到指定时间；防守方需要设定持续时间
        if (this.m_iWinConditions == 1){
            // 单机
            if (StaticValue.m_BattleDT.m_StateDT.m_iStateType == 0 || StaticValue.m_BattleDT.m_StateDT.m_iStateType == 2){
                // Rule 1 in state types 0 and 2: the player wins when no defending hero, NPC
                // monster or building is left alive.
                int tCount = StaticValue.m_BattleDT.m_DefendHeroPool.f_GetLiveNum(0);
                tCount += StaticValue.m_BattleDT.m_DefendNpcMonsterPool.f_GetLiveNum();
                tCount += StaticValue.m_BattleDT.m_DefendBuildPool.f_GetLiveNum(0);
                // 玩家输掉胜利
                if (tCount == 0){
                    this.PostGameOverMsg(true);
                }
            }
            // 多机
            else if (StaticValue.m_BattleDT.m_StateDT.m_iStateType == 1){
                // State type 1 counts attackers instead, since the player is defending in this
                // mode.
                int tCount = StaticValue.m_BattleDT.m_AttackHeroPool.f_GetLiveNum(0);
                tCount += StaticValue.m_BattleDT.m_AttackMonsterPool.f_GetLiveNum(0);
                // 玩家输掉胜利
                if (tCount == 0){
                    this.PostGameOverMsg(true);
                }
            }
        }
        else if (this.m_iWinConditions == 2){
            bool tNpc;

            tNpc = StaticValue.m_BattleDT.m_DefendHeroPool.f_CheckNpcIsDie(this.m_iWinData);

            if (tNpc){
                this.PostGameOverMsg(true);
            }

            // A target found dead in both pools posts twice, but the second call is ignored by the
            // latch.
            tNpc = StaticValue.m_BattleDT.m_AttackHeroPool.f_CheckNpcIsDie(this.m_iWinData);
            if (tNpc){
                this.PostGameOverMsg(true);
            }
        }
        else if (this.m_iWinConditions == 3){
            // 防守方建筑id 查找
            int id = StaticValue.m_BattleDT.m_DefendBuildPool.f_CheckMapBuildIsBuildIsDie(this.m_iWinData);
            // Rule 3 is also met through OnBuildDieMsg, which can end the battle before the next
            // poll.
            if (id == 0){
                this.PostGameOverMsg(true);
            }
        }
        else if (this.m_iWinConditions == 4){
            // 防守方建筑SCid 查找
            int id = StaticValue.m_BattleDT.m_DefendBuildPool.f_CheckNpcIsDieV2(this.m_iWinData);
            // A result of 1 means the building cannot be destroyed; any other non-zero result
            // falls through to the attacker-side pool, where 0 or -2 (not found) both count as a
            // win.
            if (id == 0){
                this.PostGameOverMsg(true);
            }
            else if (id == 1){
                // 建筑永远不会消失
            } else{
                // 攻击方建筑scid查找
                id = StaticValue.m_BattleDT.m_AttackFriendBuildPool.f_CheckNpcIsDieV2(this.m_iWinData);
                if (id == 0){
                    this.PostGameOverMsg(true);
                } else if (id == -2){
                    // 没找到
                    this.PostGameOverMsg(true);
                }
            }
        }
        // 生存指定时间
        else if (this.m_iWinConditions == 5){
            // Rule 5: once the time passes, the player wins if their own side still has a living
            // unit and loses otherwise; which side counts depends on the state type.
            if (StaticValue.m_fPlayingTime > this.m_iWinData){
                // 单机  进攻方活着 胜利
                if (StaticValue.m_BattleDT.m_StateDT.m_iStateType == 0){
                    int tCount = StaticValue.m_BattleDT.m_AttackHeroPool.f_GetLiveNum(StaticValue.m_PlayerDT.m_iUserId);
                    tCount += StaticValue.m_BattleDT.m_AttackMonsterPool.f_GetLiveNum(StaticValue.m_PlayerDT.m_iUserId);
                    if (tCount > 0){
                        this.PostGameOverMsg(true);
                    } else{
                        this.PostGameOverMsg(false);
                    }
                }
                // 多机 防守方活着 胜利
                else if (StaticValue.m_BattleDT.m_StateDT.m_iStateType == 1){
                    int tCount = StaticValue.m_BattleDT.m_DefendHeroPool.f_GetLiveNum(StaticValue.m_PlayerDT.m_iUserId);
                    tCount += StaticValue.m_BattleDT.m_DefendNpcMonsterPool.f_GetLiveNum();
                    tCount += StaticValue.m_BattleDT.m_DefendBuildPool.f_GetLiveNum(StaticValue.m_PlayerDT.m_iUserId);
                    if (tCount > 0){
                        this.PostGameOverMsg(true);
                    } else{
                        this.PostGameOverMsg(false);
                    }
                }
            }
        }
        // 生存指定时间
        else if (this.m_iWinConditions == 6){
            // The same value serves both as the time threshold and as the unit id checked for
            // death.
            if (StaticValue.m_fPlayingTime > this.m_iWinData){
                if (StaticValue.m_BattleDT.m_AttackHeroPool.f_CheckNpcIsDie(this.m_iWinData)
                    || StaticValue.m_BattleDT.m_DefendHeroPool.f_CheckNpcIsDie(this.m_iWinData)){
                    this.PostGameOverMsg(false);
                } else{
                    this.PostGameOverMsg(true);
                }
            }
        }
        // 自动胜利
        else if (this.m_iWinConditions == 7){
            if (StaticValue.m_fPlayingTime > this.m_iWinData){
                this.PostGameOverMsg(true);
            }
        }
        // 指定id活着
        else if (this.m_iWinConditions == 8){
            // The building is looked up by scid in the defending pool first, then in the
            // attacker-side building pool.
            BuildInfor tBuildInfor = StaticValue.m_BattleDT.m_DefendBuildPool.f_GetBuildInforForBuildScId(this.m_iWinData);
            if (tBuildInfor == null){
                tBuildInfor = StaticValue.m_BattleDT.m_AttackFriendBuildPool.f_GetBuildInforForBuildScId(this.m_iWinData);
            }

            // A building missing from both pools counts as a loss.
            if (tBuildInfor == null){
                this.PostGameOverMsg(false);
                return;
            }


            if (RoleTools.f_CheckBuildIsDie(tBuildInfor)){
                // 在规定时间后死亡  就是失败
                this.PostGameOverMsg(false);
            }

            // If the building dies in the same frame the time passes, the loss above is posted
            // first and this win is dropped.
            if (StaticValue.m_fPlayingTime > this.m_iWinData2){
                this.PostGameOverMsg(true);
            }
        }
    }

    /// <summary>
    /// Mirrors CheckIsWin for the lose rule; each branch posts only losses.
    /// </summary>
    private void CheckIsLost(){
        // 全部单位死亡
        if (this.m_iLoseConditions == 1){
            if (StaticValue.m_BattleDT.m_StateDT.m_iStateType == 0 || StaticValue.m_BattleDT.m_StateDT.m_iStateType == 2){
                // Losing by wipe-out is checked only while StaticValue.m_iRelive is below 1.
                if (StaticValue.m_iRelive < 1){
                    int tCount = StaticValue.m_BattleDT.m_AttackHeroPool.f_GetLiveNum(StaticValue.m_PlayerDT.m_iUserId);
                    tCount += StaticValue.m_BattleDT.m_AttackMonsterPool.f_GetLiveNum(StaticValue.m_PlayerDT.m_iUserId);

                    if (tCount == 0){
                        this.PostGameOverMsg(false);
                    }
                }
            }
            else if (StaticValue.m_BattleDT.m_StateDT.m_iStateType == 1){
                // In state type 1 the player loses only when their buildings, NPC monsters and
                // heroes are all gone; each count is taken only if the previous one was zero.
                int tCount = StaticValue.m_BattleDT.m_DefendBuildPool.f_GetLiveNum(StaticValue.m_PlayerDT.m_iUserId);
                if (tCount == 0){
                    tCount = StaticValue.m_BattleDT.m_DefendNpcMonsterPool.f_GetLiveNum(StaticValue.m_PlayerDT.m_iUserId);
                    if (tCount == 0){
                        tCount = StaticValue.m_BattleDT.m_DefendHeroPool.f_GetLiveNum(StaticValue.m_PlayerDT.m_iUserId);
                        if (tCount == 0){
                            this.PostGameOverMsg(false);
                        }
                    }
                }
            }
        }
        // 判断指定单位死亡
        else if (this.m_iLoseConditions == 2){
            bool tNpc;

            // Rule 2: the listed unit dying in any of three pools is a loss.
            tNpc = StaticValue.m_BattleDT.m_AttackHeroPool.f_CheckNpcIsDie(this.m_iLostData);
            if (tNpc){
                this.PostGameOverMsg(false);
            }

            tNpc = StaticValue.m_BattleDT.m_DefendHeroPool.f_CheckNpcIsDie(this.m_iLostData);
            if (tNpc){
                this.PostGameOverMsg(false);
            }

            tNpc = StaticValue.m_BattleDT.m_AttackFriendMonsterPool.f_CheckNpcIsDie(this.m_iLostData);
            if (tNpc){
                this.PostGameOverMsg(false);
            }
        }
        // 判断指定建筑死亡
        else if (this.m_iLoseConditions == 3){
            int tSuccess;
            // Rules 3 and 4 check the defending building pool first and return at the first result
            // of 0.
            tSuccess = StaticValue.m_BattleDT.m_DefendBuildPool.f_CheckMapBuildIsBuildIsDie(this.m_iLostData);
            if (tSuccess == 0){
                this.PostGameOverMsg(false);
                return;
            }

            tSuccess = StaticValue.m_BattleDT.m_AttackFriendBuildPool.f_CheckMapBuildIsBuildIsDie(this.m_iLostData);
            if (tSuccess == 0){
                this.PostGameOverMsg(false);
                return;
            }
        }
        // 判断指定建筑死亡
        else if (this.m_iLoseConditions == 4){
            int tSuccess;
            tSuccess = StaticValue.m_BattleDT.m_DefendBuildPool.f_CheckNpcIsDieV2(this.m_iLostData);
            if (tSuccess == 0){
                this.PostGameOverMsg(false);
                return;
            }

            tSuccess = StaticValue.m_BattleDT.m_AttackFriendBuildPool.f_CheckNpcIsDieV2(this.m_iLostData);
            if (tSuccess == 0){
                this.PostGameOverMsg(false);
                return;
            }
        }
        // 坚持指定时间
        else if (this.m_iLoseConditions == 5){
            // Rule 5 posts a loss once elapsed time passes the stored value.
            if (StaticValue.m_fPlayingTime > this.m_iLostData){
                this.PostGameOverMsg(false);
            }
        }
    }

    /// <summary>
    /// Sums living defending heroes and NPC monsters and returns the total as text; buildings are
    /// not counted.
    /// </summary>
    public string CheckNpcCount(){
        int tCount = StaticValue.m_BattleDT.m_DefendHeroPool.f_GetLiveNum(0);
        tCount += StaticValue.m_BattleDT.m_DefendNpcMonsterPool.f_GetLiveNum();
        return tCount.ToString();
    }

    public List<MonsterPoolDT> GetMonsterNpc(){
        // Defending NPC monsters are appended to the list returned for heroes.
        List<MonsterPoolDT> rList = StaticValue.m_BattleDT.m_DefendHeroPool.f_GetLiveMonsterNpc(0);
        rList.AddRange(StaticValue.m_BattleDT.m_DefendNpcMonsterPool.f_GetLiveMonsterNpc());

        return rList;
    }

    private void PostGameOverMsg(bool bSuc){
        if (this.m_bGameIsEnd){
            return;
        }
        this.m_bGameIsEnd = true;

        // READYDESTORYROLE is broadcast before BATTLEOVER, whose payload is the boolean result.
        glo_Main.GetInstance().m_GameMessagePool.f_Broadcast(MessageDef.READYDESTORYROLE, null);

        glo_Main.GetInstance().m_GameMessagePool.f_Broadcast(MessageDef.BATTLEOVER, bSuc);

        if (bSuc){
            MessageBox.DEBUG("挑战成功");
        } else{
            MessageBox.DEBUG("挑战失败");
        }

        // 关闭所有移动
        StaticValue.m_BattleDT.m_DefendHeroPool.f_Disable();
        StaticValue.m_BattleDT.m_DefendNpcMonsterPool.f_Disable();
        StaticValue.m_BattleDT.m_AttackHeroPool.f_Disable();
        StaticValue.m_BattleDT.m_AttackMonsterPool.f_Disable();
        StaticValue.m_BattleDT.m_AttackFriendMonsterPool.f_Disable();
    }

    public int f_IsShowSurplusTime(){
        // The cast truncates toward zero, so 12.9 seconds left shows as 12.
        return (int)StaticValue.m_fSurplusTime;
    }

    public bool f_CheckShowLeftTime(){
        return true;
    }

    void OnBuildDieMsg(object data){
        // A direct cast throws InvalidCastException if the message data is not a BuildInfor; null
        // passes the cast and is rejected by the check below.
        BuildInfor tBuildInfor = (BuildInfor)data;

        // Only rule 3 reacts to this message, and only when the destroyed building's map id equals
        // the stored target id.
        if (tBuildInfor != null && this.m_iWinConditions == 3 && this.m_iWinData == tBuildInfor.m_iMapBuildId){
            this.PostGameOverMsg(true);
        }
    }
}
