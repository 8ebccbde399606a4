/*
 * Shared helpers for SQL string literals, timestamped lines in a daily log file, lenient decimal
 * parsing and GUID text. The statement builders use the SQL helper, and the interface methods use
 * the log writer.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO;

namespace EIPAS.eCommonLibrary
{
    /// <summary>
    /// SQL文本辅助
    /// </summary>
    public static class SqlHelper
    {
        /// <summary>
        /// 返回带引号的SQL字符串常量（单引号加倍）
        /// </summary>
        public static string SqlQ(string value)
        {
            // Null becomes an empty literal, and each apostrophe is doubled; for example, a'b
            // gives 'a''b'.
            return "'" + (value ?? "").Replace("'", "''") + "'";
        }

        /// <summary>
        /// 返回带引号的SQL字符串常量，leadingComma为true时前面加逗号（用于VALUES列表）
        /// </summary>
        public static string SqlQ(string value, bool leadingComma)
        {
            // SqlQ("x", true) gives ,'x' and SqlQ("x", false) gives 'x', so callers can chain
            // values after a first item without writing the separators themselves.
            return (leadingComma ? "," : "") + SqlQ(value);
        }
    }

    /// <summary>
    /// 日志：按天写入Web.config中LogPath指定的目录
    /// </summary>
    public static class LogHelper
    {
        /// <summary>
        /// One lock per process serializes appends, so lines written by concurrent threads do not
        /// interleave.
        /// </summary>
        private static readonly object locker = new object();

        public static void WriteLog(string module, string message)
        {
            try
            {
                string folder = ConfigurationManager.AppSettings["LogPath"];
                // A missing or empty LogPath falls back to a Log folder under the application base
                // directory. Path.Combine keeps an absolute LogPath as it is.
                if (string.IsNullOrEmpty(folder)) folder = "Log";
                folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder);
                lock (locker)
                {
                    Directory.CreateDirectory(folder);
                    // The file name uses the local date, so a new file starts at local midnight.
                    // Only I/O and permission exceptions are swallowed below; other exception
                    // types still reach the caller.
                    File.AppendAllText(Path.Combine(folder, DateTime.Now.ToString("yyyy-MM-dd") + ".log"),
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + module + "] " + message + Environment.NewLine);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }

    /// <summary>
    /// 数据转换
    /// </summary>
    public static class DataExtend
    {
        /// <summary>
        /// 字符串转decimal，不能转换时为0
        /// </summary>
        public static decimal ToDecimal(string value)
        {
            decimal result;
            // Any number style is accepted in the invariant culture, so "1,234.5" gives 1234.5 and
            // "(5)" gives -5. Null, empty or unparsable text, and values too large for decimal,
            // all give 0.
            return decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out result) ? result : 0m;
        }
    }

    public static class DataHelper
    {
        public static string GetGuid()
        {
            // This uses the default format: 32 lowercase hex digits in hyphenated groups.
            return Guid.NewGuid().ToString();
        }
    }
}

namespace EIPAS.eCommonLibrary.SAPInterface
{
}

namespace EIPAS.MES.Access
{
}
