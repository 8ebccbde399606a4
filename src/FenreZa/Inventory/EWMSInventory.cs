/*
 * Queries stock for a set of keys through a remote Xacute service and returns the answer as a
 * DataTable. PostInventory writes one InventoryIn element per row of dtSend and sends the document
 * with the credentials from app settings. It then parses the outputXML of the first returned row
 * into dtReceive. OFLAG and MESSG come from that row. On an "E" flag, an empty reply or an
 * exception, dtReceive keeps the caller's table.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Xml;
using System.Configuration;
using EIPAS.eCommonLibrary;
using EIPAS.eDataAccess;

namespace FenreZa.Inventory
{
    public class EWMSInventory
    {
        #region 字段属性
        //声明sap集成用户名密码
        public string loginname = ConfigurationManager.AppSettings["LoginName"];
        /// <summary>
        /// Service credentials read from app settings when the instance is created; both are passed
        /// on every Xacute call.
        /// </summary>
        public string loginpwd = ConfigurationManager.AppSettings["Loginpwd"];
        #endregion 

        #region
        /// <summary>
        /// dtSend needs the columns Plant, Location, WOCode, MaterialCode, SalesOrderNo and
        /// SalesItemNo. dtReceive is replaced only after the whole reply has been parsed.
        /// </summary>
        public void PostInventory(System.Data.DataTable dtSend, ref string OFLAG, ref string MESSG, ref System.Data.DataTable dtReceive)
        {
            try
            {
                //构造inputxml
                StringBuilder InXmlStr = new StringBuilder();
                InXmlStr.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                // The request nests the items as
                // PostInventory/GetInventoryIn/InventoryInList/InventoryIn.
                InXmlStr.Append(@"<PostInventory> 
                                <GetInventoryIn> <InventoryInList> ");
                foreach (DataRow dr in dtSend.Rows)
                {
                    InXmlStr.Append("<InventoryIn> ");
                    InXmlStr.Append("      <Plant>" + dr["Plant"].ToString() + "</Plant>");
                    InXmlStr.Append("      <Location>" + dr["Location"].ToString() + "</Location>");
                    InXmlStr.Append("      <WOCode>" + dr["WOCode"].ToString() + "</WOCode>");
                    InXmlStr.Append("      <MaterialCode>" + dr["MaterialCode"].ToString() + "</MaterialCode>");
                    InXmlStr.Append("      <SalesOrderNo>" + dr["SalesOrderNo"].ToString() + "</SalesOrderNo>");
                    InXmlStr.Append("      <SalesItemNo>" + dr["SalesItemNo"].ToString() + "</SalesItemNo>");
                    InXmlStr.Append("</InventoryIn>");
                }
                InXmlStr.Append(@"    </InventoryInList>        </GetInventoryIn>
                                </PostInventory>");
                FenreZa.MIIPostInventory.InputParams XmlParam = new MIIPostInventory.InputParams();
                XmlParam.inputXML = InXmlStr.ToString();
                
                MIIPostInventory.XacuteWSSoapClient client = new MIIPostInventory.XacuteWSSoapClient();
                MIIPostInventory.Rowset result = client.Xacute(loginname, loginpwd, XmlParam);
                client.Close();
                int n = result.Row.Count();
                if (n > 0)
                {
                    OFLAG = result.Row[0].Oflag;
                    MESSG = result.Row[0].Messg;
                    // An E flag returns before parsing, so a failed query never produces a partial
                    // table. This method logs under the "PostExcessOrder" key.
                    if (OFLAG == "E")
                    {
                        LogHelper.WriteLog("PostExcessOrder", OFLAG + " " + MESSG);
                        return;
                    }
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(result.Row[0].outputXML);
                    // Only the first InventoryOutList element is read, and each of its child
                    // elements is one stock record.
                    XmlNodeList nodelist = doc.GetElementsByTagName("InventoryOutList");
                    XmlNodeList nodelistItem = nodelist[0].ChildNodes;
                    // Every column, including both quantities, is a string, so callers must
                    // convert the quantities themselves.
                    DataTable dt = new DataTable("dtReceive");
                    dt.Columns.Add("Location", typeof(string));
                    dt.Columns.Add("Plant", typeof(string));
                    dt.Columns.Add("MaterialCode", typeof(string));
                    dt.Columns.Add("LockQuantity", typeof(string));
                    dt.Columns.Add("Quantity", typeof(string));
                    dt.Columns.Add("SalesOrderNo", typeof(string));
                    dt.Columns.Add("SalesItemNo", typeof(string));
                    dt.Columns.Add("LogGroup", typeof(string));
                    dt.Columns.Add("WOCode", typeof(string));
                    foreach (XmlNode node in nodelistItem)
                    {
                        // Fields are read by position, not by tag: 0 Plant, 1 Location, 2
                        // MaterialCode, 3 SalesOrderNo, 4 SalesItemNo, 5 Quantity, 6 LockQuantity,
                        // 7 WOCode. A record with fewer than eight children throws here, and the
                        // catch handles it.
                        string Plant = node.ChildNodes[0].InnerText;
                        string Location = node.ChildNodes[1].InnerText;
                        string MaterialCode = node.ChildNodes[2].InnerText;
                        string Quantity = node.ChildNodes[5].InnerText;
                        string LockQuantity = node.ChildNodes[6].InnerText;
                        string SalesOrderNo = node.ChildNodes[3].InnerText;
                        string SalesItemNo = node.ChildNodes[4].InnerText;
                        string WOCode = node.ChildNodes[7].InnerText;
                        // Empty quantities become "0"; for example, an empty <Quantity/> is stored
                        // as "0".
                        Quantity = Quantity == "" || Quantity == null ? "0" : Quantity;
                        LockQuantity = LockQuantity == "" || LockQuantity == null ? "0" : LockQuantity;

                        DataRow dtRecive = dt.NewRow();
                        dtRecive["Plant"] = Plant;
                        dtRecive["Location"] = Location;
                        dtRecive["MaterialCode"] = MaterialCode;
                        dtRecive["LockQuantity"] = LockQuantity;
                        dtRecive["Quantity"] = Quantity;
                        dtRecive["SalesOrderNo"] = SalesOrderNo;
                        dtRecive["SalesItemNo"] = SalesItemNo;
                        dtRecive["WOCode"] = WOCode;
                        // Every returned row is tagged with LogGroup "LK".
                        dtRecive["LogGroup"] = "LK";
                        dt.Rows.Add(dtRecive);
                    }
                    // Assigned only after the loop finishes, so an exception partway through
                    // leaves the caller's table unchanged.
                    dtReceive = dt;
                
                }
                else
                {
                    OFLAG = "E";
                    MESSG = "未从MII获取到数据。";
                }
            }
            catch (Exception ex)
            {
                // Any error, including an XML parse failure, returns E with only the exception
                // text.
                OFLAG = "E";
                MESSG = ex.Message;
                LogHelper.WriteLog("PostExcessOrder", ex.Message);
            }
        }
        #endregion
    }
}
