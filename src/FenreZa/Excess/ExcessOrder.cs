/*
 * Sends surplus-material shipment postings to an MII transaction as one XML document.
 * PostExcessOrder turns each DataTable row into an ExcessOrder element inside
 * GetExcessOrder/ExcessOrderList and calls the Xacute SOAP operation with credentials read from
 * appSettings. It copies Oflag and Message from the first returned row into the ref outputs; any
 * exception becomes OFLAG E with the exception's message.
 */
using System;
using System.Linq;
using System.Web;
using System.Text;
using System.Configuration;
using System.Data;
using EIPAS.eCommonLibrary;
namespace FenreZa.Excess
{
    public class ExcessOrder
    {
        #region 登录信息
        /// <summary>
        /// Read once per instance from the LoginName and Loginpwd settings; a missing key yields
        /// null, which is passed to Xacute as is.
        /// </summary>
        public string loginname = ConfigurationManager.AppSettings["LoginName"];
        public string loginpwd = ConfigurationManager.AppSettings["Loginpwd"];
        #endregion
        #region 多余物料_发货完成 过帐
        /// <summary>
        /// MII 多余物料_发货完成 过帐
        /// </summary>
        public void PostExcessOrder(DataTable dtSend,ref string OFLAG, ref string MESSG)
        {
            try
            {
                StringBuilder strxml = new StringBuilder();
                strxml.Append(@"<?xml version=""1.0"" encoding=""utf-8""?>");
                strxml.Append(@"<GetExcessOrder> 
                                <ExcessOrderList> ");
                // Each row needs all twelve named columns, or the DataRow indexer throws and the
                // catch reports it. Values are written as their ToString text, and an empty table
                // still sends an empty ExcessOrderList.
                foreach (DataRow dr in dtSend.Rows)
                {
                    strxml.Append(@"<ExcessOrder> ");
                    strxml.Append(@"      <OrderNo>"+dr["OrderNo"].ToString()+"</OrderNo>");
                                strxml.Append(@"      <ItemNo>"+dr["ItemNo"].ToString()+"</ItemNo>");
                                strxml.Append(@"      <MovementType>"+dr["MovementType"].ToString()+"</MovementType>");
                                strxml.Append(@"      <MovementReason>"+dr["MovementReason"].ToString()+"</MovementReason>");
                                strxml.Append(@"      <ProductionOrderNo>"+dr["ProductionOrderNo"].ToString()+"</ProductionOrderNo>");
                                strxml.Append(@"      <SalesOrderNo>"+dr["SalesOrderNo"].ToString()+"</SalesOrderNo>");
                                strxml.Append(@"      <SalesItemNo>"+dr["SalesItemNo"].ToString()+"</SalesItemNo>");
                                strxml.Append(@"      <Location>"+dr["Location"].ToString()+"</Location>");
                                strxml.Append(@"      <Plant>"+dr["Plant"].ToString()+"</Plant>");
                                strxml.Append(@"      <MaterialCode>"+dr["MaterialCode"].ToString()+"</MaterialCode>");
                                strxml.Append(@"      <Unit>"+dr["Unit"].ToString()+"</Unit>");
                                strxml.Append(@"      <Quantity>"+dr["Quantity"].ToString()+"</Quantity>");
                    strxml.Append(@"</ExcessOrder>");
                }
                
                strxml.Append(@"           </ExcessOrderList>
                                </GetExcessOrder>");
                var proxy = new MIIPostExcessOrder.InputParams();
                proxy.inputXML = strxml.ToString();
                MIIPostExcessOrder.XacuteWSSoapClient XacuteWSSoapClient = new MIIPostExcessOrder.XacuteWSSoapClient();
                // The whole batch goes in one call, and the client is closed before the result
                // rows are read.
                MIIPostExcessOrder.Rowset rowset = XacuteWSSoapClient.Xacute(loginname,loginpwd,proxy);
                XacuteWSSoapClient.Close();
                // Only the first result row is used, even when several come back.
                int countrow = rowset.Row.Count();
                if (countrow > 0)
                {
                    OFLAG = rowset.Row[0].Oflag;
                    MESSG = rowset.Row[0].Message;
                    LogHelper.WriteLog("PostExcessOrder", OFLAG+" "+ MESSG);
                    
                }
                else
                {
                    // An empty result is reported as E, but unlike the success and exception paths
                    // it is not logged.
                    OFLAG = "E";
                    MESSG = "未从MII获取到数据。";
                }
            }
            catch (Exception er)
            {
                OFLAG = "E";
                MESSG = er.Message;
                LogHelper.WriteLog("PostExcessOrder", er.Message);
            }
            
        }
        #endregion
    }
}
