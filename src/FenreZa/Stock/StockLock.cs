/*
 * Builds an XML stock-lock request from the rows of a DataTable, sends it through the
 * MIIPostStockLock client's Xacute call with credentials from the app settings, and reports the
 * result through the OFLAG and MESSG ref strings. The flag and message come from the first
 * returned row. An empty row set or any exception inside the try sets the flag to "E".
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Configuration;
using EIPAS.eCommonLibrary;
namespace FenreZa.Stock
{
    public class StockLock
    {
        /// <summary>
        /// Read once per instance from the LoginName and Loginpwd app settings and passed on every
        /// Xacute call; a missing key leaves the value null.
        /// </summary>
        public string loginname = ConfigurationManager.AppSettings["LoginName"];
        public string loginpwd = ConfigurationManager.AppSettings["Loginpwd"];

        /// <summary>
        /// 库存锁定
        /// </summary>
        /// <param name="dtSend"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        public void PostStockLock(DataTable dtSend, ref string OFLAG, ref string MESSG)
        {
            // Read before the try block so the catch can log the order number; an empty table
            // therefore throws here, and the exception reaches the caller instead of becoming an
            // "E" flag.
            var odrno = dtSend.Rows[0]["OrderNo"].ToString();
            try
            {
                StringBuilder strRead = new StringBuilder();
                strRead.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                strRead.Append("<GetStockLock> \r\n" +
                                   "                                <StockLockList> ");
                // Each row becomes one StockLock element; OrderNo and ItemNo are always sent as
                // empty elements whatever the row holds.
                foreach (DataRow row in dtSend.Rows)
                {
                    strRead.Append("<StockLock> ");
                    strRead.Append("      <Location>" + row["Location"].ToString() + "</Location>");
                    strRead.Append("      <Plant>" + row["Plant"].ToString() + "</Plant>");
                    strRead.Append("      <MaterialCode>" + row["MaterialCode"].ToString() + "</MaterialCode>");
                    strRead.Append("      <ReserveOrderNo>" + row["ReserveOrderNo"].ToString() + "</ReserveOrderNo>");
                    strRead.Append("      <ReserveItemNo>" + row["ReserveItemNo"].ToString() + "</ReserveItemNo>");
                    strRead.Append("      <SalesOrderNo>" + row["SalesOrderNo"].ToString() + "</SalesOrderNo>");
                    strRead.Append("      <SalesItemNo>" + row["SalesItemNo"].ToString() + "</SalesItemNo>");
                    strRead.Append("      <OrderNo></OrderNo>");
                    strRead.Append("      <ItemNo></ItemNo>");
                    strRead.Append("      <Quantity>" + row["Quantity"].ToString() + "</Quantity>");
                    strRead.Append("      <LockFlag>" + row["LockFlag"].ToString() + "</LockFlag>");
                    strRead.Append("</StockLock>");
                }
                strRead.Append("           </StockLockList>\r\n" +
                               "                                </GetStockLock>");

                MIIPostStockLock.InputParams xInput = new MIIPostStockLock.InputParams();
                xInput.inputXML = strRead.ToString();
                MIIPostStockLock.XacuteWSSoapClient client = new MIIPostStockLock.XacuteWSSoapClient();
                MIIPostStockLock.Rowset MIIAPDPL = client.Xacute(loginname, loginpwd, xInput);
                // If Xacute throws, Close is not reached and the catch reports the exception
                // message.
                client.Close();

                // Only the first returned row is read and any further rows are ignored; a null Row
                // collection makes Count throw, which lands in the catch.
                int count = MIIAPDPL.Row.Count();
                if (count > 0)
                {
                    OFLAG = MIIAPDPL.Row[0].Oflag;
                    MESSG = MIIAPDPL.Row[0].Messg; LogHelper.WriteLog("PostStockLock", odrno + OFLAG + " " + MESSG);
                    return;
                }
                else
                {
                    // An empty row set becomes an "E" flag with a fixed message, and unlike the
                    // other paths nothing is logged.
                    OFLAG = "E";
                    MESSG = "未从MII获取到数据。";
                    return;
                }
            }
            catch (Exception ex)
            {
                OFLAG = "E";
                MESSG = ex.Message; LogHelper.WriteLog("PostStockLock", odrno + ex.Message);
                return;
            }
        }
    }
}
