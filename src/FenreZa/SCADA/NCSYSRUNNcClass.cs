/*
 * One element of the list passed to GetNcNameTransmit. CPostprocessCode is stored as MaterialCode,
 * and the first element's value decides which existing rows are deleted. CMacCode, CMacName and
 * CPostprocess go into the matching columns.
 */
using System.Web;

namespace FenreZa.SCADA
{
    public class NCSYSRUNNcClass
    {
        private string _cMacCode;

        private string _CMacName;

        private string _cPostprocess;

        private string _cPostprocessCode;

        public string CMacCode
        {
            get { return _cMacCode; }
            set { _cMacCode = value; }
        }

        public string CMacName
        {
            get { return _CMacName; }
            set { _CMacName = value; }
        }

        public string CPostprocess
        {
            get { return _cPostprocess; }
            set { _cPostprocess = value; }
        }

        public string CPostprocessCode
        {
            get { return _cPostprocessCode; }
            set { _cPostprocessCode = value; }
        }

    }
}
