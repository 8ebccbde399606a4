/*
 * Converts purchase-request lines into purchase orders, and deletes purchase-order lines, through
 * two remote SOAP services that take and return XML. Each method builds a request document from
 * the caller's DataTable rows and sends it with the configured credentials. It then parses the XML
 * in the first reply row and joins each returned item back to the matching input rows through a
 * DataView filter, which gives one output row per match. The overall flag and message come back
 * through ref parameters, and failures are caught and reported as E rather than thrown.
 */
using System;
using System.Linq;
using System.Text;
using EIPAS.eCommonLibrary;
using System.Data;
using System.Xml;

namespace FenreZa
{
    /// <summary>
    /// /采购申请转采购单
    /// </summary>
    public class PuRequestToPo
    {
        /// <summary>
        /// These are read from appSettings when the instance is created and sent on the Xacute call
        /// in both methods.
        /// </summary>
        public string loginname = System.Configuration.ConfigurationManager.AppSettings["LoginName"];
        public string loginpwd = System.Configuration.ConfigurationManager.AppSettings["Loginpwd"];
        /// <summary>
        /// dt must have PuRequestCode, PuReauestOpSeq, Qty and dPlanETime, which feed the request,
        /// plus MoCode, OpSeq and dPlanSTime, which are copied into PODT.
        /// </summary>
        public void PuRequestToPoCode(DataTable dt, ref string OFLAG, ref string MESSG, ref DataTable PODT)
        {
            //{采购申请转采购单}-接口
            StringBuilder stxml = new StringBuilder();
            stxml.Append("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?>");
            stxml.Append(@"<ZRFC_PROCESS_PR2PO> 
                                <TABLES>
                                        <T_PR>");
            // One item element is written per input row, so duplicate request lines are sent twice
            // and an empty table sends an empty T_PR list.
            foreach (DataRow row in dt.Rows)
            {
                stxml.Append(@"<item>
                                      <BANFN>" + row["PuRequestCode"].ToString() + "</BANFN>");
                stxml.Append(@"       <BNFPO>" + row["PuReauestOpSeq"].ToString() + "</BNFPO>");
                stxml.Append(@"       <MENGE>" + row["Qty"].ToString() + "</MENGE>");
                stxml.Append(@"       <EINDT>" + row["dPlanETime"].ToString() + "</EINDT>");
                stxml.Append("</item>");
            }

            stxml.Append(@"           </T_PR>
                                </TABLES>
                            </ZRFC_PROCESS_PR2PO>");

            try
            {
                MIIPuRequestToPo.InputParams inputParams = new MIIPuRequestToPo.InputParams();
                inputParams.inputXML = stxml.ToString();
                MIIPuRequestToPo.XacuteWSSoapClient client = new MIIPuRequestToPo.XacuteWSSoapClient();
                MIIPuRequestToPo.Rowset resultData = client.Xacute(loginname, loginpwd, inputParams);
                client.Close();
                int result = resultData.Row.Count();
                // With no reply row the method returns without touching OFLAG, MESSG or PODT.
                if (result > 0)
                {
                    string flag = resultData.Row[0].oflag;
                    string message = resultData.Row[0].messg;
                    LogHelper.WriteLog("PuRequestToPoCode", flag + "  " + message);
                    // The output schema is the input columns plus the purchase order number, its
                    // line, and the per-item flag and message.
                    DataTable allData = new DataTable("interData");
                    allData.Columns.Add("MoCode", typeof(string));
                    allData.Columns.Add("OpSeq", typeof(string));
                    allData.Columns.Add("Qty", typeof(string));
                    allData.Columns.Add("dPlanETime", typeof(string));
                    allData.Columns.Add("PuRequestCode", typeof(string));
                    allData.Columns.Add("PuReauestOpSeq", typeof(string));
                    allData.Columns.Add("POCode", typeof(string));
                    allData.Columns.Add("POCodeOpSeq", typeof(string));
                    allData.Columns.Add("OFLAG", typeof(string));
                    allData.Columns.Add("MESSG", typeof(string));
                    allData.Columns.Add("dPlanSTime", typeof(string));
                    XmlDocument xml = new XmlDocument();
                    xml.XmlResolver = null;
                    xml.LoadXml(resultData.Row[0].outputXML);
                    // The XPath is relative to the document, so the reply's root element must be
                    // T_PO. If it is not, routelist is null and the resulting exception is caught
                    // below and reported as E.
                    XmlNode routelist = xml.SelectSingleNode("T_PO");
                    XmlNodeList items = routelist.SelectNodes("item");
                    foreach (XmlNode row in items)
                    {
                        string PuRequestCode = row.SelectSingleNode("BANFN").InnerText;
                        // Leading zeros are removed so the returned number matches the caller's
                        // PuRequestCode; for example, 0010000123 becomes 10000123. The line number
                        // BNFPO is compared without trimming.
                        PuRequestCode = PuRequestCode.TrimStart(new char[] { '0' });
                        string PuReauestOpSeq = row.SelectSingleNode("BNFPO").InnerText;
                        string POCode = row.SelectSingleNode("EBELN").InnerText;
                        string POCodeOpSeq = row.SelectSingleNode("EBELP").InnerText;
                        string OFLAG1 = row.SelectSingleNode("OFLAG").InnerText;
                        string MESSG1 = row.SelectSingleNode("MESSG").InnerText;
                        #region
                        DataView dv = dt.DefaultView;
                        // Single quotes are doubled so the values stay inside the filter's string
                        // literals. The filter is set on dt's DefaultView, so it stays applied to
                        // the caller's table after the method returns.
                        dv.RowFilter = string.Format("PuRequestCode='{0}' and PuReauestOpSeq='{1}'", PuRequestCode.Replace("'", "''"), PuReauestOpSeq.Replace("'", "''"));
                        // Several input rows can share one request line, for example two orders
                        // feeding the same line. Each match becomes its own output row, and an
                        // item that matches nothing adds no row.
                        for (int j = 0; j < dv.Count; j++)
                        {
                            string MoCode = dv[j]["MoCode"].ToString();
                            string OpSeq = dv[j]["OpSeq"].ToString();
                            string Qty = dv[j]["Qty"].ToString();
                            string dPlanETime = dv[j]["dPlanETime"].ToString();
                            string dPlanSTime = dv[j]["dPlanSTime"].ToString();
                            DataRow newRow = allData.NewRow();
                            // The column was added as MoCode. DataRow lookup falls back to a
                            // case-insensitive match when there is no exact one, so MOCode
                            // resolves to that column.
                            newRow["MOCode"] = MoCode;
                            newRow["OpSeq"] = OpSeq;
                            newRow["Qty"] = Qty;
                            newRow["dPlanETime"] = dPlanETime;
                            newRow["dPlanSTime"] = dPlanSTime;
                            newRow["PuRequestCode"] = PuRequestCode;
                            newRow["PuReauestOpSeq"] = PuReauestOpSeq;
                            newRow["POCode"] = POCode;
                            newRow["POCodeOpSeq"] = POCodeOpSeq;
                            newRow["OFLAG"] = OFLAG1;
                            newRow["MESSG"] = MESSG1;
                            allData.Rows.Add(newRow);
                            LogHelper.WriteLog("PuRequestToPoCode", MoCode + " " + OpSeq + " " + Qty + " " + dPlanETime + " " + PuRequestCode + " " + PuReauestOpSeq + " " + POCode + " " + POCodeOpSeq + " " + OFLAG1 + " " + MESSG1);
                        }
                        #endregion
                    }
                    // The ref arguments are assigned only after every item has been parsed, so a
                    // failure partway through leaves PODT unchanged.
                    OFLAG = flag;
                    MESSG = message;
                    PODT = allData;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, and PODT keeps whatever the caller
                // passed in.
                LogHelper.WriteLog("PuRequestToPoCode", ex.Message);
                OFLAG = "E";
                MESSG = ex.Message;
            }
        }

        /// <summary>
        /// This follows the same steps as PuRequestToPoCode but for deletion. dt needs POCode and
        /// POCodeOpSeq for the request, plus MoCode, OpSeq, PuRequestCode and PuReauestOpSeq for
        /// the output rows.
        /// </summary>
        public void del_PuRequestToPoCode(DataTable dt, ref string OFLAG, ref string MESSG, ref DataTable PODT)
        {
            //{采购申请转采购单}-接口
            StringBuilder stxml = new StringBuilder();
            stxml.Append("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?>");
            stxml.Append(@"<ZRFC_PROCESS_PO_DELETE> 
                                <TABLES>
                                        <T_LIST>");
            foreach (DataRow row in dt.Rows)
            {
                stxml.Append(@"<item>
                                      <EBELN>" + row["POCode"].ToString() + "</EBELN>");
                stxml.Append(@"      <EBELP>" + row["POCodeOpSeq"].ToString() + "</EBELP>");
                stxml.Append("</item>");
            }

            stxml.Append(@"           </T_LIST>
                                </TABLES>
                            </ZRFC_PROCESS_PO_DELETE>");

            try
            {
                MIIDelProcessPo.InputParams inputParams = new MIIDelProcessPo.InputParams();
                inputParams.inputXML = stxml.ToString();
                MIIDelProcessPo.XacuteWSSoapClient client = new MIIDelProcessPo.XacuteWSSoapClient();
                MIIDelProcessPo.Rowset resultData = client.Xacute(loginname, loginpwd, inputParams);
                client.Close();
                int result = resultData.Row.Count();
                if (result > 0)
                {
                    string flag = resultData.Row[0].oflag;
                    string message = resultData.Row[0].messg;
                    LogHelper.WriteLog("del_PuRequestToPoCode", flag + "  " + message);
                    // This inner try separates reply parsing from the call itself. If the XML
                    // cannot be read, the remote flag and message are still returned while PODT
                    // stays unchanged.
                    try
                    {
                        DataTable allData = new DataTable("interData");
                        allData.Columns.Add("MoCode", typeof(string));
                        allData.Columns.Add("OpSeq", typeof(string));
                        allData.Columns.Add("PuRequestCode", typeof(string));
                        allData.Columns.Add("PuReauestOpSeq", typeof(string));
                        allData.Columns.Add("POCode", typeof(string));
                        allData.Columns.Add("POCodeOpSeq", typeof(string));
                        allData.Columns.Add("OFLAG", typeof(string));
                        allData.Columns.Add("MESSG", typeof(string));
                        XmlDocument xml = new XmlDocument();
                        xml.XmlResolver = null;
                        xml.LoadXml(resultData.Row[0].outputXML);
                        // The reply's root element must be T_REST for the item list to be found.
                        XmlNode routelist = xml.SelectSingleNode("T_REST");
                        XmlNodeList items = routelist.SelectNodes("item");
                        foreach (XmlNode row in items)
                        {
                            // Unlike in the conversion method, EBELN keeps its leading zeros, so
                            // it must match the caller's POCode text exactly.
                            string POCode = row.SelectSingleNode("EBELN").InnerText;
                            string POCodeOpSeq = row.SelectSingleNode("EBELP").InnerText;
                            string OFLAG1 = row.SelectSingleNode("OFLAG").InnerText;
                            string MESSG1 = row.SelectSingleNode("MESSG").InnerText;
                            #region
                            DataView dv = dt.DefaultView;
                            // The quotes are doubled in the same way, and the filter is left on
                            // dt's DefaultView just as in PuRequestToPoCode.
                            dv.RowFilter = string.Format("POCode='{0}' and POCodeOpSeq='{1}'", POCode.Replace("'", "''"), POCodeOpSeq.Replace("'", "''"));
                            for (int j = 0; j < dv.Count; j++)
                            {
                                string MoCode = dv[j]["MoCode"].ToString();
                                string OpSeq = dv[j]["OpSeq"].ToString();
                                string PuRequestCode = dv[j]["PuRequestCode"].ToString();
                                string PuReauestOpSeq = dv[j]["PuReauestOpSeq"].ToString();
                                DataRow newRow = allData.NewRow();
                                newRow["MOCode"] = MoCode;
                                newRow["OpSeq"] = OpSeq;
                                newRow["PuRequestCode"] = PuRequestCode;
                                newRow["PuReauestOpSeq"] = PuReauestOpSeq;
                                newRow["POCode"] = POCode;
                                newRow["POCodeOpSeq"] = POCodeOpSeq;
                                newRow["OFLAG"] = OFLAG1;
                                newRow["MESSG"] = MESSG1;
                                allData.Rows.Add(newRow);
                                LogHelper.WriteLog("PuRequestToPoCode", MoCode + " " + OpSeq + "  " + PuRequestCode + " " + PuReauestOpSeq + " " + POCode + " " + POCodeOpSeq + " " + OFLAG1 + " " + MESSG1);
                            }
                            #endregion
                        }
                        OFLAG = flag;
                        MESSG = message;
                        PODT = allData;
                    }
                    catch (Exception)
                    {
                        // Only the overall flag and message reach the caller here, with no
                        // per-line results.
                        OFLAG = flag;
                        MESSG = message;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("del_PuRequestToPoCode", ex.Message);
                // This is reached when the call or reading the reply's first row fails; parsing
                // errors are handled by the inner catch instead.
                OFLAG = "E";
                MESSG = ex.Message;
            }
        }
    }
}
