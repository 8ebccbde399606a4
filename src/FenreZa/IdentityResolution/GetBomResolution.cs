/*
 * Resolves a part's traced component chain from the `v_SealNo_Trace` view and returns it as one
 * string with entries separated by ";". `GetBom` starts from a given inventory code and seal
 * number. `GetBoms` first looks that pair up in `Inspection_History` through the work order with
 * the given serial number. Both use a recursive CTE: anchor rows match the pair, and each step
 * adds rows whose `cInvCode`/`cSealNo` equal the previous row's `InvCode`/`BomcSealNo`. The
 * starting item is listed first, then the chain. Results come back through `ref` strings.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Web.Services;
using System.Data.SqlClient;

namespace FenreZa.IdentityResolution
{
    /// <summary>
    /// FenreZa 的摘要说明
    /// </summary>
    public class GetBomResolution
    {
        /// <summary>
        /// 销售组件解析
        /// </summary>
        /// <param name="Code"></param>
        /// <param name="SteelSealNo"></param>
        /// <param name="Describe"></param>
        /// <param name="Fcode"></param>
        /// <param name="FsteelSealNo"></param>
        /// <param name="Fdescribe"></param>
        /// <param name="type"></param>
        /// <param name="status"></param>
        /// <param name="message"></param>
        /// <param name="Resolution"></param>
        public void GetBom(string Code, string SteelSealNo, string Describe, string Fcode, string FsteelSealNo, string Fdescribe ,string type, ref string status, ref string message, ref string Resolution)
        {
            try
            {
                EIPAS.eDataAccess.SqlMESHelper sqlHelp = new EIPAS.eDataAccess.SqlMESHelper();
                // The early return happens only when both values are null or empty. If one is
                // given, the query runs with the other as supplied.
                if (string.IsNullOrEmpty(Code) && string.IsNullOrEmpty(SteelSealNo))
                {
                    message = "E";
                    status = "-2";
                    return;
                }
                // The recursion stops when no row joins. A cycle, or a chain deeper than SQL
                // Server's default limit of 100 levels, raises an error that reaches the catch
                // with status "-4".
                string Sql = @"
                            WITH T
	 AS
	        (
SELECT v.GUID,  v.cInvCode, v.cInvName,v.cSealNo, v.InvCode, v.InvName,v.BomcSealNo,'0' AS cDefine1,getdate() as cc
	 FROM v_SealNo_Trace v WITH (NOLOCK) WHERE 1=1 
	 AND  cInvCode=" +EIPAS.eCommonLibrary.SqlHelper.SqlQ(Code)+ "  AND cSealNo="+ EIPAS.eCommonLibrary.SqlHelper.SqlQ(SteelSealNo)+@"
UNION all
     SELECT  a.GUID,  a.cInvCode, a.cInvName, a.cSealNo, a.InvCode, a.InvName, a.BomcSealNo,'0' AS cDefine1,getdate() as cc
FROM v_SealNo_Trace a WITH (NOLOCK)	
	 INNER JOIN T    ON a.cInvCode=T.InvCode AND a.cSealNo=T.BomcSealNo
	  )
SELECT TOP 1 v.GUID, v.cInvCode, v.cInvName, v.cSealNo,v.cInvCode AS InvCode,v.cSealNo, v.cInvName AS  InvName,v.cSealNo as BomcSealNo ,'0' AS cDefine1,getdate() as cc
   FROM v_SealNo_Trace v WITH (NOLOCK) WHERE 1=1
   AND  cInvCode=" + EIPAS.eCommonLibrary.SqlHelper.SqlQ(Code) + "  AND cSealNo=" + EIPAS.eCommonLibrary.SqlHelper.SqlQ(SteelSealNo) + @"
UNION ALL
	SELECT  DISTINCT T.GUID,  T.cInvCode, T.cInvName, T.cSealNo, isnull(T.InvCode,'') InvCode,T.cSealNo, isnull(T.InvName,'') InvName,
isnull(T.BomcSealNo,'') BomcSealNo,'0' AS cDefine1,getdate() as cc     FROM T ";

                // The `TOP 1` branch repeats the starting item with `InvCode`/`BomcSealNo` set to
                // its own code and seal, so the output begins with the item itself.
                DataTable dt = sqlHelp.GetDataTable(Sql);
                if (dt.Rows.Count < 1)
                {
                    message = "E";
                    status = "-2";
                    return;
                }
                message = "S";
                status = "1";
                // Each entry is `InvCode`, then "——", then `BomcSealNo`. For example, rows (A, S1)
                // and (B, S2) give "A——S1;B——S2".
                Resolution = string.Join(";", dt.Rows.Cast<DataRow>().Select(r => r["InvCode"] + "——" + r["BomcSealNo"]));
            }
            catch (Exception ex)
            {
                // The failure text travels in `status` after the "-4," prefix, while `message`
                // holds "E".
                status = "-4,失败原因 :" + ex.Message;
                message = "E";
                EIPAS.eCommonLibrary.LogHelper.WriteLog("GetBom", ex.Message);
            }
        }
       /// 绑定销售订单
        public void GetBoms(string str, string strlist, string type, ref string message, ref string status, ref string Resolution)
        {
            try
            {

                EIPAS.eDataAccess.SqlMESHelper sqlHelp = new EIPAS.eDataAccess.SqlMESHelper();
                // These default to empty. When `str` is empty or matches no history, the chain
                // query runs with empty code and seal.
                string serialSql = "";
                string cInvCode = "";
                string cSealNo = "";
               if (!string.IsNullOrEmpty(str))
                {
                    serialSql = @"SELECT  ih.cInvCode,ih.cSealNo FROM Inspection_History AS ih WITH (NOLOCK)
                                    INNER JOIN MO_WorkOrder AS mwo WITH (NOLOCK)
                                    ON ih.MoCode=mwo.MoCode
                                    WHERE ISNULL(ih.cSealNo,'')<>''
                                    AND mwo.SerialNumber=" + EIPAS.eCommonLibrary.SqlHelper.SqlQ(str) + @"
                                    GROUP BY ih.cInvCode,ih.cSealNo";
                    // `GROUP BY` can return several code/seal pairs, but only the first is used,
                    // and no `ORDER BY` fixes which one that is.
                    DataTable serialDt = sqlHelp.GetDataTable(serialSql, "MO_WorkOrder");
                    if (serialDt.Rows.Count > 0)
                    {
                        cInvCode = serialDt.Rows[0]["cInvCode"].ToString();
                        cSealNo = serialDt.Rows[0]["cSealNo"].ToString();
                    }
                }
                // Here the SQL builds each entry's text itself. If `BomcSealNo` is null, the row's
                // own `cSealNo` is used after "——".
                string Sql = @"WITH T
	 AS
	   (
	SELECT  
	v.cInvName,v.cSealNo, v.InvCode, v.InvName,v.BomcSealNo,
''+isnull(v.InvCode,v.InvCode)+'——'+isnull(v.BomcSealNo,v.cSealNo) text
FROM v_SealNo_Trace v WITH (NOLOCK) WHERE 1=1
AND  cInvCode=" + EIPAS.eCommonLibrary.SqlHelper.SqlQ(cInvCode) + @"  AND cSealNo=" + EIPAS.eCommonLibrary.SqlHelper.SqlQ(cSealNo) + @"
UNION all
SELECT   
a.cInvName, a.cSealNo, a.InvCode, a.InvName, a.BomcSealNo, 
''+isnull(a.InvCode,a.InvCode)+'——'+isnull(a.BomcSealNo,a.cSealNo) text
	FROM v_SealNo_Trace a WITH (NOLOCK)	
	    INNER JOIN T    ON a.cInvCode=T.InvCode AND a.cSealNo=T.BomcSealNo
	 )
   SELECT TOP 1  
   v.cInvName, v.cSealNo,v.cInvCode AS InvCode, v.cInvName AS  InvName,v.cSealNo as BomcSealNo  ,
      ''+v.cInvCode+'——'+v.cSealNo text
    FROM v_SealNo_Trace v WITH (NOLOCK) WHERE 1=1
    AND  cInvCode=" + EIPAS.eCommonLibrary.SqlHelper.SqlQ(cInvCode) + @"  AND cSealNo=" + EIPAS.eCommonLibrary.SqlHelper.SqlQ(cSealNo) + @"
    UNION ALL
SELECT  
DISTINCT  T.cInvName, T.cSealNo, isnull(T.InvCode,'') InvCode, isnull(T.InvName,'') InvName,
isnull(T.BomcSealNo,'') BomcSealNo,T.text    FROM T";
                DataTable dt = sqlHelp.GetDataTable(Sql, "v_SealNo_Trace");
                // No rows yields message "F", whereas `GetBom` uses "E" for the same case.
                if (dt.Rows.Count < 1)
                {
                    message = "F";
                    status = "-2";
                    return;
                }
                message = "S";
                status = "1";
                // The `text` column is joined with ";", for example "A——S1;B——S2".
                Resolution = string.Join(";", dt.Rows.Cast<DataRow>().Select(r => r["text"]));
            }
            catch (Exception ex)
            {
                // As in `GetBom`, the exception text is carried in `status` after "-4,".
                status = "-4,失败原因 :" + ex.Message;
                message = "E";
                EIPAS.eCommonLibrary.LogHelper.WriteLog("GetBoms", ex.Message);
            }
            
        }

    }
}
