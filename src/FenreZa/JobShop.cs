/*
 * Wraps three remote Xacute calls used in production: confirming work on an order operation,
 * reversing a confirmation, and fetching an order's shortage list. Each call fills an InputParams,
 * calls Xacute with the app-settings credentials, closes the client and reads only the first
 * returned row. An empty reply becomes "E" with a fixed message. JonShop returns the confirmation
 * number and counter (rueck, rmzhl), which ReJobShop takes back as SureNo and SureLine to cancel
 * that confirmation.
 */
using System;
using System.Linq;
using System.Configuration;
using EIPAS.eCommonLibrary;
namespace FenreZa
{
    public class JobShop
    {
        public string loginname = ConfigurationManager.AppSettings["LoginName"];
        public string loginpwd = ConfigurationManager.AppSettings["Loginpwd"];

        /// <summary>
        /// MOCode, OpSeq, CL, FP and FG map to aufnr, vornr, lmnga, xmnga and rmnga. GUID is passed
        /// through unchanged.
        /// </summary>
        public void JonShop(string MOCode, string OpSeq,string CL,string FP,string FG,string GUID, ref string OFLAG, ref string MESSG,ref string SureNo,ref string SureLine)
        {
            try
            {
                MIIJobShop.InputParams xmlParam = new MIIJobShop.InputParams();
                xmlParam.aufnr = MOCode;
                xmlParam.vornr = OpSeq;
                xmlParam.lmnga = CL;
                xmlParam.xmnga = FP;
                xmlParam.rmnga = FG;
                xmlParam.GUID = GUID;
                MIIJobShop.XacuteWSSoapClient clinet = new MIIJobShop.XacuteWSSoapClient();
                MIIJobShop.Rowset result = clinet.Xacute(loginname, loginpwd, xmlParam);
                clinet.Close();
                int n = result.Row.Count();
                if (n > 0)
                {
                    String Oflag = result.Row[0].OFLAG;
                    string Messg = result.Row[0].MESSG;
                    // Only "S" and "W" count as success. Any other flag is changed to "E", and in
                    // that case SureNo and SureLine keep the caller's values.
                    if (Oflag != "S" && Oflag != "W")
                    {
                        OFLAG = "E";
                        MESSG = Messg;
                    }
                    else
                    {
                        OFLAG = Oflag;
                        MESSG = Messg;
                        SureNo = result.Row[0].rueck;
                        SureLine = result.Row[0].rmzhl;
                    }
                }
                else
                {
                    OFLAG = "E";
                    MESSG = "报工未接收到MII数据。";
                }
            }
            catch (Exception)
            {
                // Rethrows with the original stack, so exceptions reach the caller instead of
                // becoming an E result as in the other classes.
                throw;
            }
        }

        /// <summary>
        /// Has no try block, so service and network exceptions go straight to the caller. Unlike
        /// JonShop, a flag other than S or W is returned as it came, not changed to "E".
        /// </summary>
        public void ReJobShop(string SureNo, string SureLine, ref string OFLAG, ref string MESSG, ref string CancelNo, ref string CancelLine)
        {
            MIIReJobShop.InputParams xmlParam = new MIIReJobShop.InputParams();
            xmlParam.rueck = SureNo;
            xmlParam.rmzhl = SureLine;
            MIIReJobShop.XacuteWSSoapClient clinet = new MIIReJobShop.XacuteWSSoapClient();
            MIIReJobShop.Rowset result = clinet.Xacute(loginname, loginpwd, xmlParam);
            clinet.Close();
            int n = result.Row.Count();
            if (n > 0)
            {
                String Oflag = result.Row[0].OFLAG;
                string Messg = result.Row[0].MESSG;
                if (Oflag != "S" && Oflag != "W")
                {
                    OFLAG = Oflag;
                    MESSG = Messg;
                }
                else
                {
                    OFLAG = Oflag;
                    MESSG = Messg;
                    // ORUECK and ORMZHL identify the cancellation document, and they are set only
                    // on S or W.
                    CancelNo = result.Row[0].ORUECK;
                    CancelLine = result.Row[0].ORMZHL;
                }
            }
            else
            {
                OFLAG = "E";
                MESSG = "取消报工未接收到MII数据。";
            }
        }
    }

    /// <summary>
    /// 缺料清单
    /// </summary>
    public class MaterialGetPrdoLack
    {
        public string loginname = ConfigurationManager.AppSettings["LoginName"];
        public string loginpwd = ConfigurationManager.AppSettings["Loginpwd"];
        /// <summary>
        /// The out parameters are assigned on every path, including the catch, so callers always
        /// get all three.
        /// </summary>
        public void GetPrdoLack(string aufnr, out string oflag, out string messg, out string outputXML)
        {
            try
            {
                FenreZa.MIIGetPrdoLack.InputParams xmlParam = new MIIGetPrdoLack.InputParams();
                xmlParam.aufnr = aufnr;
                FenreZa.MIIGetPrdoLack.XacuteWSSoapClient client = new MIIGetPrdoLack.XacuteWSSoapClient();
                FenreZa.MIIGetPrdoLack.Rowset result = client.Xacute(loginname, loginpwd, xmlParam);
                client.Close();

                int n = result.Row.Count();
                if (n > 0)
                {
                    oflag = result.Row[0].OFLAG; //输出代码
                    messg = result.Row[0].MESSG; //输出原因
                    // The shortage XML is returned raw; parsing it is left to the caller.
                    outputXML = result.Row[0].outputXML;
                }
                else
                {
                    oflag = "E";
                    messg = "未获取到生产订单缺件清单SAP回传信息。";
                    outputXML = "";
                }
            }
            catch (Exception ex)
            {
                // The log gets the full exception text including the stack trace, while messg
                // carries only ex.Message.
                LogHelper.WriteLog("GetPrdoLack", "执行时发生异常，异常原因：" + ex);
                oflag = "E";
                messg = "执行过程发生错误，错误原因：" + ex.Message;
                outputXML = "";
            }
        }
    }
}
