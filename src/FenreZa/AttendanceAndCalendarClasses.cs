/*
 * Three plain data holders keep values as strings: attendance records, calendar periods with work
 * hours, and per-day machine calendar flags. They have no logic. Each property only reads or
 * writes its backing field. No value is parsed, range-checked or compared with another, so any
 * text is accepted, including malformed dates or non-numeric hours.
 */
using System.Web;
using EIPAS.eDataAccess;
using System.Data.Common;

namespace FenreZa
{
    /// <summary>
    /// EIPAS_INTER_MOUDEL_DEFINE 的摘要说明
    /// </summary>
    public class Attendance  //出勤数据属性
    {
        /// <summary>
        /// All seven fields start as null until set, and no property turns a null into an empty
        /// string.
        /// </summary>
        private string _workcode;
        private string _form;
        private string _isfull;
        private string _startdate;
        private string _starttime;
        private string _enddate;
        private string _endtime;

        /// <summary>
        /// The setter stores the value as given, without trimming or upper-casing, so any
        /// comparison made on workcode sees exactly what the caller supplied.
        /// </summary>
        public string workcode
        {
            get { return _workcode; }
            set { _workcode = value; }
        }
        public string form
        {
            get { return _form; }
            set { _form = value; }
        }
        public string isfull
        {
            get { return _isfull; }
            set { _isfull = value; }
        }
        /// <summary>
        /// Start and end are held as separate date and time strings, and nothing checks that the
        /// end comes after the start.
        /// </summary>
        public string startdate
        {
            get { return _startdate; }
            set { _startdate = value; }
        }
        public string starttime
        {
            get { return _starttime; }
            set { _starttime = value; }
        }
        public string enddate
        {
            get { return _enddate; }
            set { _enddate = value; }
        }
        public string endtime
        {
            get { return _endtime; }
            set { _endtime = value; }
        }
    }

    /// <summary>
    /// CalendarEntityClass 的摘要说明
    /// </summary>
    public class CalendarEntityClass  //产线产能基础数据属性
    {
        /// <summary>
        /// The start and stop of a period are split into separate date and time texts. Joining or
        /// comparing them is left to the caller.
        /// </summary>
        private string _StartDate;
        private string _StartTime;
        private string _StopDate;
        private string _StopTime;
        private string _WkHours;

        public string StartDate
        {
            get
            {
                return _StartDate;
            }
            set
            {
                _StartDate = value;
            }
        }
        public string StartTime
        {
            get
            {
                return _StartTime;
            }
            set
            {
                _StartTime = value;
            }
        }
        public string StopDate
        {
            get
            {
                return _StopDate;
            }
            set
            {
                _StopDate = value;
            }
        }
        public string StopTime
        {
            get
            {
                return _StopTime;
            }
            set
            {
                _StopTime = value;
            }
        }

        /// <summary>
        /// WkHours is text, so a caller that needs a number must parse it and handle empty or
        /// non-numeric values.
        /// </summary>
        public string WkHours
        {
            get
            {
                return _WkHours;
            }
            set
            {
                _WkHours = value;
            }
        }
    }

    /// <summary>
    /// BD_MacCalendarClass 的摘要说明
    /// </summary>
    public class BD_MacCalendarClass //产线产能调整属性
    {
        private string _CALDATE;//日期
        private string _IFWORKING;//0停线 1生产

        /// <summary>
        /// CALDATE is raw text with no enforced format, so matching it against other dates depends
        /// on the writer and reader using the same format.
        /// </summary>
        public string CALDATE
        {
            get
            {
                return _CALDATE;
            }
            set
            {
                _CALDATE = value;
            }
        }

        public string IFWORKING
        {
            get
            {
                return _IFWORKING;
            }
            set
            {
                _IFWORKING = value;
            }
        }
    }
}
