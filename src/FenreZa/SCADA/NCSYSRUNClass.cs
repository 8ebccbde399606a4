/*
 * Carries one NC run record for SetNCSYSRUN: machine code, NC program name, work order, and start
 * and end times, all as unchecked strings. SetNCSYSRUN copies each property into the NCSYSRUN
 * column of the same name, so the times are stored in whatever format the sender used.
 */
using System.Web;

namespace FenreZa.SCADA
{
    public class NCSYSRUNClass
    {
        private string _cMacCode;

        private string _cNCName;

        private string _cWoCode;

        private string _dStartDateTime;

        private string _dEndDateTime;

        public string CMacCode
        {
            get{ return _cMacCode; }
            set { _cMacCode = value; }
        }

        public string CNCName
        {
            get{ return _cNCName; }
            set { _cNCName = value; }
        }

        public string CWoCode
        {
            get{ return _cWoCode; }
            set { _cWoCode = value; }
        }

        public string DStartDateTime
        {
            get{ return _dStartDateTime; }
            set { _dStartDateTime = value; }
        }

        public string DEndDateTime
        {
            get{ return _dEndDateTime; }
            set { _dEndDateTime = value; }
        }
    }
}
