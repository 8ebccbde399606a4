/*
 * Plain data holder for one machine state entry: machine code, state, state text, start and end
 * time and a Pubufts value. Each is a string property over its own private field. There are no
 * checks or conversions, so the times keep whatever format the caller sets.
 */
using System.Web;

namespace FenreZa.SCADA
{
    public class BD_MachineStateClass
    {
        private string _cMacCode;

        private string _cMacState;

        private string _cStateText;

        private string _dStartDateTime;

        private string _dEndDateTime;

        private string _pubufts;

        public string CMacCode
        {
            get{ return _cMacCode; }
            set { _cMacCode = value; }
        }



        public string CMacState
        {
            get{ return _cMacState; }
            set { _cMacState = value; }
        }



        public string CStateText
        {
            get{ return _cStateText; }
            set { _cStateText = value; }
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



        public string Pubufts
        {
            get{ return _pubufts; }
            set { _pubufts = value; }
        }
    }
}
