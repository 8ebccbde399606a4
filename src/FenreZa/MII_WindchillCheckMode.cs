/*
 * Loads the inspection items for one manufacturing order and material from a remote SOAP service
 * and stores them. It skips the call if items or an earlier warning for that order and material
 * already exist. Otherwise it sends a small XML request and reads the first returned row's flag
 * and XML payload. On success it queues one insert per usable item, plus an optional material
 * update, and runs them as a single batch. The result is "S" on success or skip, and a readable
 * message otherwise. Every exception is caught and turned into such a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml;
using System.Configuration;
using System.Text;
using EIPAS.eDataAccess;
using System.Data;
using EIPAS.eCommonLibrary;
using System.Text.RegularExpressions;

namespace FenreZa
{
    /// <summary>
    /// 检验模型获取接口
    /// </summary>
    public class MII_WindchillCheckMode
    {
        /// <summary>
        /// Both values are read from appSettings when an instance is created and are passed on
        /// every Xacute call; a missing key leaves them null.
        /// </summary>
        public string loginname = ConfigurationManager.AppSettings["LoginName"];
        public string loginpwd = ConfigurationManager.AppSettings["Loginpwd"];
        /// <summary>
        /// 接受MII返回的XML数据进行解析
        /// </summary>
        /// <returns>执行成功返回S</returns>
        public string GetCheckMode(string MOCODE, string WOCode, string OpSeq, string cInvCode, string SoCode, string SoSortSeq)
        {
            // Callers should treat only "S" as success. Every other return value is a message
            // text, never an error code.
            LogHelper.WriteLog("GetCheckMode", "WOCode:" + WOCode);
            StringBuilder sbInputXML = new StringBuilder();
            string strSql = "";
            string strResult = "";
            SqlMESHelper sqlHelper = new SqlMESHelper();
            List<string> listStr = new List<string>();

            // A single existing row for this order and material means the items were loaded
            // earlier, so returning "S" keeps them from being inserted twice.
            strSql = @"SELECT 1 FROM BD_TestModel as BDT WITH(NOLOCK) WHERE BDT.MoCode='" + SqlValue(MOCODE) + "' and BDT.SAP_MATERIAL_NUMBER='" + SqlValue(cInvCode) + "' ";
            DataTable dtBd = sqlHelper.GetDataTable(strSql, "BD_TestModel");
            if (dtBd.Rows.Count > 0)
            {
                return "S";
            }
            // Only warnings ('W') short-circuit here, because the 'W' branch below both records
            // them and returns "S". Recorded errors ('E') do not stop a retry. The WOCode column
            // is compared with MOCODE, matching what the inserts below store in it.
            strSql = @"SELECT 1 FROM WC_Sync_ErrMsg AS wsem WHERE wsem.WOCode='" + SqlValue(MOCODE) + "' AND wsem.cInvCode='" + SqlValue(cInvCode) + "' AND wsem.WCType='WCM' AND wsem.Loge='W' ";
            DataTable dtE = sqlHelper.GetDataTable(strSql, "WC_Sync_ErrMsg");
            if (dtE.Rows.Count > 0)
            {
                return "S";
            }
            //规则：如果物料编码只有数字，视为备货物料
            Regex reg = new Regex("^[0-9]*$");
            // The pattern also matches an empty string, so an empty material code clears the sales
            // order values too. For example, "100200" sends empty SALE_ORDER tags, while "A100-1"
            // keeps them.
            if (reg.IsMatch(cInvCode))
            {
                SoCode = "";
                SoSortSeq = "";
            }
            // The request holds one InspectionInput with the material and the possibly cleared
            // sales order values.
            sbInputXML.Append(@"<Inspection>
                                        <InspectionInput>");
            sbInputXML.Append("                       <SAP_MATERIAL_NUMBER>" + cInvCode + "</SAP_MATERIAL_NUMBER>");
            sbInputXML.Append("                        <SALE_ORDER_NUMBER>" + SoCode + "</SALE_ORDER_NUMBER>");
            sbInputXML.Append("                        <SALE_ORDER_LINE_NUMBER>" + SoSortSeq + "</SALE_ORDER_LINE_NUMBER>");
            sbInputXML.Append(@"   </InspectionInput>
                             </Inspection>");
            try
            {
                WindchillCheckMode.InputParams para = new WindchillCheckMode.InputParams();
                para.inputXML = sbInputXML.ToString();
                WindchillCheckMode.XacuteWSSoapClient pContext = new WindchillCheckMode.XacuteWSSoapClient();
                // If Xacute throws, Close is skipped and the catch below returns the exception
                // text.
                WindchillCheckMode.Rowset XacuteResult = pContext.Xacute(loginname, loginpwd, para);
                pContext.Close();
                // Only the first row is read. An empty rowset falls through to the fixed "MII
                // exception" message at the end of the try block.
                int i = XacuteResult.Row.Count();
                if (i > 0)
                {
                    string OFLAG = XacuteResult.Row[0].OFLAG;
                    StringBuilder MESSG = new StringBuilder(XacuteResult.Row[0].MESSG);
                    // MESSG is appended to the message, so the caller sees the service's own
                    // reason text.
                    if (OFLAG != "S")
                    {//获取返回的数据不正确
                        return "MII调用失败，失败原因：" + MESSG;
                    }
                    // Setting XmlResolver to null stops external resources from being fetched
                    // while the payload is parsed. A missing Inspection or InspectionOutput node
                    // throws NullReferenceException, which the catch turns into a message.
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.XmlResolver = null;
                    xmldoc.LoadXml(MESSG.ToString());
                    XmlNode xn = xmldoc.SelectSingleNode("Inspection").SelectSingleNode("InspectionOutput");
                    //返回标识
                    string returnFlag = xn.SelectSingleNode("RETURN_FLAG").InnerText;
                    // An 'E' row is logged and its message returned as a failure. No items are
                    // stored, and because Loge is 'E', the next call retries the service.
                    if (returnFlag == "E")
                    {
                        string MSG = xn.SelectSingleNode("RETURN_MESSAGE").InnerText;
                        strSql = @"INSERT INTO WC_Sync_ErrMsg (GUID,WOCode,WCType,cInvCode,SoCode,SoSortSeq,Loge,ErrText,CreateUser,CreateDate,cCmpCode)
                    VALUES (NEWID(),'" + SqlValue(MOCODE) + "','WCM','" + SqlValue(cInvCode) + "','" + SqlValue(SoCode) + "','" + SqlValue(SoSortSeq) + "','" + SqlValue(returnFlag) + "','" + SqlValue(MSG) + "','',GETDATE(),'EIPAS')";
                        strResult = sqlHelper.ExecuteSql(strSql);
                        LogHelper.WriteLog("GetCheckMode", MSG);
                        return MSG;
                    }
                    // A 'W' row is stored with Loge 'W' and reported as "S". Later calls for the
                    // same order and material then return "S" at the second lookup without calling
                    // the service.
                    if (returnFlag == "W")
                    {
                        string MSG = xn.SelectSingleNode("RETURN_MESSAGE").InnerText;
                        strSql = @"INSERT INTO WC_Sync_ErrMsg (GUID,WOCode,WCType,cInvCode,SoCode,SoSortSeq,Loge,ErrText,CreateUser,CreateDate,cCmpCode)
                    VALUES (NEWID(),'" + SqlValue(MOCODE) + "','WCM','" + SqlValue(cInvCode) + "','" + SqlValue(SoCode) + "','" + SqlValue(SoSortSeq) + "','" + SqlValue(returnFlag) + "','" + SqlValue(MSG) + "','',GETDATE(),'EIPAS')";
                        strResult = sqlHelper.ExecuteSql(strSql);
                        LogHelper.WriteLog("GetCheckMode", MSG);
                        return "S";
                    }
                    // The node name is lower-camel "inspectionItems", unlike the upper-case names
                    // around it; XPath matching is case-sensitive.
                    XmlNodeList xnList = xn.SelectSingleNode("inspectionItems").SelectNodes("InspectionItem");
                    foreach (XmlNode sn in xnList)
                    {
                        // Empty or literal "NULL" line numbers become "0" before leading zeros are
                        // stripped.
                        string _procSeqr = sn.SelectSingleNode("PROCEDURE_LINE_NUMBER").InnerText.Trim() == "" || sn.SelectSingleNode("PROCEDURE_LINE_NUMBER").InnerText.Trim() == "NULL" ? "0" : sn.SelectSingleNode("PROCEDURE_LINE_NUMBER").InnerText.Trim();
                        // Stripping leading zeros turns "0020" into "20" and "0" into "". The
                        // stripped text is what is used in the MO_ROUTE lookup and stored in
                        // PROCEDURE_LINE_NUMBER.
                        _procSeqr = _procSeqr.TrimStart('0');
                        int i1 = int.Parse(_procSeqr == "" ? "0" : _procSeqr);
                        // A null or empty OpSeq becomes "0". Non-numeric text makes int.Parse
                        // throw, and the whole call then returns the error message from the catch.
                        OpSeq = OpSeq == "" || OpSeq == null ? "0" : OpSeq;
                        int opSeq = int.Parse(OpSeq);
                        // Items whose line number matches a route step of this order with ConCode
                        // 'ZP01' are skipped and not stored.
                        strSql = "SELECT 1 FROM MO_ROUTE AS mr WHERE mr.MoCode='" + SqlValue(MOCODE) + "' AND mr.OpSeq='" + SqlValue(_procSeqr) + "' AND mr.ConCode='ZP01'";
                        DataRow dr2 = sqlHelper.GetDataRow(strSql, "MO_ROUTE");
                        if (dr2 != null)
                        {
                            continue;
                        }
                        string InspectionName = sn.SelectSingleNode("PROCEDURE_NAME").InnerText.Trim();
                        // Empty values for this field and for the sampling minimum, mode, standard
                        // value and both limits are stored as "0". The other fields keep empty
                        // text.
                        string InspectionNo = sn.SelectSingleNode("INSPECTION_NO").InnerText.Trim() == "" || sn.SelectSingleNode("INSPECTION_NO").InnerText.Trim() == null ? "0" : sn.SelectSingleNode("INSPECTION_NO").InnerText.Trim();
                        string InspectionType = sn.SelectSingleNode("INSPECTION_METHOD").InnerText.Trim();
                        string InspectionCount = sn.SelectSingleNode("INSPECTION_FREQUENCY_NUMBER").InnerText.Trim();
                        string InspectionSamplingRate = sn.SelectSingleNode("INSPECTION_SAMPLING_RATE").InnerText.Trim();
                        string InspectionSamplingNo = sn.SelectSingleNode("INSPECTION_SAMPLING_MINIMUM_AMOUNT").InnerText.Trim() == "" || sn.SelectSingleNode("INSPECTION_SAMPLING_MINIMUM_AMOUNT").InnerText.Trim() == null ? "0" : sn.SelectSingleNode("INSPECTION_SAMPLING_MINIMUM_AMOUNT").InnerText.Trim();
                        // Removes all whitespace, including ordinary spaces, and then maps
                        // characters to safe substitutes. The tags "<font>" and "</font>" are
                        // replaced before "<" and ">", so they become spaces rather than 《font》.
                        // Apostrophes become ’, which is why this value is put into the SQL
                        // without SqlValue. Example: "a, b<br>'x'" becomes "a，b《br》’x’".
                        string InspectionRemark = sn.SelectSingleNode("INSPECTION_CONTENT").InnerText.Trim().Replace("\n", "").Replace(" ", "").Replace("\t", "").Replace("\r", "").Replace("\"", "/").Replace("\\", "//")
                            .Replace(",", "，").Replace("</font>", " ").Replace("<font>", " ").Replace("<", "《").Replace(">", "》").Replace("'", "’").Replace("&nbsp;", " ");
                        string InspectionTool = sn.SelectSingleNode("INSPECTION_MODE").InnerText.Trim() == "" || sn.SelectSingleNode("INSPECTION_MODE").InnerText.Trim() == null ? "0" : sn.SelectSingleNode("INSPECTION_MODE").InnerText.Trim();
                        string InspectionCode = sn.SelectSingleNode("INSPECTION_CATEGORY_NUMBER").InnerText.Trim();
                        string InspectionDrawing = sn.SelectSingleNode("INSPECTION_DRAWING").InnerText.Trim();
                        string InspectionUnit = sn.SelectSingleNode("INSPECTION_UNIT").InnerText.Trim();
                        string InspectionStandardValue = sn.SelectSingleNode("INSPECTION_STANDARD_VALUE").InnerText.Trim() == "" || sn.SelectSingleNode("INSPECTION_STANDARD_VALUE").InnerText.Trim() == null ? "0" : sn.SelectSingleNode("INSPECTION_STANDARD_VALUE").InnerText.Trim();
                        string InspectionUpperLimit = sn.SelectSingleNode("INSPECTION_UPPER_LIMIT").InnerText.Trim() == "" || sn.SelectSingleNode("INSPECTION_UPPER_LIMIT").InnerText.Trim() == null ? "0" : sn.SelectSingleNode("INSPECTION_UPPER_LIMIT").InnerText.Trim();
                        string InspectionLowerLimit = sn.SelectSingleNode("INSPECTION_LOWER_LIMIT").InnerText.Trim() == "" || sn.SelectSingleNode("INSPECTION_LOWER_LIMIT").InnerText.Trim() == null ? "0" : sn.SelectSingleNode("INSPECTION_LOWER_LIMIT").InnerText.Trim();
                        string InspectionSecondaryImportance = sn.SelectSingleNode("INSPECTION_SECONDARY_IMPORTANCE").InnerText.Trim();
                        // Items whose procedure name is "油漆" are read but never stored.
                        if (InspectionName != "油漆")
                        {
                            strSql = @"INSERT INTO BD_TestModel (GUID,WOCode,MoCode,SAP_MATERIAL_NUMBER,PROCEDURE_LINE_NUMBER,SALE_ORDER_NUMBER,SALE_ORDER_LINE_NUMBER,PROCEDURE_NAME,INSPECTION_METHOD,INSPECTION_FREQUENCY_NUMBER,INSPECTION_SAMPLING_RATE, INSPECTION_SAMPLING_MINIMUM_AMOUNT,
                                INSPECTION_CONTENT,INSPECTION_MODE,INSPECTION_CATEGORY_NUMBER,INSPECTION_DRAWING,INSPECTION_UNIT,INSPECTION_STANDARD_VALUE,INSPECTION_UPPER_LIMIT,INSPECTION_LOWER_LIMIT,CreateUser,CreateDate,cCmpCode,ArraySeq,Importance)
                                VALUES(NEWID(),'" + SqlValue(WOCode) + "','" + SqlValue(MOCODE) + "','" + SqlValue(cInvCode) + "','" + SqlValue(_procSeqr) + "','" + SqlValue(SoCode) + "','" + SqlValue(SoSortSeq) + "','" + SqlValue(InspectionName) + "','" + SqlValue(InspectionType) + "','" + SqlValue(InspectionCount) + "','" + SqlValue(InspectionSamplingRate) + "','" + SqlValue(InspectionSamplingNo) + "','" + InspectionRemark + "','" + SqlValue(InspectionTool) + "','" + SqlValue(InspectionCode) + "','"
                                + SqlValue(InspectionDrawing) + "','" + SqlValue(InspectionUnit) + "','" + SqlValue(InspectionStandardValue) + "','" + SqlValue(InspectionUpperLimit) + "','" + SqlValue(InspectionLowerLimit) + "','',GETDATE(),'EIPAS','" + SqlValue(InspectionNo) + "','" + SqlValue(InspectionSecondaryImportance) + "')";
                            listStr.Add(strSql);
                            // The lookup runs once per stored item, so the same isTracelogo update
                            // can be queued several times. Running it repeatedly gives the same
                            // result.
                            strSql = @"SELECT * FROM Material_Maindata AS mm WITH(NOLOCK) WHERE mm.MaterialCode='" + SqlValue(cInvCode) + "'";
                            DataRow dr1 = sqlHelper.GetDataRow(strSql, "Material_Maindata");
                            if (dr1 != null)
                            {
                                strSql = @"UPDATE Material_Maindata SET isTracelogo = '1' WHERE MaterialCode='" + SqlValue(cInvCode) + "'";
                                listStr.Add(strSql);
                            }
                        }
                    }
                    // All queued inserts and updates go to ExecComplexSQL together. Only its exact
                    // text "操作成功!" maps to "S"; any other text is returned to the caller
                    // unchanged.
                    strResult = sqlHelper.ExecComplexSQL(listStr, true);
                    if (strResult == "操作成功!")
                    {
                        return "S";
                    }
                    return strResult;
                }
                return "检验模型接口调用MII异常。";
            }
            catch (Exception ex)
            {
                // Covers SOAP faults, XML parse errors, missing nodes and number parsing failures
                // alike, returning only the exception's message.
                return "检验模型接口发生错误，错误原因：" + ex.Message;
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal; for example,
        /// "A'B" becomes "A''B". A null stays null and concatenates as empty text.
        /// </summary>
        private static string SqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
