/*
 * Carries one fault event for MachineErrOFFNO: machine code, fault text, event time and state
 * flag, all as unchecked strings. MachineErrOFFNO rejects the event only when CNGLogo is empty or
 * null.
 */
using System.Web;


namespace FenreZa.SCADA
{
    public class MachineOFFNOClass
    {
        private string _cMacCode;

        private string _cNGText;

        private string _cNGDateTime;

        private string _cNGLogo;

        public string CMacCode
        {
            get{ return _cMacCode; }
            set { _cMacCode = value; }
        }
        public string CNGText
        {
            get{ return _cNGText; }
            set { _cNGText = value; }
        }
        public string CNGDateTime
        {
            get{ return _cNGDateTime; }
            set{ _cNGDateTime = value; }
        }
        public string CNGLogo
        {
            get{ return _cNGLogo; }
            set { _cNGLogo = value; }
        }
    }
}
