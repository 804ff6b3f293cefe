/*
 * Callback signatures: two receive a SqliteDataReader row and return a bool, and CallBack_Path
 * takes any object.
 */
using Mono.Data.Sqlite;

public delegate bool CallBack_LoadItemData(SqliteDataReader sqReader);

public delegate bool CallBack_LoadMonsterHero(EM_ROLE_TYPE tRoleType, SqliteDataReader sqReader);

public delegate void CallBack_Path(object obj);
