/*
 * Carries six text values: a state number, a machine code, a state, a completion value and a start
 * and end time. Each is a plain get/set over its own private field, with no validation or
 * conversion. The times are kept as strings, so whatever text is set is returned unchanged, and
 * any parsing is left to the code that reads them.
 */
using System.Web;

namespace FenreZa.SCADA
{
    public class BD_UpkeepPlanClass
    {
        private string _StateNo;

        private string _MacCode;

        private string _State;

        private string _Complated;

        private string _dStartDateTime;

        private string _dEndDateTime;

        public string StateNo
        {
            get { return _StateNo; }
            set { _StateNo = value; }
        }

        public string MacCode
        {
            get { return _MacCode; }
            set { _MacCode = value; }
        }

        public string State
        {
            get { return _State; }
            set { _State = value; }
        }

        public string Complated
        {
            get { return _Complated; }
            set { _Complated = value; }
        }

        public string dStartDateTime
        {
            get { return _dStartDateTime; }
            set { _dStartDateTime = value; }
        }

        public string dEndDateTime
        {
            get { return _dEndDateTime; }
            set { _dEndDateTime = value; }
        }
    }
}
