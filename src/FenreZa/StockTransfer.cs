/*
 * Sends stock transfer orders out as XML through SOAP Xacute calls, and records transfer
 * completions coming back into the MES database. The two Post methods follow one pattern: build an
 * XML document with one element per DataTable row, escaping every value with
 * SecurityElement.Escape, call the matching client with the configured credentials, and copy the
 * first returned row's flag and message into the ref outputs, logging under the first row's order
 * number. ReceiveStockTransferInfo instead checks each completion against StockTransfer_Detail,
 * queues an insert and a quantity update for each valid item, and runs the whole batch in one
 * ExecMSTCComplexSQL call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Configuration;
using System.Globalization;
using System.Security;
using EIPAS.eDataAccess;
using FenreZa.Models;
using EIPAS.eCommonLibrary;

namespace FenreZa
{
    public class StockTransfer
    {
        /// <summary>
        /// Credentials from the LoginName and Loginpwd app settings, read per instance and passed
        /// to every Xacute call; a missing key yields null.
        /// </summary>
        public string loginname = ConfigurationManager.AppSettings["LoginName"];
        public string loginpwd = ConfigurationManager.AppSettings["Loginpwd"];

        /// <summary>
        /// 作废
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        public void PostDumpingList(DataTable dt, ref string OFLAG, ref string MESSG)
        {

            // Taken from the first row before the try so every log line can carry it; an empty
            // table throws here and the exception goes to the caller rather than setting OFLAG.
            var orderNo = dt.Rows[0]["OrderNo"].ToString();
            try
            {
                StringBuilder strRead = new StringBuilder();
                strRead.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                strRead.Append("<ReceiveMES109>\r\n" +
                                   "                                  <_clsEntityReceiveTask109>");
                // One clsEntityReceiveTask109 element per row, with columns renamed on the way,
                // e.g. DstPlant becomes Factory_In and SrcPlant becomes Factory_Out; a column
                // missing from the table throws ArgumentException, which the catch turns into an
                // "E" result.
                foreach (DataRow row in dt.Rows)
                {
                    strRead.Append("<clsEntityReceiveTask109>");
                    // SecurityElement.Escape turns &, <, >, double quote and apostrophe into
                    // entities, so a value such as A&B is sent as A&amp;B and cannot alter the
                    // element structure.
                    strRead.Append("   <Bill_Number>" + SecurityElement.Escape(row["OrderNo"].ToString()) + "</Bill_Number>");
                    strRead.Append("   <Bill_Irowno>" + SecurityElement.Escape(row["ItemNo"].ToString()) + "</Bill_Irowno>");
                    strRead.Append("   <MoveTypeCode>" + SecurityElement.Escape(row["MovementType"].ToString()) + "</MoveTypeCode>");
                    strRead.Append("   <Factory_In>" + SecurityElement.Escape(row["DstPlant"].ToString()) + "</Factory_In> ");
                    strRead.Append("   <InventoryLocation_In>" + SecurityElement.Escape(row["DstLocation"].ToString()) + "</InventoryLocation_In>");
                    strRead.Append("   <Factory_Out>" + SecurityElement.Escape(row["SrcPlant"].ToString()) + "</Factory_Out>");
                    strRead.Append("   <InventoryLocation_Out>" + SecurityElement.Escape(row["SrcLocation"].ToString()) + "</InventoryLocation_Out> ");
                    strRead.Append("   <SO_NUMBER>" + SecurityElement.Escape(row["SalesOrderNo"].ToString()) + "</SO_NUMBER>");
                    strRead.Append("   <SO_IROWNO>" + SecurityElement.Escape(row["SalesItemNo"].ToString()) + "</SO_IROWNO>");
                    strRead.Append("   <MaterialCode>" + SecurityElement.Escape(row["MaterialCode"].ToString()) + "</MaterialCode>");
                    strRead.Append("   <Quantity>" + SecurityElement.Escape(row["Quantity"].ToString()) + "</Quantity>");
                    strRead.Append("   <UNIT>" + SecurityElement.Escape(row["Unit"].ToString()) + "</UNIT>");
                    strRead.Append("</clsEntityReceiveTask109>");
                }
                strRead.Append("  </_clsEntityReceiveTask109>\r\n" +
                               "                               </ReceiveMES109>");

                MIIPostDumpingList.InputParams xInput = new MIIPostDumpingList.InputParams();
                xInput.inputXML = strRead.ToString();
                MIIPostDumpingList.XacuteWSSoapClient client = new MIIPostDumpingList.XacuteWSSoapClient();
                MIIPostDumpingList.Rowset MIIAPDPL = client.Xacute(loginname, loginpwd, xInput);
                client.Close();

                // Only the first row is used; this client names its fields OFlag and Message, and
                // the log line tags them with -PK-.
                int count = MIIAPDPL.Row.Count();
                if (count > 0)
                {
                    OFLAG = MIIAPDPL.Row[0].OFlag;
                    MESSG = MIIAPDPL.Row[0].Message;
                    LogHelper.WriteLog("PostDumpingList", orderNo + "-PK-" + OFLAG + "-"+MESSG);
                }
                else
                {
                    // No returned rows is reported as "E" with a fixed message and logged in the
                    // same format as a normal reply.
                    OFLAG = "E";
                    MESSG = "未接受到MII返回数据！";
                    LogHelper.WriteLog("PostDumpingList", orderNo+"-PK-" + OFLAG + "-" + MESSG);
                }
            }
            catch (Exception ex)
            {
                // Covers failures from building the XML, the Xacute call, Close and the row count;
                // the exception text is appended to a fixed prefix.
                OFLAG = "E";
                MESSG = "MES接口失败，失败原因：" + ex.Message;
                LogHelper.WriteLog("PostDumpingList", orderNo + "-" + OFLAG + "-" + MESSG);
                return;
            }
        }

        /// <summary>
        /// 库存转储单信息下发
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        public void PostOtherTransferOrder(DataTable dt, ref string OFLAG, ref string MESSG)
        {
            // Same precondition as PostDumpingList: the table needs at least one row, or the
            // exception escapes before the try.
            var orderNo = dt.Rows[0]["OrderNo"].ToString();
            try
            {
                StringBuilder strRead = new StringBuilder();
                strRead.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                strRead.Append("<GetOtherTransferOrder> \r\n" +
                                   "                                <OtherTransferOrderList> ");
                // Each column is copied under an element of the same name, including Batch and
                // Barcode, which must exist as columns; a DBNull cell becomes an empty element
                // because DBNull.ToString returns an empty string.
                foreach (DataRow row in dt.Rows)
                {
                    strRead.Append("<OtherTransferOrder> ");
                    strRead.Append("      <OrderNo>" + SecurityElement.Escape(row["OrderNo"].ToString()) + "</OrderNo>");
                    strRead.Append("      <ItemNo>" + SecurityElement.Escape(row["ItemNo"].ToString()) + "</ItemNo>");
                    strRead.Append("      <MovementType>" + SecurityElement.Escape(row["MovementType"].ToString()) + "</MovementType>");
                    strRead.Append("      <MovementReason>" + SecurityElement.Escape(row["MovementReason"].ToString()) + "</MovementReason>");
                    strRead.Append("      <SalesOrderNo>" + SecurityElement.Escape(row["SalesOrderNo"].ToString()) + "</SalesOrderNo>");
                    strRead.Append("      <SalesItemNo>" + SecurityElement.Escape(row["SalesItemNo"].ToString()) + "</SalesItemNo>");
                    strRead.Append("      <SrcLocation>" + SecurityElement.Escape(row["SrcLocation"].ToString()) + "</SrcLocation>");
                    strRead.Append("      <SrcPlant>" + SecurityElement.Escape(row["SrcPlant"].ToString()) + "</SrcPlant>");
                    strRead.Append("      <DstLocation>" + SecurityElement.Escape(row["DstLocation"].ToString()) + "</DstLocation>");
                    strRead.Append("      <DstPlant>" + SecurityElement.Escape(row["DstPlant"].ToString()) + "</DstPlant>");
                    strRead.Append("      <MaterialCode>" + SecurityElement.Escape(row["MaterialCode"].ToString()) + "</MaterialCode>");
                    strRead.Append("      <Unit>" + SecurityElement.Escape(row["Unit"].ToString()) + "</Unit>");
                    strRead.Append("      <Quantity>" + SecurityElement.Escape(row["Quantity"].ToString()) + "</Quantity>");
                    strRead.Append("      <Batch>" + SecurityElement.Escape(row["Batch"].ToString()) + "</Batch>");
                    strRead.Append("      <Barcode>" + SecurityElement.Escape(row["Barcode"].ToString()) + "</Barcode>");
                    strRead.Append("</OtherTransferOrder>"); 
                }
                strRead.Append("           </OtherTransferOrderList>\r\n" +
                               "                                </GetOtherTransferOrder>");

                MIIPostOtherTransferOrder.InputParams xInput = new MIIPostOtherTransferOrder.InputParams();
                xInput.inputXML = strRead.ToString();
                MIIPostOtherTransferOrder.XacuteWSSoapClient client = new MIIPostOtherTransferOrder.XacuteWSSoapClient();
                MIIPostOtherTransferOrder.Rowset MIIAPDPL = client.Xacute(loginname, loginpwd, xInput);
                client.Close();

                // The first row's Oflag and Messg become the outputs; further rows are ignored.
                int count = MIIAPDPL.Row.Count();
                if (count > 0)
                {
                    OFLAG = MIIAPDPL.Row[0].Oflag;
                    MESSG = MIIAPDPL.Row[0].Messg;
                    LogHelper.WriteLog("PostOtherTransferOrder", orderNo+"-" + OFLAG + "-" + MESSG);
                }
                else
                {
                    // An empty reply is reported as "E" with a fixed message and logged under the
                    // order number.
                    OFLAG = "E";
                    MESSG = "未接受到MII返回数据！";
                    LogHelper.WriteLog("PostOtherTransferOrder", orderNo + "-" + OFLAG + "-" + MESSG);
                }
            }
            catch (Exception ex)
            {
                OFLAG = "E";
                MESSG = "MES接口失败，失败原因：" + ex.Message;
                LogHelper.WriteLog("PostOtherTransferOrder", orderNo + "-" + OFLAG + "-" + MESSG);
                return;
            }
        }

        /// <summary>
        /// 接收转储完成信息
        /// </summary>
        /// <param name="dumpClass"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        public void ReceiveStockTransferInfo(StockTransferClass[] dumpClass, ref string OFLAG, ref string MESSG)
        {

            // strErrors keeps only the latest per-item error and serves as a marker that some item
            // was skipped, while MESSG accumulates every per-item message; sqlArr collects
            // statements so they run together after the loop.
            string strSql = "";
            string strErrors = "";
            string result = "";
            List<string> sqlArr = new List<string>();
            SqlMESHelper sqlMESHelper = new SqlMESHelper();
            try
            {
                // A null array is rejected below. An empty array is not rejected here and reaches
                // ExecMSTCComplexSQL with no statements.
                if (dumpClass != null)
                {
                    for (int i = 0; i < dumpClass.Length; i++)
                    {
                        string dumpNo = dumpClass[i].DumpNo;
                        string dumpItem = dumpClass[i].DumpItem;
                        string matCode = dumpClass[i].MaterialCode;
                        string guid = dumpClass[i].GUID;
                        string tQuantity = dumpClass[i].Quantity;
                        // Existence check on the detail line identified by transfer code and
                        // transfer item.
                        strSql = "SELECT * FROM [dbo].[StockTransfer_Detail] WHERE TransferCode=" + SqlHelper.SqlQ(dumpNo) + " AND TransferItem=" + SqlHelper.SqlQ(dumpItem);
                        DataTable rsTemp = sqlMESHelper.GetDataTable(strSql);

                        // A missing detail line is appended to MESSG, logged and skipped, with no
                        // statements queued for it, so the other items can still be written.
                        if (rsTemp.Rows.Count < 1)
                        {
                            strErrors = "未找到转储单【" + dumpNo + "】，行项目【" + dumpItem + "】，物料【" + matCode + "】的数据。";
                            MESSG += strErrors;
                            LogHelper.WriteLog("StockTransfer", strErrors);
                            continue;
                        }
                        else
                        {
                            decimal qtyValue;
                            // Parsed with NumberStyles.Number and the invariant culture, so
                            // "1,234.5" gives 1234.5, while a value such as "12 kg" fails and the
                            // item is skipped like a missing line.
                            if (!decimal.TryParse(tQuantity, NumberStyles.Number, CultureInfo.InvariantCulture, out qtyValue))
                            {
                                strErrors = "转储单【" + dumpNo + "】，行项目【" + dumpItem + "】的数量【" + tQuantity + "】无效。";
                                MESSG += strErrors;
                                LogHelper.WriteLog("StockTransfer", strErrors);
                                continue;
                            }
                            // Records the completion with a fresh NEWID() key, stores the incoming
                            // GUID in OnlyLogo, and keeps the quantity as the original string.
                            strSql = "INSERT INTO [dbo].[StockTransfer_Inputdetil]\r\n" +
                                "([GUID],[TransferCode],[TransferItem],[cInvCode],[OnlyLogo],[Quantity]) VALUES\r\n"
                            + "(NEWID()," + SqlHelper.SqlQ(dumpNo) + "," + SqlHelper.SqlQ(dumpItem) + "," + SqlHelper.SqlQ(matCode) + "," + SqlHelper.SqlQ(guid) + "," + SqlHelper.SqlQ(tQuantity) + ")";
                            sqlArr.Add(strSql);
                            // Adds the parsed quantity to the stored one, treating NULL as 0; the
                            // invariant format keeps a dot as the decimal separator in the SQL
                            // text. For example, a stored 5 plus an incoming "2.5" gives 7.5. Each
                            // valid item queues exactly these two statements, the insert before
                            // the update.
                            strSql = "UPDATE StockTransfer_Detail SET Quantity =isnull(Quantity,0)+" + qtyValue.ToString(CultureInfo.InvariantCulture) + " WHERE TransferCode=" + SqlHelper.SqlQ(dumpNo) + " AND TransferItem=" + SqlHelper.SqlQ(dumpItem);
                            sqlArr.Add(strSql);
                            LogHelper.WriteLog("StockTransfer", " 转储单【" + dumpNo + "】，行项目【" + dumpItem + "】，物料【" + matCode + "】,数量【" + tQuantity + "】");
                        }
                    }
                    // Every queued statement goes through one call, and its returned text is
                    // compared with the helper's success string.
                    result = sqlMESHelper.ExecMSTCComplexSQL(sqlArr);
                    if (result != "操作成功!")
                    {
                        // A failed batch sets "E" and appends the helper's text after any per-item
                        // messages.
                        OFLAG = "E";
                        MESSG += result;
                        LogHelper.WriteLog("SysBD_ROUTE", "3执行异常时发生异常，异常原因：" + result);
                    }
                    else if (strErrors != "")
                    {
                        // The batch succeeded but at least one item was skipped: the flag is "E"
                        // and MESSG keeps the accumulated per-item messages, while the valid items
                        // are already written.
                        OFLAG = "E";
                    }
                    else
                    {
                        // Only when every item was valid and the batch succeeded is the flag "S",
                        // and MESSG is replaced by the success text.
                        OFLAG = "S";
                        MESSG = result;
                    }
                }
                else
                {
                    // Null input; result is still empty at this point, so the log line carries no
                    // reason text.
                    LogHelper.WriteLog("StockTransfer", "2执行时发生异常，异常原因：" + result);
                    OFLAG = "E";
                    MESSG = "未获取到转储完成信息";
                }
            }
            catch (Exception ex)
            {
                // Any exception replaces MESSG outright, dropping per-item messages gathered
                // before it.
                LogHelper.WriteLog("StockTransfer", "1执行时发生异常，异常原因：" + ex.Message);
                OFLAG = "E";
                MESSG = "执行时发生异常，异常原因：" + ex.Message;
            }
        }
    }
}
