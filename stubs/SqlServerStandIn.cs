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
using System.Linq;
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
            SqliteFunction.RegisterFunction(typeof(GetWorkTimeFunction));
        }

        public override DbConnection CreateConnection() { return new SqlServerConnection(); }
        public override DbCommand CreateCommand() { return new SqlServerCommand(); }
    }

    public sealed class SqlServerConnection : DbConnection
    {
        private static readonly object creating = new object();
        private SqliteConnection inner;

        public override string ConnectionString { get; set; }
        /// <summary>
        /// This stub always reports "MES", and ChangeDatabase below does nothing, unlike
        /// SqlConnection, where Database reports the current catalog and ChangeDatabase switches to
        /// the named one.
        /// </summary>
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
        /// <summary>
        /// The requested isolation level is ignored and SQLite's own locking applies, unlike
        /// SqlConnection.BeginTransaction, which starts the transaction at the given level.
        /// </summary>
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
        /// <summary>
        /// CommandTimeout is stored but never applied, and Cancel does nothing, whereas SqlCommand
        /// aborts a command that runs past its timeout (30 seconds by default) and Cancel tries to
        /// stop a running command.
        /// </summary>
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
            foreach (SqliteParameter p in parameters.Parameters) cmd.Parameters.Add(new SqliteParameter(p.ParameterName, p.Value));
            if (DbTransaction != null) cmd.Transaction = ((SqlServerTransaction)DbTransaction).Inner;
            return cmd;
        }

        /// <summary>Runs the batch; returns the rows of its last SELECT (if any) and the rows changed.</summary>
        private DataTable Run(out int changed)
        {
            int count = 0;
            DataTable result = null;
            Execute(TSql.Parse(CommandText), ref count, ref result);
            changed = count;
            return result ?? new DataTable();
        }

        private void Execute(List<TSql.Node> nodes, ref int changed, ref DataTable result)
        {
            foreach (TSql.Node node in nodes)
            {
                if (node.Condition != null)
                {
                    bool holds = Convert.ToInt64(Query("SELECT CASE WHEN " + node.Condition + " THEN 1 ELSE 0 END").Rows[0][0]) == 1;
                    Execute(holds ? node.Then : node.Else, ref changed, ref result);
                    continue;
                }
                Match sysNo = Regex.Match(node.Text, @"EXEC\s+@\w+\s*=\s*\[?P_EIPAS_GETSYSNO\]?\s+@V_TYPE\s*=\s*N?'([^']*)'\s*,\s*@V_CMPNO\s*=\s*N?'([^']*)'", RegexOptions.IgnoreCase);
                if (sysNo.Success)
                {
                    result = new DataTable();
                    result.Columns.Add("V_OPNO", typeof(string));
                    result.Rows.Add(GetSysNo(sysNo.Groups[1].Value, sysNo.Groups[2].Value));
                    continue;
                }
                if (node.Text.IndexOf("GetWorkTime", StringComparison.OrdinalIgnoreCase) >= 0)
                    GetWorkTimeFunction.OffDays = new HashSet<string>(Query("SELECT CalDate FROM BD_IfWorking WHERE IfWorking=0").Rows.Cast<DataRow>().Select(r => r[0].ToString()));
                using (SqliteCommand cmd = Sqlite(TSql.Rewrite(RealDays(node.Text))))
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    // Only statements that return no columns add to the count. A batch made only
                    // of SELECTs therefore gives 0 from ExecuteNonQuery, where SqlCommand returns
                    // -1.
                    if (reader.FieldCount > 0) result = Buffer(reader);
                    else changed += Math.Max(0, reader.RecordsAffected);
                }
            }
        }

        private DataTable Query(string sql)
        {
            using (SqliteCommand cmd = Sqlite(TSql.Rewrite(sql)))
            using (SqliteDataReader reader = cmd.ExecuteReader())
                return Buffer(reader);
        }

        /// <summary>The customer database's procedure P_EIPAS_GETSYSNO: the next running document number of a
        /// type and company, per day: the type's first two letters, yyyyMMdd and four digits.</summary>
        private string GetSysNo(string type, string company)
        {
            string day = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            string key = "cType=" + Quote(type) + " AND cCmpNo=" + Quote(company) + " AND cDay='" + day + "'";
            Query("CREATE TABLE IF NOT EXISTS EIPAS_SysNo (cType TEXT, cCmpNo TEXT, cDay TEXT, nNo INTEGER, PRIMARY KEY (cType, cCmpNo, cDay))");
            Query("INSERT INTO EIPAS_SysNo SELECT " + Quote(type) + "," + Quote(company) + ",'" + day + "',0 WHERE NOT EXISTS (SELECT 1 FROM EIPAS_SysNo WHERE " + key + ")");
            Query("UPDATE EIPAS_SysNo SET nNo = nNo + 1 WHERE " + key);
            long no = Convert.ToInt64(Query("SELECT nNo FROM EIPAS_SysNo WHERE " + key).Rows[0][0]);
            string prefix = type.Length > 2 ? type.Substring(0, 2) : type;
            return prefix.ToUpperInvariant() + day + no.ToString("0000", CultureInfo.InvariantCulture);
        }

        /// <summary>The customer database's function dbo.GetRealDays(date, n): the calendar days from date that hold
        /// n working days, a day being off when BD_IfWorking marks it IfWorking=0. Its arguments are evaluated first.</summary>
        private string RealDays(string sql)
        {
            return Regex.Replace(sql, @"dbo\.GetRealDays\s*\(([^,()]*(?:\(\))?)\s*,\s*(\d+)\s*\)", m =>
            {
                DateTime day = TSql.Date(Query("SELECT " + m.Groups[1].Value).Rows[0][0]).Value.Date;
                int working = int.Parse(m.Groups[2].Value), days = 0;
                while (working > 0)
                {
                    days++;
                    string date = day.AddDays(days).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                    if (Query("SELECT COUNT(*) FROM BD_IfWorking WHERE CalDate='" + date + "' AND IfWorking=0").Rows[0][0].ToString() == "0") working--;
                }
                return days.ToString(CultureInfo.InvariantCulture);
            }, RegexOptions.IgnoreCase);
        }

        private static string Quote(string value) { return "'" + value.Replace("'", "''") + "'"; }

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
                // Column types come from the values returned, not from the schema. An all-NULL
                // column becomes string and a mix of integers and reals becomes double, unlike SQL
                // Server, whose result columns carry their declared types.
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
            // The reader holds only the last SELECT's rows, whereas SqlDataReader exposes every
            // result set of a batch through NextResult.
            return new DataTableReader(Run(out changed));
        }
    }

    /// <summary>The T-SQL constructs of the project's SQL, rewritten for SQLite.</summary>
    public static class TSql
    {
        private const char Mark = '\u0001';

        /// <summary>A statement of a batch, or an IF with the statements of its branches.</summary>
        public sealed class Node
        {
            public string Text;
            public string Condition;
            public List<Node> Then = new List<Node>(), Else = new List<Node>();
        }

        /// <summary>Splits a batch of several statements (no ';' between them) into statements, IF ... [ELSE ...]
        /// and BEGIN ... END blocks.</summary>
        public static List<Node> Parse(string batch)
        {
            var literals = new List<string>();
            string masked = Regex.Replace(Mask(batch, literals), @"WITH\s*\(\s*NOLOCK\s*\)", "", RegexOptions.IgnoreCase);
            var segments = new List<string>();
            int depth = 0, cases = 0, start = 0;
            string first = null, previous = null;
            foreach (Match w in Regex.Matches(masked, @"\(|\)|\b\w+\b"))
            {
                string word = w.Value.ToUpperInvariant();
                if (word == "(") { depth++; continue; }
                if (word == ")") { depth--; continue; }
                if (depth > 0) { previous = word; continue; }
                if (word == "CASE") cases++;
                else if (word == "END" && cases > 0) { cases--; previous = word; continue; }
                bool boundary = Regex.IsMatch(word, "^(SELECT|INSERT|UPDATE|DELETE|IF|ELSE|BEGIN|END|DECLARE|WITH)$") && cases == 0
                    && !(word == "SELECT" && (first == "INSERT" || first == "WITH" || first == "DECLARE" || previous == "UNION" || previous == "ALL"));
                if (boundary && w.Index > start && masked.Substring(start, w.Index - start).Trim().Length > 0)
                {
                    segments.Add(masked.Substring(start, w.Index - start).Trim());
                    start = w.Index;
                }
                if (boundary) first = word;
                previous = word;
            }
            if (masked.Substring(start).Trim().Length > 0) segments.Add(masked.Substring(start).Trim());
            int at = 0;
            var nodes = new List<Node>();
            while (at < segments.Count) nodes.Add(Statement(segments, ref at, literals));
            return nodes;
        }

        private static Node Statement(List<string> segments, ref int at, List<string> literals)
        {
            string segment = segments[at++];
            string head = Regex.Match(segment, @"^\w+").Value.ToUpperInvariant();
            if (head == "IF")
            {
                var node = new Node { Condition = Unmask(segment.Substring(2), literals) };
                node.Then = Branch(segments, ref at, literals);
                if (at < segments.Count && segments[at].ToUpperInvariant() == "ELSE")
                {
                    at++;
                    node.Else = Branch(segments, ref at, literals);
                }
                return node;
            }
            return new Node { Text = Unmask(segment, literals) };
        }

        private static List<Node> Branch(List<string> segments, ref int at, List<string> literals)
        {
            var nodes = new List<Node>();
            if (segments[at].ToUpperInvariant() != "BEGIN")
            {
                nodes.Add(Statement(segments, ref at, literals));
                return nodes;
            }
            at++;
            while (segments[at].ToUpperInvariant() != "END") nodes.Add(Statement(segments, ref at, literals));
            at++;
            return nodes;
        }

        private static string Mask(string sql, List<string> literals)
        {
            return Regex.Replace(sql, @"(?<![\w])N?'(?:[^']|'')*'", m => { literals.Add(m.Value.TrimStart('N', 'n')); return Mark + (literals.Count - 1).ToString() + Mark; });
        }

        private static string Unmask(string sql, List<string> literals)
        {
            return Regex.Replace(sql, Mark + @"(\d+)" + Mark, m => literals[int.Parse(m.Groups[1].Value)]);
        }

        /// <summary>A schema batch: text columns compare as SQL Server does, decimal columns divide as decimals;
        /// views are rewritten like queries (a CAST AS DECIMAL keeps its scale).</summary>
        public static string TranslateDdl(string batch)
        {
            string sql = Regex.Replace(batch, @"\b(n?varchar|n?char)\s*\(\s*(\d+|max)\s*\)", "$0 COLLATE NOCASE", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"(?<!\bAS\s+)\bdecimal\s*\(\s*\d+\s*,\s*\d+\s*\)", "REAL", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bint\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)\s+NOT\s+NULL\s+PRIMARY\s+KEY", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
            return Rewrite(sql);
        }

        /// <summary>One statement in SQLite's dialect.</summary>
        public static string Rewrite(string sql)
        {
            var literals = new List<string>();
            sql = Mask(sql, literals);

            // The NOLOCK hint is dropped, so reads follow SQLite's locking instead of reading
            // uncommitted rows as SQL Server does.
            sql = Regex.Replace(sql, @"WITH\s*\(\s*NOLOCK\s*\)", "", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"(?:\[dbo\]|\bdbo)\.", "", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bISNULL\s*\(", "IFNULL(", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\b(DATEDIFF|DATEADD)\s*\(\s*(\w+)\s*,", "$1('$2',", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bCONVERT\s*\(\s*(\w+(?:\s*\(\s*\d+\s*(?:,\s*\d+\s*)?\))?)\s*,", "CONVERT('$1',", RegexOptions.IgnoreCase);
            sql = RewriteCasts(sql);
            sql = RewriteTop(sql);
            sql = Regex.Replace(sql, @"^\s*INSERT\s+(?!INTO\b)", "INSERT INTO ", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"^\s*DELETE\s+(?!FROM\b)", "DELETE FROM ", RegexOptions.IgnoreCase);
            sql = RewriteUpdateFrom(sql);
            // Only a '+' chained to a string literal becomes '||'. Two text columns joined by '+'
            // stay arithmetic, and SQLite turns both into numbers, where SQL Server concatenates
            // them.
            sql = RewriteConcat(sql);

            return Unmask(sql, literals);
        }

        /// <summary>UPDATE t SET ... FROM t [AS] a JOIN src ON cond [WHERE w] (target named by table or alias) ->
        /// UPDATE t AS a SET ... FROM src WHERE (cond) AND (w): SQLite reads a second mention of t as a self-join.</summary>
        private static string RewriteUpdateFrom(string sql)
        {
            Match update = Regex.Match(sql, @"^\s*UPDATE\s+(\[?\w+\]?)\s+SET\s", RegexOptions.IgnoreCase);
            int from = update.Success ? TopLevel(sql, @"\bFROM\b", update.Index + update.Length) : -1;
            if (from < 0) return sql;
            string rest = sql.Substring(from + 4);
            Match source = Regex.Match(rest, @"^\s*(\[?\w+\]?)(?:\s+(?:AS\s+)?(?!(?:INNER|LEFT|JOIN)\b)(\w+))?\s+(?:INNER\s+|LEFT\s+(?:OUTER\s+)?)?JOIN\s", RegexOptions.IgnoreCase);
            string target = update.Groups[1].Value;
            if (!source.Success || !(source.Groups[1].Value.Equals(target, StringComparison.OrdinalIgnoreCase) || source.Groups[2].Value.Equals(target, StringComparison.OrdinalIgnoreCase)))
                return sql;
            string alias = source.Groups[2].Success ? source.Groups[2].Value : source.Groups[1].Value;
            rest = rest.Substring(source.Length);
            int on = TopLevel(rest, @"\bON\b", 0);
            int end = TopLevel(rest, @"\b(WHERE|INNER|LEFT|JOIN)\b", on);
            string condition = end < 0 ? rest.Substring(on + 2) : rest.Substring(on + 2, end - on - 2);
            string after = end < 0 ? "" : rest.Substring(end);
            Match where = Regex.Match(after, @"^\s*WHERE\b", RegexOptions.IgnoreCase);
            string joins = where.Success ? "" : after;
            if (!where.Success)
            {
                int w = TopLevel(after, @"\bWHERE\b", 0);
                joins = w < 0 ? after : after.Substring(0, w);
                after = w < 0 ? "" : after.Substring(w);
                where = Regex.Match(after, @"^\s*WHERE\b", RegexOptions.IgnoreCase);
            }
            string set = string.Join(",", SplitTopLevel(sql.Substring(update.Index + update.Length, from - update.Index - update.Length))
                .Select(a => Regex.Replace(a, @"^\s*\w+\.", " ")));
            return "UPDATE " + source.Groups[1].Value + " AS " + alias + " SET " + set + " FROM " + rest.Substring(0, on) + " " + joins
                + " WHERE (" + condition + ")" + (where.Success ? " AND (" + after.Substring(where.Length) + ")" : "");
        }

        /// <summary>'+' between strings is '||' in SQLite: a '+' with a literal beside it, and the '+'s chained to it.</summary>
        private static string RewriteConcat(string sql)
        {
            var tokens = Regex.Matches(sql, Mark + @"\d+" + Mark + @"|[\w.@\[\]]+|\S").Cast<Match>().ToList();
            var plus = new List<int>();
            for (int i = 0; i < tokens.Count; i++) if (tokens[i].Value == "+") plus.Add(i);
            var concat = new bool[plus.Count];
            var start = new int[plus.Count];
            var stop = new int[plus.Count];
            for (int k = 0; k < plus.Count; k++)
            {
                int l = plus[k] - 1, r = plus[k] + 1;
                if (l >= 0 && tokens[l].Value == ")") l = Match(tokens, l, -1) - (l > 1 && Regex.IsMatch(tokens[Match(tokens, l, -1) - 1].Value, @"^\w+$") ? 1 : 0);
                if (r < tokens.Count && Regex.IsMatch(tokens[r].Value, @"^\w+$") && r + 1 < tokens.Count && tokens[r + 1].Value == "(") r = Match(tokens, r + 1, 1);
                else if (r < tokens.Count && tokens[r].Value == "(") r = Match(tokens, r, 1);
                start[k] = l;
                stop[k] = r;
                concat[k] = (l >= 0 && tokens[l].Value[0] == Mark) || (r < tokens.Count && tokens[r].Value[0] == Mark);
            }
            for (int k = 1; k < plus.Count; k++) if (stop[k - 1] == start[k] && concat[k - 1]) concat[k] = true;
            for (int k = plus.Count - 2; k >= 0; k--) if (stop[k] == start[k + 1] && concat[k + 1]) concat[k] = true;
            var result = new StringBuilder(sql);
            for (int k = plus.Count - 1; k >= 0; k--)
                if (concat[k]) result.Remove(tokens[plus[k]].Index, 1).Insert(tokens[plus[k]].Index, "||");
            return result.ToString();
        }

        /// <summary>The token index of the parenthesis matching tokens[at], searching in direction step.</summary>
        private static int Match(List<Match> tokens, int at, int step)
        {
            int depth = 0;
            for (int i = at; i >= 0 && i < tokens.Count; i += step)
            {
                if (tokens[i].Value == "(") depth += step;
                else if (tokens[i].Value == ")") depth -= step;
                if (depth == 0) return i;
            }
            return at;
        }

        /// <summary>Index of the first match of pattern outside parentheses, from a position; -1 when none.</summary>
        private static int TopLevel(string sql, string pattern, int from)
        {
            foreach (Match m in new Regex(pattern, RegexOptions.IgnoreCase).Matches(sql, Math.Max(0, from)))
            {
                int depth = 0;
                for (int i = 0; i < m.Index; i++) depth += sql[i] == '(' ? 1 : sql[i] == ')' ? -1 : 0;
                if (depth == 0) return m.Index;
            }
            return -1;
        }

        private static List<string> SplitTopLevel(string sql)
        {
            var parts = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i < sql.Length; i++)
            {
                if (sql[i] == '(') depth++;
                else if (sql[i] == ')') depth--;
                else if (sql[i] == ',' && depth == 0) { parts.Add(sql.Substring(start, i - start)); start = i + 1; }
            }
            parts.Add(sql.Substring(start));
            return parts;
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

        /// <summary>SELECT TOP n ... -> SELECT ... LIMIT n, at the end of that SELECT's parentheses or statement; the
        /// first branch of a UNION keeps its own limit inside a subquery.</summary>
        private static string RewriteTop(string sql)
        {
            Match m;
            while ((m = Regex.Match(sql, @"\bSELECT\s+TOP\s+(\d+)\s", RegexOptions.IgnoreCase)).Success)
            {
                int end = m.Index, depth = 0;
                bool union = false;
                for (; end < sql.Length; end++)
                {
                    if (sql[end] == '(') depth++;
                    else if (sql[end] == ')' && --depth < 0) break;
                    else if (depth == 0 && (union = Regex.IsMatch(sql.Substring(end), @"^\bUNION\b", RegexOptions.IgnoreCase))) break;
                }
                string branch = "SELECT " + sql.Substring(m.Index + m.Length, end - m.Index - m.Length).TrimEnd() + " LIMIT " + m.Groups[1].Value;
                sql = sql.Substring(0, m.Index) + (union ? "SELECT * FROM (" + branch + ") " : branch) + sql.Substring(end);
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
        /// <summary>
        /// Returns text with millisecond digits, not a datetime value as SQL Server's GETDATE does.
        /// </summary>
        public override object Invoke(object[] args) { return TSql.Text(DateTime.Now); }
    }

    [SqliteFunction(Name = "NEWID", Arguments = 0, FuncType = FunctionType.Scalar)]
    public class NewIdFunction : SqliteFunction
    {
        public override object Invoke(object[] args) { return Guid.NewGuid().ToString().ToUpperInvariant(); }
    }

    /// <summary>DATEDIFF(DD|D|DAY, start, end): day boundaries crossed; DATEDIFF(QQ|Q|QUARTER, ...): quarter boundaries.</summary>
    [SqliteFunction(Name = "DATEDIFF", Arguments = 3, FuncType = FunctionType.Scalar)]
    public class DateDiffFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            DateTime? a = TSql.Date(args[1]), b = TSql.Date(args[2]);
            if (a == null || b == null) return null;
            if (Regex.IsMatch(args[0].ToString(), "^(QQ|Q|QUARTER)$", RegexOptions.IgnoreCase))
                return (long)(b.Value.Year * 4 + (b.Value.Month - 1) / 3 - a.Value.Year * 4 - (a.Value.Month - 1) / 3);
            // Any datepart other than a quarter is counted in days here, unlike SQL Server, where
            // for example DATEDIFF(HH, ...) counts hour boundaries.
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
            // The datepart is ignored and days are always added, and a fractional number adds that
            // fraction of a day, for example 1.5 adds 36 hours. SQL Server adds in the named unit
            // and discards the fraction.
            return TSql.Text(d.Value.AddDays(Convert.ToDouble(args[1], CultureInfo.InvariantCulture)));
        }
    }

    /// <summary>The customer database's function dbo.GetWorkTime(start, end): the working hours between two moments,
    /// the days BD_IfWorking marks off (IfWorking=0, loaded by the command before the statement runs) left out.</summary>
    [SqliteFunction(Name = "GETWORKTIME", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class GetWorkTimeFunction : SqliteFunction
    {
        [ThreadStatic]
        internal static HashSet<string> OffDays;

        public override object Invoke(object[] args)
        {
            DateTime? start = TSql.Date(args[0]), end = TSql.Date(args[1]);
            if (start == null || end == null) return null;
            double hours = 0;
            for (DateTime day = start.Value.Date; day < end.Value; day = day.AddDays(1))
            {
                if (OffDays != null && OffDays.Contains(day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))) continue;
                DateTime from = start.Value > day ? start.Value : day, to = end.Value < day.AddDays(1) ? end.Value : day.AddDays(1);
                if (to > from) hours += (to - from).TotalHours;
            }
            return Math.Round(hours, 2);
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
                // The result is text with exactly scale decimals, for example "2.50", not a
                // numeric value as in SQL Server.
                return Math.Round(d, scale, MidpointRounding.AwayFromZero).ToString("F" + scale, CultureInfo.InvariantCulture);
            }
            if (type == "INT") return (long)Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            if (type == "DATE") return TSql.Date(value).Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            if (type.Contains("CHAR"))
            {
                string text = value.ToString();
                DateTime d;
                // Every style number formats a date as yyyy-MM-dd HH:mm:ss, while SQL Server's
                // style picks the format, for example 112 gives yyyymmdd. A CHAR type without a
                // length is not cut here, while SQL Server's CONVERT defaults to 30 characters.
                if (args.Length > 2 && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                    text = d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                return size.Success && text.Length > int.Parse(size.Groups[1].Value) ? text.Substring(0, int.Parse(size.Groups[1].Value)) : text;
            }
            // Target types other than those above throw here, while SQL Server converts to many
            // more.
            throw new NotSupportedException("CONVERT to " + type);
        }
    }
}
