/*
 * Keeps the local SQLite game store. A lazily created singleton opens a fresh connection for every
 * call, and creates the folder and all tables the first time a given database path is used. Reads
 * run one SELECT and hand each row to a pool's callback in rowid order. Writes format their
 * arguments into SQL text as literals and execute a single statement. The only state shared
 * between calls is the path whose tables are known to exist, so pointing GloData.glo_strSQLLink at
 * a new path makes the next call create the tables there.
 */
using System;
using System.Globalization;
using System.IO;
using Mono.Data.Sqlite;

// 本地 SQLite 库 (GloData.glo_strSQLLink): 建表, 用各池的回调逐行读入, 存/改/删.
// 表与列 (列名就是各池 f_Load 回调读的名字; 整数列 INTEGER, 坐标 REAL, 文字 TEXT, 都不为 NULL):
//   Goods(iId 物品脚本Id, iHaveNum, iIsSet 装备者)              一堆一行
//   Npc(iId 键, iRoleType 1 怪 2 英雄, iMonsterScId, iNpcIndexId, iBuildId, iExp, iHp, iMagic1..4,
//       iExtendHP, iExtendFP, iEquipmentId, iIsSet, iX, iY, iZ)
//   HelpHero(与 Npc 同列, 无 iRoleType)                         只读
//   Build(BuildId 键, BuildTypeId, iExp, iMapBuildId, iSelNpcType, iHp, iCurSelNpcId, iDefendX/Y/Z, iX/Y/Z)
//   State(StateId 键, iComplete, iRace)
//   Task(iId 键, TaskSCId)
//   Friend / Ladder(iUserId 键, strName, Readme, iLv, iPrestige, iExploit, iTitle, iBattlePower, iIndex, iTeamLeaderNpcId)   只读
//   Msg(Id 键, iUserId, iType, iTeamLeaderNpcId, strName, strMsg, iIsRead 1 已读 2 未读)
//   BattleTeam(iId 键, iRoleId1..3, iMonster1..12, iGoods1..3 物品脚本Id)
//   Player(iUserId 键, strName, iLv, iExp, iMoneyGame, iMoneyDiamond, iExploit, iBattleTeamId)
public partial class ccSQLTools
{
    /// <summary>
    /// Column list shared by Npc and HelpHero. Npc appends iRoleType after it, so the two tables
    /// differ only by that column.
    /// </summary>
    const string NPC_COLUMNS = "iId INTEGER PRIMARY KEY, iMonsterScId INTEGER NOT NULL, iNpcIndexId INTEGER NOT NULL, iBuildId INTEGER NOT NULL, iExp INTEGER NOT NULL, iHp INTEGER NOT NULL, iMagic1 INTEGER NOT NULL, iMagic2 INTEGER NOT NULL, iMagic3 INTEGER NOT NULL, iMagic4 INTEGER NOT NULL, iExtendHP INTEGER NOT NULL, iExtendFP INTEGER NOT NULL, iEquipmentId INTEGER NOT NULL, iIsSet INTEGER NOT NULL, iX INTEGER NOT NULL, iY INTEGER NOT NULL, iZ INTEGER NOT NULL";
    /// <summary>
    /// Column list shared by Friend and Ladder, which therefore have identical layouts keyed by
    /// iUserId.
    /// </summary>
    const string ROLE_COLUMNS = "iUserId INTEGER PRIMARY KEY, strName TEXT NOT NULL, Readme TEXT NOT NULL, iLv INTEGER NOT NULL, iPrestige INTEGER NOT NULL, iExploit INTEGER NOT NULL, iTitle INTEGER NOT NULL, iBattlePower INTEGER NOT NULL, iIndex INTEGER NOT NULL, iTeamLeaderNpcId INTEGER NOT NULL";

    /// <summary>
    /// Open runs these in this order on the first connection to each path. IF NOT EXISTS lets them
    /// run again on an existing file without touching its rows. Goods has no primary key, so
    /// several stacks of the same item id are separate rows, told apart only by rowid.
    /// </summary>
    static readonly string[] _aCreateTable = new string[]
    {
        "CREATE TABLE IF NOT EXISTS Goods (iId INTEGER NOT NULL, iHaveNum INTEGER NOT NULL, iIsSet INTEGER NOT NULL)",
        "CREATE TABLE IF NOT EXISTS Npc (" + NPC_COLUMNS + ", iRoleType INTEGER NOT NULL)",
        "CREATE TABLE IF NOT EXISTS HelpHero (" + NPC_COLUMNS + ")",
        "CREATE TABLE IF NOT EXISTS Build (BuildId INTEGER PRIMARY KEY, BuildTypeId INTEGER NOT NULL, iExp INTEGER NOT NULL, iMapBuildId INTEGER NOT NULL, iSelNpcType INTEGER NOT NULL, iHp INTEGER NOT NULL, iCurSelNpcId INTEGER NOT NULL, iDefendX REAL NOT NULL, iDefendY REAL NOT NULL, iDefendZ REAL NOT NULL, iX REAL NOT NULL, iY REAL NOT NULL, iZ REAL NOT NULL)",
        "CREATE TABLE IF NOT EXISTS State (StateId INTEGER PRIMARY KEY, iComplete INTEGER NOT NULL, iRace INTEGER NOT NULL)",
        "CREATE TABLE IF NOT EXISTS Task (iId INTEGER PRIMARY KEY, TaskSCId INTEGER NOT NULL)",
        "CREATE TABLE IF NOT EXISTS Friend (" + ROLE_COLUMNS + ")",
        "CREATE TABLE IF NOT EXISTS Ladder (" + ROLE_COLUMNS + ")",
        "CREATE TABLE IF NOT EXISTS Msg (Id INTEGER PRIMARY KEY, iUserId INTEGER NOT NULL, iType INTEGER NOT NULL, iTeamLeaderNpcId INTEGER NOT NULL, strName TEXT NOT NULL, strMsg TEXT NOT NULL, iIsRead INTEGER NOT NULL DEFAULT 2)",
        "CREATE TABLE IF NOT EXISTS BattleTeam (iId INTEGER PRIMARY KEY, iRoleId1 INTEGER NOT NULL, iRoleId2 INTEGER NOT NULL, iRoleId3 INTEGER NOT NULL, iMonster1 INTEGER NOT NULL, iMonster2 INTEGER NOT NULL, iMonster3 INTEGER NOT NULL, iMonster4 INTEGER NOT NULL, iMonster5 INTEGER NOT NULL, iMonster6 INTEGER NOT NULL, iMonster7 INTEGER NOT NULL, iMonster8 INTEGER NOT NULL, iMonster9 INTEGER NOT NULL, iMonster10 INTEGER NOT NULL, iMonster11 INTEGER NOT NULL, iMonster12 INTEGER NOT NULL, iGoods1 INTEGER NOT NULL, iGoods2 INTEGER NOT NULL, iGoods3 INTEGER NOT NULL)",
        "CREATE TABLE IF NOT EXISTS Player (iUserId INTEGER PRIMARY KEY, strName TEXT NOT NULL, iLv INTEGER NOT NULL, iExp INTEGER NOT NULL, iMoneyGame INTEGER NOT NULL, iMoneyDiamond INTEGER NOT NULL, iExploit INTEGER NOT NULL, iBattleTeamId INTEGER NOT NULL)",
    };

    static ccSQLTools _Instance = null;
    /// <summary>
    /// Created on first request; every later call returns the same instance, and with it the same
    /// m_strReadyLink.
    /// </summary>
    public static ccSQLTools GetInstance()
    {
        if (_Instance == null)
        {
            _Instance = new ccSQLTools();
        }
        return _Instance;
    }

    /// <summary>
    /// Null until the first Open, so the first call always creates the folder and tables. It holds
    /// only the last path, so switching A, B, A re-runs the CREATE statements, which change nothing
    /// on tables that already exist.
    /// </summary>
    string m_strReadyLink;  // 已建好表的库

    // 打开 GloData.glo_strSQLLink 的库; 第一次打开时建目录与表
    SqliteConnection Open()
    {
        string strLink = GloData.glo_strSQLLink;
        if (m_strReadyLink != strLink)
        {
            // The folder is created before the connection opens so that the database file can be
            // made inside it.
            Directory.CreateDirectory(Path.GetDirectoryName(strLink));
        }
        SqliteConnection tConn = new SqliteConnection("Data Source=" + strLink);
        tConn.Open();
        if (m_strReadyLink != strLink)
        {
            foreach (string strSQL in _aCreateTable)
            {
                // Uses the static overload on the connection just opened, because the formatting
                // overload would call Open again and recurse.
                Exec(tConn, strSQL);
            }
            // Set only after every CREATE has succeeded, so an exception here leaves it unchanged
            // and the next Open retries.
            m_strReadyLink = strLink;
        }
        return tConn;
    }

    static void Exec(SqliteConnection tConn, string strSQL)
    {
        using (SqliteCommand tCmd = tConn.CreateCommand())
        {
            tCmd.CommandText = strSQL;
            tCmd.ExecuteNonQuery();
        }
    }

    // 执行一句; 参数按 SQL 字面量写入 ({0} {1} ...)
    void Exec(string strSQL, params object[] aArg)
    {
        // Every write opens and disposes its own connection, so no connection or transaction stays
        // open between calls.
        using (SqliteConnection tConn = Open())
        {
            // Each argument becomes literal text before formatting. For example, f_EatGoods(5, 3,
            // 2) turns "iHaveNum = {2} ... iId = {0} AND iHaveNum = {1}" into "iHaveNum = 2 ...
            // iId = 5 AND iHaveNum = 3".
            Exec(tConn, string.Format(CultureInfo.InvariantCulture, strSQL, Array.ConvertAll(aArg, Literal)));
        }
    }

    /// <summary>
    /// Strings are quoted with each inner quote doubled, so it's becomes 'it''s'. Null becomes an
    /// empty text literal. Anything else is written as invariant-culture text, so 1.5 stays 1.5
    /// under any locale.
    /// </summary>
    static string Literal(object o)
    {
        if (o is string)
        {
            return "'" + ((string)o).Replace("'", "''") + "'";
        }
        if (o == null)
        {
            return "''";
        }
        return Convert.ToString(o, CultureInfo.InvariantCulture);
    }

    // 逐行交给回调, 回调返回 false 时停下
    void Load(string strSQL, Func<SqliteDataReader, bool> callback)
    {
        using (SqliteConnection tConn = Open())
        using (SqliteCommand tCmd = tConn.CreateCommand())
        {
            tCmd.CommandText = strSQL;
            using (SqliteDataReader tReader = tCmd.ExecuteReader())
            {
                while (tReader.Read())
                {
                    // Returning from inside the using blocks still disposes the reader, the
                    // command and the connection, so a callback can stop part way without leaving
                    // the file open.
                    if (!callback(tReader))
                    {
                        return;
                    }
                }
            }
        }
    }

    #region 读
    // 整张表按存入先后
    void LoadTable(string strTable, CallBack_LoadItemData callback)
    {
        // In SQLite an INTEGER PRIMARY KEY column is the rowid itself, so keyed tables come back
        // in key order. Only Goods, which has no key, comes back in insertion order, with the
        // oldest stack of an item first.
        Load("SELECT * FROM " + strTable + " ORDER BY rowid", r => callback(r));
    }

    public void f_LoadGoodsPool(CallBack_LoadItemData callback)
    {
        LoadTable("Goods", callback);
    }

    public void f_LoadMonsterHeroPool(EM_ROLE_TYPE tType, CallBack_LoadMonsterHero callback)
    {
        // The role type is inlined as its integer value. The same tType is passed to every row's
        // callback, so one callback can fill both the monster and the hero pools.
        Load("SELECT * FROM Npc WHERE iRoleType = " + (int)tType + " ORDER BY rowid", r => callback(tType, r));
    }

    public void f_LoadHelpHeroPool(CallBack_LoadItemData callback)
    {
        LoadTable("HelpHero", callback);
    }

    public void f_LoadBuild(CallBack_LoadItemData callback)
    {
        LoadTable("Build", callback);
    }

    public void f_LoadStatePool(CallBack_LoadItemData callback)
    {
        LoadTable("State", callback);
    }

    public void f_LoadTaskPool(CallBack_LoadItemData callback)
    {
        LoadTable("Task", callback);
    }

    public void f_LoadFriendPool(CallBack_LoadItemData callback)
    {
        LoadTable("Friend", callback);
    }

    public void f_LoadLadderPool(CallBack_LoadItemData callback)
    {
        LoadTable("Ladder", callback);
    }

    public void f_LoadMsgPool(CallBack_LoadItemData callback)
    {
        LoadTable("Msg", callback);
    }

    public void f_LoadBattleTeam(CallBack_LoadItemData callback)
    {
        LoadTable("BattleTeam", callback);
    }
    #endregion

    #region 物品 (一堆一行, 同一物品可有几堆)
    public void f_GetNewGood(int iGoodsId, int iHaveNum)
    {
        // A new stack always starts unequipped. Picking up an id already held adds another row
        // instead of raising an existing count.
        Exec("INSERT INTO Goods (iId, iHaveNum, iIsSet) VALUES ({0}, {1}, 0)", iGoodsId, iHaveNum);
    }

    // 数量从 iOldNum 变成 iNewNum 的那一堆
    public void f_EatGoods(int iGoodsId, int iOldNum, int iNewNum)
    {
        // The subquery picks the oldest stack of that item whose count is exactly iOldNum; if none
        // matches, nothing changes. For example, with stacks (7, 5) and (7, 3), f_EatGoods(7, 3,
        // 1) sets only the second stack to 1.
        Exec("UPDATE Goods SET iHaveNum = {2} WHERE rowid = (SELECT rowid FROM Goods WHERE iId = {0} AND iHaveNum = {1} ORDER BY rowid LIMIT 1)", iGoodsId, iOldNum, iNewNum);
    }

    // 用完的一堆
    public void f_DelGoods(int iGoodsId)
    {
        // Removes the oldest stack with that id, whatever its count or wearer.
        Exec("DELETE FROM Goods WHERE rowid = (SELECT rowid FROM Goods WHERE iId = {0} ORDER BY rowid LIMIT 1)", iGoodsId);
    }

    // iRoleId 穿上 (0 = 脱下) 该物品的一件: 穿时找没人穿的, 脱时找有人穿的
    public void f_GoodsIsSet(int iGoodsId, int iRoleId)
    {
        // Equipping takes the oldest unworn stack. Removing with 0 takes the oldest worn stack of
        // that item whoever wears it, because the role is not matched. For example,
        // f_GoodsIsSet(4, 0) clears iIsSet on the first row of item 4 whose iIsSet > 0.
        Exec("UPDATE Goods SET iIsSet = {1} WHERE rowid = (SELECT rowid FROM Goods WHERE iId = {0} AND " + (iRoleId == 0 ? "iIsSet > 0" : "iIsSet = 0") + " ORDER BY rowid LIMIT 1)", iGoodsId, iRoleId);
    }
    #endregion

    #region 关卡
    public void f_GetNewState(int iRace, int iStateId, int iComplete)
    {
        // REPLACE on the StateId key means saving a stage again overwrites its completion and race
        // instead of failing.
        Exec("INSERT OR REPLACE INTO State (StateId, iComplete, iRace) VALUES ({0}, {1}, {2})", iStateId, iComplete, iRace);
    }

    // 通关 (StatePool 记为 2)
    public void f_SetStateComplete(int iStateId)
    {
        // Updates only; a stage with no row stays absent.
        Exec("UPDATE State SET iComplete = 2 WHERE StateId = {0}", iStateId);
    }
    #endregion

    #region 任务
    // iId 为 0 时新给一个键
    public void f_GetNewTask(int iId, int iTaskSCId)
    {
        // A non-zero key overwrites any task already stored under it. For 0, the key from
        // ccMath.f_CreateKeyId is used instead.
        Exec("INSERT OR REPLACE INTO Task (iId, TaskSCId) VALUES ({0}, {1})", iId != 0 ? iId : ccMath.f_CreateKeyId(), iTaskSCId);
    }

    // TaskPool 传来的是任务的键或任务脚本Id
    public void f_DelTask(int iId)
    {
        // Matches either column. For example, f_DelTask(12) removes the task keyed 12 and also
        // every task whose TaskSCId is 12.
        Exec("DELETE FROM Task WHERE iId = {0} OR TaskSCId = {0}", iId);
    }
    #endregion

    #region 邮件
    public void f_SaveNewMsg(long id, int iUserId, int iType, int iTeamLeaderNpcId, string strName, string strMsg)
    {
        // iIsRead is not listed, so the new row takes DEFAULT 2. REPLACE deletes a row with the
        // same Id first, so re-saving a stored mail also makes it unread again.
        Exec("INSERT OR REPLACE INTO Msg (Id, iUserId, iType, iTeamLeaderNpcId, strName, strMsg) VALUES ({0}, {1}, {2}, {3}, {4}, {5})", id, iUserId, iType, iTeamLeaderNpcId, strName, strMsg);
    }

    public void f_DeleteMsg(long id)
    {
        Exec("DELETE FROM Msg WHERE Id = {0}", id);
    }

    public void f_DeleteMsgALL()
    {
        // Empties Msg but keeps the table.
        Exec("DELETE FROM Msg");
    }

    public void f_MsgIsRead(long id)
    {
        // Changes nothing if no mail has that id.
        Exec("UPDATE Msg SET iIsRead = 1 WHERE Id = {0}", id);
    }
    #endregion
}
