/*
 * Logs the machine code, NC name, path and work order it receives and sets OFLOG to S. It stores
 * nothing and leaves MASSG unchanged.
 */
using System.Web;
using System.Web.Services;
using EIPAS.eDataAccess;
using EIPAS.eCommonLibrary;

namespace FenreZa.SCADA
{
    public class NCSYSDOWN
    {
        public void NCDOWN(string cMacCode, string cNCName, string cNCPath, string cWoCode, ref string OFLOG, ref string MASSG)
        {
            string FunctionName = "NCDOWN";
            LogHelper.WriteLog(FunctionName, cMacCode + "   " + cNCName + "  " + cNCPath + "     " + cWoCode);
            OFLOG = "S";
        }
    }
}
