/*
 * Runs SQL against the database named by the "MES" connection string, opening a fresh connection
 * for each query or batch. Callers register values with Param and embed the returned placeholder
 * names in their SQL text. Command then binds whichever registered placeholders that text
 * mentions. Queries copy reader rows into a standalone DataTable, while every write path funnels
 * into one transaction that commits only if all statements succeed.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;

namespace EIPAS.eDataAccess
{
    /// <summary>
    /// MES数据库访问：Web.config中名为MES的连接串，通过DbProviderFactories按providerName取得数据提供程序
    /// </summary>
    public class SqlMESHelper
    {
        public const string Success = "操作成功!";

        /// <summary>
        /// Values stay registered for the life of the instance and are never cleared, so
        /// placeholder numbers keep rising and a later statement may reuse an earlier name.
        /// </summary>
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>
        /// 登记一个SQL参数值，返回参数名（@p0、@p1…），供本实例此后执行的语句引用
        /// </summary>
        public string Param(string value)
        {
            // The name comes from the current count: the first call yields @p0, the second @p1. A
            // null value is stored as "" rather than DBNull.
            string name = "@p" + parameters.Count;
            parameters[name] = value ?? "";
            return name;
        }

        private DbCommand Command(DbConnection conn, string sql)
        {
            DbCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            // The \b boundary keeps @p1 from matching inside @p10, so "a=@p1 and b=@p10" yields
            // two separate matches.
            foreach (Match m in Regex.Matches(sql, @"@p\d+\b"))
            {
                // A placeholder repeated in the text is bound only once, and names never
                // registered through Param are left unbound.
                if (cmd.Parameters.Contains(m.Value) || !parameters.ContainsKey(m.Value)) continue;
                DbParameter p = cmd.CreateParameter();
                p.ParameterName = m.Value;
                p.Value = parameters[m.Value];
                cmd.Parameters.Add(p);
            }
            return cmd;
        }

        private DbConnection Open()
        {
            ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings["MES"];
            // If no "MES" entry exists, setting is null and this line throws.
            DbConnection conn = DbProviderFactories.GetFactory(setting.ProviderName).CreateConnection();
            conn.ConnectionString = setting.ConnectionString;
            conn.Open();
            return conn;
        }

        public DataTable GetDataTable(string sql)
        {
            return GetDataTable(sql, "");
        }

        /// <summary>
        /// 查询，返回名为tableName的DataTable（不在DataSet中）；SQL错误时抛出异常
        /// </summary>
        public DataTable GetDataTable(string sql, string tableName)
        {
            DataTable dt = new DataTable(tableName ?? "");
            using (DbConnection conn = Open())
            using (DbCommand cmd = Command(conn, sql))
            {
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        string name = reader.GetName(i);
                        while (dt.Columns.Contains(name)) name += "1";
                        dt.Columns.Add(name, reader.GetFieldType(i) ?? typeof(object));
                    }
                    // One buffer is reused for every row; Rows.Add copies the values into each new
                    // row.
                    object[] values = new object[reader.FieldCount];
                    while (reader.Read())
                    {
                        reader.GetValues(values);
                        dt.Rows.Add(values);
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// 第一行，无数据时为null
        /// </summary>
        public DataRow GetDataRow(string sql, string tableName)
        {
            DataTable dt = GetDataTable(sql, tableName);
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        /// <summary>
        /// 第一行第一列的值，无数据时为""
        /// </summary>
        public string GetFiedValue(string sql)
        {
            DataRow row = GetDataRow(sql, "");
            // A database NULL converts to "", so a NULL value and an empty result look the same to
            // the caller.
            return row == null ? "" : row[0].ToString();
        }

        public string GetFiedValue(string sql, string columnName)
        {
            DataRow row = GetDataRow(sql, "");
            // A columnName absent from the result throws instead of returning "".
            return row == null ? "" : row[columnName].ToString();
        }

        public string ExecuteSql(string sql)
        {
            return ExecMSTCComplexSQL(new List<string> { sql });
        }

        public string ExecComplexSQL(List<string> sqlList, bool useTransaction)
        {
            return ExecMSTCComplexSQL(sqlList);
        }

        /// <summary>
        /// 事务处理：全部成功返回"操作成功!"，否则回滚并返回错误信息
        /// </summary>
        public string ExecMSTCComplexSQL(List<string> sqlList)
        {
            // Any exception, including a failed connection, is returned as its message, so callers
            // must compare the result with Success. Leaving the using block without Commit
            // disposes the transaction and discards the earlier statements. An empty list commits
            // nothing and still returns Success.
            try
            {
                using (DbConnection conn = Open())
                using (DbTransaction tran = conn.BeginTransaction())
                {
                    foreach (string sql in sqlList)
                    {
                        using (DbCommand cmd = Command(conn, sql))
                        {
                            cmd.Transaction = tran;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    tran.Commit();
                }
                return Success;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}

namespace EIPAS.eDataAccess.MSSql
{
}
