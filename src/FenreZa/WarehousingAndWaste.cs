/*
 * Holds a plain schedule record class and two classes that exchange stock data through SOAP Xacute
 * calls. WarehousingInfoSend builds an XML deletion request from PO code and sequence pairs, sends
 * it, and parses the per-item results from the returned outputXML into a table. It also applies
 * warehousing feedback to T_LabPrint in one batched SQL call. Waste posts single scrap movements
 * in and out and cancels a material document, each copying the flag and message from the first
 * returned row and taking the voucher number and year only when the flag is "S" or "W".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Configuration;
using EIPAS.eDataAccess;
using EIPAS.eCommonLibrary;


namespace FenreZa
{
    /// <summary>
    /// 看板排程类
    /// </summary>
    public class TeamDayPlanClass
    {
        /// <summary>生产订单号</summary>
        private string _aufnr;
        /// <summary>生产订单号</summary>
        public string aufnr { get { return _aufnr; } set { _aufnr = value; } }
        /// <summary>客户订单号</summary>
        private string _kdauf;
        /// <summary>客户订单号</summary>
        public string kdauf { get { return _kdauf; } set { _kdauf = value; } }
        /// <summary>客户订单项目</summary>
        private string _kdpos;
        /// <summary>客户订单项目</summary>
        public string kdpos { get { return _kdpos; } set { _kdpos = value; } }
        /// <summary>物料描述</summary>
        private string _name1;
        /// <summary>物料描述</summary>
        public string name1 { get { return _name1; } set { _name1 = value; } }
        /// <summary>计划完成日期</summary>
        private string _edatu;
        /// <summary>计划完成日期</summary>
        public string edatu { get { return _edatu; } set { _edatu = value; } }
        /// <summary>备注</summary>
        private string _text1;
        /// <summary>备注</summary>
        public string text1 { get { return _text1; } set { _text1 = value; } }
    }

    /// <summary>
    /// 入库反馈
    /// </summary>
    public class WarehousingInfoSend
    {
        /// <summary>
        /// Credentials from the LoginName and Loginpwd app settings, read per instance and sent on
        /// every Xacute call in this class.
        /// </summary>
        public string loginname = ConfigurationManager.AppSettings["LoginName"];
        public string loginpwd = ConfigurationManager.AppSettings["Loginpwd"];

        /// <summary>
        /// 删除WMS处理PO
        /// </summary>
        /// <param name="dtSend"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        public void SendWarehousingInfo(DataTable dtSend, ref string OFLAG, ref string MESSG, ref DataTable dtReceive)
        {
            // The request is built outside the try, so an exception from a missing POCode or
            // POCodeOpSeq column reaches the caller instead of setting OFLAG; an empty table still
            // produces a request with an empty T_LIST.
            StringBuilder stbPostXML = new StringBuilder();
            stbPostXML.Append("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?>");
            stbPostXML.Append("<ZRFC_PROCESS_PO_DELETE> \r\n" +
                                "                                <TABLES>\r\n" + "                                        <T_LIST>");
            // Each row becomes one item, with EBELN taken from POCode and EBELP from POCodeOpSeq.
            foreach (DataRow drHead in dtSend.Rows)
            {
                stbPostXML.Append("<item>\r\n" +
                                  "                                      <EBELN>" + drHead["POCode"].ToString() + "</EBELN>");
                stbPostXML.Append("      <EBELP>" + drHead["POCodeOpSeq"].ToString() + "</EBELP>");
                stbPostXML.Append("</item>");
            }
            stbPostXML.Append("           </T_LIST>\r\n" +
                               "                                </TABLES>\r\n" +
                               "                            </ZRFC_PROCESS_PO_DELETE>");

            try
            {
                MIIDelProcessPo.InputParams xInput = new MIIDelProcessPo.InputParams();
                xInput.inputXML = stbPostXML.ToString();
                MIIDelProcessPo.XacuteWSSoapClient client = new MIIDelProcessPo.XacuteWSSoapClient();
                MIIDelProcessPo.Rowset MIIDPP = client.Xacute(loginname, loginpwd, xInput);
                client.Close();

                // Only the first returned row is used: its oflag and messg become the overall
                // result, and its outputXML carries the per-item results.
                int count = MIIDPP.Row.Count();
                if (count > 0)
                {
                    string oflag = MIIDPP.Row[0].oflag;
                    string messg = MIIDPP.Row[0].messg;
                    // A separate try lets a parse failure keep the service's message: MESSG
                    // becomes messg followed by the exception text, and dtReceive is left as the
                    // caller passed it.
                    try
                    {
                        // Result table handed back through dtReceive; its GUID column is filled
                        // from each item's EBELP.
                        DataTable dt = new DataTable("dtReceive");
                        dt.Columns.Add("GUID", typeof(string));
                        dt.Columns.Add("OFLAG", typeof(string));
                        dt.Columns.Add("MESSG", typeof(string));


                        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                        doc.LoadXml(MIIDPP.Row[0].outputXML);
                        // SelectSingleNode on the document matches only a root element named
                        // T_REST; any other root gives null, and the next line throws
                        // NullReferenceException, which the inner catch handles.
                        System.Xml.XmlNode root = doc.SelectSingleNode("T_REST");
                        System.Xml.XmlNodeList nodeList = root.SelectNodes("item");

                        // Each item must have EBELP, OFLAG and MESSG children, or the null node
                        // throws. For example, an item with EBELP 10, OFLAG S and MESSG ok becomes
                        // the row GUID=10, OFLAG=S, MESSG=ok.
                        foreach (System.Xml.XmlNode nd in nodeList)
                        {
                            string guid = nd.SelectSingleNode("EBELP").InnerText.ToString();
                            string flag = nd.SelectSingleNode("OFLAG").InnerText.ToString();
                            string msg = nd.SelectSingleNode("MESSG").InnerText.ToString();
                            DataRow dr = dt.NewRow();
                            dr["GUID"] = guid;
                            dr["OFLAG"] = flag;
                            dr["MESSG"] = msg;
                            dt.Rows.Add(dr);
                        }
                        // The outputs are set only after every item has parsed, so a parse failure
                        // never leaves a partly filled dtReceive.
                        OFLAG = oflag;
                        MESSG = messg;
                        dtReceive = dt;
                    }
                    catch (Exception ex)
                    {
                        OFLAG = "E";
                        MESSG = messg + ex.Message;
                    }
                }
                else
                {
                    // An empty reply is reported as "E" with a fixed message and is not logged.
                    OFLAG = "E";
                    MESSG = "未接收到MII返回数据！";
                }
            }
            catch (Exception ex)
            {
                // Covers failures of the Xacute call, Close and the row count.
                OFLAG = "E";
                MESSG = ex.Message;
            }
        }

        /// <summary>
        /// 接收EWMS入库反馈
        /// </summary>
        /// <param name="_MESWarehousingInfoClass"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        public void ReceiveWarehousingInfo(EntityClass.MESWarehousingInfoClass[] _MESWarehousingInfoClass, ref string OFLAG, ref string MESSG)
        {
            // Statements are collected in sqlList and executed only after every record has been
            // checked, so an early return leaves the database untouched.
            SqlMESHelper sqlHelper = new SqlMESHelper();
            string result = "";
            string strSql = "";
            List<string> sqlList = new List<string>();
            try
            {
                // A null array is reported and logged; an empty array returns "E" without a log
                // entry.
                if (_MESWarehousingInfoClass != null)
                {
                    if (_MESWarehousingInfoClass.Length == 0)
                    {
                        OFLAG = "E";
                        MESSG = "MES未获取到入库信息反馈数据！";
                        return;
                    }
                    for (int i = 0; i < _MESWarehousingInfoClass.Length; i++)
                    {
                        string barCode = _MESWarehousingInfoClass[i].BARCODE;
                        string vNo = _MESWarehousingInfoClass[i].VoucherNo;
                        string vYear = _MESWarehousingInfoClass[i].Years;
                        // A null or empty QTY defaults to "0", so a record without a quantity
                        // still marks the label as in warehouse, with InWhQty 0.
                        string rQty = (_MESWarehousingInfoClass[i].QTY != null && _MESWarehousingInfoClass[i].QTY != "") ? _MESWarehousingInfoClass[i].QTY : "0";
                        string strSqlToOdr = "SELECT 1  FROM T_LabPrint AS tlp WHERE tlp.cBarCode=" + SqlHelper.SqlQ(barCode);
                        // The first barcode not found in T_LabPrint ends the whole call, and
                        // nothing queued for earlier records is executed.
                        DataRow dr = sqlHelper.GetDataRow(strSqlToOdr, "T_LabPrint");
                        if (dr == null)
                        {
                            OFLAG = "E";
                            MESSG = "未在MES中找到【" + barCode + "】!";
                            return;
                        }
                        decimal qtyValue;
                        // An unparsable quantity also aborts the whole call before any execution;
                        // parsing uses the invariant culture, so "12.50" gives 12.50.
                        if (!decimal.TryParse(rQty, NumberStyles.Number, CultureInfo.InvariantCulture, out qtyValue))
                        {
                            OFLAG = "E";
                            MESSG = "【" + barCode + "】的入库数量【" + rQty + "】无效!";
                            return;
                        }
                        // Marks the label as warehoused with the current server time, the parsed
                        // quantity written with a dot decimal, and the voucher number and year of
                        // the posting.
                        strSql = " UPDATE T_LabPrint SET IsInWh =1,dInWhDate = GETDATE(),InWhQty = " + qtyValue.ToString(CultureInfo.InvariantCulture) + ",cInWhVoucherNo = " + SqlHelper.SqlQ(vNo) + ",cInWhYears =" + SqlHelper.SqlQ(vYear) + " WHERE cBarCode=" + SqlHelper.SqlQ(barCode);
                        sqlList.Add(strSql);
                    }
                    // Every queued update runs in one call, and the result is judged by comparing
                    // the returned text with the success string.
                    result = sqlHelper.ExecComplexSQL(sqlList,true);
                    if (result == "操作成功!")
                    {
                        OFLAG = "S";
                        MESSG = "操作成功!";
                    }
                    else
                    {
                        OFLAG = "E";
                        MESSG = result;
                        // Only a failed batch is logged here; success writes no log entry.
                        LogHelper.WriteLog("ReceiveWarehousingInfo", result);
                    }
                }
                else
                {
                    OFLAG = "E";
                    MESSG = "为获取到EWMS的反馈信息！";
                    LogHelper.WriteLog("ReceiveWarehousingInfo", "为获取到EWMS的反馈信息");
                }
            }
            catch (Exception ex)
            {
                OFLAG = "E";
                MESSG = "接收入库反馈信息出错，出错原因：" + ex.Message;
                LogHelper.WriteLog("ReceiveWarehousingInfo", "接收入库反馈信息出错，出错原因：" + ex.Message);
            }

        }

    }


    /// <summary>
    /// 二级不良
    /// </summary>
    public class Waste
    {
        public string loginname = ConfigurationManager.AppSettings["LoginName"];
        public string loginpwd = ConfigurationManager.AppSettings["Loginpwd"];

        /// <summary>
        /// 废品入库
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="MoveText"></param>
        /// <param name="MOCode"></param>
        /// <param name="RptQty"></param>
        /// <param name="OffGradeCode"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        /// <param name="VoucherNo"></param>
        /// <param name="Years"></param>
        public void Waste_In(string guid, string MoveText, string MOCode, double RptQty, string OffGradeCode, ref string OFLAG, ref string MESSG, ref string VoucherNo, ref string Years)
        {
            // There is no try in this method, so failures from the client, Xacute or Close reach
            // the caller. MOCode goes to inputCode and MoveText to inputGrund.
            WasteIn.InputParams xInput = new WasteIn.InputParams();
            xInput.inputCode = MOCode;
            xInput.inputGuid = guid;
            xInput.inputQty = RptQty;
            // XmlSerializer sends a value-type member only when its Specified flag is true, so
            // without this line inputQty would be omitted.
            xInput.inputQtySpecified = true;
            xInput.inputOffGradeCode = OffGradeCode;
            xInput.inputGrund = MoveText;

            WasteIn.XacuteWSSoapClient client = new WasteIn.XacuteWSSoapClient();
            WasteIn.Rowset MIIWI = client.Xacute(loginname, loginpwd, xInput);
            client.Close();

            // Only the first returned row is used.
            int count = MIIWI.Row.Count();
            if (count > 0)
            {

                string oflag = MIIWI.Row[0].OFLAG;
                string messg = MIIWI.Row[0].MESSG;
                // Flags other than "S" or "W" are passed through with their message and leave
                // VoucherNo and Years unchanged; "S" and "W" also copy the voucher number and
                // year.
                if (oflag != "S" && oflag != "W")
                {
                    OFLAG = oflag;
                    MESSG = messg;
                }
                else
                {
                    OFLAG = oflag;
                    MESSG = messg;
                    VoucherNo = MIIWI.Row[0].VoucherNo;
                    Years = MIIWI.Row[0].Years;
                }
            }
            else
            {
                // An empty reply becomes "E" with a fixed message.
                OFLAG = "E";
                MESSG = "废品入库未接收到MII数据。";
            }

        }

        /// <summary>
        /// 不良品申请出库
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="MOCode"></param>
        /// <param name="RptQty"></param>
        /// <param name="CostCenter"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        /// <param name="VoucherNo"></param>
        /// <param name="Years"></param>
        public void Waste_Out(string guid, string MOCode, double RptQty, string CostCenter, ref string OFLAG, ref string MESSG, ref string VoucherNo, ref string Years)
        {
            // Same pattern as Waste_In, but wrapped in a try so that failures become an "E"
            // result.
            try
            {
                WasteOut.InputParams xInput = new WasteOut.InputParams();
                xInput.GUID = guid;
                xInput.woCode = MOCode;
                xInput.rptQty = RptQty;
                xInput.costCenter = CostCenter;
                // Required for rptQty to be serialized, for the same Specified reason as
                // inputQtySpecified.
                xInput.rptQtySpecified = true;
                WasteOut.XacuteWSSoapClient client = new WasteOut.XacuteWSSoapClient();
                WasteOut.Rowset MIIWI = client.Xacute(loginname, loginpwd, xInput);
                client.Close();

                int count = MIIWI.Row.Count();
                if (count > 0)
                {

                    string oflag = MIIWI.Row[0].OFLAG;
                    string messg = MIIWI.Row[0].MESSG;
                    // Any flag other than "S" or "W" returns early with VoucherNo and Years
                    // untouched.
                    if (oflag != "S" && oflag != "W")
                    {
                        OFLAG = oflag;
                        MESSG = messg;
                        return;
                    }
                    else
                    {
                        OFLAG = oflag;
                        MESSG = messg;
                        VoucherNo = MIIWI.Row[0].VoucherNo;
                        Years = MIIWI.Row[0].Years;
                    }
                }
                else
                {
                    // An empty reply becomes "E" with a fixed message.
                    OFLAG = "E";
                    MESSG = "废品出库未接收到mii数据。";
                    return;
                }
            }
            catch (Exception ex)
            {
                // The exception text is appended to a fixed prefix, and the voucher refs are left
                // unchanged.
                OFLAG = "E";
                MESSG = "废品出库接口发生错误，错误原因：" + ex.Message;
                return;
            }
        }

        /// <summary>
        /// 取消物料凭证
        /// </summary>
        /// <param name="VoucherNo"></param>
        /// <param name="Years"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        public void cel_Material_Document(string VoucherNo, string Years, ref string OFLAG, ref string MESSG, ref string SuccVoucherNo, ref string SuccYears)
        {
            try
            {
                // The voucher number and year go in as I_MBLNR and I_MJAHR; on "S" or "W" the
                // reply's E_MBLNR and E_MJAHR go to SuccVoucherNo and SuccYears.
                MIICelGoodsDoc.InputParams xInput = new MIICelGoodsDoc.InputParams();
                xInput.I_MBLNR = VoucherNo;
                xInput.I_MJAHR = Years;
                MIICelGoodsDoc.XacuteWSSoapClient client = new MIICelGoodsDoc.XacuteWSSoapClient();
                MIICelGoodsDoc.Rowset MIICGD = client.Xacute(loginname, loginpwd, xInput);
                client.Close();

                int count = MIICGD.Row.Count();
                if (count > 0)
                {

                    string oflag = MIICGD.Row[0].OFLAG;
                    string messg = MIICGD.Row[0].MESSG;
                    // A flag other than "S" or "W" returns early, leaving SuccVoucherNo and
                    // SuccYears as the caller passed them.
                    if (oflag != "S" && oflag != "W")
                    {
                        OFLAG = oflag;
                        MESSG = messg;
                        return;
                    }
                    else
                    {
                        OFLAG = oflag;
                        MESSG = messg;
                        SuccVoucherNo = MIICGD.Row[0].E_MBLNR;
                        SuccYears = MIICGD.Row[0].E_MJAHR;
                    }
                }
                else
                {
                    // An empty reply is reported as "E" with a fixed message.
                    OFLAG = "E";
                    MESSG = "取消物料凭证接口调用mii错误。未获取到数据";
                    return;
                }
            }
            catch (Exception ex)
            {
                // Failures of the client, the call or Close are reported as "E" with the exception
                // text after a fixed prefix.
                OFLAG = "E";
                MESSG = "取消物料凭证时失败失败原因:" + ex.Message;
                return;
            }
        }
    }

 

}
