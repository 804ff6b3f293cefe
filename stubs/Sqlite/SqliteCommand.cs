// 替身: Mono.Data.Sqlite 的 SqliteCommand, 交给 Microsoft.Data.Sqlite
namespace Mono.Data.Sqlite
{
    /// <summary>
    /// Each member calls through to a wrapped Microsoft.Data.Sqlite command, built only internally.
    /// </summary>
    public class SqliteCommand : System.IDisposable
    {
        Microsoft.Data.Sqlite.SqliteCommand m_Cmd;

        internal SqliteCommand(Microsoft.Data.Sqlite.SqliteCommand cmd)
        {
            m_Cmd = cmd;
        }

        public string CommandText
        {
            get { return m_Cmd.CommandText; }
            set { m_Cmd.CommandText = value; }
        }

        public int ExecuteNonQuery()
        {
            return m_Cmd.ExecuteNonQuery();
        }

        public SqliteDataReader ExecuteReader()
        {
            return new SqliteDataReader(m_Cmd.ExecuteReader());
        }

        public void Dispose()
        {
            m_Cmd.Dispose();
        }
    }
}
