/*
 * Fetches the inspection and processing drawings for one work order and material from a remote
 * SOAP service and records them. The request may carry a shortened material code, but every stored
 * row uses the code as given. The reply is base64-encoded XML. Each output becomes a queued
 * drawing insert or a queued error or warning row. All queued statements run as one batch at the
 * end. The outcome is reported through the two ref parameters: ELOGE is "S", "W" or "E", and MASSG
 * holds the matching text. Every path, including exceptions, assigns both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml;
using System.Configuration;
using System.Text;
using System.Data;
namespace FenreZa
{
    /// <summary>
    /// MII_wincchill 接口
    /// 检验图纸接口
    /// </summary>
    public class MII_WindchillDrawing
    {
        /// <summary>
        /// Both values are read from appSettings when an instance is created and are sent with the
        /// Xacute call.
        /// </summary>
        public string loginname = ConfigurationManager.AppSettings["LoginName"];
        public string loginpwd = ConfigurationManager.AppSettings["Loginpwd"];
        /// <summary>
        /// The inputs WoCode and cInvCodes are used as passed when writing to WC_Drawing and
        /// WC_Sync_ErrMsg. Only the request sent to the service uses the shortened code.
        /// </summary>
        public void getDrawing(string WoCode,string cInvCodes,ref string ELOGE, ref string MASSG)
        {
            string strSql = "";
            string strResult = "";
            string strErrMsg = "";
            int errorNo = 0;
            EIPAS.eDataAccess.SqlMESHelper sqlHelper = new EIPAS.eDataAccess.SqlMESHelper();
            List<string> listStr = new List<string>();
            StringBuilder inputXml = new StringBuilder();
            // A null cInvCodes throws here, before the try block, so ELOGE and MASSG are not
            // assigned in that case.
            int codeLength = cInvCodes.Length;
            string cInvCode = "";
            //规则：如果物料编码的长度为11且是数字串，只需取前9位；
            if (codeLength == 11)
            {
                System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"^\d{11}$");
                if (reg.IsMatch(cInvCodes))
                {
                    cInvCode = cInvCodes.Substring(0, 9);
                }
                else
                {
                    cInvCode = cInvCodes;
                }
            }
            else
            {
                cInvCode = cInvCodes;
            }
            // The request always carries two DrawingInput entries for the same material: one for
            // the inspection drawing and one for the processing drawing.
            inputXml.Append(@"<Drawing>
                               <DrawingInputs>");
            //检验图纸
            inputXml.Append(@"<DrawingInput>
                                   <SAP_MATERIAL_NUMBER>" + cInvCode + "</SAP_MATERIAL_NUMBER>");
            inputXml.Append(@"   <DRAWING_TYPE>INSPECTION_DRAWING</DRAWING_TYPE>");
            inputXml.Append(@"</DrawingInput>");
            //加工图纸
            inputXml.Append(@"<DrawingInput>
                                   <SAP_MATERIAL_NUMBER>" + cInvCode + "</SAP_MATERIAL_NUMBER>");
            inputXml.Append(@"   <DRAWING_TYPE>PROCESSING_DRAWING</DRAWING_TYPE>");
            inputXml.Append(@"</DrawingInput>");
            inputXml.Append(@"</DrawingInputs>
                       </Drawing>");
            try
            {
                WindchillDrawing.InputParams para = new WindchillDrawing.InputParams();
                para.inputXML = inputXml.ToString();
                WindchillDrawing.XacuteWSSoapClient pContext = new WindchillDrawing.XacuteWSSoapClient();
                // The client is used once per call and its result is read from the first row only.
                WindchillDrawing.Rowset XacuteResult = pContext.Xacute(loginname, loginpwd, para);
                int i = XacuteResult.Row.Count();
                if (i > 0)
                {
                    string OFLAG = XacuteResult.Row[0].OFLAG;
                    StringBuilder MESSG = new StringBuilder(XacuteResult.Row[0].MESSG);
                    // A flag other than "S" ends the call with ELOGE "E", and nothing is written
                    // to the database.
                    if (OFLAG != "S")
                    {//获取返回的数据不正确
                        ELOGE = "E";
                        MASSG = "MII调用失败，失败原因：" + MESSG;
                    }
                    else
                    {
                        //将字符串base64解码后得到原始字符串RtMsg
                        byte[] RtOut = Convert.FromBase64String(MESSG.ToString());
                        // The bytes decoded from MESSG are read as UTF-8 text and then parsed as
                        // XML. Invalid base64 or XML throws and is reported by the catch below.
                        string RtMsg = System.Text.Encoding.UTF8.GetString(RtOut);
                        XmlDocument xmldoc = new XmlDocument();
                        xmldoc.XmlResolver = null;
                        xmldoc.LoadXml(RtMsg.ToString());
                        XmlNode xn = xmldoc.SelectSingleNode("Drawing").SelectSingleNode("DrawingOutputs");
                        XmlNodeList xnList = xn.SelectNodes("DrawingOutput");
                        // The outputs are handled in document order, and only SQL is queued here.
                        // Nothing is executed until the whole reply has been read.
                        foreach (XmlNode sn in xnList)
                        {
                            string RETURN_FLAG = sn.SelectSingleNode("RETURN_FLAG").InnerText.Trim();
                            if (RETURN_FLAG == "E")
                            {
                                string RETURN_MESSAGE = sn.SelectSingleNode("RETURN_MESSAGE").InnerText.Trim();
                                // Apostrophes and commas are swapped for full-width characters,
                                // which is why this message goes into the SQL without SqlValue.
                                // The log entry and strErrMsg still use the raw text.
                                RETURN_MESSAGE = RETURN_MESSAGE.Replace("'", "’").Replace(",", "，");
                                strSql = @"INSERT INTO WC_Sync_ErrMsg (GUID,WOCode,WCType,cInvCode,Loge,ErrText,CreateUser,CreateDate,cCmpCode)";
                                strSql += @"VALUES (NEWID(),'" + SqlValue(WoCode) + "','WD','" + SqlValue(cInvCodes) + "','" + SqlValue(RETURN_FLAG) + "','" + RETURN_MESSAGE + "','',GETDATE(),'EIPAS')";
                                listStr.Add(strSql);
                                // Each error is numbered in turn and ends with "<br/>". For
                                // example, two errors give "1物料号：X发生异常…。<br/>2物料号：X发生异常…。<br/>".
                                strErrMsg = strErrMsg + (++errorNo) + "物料号：" + cInvCodes + "发生异常,异常原因；" + sn.SelectSingleNode("RETURN_MESSAGE").InnerText.Trim() + "。<br/>";
                                EIPAS.eCommonLibrary.LogHelper.WriteLog("getDrawing", sn.SelectSingleNode("RETURN_MESSAGE").InnerText.Trim());
                            }
                            // Warnings are recorded and logged but do not increase errorNo, so a
                            // reply that holds only warnings and drawings still ends with ELOGE
                            // "S".
                            if (RETURN_FLAG == "W")
                            {
                                string RETURN_MESSAGE = sn.SelectSingleNode("RETURN_MESSAGE").InnerText.Trim();
                                RETURN_MESSAGE = RETURN_MESSAGE.Replace("'", "’").Replace(",", "，");
                                strSql = @"INSERT INTO WC_Sync_ErrMsg (GUID,WOCode,WCType,cInvCode,Loge,ErrText,CreateUser,CreateDate,cCmpCode)";
                                strSql += @"VALUES (NEWID(),'" + SqlValue(WoCode) + "','WD','" + SqlValue(cInvCodes) + "','" + SqlValue(RETURN_FLAG) + "','" + RETURN_MESSAGE + "','',GETDATE(),'EIPAS')";
                                listStr.Add(strSql);
                                EIPAS.eCommonLibrary.LogHelper.WriteLog("getDrawing", sn.SelectSingleNode("RETURN_MESSAGE").InnerText.Trim());
                            }
                            else if (RETURN_FLAG == "S")
                            {
                                // A missing child node throws NullReferenceException, and the
                                // catch then reports the whole call as "E", discarding everything
                                // queued so far.
                                string DRAWING_NUMBER = sn.SelectSingleNode("DRAWING_NUMBER").InnerText.Trim();
                                string DRAWING_VERSION = sn.SelectSingleNode("DRAWING_VERSION").InnerText.Trim();
                                string DRAWING_TYPE = sn.SelectSingleNode("DRAWING_TYPE").InnerText.Trim();
                                string DRAWING_STORAGE_PATH = sn.SelectSingleNode("DRAWING_STORAGE_PATH").InnerText.Trim();
                                //检查参数集
                                strSql = "SELECT 1 FROM WC_Drawing AS wd WITH (NOLOCK)  WHERE wd.WOCode='" + SqlValue(WoCode) + "' AND wd.cInvCode='" + SqlValue(cInvCodes) + "' AND wd.DrawingCode='" + SqlValue(DRAWING_NUMBER) + "'"
                                    + "AND wd.Version='" + SqlValue(DRAWING_VERSION) + "'";
                                // A drawing already stored for this work order, material, number
                                // and version is skipped before any insert is queued.
                                DataRow dr = sqlHelper.GetDataRow(strSql, "WC_Drawing");
                                //存在重复的数据
                                if (dr != null)
                                {
                                    continue;
                                }
                                // The NOT EXISTS guard repeats the lookup when the statement
                                // actually runs, so a second output with the same number and
                                // version in the same batch inserts nothing.
                                strSql = "INSERT INTO WC_Drawing (GUID,WOCode,cInvCode,DrawingType,Version,DrawingCode,StoragePath,CreateUser,CreateDate,cCmpCode)"
                                        + "\r\nSELECT NEWID(),'" + SqlValue(WoCode) + "','" + SqlValue(cInvCodes) + "','" + SqlValue(DRAWING_TYPE) + "','" + SqlValue(DRAWING_VERSION) + "','" + SqlValue(DRAWING_NUMBER) + "','" + SqlValue(DRAWING_STORAGE_PATH) + "','',GETDATE(),'EIPAS'"
                                        + "\r\nWHERE NOT EXISTS (SELECT WOCode FROM WC_Drawing WHERE WOCode='" + SqlValue(WoCode) + "' AND cInvCode='" + SqlValue(cInvCodes) + "' AND DrawingCode='" + SqlValue(DRAWING_NUMBER) + "' AND Version='" + SqlValue(DRAWING_VERSION) + "')";
                                listStr.Add(strSql);
                            }
                        }
                        // If any 'E' output was seen, the batch, including its error rows, still
                        // runs. A successful run is reported as "W" together with the numbered
                        // error list, and a failed run as "E" with both the batch failure and that
                        // list.
                        if (errorNo != 0)
                        {
                            strResult = sqlHelper.ExecComplexSQL(listStr, true);
                            if (strResult != "操作成功!")
                            {
                                ELOGE = "E";
                                MASSG = "添加执行失败!失败原因：" + strResult + ",并且存在异常数据：" + strErrMsg;
                            }
                            else
                            {
                                //按正常情况进行维护 但是要给一个警告信息
                                ELOGE = "W";
                                MASSG = "操作成功!但是存在异常信息：" + strErrMsg;
                            }
                        }
                        else
                        {
                            // With no 'E' outputs, the success text "操作成功!" is passed through as
                            // MASSG with ELOGE "S"; any other result becomes ELOGE "E".
                            strResult = sqlHelper.ExecComplexSQL(listStr, true);
                            if (strResult != "操作成功!")
                            {
                                ELOGE = "E";
                                MASSG = "执行失败!失败原因：" + strResult;
                            }
                            else
                            {
                                ELOGE = "S";
                                MASSG = strResult;
                            }
                        }
                    }
                }
                else
                {
                    // An empty rowset from the service is reported as "E" with a fixed message.
                    ELOGE = "E";
                    MASSG = "MII异常，未获取到数据";
                }
            }
            catch (Exception ex)
            {
                // Any exception inside the try block, including base64, XML or missing-node
                // failures, sets ELOGE "E". Queued statements are then never executed.
                ELOGE = "E";
                MASSG = "图纸接口异常，异常原因：" + ex.Message;
            }
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its SQL literal; for example, "A'B"
        /// becomes "A''B". A null stays null and concatenates as empty text.
        /// </summary>
        private static string SqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
