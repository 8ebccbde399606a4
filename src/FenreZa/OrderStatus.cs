/*
 * Sends production-order operation status changes to an external SOAP service and returns its
 * result for each item. OrderStatusSubmit builds one XML item per input row and posts the whole
 * document in a single Xacute call, using credentials from app settings. It then parses the
 * returned outputXml into a result table with one row per order and operation. OFLAG takes the
 * service's overall flag; MESSG takes the service message on success, or otherwise the joined
 * messages of the items flagged "E".
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml;
using EIPAS.eCommonLibrary;
using System.Configuration;
using EIPAS.eDataAccess;

namespace FenreZa
{
    public class OrderStatus
    {
        public string loginname = ConfigurationManager.AppSettings["LoginName"];
        public string loginpwd = ConfigurationManager.AppSettings["Loginpwd"];

        /// <summary>
        /// dt must have the columns MOCode, OpSeq, OpSeqCtl, OperType and Enable. An empty table
        /// still sends a document with an empty T_INPUT.
        /// </summary>
        public void OrderStatusSubmit(DataTable dt, ref string OFLAG, ref string MESSG, ref DataTable Redt)
        {
            StringBuilder inPutStr = new StringBuilder();
            inPutStr.Append(@"<?xml version=""1.0"" encoding=""UTF-8"" standalone=""no""?>");
            inPutStr.Append(@"<ZRFC_SET_PRODO_STATUS> 
                                <TABLES>
                                        <T_INPUT>");
            foreach (DataRow dr in dt.Rows)
            {
                // Each row becomes one item whose field values are appended as plain text between
                // the tags.
                inPutStr.Append("<item>\r\n"+
                                      "                                      <AUFNR>"+dr["MOCode"].ToString()+"</AUFNR>");
                inPutStr.Append("       <VORNR>"+dr["OpSeq"].ToString()+"</VORNR>");
                inPutStr.Append("       <ISOPR>"+dr["OpSeqCtl"].ToString()+"</ISOPR>");
                inPutStr.Append("       <STATS>"+dr["OperType"].ToString()+"</STATS>");
                inPutStr.Append("       <INACT>"+dr["Enable"].ToString()+"</INACT>");
                inPutStr.Append("</item>");
            }
            inPutStr.Append(@"           </T_INPUT>
                                </TABLES>
                            </ZRFC_SET_PRODO_STATUS>");
            try
            {
                //构造入参
                FenreZa.MIIOrderStatus.InputParams OrderStatus = new FenreZa.MIIOrderStatus.InputParams();
                OrderStatus.inputXml = inPutStr.ToString();

                //接口调用
                FenreZa.MIIOrderStatus.XacuteWSSoapClient OrderStatusServices = new FenreZa.MIIOrderStatus.XacuteWSSoapClient();
                FenreZa.MIIOrderStatus.Rowset rowSet = OrderStatusServices.Xacute(loginname, loginpwd, OrderStatus);
                // The client is closed as soon as the reply arrives; only the returned row set is
                // used after this.
                OrderStatusServices.Close();

                //返回值
                int resVal = rowSet.Row.Count();
                //调用结果
                if (resVal > 0)
                {
                    //接收方法返回值
                    string oflag = rowSet.Row[0].oflag;
                    string messg = rowSet.Row[0].messg;

                    DataTable RETABLE = new DataTable("RETABLE");
                    RETABLE.Columns.Add("MOCode", typeof(string));
                    RETABLE.Columns.Add("OpSeq", typeof(string));
                    RETABLE.Columns.Add("reloge", typeof(string));
                    RETABLE.Columns.Add("remsg", typeof(string));

                    //解析xml
                    XmlDocument xmldoc = new XmlDocument();
                    // With no resolver, external entities and DTD references in the reply are not
                    // fetched.
                    xmldoc.XmlResolver = null;
                    xmldoc.LoadXml(rowSet.Row[0].outputXml);
                    // The XPath is relative to the document node, so it matches only when T_OUTPUT
                    // is the root element. Otherwise xn is null, and the resulting exception is
                    // caught and reported as "E".
                    XmlNode xn = xmldoc.SelectSingleNode("T_OUTPUT");
                    XmlNodeList xnl = xn.SelectNodes("item");
                    string reText = string.Empty;
                    foreach (XmlNode n in xnl)
                    {
                        // Every item must have AUFNR, VORNR, OFLAG and MESSG children; a missing
                        // one throws and fails the whole call.
                        string AUFNR = n.SelectSingleNode("AUFNR").InnerText;
                        string VORNR = n.SelectSingleNode("VORNR").InnerText;
                        string reloge = n.SelectSingleNode("OFLAG").InnerText;
                        string remsg = n.SelectSingleNode("MESSG").InnerText;

                        DataRow DR = RETABLE.NewRow();
                        DR["MOCode"] = AUFNR;
                        DR["OpSeq"] = VORNR;
                        DR["reloge"] = reloge;
                        DR["remsg"] = remsg;

                        RETABLE.Rows.Add(DR);

                        // Builds a log trail of order and operation pairs, for example
                        // "1001,0010|1001,0020|" for two items.
                        reText += AUFNR + "," + VORNR + "|";
                    }

                    OFLAG = oflag;
                    if (oflag == "S")
                    {
                        MESSG = messg;
                    }
                    else
                    {
                        // Error texts are appended with no separator onto whatever MESSG already
                        // held when the method was called.
                        foreach (DataRow item in RETABLE.Rows)
                        {
                            if (item["reloge"].ToString() == "E")
                            {
                                MESSG += item["remsg"].ToString();
                            }
                        }
                    }
                    // Redt is replaced only when the service returned a row; on every other path
                    // the caller's table is left as it was.
                    Redt = RETABLE;
                    LogHelper.WriteLog("OrderStatusSubmit", oflag + "   " + reText + "    " + MESSG);
                }
                else
                {
                    // An empty row set means the service gave no answer, so the call counts as a
                    // failure.
                    OFLAG = "E";
                    MESSG = "接口未接收到MII的数据！";
                }
            }
            catch (Exception ex)
            {
                 LogHelper.WriteLog("OrderStatusSubmit", ex.Message);
                OFLAG = "E";
                MESSG = ex.Message;
            }
        }
    }
}
