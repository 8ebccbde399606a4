/*
 * Serves SCADA with MES data in two ways. Query methods run SQL through SqlMESHelper and return
 * the table as a UTF-16 XML string in Send. Order methods push one order's data to a MIISCADA web
 * service through Xacute. Query methods report S or E, while the order methods pass on S or W from
 * the service and turn any other flag into E. The only shared state is the login name and password
 * read from AppSettings when the object is created, which both service calls send. Every method
 * catches exceptions instead of throwing.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Web;
using System.Configuration;
using System.IO;
using System.Data;
using EIPAS.eCommonLibrary;
using FenreZa.MIISCADAOrderProcess;

namespace FenreZa.SCADA
{
    public class ProductionPlan
    {
        /// <summary>
        /// This is read at construction; a missing LoginName key leaves it null, and Xacute then
        /// receives null.
        /// </summary>
        public string loginname = ConfigurationManager.AppSettings["LoginName"];
        /// <summary>
        /// This is the password sent with every Xacute call from this instance.
        /// </summary>
        public string loginpwd = ConfigurationManager.AppSettings["Loginpwd"];

        /// <summary>
        /// 发送工作中心效率查询接口
        /// </summary>
        public void SendWorkCenterEfficiency(string EfficiencyDate, ref string OFLOG, ref string MASSG, ref string Send)
        {
            // These are declared outside try so finally can close them, and they stay null on the
            // early not-found return.
            System.IO.MemoryStream myStream = null;
            System.Xml.XmlTextWriter xmltextwrite = null;
            try
            {
                string SqlString = "";

                EIPAS.eDataAccess.SqlMESHelper oFileHelper = new EIPAS.eDataAccess.SqlMESHelper();
                // A null date becomes an empty string before quote doubling; the value is spliced
                // into the SQL three times.
                EfficiencyDate = (EfficiencyDate ?? "").Replace("'", "''");
                // Inner part A lists each JJ work center, skipping codes 0000, 9999, empty and
                // state 7, with that day's SumHour from v_BD_MacCalendarS, or 0 when there is no
                // calendar row. Part B sums the reported quantity per center for the day.
                // Efficiency is hours over quantity as DECIMAL(8,2), and zero or missing quantity
                // gives NULL and then 0. Example: 16 hours over 40 pieces gives 0.40. Alias B
                // names MO_DemandPlan inside A and the report totals outside; the scopes are
                // separate.
                SqlString = "SELECT A.cSAPWcCode AS WorkCenter,ISNULL(CONVERT(DECIMAL(8,2),(A.SumHour/NULLIF(B.RptQty,0))),0) AS Efficiency FROM (\r\n"
                          + "SELECT A.cSAPWcCode,ISNULL(C.SumHour,0) AS SumHour,ISNULL(C.cCalDate,'" + EfficiencyDate + "') AS cCalDate FROM MO_WorkOrder AS A\r\n"
                          + "LEFT JOIN MO_DemandPlan AS B\r\n"
                          + "ON B.MoCode = A.MoCode AND B.OpSeq = A.OpSeq\r\n"
                          + "LEFT JOIN v_BD_MacCalendarS AS C\r\n"
                          + "ON C.SAPWcCode = A.cSAPWcCode AND DATEDIFF(D,C.cCalDate,'" + EfficiencyDate + "')=0\r\n"
                          + "WHERE A.cType='JJ' AND A.cSAPWcCode<>'0000' AND A.cSAPWcCode<>'9999' AND A.cSAPWcCode<>'' AND A.cState<>7\r\n"
                          + "GROUP BY A.cSAPWcCode,C.SumHour,C.cCalDate) AS A\r\n"
                          + "LEFT JOIN\r\n"
                          + "(SELECT cSAPWcCode,ISNULL(SUM(RptQty),0) AS RptQty FROM MO_ReportOrder\r\n"
                          + " WHERE DATEDIFF(D,dRptTime,'" + EfficiencyDate + "')=0\r\n"
                          + " GROUP BY cSAPWcCode) AS B\r\n"
                          + "ON B.cSAPWcCode = A.cSAPWcCode";
                DataTable dt = oFileHelper.GetDataTable(SqlString, "WorkCenterEfficiency");
                // On this path Send is not assigned, so it keeps the caller's value.
                if (dt.Rows.Count == 0)
                {
                    OFLOG = "E";
                    MASSG = "未找到数据";
                    return;
                }
                
                // The XML is written to memory in UTF-16, then rewound, read and decoded with the
                // matching UnicodeEncoding.
                myStream = new System.IO.MemoryStream();
                xmltextwrite = new System.Xml.XmlTextWriter(myStream, Encoding.Unicode);
                dt.WriteXml(xmltextwrite);
                int iLen = (int)myStream.Length;
                byte[] b = new byte[iLen];
                myStream.Seek(0, System.IO.SeekOrigin.Begin);
                myStream.Read(b, 0, iLen);

                //传递xml字符串对象
                System.Text.UnicodeEncoding cds = new System.Text.UnicodeEncoding();
                Send = cds.GetString(b).Trim();

                OFLOG = "S";
                MASSG = "";
            }
            catch (Exception ex)
            {
                // Send keeps whatever it held before the failure.
                OFLOG = "E";
                MASSG = "MES执行失败，失败原因：" + ex.Message;
                return;
            }
            finally
            {
                // The writer is closed first, then the stream it wraps; on early returns nothing
                // was created.
                if (xmltextwrite != null)
                {
                    xmltextwrite.Close();
                    myStream.Close();
                    myStream.Dispose();
                }
            }
        }

        /// <summary>
        /// 发送昨日订单状态信息接口
        /// </summary>
        public void SendYesterdayOrderInfo(string OrderDate, ref string OFLOG, ref string MASSG, ref string Send)
        {
            System.IO.MemoryStream myStream = null;
            System.Xml.XmlTextWriter xmltextwrite = null;
            try
            {
                string SqlString = "";

                EIPAS.eDataAccess.SqlMESHelper oFileHelper = new EIPAS.eDataAccess.SqlMESHelper();
                // A null date becomes an empty string before quote doubling.
                OrderDate = (OrderDate ?? "").Replace("'", "''");
                // There are four blocks, one per dispatcher (Y02, M01, M02, M03), each under its
                // own label. GoalQty counts JJ orders whose EndDate falls on the given day.
                // FinishQty counts those whose EndDate is on or after dETime, the latest dETime of
                // the order's JJ work orders, or DueDate when all dETime values are null. Example:
                // 12 orders ending that day, 9 at or after dETime, gives 12 and 9. Each side is an
                // ungrouped COUNT returning one row, so each FULL JOIN yields one row.
                SqlString = "SELECT A.OrderType,A.GoalQty,B.FinishQty FROM \r\n"
                          + "(SELECT '油缸' AS OrderType, COUNT(*) AS GoalQty FROM MO_HEAD AS mh\r\n"
                          + "INNER JOIN (SELECT MoCode,ISNULL(MAX(dETime),DueDate) AS dETime FROM MO_WorkOrder WHERE cType='JJ'\r\n"
                          + "           GROUP BY MoCode,DueDate) AS mw\r\n"
                          + "ON mw.MoCode = mh.MoCode\r\n"
                          + "WHERE mh.[Type]='JJ' AND mh.DispatcherUser='Y02'\r\n"
                          + "AND DATEDIFF(DD,EndDate,'" + OrderDate + "')=0\r\n"
                          + ") AS A \r\n"
                          + "FULL JOIN\r\n"
                          + "(SELECT '油缸' AS OrderType, COUNT(*) AS FinishQty FROM MO_HEAD AS mh\r\n"
                          + "INNER JOIN (SELECT MoCode,ISNULL(MAX(dETime),DueDate) AS dETime FROM MO_WorkOrder WHERE cType='JJ'\r\n"
                          + "           GROUP BY MoCode,DueDate) AS mw\r\n"
                          + "ON mw.MoCode = mh.MoCode\r\n"
                          + "WHERE mh.[Type]='JJ' AND mh.EndDate>=mw.dETime AND mh.DispatcherUser='Y02'\r\n"
                          + "AND DATEDIFF(DD,EndDate,'" + OrderDate + "')=0\r\n"
                          + ") AS B\r\n"
                          + "ON A.OrderType=B.OrderType\r\n\r\n"
                          + "UNION ALL\r\n\r\n"
                          + "SELECT A.OrderType,A.GoalQty,B.FinishQty FROM \r\n"
                          + "(SELECT '镗铣' AS OrderType, COUNT(*) AS GoalQty FROM MO_HEAD AS mh\r\n"
                          + "INNER JOIN (SELECT MoCode,ISNULL(MAX(dETime),DueDate) AS dETime FROM MO_WorkOrder WHERE cType='JJ'\r\n"
                          + "           GROUP BY MoCode,DueDate) AS mw\r\n"
                          + "ON mw.MoCode = mh.MoCode\r\n"
                          + "WHERE mh.[Type]='JJ' AND mh.DispatcherUser='M01'\r\n"
                          + "AND DATEDIFF(DD,EndDate,'" + OrderDate + "')=0\r\n"
                          + ") AS A \r\n"
                          + "FULL JOIN\r\n"
                          + "(SELECT '镗铣' AS OrderType, COUNT(*) AS FinishQty FROM MO_HEAD AS mh\r\n"
                          + "INNER JOIN (SELECT MoCode,ISNULL(MAX(dETime),DueDate) AS dETime FROM MO_WorkOrder WHERE cType='JJ'\r\n"
                          + "           GROUP BY MoCode,DueDate) AS mw\r\n"
                          + "ON mw.MoCode = mh.MoCode\r\n"
                          + "WHERE mh.[Type]='JJ' AND mh.EndDate>=mw.dETime AND mh.DispatcherUser='M01'\r\n"
                          + "AND DATEDIFF(DD,EndDate,'" + OrderDate + "')=0\r\n"
                          + ") AS B\r\n"
                          + "ON A.OrderType=B.OrderType\r\n\r\n"
                          + "UNION ALL\r\n\r\n"
                          + "SELECT A.OrderType,A.GoalQty,B.FinishQty FROM \r\n"
                          + "(SELECT '龙门' AS OrderType, COUNT(*) AS GoalQty FROM MO_HEAD AS mh\r\n"
                          + "INNER JOIN (SELECT MoCode,ISNULL(MAX(dETime),DueDate) AS dETime FROM MO_WorkOrder WHERE cType='JJ'\r\n"
                          + "           GROUP BY MoCode,DueDate) AS mw\r\n"
                          + "ON mw.MoCode = mh.MoCode\r\n"
                          + "WHERE mh.[Type]='JJ' AND mh.DispatcherUser='M02'\r\n"
                          + "AND DATEDIFF(DD,EndDate,'" + OrderDate + "')=0\r\n"
                          + ") AS A \r\n"
                          + "FULL JOIN\r\n"
                          + "(SELECT '龙门' AS OrderType, COUNT(*) AS FinishQty FROM MO_HEAD AS mh\r\n"
                          + "INNER JOIN (SELECT MoCode,ISNULL(MAX(dETime),DueDate) AS dETime FROM MO_WorkOrder WHERE cType='JJ'\r\n"
                          + "           GROUP BY MoCode,DueDate) AS mw\r\n"
                          + "ON mw.MoCode = mh.MoCode\r\n"
                          + "WHERE mh.[Type]='JJ' AND mh.EndDate>=mw.dETime AND mh.DispatcherUser='M02'\r\n"
                          + "AND DATEDIFF(DD,EndDate,'" + OrderDate + "')=0\r\n"
                          + ") AS B\r\n"
                          + "ON A.OrderType=B.OrderType\r\n\r\n"
                          + "UNION ALL\r\n\r\n"
                          + "SELECT A.OrderType,A.GoalQty,B.FinishQty FROM \r\n"
                          + "(SELECT '小件' AS OrderType, COUNT(*) AS GoalQty FROM MO_HEAD AS mh\r\n"
                          + "INNER JOIN (SELECT MoCode,ISNULL(MAX(dETime),DueDate) AS dETime FROM MO_WorkOrder WHERE cType='JJ'\r\n"
                          + "           GROUP BY MoCode,DueDate) AS mw\r\n"
                          + "ON mw.MoCode = mh.MoCode\r\n"
                          + "WHERE mh.[Type]='JJ' AND mh.DispatcherUser='M03'\r\n"
                          + "AND DATEDIFF(DD,EndDate,'" + OrderDate + "')=0\r\n"
                          + ") AS A \r\n"
                          + "FULL JOIN\r\n"
                          + "(SELECT '小件' AS OrderType, COUNT(*) AS FinishQty FROM MO_HEAD AS mh\r\n"
                          + "INNER JOIN (SELECT MoCode,ISNULL(MAX(dETime),DueDate) AS dETime FROM MO_WorkOrder WHERE cType='JJ'\r\n"
                          + "           GROUP BY MoCode,DueDate) AS mw\r\n"
                          + "ON mw.MoCode = mh.MoCode\r\n"
                          + "WHERE mh.[Type]='JJ' AND mh.EndDate>=mw.dETime AND mh.DispatcherUser='M03'\r\n"
                          + "AND DATEDIFF(DD,EndDate,'" + OrderDate + "')=0\r\n"
                          + ") AS B\r\n"
                          + "ON A.OrderType=B.OrderType";
                DataTable dt = oFileHelper.GetDataTable(SqlString, "YesterdayOrderInfo");
                // The union normally gives four rows; an empty table still reports E and leaves
                // Send untouched.
                if (dt.Rows.Count == 0)
                {
                    OFLOG = "E";
                    MASSG = "未找到数据";
                    return;
                }
                
                myStream = new System.IO.MemoryStream();
                xmltextwrite = new System.Xml.XmlTextWriter(myStream, Encoding.Unicode);
                // This uses the same UTF-16 serialization as the other query methods, so decoding
                // below must stay UnicodeEncoding.
                dt.WriteXml(xmltextwrite);
                int iLen = (int)myStream.Length;
                byte[] b = new byte[iLen];
                myStream.Seek(0, System.IO.SeekOrigin.Begin);
                myStream.Read(b, 0, iLen);

                //传递xml字符串对象
                System.Text.UnicodeEncoding cds = new System.Text.UnicodeEncoding();
                Send = cds.GetString(b).Trim();

                OFLOG = "S";
                MASSG = "";
            }
            catch (Exception ex)
            {
                // Send is not cleared on failure.
                OFLOG = "E";
                MASSG = "MES执行失败，失败原因：" + ex.Message;
                return;
            }
            finally
            {
                // Cleanup happens only when the writer exists; the writer closes before the
                // stream.
                if (xmltextwrite != null)
                {
                    xmltextwrite.Close();
                    myStream.Close();
                    myStream.Dispose();
                }
            }
        }

        /// <summary>
        /// 发送今日订单完成信息接口
        /// </summary>
        public void SendTodayOrderInfo(string OrderDate, ref string OFLOG, ref string MASSG, ref string Send)
        {
            System.IO.MemoryStream myStream = null;
            System.Xml.XmlTextWriter xmltextwrite = null;

            try
            {
                string SqlString = "";

                EIPAS.eDataAccess.SqlMESHelper oFileHelper = new EIPAS.eDataAccess.SqlMESHelper();
                OrderDate = (OrderDate ?? "").Replace("'", "''");
                // Four rows, one per dispatcher under its label. QualifiedQty counts JJ orders
                // that have at least one JJ work order and whose EndDate date equals the given
                // date. Today echoes that date. CONVERT(DATE,...) drops the time on both sides,
                // and a string SQL Server cannot convert raises an error that reaches the catch.
                // The -- text is a SQL line comment, so the \r\n after it is required or the
                // following UNION ALL would be commented out.
                SqlString = "SELECT '油缸' AS OrderType, COUNT(*) AS QualifiedQty\r\n"
                          + ",CONVERT(DATE,'" + OrderDate + "') AS Today \r\n"
                          + "FROM MO_HEAD AS mh\r\n"
                          + "INNER JOIN (SELECT MoCode,ISNULL(MAX(dETime),DueDate) AS dETime FROM MO_WorkOrder WHERE cType='JJ'\r\n"
                          + "           GROUP BY MoCode,DueDate) AS mw\r\n"
                          + "ON mw.MoCode = mh.MoCode\r\n"
                          + "WHERE mh.[Type]='JJ' AND mh.DispatcherUser='Y02'\r\n"
                          + "AND CONVERT(DATE,EndDate)=CONVERT(DATE,'" + OrderDate + "')  --改用SCADA传入的日期\r\n"
                          + "UNION ALL\r\n"
                          + "SELECT '镗铣' AS OrderType, COUNT(*) AS QualifiedQty\r\n"
                          + ",CONVERT(DATE,'" + OrderDate + "') AS Today \r\n"
                          + "FROM MO_HEAD AS mh\r\n"
                          + "INNER JOIN (SELECT MoCode,ISNULL(MAX(dETime),DueDate) AS dETime FROM MO_WorkOrder WHERE cType='JJ'\r\n"
                          + "           GROUP BY MoCode,DueDate) AS mw\r\n"
                          + "ON mw.MoCode = mh.MoCode\r\n"
                          + "WHERE mh.[Type]='JJ' AND mh.DispatcherUser='M01'\r\n"
                          + "AND CONVERT(DATE,EndDate)=CONVERT(DATE,'" + OrderDate + "')  --改用SCADA传入的日期\r\n"
                          + "UNION ALL\r\n"
                          + "SELECT '龙门' AS OrderType, COUNT(*) AS QualifiedQty\r\n"
                          + ",CONVERT(DATE,'" + OrderDate + "') AS Today \r\n"
                          + "FROM MO_HEAD AS mh\r\n"
                          + "INNER JOIN (SELECT MoCode,ISNULL(MAX(dETime),DueDate) AS dETime FROM MO_WorkOrder WHERE cType='JJ'\r\n"
                          + "           GROUP BY MoCode,DueDate) AS mw\r\n"
                          + "ON mw.MoCode = mh.MoCode\r\n"
                          + "WHERE mh.[Type]='JJ' AND mh.DispatcherUser='M02'\r\n"
                          + "AND CONVERT(DATE,EndDate)=CONVERT(DATE,'" + OrderDate + "')  --改用SCADA传入的日期\r\n"
                          + "UNION ALL\r\n"
                          + "SELECT '小件' AS OrderType, COUNT(*) AS QualifiedQty\r\n"
                          + ",CONVERT(DATE,'" + OrderDate + "') AS Today \r\n"
                          + " FROM MO_HEAD AS mh\r\n"
                          + "INNER JOIN (SELECT MoCode,ISNULL(MAX(dETime),DueDate) AS dETime FROM MO_WorkOrder WHERE cType='JJ'\r\n"
                          + "           GROUP BY MoCode,DueDate) AS mw\r\n"
                          + "ON mw.MoCode = mh.MoCode\r\n"
                          + "WHERE mh.[Type]='JJ' AND mh.DispatcherUser='M03'\r\n"
                          + "AND CONVERT(DATE,EndDate)=CONVERT(DATE,'" + OrderDate + "')  --改用SCADA传入的日期";
                DataTable dt = oFileHelper.GetDataTable(SqlString, "TodayOrderInfo");
                // An empty result reports E, and Send keeps its prior value.
                if (dt.Rows.Count == 0)
                {
                    OFLOG = "E";
                    MASSG = "未找到数据";
                    return;
                }
                // This uses UTF-16 again, paired with the UnicodeEncoding decode below.
                myStream = new MemoryStream();
                xmltextwrite = new XmlTextWriter(myStream, Encoding.Unicode);
                dt.WriteXml(xmltextwrite);
                int iLen = (int)myStream.Length;
                byte[] b = new byte[iLen];
                myStream.Seek(0, System.IO.SeekOrigin.Begin);
                myStream.Read(b, 0, iLen);

                //传递xml字符串对象
                UnicodeEncoding cds = new UnicodeEncoding();
                Send = cds.GetString(b).Trim();
                OFLOG = "S";
                MASSG = "";
            }
            catch (Exception ex)
            {
                // Send is left as the caller passed it.
                OFLOG = "E";
                MASSG = "MES执行失败，失败原因：" + ex.Message;
                return;
            }
            finally
            {
                // The writer is closed before its stream, and only when serialization started.
                if (xmltextwrite != null)
                {
                    xmltextwrite.Close();
                    myStream.Close();
                    myStream.Dispose();
                }
            }
        }

        /// <summary>
        ///  订单天数及按时交货率接口
        /// </summary>
        public void SendOrderOnTimeDeliveryRate(ref string OFLOG, ref string MASSG, ref string Send)
        {
            System.IO.MemoryStream myStream = null;
            System.Xml.XmlTextWriter xmltextwrite = null;

            try
            {
                string SqlString = "";

                EIPAS.eDataAccess.SqlMESHelper oFileHelper = new EIPAS.eDataAccess.SqlMESHelper();
                // No date argument is used: the view alone decides which rows appear, and NOLOCK
                // lets the read see uncommitted rows.
                SqlString = "SELECT * FROM V_OrderOnTimeDeliveryRate WITH (NOLOCK)";
                DataTable dt = oFileHelper.GetDataTable(SqlString, "OrderOnTimeDeliveryRate");
                // Zero rows reports E without assigning Send.
                if (dt.Rows.Count == 0)
                {
                    OFLOG = "E";
                    MASSG = "未找到数据";
                    return;
                }
                // The table is serialized to UTF-16 XML in memory and rewound before Read, because
                // writing leaves the position at the end.
                myStream = new System.IO.MemoryStream();
                xmltextwrite = new System.Xml.XmlTextWriter(myStream, Encoding.Unicode);
                dt.WriteXml(xmltextwrite);
                Int32 iLen = (Int32)myStream.Length;
                Byte[] b = new Byte[iLen];
                myStream.Seek(0, System.IO.SeekOrigin.Begin);
                myStream.Read(b, 0, iLen);

                //传递xml字符串对象
                UnicodeEncoding cds = new UnicodeEncoding();
                Send = cds.GetString(b).Trim();
                OFLOG = "S";
                MASSG = "";
            }
            catch (Exception ex)
            {
                // Send keeps its earlier value on failure.
                OFLOG = "E";
                MASSG = "MES执行失败，失败原因：" + ex.Message;
                return;
            }
            finally
            {
                // These are released only when the writer was created.
                if (xmltextwrite != null)
                {
                    xmltextwrite.Close();
                    myStream.Close();
                    myStream.Dispose();
                }
            }
        }

        /// <summary>
        /// 更新MES的订单进度接口
        /// </summary>
        public void SendOrderProcess(string DispatcherUser, string MoCode, string cInvName, string Qty, string Progress, string DayDate, ref string OFLAG, ref string MESSG)
        {
            try
            {
                // Arguments are mapped onto the order-process service's InputParams, and Progress
                // is sent both as progress and as percent.
                InputParams inputParams = new InputParams();
                inputParams.schedule = DispatcherUser;
                inputParams.no = MoCode;
                inputParams.matterName = cInvName;

                // Qty is parsed by DataExtend.ToDecimal, then rounded to a whole number.
                // Convert.ToInt32 on a decimal rounds halves to even: 12.5 becomes 12, 13.5
                // becomes 14 and 12.6 becomes 13. A value outside the int range throws
                // OverflowException, which the catch turns into E.
                decimal valueqty = DataExtend.ToDecimal(Qty);
                Qty = Convert.ToInt32(valueqty).ToString();

                inputParams.num = Qty;
                inputParams.progress = Progress;
                inputParams.percent = Progress;
                inputParams.day = DayDate;
                // A new client is built for each call and closed right after Xacute returns.
                XacuteWSSoapClient client = new XacuteWSSoapClient();

                // The configured credentials go with the request, and the reply is a Rowset whose
                // first row carries the flag and message.
                Rowset outputParam = client.Xacute(loginname, loginpwd, inputParams);
                client.Close();

                // If Row is null, Count() throws and the catch reports E.
                int output = outputParam.Row.Count();
                if (output > 0)
                {
                    // Only the first row is read.
                    OFLAG = outputParam.Row[0].OFLAG;
                    MESSG = outputParam.Row[0].MESSG;
                    // Any flag other than S or W, including null or empty, becomes E while the
                    // service's message is kept; a reply of F becomes E.
                    if (OFLAG != "S" && OFLAG != "W")
                    {
                        OFLAG = "E";
                    }
                }
                else
                {
                    // An empty Rowset is reported as E with a fixed message.
                    OFLAG = "E";
                    MESSG = "出现异常，接口返回数据为空！";
                }
            }
            catch (Exception ex)
            {
                // The exception text is returned in MESSG and also logged under the method name.
                OFLAG = "E";
                MESSG = "mes执行异常，异常原因：" + ex.Message;

                LogHelper.WriteLog("SendOrderProcess", ex.Message);
            }
        }

        /// <summary>
        /// 订单交付计划表
        /// </summary>
        public void SendOrderDeliverProgram(string DispatcherUser, string MoCode, string EndDate, string cInvCode, string cInvName, string Qty, string cUnit, string Progress, string MOOpSeqCOUNT, string WOOpSeqCOUNT, string DayDate, ref string OFLAG, ref string MESSG)
        {
            try
            {
                // This follows the SendOrderProcess flow against the order-deliver service types.
                // It adds due date, material code and unit, sends the two operation counts as
                // orderNum and doneNum, and sends Progress only as percent.
                FenreZa.MIISCADAOrderDeliver.InputParams inputParams = new FenreZa.MIISCADAOrderDeliver.InputParams();
                inputParams.schedule = DispatcherUser;
                inputParams.no = MoCode;
                inputParams.endDay = EndDate;
                inputParams.matterNo = cInvCode;
                inputParams.matterName = cInvName;

                // Qty is rounded as in SendOrderProcess, with halves going to the even integer;
                // out-of-range values throw into the catch.
                decimal valueqty = DataExtend.ToDecimal(Qty);
                Qty = Convert.ToInt32(valueqty).ToString();

                inputParams.num = Qty;
                inputParams.unit = cUnit;
                inputParams.percent = Progress;
                inputParams.orderNum = MOOpSeqCOUNT;
                inputParams.doneNum = WOOpSeqCOUNT;
                inputParams.day = DayDate;
                FenreZa.MIISCADAOrderDeliver.XacuteWSSoapClient client = new FenreZa.MIISCADAOrderDeliver.XacuteWSSoapClient();

                // The reply's first row supplies OFLAG and MESSG, and the client closes right
                // after the call.
                FenreZa.MIISCADAOrderDeliver.Rowset outputParam = client.Xacute(loginname, loginpwd, inputParams);
                client.Close();

                int output = outputParam.Row.Count();
                if (output > 0)
                {
                    OFLAG = outputParam.Row[0].OFLAG;
                    MESSG = outputParam.Row[0].MESSG;
                    // Flags other than S or W are normalized to E, keeping the service's message.
                    if (OFLAG != "S" && OFLAG != "W")
                    {
                        OFLAG = "E";
                    }
                }
                else
                {
                    // A reply with no rows counts as an error.
                    OFLAG = "E";
                    MESSG = "出现异常，接口返回数据为空！";
                }
            }
            catch (Exception ex)
            {
                // The failure is reported in MESSG and logged with this method's name.
                OFLAG = "E";
                MESSG = "mes执行异常，异常原因：" + ex.Message;

                LogHelper.WriteLog("SendOrderDeliverProgram", ex.Message);
            }
        }
    }
}
