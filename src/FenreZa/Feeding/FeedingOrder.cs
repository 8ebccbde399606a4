/*
 * Sends feeding orders, pick lists and production feeding lines to MII SOAP services as hand-built
 * XML, and records completed picking on MES pick lists. Each of the three posting methods builds
 * its XML row by row from a DataTable and sends it with the two configured credential fields
 * through a generated Xacute client. Each copies OFLAG and MESSG from the first returned row into
 * its ref parameters. Inside the try, a failed call is reported rather than thrown: an empty
 * result or an exception sets flag "E" with a message, and every outcome is logged under the first
 * row's key. ReceivePickListCompleted works in the other direction: it validates the code and
 * status, decides whether the code is a paint list or a DepotPicking record, checks the current
 * DepotPickState, and updates the state only when the status is "4".
 */
using EIPAS.eCommonLibrary;
using EIPAS.eDataAccess;
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Security;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting;
using System.Text;
using FenreZa.MIIPostFeedingOrder;
using EIPAS.MES.Access;

namespace FenreZa.Feeding
{
    /// <summary>
    /// Holds no state beyond the two credential fields, which every MII call on the instance
    /// shares.
    /// </summary>
    public class FeedingOrder
    {

        /// <summary>
        /// Read from app settings once, when the instance is created, and passed as the first
        /// argument to every Xacute call. A missing key yields null.
        /// </summary>
        public string loginname = System.Configuration.ConfigurationManager.AppSettings["LoginName"];//账户

        /// <summary>
        /// Read the same way as loginname and passed as the second argument to every Xacute call.
        /// </summary>
        public string loginpwd = System.Configuration.ConfigurationManager.AppSettings["Loginpwd"];//密码

        /// <summary>
        /// dtSend must contain every column read in the loop below, or the indexer throws; that
        /// exception is caught and reported as "E".
        /// </summary>
        public void PostFeedingOrder(DataTable dtSend, ref string OFLAG, ref string MESSG)
        {

            // The log key is read from the first row before the try, so an empty table throws
            // straight to the caller instead of being reported through OFLAG.
            string tid = dtSend.Rows[0]["OrderNo"].ToString();

            try
            {
                StringBuilder strTemp = new StringBuilder();
                strTemp.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                // The spaces and line breaks inside these literals fall between elements, so they
                // only affect layout, not the values MII reads.
                strTemp.Append("<GetFeedingOrder> \r\n" +
                                "                                <FeedingOrderList> ");
                // Each table row becomes one FeedingOrder element, in table order.
                foreach (DataRow dr in dtSend.Rows)
                {

                    strTemp.Append("<FeedingOrder> ");
                    // SecurityElement.Escape turns <, >, &, " and ' into entities so a value
                    // cannot break the XML structure. A DBNull column converts to an empty string
                    // and becomes an empty element.
                    strTemp.Append("      <OrderNo>" + SecurityElement.Escape(dr["OrderNo"].ToString()) + "</OrderNo>");
                    strTemp.Append("      <ItemNo>" + SecurityElement.Escape(dr["ItemNo"].ToString()) + "</ItemNo>");
                    strTemp.Append("      <ProductionOrderNo>" + SecurityElement.Escape(dr["ProductionOrderNo"].ToString()) + "</ProductionOrderNo>");
                    strTemp.Append("      <ReserveOrderNo>" + SecurityElement.Escape(dr["ReserveOrderNo"].ToString()) + "</ReserveOrderNo>");
                    strTemp.Append("      <ReserveItemNo>" + SecurityElement.Escape(dr["ReserveItemNo"].ToString()) + "</ReserveItemNo>");
                    strTemp.Append("      <SalesOrderNo>" + SecurityElement.Escape(dr["SalesOrderNo"].ToString()) + "</SalesOrderNo>");
                    strTemp.Append("      <SalesItemNo>" + SecurityElement.Escape(dr["SalesItemNo"].ToString()) + "</SalesItemNo>");
                    strTemp.Append("      <MovementType>" + SecurityElement.Escape(dr["MovementType"].ToString()) + "</MovementType>");
                    strTemp.Append("      <Location>" + SecurityElement.Escape(dr["Location"].ToString()) + "</Location>");
                    strTemp.Append("      <Plant>" + SecurityElement.Escape(dr["Plant"].ToString()) + "</Plant>");
                    strTemp.Append("      <MaterialCode>" + SecurityElement.Escape(dr["MaterialCode"].ToString()) + "</MaterialCode>");
                    strTemp.Append("      <Unit>" + SecurityElement.Escape(dr["Unit"].ToString()) + "</Unit>");
                    strTemp.Append("      <Quantity>" + SecurityElement.Escape(dr["Quantity"].ToString()) + "</Quantity>");
                    strTemp.Append("      <WorkOrderNo>" + SecurityElement.Escape(dr["WorkOrderNo"].ToString()) + "</WorkOrderNo>");
                    strTemp.Append("      <OperationPoint>" + SecurityElement.Escape(dr["OperationPoint"].ToString()) + "</OperationPoint>");
                    strTemp.Append("      <Picker>" + SecurityElement.Escape(dr["Picker"].ToString()) + "</Picker>");
                    strTemp.Append("      <LockFlag>" + SecurityElement.Escape(dr["LockFlag"].ToString()) + "</LockFlag>");
                    strTemp.Append("</FeedingOrder>");
                }
                strTemp.Append("           </FeedingOrderList>\r\n" +
                                "                                </GetFeedingOrder>");
                
                // InputParams, XacuteWSSoapClient and Rowset here resolve to the
                // MIIPostFeedingOrder service types imported at the top; the whole document
                // travels in the single inputXML field.
                InputParams model = new InputParams();
                model.inputXML = strTemp.ToString();
                XacuteWSSoapClient c = new XacuteWSSoapClient();
                Rowset row = c.Xacute(loginname, loginpwd, model);
                c.Close();

                // Only the number of returned rows is used to tell an answer from no answer.
                int totalCount = row.Row.Count();
                if (totalCount > 0)
                {
                    // Only the first returned row's flag and message reach the caller, even when
                    // MII returns several rows.
                    OFLAG = row.Row[0].OFLAG;
                    MESSG = row.Row[0].MESSG;
                    for (int i = 0; i < totalCount; i++)
                    {
                        EIPAS.eCommonLibrary.LogHelper.WriteLog("PostFeedingOrder", tid + "-LK-" + OFLAG + "-" + MESSG);
                    }
                }
                else
                {
                    // An empty rowset is treated as an error, with the message "no return data
                    // received from MII".
                    OFLAG = "E";
                    MESSG = "未接受到MII返回数据！";
                    EIPAS.eCommonLibrary.LogHelper.WriteLog("PostFeedingOrder", tid + "-LK-" + OFLAG + "-" + MESSG);
                }
          
            }
            catch (Exception e)
            {
                // The exception text is appended to a fixed "MES interface failed, reason:"
                // prefix, so the caller sees the cause without a stack trace.
                OFLAG = "E";
                MESSG = "MES接口失败，失败原因：" + e.Message;
                EIPAS.eCommonLibrary.LogHelper.WriteLog("PostFeedingOrder", tid + "-LK-" + OFLAG + "-" + MESSG);
            }
        }

        #region 更新调用MII完结状态至DepotPicking和DepotPickingItem
        /// <summary>
        /// 传递具体领料单信息至MII
        /// </summary>
        /// <param name="dtSend"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        public void PostFeedingOrderPK(DataTable dtSend, ref string OFLAG, ref string MESSG)
        {

            // Keyed by Bill_Number rather than OrderNo. The read sits outside the try, so an empty
            // table throws to the caller here as well.
            string tid = dtSend.Rows[0]["Bill_Number"].ToString();

            try
            {
                StringBuilder strTemp = new StringBuilder();
                strTemp.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                // Unlike PostFeedingOrder, the row elements sit directly under the root with no
                // inner list wrapper, and the element names mirror the source column names.
                strTemp.Append("<_clsEntityPickList> ");
                foreach (DataRow dr in dtSend.Rows)
                {

                    strTemp.Append("<clsEntityReceiveMESPick> ");
                    strTemp.Append("      <Bill_Number>" + SecurityElement.Escape(dr["Bill_Number"].ToString()) + "</Bill_Number>");
                    strTemp.Append("      <Bill_Irowno>" + SecurityElement.Escape(dr["Bill_Irowno"].ToString()) + "</Bill_Irowno>");
                    strTemp.Append("      <WorkCenter>" + SecurityElement.Escape(dr["WorkCenter"].ToString()) + "</WorkCenter>");
                    strTemp.Append("      <MO_NumberMES>" + SecurityElement.Escape(dr["MO_NumberMES"].ToString()) + "</MO_NumberMES>");
                    strTemp.Append("      <MO_CODEMES>" + SecurityElement.Escape(dr["MO_CODEMES"].ToString()) + "</MO_CODEMES>");
                    strTemp.Append("      <ReserveNumber>" + SecurityElement.Escape(dr["ReserveNumber"].ToString()) + "</ReserveNumber>");
                    strTemp.Append("      <ReserveIrowno>" + SecurityElement.Escape(dr["ReserveIrowno"].ToString()) + "</ReserveIrowno>");
                    strTemp.Append("      <SO_NUMBER>" + SecurityElement.Escape(dr["SO_NUMBER"].ToString()) + "</SO_NUMBER>");
                    strTemp.Append("      <SO_IROWNO>" + SecurityElement.Escape(dr["SO_IROWNO"].ToString()) + "</SO_IROWNO>");
                    strTemp.Append("      <MoveTypeCode>" + SecurityElement.Escape(dr["MoveTypeCode"].ToString()) + "</MoveTypeCode>");
                    strTemp.Append("      <InventoryLocationCode>" + SecurityElement.Escape(dr["InventoryLocationCode"].ToString()) + "</InventoryLocationCode>");
                    strTemp.Append("      <FactoryCode>" + SecurityElement.Escape(dr["FactoryCode"].ToString()) + "</FactoryCode>");
                    strTemp.Append("      <MaterialCode>" + SecurityElement.Escape(dr["MaterialCode"].ToString()) + "</MaterialCode>");
                    strTemp.Append("      <UNIT>" + SecurityElement.Escape(dr["UNIT"].ToString()) + "</UNIT>");
                    strTemp.Append("      <CreateMan>" + SecurityElement.Escape(dr["CreateMan"].ToString()) + "</CreateMan>");
                    strTemp.Append("      <CreateDate>" + SecurityElement.Escape(dr["CreateDate"].ToString()) + "</CreateDate>");
                    strTemp.Append("      <PickMan>" + SecurityElement.Escape(dr["PickMan"].ToString()) + "</PickMan>");
                    strTemp.Append("      <BillType>" + SecurityElement.Escape(dr["BillType"].ToString()) + "</BillType>");
                    strTemp.Append("      <IsContainLK>" + SecurityElement.Escape(dr["IsContainLK"].ToString()) + "</IsContainLK>");
                    strTemp.Append("      <Quantity>" + SecurityElement.Escape(dr["Quantity"].ToString()) + "</Quantity>");
                    strTemp.Append("      <IsLockStock>" + SecurityElement.Escape(dr["IsLockStock"].ToString()) + "</IsLockStock>");
                    // Each row closes its own clsEntityReceiveMESPick element before the next
                    // begins.
                    strTemp.Append("</clsEntityReceiveMESPick>");
                }
                strTemp.Append("           </_clsEntityPickList>");

                // Fully qualified because the imported MIIPostFeedingOrder namespace declares
                // types with the same names.
                FenreZa.MIIReceiveMESPickInfo.InputParams model = new FenreZa.MIIReceiveMESPickInfo.InputParams();
                model.inputXML = strTemp.ToString();

                FenreZa.MIIReceiveMESPickInfo.XacuteWSSoapClient c = new FenreZa.MIIReceiveMESPickInfo.XacuteWSSoapClient();
                FenreZa.MIIReceiveMESPickInfo.Rowset row = c.Xacute(loginname, loginpwd, model);
                c.Close();

                int totalCount = row.Row.Count();
                if (totalCount > 0)
                {
                    OFLAG = row.Row[0].OFLAG;
                    MESSG = row.Row[0].MESSG;
                    for (int i = 0; i < totalCount; i++)
                    {
                        // Uses the same "PostFeedingOrder" log category as the first method; the
                        // "-PK-" marker, versus "-LK-", tells the two sources apart in the log.
                        EIPAS.eCommonLibrary.LogHelper.WriteLog("PostFeedingOrder", tid + "-PK-" + OFLAG + "-" + MESSG);
                    }
                }
                else
                {
                    OFLAG = "E";
                    MESSG = "未接受到MII返回数据！";
                    EIPAS.eCommonLibrary.LogHelper.WriteLog("PostFeedingOrder", tid + "-PK-" + OFLAG + "-" + MESSG);
                }
            }
            catch (Exception e)
            {
                OFLAG = "E";
                MESSG = "MES接口失败，失败原因：" + e.Message;
                EIPAS.eCommonLibrary.LogHelper.WriteLog("PostFeedingOrder", tid + "-PK-" + OFLAG + "-" + MESSG);
            }
        }
        #endregion

        #region 生产投料、退料、副产品入库接口（MES调用）
        /// <summary>
        /// 生产投料、退料接口
        /// 传递至MII后，调用MII接口更新数据，更新成功后MII创建物料凭证
        /// </summary>
        /// <param name="MoCode">为MO单号</param>
        /// <param name="GUID">为投料领料单号集合拼接成的一个数，用于投料后返回</param>
        /// <param name="dt">为MO单对应的物料行集合</param>
        /// <param name="Oflag"></param>
        /// <param name="Messg"></param>
        public void ProductionFeeding(string MoCode, string GUID, DataTable dt, ref string Oflag, ref string Messg, ref string MBLNR, ref string MJAHR)
        {
            SqlMESHelper db = new SqlMESHelper();

            // tid and type come from the first row and are used only in log lines. Both reads are
            // outside the try, so an empty table throws to the caller.
            string tid = dt.Rows[0]["PickBackCode"].ToString();
            string type = dt.Rows[0]["cType"].ToString();
            try
            {
                StringBuilder strTemp = new StringBuilder();
                strTemp.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                strTemp.Append("<T_FEED> ");
                foreach (DataRow dr in dt.Rows)
                {

                    strTemp.Append("<item> ");
                    // ZLLDH is always sent empty, whatever the row holds.
                    strTemp.Append("      <ZLLDH></ZLLDH>");
                    // Maps MES columns to the element names the service expects, for example
                    // MoResCode to RSNUM, MoResSeq to RSPOS, cInvCode to MATNR and Qty to BDMNG.
                    strTemp.Append("      <RSNUM>" + SecurityElement.Escape(dr["MoResCode"].ToString()) + "</RSNUM>");
                    strTemp.Append("      <RSPOS>" + SecurityElement.Escape(dr["MoResSeq"].ToString()) + "</RSPOS>");
                    strTemp.Append("      <MATNR>" + SecurityElement.Escape(dr["cInvCode"].ToString()) + "</MATNR>");
                    strTemp.Append("      <BDMNG>" + SecurityElement.Escape(dr["Qty"].ToString()) + "</BDMNG>");
                    strTemp.Append("      <MEINS>" + SecurityElement.Escape(dr["Unit"].ToString()) + "</MEINS>");
                    strTemp.Append("      <WERKS>" + SecurityElement.Escape(dr["InvWERKS"].ToString()) + "</WERKS>");
                    strTemp.Append("      <LGORT>" + SecurityElement.Escape(dr["InvWhCode"].ToString()) + "</LGORT>");
                    strTemp.Append("      <SOBKZ>" + SecurityElement.Escape(dr["SOBKZ"].ToString()) + "</SOBKZ>");
                    strTemp.Append("      <BWART>" + SecurityElement.Escape(dr["MobileType"].ToString()) + "</BWART>");
                    strTemp.Append("</item>");
                }
                strTemp.Append("           </T_FEED>");
                FenreZa.MIIProductionFeeding.InputParams model = new FenreZa.MIIProductionFeeding.InputParams();
                // The item list goes in inputFeedList, while GUID and MoCode travel as separate
                // input fields outside the XML.
                model.inputFeedList = strTemp.ToString();
                model.inputGUID = GUID;
                model.inputOrder = MoCode;
                FenreZa.MIIProductionFeeding.XacuteWSSoapClient c = new FenreZa.MIIProductionFeeding.XacuteWSSoapClient();
                FenreZa.MIIProductionFeeding.Rowset row = c.Xacute(loginname, loginpwd, model);
                c.Close();

                int totalCount = row.Row.Count();
                if (totalCount > 0)
                {
                    Oflag = row.Row[0].OFLAG;
                    Messg = row.Row[0].MESSG;
                    // The material document number and year come from the first returned row's
                    // MatDoc and DocYear. On an empty result or an exception, MBLNR and MJAHR are
                    // not assigned and keep the caller's values.
                    MBLNR = row.Row[0].MatDoc;
                    MJAHR = row.Row[0].DocYear;
                    // The log line joins the pick code, MO code, row type, flag and message with
                    // hyphens.
                    EIPAS.eCommonLibrary.LogHelper.WriteLog("047 EWMS-SAP 生产投料、退料、副产品入库接口（MES调用）", tid + "-" + MoCode + "-" + type + "-" + Oflag + "-" + Messg);
                }
                else
                {
                    // As in the other senders, an empty rowset is reported as "E".
                    Oflag = "E";
                    Messg = "未接受到MII返回数据！";
                    EIPAS.eCommonLibrary.LogHelper.WriteLog("047 EWMS-SAP 生产投料、退料、副产品入库接口（MES调用）", tid + "-" + MoCode + "-" + type + "-" + Oflag + "-" + Messg);
                }
            }
            catch (Exception e)
            {
                Oflag = "E";
                Messg = "MES接口失败，失败原因：" + e.Message;
                EIPAS.eCommonLibrary.LogHelper.WriteLog("047 EWMS-SAP 生产投料、退料、副产品入库接口（MES调用）", tid + "-" + MoCode + "-" + type + "-" + Oflag + "-" + Messg);
            }
        }
        #endregion

        #region 173 WMS-MES 配料完成信息接收
        /// <summary>
        /// 传递具体领料单信息至MES，MES更新DepotPicking，更新成功后将DepotPicking状态修改为
        /// </summary>
        /// <param name="DepotPickcode"></param>
        /// <param name="statu"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        public void ReceivePickListCompleted(string DepotPickcode, string statu, ref string OFLAG, ref string MESSG)
        {
            // Every exit below sets OFLAG and MESSG before returning, except when statu is not
            // "4", which leaves them as the caller passed them.
            string SQL, DPCode;
            string type, DepotPickPaintState;

            int intState;
            try
            {
                SqlMESHelper sqlhelper;
                DataRow dr;

                SQL = "";
                DPCode = "";
                // The type defaults to "油漆清单" (paint list). Only a DP-prefixed code with a
                // matching DepotPicking row replaces it, so every other code is looked up in
                // T_PaintVoucher.
                type = "油漆清单";
                DepotPickPaintState = "";
                intState = 0;
                
                // A null or empty code is rejected before any database access.
                if (DepotPickcode == null || DepotPickcode.Length <= 0)
                {
                    OFLAG = "E";
                    MESSG = "MII未传递任何领料单信息至MES！";
                    LogHelper.WriteLog("173 WMS-MES 配料完成信息接收", DepotPickcode + "-" + OFLAG + "-" + MESSG);
                    return;
                }

                // A null or empty status is rejected the same way, before any database access.
                if (statu == null || statu.Length <= 0)
                {
                    OFLAG = "E";
                    MESSG = "MII未传递领料单状态信息至MES！";
                    LogHelper.WriteLog("173 WMS-MES 配料完成信息接收", DepotPickcode + "-" + OFLAG + "-" + MESSG);
                    return;
                }

                // Doubling single quotes lets the code sit inside the SQL string literals below;
                // every query uses safeCode, not the raw parameter.
                string safeCode = DepotPickcode.Replace("'", "''");

                sqlhelper = new SqlMESHelper();

                // Only the exact prefixes "dp" and "DP" are checked, so a code starting "Dp" stays
                // a paint list.
                if (DepotPickcode.Substring(0,2) == "dp" || DepotPickcode.Substring(0, 2) == "DP")
                {
                    SQL = "SELECT TOP 1 PrintName from DepotPicking With(nolock) where depotPickingCode = '" + safeCode + "'";
                    dr = sqlhelper.GetDataRow(SQL, "DepotPicking");
                    if(dr != null)
                    {
                        // PrintName decides which branch below runs, so its exact text matters:
                        // for example, "钣金标准型产品定额领料单" selects the sheet-metal check.
                        type = dr["PrintName"].ToString();
                    }
                }

                if(type == "油漆清单")
                {
                    SQL = " select top 1 DepotPickState FROM  T_PaintVoucher with(nolock) where PaintCode = '" + safeCode + "' ";
                    DepotPickPaintState = sqlhelper.GetFiedValue(SQL);
                    // An empty result maps to 0, but the next condition rejects an empty result
                    // anyway. Example: a state of "2" becomes 2 and passes; "3" or higher is
                    // rejected.
                    intState = DepotPickPaintState == "" ? 0 : Convert.ToInt32(DepotPickPaintState.Trim());
                    // A paint list must already exist in T_PaintVoucher and be below state 3
                    // before it can be marked complete.
                    if(DepotPickPaintState == "" || intState >= 3)
                    {
                        OFLAG = "E";
                        MESSG = "领料单" + DepotPickcode + "为油漆清单，领料单状态不符，不允许修改状态为配盘已完成!";
                        LogHelper.WriteLog("173 WMS-MES 配料完成信息接收", DepotPickcode + "-" + OFLAG + "-" + MESSG);
                        return;
                    }
                }
                else
                {
                    // All non-paint types check DepotPickState in DepotPicking, with the same
                    // limit of below 3.
                    SQL = " select top 1 DepotPickState from DepotPicking with(nolock) where  DepotPickingCode = '" + safeCode + "'";
                    DepotPickPaintState = sqlhelper.GetFiedValue(SQL);
                    intState = Convert.ToInt32(DepotPickPaintState.Trim());
                    if (DepotPickPaintState == null || intState >= 3)
                    {
                        OFLAG = "E";
                        MESSG = "领料单" + DepotPickcode + "状态不符，不允许修改状态为配盘已完成!";
                        LogHelper.WriteLog("173 WMS-MES 配料完成信息接收", DepotPickcode + "-" + OFLAG + "-" + MESSG);
                        return;
                    }
                }
                


                // Only status "4" triggers an update. Any other status falls through every branch
                // with no change.
                if (type == "油漆清单" && statu == "4")
                {
                    // A paint list moves to state 5. ReadyTime is computed by dbo.GetWorkTime from
                    // CreateDate to now, SetOutTime is stamped now, and PushTime is reset to 0.
                    SQL = "update T_PaintVoucher set DepotPickState = 5 ,ReadyTime = dbo.GetWorkTime(CreateDate,GETDATE()), SetOutTime = getdate(),PushTime=0 where  PaintCode = '" + safeCode + "'";
                    DPCode = sqlhelper.ExecuteSql(SQL);
                    // ExecuteSql's return text is compared with "操作成功!" (operation succeeded). Any
                    // other text is treated as an error description and copied into MESSG.
                    if(DPCode != "操作成功!")
                    {
                        OFLAG = "E";
                        MESSG = "MES修改油漆清单配料完成信息出错，错误原因：" + DPCode;
                        LogHelper.WriteLog("173 WMS-MES 配料完成信息接收", DepotPickcode + "-" + OFLAG + "-" + MESSG);
                        return;
                    }
                    else
                    {
                        OFLAG = "S";
                        MESSG = "MES修改油漆清单配料完成信息成功！";
                        LogHelper.WriteLog("173 WMS-MES 配料完成信息接收", DepotPickcode + "-" + OFLAG + "-" + MESSG);
                        return;
                    }
                }
                else if(type == "钣金标准型产品定额领料单" && statu == "4")
                {
                    //对未过账领料单进行校验
                    SQL = "SELECT COUNT(*) as CountNum  FROM DepotPickingItem dpi  INNER JOIN DepotPicking dp ON dp.LogGroup = dpi.LogGroup AND dp.DepotPickingCode = dpi.DepotPickingCode WHERE dpi.DepotPickingCode='" + safeCode + "' AND dpi.Qty != isnull(dpi.Quantity,0)  AND ( dpi.InvWhCode!= 'B003' OR  isnull(dp.identifying,0) = 2 ) ";
                    // Counts lines whose Qty differs from Quantity (null counted as 0) and that
                    // are either outside warehouse B003 or belong to a header whose identifying is
                    // 2. Example: Qty 10 with Quantity null in B003 counts only when identifying
                    // is 2.
                    dr = sqlhelper.GetDataRow(SQL, "DepotPickingItem");
                    if (dr != null)
                    {
                        // Any unposted line blocks completion; a null row skips the check and lets
                        // the update proceed.
                        intState = int.Parse(dr["CountNum"].ToString());
                        if (intState > 0)
                        {
                            OFLAG = "E";
                            MESSG = "领料单" + DepotPickcode + "为钣金标准型产品定额领料单，还有" + intState + "行料未过账，，不允许修改状态为配盘已完成";
                            LogHelper.WriteLog("173 WMS-MES 配料完成信息接收", DepotPickcode + "-" + OFLAG + "-" + MESSG);
                            return;
                        }
                    }


                    // This type goes to state 4, not 5, and touches no push fields, unlike the
                    // other two update branches.
                    SQL = "update DepotPicking set ReadyTime = dbo.GetWorkTime(CreatDate,GETDATE()), SetOutTime =getdate(),DepotPickState = 4  where DepotPickingCode = '" + safeCode + "'";
                    DPCode = sqlhelper.ExecuteSql(SQL);
                    if (DPCode != "操作成功!")
                    {
                        OFLAG = "E";
                        MESSG = "MES修改钣金标准型产品配料完成信息出错，错误原因：" + DPCode;
                        LogHelper.WriteLog("173 WMS-MES 配料完成信息接收", DepotPickcode + "-" + OFLAG + "-" + MESSG);
                        return;
                    }
                    else
                    {
                        OFLAG = "S";
                        MESSG = "MES修改钣金标准型产品配料完成信息接收成功！";
                        LogHelper.WriteLog("173 WMS-MES 配料完成信息接收", DepotPickcode + "-" + OFLAG + "-" + MESSG);
                        return;
                    }
                }
                else if(statu == "4")
                {
                    // Every other list type with status "4" moves to state 5, stamps pushMaDate
                    // now and resets DPushTime to 0.
                    SQL = "update DepotPicking set ReadyTime = dbo.GetWorkTime(CreatDate,GETDATE()), SetOutTime =getdate(),DepotPickState = 5 , pushMaDate =getdate(),DPushTime = 0 where DepotPickingCode = '" + safeCode + "'";
                    DPCode = sqlhelper.ExecuteSql(SQL);
                    if (DPCode != "操作成功!")
                    {
                        OFLAG = "E";
                        MESSG = "MES修改非标领料单配料完成信息出错，错误原因：" + DPCode;
                        LogHelper.WriteLog("173 WMS-MES 配料完成信息接收", DepotPickcode + "-" + OFLAG + "-" + MESSG);
                        return;
                    }
                    else
                    {
                        OFLAG = "S";
                        MESSG = "MES接收非标领料单配料完成信息成功！";
                        LogHelper.WriteLog("173 WMS-MES 配料完成信息接收", DepotPickcode + "-" + OFLAG + "-" + MESSG);
                        return;
                    }
                }
            }
            catch(Exception ex)
            {
                OFLAG = "E";
                // Unlike the sender methods, this message includes the stack trace as well as the
                // exception text.
                MESSG = "MES执行异常，异常原因：" + ex.Message + " " + ex.StackTrace;
                LogHelper.WriteLog("173 WMS-MES 配料完成信息接收", DepotPickcode + "-" + OFLAG + "-" + MESSG);
                return;
            }
        }
        #endregion
    }
}
