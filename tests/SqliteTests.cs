using Xunit;

public class SqliteTests
{
    [Fact]
    public void NativeSqliteLoads()
    {
        using (var c = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=:memory:"))
        {
            c.Open();
            var cmd = c.CreateCommand();
            cmd.CommandText = "select 1+1";
            Assert.Equal(2L, (long)cmd.ExecuteScalar());
        }
    }
}
