// 替身: Mono.Data.Sqlite 的 SqliteDataReader, 交给 Microsoft.Data.Sqlite
namespace Mono.Data.Sqlite
{
    /// <summary>
    /// Each call passes straight to a wrapped Microsoft.Data.Sqlite reader; values are read by
    /// column ordinal.
    /// </summary>
    public class SqliteDataReader : System.IDisposable
    {
        Microsoft.Data.Sqlite.SqliteDataReader m_Reader;

        internal SqliteDataReader(Microsoft.Data.Sqlite.SqliteDataReader reader)
        {
            m_Reader = reader;
        }

        public bool Read()
        {
            return m_Reader.Read();
        }

        public int GetOrdinal(string name)
        {
            return m_Reader.GetOrdinal(name);
        }

        public int GetInt32(int i)
        {
            return m_Reader.GetInt32(i);
        }

        public float GetFloat(int i)
        {
            return m_Reader.GetFloat(i);
        }

        public string GetString(int i)
        {
            return m_Reader.GetString(i);
        }

        public void Dispose()
        {
            m_Reader.Dispose();
        }
    }
}
