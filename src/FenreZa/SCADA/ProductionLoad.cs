/*
 * Reads MES figures for SCADA by running fixed SQL through SqlMESHelper and handing results back
 * through ref parameters. Each method builds its own helper, so no state is shared and calls may
 * come in any order. OFLOG returns S or E and MASSG carries the reason. Every exception is caught
 * and turned into E. Date arguments are spliced into the SQL text after their single quotes are
 * doubled, and ratios use NULLIF so a zero denominator gives NULL instead of a division error.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Web;
using System.IO;
using System.Data;

namespace FenreZa.SCADA
{
    public class ProductionLoad
    {
        /// <summary>
        /// 产能负荷利用率
        /// </summary>
        public void GetProductionLoad(string ProductionLoadDate, ref string OFLOG, ref string MASSG, ref string PRODUCTIVITY)
        {
            try
            {                
                EIPAS.eDataAccess.SqlMESHelper oFileHelper = new EIPAS.eDataAccess.SqlMESHelper();

                // A null or empty date stops here with E before any query is built, and
                // PRODUCTIVITY keeps its incoming value.
                if (string.IsNullOrEmpty(ProductionLoadDate))
                {
                    OFLOG = "E";
                    MASSG = "未输入日期";
                    return;
                }
                // Doubling single quotes keeps the value inside the SQL string literal it is
                // concatenated into.
                ProductionLoadDate = ProductionLoadDate.Replace("'", "''");

                // The numerator counts this month's BJ work orders in state 6 with a non-null
                // RptQty, and the denominator counts all BJ work orders with a non-null Qty; COUNT
                // counts rows, not quantities. Style 120 cut to seven characters gives yyyy-mm, so
                // the input must use that form. Example: 45 over 60 gives 45/60.000 = 0.750.
                string SqlString = "SELECT CAST( ROUND((SELECT COUNT(mwo.RptQty) FROM MO_WorkOrder AS mwo WHERE mwo.cType='BJ' AND mwo.cState ='6' and convert(varchar(7),mwo.DueDate,120)='"
                    + ProductionLoadDate + "')/CAST(NULLIF((SELECT COUNT(mwo.Qty) FROM MO_WorkOrder AS mwo WHERE mwo.cType='BJ' and convert(varchar(7),mwo.DueDate,120)='"
                     + ProductionLoadDate + "'),0) AS DECIMAL(18,3)) ,3) AS DECIMAL(18,3)) AS PRODUCTIVITY";
                DataTable dt = new DataTable();
                dt = oFileHelper.GetDataTable(SqlString);
                if (dt.Rows.Count < 1)
                {
                    OFLOG = "E";
                    MASSG = "未找到数据";
                    return;
                }
                OFLOG = "S";
                // The SELECT has no FROM, so it yields one row; when NULLIF made the ratio NULL,
                // the DBNull value turns into an empty PRODUCTIVITY with OFLOG S.
                PRODUCTIVITY = dt.Rows[0]["PRODUCTIVITY"].ToString();
            }
            catch (Exception ex)
            {
                // On failure PRODUCTIVITY keeps its incoming value and MASSG gets the exception
                // text.
                OFLOG = "E";
                MASSG = "MES执行失败，失败原因：" + ex.Message;
            }


        }

        /// <summary>
        /// 工单翻译表
        /// </summary>
        public void GetWorkOrderTranslation(ref string OFLOG, ref string MASSG, ref DataTable Red)
        {
            try
            {
                string SqlString = "";

                EIPAS.eDataAccess.SqlMESHelper oFileHelper = new EIPAS.eDataAccess.SqlMESHelper();

                // Reads the whole view with NOLOCK, so rows may include uncommitted changes.
                SqlString = "SELECT * FROM V_Work_Translation AS WRD WITH (NOLOCK)";
                Red = oFileHelper.GetDataTable(SqlString, "V_Work_Translation");
                // Only a null result counts as not found; an empty table still ends with S.
                if (Red == null)
                {
                    OFLOG = "E";
                    MASSG = "未找到数据";
                    return;
                }
                OFLOG = "S";

            }
            catch (Exception ex)
            {
                OFLOG = "E";
                MASSG = "MES执行失败，失败原因：" + ex.Message;
            }
        }

        /// <summary>
        ///一次正检率
        /// </summary>
        public void SelWorkOrderTranslation(string DateDay, ref string OFLOG, ref string MASSG, ref string Send)
        {
            // These are declared outside try so finally can close them, and they stay null on the
            // early return.
            System.IO.MemoryStream myStream = null;
            System.Xml.XmlTextWriter xmltextwrite = null;
            try
            {
                string SqlString = "";

                EIPAS.eDataAccess.SqlMESHelper oFileHelper = new EIPAS.eDataAccess.SqlMESHelper();
                DateDay = (DateDay ?? "").Replace("'", "''");
                // Builds three rows, one per product-type label, for dispatcher Y02, then M01 and
                // M02, then M03, over JJ work orders inspected on the given calendar day. ORATE is
                // OK history rows over all history rows. Example: 18 of 20 gives 18/20.000 =
                // 0.900, stored as 0.90. With no rows, NULLIF gives NULL and ISNULL turns it into
                // 0.
                SqlString = "SELECT '油缸'as PRODUCTTYPE, CONVERT(DECIMAL(18,2),ISNULL((\r\n"
                         + "SELECT COUNT(mwo.Qty) FROM v_Special_Inspection_History AS sihb \r\n"
                         + "LEFT JOIN MO_WorkOrder AS mwo\r\n"
                         + "ON sihb.WOCode=mwo.WOCode \r\n"
                         + "LEFT JOIN v_Special_Inspection AS sib \r\n"
                         + "ON sib.WOCode=sihb.WOCode\r\n"
                         + "WHERE mwo.Dispatcher ='Y02' AND DATEDIFF(DD,sihb.cInspectionTime,'" + DateDay + "')=0\r\n"
                         + "AND sihb.cInspectResult='OK' AND mwo.cType='JJ')/CAST(NULLIF((\r\n"
                         + "SELECT COUNT(mwo.Qty) FROM v_Special_Inspection_History AS sihb \r\n"
                         + "LEFT JOIN MO_WorkOrder AS mwo\r\n"
                         + "ON sihb.WOCode=mwo.WOCode \r\n"
                         + "LEFT JOIN v_Special_Inspection AS sib \r\n"
                         + "ON sib.WOCode=sihb.WOCode\r\n"
                         + "WHERE mwo.Dispatcher ='Y02' AND DATEDIFF(DD,sihb.cInspectionTime,'" + DateDay + "')=0\r\n"
                         + "AND mwo.cType='JJ'),0) AS DECIMAL(18,3)),0)) AS ORATE\r\n"
                         + "UNION ALL \r\n"
                         + "SELECT '大件'as PRODUCTTYPE, CONVERT(DECIMAL(18,2),ISNULL((\r\n"
                         + "SELECT COUNT(mwo.Qty) FROM v_Special_Inspection_History AS sihb \r\n"
                         + "LEFT JOIN MO_WorkOrder AS mwo\r\n"
                         + "ON sihb.WOCode=mwo.WOCode \r\n"
                         + "LEFT JOIN v_Special_Inspection AS sib \r\n"
                         + "ON sib.WOCode=sihb.WOCode\r\n"
                         + "WHERE mwo.Dispatcher IN ('M01','M02') AND DATEDIFF(DD,sihb.cInspectionTime,'" + DateDay + "')=0\r\n"
                         + "AND sihb.cInspectResult='OK' AND mwo.cType='JJ')/CAST(NULLIF((\r\n"
                         + "SELECT COUNT(mwo.Qty) FROM v_Special_Inspection_History AS sihb \r\n"
                         + "LEFT JOIN MO_WorkOrder AS mwo\r\n"
                         + "ON sihb.WOCode=mwo.WOCode \r\n"
                         + "LEFT JOIN v_Special_Inspection AS sib \r\n"
                         + "ON sib.WOCode=sihb.WOCode\r\n"
                         + "WHERE mwo.Dispatcher IN ('M01','M02') AND DATEDIFF(DD,sihb.cInspectionTime,'" + DateDay + "')=0\r\n"
                         + "AND mwo.cType='JJ'),0) AS DECIMAL(18,3)),0)) AS ORATE\r\n"
                         + "UNION ALL\r\n"
                         + "SELECT '小件'as PRODUCTTYPE, CONVERT(DECIMAL(18,2),ISNULL((\r\n"
                         + "SELECT COUNT(mwo.Qty) FROM v_Special_Inspection_History AS sihb \r\n"
                         + "LEFT JOIN MO_WorkOrder AS mwo\r\n"
                         + "ON sihb.WOCode=mwo.WOCode \r\n"
                         + "LEFT JOIN v_Special_Inspection AS sib \r\n"
                         + "ON sib.WOCode=sihb.WOCode\r\n"
                         + "WHERE mwo.Dispatcher ='M03' AND DATEDIFF(DD,sihb.cInspectionTime,'" + DateDay + "')=0\r\n"
                         + "AND sihb.cInspectResult='OK' AND mwo.cType='JJ')/CAST(NULLIF((\r\n"
                         + "SELECT COUNT(mwo.Qty) FROM v_Special_Inspection_History AS sihb \r\n"
                         + "LEFT JOIN MO_WorkOrder AS mwo\r\n"
                         + "ON sihb.WOCode=mwo.WOCode \r\n"
                         + "LEFT JOIN v_Special_Inspection AS sib \r\n"
                         + "ON sib.WOCode=sihb.WOCode\r\n"
                         + "WHERE mwo.Dispatcher ='M03' AND DATEDIFF(DD,sihb.cInspectionTime,'" + DateDay + "')=0\r\n"
                         + "AND mwo.cType='JJ'),0) AS DECIMAL(18,3)),0)) AS ORATE";
                DataTable dt = oFileHelper.GetDataTable(SqlString, "Translation");
                // An empty table clears Send as well as reporting E.
                if (dt.Rows.Count == 0)
                {
                    OFLOG = "E";
                    MASSG = "未找到数据";
                    Send = "";
                    return;
                }
                
                // The table is written as UTF-16 XML into memory, matching the UnicodeEncoding
                // decoder below, so the two must change together.
                myStream = new System.IO.MemoryStream();
                xmltextwrite = new System.Xml.XmlTextWriter(myStream, Encoding.Unicode);
                dt.WriteXml(xmltextwrite);
                // The length is cast to int for the buffer, and the stream is rewound because
                // writing left its position at the end.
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
                // Send is cleared so no partial output reaches the caller.
                OFLOG = "E";
                MASSG = "MES执行失败，失败原因：" + ex.Message;
                Send = "";
                return;
            }
            finally
            {
                // Cleanup runs only when serialization began; the writer is closed before the
                // stream beneath it.
                if (xmltextwrite != null)
                {
                    xmltextwrite.Close();
                    myStream.Close();
                    myStream.Dispose();
                }
            }
        }

    }
}
