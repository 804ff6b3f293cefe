// 替身: Mono.Data.Sqlite 的 SqliteConnection, 交给 Microsoft.Data.Sqlite
namespace Mono.Data.Sqlite
{
    /// <summary>
    /// Only IDisposable here, whereas Mono.Data.Sqlite's connection is a DbConnection.
    /// </summary>
    public class SqliteConnection : System.IDisposable
    {
        Microsoft.Data.Sqlite.SqliteConnection m_Conn;

        public SqliteConnection(string strConnection)
        {
            m_Conn = new Microsoft.Data.Sqlite.SqliteConnection(strConnection);
        }

        public void Open()
        {
            m_Conn.Open();
        }

        public SqliteCommand CreateCommand()
        {
            return new SqliteCommand(m_Conn.CreateCommand());
        }

        public void Dispose()
        {
            m_Conn.Dispose();
        }
    }
}
