/*
 * Sends return-material records and void notices for return orders to a remote SOAP `Xacute`
 * service and reports the outcome through two `ref` strings. Each public method builds one
 * request: either an XML document assembled row by row from a `DataTable`, or a barcode with an
 * optional order number. It then calls `Xacute` with the `loginname`/`loginpwd` fields, closes the
 * client, and copies the flag and message of the first returned row into its outputs. An empty
 * result or any exception sets the flag to "E" and writes a log entry. Only
 * `PostCancelReturnOrderNo` rethrows after setting its outputs.
 */
using System;
using System.Data;
using System.Web.Services;
using System.Text;
using System.Configuration;
using System.Linq;
using System.Security.Cryptography;
using System.Net.Security;
using System.Xml.Serialization;
using System.Web;
using System.ServiceModel;

namespace FenreZa.Feeding
{
    public class ReturnFeedingOrder
    {
        /// <summary>
        /// 传入数据
        /// </summary>
        /// <param name="dtSend">传入数据</param>
        /// <param name="OFLAG">执行状态   S:成功 E=失败</param>
        /// <param name="MESSG">异常信息</param>
        public void PostReturnFeedingOrderWMS(DataTable dtSend, ref string OFLAG, ref string MESSG)//MES向WMS传送数据
        {
            // Any failure lands in the catch below and is reported as OFLAG "E" instead of
            // propagating, including a null `dtSend` or a row lacking one of the read columns.
            try
            {
                StringBuilder sb = new StringBuilder();
                // The declaration goes first so the whole request is a single document. The
                // verbatim strings around the rows keep their embedded newline and indentation,
                // which end up as whitespace between elements.
                sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                sb.Append(@"<ReceiveMES003>
                                <_clsEntityReceiveTask003>");
                // One `clsEntityReceiveTask003` element is written per row. With zero rows the
                // list element is empty and the request is still sent. Each cell is inserted
                // through `ToString`, so a `DBNull` cell yields an empty element.
                foreach (DataRow row in dtSend.Rows)
                {
                    sb.Append("<clsEntityReceiveTask003>");
                    // Column and element names differ in this request. For example, `Barcode` goes
                    // out as `Bill_Number` and `ProductionOrderNo` as `MO_CODEMES`, so renaming a
                    // column or an element must keep this mapping in step.
                    sb.Append("<Bill_Number>" + row["Barcode"].ToString() + "</Bill_Number>");     //移库入库单号
                    sb.Append("<MO_CODEMES>" + row["ProductionOrderNo"].ToString() + "</MO_CODEMES>");   //MES生产工单号
                    // `MO_NumberMES` is always sent empty; no column feeds it.
                    sb.Append("<MO_NumberMES></MO_NumberMES>");   //MES生产工单行号
                    sb.Append("<FactoryCode>" + row["Plant"].ToString() + "</FactoryCode>");  //工厂编码
                    sb.Append("<InventoryLocationCode>" + row["Location"].ToString() + "</InventoryLocationCode>");  //库位编码
                    sb.Append("<ReserveNumber>" + row["ReserveOrderNo"].ToString() + "</ReserveNumber>");  //SAP预留单号
                    sb.Append("<ReserveIrowno>" + row["ReserveItemNo"].ToString() + "</ReserveIrowno>");   //SAP预留行号
                    sb.Append("<MoveTypeCode>" + row["MovementType"].ToString() + "</MoveTypeCode>");   //移动类型 
                    sb.Append("<MaterialCode>" + row["MaterialCode"].ToString() + "</MaterialCode>");   //物料编码
                    sb.Append("<SO_NUMBER>" + row["SalesOrderNo"].ToString() + "</SO_NUMBER>");   //销售订单号 
                    sb.Append("<SO_IROWNO>" + row["SalesItemNo"].ToString() + "</SO_IROWNO>");   //销售订单行号  
                    sb.Append("<UNIT>" + row["Unit"].ToString() + "</UNIT>");   //单位 
                    sb.Append("<Quantity>" + row["Quantity"].ToString() + "</Quantity>");   //数量  
                    sb.Append("</clsEntityReceiveTask003>");
                }
                sb.Append(@"</_clsEntityReceiveTask003>
                               </ReceiveMES003>");
                MIIPostReturnFeedingOrderWMS.InputParams InputParams = new MIIPostReturnFeedingOrderWMS.InputParams();//接口参数
                // The complete XML text travels as the single `inputXML` parameter.
                InputParams.inputXML = sb.ToString();
                //实例化调用的接口
                MIIPostReturnFeedingOrderWMS.XacuteWSSoapClient XacuteWSSoapClient = new MIIPostReturnFeedingOrderWMS.XacuteWSSoapClient();
                // The credentials are the instance fields filled from the `LoginName` and
                // `Loginpwd` app settings. If a key is absent, its value is null.
                MIIPostReturnFeedingOrderWMS.Rowset Rowset = XacuteWSSoapClient.Xacute(loginname, loginpwd, InputParams);
                // The client is closed as soon as the reply is returned; the `Rowset` is read
                // afterwards.
                XacuteWSSoapClient.Close();

                // `Enumerable.Count` throws on a null `Row`, which would be reported through the
                // catch block.
                int count = Rowset.Row.Count();
                if (count > 0)
                {
                    // Only the first row decides the result and any further rows are ignored. For
                    // example, replies with flags "S" then "E" give OFLAG "S".
                    OFLAG = Rowset.Row[0].OFlag;
                    MESSG = Rowset.Row[0].Message;
                    EIPAS.eCommonLibrary.LogHelper.WriteLog("PostReturnFeedingOrderWMS", OFLAG + " " + MESSG);
                }
                else
                {
                    // An empty reply counts as failure and gets a fixed message.
                    OFLAG = "E";
                    MESSG = "未从MII获取数据。";
                    EIPAS.eCommonLibrary.LogHelper.WriteLog("PostReturnFeedingOrderWMS", OFLAG + " " + MESSG);
                }
            }
            catch (Exception ex)
            {
                OFLAG = "E";
                MESSG = ex.Message;
                // Only the exception message is logged here, without the flag prefix used on the
                // success path.
                EIPAS.eCommonLibrary.LogHelper.WriteLog("PostReturnFeedingOrderWMS", ex.Message);
            }
        }
        /// <summary>
        /// 退料单作废信息推送
        /// </summary>
        /// <param name="cBarCode">条码</param>
        /// <param name="OFLAG">执行状态   S:成功 E=失败</param>
        /// <param name="MESSG">异常信息</param>
        public void PostCancelReturnOrderNoWMS(string cBarCode, ref string OFLAG, ref string MESSG)
        {
            try
            {
                EIPAS.eDataAccess.SqlMESHelper sqlHelp = new EIPAS.eDataAccess.SqlMESHelper();
                MIIPostCancelReturnOrderNoWMS.InputParams InputParams = new MIIPostCancelReturnOrderNoWMS.InputParams();//接口参数
                // Only the barcode is sent; `PostCancelReturnOrderNo` sends an order number as
                // well.
                InputParams.Barcode = cBarCode;
                //实例化调用的接口
                MIIPostCancelReturnOrderNoWMS.XacuteWSSoapClient XacuteWSSoapClient = new MIIPostCancelReturnOrderNoWMS.XacuteWSSoapClient();
                MIIPostCancelReturnOrderNoWMS.Rowset Rowset = XacuteWSSoapClient.Xacute(loginname, loginpwd, InputParams);
                XacuteWSSoapClient.Close();

                int count = Rowset.Row.Count();
                if (count > 0)
                {
                    // This proxy names the reply fields `Flag` and `Mess`.
                    OFLAG = Rowset.Row[0].Flag;
                    MESSG = Rowset.Row[0].Mess;
                    // Each pass logs the same barcode, flag and message taken from row 0. A reply
                    // of three rows therefore writes three identical entries.
                    for (int i = 0; i < count; i++)
                    {
                        EIPAS.eCommonLibrary.LogHelper.WriteLog("204 MES-WMS 退料单作废信息推送", cBarCode + "-" + OFLAG + "-" + MESSG);
                    }
                }
                else
                {
                    OFLAG = "E";
                    MESSG = "未获取到MII返回数据！";
                    EIPAS.eCommonLibrary.LogHelper.WriteLog("204 MES-WMS 退料单作废信息推送", cBarCode + "-" + OFLAG + "-" + MESSG);
                }
            }
            catch (System.Exception ex)
            {
                OFLAG = "E";
                // The caller receives the stack trace inside MESSG as well as the message.
                MESSG = "MES执行异常，异常原因：" + ex.Message + " " + ex.StackTrace;
                EIPAS.eCommonLibrary.LogHelper.WriteLog("204 MES-WMS 退料单作废信息推送", cBarCode + "-" + OFLAG + "-" + MESSG);
            }
        }

        #region  备用方法 向mii推送数据

        /// <summary>
        /// 传入数据
        /// </summary>
        /// <param name="dtSend">传入数据</param>
        /// <param name="OFLAG">执行状态   S:成功 E=失败</param>
        /// <param name="MESSG">异常信息</param>
        public void PostReturnFeedingOrder(DataTable dtSend, ref string OFLAG, ref string MESSG)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                // This variant uses the root `GetReturnFeedingOrder`, and its element names match
                // the `DataTable` column names directly.
                sb.Append(@"<GetReturnFeedingOrder> 
                                <ReturnFeedingOrderList> ");
                // As in `PostReturnFeedingOrderWMS`, zero rows still send an empty list, and cells
                // are inserted through `ToString`.
                foreach (DataRow row in dtSend.Rows)
                {
                    sb.Append("<ReturnFeedingOrder> ");
                    sb.Append("      <ProductionOrderNo>" + row["ProductionOrderNo"].ToString() + "</ProductionOrderNo>");   //工单单号
                    sb.Append("      <SalesOrderNo>" + row["SalesOrderNo"].ToString() + "</SalesOrderNo>");   //销售订单号
                    sb.Append("      <SalesItemNo>" + row["SalesItemNo"].ToString() + "</SalesItemNo>");   //销售订单行号 
                    sb.Append("      <ReserveOrderNo>" + row["ReserveOrderNo"].ToString() + "</ReserveOrderNo>");//预留单号 
                    sb.Append("      <ReserveItemNo>" + row["ReserveItemNo"].ToString() + "</ReserveItemNo>");//预留行号 
                    sb.Append("      <Location>" + row["Location"].ToString() + "</Location>");//库位  
                    sb.Append("      <Plant>" + row["Plant"].ToString() + "</Plant>");//工厂 
                    sb.Append("      <MaterialCode>" + row["MaterialCode"].ToString() + "</MaterialCode>");//物料编码
                    sb.Append("      <Unit>" + row["Unit"].ToString() + "</Unit>");//单位
                    sb.Append("      <Quantity>" + row["Quantity"].ToString() + "</Quantity>");//数量
                    sb.Append("      <MovementType>" + row["MovementType"].ToString() + "</MovementType>");//移动类型
                    // `Barcode` keeps its own name here, and there is no empty work-order line
                    // element.
                    sb.Append("      <Barcode>" + row["Barcode"].ToString() + "</Barcode>");//条码
                    sb.Append("</ReturnFeedingOrder>");
                }
                sb.Append(@"           </ReturnFeedingOrderList>
                                </GetReturnFeedingOrder>");
                MIIPostReturnFeedingOrder.InputParams InputParams = new MIIPostReturnFeedingOrder.InputParams();//接口参数
                InputParams.inputXML = sb.ToString();
                //实例化调用的接口
                MIIPostReturnFeedingOrder.XacuteWSSoapClient XacuteWSSoapClient = new MIIPostReturnFeedingOrder.XacuteWSSoapClient();
                MIIPostReturnFeedingOrder.Rowset Rowset = XacuteWSSoapClient.Xacute(loginname, loginpwd, InputParams);
                XacuteWSSoapClient.Close();

                int count = Rowset.Row.Count();
                if (count > 0)
                {
                    // This proxy spells the flag field `Oflag`.
                    OFLAG = Rowset.Row[0].Oflag;
                    MESSG = Rowset.Row[0].Message;
                    EIPAS.eCommonLibrary.LogHelper.WriteLog("PostReturnFeedingOrder", OFLAG + " " + MESSG);
                }
                else
                {
                    OFLAG = "E";
                    MESSG = "未从MII获取到数据。";
                    EIPAS.eCommonLibrary.LogHelper.WriteLog("PostReturnFeedingOrder", OFLAG + " " + MESSG);
                }
            }
            catch (Exception ex)
            {
                OFLAG = "E";
                MESSG = ex.Message;
                EIPAS.eCommonLibrary.LogHelper.WriteLog("PostReturnFeedingOrder", ex.Message);
            }
        }
        /// <summary>
        /// 退料单作废信息推送
        /// </summary>
        /// <param name="MoCode">工单号</param>
        /// <param name="cBarCode">条码</param>
        /// <param name="OFLAG">执行状态   S:成功 E=失败</param>
        /// <param name="MASSG">异常信息</param>
        public void PostCancelReturnOrderNo(string MoCode, string cBarCode, ref string OFLAG, ref string MASSG)
        {
            try
            {
                EIPAS.eDataAccess.SqlMESHelper sqlHelp = new EIPAS.eDataAccess.SqlMESHelper();
                MIIPostCancelReturnOrderNo.InputParams InputParams = new MIIPostCancelReturnOrderNo.InputParams();//接口参数
                // This request carries both the work-order number and the barcode.
                InputParams.orderNo = MoCode;
                InputParams.barcode = cBarCode;
                //实例化调用的接口
                MIIPostCancelReturnOrderNo.XacuteWSSoapClient XacuteWSSoapClient = new MIIPostCancelReturnOrderNo.XacuteWSSoapClient();
                MIIPostCancelReturnOrderNo.Rowset Rowset = XacuteWSSoapClient.Xacute(loginname, loginpwd, InputParams);
                XacuteWSSoapClient.Close();

                int count = Rowset.Row.Count();
                if (count > 0)
                {
                    // Here the reply fields are named `OFLAG` and `MESSG`. The loop below again
                    // repeats the row-0 values `count` times.
                    OFLAG = Rowset.Row[0].OFLAG;
                    MASSG = Rowset.Row[0].MESSG;
                    for (int i = 0; i < count; i++)
                    {
                        EIPAS.eCommonLibrary.LogHelper.WriteLog("PostCancelReturnOrderNo", cBarCode + '-' + OFLAG + "-" + MASSG);
                    }
                }
                else
                {
                    OFLAG = "E";
                    MASSG = "未接受到MII返回数据！";
                    EIPAS.eCommonLibrary.LogHelper.WriteLog("PostCancelReturnOrderNo", cBarCode + '-' + OFLAG + "-" + MASSG);
                }
            }
            catch (System.Exception ex)
            {
                OFLAG = "E";
                MASSG = ex.Message;
                EIPAS.eCommonLibrary.LogHelper.WriteLog("PostCancelReturnOrderNo", cBarCode + '-' + OFLAG + "-" + MASSG);
                // Because the outputs are `ref`, the caller already sees "E" and the message when
                // the exception propagates. Callers must therefore catch it, unlike the other
                // three methods.
                throw;
            }
        }
        /// <summary>
        /// Both fields are read from configuration once per instance, at construction, and shared
        /// by every call on that instance.
        /// </summary>
        public string loginname = ConfigurationManager.AppSettings["LoginName"];
        public string loginpwd = ConfigurationManager.AppSettings["Loginpwd"];
        #endregion
    }
}
