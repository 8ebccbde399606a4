using System.Data;
using System.IO;
using EIPAS.eDataAccess;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FenreZa.Tests
{
    /// <summary>The tests' database: a fresh SQLite file made from schema.sql by the SQL Server stand-in.</summary>
    public static class TestDb
    {
        static TestDb()
        {
            File.Delete(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "MES.test.db"));
        }

        public static void Exec(params string[] sql)
        {
            Assert.Equal(SqlMESHelper.Success, new SqlMESHelper().ExecMSTCComplexSQL(new System.Collections.Generic.List<string>(sql)));
        }

        public static DataTable Table(string sql)
        {
            return new SqlMESHelper().GetDataTable(sql, "t");
        }

        public static string Value(string sql)
        {
            return new SqlMESHelper().GetFiedValue(sql);
        }
    }
}
