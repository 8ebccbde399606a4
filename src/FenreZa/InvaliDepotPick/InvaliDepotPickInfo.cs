/*
 * Voids picking documents and paint lists, and sends cost-center picking tasks, reporting each
 * outcome through OFLAG ("S" or "E") and MESSG. For most codes the first two letters choose the
 * path: "DP"/"dp" goes to the DepotPicking table and "PA"/"pa" goes to T_PaintVoucher. Any other
 * prefix is rejected as an unknown type. Some methods change the database directly through
 * SqlMESHelper, with values escaped by SqlText and placed in quoted literals. Others forward the
 * request to a remote Xacute SOAP service using loginname and loginpwd, and take the flag and
 * message from the first returned row. Every method writes its result through LogHelper.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using EIPAS.eCommonLibrary;
using EIPAS.eDataAccess;

namespace FenreZa.InvaliDepotPick
{
    public class InvaliDepotPickInfo
    {
        /// <summary>
        /// Each instance reads these from the LoginName and Loginpwd app settings when it is
        /// created. Every Xacute call in this class passes them as the service credentials.
        /// </summary>
        public string loginname = System.Configuration.ConfigurationManager.AppSettings["LoginName"];
        public string loginpwd = System.Configuration.ConfigurationManager.AppSettings["Loginpwd"];

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal; for example
        /// O'Neil becomes O''Neil. A null value becomes an empty string, so the query still parses.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 立库领料单作废
        /// </summary>
        /// <param name="DepotPickingCode">领料单号</param>
        /// <param name="OFLAG">输出状态</param>
        /// <param name="MESSG">输出信息</param>
        /// <param name="InvalidLogo">作废标记</param>
        public void ReceiveInvaliDepotPickInfo(string DepotPickingCode,string InvalidLogo, ref string OFLAG, ref string MESSG)
        {
            // Logs the request before any check, so even a call that fails early leaves an entry
            // with the code and the flag it was sent with.
            LogHelper.WriteLog("领料单作废", "立库发起" + DepotPickingCode + "  " + InvalidLogo);
            try
            {
                SqlMESHelper SQLhelper = new SqlMESHelper(); //初始化数据库连接

                string SQL = "";
                string Result = "";
                // Each comparison is case-sensitive, so only "DP" and "dp" match and "Dp" falls to
                // the unknown-type branch. A code shorter than two characters makes Substring
                // throw, and the catch below turns that into an E result.
                if (DepotPickingCode.Substring(0, 2) == "DP" || DepotPickingCode.Substring(0, 2) == "dp")
                {
                    // The existence check is limited to LogGroup 'LK', so a DP code stored under
                    // another group is reported as not found.
                    SQL = "SELECT  1  FROM DepotPicking AS dp WHERE dp.DepotPickingCode='" + SqlText(DepotPickingCode) + "' and LogGroup='LK'";//检查数据库中是否存在此领料单号
                    DataRow row = SQLhelper.GetDataRow(SQL, "DepotPicking");
                    if (row != null)
                    {
                        // Voids the document by setting DepotPickState to '3', storing the
                        // caller's flag, the current time and a fixed deleter name. It uses the
                        // same LK filter as the check, so only the row set just found is changed.
                        SQL = "UPDATE DepotPicking SET InvalidLogo = '" + SqlText(InvalidLogo) + "',DepotPickState='3',DelDate=getdate(),DelPsn='立库作废' where DepotPickingCode='" + SqlText(DepotPickingCode) + "' and LogGroup='LK'";
                        Result = SQLhelper.ExecuteSql(SQL);
                        // ExecuteSql reports its outcome as text. Only this exact success text
                        // counts as success; any other text is returned to the caller as the
                        // message.
                        if (Result == "操作成功!")
                        {
                            OFLAG = "S";
                            MESSG = "操作成功!";
                        }
                        else
                        {
                            OFLAG = "E";
                            MESSG = Result;
                        }
                    }
                    else
                    {
                        OFLAG = "E";
                        MESSG = "mes中不存在领料单：【" + DepotPickingCode + "】！";
                    }
                }
                else if (DepotPickingCode.Substring(0, 2) == "PA" || DepotPickingCode.Substring(0, 2) == "pa")
                {
                    // Paint lists are keyed by PaintCode in T_PaintVoucher. The table name passed
                    // to GetDataRow is the same one used in the DP branch.
                    SQL = "SELECT  1  FROM T_PaintVoucher AS dp WHERE dp.PaintCode='" + SqlText(DepotPickingCode) + "'";//检查数据库中是否存在此领料单号
                    DataRow row = SQLhelper.GetDataRow(SQL, "DepotPicking");
                    if (row != null)
                    {
                        //判断是否有发料，有发料不准作废
                        SQL = @"SELECT * FROM MO_BOM mb WHERE mb.GUID IN (SELECT bomguid FROM T_PaintVoucherdtl tpv WHERE tpv.PaintCode='" + SqlText(DepotPickingCode) + "') AND  ISNULL(mb.FeedingQty,0)!=0";
                        DataTable dt = SQLhelper.GetDataTable(SQL);
                        // Logs and returns at once, so the shared log line at the end of the try
                        // is skipped for this path.
                        if (dt.Rows.Count > 0)
                        {
                            OFLAG = "E";
                            MESSG = "油漆清单【" + DepotPickingCode + "】已有发料记录，无法作废！";
                            LogHelper.WriteLog("领料单作废", "立库发起" + DepotPickingCode + "-" + OFLAG + "-" + MESSG);
                            return;
                        }

                        //判断是否有报工，有报工不准提交作废
                        SQL = @"SELECT * FROM T_PaintVoucherdtl tpv WHERE tpv.PaintCode='" + SqlText(DepotPickingCode) + "' AND ISNULL(tpv.IssQty,0)!=0";
                        DataTable dt1 = SQLhelper.GetDataTable(SQL);
                        if (dt1.Rows.Count > 0)
                        {
                            OFLAG = "E";
                            MESSG = "油漆清单【" + DepotPickingCode + "】已有报工记录，无法作废！";
                            LogHelper.WriteLog("领料单作废", "立库发起" + DepotPickingCode + "-" + OFLAG + "-" + MESSG);
                            return;
                        }
                        // PaintState '3' marks the paint list void. Unlike the DP branch, no
                        // delete time or deleter is recorded here.
                        SQL = "UPDATE T_PaintVoucher SET InvalidLogo = '" + SqlText(InvalidLogo) + "',PaintState='3' where PaintCode='" + SqlText(DepotPickingCode) + "'";
                        Result = SQLhelper.ExecuteSql(SQL);
                        if (Result == "操作成功!")
                        {
                            OFLAG = "S";
                            MESSG = "操作成功!";
                        }
                        else
                        {
                            OFLAG = "E";
                            MESSG = Result;
                        }
                    }
                    else
                    {
                        OFLAG = "E";
                        MESSG = "mes中不存在油漆清单：【" + DepotPickingCode + "】！";
                    }
                }
                else
                {
                    OFLAG = "E";
                    MESSG = "未知的单据类型，无法作废";
                }
                // Written once for every path that did not already return and log.
                LogHelper.WriteLog("领料单作废", "立库发起" + DepotPickingCode + "-" + OFLAG + "-" + MESSG);
            }
            catch (Exception ex)
            {
                // Any exception, such as a database error or a code too short for Substring, ends
                // as an E result carrying the exception text.
                OFLAG = "E";
                MESSG = "mes执行异常，异常原因：" + ex.Message;
                LogHelper.WriteLog("领料单作废", "立库发起" + DepotPickingCode + "-" + OFLAG + "-" + MESSG);
            }
            
        }

        //MES发起领料单作废
        public void ReceiveInvaliDepotPickInfoByMes(string DepotPickingCode, ref string OFLAG, ref string MESSG)
        {
            // Prefix routing matches the warehouse-side method. DP codes are handed to a remote
            // cancel service instead of the local table, while PA codes go through the same two
            // guards against the local database.
            try
            {
                SqlMESHelper SQLhelper = new SqlMESHelper();
                if (DepotPickingCode.Substring(0,2)== "DP" || DepotPickingCode.Substring(0, 2) == "dp")
                {
                    // The picking code is sent as DeliveryOrderNo, and the remote side performs
                    // the cancellation.
                    MIIPostCancelDeliveryOrderNo.InputParams xmlParam = new MIIPostCancelDeliveryOrderNo.InputParams();
                    xmlParam.DeliveryOrderNo = DepotPickingCode;
                    MIIPostCancelDeliveryOrderNo.XacuteWSSoapClient client = new MIIPostCancelDeliveryOrderNo.XacuteWSSoapClient();
                    // The call is synchronous, and the client is closed before the result is read;
                    // the returned Rowset is a plain object, so reading it still works.
                    MIIPostCancelDeliveryOrderNo.Rowset result = client.Xacute(loginname, loginpwd, xmlParam);
                    client.Close();
                    // Only row 0 supplies OFLAG and MESSG. The loop logs that same pair once per
                    // returned row, so three rows give three identical log entries.
                    int n = result.Row.Count();
                    if (n > 0)
                    {
                        OFLAG = result.Row[0].OFlag;
                        MESSG = result.Row[0].Message;
                        for (int i = 0; i < n; i++)
                        {
                            LogHelper.WriteLog("领料单作废", "MES发起，LK" + DepotPickingCode + "-" + OFLAG + "-" + MESSG);
                        }
                    }
                    else
                    {
                        OFLAG = "E";
                        MESSG = "未接受到MII返回数据！";
                        LogHelper.WriteLog("领料单作废", "MES发起，LK" + DepotPickingCode + "-" + OFLAG + "-" + MESSG);
                    }
                    // Returns here so the shared log line at the end of the try is not written a
                    // second time for DP codes.
                    return;
                }
                else if (DepotPickingCode.Substring(0, 2) == "PA" || DepotPickingCode.Substring(0, 2) == "pa")
                {
                    // PA codes repeat the warehouse-side checks: the list must exist, then it must
                    // have no feeding quantity and no issued quantity.
                    string SQL = "SELECT  1  FROM T_PaintVoucher AS dp WHERE dp.PaintCode='" + SqlText(DepotPickingCode) + "'";//检查数据库中是否存在此领料单号
                    DataRow row = SQLhelper.GetDataRow(SQL, "DepotPicking");
                    if (row !=null )
                    {
                        //判断是否有发料，有发料不准作废
                        SQL = @"SELECT * FROM MO_BOM mb WHERE mb.GUID IN (SELECT bomguid FROM T_PaintVoucherdtl tpv WHERE tpv.PaintCode='"+ SqlText(DepotPickingCode) + "') AND  ISNULL(mb.FeedingQty,0)!=0";
                        DataTable dt=SQLhelper.GetDataTable(SQL);
                        if (dt.Rows.Count>0)
                        {
                            OFLAG = "E";
                            MESSG = "油漆清单【" + DepotPickingCode + "】已有发料记录，无法作废！";
                            LogHelper.WriteLog("领料单作废", "MES发起，LK" + DepotPickingCode + "-" + OFLAG + "-" + MESSG);
                            return;
                        }

                        //判断是否有报工，有报工不准提交作废

                        SQL = @"SELECT * FROM T_PaintVoucherdtl tpv WHERE tpv.PaintCode='" + SqlText(DepotPickingCode) + "' AND ISNULL(tpv.IssQty,0)!=0";
                        DataTable dt1 = SQLhelper.GetDataTable(SQL);
                        if (dt1.Rows.Count > 0)
                        {
                            OFLAG = "E";
                            MESSG = "油漆清单【" + DepotPickingCode + "】已有报工记录，无法作废！";
                            LogHelper.WriteLog("领料单作废", "MES发起，LK" + DepotPickingCode + "-" + OFLAG + "-" + MESSG);
                            return;
                        }
                    }
                    else
                    {
                        OFLAG = "E";
                        MESSG = "mes中不存在油漆清单：【"+DepotPickingCode+"】！";
                    }
                }
                else
                {
                    OFLAG = "E";
                    MESSG = "未知的单据类型，无法作废";
                }
                // Logs the outcome of the PA and unknown-type paths that did not return early.
                LogHelper.WriteLog("领料单作废", "MES发起，LK" + DepotPickingCode + "-" + OFLAG + "-" + MESSG);
            }
            catch (Exception ex)
            {
                OFLAG = "E";
                MESSG = "mes执行异常，异常原因：" + ex.Message;
                LogHelper.WriteLog("领料单作废", "MES发起，LK" + DepotPickingCode + "-" + OFLAG + "-" + MESSG);
            }
            
        }

        //MES发起领料单作废
        public void ReceiveInvaliDepotPickInfoByMesPK(string DepotPickingCode, ref string OFLAG, ref string MESSG)
        {
            try
            {
                
                // Sends the code as Bill_Number to a separate service, with no prefix check or
                // database lookup. That service's result fields are named OFLAG and MESSG rather
                // than OFlag and Message.
                FenreZa.MIIReceiveMESDelPickInfo.InputParams inputParams = new MIIReceiveMESDelPickInfo.InputParams();
                inputParams.Bill_Number = DepotPickingCode;
                MIIReceiveMESDelPickInfo.XacuteWSSoapClient client = new MIIReceiveMESDelPickInfo.XacuteWSSoapClient();
                FenreZa.MIIReceiveMESDelPickInfo.Rowset result = client.Xacute(loginname, loginpwd, inputParams);
                client.Close();
                // An empty Rowset is treated as a failure with a fixed message. Otherwise row 0
                // decides, and its pair is logged once per returned row.
                int n = result.Row.Count();
                if (n > 0)
                {
                    OFLAG = result.Row[0].OFLAG;
                    MESSG = result.Row[0].MESSG;

                    for (int i = 0; i < n; i++)
                    {
                        LogHelper.WriteLog("领料单作废", "MES发起，PK" + DepotPickingCode + "-" + OFLAG + "-" + MESSG);
                    }
                }
                else
                {
                    OFLAG = "E";
                    MESSG = "未接受到MII返回数据！";
                    LogHelper.WriteLog("领料单作废", "MES发起，PK" + DepotPickingCode + "-" + OFLAG + "-" + MESSG);
                }
            }
            catch (Exception ex)
            {
                OFLAG = "E";
                MESSG = "mes执行异常，异常原因：" + ex.Message;
                LogHelper.WriteLog("领料单作废", "立库发起" + DepotPickingCode + "-" + OFLAG + "-" + MESSG);
            }

        }

        /// <summary>
        /// 成本中心领料单作废
        /// </summary>
        /// <param name="OrderNo">订单编号</param>
        /// <param name="CkFlag">工号</param>
        /// <param name="OFLAG">输出代码</param>
        /// <param name="MESSG">输出原因</param>
        public void ReceiveInvalidCostcenterPickInfo(string OrderNo, string CkFlag, ref string OFLAG, ref string MESSG)
        {
            // Logs the MESSG value the caller passed in, before any work is done.
            LogHelper.WriteLog("成本中心领料单作废", MESSG);
            try
            {
                SqlMESHelper SQLhelper = new SqlMESHelper();
                string Result = "";
                string SQL = "";
                string Name = "";
                string state = "";

                // Looks the document up by code alone, with no prefix or LogGroup filter.
                SQL = "SELECT * FROM DepotPicking as dp WHERE dp.DepotPickingCode = '"+SqlText(OrderNo)+"' ";
                DataRow pickRow = SQLhelper.GetDataRow(SQL, "OrderNO");
                if (pickRow == null)
                {
                    OFLAG = "E";
                    MESSG = "mes不存在成本中心领料单：【"+OrderNo+"】!";
                    LogHelper.WriteLog("成本中心领料单作废", MESSG);
                    return;
                }

                // '3' is the void state written by this class's updates, so a second void of the
                // same document is refused here.
                state = pickRow["DepotPickState"].ToString();
                if (state.Equals("3"))
                {
                    OFLAG = "E";
                    MESSG = "当前单据【"+OrderNo+"】已作废，请勿重复作废!";
                    LogHelper.WriteLog("成本中心领料单作废", MESSG);
                    return;
                }
                
                // Only rows whose PrintName equals the fixed picking-form text are treated as
                // cost-center picking orders. Any other type is refused, and its actual PrintName
                // is shown. The checks run in a fixed order: existence, then not already void,
                // then type, then update.
                Name = pickRow["PrintName"].ToString();
                if (!Name.Equals("领料单"))
                {
                    OFLAG = "E";
                    MESSG = "当前单据【" + OrderNo + "】不为成本中心领料单，为【" + Name + "】";
                    LogHelper.WriteLog("成本中心领料单作废", MESSG);
                    return;
                }


                // Records CkFlag as the deleter and sets InvalidLogo to a fixed 'Y', whatever flag
                // other callers use.
                SQL = "UPDATE DepotPicking SET DepotPickState ='3',DelPsn = '"+SqlText(CkFlag)+"',DelDate = getDate(),InvalidLogo = 'Y' where DepotPickingCode = '" + SqlText(OrderNo) + "'";
                Result = SQLhelper.ExecuteSql(SQL);

                if (Result != "操作成功!")
                {
                    OFLAG = "E";
                    MESSG = Result;
                    LogHelper.WriteLog("成本中心领料单作废", MESSG);
                    return;
                }
                
                // On success only OFLAG is set. MESSG keeps the caller's value, and that value is
                // what gets logged.
                OFLAG = "S";
                LogHelper.WriteLog("成本中心领料单作废", MESSG);
            }
            catch (Exception ex)
            {
                OFLAG = "E";
                MESSG = "mes执行异常，异常原因：" + ex.Message;
                LogHelper.WriteLog("成本中心领料单作废", MESSG);
            }
        }

        public void PostCenterPickingTask(DataTable dtSend, ref string OFLAG, ref string MESSG)
        {
            // Takes the first row's OrderNo before the try so the catch can use it as the log key.
            // The method assumes every row belongs to one order.
            var orderNo = dtSend.Rows[0]["OrderNo"].ToString();
            try
            {
                // Builds one XML document with a clsEntityReceiveTask105 element per row of
                // dtSend, wrapped in _clsEntityReceiveTask105. Values are appended as text exactly
                // as ToString yields them.
                StringBuilder InXmlStr = new StringBuilder();
                InXmlStr.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                InXmlStr.Append(@"<ReceiveMES105> 
                                  <_clsEntityReceiveTask105>");
                foreach (DataRow dr in dtSend.Rows)
                {
                    InXmlStr.Append("<clsEntityReceiveTask105>");
                    InXmlStr.Append("   <Bill_Number>" + dr["OrderNo"].ToString() + "</Bill_Number>");
                    InXmlStr.Append("   <Bill_Irowno>" + dr["ItemNo"].ToString() + "</Bill_Irowno>");
                    // Several column names differ from the element names: CODE becomes PickType,
                    // MovementReason becomes MoveReasonCode, and further down Plant becomes
                    // FactoryCode and InteralOrderNo becomes MO_CODEMES.
                    InXmlStr.Append("   <PickType>" + dr["CODE"] + "</PickType>");
                    InXmlStr.Append("   <MoveTypeCode>" + dr["MoveTypeCode"] + "</MoveTypeCode>");
                    InXmlStr.Append("   <MoveReasonCode>" + dr["MovementReason"] + "</MoveReasonCode>");
                    InXmlStr.Append("   <CostCenter>" + dr["CostCenter"].ToString() + "</CostCenter>");
                    // This element is always sent empty; the internal order goes in MO_CODEMES
                    // instead.
                    InXmlStr.Append("   <InternalOrderCode></InternalOrderCode>");
                    InXmlStr.Append("   <FactoryCode>" + dr["Plant"].ToString() + "</FactoryCode>");
                    InXmlStr.Append("   <InventoryLocationCode>" + dr["Location"].ToString() + "</InventoryLocationCode>");
                    InXmlStr.Append("   <MaterialCode>" + dr["MaterialCode"].ToString() + "</MaterialCode>");
                    InXmlStr.Append("   <Quantity>" + dr["Quantity"].ToString() + "</Quantity>");
                    InXmlStr.Append("   <UNIT>" + dr["UNIT"].ToString() + "</UNIT>");
                    InXmlStr.Append("   <CreateMan>" + dr["DepotPickPSN"].ToString() + "</CreateMan>");
                    InXmlStr.Append("   <MO_CODEMES>" + dr["InteralOrderNo"].ToString() + "</MO_CODEMES>");
                    InXmlStr.Append("</clsEntityReceiveTask105>");

                }
                InXmlStr.Append(@"   </_clsEntityReceiveTask105>
                               </ReceiveMES105>");
                FenreZa.MIIPostCostCenterPickingTask.InputParams XmlParam = new MIIPostCostCenterPickingTask.InputParams();
                XmlParam.inputXML = InXmlStr.ToString();

                MIIPostCostCenterPickingTask.XacuteWSSoapClient client = new MIIPostCostCenterPickingTask.XacuteWSSoapClient();
                // Posts the XML as a single inputXML string, and the first returned row supplies
                // the flag and message.
                MIIPostCostCenterPickingTask.Rowset result = client.Xacute(loginname, loginpwd, XmlParam);
                client.Close();
                int n = result.Row.Count();
                if (n > 0)
                {
                    OFLAG = result.Row[0].OFlag;
                    MESSG = result.Row[0].Message;
                    for (int i = 0; i < n; i++)
                    {
                        LogHelper.WriteLog("PostCenterPickingTask", orderNo + "-PK-" + OFLAG + "-" + MESSG);
                    }
                }
                else
                {
                    OFLAG = "E";
                    MESSG = "未接收到MII的返回数据！";
                    LogHelper.WriteLog("PostCenterPickingTask", orderNo + "-PK-" + OFLAG + "-" + MESSG);
                }
            }
            catch (Exception ex)
            {
                OFLAG = "E";
                // Exceptions become an E result whose message holds only ex.Message.
                MESSG = "MES接口失败，失败原因：" + ex.Message;
                LogHelper.WriteLog("PostCenterPickingTask", orderNo + "-PK-" + OFLAG + "-" + MESSG);
            }
        }
    }
}
