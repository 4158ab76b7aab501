using System;
using System.Data.SQLite;
using System.IO;
using Xunit;

namespace onlineClass.Tests
{
    public class IMTests
    {
        // the per-user store needs the native engine: it must load here (Linux) as on Windows
        [Fact]
        public void SQLiteEngineOpensADatabaseFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "imtests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            using (var conn = new SQLiteConnection("DataSource = " + Path.Combine(dir, "1.db")))
            {
                conn.Open();
                using var cmd = conn.CreateCommand();
                cmd.CommandText = "create table t(a int); insert into t values (7); select a from t";
                Assert.Equal(7L, Convert.ToInt64(cmd.ExecuteScalar()));
            }
            Directory.Delete(dir, true);
        }
    }
}
