/*
 * Returns the hours between two date-time strings as a decimal, negative when EndTime precedes
 * StartTime, and defines a two-value calendar code enum.
 */
using System;
using System.Data.SqlClient;

namespace FenreZa.PublicClass
{
    public class PublicClass
    {
        /// <summary>
        /// 计算两个时间之间的小时数
        /// </summary>
        public static decimal GetHourse(string EndTime, string StartTime)
        {
            return Convert.ToDecimal((Convert.ToDateTime(EndTime) - Convert.ToDateTime(StartTime)).TotalHours.ToString());
        }

        public enum CalendarCode
        {
            Mac = 0,
            Per = 1
        }
    }
}
