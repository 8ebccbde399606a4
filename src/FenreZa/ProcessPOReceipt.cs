/*
 * Posts a receipt for a process-subcontracting purchase order line to an MII Xacute web service,
 * sending the GUID, order number, line and quantity. The first returned row decides the outcome.
 * Its flag and message are copied to the ref parameters, and the voucher number and year are
 * copied only when the flag is "S" or "W". An empty rowset or an exception sets "E".
 */
using System;
using System.Linq;
using EIPAS.eCommonLibrary;

namespace FenreZa
{
    /// <summary>
    /// 083 工序外协采购订单入库
    /// </summary>
    public class ProcessPOReceipt
    {
        /// <summary>
        /// Read from app settings when an instance is created and sent with every Xacute call; a
        /// missing key gives null.
        /// </summary>
        public string loginname = System.Configuration.ConfigurationManager.AppSettings["LoginName"];
        public string loginpwd = System.Configuration.ConfigurationManager.AppSettings["Loginpwd"];

        /// <summary>
        /// 工序外协采购订单收货
        /// </summary>
        /// <param name="GUID"></param>
        /// <param name="POCode">采购订单号</param>
        /// <param name="POCodeOpSeq">采购订单行号</param>
        /// <param name="Qty">收货数量</param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        /// <param name="VoucherNo">物料凭证号</param>
        /// <param name="Years">凭证年度</param>
        public void ProcessPoOrderReceipt(string GUID, string POCode, string POCodeOpSeq, string Qty, ref string OFLAG, ref string MESSG, ref string VoucherNo, ref string Years)
        {
            try
            {
                MIIProcessPoOrderReceipt.InputParams xInput = new MIIProcessPoOrderReceipt.InputParams();
                xInput.inputGuid = GUID;
                xInput.inputPO = POCode;
                xInput.inputPOItem = POCodeOpSeq;
                xInput.inputQty = Qty;

                MIIProcessPoOrderReceipt.XacuteWSSoapClient client = new MIIProcessPoOrderReceipt.XacuteWSSoapClient();
                MIIProcessPoOrderReceipt.Rowset MIIPR = client.Xacute(loginname, loginpwd, xInput);

                // A missing Row array makes Count() throw, which ends in the catch with "E".
                int count = MIIPR.Row.Count();
                if (count > 0)
                {
                    string oflag = MIIPR.Row[0].OFLAG;
                    string messg = MIIPR.Row[0].MESSG;
                    // Unlike FINAL_WAREHOUSE, a flag other than "S" or "W" is passed through
                    // unchanged rather than mapped to "E". VoucherNo and Years then keep whatever
                    // the caller passed in.
                    if (oflag != "S" && oflag != "W")
                    {
                        OFLAG = oflag;
                        MESSG = messg;
                    }
                    else
                    {
                        OFLAG = oflag;
                        MESSG = messg;
                        // Set only on "S" or "W", for example a warning still returns the voucher
                        // it created.
                        VoucherNo = MIIPR.Row[0].VoucherNo;
                        Years = MIIPR.Row[0].Years;
                    }
                }
                else
                {
                    OFLAG = "E";
                    MESSG = "工序外协采购入库未接收到MII数据。";
                }
            }
            catch (Exception ex)
            {
                // VoucherNo and Years are left as the caller passed them.
                OFLAG = "E";
                MESSG = ex.Message;
                LogHelper.WriteLog("ProcessPoOrderReceipt", ex.Message);
            }
        }
    }
}
