/*
 * GetNCProgram asks a remote Xacute service for the procedure documents of a material (and sales
 * order line), parses the XML it returns, and saves the documents that belong to the work order's
 * current operation. For each matching item it queues an insert into WC_Machine, and for program
 * file types an update of the work order's ScadaNcName and ScadaNcUrl; all queued statements then
 * go to ExecComplexSQL in one call. Errors come back as message strings rather than exceptions,
 * and a non-success return flag is recorded in WC_Sync_ErrMsg. SendNCProgram passes a work order,
 * machine, NC path and name to a second Xacute service and hands the reply back through ref
 * parameters. Both methods send the same login values, which are read from configuration.
 */
using EIPAS.eCommonLibrary;
using EIPAS.eDataAccess;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Configuration;
using FenreZa.MIIncDownload;
using FenreZa.WindchillNCProgram;

namespace FenreZa
{
    public class MII_WindchillNCProgram
    {
        /// <summary>
        /// Read from AppSettings when the instance is created and sent as credentials on both
        /// Xacute calls; a missing key leaves the field null.
        /// </summary>
        public string loginname = ConfigurationManager.AppSettings["LoginName"];
        public string loginpwd = ConfigurationManager.AppSettings["Loginpwd"];

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns "S" when all database writes succeed, otherwise a readable message; exceptions
        /// inside are caught and returned as text.
        /// </summary>
        public string GetNCProgram(string WOCode, string cInvCode, string SoCode, string SoSortSeq)
        {
            string Module = "GetNCProgram";
            LogHelper.WriteLog(Module, "开始获取NC程序：" + WOCode + ", " + cInvCode + ", " + SoCode + ", " + SoSortSeq);

            try
            {
               
                StringBuilder xmlstr = new StringBuilder();
                string Strsql = "";
                string Error = "";
                SqlMESHelper dBaccess = new SqlMESHelper();

                List<string> Sqlarray = new List<string>();
                // The pattern also matches an empty string; a null cInvCode makes IsMatch throw,
                // which the outer catch turns into a message.
                Regex rgx = new Regex("^[0-9]*$");

                // E.g. "100234" clears the order number and line so empty order elements are sent,
                // while "A100" keeps them.
                if (rgx.IsMatch(cInvCode))//如果料号是纯数字，则不传订单信息
                {
                    SoCode = "";
                    SoSortSeq = "";
                }

                //拼接传参给档案查询的xml
                xmlstr.Append("<ProcedureDocument>\r\n" +
                                        "                                        <ProcedureDocumentInput>");
                xmlstr.Append("                       <SAP_MATERIAL_NUMBER>" + cInvCode + "</SAP_MATERIAL_NUMBER>");
                xmlstr.Append("                        <SALE_ORDER_NUMBER>" + SoCode + "</SALE_ORDER_NUMBER>");
                xmlstr.Append("                        <SALE_ORDER_LINE_NUMBER>" + SoSortSeq + "</SALE_ORDER_LINE_NUMBER>");

                xmlstr.Append("   </ProcedureDocumentInput>\r\n" +
                                    "                                    </ProcedureDocument>");

                //获取NC程序参数
                try
                {
                    WindchillNCProgram.InputParams input1 = new FenreZa.WindchillNCProgram.InputParams();
                    input1.inputXML = xmlstr.ToString();

                    WindchillNCProgram.XacuteWSSoapClient xacuteWSS = new WindchillNCProgram.XacuteWSSoapClient();
                    // Only the first returned row is read; its OFLAG says whether the call itself
                    // worked.
                    WindchillNCProgram.Rowset row = xacuteWSS.Xacute(loginname, loginpwd, input1);
                    xacuteWSS.Close();
                    int num = Enumerable.Count(row.Row);
                    if (num > 0)
                    {
                        string OFLAG = row.Row[0].OFLAG;
                        // On success MESSG carries the procedure document XML; otherwise it
                        // carries the failure text.
                        StringBuilder MESSG = new StringBuilder(row.Row[0].MESSG);
                        if (OFLAG != "S")
                        {
                            LogHelper.WriteLog("GetNCProgram", "MII调用失败，失败原因：" + MESSG);
                            return "MII调用失败，失败原因：" + MESSG;
                        }
                        XmlDocument returnXmlData = new XmlDocument();
                        returnXmlData.LoadXml(MESSG.ToString());
                        // A reply without these elements gives a null node and a
                        // NullReferenceException, which the inner catch reports.
                        XmlNode document = returnXmlData.SelectSingleNode("ProcedureDocument").SelectSingleNode("ProcedureDocumentOutput");
                        string RETURN_FLAG = document.SelectSingleNode("RETURN_FLAG").InnerText;
                        // A non-"S" flag is written to WC_Sync_ErrMsg with type 'WM' and the flag
                        // in Loge, and the service's message is returned as the result.
                        if (RETURN_FLAG != "S")
                        {
                            string mESSAGE = document.SelectSingleNode("RETURN_MESSAGE").InnerText;
                            Strsql = @"INSERT INTO WC_Sync_ErrMsg (GUID,WOCode,WCType,cInvCode,SoCode,SoSortSeq,Loge,ErrText,CreateUser,CreateDate,cCmpCode)
                    VALUES (NEWID(),'" + SqlText(WOCode) + @"','WM','" + SqlText(cInvCode) + @"','" + SqlText(SoCode) + @"','" + SqlText(SoSortSeq) + @"','" + SqlText(RETURN_FLAG) + @"','" + SqlText(mESSAGE) + @"','',GETDATE(),'EIPAS')";
                            Error = dBaccess.ExecuteSql(Strsql);
                            LogHelper.WriteLog("GetNCProgram", "解析xml格式字符串," + mESSAGE);
                            return mESSAGE;
                        }
                        // XPath names are case-sensitive, so the items container must be spelled
                        // procedureDocumentItems exactly as here.
                        XmlNodeList procedureDocumentItems = document.SelectSingleNode("procedureDocumentItems").SelectNodes("ProcedureDocumentItem");
                        foreach (XmlNode item in procedureDocumentItems)
                        {
                            string opcodeSql = @"SELECT OPSeq FROM MO_WorkOrder WITH (NOLOCK)
                                 WHERE WOCode='" + SqlText(WOCode) + @"'";
                            // OPSeq is the work order's operation number; it is compared as text
                            // with each item's line number below.
                            var opcode = dBaccess.GetFiedValue(opcodeSql); //通过工单获取工艺路线工序号

                            string PROCEDURE_LINE_NUMBER = item.SelectSingleNode("PROCEDURE_LINE_NUMBER").InnerText.Trim();
                            // Leading zeros are dropped so the line number matches OPSeq, e.g.
                            // "0010" becomes "10"; an all-zero value becomes empty.
                            PROCEDURE_LINE_NUMBER = PROCEDURE_LINE_NUMBER.TrimStart('0');
                            string PROCEDURE_DOCUMENT_NAME = item.SelectSingleNode("PROCEDURE_DOCUMENT_NAME").InnerText.Trim();
                            // The file type is the text before the first underscore, e.g.
                            // "CX_A12.nc" gives "CX"; a name without an underscore is used whole.
                            String[] str1 = PROCEDURE_DOCUMENT_NAME.Split('_');
                            string FileType = str1[0].ToString();
                            string PROCEDURE_DOCUMENT_STORAGE_PATH = item.SelectSingleNode("PROCEDURE_DOCUMENT_STORAGE_PATH").InnerText.Trim();
                            LogHelper.WriteLog("GetNCProgram", "解析xml格式字符串," + WOCode + ", " + cInvCode + ", " + SoCode + ", " + SoSortSeq + ", "
                                + PROCEDURE_LINE_NUMBER + ", " + FileType + ", " + PROCEDURE_DOCUMENT_NAME + ", " + PROCEDURE_DOCUMENT_STORAGE_PATH);

                            // Items from other operations are only logged; just the current
                            // operation's documents are stored.
                            if (opcode == PROCEDURE_LINE_NUMBER)
                            {
                                Strsql = @"INSERT INTO WC_Machine(GUID,WOCode,cInvCode,SoCode,SoSortSeq,OPSeq,FileType,[FileName],StoragePath,CreateUser,CreateDate,cCmpCode)
                                    VALUES(NEWID(),'" + SqlText(WOCode) + @"','" + SqlText(cInvCode) + @"','" + SqlText(SoCode) + @"','" + SqlText(SoSortSeq) + @"','" + SqlText(PROCEDURE_LINE_NUMBER) + @"','" + SqlText(FileType) + @"','" + SqlText(PROCEDURE_DOCUMENT_NAME) + @"','"
                                    + SqlText(PROCEDURE_DOCUMENT_STORAGE_PATH) + @"','',GETDATE(),'EIPAS')";

                                Sqlarray.Add(Strsql);
                            }
                            // Program files additionally point the work order at the document name
                            // and storage path; each such matching item queues its own update.
                            if ((FileType == "CX" || FileType == "加工程序") && opcode == PROCEDURE_LINE_NUMBER)
                            {
                                Strsql = @"UPDATE MO_WorkOrder SET ScadaNcName='" + SqlText(PROCEDURE_DOCUMENT_NAME) + "',ScadaNcUrl='" + SqlText(PROCEDURE_DOCUMENT_STORAGE_PATH) + "'WHERE WOCode='" + SqlText(WOCode) + @"' ";

                                Sqlarray.Add(Strsql);
                            }
                        }


                        // Success is recognized only by this exact text from ExecComplexSQL; any
                        // other text is returned to the caller with a prefix.
                        Error = dBaccess.ExecComplexSQL(Sqlarray, true);
                        if (Error == "操作成功!")
                        {
                            LogHelper.WriteLog("GetNCProgram", "操作成功");
                            return "S";
                        }
                        else
                        {
                            LogHelper.WriteLog("GetNCProgram", "获取NC程序接口调用MII异常," + Error);
                            return "获取NC程序接口调用MII异常," + Error;
                        }

                    }
                    else
                    {
                        LogHelper.WriteLog("GetNCProgram", "获取NC程序接口调用MII异常," + Error);
                        // An empty row set returns a fixed message.
                        return "获取NC程序接口调用MII异常,接口返回为空。";
                    }


                }
                catch (Exception ex)
                {
                    // Catches failures in the service call, XML parsing and database writes; the
                    // outer catch covers earlier steps such as the cInvCode check.
                    LogHelper.WriteLog("GetNCProgram", ex.Message);
                    return "接口内部程序发生错误，错误原因：" + ex.Message; ;
                }




            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("GetNCProgram", ex.Message);
                return "接口内部程序发生错误，错误原因：" + ex.Message; ;
            }
        }
        /// <summary>
        /// CNC接口，回传NC程序 调用MII接口 根据工单，机床保存NC程序
        /// </summary>
        public void SendNCProgram(string WOCode, string MacCode, string NcUrl, string PostprocessName, ref string OFLAG, ref string MESSG)
        {
            // Results come back through OFLAG and MESSG, and exceptions still propagate after
            // those are set.
            try
            {
                //获取机床数据
                MIIncDownload.InputParams InputParams = new MIIncDownload.InputParams();
                InputParams.cMacCode = MacCode;
                InputParams.cNCName = PostprocessName;
                InputParams.cNCPath = NcUrl;
                InputParams.cWoCode = WOCode;
                MIIncDownload.XacuteWSSoapClient xacuteWSS = new MIIncDownload.XacuteWSSoapClient();
                MIIncDownload.Rowset row = xacuteWSS.Xacute(loginname, loginpwd, InputParams);
                xacuteWSS.Close();
                int num = row.Row.Count();
                if (num > 0)
                {
                    string flag = row.Row[0].OFLAG;
                    string info = row.Row[0].MESSG;
                    // Only "S" and "W" count as accepted; any other flag is handed back unchanged
                    // together with its message and the method returns.
                    if (flag != "S" && flag != "W")
                    {
                        OFLAG = flag;
                        MESSG = info;
                        return;
                    }
                    else
                    {
                        OFLAG = flag;
                        MESSG = info;
                    }
                }
                else
                {
                    // No rows from the service is reported as "E" with a fixed message.
                    OFLAG = "E";
                    MESSG = "传递NC数据时未收到MII数据。";
                }
                if (num > 0)
                {
                    string flag = row.Row[0].OFLAG;
                    string info = row.Row[0].MESSG;
                    if (flag != "S" && flag != "W")
                    {
                        OFLAG = "E";
                        MESSG = info;
                        return;
                    }
                    OFLAG = flag;
                    MESSG = info;
                }

            }
            catch (Exception Msg)
            {
                // OFLAG and MESSG are set before the rethrow, so a caller that catches the
                // exception still sees them through its ref variables.
                OFLAG = "E";
                MESSG = "mes执行异常，异常原因：" + Msg.Message;
                LogHelper.WriteLog("SendNCProgram", Msg.Message);
                throw;
            }
        }
    }
}
