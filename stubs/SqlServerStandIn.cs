// Stand-in for the MES's Microsoft SQL Server: an ADO.NET provider (registered in Web.config's
// <system.data><DbProviderFactories> as "FenreZa.SqlServerStandIn") that runs the project's T-SQL on a SQLite
// file through Mono.Data.Sqlite. It rewrites only the T-SQL constructs the project's SQL uses (TSql below) and
// compares text as SQL Server does (case- and trailing-blank-insensitive). When the database file named by the
// connection string ("Data Source") is absent, it is created from the schema file ("Schema", T-SQL CREATE
// TABLE / CREATE VIEW batches separated by GO lines).
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Stubs
{
    public sealed class SqlServerFactory : DbProviderFactory
    {
        public static readonly SqlServerFactory Instance = new SqlServerFactory();

        static SqlServerFactory()
        {
            SqliteFunction.RegisterFunction(typeof(SqlServerCollation));
            SqliteFunction.RegisterFunction(typeof(GetDateFunction));
            SqliteFunction.RegisterFunction(typeof(NewIdFunction));
            SqliteFunction.RegisterFunction(typeof(DateDiffFunction));
            SqliteFunction.RegisterFunction(typeof(DateAddFunction));
            SqliteFunction.RegisterFunction(typeof(ConvertFunction));
        }

        public override DbConnection CreateConnection() { return new SqlServerConnection(); }
        public override DbCommand CreateCommand() { return new SqlServerCommand(); }
    }

    public sealed class SqlServerConnection : DbConnection
    {
        private static readonly object creating = new object();
        private SqliteConnection inner;

        public override string ConnectionString { get; set; }
        public override string Database { get { return "MES"; } }
        public override string DataSource { get { return Setting("Data Source"); } }
        public override string ServerVersion { get { return "SQLite " + (inner == null ? "" : inner.ServerVersion); } }
        public override ConnectionState State { get { return inner == null ? ConnectionState.Closed : inner.State; } }
        internal SqliteConnection Inner { get { return inner; } }

        private string Setting(string key)
        {
            var b = new DbConnectionStringBuilder { ConnectionString = ConnectionString ?? "" };
            object v;
            return b.TryGetValue(key, out v) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, v.ToString()) : null;
        }

        public override void Open()
        {
            string file = DataSource;
            lock (creating)
            {
                if (!File.Exists(file)) CreateDatabase(file, Setting("Schema"));
            }
            inner = new SqliteConnection("Data Source=" + file + ";Version=3;Default Timeout=30");
            inner.Open();
        }

        private static void CreateDatabase(string file, string schema)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            string temp = file + ".new";
            File.Delete(temp);
            using (var conn = new SqliteConnection("Data Source=" + temp + ";Version=3"))
            {
                conn.Open();
                foreach (string batch in Regex.Split(File.ReadAllText(schema), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    if (batch.Trim().Length == 0) continue;
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = TSql.TranslateDdl(batch);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            File.Move(temp, file);
        }

        public override void Close()
        {
            if (inner != null) inner.Dispose();
            inner = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }

        public override void ChangeDatabase(string databaseName) { }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return new SqlServerTransaction(this, inner.BeginTransaction()); }
        protected override DbCommand CreateDbCommand() { return new SqlServerCommand { Connection = this }; }
    }

    public sealed class SqlServerTransaction : DbTransaction
    {
        private readonly SqlServerConnection connection;
        internal readonly SqliteTransaction Inner;

        internal SqlServerTransaction(SqlServerConnection connection, SqliteTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
        protected override DbConnection DbConnection { get { return connection; } }
        public override void Commit() { Inner.Commit(); }
        public override void Rollback() { Inner.Rollback(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class SqlServerCommand : DbCommand
    {
        private readonly SqliteCommand parameters = new SqliteCommand();

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbTransaction DbTransaction { get; set; }
        protected override DbParameterCollection DbParameterCollection { get { return parameters.Parameters; } }

        public override void Cancel() { }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new SqliteParameter(); }

        private SqliteCommand Sqlite(string sql)
        {
            var cmd = ((SqlServerConnection)DbConnection).Inner.CreateCommand();
            cmd.CommandText = sql;
            if (DbTransaction != null) cmd.Transaction = ((SqlServerTransaction)DbTransaction).Inner;
            return cmd;
        }

        /// <summary>Runs the batch; returns the rows of its last SELECT (if any) and the rows changed.</summary>
        private DataTable Run(out int changed)
        {
            changed = 0;
            DataTable result = null;
            foreach (string statement in TSql.Translate(CommandText))
            {
                using (SqliteCommand cmd = Sqlite(statement))
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.FieldCount > 0) result = Buffer(reader);
                    else changed += Math.Max(0, reader.RecordsAffected);
                }
            }
            return result ?? new DataTable();
        }

        /// <summary>Reads all rows; a column's type is the one its values share, as SQL Server's typed columns.</summary>
        private static DataTable Buffer(SqliteDataReader reader)
        {
            var rows = new List<object[]>();
            while (reader.Read())
            {
                var values = new object[reader.FieldCount];
                reader.GetValues(values);
                rows.Add(values);
            }
            var table = new DataTable();
            for (int i = 0; i < reader.FieldCount; i++)
            {
                Type type = null;
                foreach (object[] row in rows)
                {
                    if (row[i] == null || row[i] is DBNull) continue;
                    Type t = row[i].GetType();
                    if (type == null) type = t;
                    else if (type != t) type = IsNumber(type) && IsNumber(t) ? typeof(double) : typeof(string);
                }
                string name = reader.GetName(i);
                while (table.Columns.Contains(name)) name += "1";
                table.Columns.Add(name, type ?? typeof(string));
            }
            foreach (object[] row in rows)
            {
                for (int i = 0; i < row.Length; i++)
                {
                    if (row[i] == null) row[i] = DBNull.Value;
                    else if (!(row[i] is DBNull) && row[i].GetType() != table.Columns[i].DataType)
                        row[i] = Convert.ChangeType(row[i], table.Columns[i].DataType, CultureInfo.InvariantCulture);
                }
                table.Rows.Add(row);
            }
            return table;
        }

        private static bool IsNumber(Type t) { return t == typeof(long) || t == typeof(double) || t == typeof(int) || t == typeof(decimal); }

        public override int ExecuteNonQuery()
        {
            int changed;
            Run(out changed);
            return changed;
        }

        public override object ExecuteScalar()
        {
            int changed;
            DataTable t = Run(out changed);
            return t.Rows.Count > 0 && t.Columns.Count > 0 ? t.Rows[0][0] : null;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            int changed;
            return new DataTableReader(Run(out changed));
        }
    }

    /// <summary>The T-SQL constructs of the project's SQL, rewritten for SQLite.</summary>
    public static class TSql
    {
        private const char Mark = '\u0001';

        /// <summary>A batch as SQLite statements.</summary>
        public static List<string> Translate(string batch)
        {
            return new List<string> { Rewrite(batch) };
        }

        /// <summary>A schema batch: text columns compare as SQL Server does, decimal columns divide as decimals;
        /// views are rewritten like queries.</summary>
        public static string TranslateDdl(string batch)
        {
            string sql = Regex.Replace(batch, @"\b(n?varchar|n?char)\s*\(\s*(\d+|max)\s*\)", "$0 COLLATE NOCASE", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bdecimal\s*\(\s*\d+\s*,\s*\d+\s*\)", "REAL", RegexOptions.IgnoreCase);
            return Rewrite(sql);
        }

        private static string Rewrite(string sql)
        {
            var literals = new List<string>();
            sql = Regex.Replace(sql, @"'(?:[^']|'')*'", m => { literals.Add(m.Value); return Mark + (literals.Count - 1).ToString() + Mark; });

            sql = Regex.Replace(sql, @"WITH\s*\(\s*NOLOCK\s*\)", "", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bISNULL\s*\(", "IFNULL(", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\b(DATEDIFF|DATEADD)\s*\(\s*(\w+)\s*,", "$1('$2',", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bCONVERT\s*\(\s*(\w+(?:\s*\(\s*\d+\s*(?:,\s*\d+\s*)?\))?)\s*,", "CONVERT('$1',", RegexOptions.IgnoreCase);
            sql = RewriteCasts(sql);
            sql = RewriteTop(sql);

            return Regex.Replace(sql, Mark + @"(\d+)" + Mark, m => literals[int.Parse(m.Groups[1].Value)]);
        }

        /// <summary>CAST(x AS DECIMAL(p,s)) -> CONVERT('DECIMAL(p,s)', x).</summary>
        private static string RewriteCasts(string sql)
        {
            Match m;
            int from = 0;
            while ((m = new Regex(@"\bCAST\s*\(", RegexOptions.IgnoreCase).Match(sql, from)).Success)
            {
                int open = m.Index + m.Length - 1, close = Closing(sql, open);
                string inner = sql.Substring(open + 1, close - open - 1);
                Match type = Regex.Match(inner, @"\s+AS\s+(DECIMAL\s*\(\s*\d+\s*,\s*\d+\s*\))\s*$", RegexOptions.IgnoreCase);
                if (type.Success)
                {
                    string value = inner.Substring(0, type.Index);
                    sql = sql.Substring(0, m.Index) + "CONVERT('" + type.Groups[1].Value + "'," + value + ")" + sql.Substring(close + 1);
                }
                from = m.Index + 4;
            }
            return sql;
        }

        /// <summary>SELECT TOP n ... -> SELECT ... LIMIT n, at the end of that SELECT's parentheses or statement.</summary>
        private static string RewriteTop(string sql)
        {
            Match m;
            while ((m = Regex.Match(sql, @"\bSELECT\s+TOP\s+(\d+)\s", RegexOptions.IgnoreCase)).Success)
            {
                int end = m.Index, depth = 0;
                for (; end < sql.Length; end++)
                {
                    if (sql[end] == '(') depth++;
                    else if (sql[end] == ')' && --depth < 0) break;
                }
                sql = sql.Substring(0, m.Index) + "SELECT " + sql.Substring(m.Index + m.Length, end - m.Index - m.Length).TrimEnd()
                    + " LIMIT " + m.Groups[1].Value + sql.Substring(end);
            }
            return sql;
        }

        private static int Closing(string sql, int open)
        {
            int depth = 0;
            for (int i = open; i < sql.Length; i++)
            {
                if (sql[i] == '(') depth++;
                else if (sql[i] == ')' && --depth == 0) return i;
            }
            throw new ArgumentException("unbalanced parentheses: " + sql);
        }

        internal static DateTime? Date(object value)
        {
            if (value == null || value is DBNull) return null;
            DateTime d;
            if (DateTime.TryParse(value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            throw new FormatException("Conversion failed when converting date and/or time from character string: " + value);
        }

        internal static string Text(DateTime d) { return d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture); }
    }

    /// <summary>SQL Server's default text comparison, case-insensitive with trailing blanks ignored, in place of SQLite's NOCASE.</summary>
    [SqliteFunction(Name = "NOCASE", FuncType = FunctionType.Collation)]
    public class SqlServerCollation : SqliteFunction
    {
        public override int Compare(string param1, string param2)
        {
            return string.Compare(param1.TrimEnd(' '), param2.TrimEnd(' '), StringComparison.OrdinalIgnoreCase);
        }
    }

    [SqliteFunction(Name = "GETDATE", Arguments = 0, FuncType = FunctionType.Scalar)]
    public class GetDateFunction : SqliteFunction
    {
        public override object Invoke(object[] args) { return TSql.Text(DateTime.Now); }
    }

    [SqliteFunction(Name = "NEWID", Arguments = 0, FuncType = FunctionType.Scalar)]
    public class NewIdFunction : SqliteFunction
    {
        public override object Invoke(object[] args) { return Guid.NewGuid().ToString().ToUpperInvariant(); }
    }

    /// <summary>DATEDIFF(DD|D|DAY, start, end): day boundaries crossed.</summary>
    [SqliteFunction(Name = "DATEDIFF", Arguments = 3, FuncType = FunctionType.Scalar)]
    public class DateDiffFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            DateTime? a = TSql.Date(args[1]), b = TSql.Date(args[2]);
            if (a == null || b == null) return null;
            return (long)(b.Value.Date - a.Value.Date).TotalDays;
        }
    }

    /// <summary>DATEADD(DD|D|DAY, days, date).</summary>
    [SqliteFunction(Name = "DATEADD", Arguments = 3, FuncType = FunctionType.Scalar)]
    public class DateAddFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            DateTime? d = TSql.Date(args[2]);
            if (d == null || args[1] == null || args[1] is DBNull) return null;
            return TSql.Text(d.Value.AddDays(Convert.ToDouble(args[1], CultureInfo.InvariantCulture)));
        }
    }

    /// <summary>CONVERT(type, value[, style]) for DECIMAL(p,s), INT, (N)VARCHAR(n), DATE (style 120 is ISO).</summary>
    [SqliteFunction(Name = "CONVERT", Arguments = -1, FuncType = FunctionType.Scalar)]
    public class ConvertFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            string type = args[0].ToString().ToUpperInvariant().Replace(" ", "");
            object value = args[1];
            if (value == null || value is DBNull) return null;
            Match size = Regex.Match(type, @"\((\d+)(?:,(\d+))?\)");
            if (type.StartsWith("DECIMAL") || type.StartsWith("NUMERIC"))
            {
                int scale = size.Groups[2].Success ? int.Parse(size.Groups[2].Value) : 0;
                decimal d = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                return Math.Round(d, scale, MidpointRounding.AwayFromZero).ToString("F" + scale, CultureInfo.InvariantCulture);
            }
            if (type == "INT") return (long)Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            if (type == "DATE") return TSql.Date(value).Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            if (type.Contains("CHAR"))
            {
                string text = value.ToString();
                DateTime d;
                if (args.Length > 2 && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                    text = d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                return size.Success && text.Length > int.Parse(size.Groups[1].Value) ? text.Substring(0, int.Parse(size.Groups[1].Value)) : text;
            }
            throw new NotSupportedException("CONVERT to " + type);
        }
    }
}
