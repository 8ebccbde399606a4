/*
 * Takes SCADA maintenance plans into the MES table BD_UpkeepPlan and forwards repair, adjustment,
 * halt and machine-time requests to MII Xacute SOAP services. Plan records are checked field by
 * field and turned into DELETE and INSERT statements with single quotes doubled. Those statements
 * run as one batch through SqlMESHelper. Each service method fills a generated InputParams, calls
 * Xacute with the login read from appSettings, and reads only the first returned row. Results go
 * back through ref or out flag and message strings, and E is set locally for rejected records,
 * empty replies and caught exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Services;
using EIPAS.eDataAccess;
using EIPAS.eCommonLibrary;
using System.ServiceModel;
using System.Configuration;

namespace FenreZa.SCADA
{
    /// <summary>
    /// Holds no state besides the two credential fields. Each method creates its own SqlMESHelper
    /// or service client and closes the client after the call.
    /// </summary>
    public class BD_MachineState
    {
        /// <summary>
        /// Read from appSettings when the object is constructed. A missing key leaves the field
        /// null, and that null is then sent as LoginName in every Xacute request of this class.
        /// </summary>
        public string loginname = ConfigurationManager.AppSettings["LoginName"];
        /// <summary>
        /// Sent as LoginPassword next to loginname in each service request. It is read the same
        /// way, so a missing key gives null.
        /// </summary>
        public string loginpwd = ConfigurationManager.AppSettings["Loginpwd"];

        /// <summary>
        /// Doubles each single quote so the value stays inside the '...' literal it is pasted into,
        /// for example a'b becomes a''b. Null comes back as null, and string concatenation then
        /// turns it into the empty literal ''.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the text unchanged when it parses as a plain decimal, so it can be spliced into
        /// SQL as a number. A plain decimal here allows only an optional sign, a decimal point and
        /// surrounding spaces, in the invariant culture. Anything else is escaped and quoted: "
        /// 12.5" stays " 12.5", while "1,000" becomes '1,000' and null becomes ''.
        /// </summary>
        private static string SqlNumber(string value)
        {
            decimal number;
            if (decimal.TryParse(value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number))
            {
                return value;
            }
            return "'" + SqlEscape(value) + "'";
        }

        /// <summary>
        /// 方法名:GetUpkeepPlan
        /// 参数:PlanState(Plan=计划性维修|UnPlan=非计划维修)|GUID(每条记录的GUID) |MacCode(设备编码) |StateNo(状态单号) |State(是否正常使用)|Complated(是否完成)|StartDateTime(开始时间)|EndDateTime(结束时间)
        /// 描述：更新数据时，如果状态单号匹配不到数据，作新增处理，如果状态单号匹配到数据，作更新处理
        /// </summary>
        /// <param name="_BD_UpkeepPlanClass"></param>
        /// <returns></returns>
        public void GetUpkeepPlan(BD_UpkeepPlanClass[] _BD_UpkeepPlanClass, ref string OFLOG, ref string MASSG)
        {
            // Statements for every accepted record are collected in MES_Sql and run in a single
            // call after the loop, so nothing is written while the array is being checked. ERRMSG
            // gains one message per rejected record, joined with no separator.
            string strSql = "";
            string ERRMSG = "";
            //MES
            List<string> MES_Sql = new List<string>();
            //SqlMESHelper
            SqlMESHelper sql = new SqlMESHelper();

            try
            {
                if (_BD_UpkeepPlanClass != null)
                {
                    // Each record is checked in the order StateNo, MacCode, State, Complated,
                    // start date, end date. The first empty or null field adds its message and
                    // skips the record, so a record missing both State and Complated reports only
                    // State.
                    for (int i = 0; i < _BD_UpkeepPlanClass.Length; i++)
                    {
                        //状态单号
                        string StateNo = _BD_UpkeepPlanClass[i].StateNo;
                        if (StateNo == "" || StateNo == null)
                        {
                            ERRMSG = ERRMSG + "有状态单编号为空的数据";
                            continue;
                        }

                        //设备编码
                        string MacCode = _BD_UpkeepPlanClass[i].MacCode;
                        if (MacCode == "" || MacCode == null)
                        {
                            ERRMSG = ERRMSG + "状态单" + StateNo + "的设备代号为空";
                            continue;
                        }

                        //计划标识
                        string State = _BD_UpkeepPlanClass[i].State;
                        if (State == "" || State == null)
                        {
                            ERRMSG = ERRMSG + "状态单" + StateNo + "的计划标识为空";
                            continue;
                        }

                        //执行标识
                        string Complated = _BD_UpkeepPlanClass[i].Complated;
                        if (Complated == "" || Complated == null)
                        {
                            ERRMSG = ERRMSG + "状态单" + StateNo + "的执行标识为空";
                            continue;
                        }

                        //开始日期
                        string dStartDateTime = _BD_UpkeepPlanClass[i].dStartDateTime;
                        if (dStartDateTime == "" || dStartDateTime == null)
                        {
                            ERRMSG = ERRMSG + "状态单" + StateNo + "的开始日期为空";
                            continue;
                        }

                        //结束日期
                        string dEndDateTime = _BD_UpkeepPlanClass[i].dEndDateTime;
                        if (dEndDateTime == "" || dEndDateTime == null)
                        {
                            ERRMSG = ERRMSG + "状态单" + StateNo + "的结束日期为空";
                            continue;
                        }

                        //判断查询数据库里有没有，如果有则删除
                        strSql = "SELECT *  FROM BD_UpkeepPlan WITH(NOLOCK) WHERE StateNo='" + SqlEscape(StateNo) + "'";
                        // The lookup reads the table before any queued statement has run. An
                        // existing plan with the same StateNo therefore gets a DELETE queued ahead
                        // of its INSERT, which makes the insert a replacement.
                        DataTable dt = sql.GetDataTable(strSql,"BD_UpkeepPlan");
                        // If the array holds the same StateNo twice and that number already
                        // exists, both copies queue a DELETE. The second DELETE runs after the
                        // first copy's INSERT, so only the last copy remains. If the number is
                        // new, no DELETE is queued and both copies are inserted.
                        if (dt.Rows.Count > 0)
                        {
                            strSql = " DELETE FROM BD_UpkeepPlan WHERE StateNo='" + SqlEscape(StateNo) + "'";
                            MES_Sql.Add(strSql);
                        }

                        //接收的数据插到数据库
                        strSql = @"INSERT INTO BD_UpkeepPlan
(MacCode,StateNo,State,Complated,StartDateTime,EndDateTime,CreateName,CreateTime,GUID)
VALUES('"+SqlEscape(MacCode)+"','"+SqlEscape(StateNo)+"','"+SqlEscape(State)+"','"+SqlEscape(Complated)+"','"+SqlEscape(dStartDateTime)+"','"+SqlEscape(dEndDateTime)+"','SCADA',GETDATE(),NEWID())";
                        // CreateName is fixed to SCADA, and CreateTime and GUID come from
                        // GETDATE() and NEWID() in the database. The date strings are stored as
                        // received, with no format check on this side.
                        MES_Sql.Add(strSql);
                    }

                    //判断有没有错误信息
                    if (ERRMSG != "")
                    {
                        //执行上面的sql
                        strSql = sql.ExecMSTCComplexSQL(MES_Sql);
                        // The statements of the accepted records have already run at this point,
                        // even though some records were rejected. A failed batch is only logged
                        // here, and the caller gets E with the validation messages either way.
                        // Success is recognised only when the helper returns exactly its success
                        // text.
                        if (strSql != "操作成功!")
                        {
                            LogHelper.WriteLog("SCADA-MES   SCADA传入维保计划", "执行添加时发生异常，异常原因：" + strSql);
                        }
                        OFLOG = "E";
                        MASSG = ERRMSG;
                        return;
                    }
                    else
                    {
                        // With no rejected records, the batch alone decides the outcome. Success
                        // gives S with an empty message; failure gives E with the helper's
                        // returned text.
                        strSql = sql.ExecMSTCComplexSQL(MES_Sql);
                        if (strSql != "操作成功!")
                        {
                            LogHelper.WriteLog("SCADA-MES   SCADA传入维保计划", "执行添加时发生异常，异常原因：" + strSql);
                            OFLOG = "E";
                            MASSG = "执行添加时发生异常，异常原因：" + strSql;
                            return;
                        }
                        else
                        {
                            OFLOG = "S";
                            MASSG = "";
                            return;
                        }
                    }


                }
                else
                {
                    // A null array is reported as E without touching the database. An empty array
                    // instead passes the null check and reaches the batch call with no statements.
                    LogHelper.WriteLog("SCADA-MES   SCADA传入维保计划", "执行添加时发生异常，未获取到数据");
                    OFLOG = "E";
                    MASSG = "未获取到维保计划数据";
                }

            }
            catch (Exception ex)
            {
                // Exceptions from the lookup, from the batch, or from a null element in the array
                // end here. If the exception happens inside the loop, no queued statement has been
                // run yet.
                LogHelper.WriteLog("011 SCADA-MES   SCADA维保计划", "执行时发生异常，未获取到数据" + ex.Message);
                OFLOG = "E";
                MASSG = "执行过程发生错误，错误原因：" + ex.Message;
            }
        }
        /// <summary>
        /// 调用OA计划维修任务查询接口
        /// </summary>
        /// <param name="MacCode">设备CODE</param>
        /// <param name="MacNGCode">任务单号</param>
        /// <param name="OFLAG">为S时调用成功，为E时调用失败并返回MESSG值</param>
        /// <param name="MASSG">调用接口返回参数</param>
        public void GetUpkeepPlanSel(string MacCode, string MacNGCode, ref string OFLAG, ref string MASSG, ref string FORCEFLAG, ref string SITE)
        {

            // Sends only cMacCode and cMacNGCode; the other InputParams fields stay null. The
            // first returned row's OFLAG, MESSG, FORCEFLAG and SITE are copied out as they are,
            // without mapping the flag to S or E, and any further rows are ignored.
            try
            {
                MIIDevRepairStaff.InputParams Params = new MIIDevRepairStaff.InputParams
                {
                    cMacCode = MacCode,
                    cMacNGCode = MacNGCode
                };

                // The parameterless constructor makes ClientBase take its endpoint from the
                // configuration entry for MIIDevRepairStaff.XacuteWSSoap.
                MIIDevRepairStaff.XacuteWSSoapClient Client = new MIIDevRepairStaff.XacuteWSSoapClient();
                MIIDevRepairStaff.Rowset Row = Client.Xacute(loginname, loginpwd, Params);
                Client.Close();
                // If Row is null, Count throws, and the catch reports E with the exception text.
                // An empty array instead reaches the else branch with its fixed message.
                int count = Row.Row.Count();

                if (count > 0)
                {
                    OFLAG = Row.Row[0].OFLAG;
                    MASSG = Row.Row[0].MESSG;
                    FORCEFLAG = Row.Row[0].FORCEFLAG;
                    SITE = Row.Row[0].SITE;
                }
                else
                {
                    OFLAG = "E";
                    MASSG = "接口返回的数据为空!";
                }

            }
            catch (Exception ex)
            {
                OFLAG = "E";
                MASSG = "mes执行异常，异常原因：" + ex.Message;
                // Failures are logged under the SetBD_MachineState tag, which SendRepairMac and
                // SendShutMac also use.
                LogHelper.WriteLog("SetBD_MachineState", ex.Message);
            }
        }
        /// <summary>
        /// 调用OA开始维修任务接口
        /// </summary>
        /// <param name="MacCode">设备CODE</param>
        /// <param name="Userid">用户标识</param>
        /// <param name="DateDay">登记日期</param>
        /// <param name="DateTime">登记时间</param>
        /// <param name="Remark">故障描述</param>
        /// <param name="OFLAG">为S时调用成功，为E时调用失败并返回MESSG值</param>
        /// <param name="MESSG">接口返回参数</param>
        public void SendRepairMacOA(string MacCode, string Userid, string DateDay, string DateTime, string Remark, out string OFLAG, out string MESSG)
        {

            // Declared outside the try so the finally block can reach them after a failure in any
            // later step.
            System.IO.MemoryStream mem = null;
            System.Xml.XmlTextWriter xmlWriter = null;
            try
            {
                SqlMESHelper sql = new SqlMESHelper();
                MIISCADAequipmentrepair.InputParams Params = new MIISCADAequipmentrepair.InputParams();

                // The five values become one row of literal columns through a SELECT with no FROM,
                // so the database builds the DataTable. The column aliases become the element
                // names that WriteXml writes for each value.
                string strString = "SELECT '" + SqlEscape(MacCode) + "' AS 'sbbh','" + SqlEscape(Userid) + "' AS 'tbr','" + SqlEscape(DateDay) + "' AS 'bxrq','" + SqlEscape(DateTime) + "' AS 'bxsj','" + SqlEscape(Remark) + "' AS 'gzms'";
                DataTable dt = sql.GetDataTable(strString, "EquipmentRepairBase");

                mem = new System.IO.MemoryStream();
                // The XML is written as UTF-16, and the bytes are decoded further down with
                // UnicodeEncoding, the same encoding.
                xmlWriter = new System.Xml.XmlTextWriter(mem, System.Text.Encoding.Unicode);
                dt.WriteXml(xmlWriter);

                // The whole stream is read back from position 0 into a byte array. That array is
                // decoded and trimmed to form inputXML.
                int streamLenth = (int)mem.Length;
                byte[] mResult = new byte[streamLenth];
                mem.Seek(0, System.IO.SeekOrigin.Begin);
                mem.Read(mResult, 0, streamLenth);
                System.Text.UnicodeEncoding decodedStr = new System.Text.UnicodeEncoding();
                Params.inputXML = decodedStr.GetString(mResult).Trim();
                string str = Params.inputXML;
                // Eighteen characters are cut from each end of the trimmed text before it is sent.
                // A 200-character string keeps characters 18 to 181, which is 164 in all. Text
                // shorter than 36 characters makes Substring or Remove throw, and the catch
                // reports that as E.
                str = str.Substring(0, str.Length - 18);
                str = str.Remove(0, 18);
                Params.inputXML = str;
                Params.inputXML = str;

                MIISCADAequipmentrepair.XacuteWSSoapClient Client = new MIISCADAequipmentrepair.XacuteWSSoapClient();
                MIISCADAequipmentrepair.Rowset result = Client.Xacute(loginname, loginpwd, Params);
                Client.Close();

                int count = result.Row.Count();

                if (count > 0)
                {
                    string ErrorCode = result.Row[0].OFLAG;
                    string ErrorDesc = result.Row[0].MESSG;
                    // S and W are passed through unchanged, and any other code, null included,
                    // becomes E. MESSG carries the service's message in both branches, so OFLAG
                    // "X" with message "busy" returns E and "busy".
                    if (ErrorCode != "S" && ErrorCode != "W")
                    {
                        OFLAG = "E";
                        MESSG = ErrorDesc;
                    }
                    else
                    {
                        OFLAG = ErrorCode;
                        MESSG = ErrorDesc;
                    }
                }
                else
                {
                    // An empty Row array ends here with a fixed message. A null array would
                    // already have thrown at Count and gone to the catch.
                    OFLAG = "E";
                    MESSG = "未接收到OA返回的数据，请联系管理员!";
                }
            }
            catch (Exception ex)
            {
                OFLAG = "E";
                MESSG = "mes执行异常，异常原因：" + ex.Message;
                LogHelper.WriteLog("SendRepairMacOA", ex.Message);
            }
            finally
            {
                // The writer and the stream are closed together, and only when the writer was
                // created.
                if (xmlWriter != null)
                {
                    xmlWriter.Close();
                    mem.Close();
                    mem.Dispose();
                }
            }
        }
        /// <summary>
        /// 调用OA结束维修任务接口
        /// </summary>
        /// <param name="RepairCode">任务单号</param>
        /// <param name="RepairHour">维修用时（时）</param>
        /// <param name="RepairMinutes">维修用时（分）</param>
        /// <param name="RepairDateEnd">完工日期</param>
        /// <param name="RepairTimeEnd">完工时间</param>
        /// <param name="cDefine2">需导轨润滑日期</param>
        /// <param name="cDefine3">需导轨润滑时间</param>
        /// <param name="cDefine4">已完成的点检及小修理</param>
        /// <param name="ProcessPerson">协助检修人员</param>
        /// <param name="ProcessRemark">原因分析</param>
        /// <param name="OFLAG">为S时调用成功，为E时调用失败并返回MESSG值</param>
        /// <param name="MESSG">接口返回参数</param>
        public void SendEndRepairMacOA(string RepairCode, string RepairHour, string RepairMinutes, string RepairDateEnd, string RepairTimeEnd, string cDefine2, string cDefine3, string cDefine4, string ProcessPerson, string ProcessRemark, out string OFLAG, out string MESSG)
        {
            System.IO.MemoryStream mem = null;
            System.Xml.XmlTextWriter xmlWriter = null;
            try
            {
                SqlMESHelper sql = new SqlMESHelper();
                MIIOAfinishrepair.InputParams Params = new MIIOAfinishrepair.InputParams();
                // The completion time is cut to its first five characters, so 14:30:45 becomes
                // 14:30. A null value throws at Length, and the catch reports it as E.
                if (RepairTimeEnd.Length > 5)
                {
                    RepairTimeEnd = RepairTimeEnd.Substring(0, 5);
                }

                // Hours and minutes pass through SqlNumber into CONVERT(INT, ...), so "2" becomes
                // CONVERT(INT,2) and 2.5 is truncated to 2 by SQL Server. A null or empty value
                // becomes '' and converts to 0. Other non-numeric text is sent quoted and left to
                // the conversion in the query.
                string strString = "SELECT '" + SqlEscape(RepairCode) + "' AS 'bianh',CONVERT(INT," + SqlNumber(RepairHour) + ") AS 'shi',CONVERT(INT," + SqlNumber(RepairMinutes) + ") AS 'fen','" + SqlEscape(RepairDateEnd) + "' AS 'wgrq','" + SqlEscape(RepairTimeEnd) + "' AS 'qgsj','" + SqlEscape(cDefine2) + "' AS 'xdxlrq','" + SqlEscape(cDefine3) + "' AS 'xdxlsj','" + SqlEscape(cDefine4) + "' AS 'yqwc','" + SqlEscape(ProcessPerson) + "' AS 'apjxry','" + SqlEscape(ProcessRemark) + "' AS 'yyfx'";
                DataTable dt = sql.GetDataTable(strString, "FinishRepairBase");

                mem = new System.IO.MemoryStream();
                xmlWriter = new System.Xml.XmlTextWriter(mem, System.Text.Encoding.Unicode);
                dt.WriteXml(xmlWriter);

                int streamLenth = (int)mem.Length;
                byte[] mResult = new byte[streamLenth];
                mem.Seek(0, System.IO.SeekOrigin.Begin);
                mem.Read(mResult, 0, streamLenth);
                System.Text.UnicodeEncoding decodedStr = new System.Text.UnicodeEncoding();
                Params.inputXML = decodedStr.GetString(mResult).Trim();
                string str = Params.inputXML;
                // Same trimming as in SendRepairMacOA: 18 characters come off each end, so the
                // serialized text must be at least 36 characters long.
                str = str.Substring(0, str.Length - 18);
                str = str.Remove(0, 18);
                Params.inputXML = str;
                Params.inputXML = str;

                MIIOAfinishrepair.XacuteWSSoapClient Client = new MIIOAfinishrepair.XacuteWSSoapClient();
                MIIOAfinishrepair.Rowset result = Client.Xacute(loginname, loginpwd, Params);
                Client.Close();

                int count = result.Row.Count();

                if (count > 0)
                {
                    string ErrorCode = result.Row[0].OFLAG;
                    string ErrorDesc = result.Row[0].MESSG;
                    // Same flag rule as SendRepairMacOA: S and W are kept, and every other code,
                    // null included, becomes E with the service's message.
                    if (ErrorCode != "S" && ErrorCode != "W")
                    {
                        OFLAG = "E";
                        MESSG = ErrorDesc;
                    }
                    else
                    {
                        OFLAG = ErrorCode;
                        MESSG = ErrorDesc;
                    }
                }
                else
                {
                    OFLAG = "E";
                    MESSG = "未接收到OA返回的数据，请联系管理员!";
                }


            }
            catch (Exception ex)
            {
                OFLAG = "E";
                MESSG = "mes执行异常，异常原因：" + ex.Message;
                // Logged under the SendRepairMacOA tag, so entries from both OA repair calls share
                // one name.
                LogHelper.WriteLog("SendRepairMacOA", ex.Message);
            }
            finally
            {
                if (xmlWriter != null)
                {
                    xmlWriter.Close();
                    mem.Close();
                    mem.Dispose();
                }
            }

        }
        /// <summary>
        /// 调用MES调机单查询接口
        /// </summary>
        /// <param name="RepairCode">调机单单号</param>
        /// <param name="MacCode">设备编号</param>
        /// <param name="RepairDate">调机日期</param>
        /// <param name="ProcessState">过程状态（S：开始,W:处理中,E:结束）</param>
        /// <param name="OFLAG">为S时调用成功，为E时调用失败并返回MESSG值</param>
        /// <param name="MESSG">接口返回参数</param>
        public void SendRepairMac(string RepairCode, string MacCode, string RepairDate, string ProcessState, ref string OFLAG, ref string MESSG)
        {
            //调机单过程

            try
            {
                // Values are set directly on InputParams, with no SQL step in between, and
                // cyqbhjsbh and xmldata stay null.
                MIIDeviceException.InputParams Params = new MIIDeviceException.InputParams();
                Params.cMacCode = MacCode; //设备编号
                Params.cMacNGCode = RepairCode; //调机单单号
                Params.cNGDateTime = RepairDate; //调机日期
                Params.cNGLogo = ProcessState; //过程状态(S:开始、W：处理中、E：结束)
                Params.cNGText = ProcessState; //过程状态(S:开始、W：处理中、E：结束)
                MIIDeviceException.XacuteWSSoapClient Client = new MIIDeviceException.XacuteWSSoapClient();
                MIIDeviceException.Rowset Row = Client.Xacute(loginname, loginpwd, Params);
                Client.Close();

                int count = Row.Row.Count();

                if (count > 0)
                {
                    string ErrorCode = Row.Row[0].OFLAG;
                    string ErrorDesc = Row.Row[0].MESSG;
                    // S or W is kept, and any other returned code becomes E. MESSG is always the
                    // service's message in this branch.
                    if (ErrorCode != "S" && ErrorCode != "W")
                    {
                        OFLAG = "E";
                        MESSG = ErrorDesc;
                    }
                    else
                    {
                        OFLAG = ErrorCode;
                        MESSG = ErrorDesc;
                    }
                }
                else
                {
                    OFLAG = "E";
                    MESSG = "未接收到MII返回的数据，请联系管理员!";
                }

            }
            catch (Exception ex)
            {
                OFLAG = "E";
                MESSG = "mes执行异常，异常原因：" + ex.Message;
                LogHelper.WriteLog("SetBD_MachineState", ex.Message);
            }
        }
        /// <summary>
        ///  MES停机单查询接口
        /// </summary>
        /// <param name="ShutMacCode">停机单单号</param>
        /// <param name="ShutMacDate">停机日期</param>
        /// <param name="MacCode">设备编码</param>
        /// <param name="ShutMacReason">停机原因</param>
        /// <param name="ProcessState">过程状态(S：开始、W：处理中、E：结束)</param>
        /// <param name="OFLAG">为S时调用成功，为E时调用失败并返回MESSG值</param>
        /// <param name="MESSG">接口返回参数</param>
        public void SendShutMac(string ShutMacCode, string ShutMacDate, string MacCode, string ShutMacReason, string ProcessState, ref string OFLAG, ref string MESSG)
        {
            //停机单过程

            try
            {
                // Same pattern as SendRepairMac, but against the MIIDeviceHalt service, whose
                // InputParams has no cyqbhjsbh field. This call also puts the stop reason, not the
                // state, in cNGText.
                MIIDeviceHalt.InputParams Params = new MIIDeviceHalt.InputParams();
                Params.cMacCode = MacCode; //设备编号
                Params.cMacNGCode = ShutMacCode; //停机单单号
                Params.cNGDateTime = ShutMacDate;//停机时间
                Params.cNGLogo = ProcessState; //过程状态(S:开始、W：处理中、E：结束)
                Params.cNGText = ShutMacReason;
                MIIDeviceHalt.XacuteWSSoapClient Client = new MIIDeviceHalt.XacuteWSSoapClient();
                MIIDeviceHalt.Rowset Row = Client.Xacute(loginname, loginpwd, Params);
                Client.Close();

                int count = Row.Row.Count();

                if (count > 0)
                {
                    string ErrorCode = Row.Row[0].OFLAG;
                    string ErrorDesc = Row.Row[0].MESSG;
                    // Same flag rule: S or W is passed on, and anything else becomes E with the
                    // returned message.
                    if (ErrorCode != "S" && ErrorCode != "W")
                    {
                        OFLAG = "E";
                        MESSG = ErrorDesc;
                    }
                    else
                    {
                        OFLAG = ErrorCode;
                        MESSG = ErrorDesc;
                    }
                }
                else
                {
                    OFLAG = "E";
                    MESSG = "未接收到MII返回的数据，请联系管理员!";
                }

            }
            catch (Exception ex)
            {
                OFLAG = "E";
                MESSG = "mes执行异常，异常原因：" + ex.Message;
                LogHelper.WriteLog("SetBD_MachineState", ex.Message);
            }
        }
        /// <summary>
        /// 调用MES设备负载查询接口
        /// </summary>
        /// <param name="MacCode">设备CODE</param>
        /// <param name="OFLAG">为S时调用成功，为E时调用失败并返回MESSG值</param>
        /// <param name="MASSG">接口返回参数</param>
        /// <param name="DateS">开始时间</param>
        /// <param name="DateE">结束时间</param>
        public void GetMacLoadSel(string MacCode, string DateS, string DateE, ref string OFLAG, ref string MASSG)
        {

            try
            {
                // MacCode goes into macList, and the dates are sent as given. The reply rows also
                // carry time columns such as FEEDTIME and CUTTIME, but only the first row's OFLAG
                // and MESSG are copied out, unmapped.
                MIISCADAMachineRunTime.InputParams Params = new MIISCADAMachineRunTime.InputParams();
                Params.macList = MacCode;
                Params.startDate = DateS;
                Params.endDate = DateE;

                MIISCADAMachineRunTime.XacuteWSSoapClient Client = new MIISCADAMachineRunTime.XacuteWSSoapClient();
                MIISCADAMachineRunTime.Rowset Row = Client.Xacute(loginname, loginpwd, Params);
                Client.Close();
                // A null Row array throws here and is reported as E by the catch. An empty array
                // gets the fixed message below.
                int count = Row.Row.Count();

                if (count > 0)
                {
                    OFLAG = Row.Row[0].OFLAG;
                    MASSG = Row.Row[0].MESSG;
                }
                else
                {
                    OFLAG = "E";
                    MASSG = "接口返回的数据为空!";
                }

            }
            catch (Exception ex)
            {
                OFLAG = "E";
                MASSG = "mes执行异常，异常原因：" + ex.Message;
                LogHelper.WriteLog("GetMacLoadSel", ex.Message);
            }
        }
        /// <summary>
        /// 调用MES设备通电查询接口
        /// </summary>
        /// <param name="MacCode">设备CODE</param>
        /// <param name="OFLAG">为S时调用成功，为E时调用失败并返回MESSG值</param>
        /// <param name="MASSG">接口返回参数</param>
        public void GetMacElectrifySel(string MacCode, string DateS, string DateE, ref string OFLAG, ref string MASSG)
        {

            try
            {

                // Same as GetMacLoadSel but against the MIISCADAMachineOpenTime service. The
                // OPENTIME and STOPTIME columns of the reply are not returned either, only the
                // first row's flag and message.
                MIISCADAMachineOpenTime.InputParams Params = new MIISCADAMachineOpenTime.InputParams();
                Params.macList = MacCode;
                Params.startDate = DateS;
                Params.endDate = DateE;

                MIISCADAMachineOpenTime.XacuteWSSoapClient Client = new MIISCADAMachineOpenTime.XacuteWSSoapClient();
                MIISCADAMachineOpenTime.Rowset Row = Client.Xacute(loginname, loginpwd, Params);
                Client.Close();
                int count = Row.Row.Count();

                if (count > 0)
                {
                    OFLAG = Row.Row[0].OFLAG;
                    MASSG = Row.Row[0].MESSG;
                }
                else
                {
                    OFLAG = "E";
                    MASSG = "接口返回的数据为空!";
                }
            }
            catch (Exception ex)
            {
                OFLAG = "E";
                MASSG = "mes执行异常，异常原因：" + ex.Message;
                LogHelper.WriteLog("GetMacElectrifySel", ex.Message);
            }
        }
    }
}
