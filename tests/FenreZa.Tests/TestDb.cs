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
            // Deleting the file makes every run start from schema.sql. File.Delete does nothing if
            // the file is missing.
            File.Delete(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "MES.test.db"));
        }

        /// <summary>Called by each test class before its first job, so the fresh file is made first.</summary>
        public static void Start()
        {
        }

        public static void Exec(params string[] sql)
        {
            // Setup statements must succeed, so a failing insert fails the test here rather than
            // later.
            Assert.Equal(SqlMESHelper.Success, new SqlMESHelper().ExecMSTCComplexSQL(new System.Collections.Generic.List<string>(sql)));
        }

        public static DataTable Table(string sql)
        {
            return new SqlMESHelper().GetDataTable(sql, "t");
        }

        /// <summary>A job's input table: columns and rows as comma-separated text.</summary>
        public static DataTable Input(string name, string columns, params string[] rows)
        {
            var dt = new DataTable(name);
            // All columns are untyped strings.
            foreach (string c in columns.Split(',')) dt.Columns.Add(c);
            // A value cannot contain a comma, since the split would shift every later field.
            foreach (string r in rows) dt.Rows.Add(r.Split(','));
            return dt;
        }

        public static string Value(string sql)
        {
            return new SqlMESHelper().GetFiedValue(sql);
        }
    }

    /// <summary>The MII stand-in, started in this process on the port the XacuteWS endpoints of App.config name.</summary>
    public static class TestMii
    {
        private static readonly string log = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "mii.test.log");

        static TestMii()
        {
            // The port comes from the first client endpoint, so all endpoints are expected to
            // share it.
            var client = (System.ServiceModel.Configuration.ClientSection)System.Configuration.ConfigurationManager.GetSection("system.serviceModel/client");
            TestDb.Start();
            // Only this run's requests are in the log.
            File.Delete(log);
            new Stubs.MiiStandIn(client.Endpoints[0].Address.Port, log).Start();
        }

        public static void Start()
        {
        }

        /// <summary>The last request the stand-in logged for the transaction.</summary>
        public static string LastRequest(string transaction)
        {
            string last = null;
            foreach (string line in File.ReadAllLines(log))
                if (line.Contains(" " + transaction + " <")) last = line;
            return last;
        }

        /// <summary>The last request of the transaction with its inputXML decoded.</summary>
        public static string Sent(string transaction)
        {
            // Only &lt; and &gt; are decoded. Any &amp; inside the XML stays as sent.
            return LastRequest(transaction).Replace("&lt;", "<").Replace("&gt;", ">");
        }

        /// <summary>Answers with another flag while the returned object is not disposed.</summary>
        public static System.IDisposable Answering(string flag)
        {
            // Flag is static, so the whole process sees the changed answer until Dispose.
            Stubs.MiiStandIn.Flag = flag;
            return new Restore();
        }

        /// <summary>Answers Windchill documents with another RETURN_FLAG while the returned object is not disposed.</summary>
        public static System.IDisposable Returning(string returnFlag)
        {
            Stubs.MiiStandIn.ReturnFlag = returnFlag;
            return new Restore();
        }

        private sealed class Restore : System.IDisposable
        {
            /// <summary>
            /// Both flags go back to "S" whichever one was changed, so nested uses end together.
            /// </summary>
            public void Dispose() { Stubs.MiiStandIn.Flag = "S"; Stubs.MiiStandIn.ReturnFlag = "S"; }
        }
    }
}
