/*
 * Sends one production-order receipt to a remote SOAP service and returns the outcome through ref
 * parameters. The reply's first row sets the flag and message. On a flag of S or W it also sets
 * Belnr and Gjahr. Every reply that has a row, and every exception, is logged with the order,
 * quantity and GUID.
 */
using System;
using System.Linq;
using EIPAS.eCommonLibrary;

namespace FenreZa
{
    public class ProductReceiving
    {
        /// <summary>
        /// These are read from appSettings when the instance is created and passed to Xacute
        /// together with the input parameters. A missing key leaves them null.
        /// </summary>
        public string loginname = System.Configuration.ConfigurationManager.AppSettings["LoginName"];
        public string loginpwd = System.Configuration.ConfigurationManager.AppSettings["Loginpwd"];
        public void MIIProductReceiving(string MOCode, string Werks, string InWhCode, string Qty, string cUnit, string GUID, ref string OFLAG, ref string MESSG, ref string Belnr, ref string Gjahr)
        {
            //调用完工接口/
            try
            {
                MIIProductReceiving.InputParams inputParams = new MIIProductReceiving.InputParams();

                inputParams.inputCode = MOCode;
                inputParams.inputQty = Qty;
                inputParams.inputSite = Werks;
                inputParams.inputStorage = InWhCode;
                inputParams.inputUUID = GUID;
                inputParams.inputUnit = cUnit;

                MIIProductReceiving.XacuteWSSoapClient client = new MIIProductReceiving.XacuteWSSoapClient();
                MIIProductReceiving.Rowset resultData = client.Xacute(loginname, loginpwd, inputParams);
                client.Close();
                int result = resultData.Row.Count();
                // An empty reply leaves all four ref arguments as the caller passed them and
                // writes no log.
                if (result > 0)
                {
                    string oflag = resultData.Row[0].OFLAG;
                    string message = resultData.Row[0].MESSG;
                    if (oflag == "S" || oflag == "W")
                    {
                        OFLAG = oflag;
                        MESSG = message;
                        Belnr = resultData.Row[0].Belnr;
                        Gjahr = resultData.Row[0].Gjahr;
                        LogHelper.WriteLog("033 MES-SAP   收货提示接口", "订单" + MOCode + "-数量" + Qty + "-GUID" + GUID + "-" + OFLAG + "-" + MESSG);
                    }
                    else
                    {
                        // Any flag other than S or W is reported as E, and Belnr and Gjahr keep
                        // their incoming values.
                        OFLAG = "E";
                        MESSG = message;
                        LogHelper.WriteLog("033 MES-SAP   收货提示接口", "订单" + MOCode + "-数量" + Qty + "-GUID" + GUID + "-" + OFLAG + "-" + MESSG);
                    }
                }
            }
            catch (Exception ex)
            {
                OFLAG = "E";
                MESSG = ex.Message;
                LogHelper.WriteLog("033 MES-SAP   收货提示接口", "订单" + MOCode + "-数量" + Qty + "-GUID" + GUID + "-" + OFLAG + "-" + MESSG);
                // OFLAG and MESSG already hold E and the exception text before the rethrow, so a
                // caller's catch block can read them.
                throw;
            }
        }
    }
}
