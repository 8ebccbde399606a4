/*
 * Sends delivery rows to an MII Xacute SOAP service in a single call. Each row of the given
 * DataTable becomes one escaped DeliveryOrder element inside a GetDeliveryOrder/DeliveryOrderList
 * XML document. That text is passed as InputParams.inputXML together with a login name and
 * password that each instance reads from the LoginName and Loginpwd app settings. OFLAG and MESSG
 * are taken from the first row the service returns. An empty reply or any exception inside the try
 * sets OFLAG to "E" instead.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Configuration;
using System.Security;

namespace FenreZa.Delivery
{
    /// <summary>
    /// 发货接口
    /// </summary>
    public class DeliveryOrder
    {
        /// <summary>
        /// 线材发货给硅片厂 单一MII接口
        /// </summary>
        /// <param name="dtSend"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        public void PostDeliveryOrder(DataTable dtSend, ref string OFLAG, ref string MESSG)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                // The spaces and line breaks between tags become text in the XML; only the element
                // structure carries data.
                sb.Append("<GetDeliveryOrder> \r\n                                <DeliveryOrderList> ");
                foreach (DataRow dr in dtSend.Rows)
                {
                    sb.Append("<DeliveryOrder> ");
                    // DBNull converts to empty text. SecurityElement.Escape turns &, <, >, quotes
                    // and apostrophes into entities, so for example A&B is sent as A&amp;B and
                    // cannot break the document.
                    sb.Append("      <OrderNo>" + SecurityElement.Escape(dr["OrderNo"].ToString()) + "</OrderNo>");
                    sb.Append("      <ItemNo>" + SecurityElement.Escape(dr["ItemNo"].ToString()) + "</ItemNo>");
                    sb.Append("      <CostCenter>" + SecurityElement.Escape(dr["CostCenter"].ToString()) + "</CostCenter>");
                    sb.Append("      <InteralOrderNo>" + SecurityElement.Escape(dr["InteralOrderNo"].ToString()) + "</InteralOrderNo>");
                    sb.Append("      <Location>" + SecurityElement.Escape(dr["Location"].ToString()) + "</Location>");
                    sb.Append("      <Plant>" + SecurityElement.Escape(dr["Plant"].ToString()) + "</Plant>");
                    sb.Append("      <MaterialCode>" + SecurityElement.Escape(dr["MaterialCode"].ToString()) + "</MaterialCode>");
                    sb.Append("      <MovementType>" + SecurityElement.Escape(dr["MovementType"].ToString()) + "</MovementType>");
                    sb.Append("      <MovementReason>" + SecurityElement.Escape(dr["MovementReason"].ToString()) + "</MovementReason>");
                    sb.Append("      <Unit>" + SecurityElement.Escape(dr["Unit"].ToString()) + "</Unit>");
                    sb.Append("      <Quantity>" + SecurityElement.Escape(dr["Quantity"].ToString()) + "</Quantity>");
                    sb.Append("</DeliveryOrder>");
                }
                sb.Append("           </DeliveryOrderList>\r\n                                </GetDeliveryOrder>");
                MIIPostDeliveryOrder.InputParams inputPostDeliveryOrder = new MIIPostDeliveryOrder.InputParams();
                inputPostDeliveryOrder.inputXML = sb.ToString();
                MIIPostDeliveryOrder.XacuteWSSoapClient wsMIIPostDeliveryOrderClient = new MIIPostDeliveryOrder.XacuteWSSoapClient();
                // The credentials come from the instance fields below, which are filled when the
                // object is constructed; a missing setting passes null.
                MIIPostDeliveryOrder.Rowset resultPostDeliveryOrder = wsMIIPostDeliveryOrderClient.Xacute(loginname, loginpwd, inputPostDeliveryOrder);
                wsMIIPostDeliveryOrderClient.Close();
                // Count() is the LINQ extension over the returned rows; a null Row collection
                // throws here and is caught below.
                int iCount_PostDeliveryOrder = resultPostDeliveryOrder.Row.Count();
                if (iCount_PostDeliveryOrder > 0)
                {
                    // Only the first returned row is read; any further rows are ignored.
                    OFLAG = resultPostDeliveryOrder.Row[0].OFlag;
                    MESSG = resultPostDeliveryOrder.Row[0].Message;
                    EIPAS.eCommonLibrary.LogHelper.WriteLog("PostDeliveryOrder", OFLAG + "    " + MESSG);
                }
                else
                {
                    OFLAG = "E";
                    MESSG = "未获取到MII信息";
                }
            }
            catch (Exception ex)
            {
                // Any failure while building the XML, creating the client or calling the service
                // ends here, with the exception text added to MESSG.
                OFLAG = "E";
                MESSG = "MES接口出错，错误信息" + ex.Message;
                EIPAS.eCommonLibrary.LogHelper.WriteLog("PostDeliveryOrder", MESSG);
            }
        }

        /// <summary>
        /// These initialisers run for every new DeliveryOrder, so a change to the settings is
        /// picked up by the next instance but not by one that already exists.
        /// </summary>
        public string loginname = ConfigurationManager.AppSettings["LoginName"];
        public string loginpwd = ConfigurationManager.AppSettings["Loginpwd"];
    }
}
