/*
 * Posts material pick receipts into the MES database, one picking line per call, for two log
 * groups: LK in ReceiveDepotPickPostingInfo and PK in ReceiveDepotPickPostingInfoPK. Each call
 * parses and normalizes the quantity and chooses a document family from the first two letters of
 * the code: DP for DepotPickingItem lines, PA for T_PaintVoucherdtl lines. It then confirms the
 * line exists and rejects an onlyloge key already recorded for the same log group. Finally it
 * hands three statements (posting record, line quantity, work-order BOM totals) to
 * SqlMESHelper.ExecMSTCComplexSQL as one list, returning the outcome through the ref pair OFLAG
 * and MESSG and logging every path.
 */
using EIPAS.eCommonLibrary;
using EIPAS.eDataAccess;
using System;
using System.Data;
using System.Collections.Generic;
using System.Globalization;

namespace FenreZa.DepotPickPosting
{
    /// <summary>
    /// Holds no state; each call builds its own SqlMESHelper and statement list, so calls share
    /// nothing but the database.
    /// </summary>
    public class DepotPickPostingInfo
    {
        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, e.g. AB'C
        /// becomes AB''C; null passes through as null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region 成品领料过账（LK 01）
        /// <summary>
        /// 函数名称：ReceiveDepotPickPostingInfo
        /// 功    能：成品领料过账
        /// 创建日期：2020.01.17
        /// </summary>
        public void ReceiveDepotPickPostingInfo(string DepotPickingCode, string DepotPickingItem, string MaterialCode, string Quantity, string onlyloge, ref string OFLAG, ref string MESSG)//入库过账
        {
            // Any exception below ends in the catch block with OFLAG set to E, including Substring
            // on a code shorter than two characters or a null code.
            try
            {
                SqlMESHelper sql = new SqlMESHelper();
                string coremessage = "", strsql = "";
                List<string> listSQL = new List<string>();
                decimal qty;
                // NumberStyles.Number with the invariant culture accepts a leading sign, comma
                // thousands separators and a dot decimal, so "1,234.50" parses to 1234.50. A value
                // like "1.234,50" fails and is reported as a bad format before any database work.
                if (!decimal.TryParse(Quantity, NumberStyles.Number, CultureInfo.InvariantCulture, out qty))
                {
                    OFLAG = "E";
                    MESSG = "数量格式不正确：" + Quantity;
                    LogHelper.WriteLog("ReceiveDepotPickPostingInfo", DepotPickingCode + "-" + DepotPickingItem + "-" + onlyloge + "-" + MESSG);
                    return;
                }
                // Rewrites the quantity in invariant form (1234.50 becomes "1234.50") because it
                // is spliced unquoted into the UPDATE arithmetic below. A negative value such as
                // -5 passes the parse and lowers the running totals.
                Quantity = qty.ToString(CultureInfo.InvariantCulture);
                MaterialCode = SqlText(MaterialCode);
                // The escaped copies go into SQL text only; the raw parameters are kept for MESSG
                // and log text, so messages show exactly what the caller sent.
                string code = SqlText(DepotPickingCode), item = SqlText(DepotPickingItem), logeKey = SqlText(onlyloge);
                // Only the prefixes DP/dp and PA/pa are recognized; mixed case such as Dp falls
                // through to the unknown-document branch.
                if (DepotPickingCode.Substring(0, 2) == "DP" || DepotPickingCode.Substring(0, 2) == "dp")
                {
                    // Existence check for the picking line, limited to LogGroup LK, so a PK line
                    // with the same code and item does not count here.
                    strsql = "SELECT TOP 1 1 FROM DepotPickingItem AS dpi With(nolock) WHERE dpi.DepotPickingCode='" + code + "' AND dpi.DepotPickingItem='" + item + "' and LogGroup='LK'";
                    // GetDataRow returning null is the only signal that no matching line exists;
                    // the selected value itself is never read.
                    DataRow itemRow = sql.GetDataRow(strsql, "DepotPickingItem");
                    //获取入库单行信息
                    if (itemRow != null)
                    {
                        //获取数量是否已过帐。
                        strsql = "select TOP 1 1 from DepotPicking_Inputdetil  With(nolock)  where onlyloge='" + logeKey + "' and LogGroup='LK'";
                        // The duplicate check looks only at onlyloge and log group, not at code or
                        // item, so one key can be posted once per group across all documents.
                        DataRow postedRow = sql.GetDataRow(strsql, "DepotPicking_Inputdetil");
                        // A repeated key returns early, before any statement is added to listSQL,
                        // so nothing is written twice.
                        if (postedRow != null)
                        {
                            OFLAG = "E";
                            MESSG = "唯一标识：" + onlyloge + "已过帐！";
                            LogHelper.WriteLog("ReceiveDepotPickPostingInfo", DepotPickingCode + "-" + DepotPickingItem + "-" + onlyloge + "-" + MESSG);
                            return;
                        }
                        //领料行档，入库-领料
                        strsql = @"INSERT INTO DepotPicking_Inputdetil ( GUID, DepotPickingCode, DepotPickingItem, MaterialCode, Quantity, onlyloge, CreateDate, cCmpCode,LogGroup)
                    VALUES (NEWID(),'" + code + "','" + item + "','" + MaterialCode + "','" + Quantity + "','" + logeKey + "',GETDATE(),'EIPAS','LK')";
                        // Statements are queued in order: posting record, then line quantity, then
                        // BOM totals. Nothing runs until the list is handed over below.
                        listSQL.Add(strsql);
                        // ISNULL treats a never-posted line as 0, so posting 3 onto a NULL
                        // Quantity stores 3 and a later posting of 2 makes it 5.
                        strsql = "UPDATE DepotPickingItem SET Quantity =ISNULL(Quantity,0)+" + Quantity + " WHERE DepotPickingCode='" + code + "' AND DepotPickingItem='" + item + "' and LogGroup='LK'";
                        listSQL.Add(strsql);
                        //工单BOM档，入库-领料
                        strsql = @"UPDATE MO_WorkOrder_BOM
SET    DepotPickQty = ISNULL(DepotPickQty, 0) + " + Quantity
                               + @",IssQty= ISNULL(mwob.IssQty, 0) + " + Quantity + @"
FROM   MO_WorkOrder_BOM mwob WITH(NOLOCK)
       inner JOIN DepotPickingItem dpi WITH(NOLOCK)
            ON  dpi.WOCode = mwob.WOCode
            AND dpi.MoResCode = mwob.MoResCode
            AND dpi.MoResSeq = mwob.MoResSeq
WHERE dpi.DepotPickingCode='" + code + "' AND dpi.DepotPickingItem='" + item + "' AND dpi.LogGroup='LK'";
                        // The BOM row is reached through the picking line's WOCode, MoResCode and
                        // MoResSeq, and DepotPickQty and IssQty both rise by the same amount. A
                        // line with no matching BOM row simply updates no rows.
                        listSQL.Add(strsql);
                        // Success is decided only by an exact match of the returned text with
                        // 操作成功!; any other text is passed back unchanged as MESSG.
                        coremessage = sql.ExecMSTCComplexSQL(listSQL);
                        if (coremessage == "操作成功!")
                        {
                            // On success MESSG is not assigned, so the caller keeps whatever value
                            // it passed in.
                            OFLAG = "S";
                            LogHelper.WriteLog("ReceiveDepotPickPostingInfo", DepotPickingCode + "-" + DepotPickingItem + "-" + onlyloge + "-" + OFLAG);
                        }
                        else
                        {
                            OFLAG = "E";
                            MESSG = coremessage;
                            LogHelper.WriteLog("ReceiveDepotPickPostingInfo", DepotPickingCode + "-" + DepotPickingItem + "-" + onlyloge + "-" + MESSG);
                        }
                    }
                    else
                    {
                        // Reached when no LK line matches; no statement has been built or run at
                        // this point.
                        OFLAG = "E";
                        MESSG = "mes中不存在入库单：【" + DepotPickingCode + "】,行号：【" + DepotPickingItem + "】！";
                        LogHelper.WriteLog("ReceiveDepotPickPostingInfo", DepotPickingCode + "-" + DepotPickingItem + "-" + onlyloge + "-" + MESSG);
                    }
                }
                else if (DepotPickingCode.Substring(0, 2) == "PA" || DepotPickingCode.Substring(0, 2) == "pa")
                {
                    // PA documents are looked up in T_PaintVoucherdtl by PaintCode, with
                    // DepotPickingItem matched against AutoID. This lookup has no log group
                    // filter.
                    strsql = "SELECT  TOP 1 1 FROM T_PaintVoucherdtl with(nolock) WHERE PaintCode='" + code + "' AND AutoID='" + item + "'";
                    DataRow itemRow = sql.GetDataRow(strsql, "DepotPicking");
                    //获取入库单行信息
                    if (itemRow != null)
                    {
                        //获取数量是否已过帐。
                        strsql = "select  TOP 1 1 from DepotPicking_Inputdetil  with(nolock) where onlyloge='" + logeKey + "' and LogGroup='LK'";
                        // Same duplicate rule as the DP branch, so DP and PA documents share one
                        // onlyloge space within the LK group.
                        DataRow postedRow = sql.GetDataRow(strsql, "DepotPicking_Inputdetil");
                        if (postedRow != null)
                        {
                            OFLAG = "E";
                            MESSG = "唯一标识：" + onlyloge + "已过帐！";
                            LogHelper.WriteLog("ReceiveDepotPickPostingInfo", DepotPickingCode + "-" + DepotPickingItem + "-" + onlyloge + "-" + MESSG);
                            return;
                        }
                        //领料行档，入库-领料
                        strsql = @"INSERT INTO DepotPicking_Inputdetil ( GUID, DepotPickingCode, DepotPickingItem, MaterialCode, Quantity, onlyloge, CreateDate, cCmpCode,LogGroup)
                    VALUES (NEWID(),'" + code + "','" + item + "','" + MaterialCode + "','" + Quantity + "','" + logeKey + "',GETDATE(),'EIPAS','LK')";
                        listSQL.Add(strsql);
                        // For paint vouchers the posted amount accumulates in FeedQty rather than
                        // a Quantity column, again starting from 0 when NULL.
                        strsql = "UPDATE T_PaintVoucherdtl SET FeedQty =ISNULL(FeedQty,0)+" + Quantity + "  WHERE PaintCode='" + code + "' AND AutoID='" + item + "'";
                        listSQL.Add(strsql);
                        //工单BOM档，入库-领料
                        strsql = @"UPDATE MO_WorkOrder_BOM
SET    DepotPickQty = ISNULL(DepotPickQty, 0) + " + Quantity
                               + @",IssQty= ISNULL(mwob.IssQty, 0) + " + Quantity + @"
FROM   MO_WorkOrder_BOM mwob WITH(NOLOCK)
       inner JOIN T_PaintVoucherdtl dpi WITH(NOLOCK)
            ON  dpi.WOCode = mwob.WOCode
            AND dpi.MoResCode = mwob.MoResCode
            AND dpi.MoResSeq = mwob.MoResSeq
WHERE dpi.PaintCode='" + code + "' AND dpi.AutoID='" + item + "'";
                        // The BOM join uses the paint voucher line's own WOCode, MoResCode and
                        // MoResSeq columns.
                        listSQL.Add(strsql);
                        // Same success test as the DP branch: only the exact text 操作成功! counts as
                        // posted.
                        coremessage = sql.ExecMSTCComplexSQL(listSQL);
                        if (coremessage == "操作成功!")
                        {
                            OFLAG = "S";
                            LogHelper.WriteLog("ReceiveDepotPickPostingInfo", DepotPickingCode + "-" + DepotPickingItem + "-" + onlyloge + "-" + OFLAG);
                        }
                        else
                        {
                            OFLAG = "E";
                            MESSG = coremessage;
                            LogHelper.WriteLog("ReceiveDepotPickPostingInfo", DepotPickingCode + "-" + DepotPickingItem + "-" + onlyloge + "-" + MESSG);
                        }
                    }
                    else
                    {
                        OFLAG = "E";
                        MESSG = "mes中不存在入库单：【" + DepotPickingCode + "】,行号：【" + DepotPickingItem + "】！";
                        LogHelper.WriteLog("ReceiveDepotPickPostingInfo", DepotPickingCode + "-" + DepotPickingItem + "-" + onlyloge + "-" + MESSG);
                    }
                }
                else
                {
                    // Any other prefix is refused before any database query is issued.
                    OFLAG = "E";
                    MESSG = "未知的单据类型";
                    LogHelper.WriteLog("ReceiveDepotPickPostingInfo", DepotPickingCode + "-" + DepotPickingItem + "-" + onlyloge + "-" + MESSG);
                }
            }
            catch (Exception er)
            {
                // MESSG carries both the exception message and its stack trace, so it can be long.
                OFLAG = "E";
                MESSG = "mes执行异常，异常原因：" + er.Message + "  " + er.StackTrace;
                LogHelper.WriteLog("ReceiveDepotPickPostingInfo", DepotPickingCode + "-" + DepotPickingItem + "-" + onlyloge + "-" + MESSG);
            }
        }
        #endregion
        #region 工单领料过帐（PK 02）
        /// <summary>
        /// 函数名称：ReceiveDepotPickPostingInfoPK
        /// 功    能：工单领料过账
        /// 创建日期：2020.01.17
        /// </summary>
        public void ReceiveDepotPickPostingInfoPK(string DepotPickingCode, string DepotPickingItem, string MaterialCode, string Quantity, string onlyloge, ref string OFLAG, ref string MESSG)//入库过账
        {
            // Mirrors the LK method step for step. Only the log group checked and written (PK)
            // differs, plus the DP missing-line message naming a picking document.
            try
            {

                SqlMESHelper sql = new SqlMESHelper();
                string coremessage = "", strsql = "";
                List<string> listSQL = new List<string>();
                decimal qty;
                // Same invariant-culture parse as the LK method; a bad quantity is rejected before
                // any query.
                if (!decimal.TryParse(Quantity, NumberStyles.Number, CultureInfo.InvariantCulture, out qty))
                {
                    OFLAG = "E";
                    MESSG = "数量格式不正确：" + Quantity;
                    // This method logs under the LK method's name throughout, so log entries for
                    // both groups share one label.
                    LogHelper.WriteLog("ReceiveDepotPickPostingInfo", DepotPickingCode + "-" + DepotPickingItem + "-" + onlyloge + "-" + MESSG);
                    return;
                }
                Quantity = qty.ToString(CultureInfo.InvariantCulture);
                MaterialCode = SqlText(MaterialCode);
                string code = SqlText(DepotPickingCode), item = SqlText(DepotPickingItem), logeKey = SqlText(onlyloge);
                // Prefix rules are identical to the LK method, including the case handling.
                if (DepotPickingCode.Substring(0, 2) == "DP" || DepotPickingCode.Substring(0, 2) == "dp")
                {
                    // Only lines tagged PK qualify; an LK line with the same code and item is
                    // reported as missing.
                    strsql = "SELECT TOP 1 1 FROM DepotPickingItem AS dpi With(nolock) WHERE dpi.DepotPickingCode='" + code + "' AND dpi.DepotPickingItem='" + item + "' and LogGroup='PK'";
                    DataRow itemRow = sql.GetDataRow(strsql, "DepotPickingItem");
                    //获取入库单行信息
                    if (itemRow != null)
                    {
                        //获取数量是否已过帐。
                        strsql = "select TOP 1 1 from DepotPicking_Inputdetil  With(nolock)  where onlyloge='" + logeKey + "' and LogGroup='PK'";
                        // PK duplicates are tracked apart from LK, so a key already posted under
                        // LK can still be posted once here.
                        DataRow postedRow = sql.GetDataRow(strsql, "DepotPicking_Inputdetil");
                        if (postedRow != null)
                        {
                            OFLAG = "E";
                            MESSG = "唯一标识：" + onlyloge + "已过帐！";
                            LogHelper.WriteLog("ReceiveDepotPickPostingInfo", DepotPickingCode + "-" + DepotPickingItem + "-" + onlyloge + "-" + MESSG);
                            return;
                        }

                        //领料行档，入库-领料
                        strsql = @"INSERT INTO DepotPicking_Inputdetil ( GUID, DepotPickingCode, DepotPickingItem, MaterialCode, Quantity, onlyloge, CreateDate, cCmpCode,LogGroup)
                    VALUES (NEWID(),'" + code + "','" + item + "','" + MaterialCode + "','" + Quantity + "','" + logeKey + "',GETDATE(),'EIPAS','PK')";
                        listSQL.Add(strsql);
                        // Both this update and the BOM update below filter on PK, matching the
                        // LogGroup written by the insert.
                        strsql = "UPDATE DepotPickingItem SET Quantity =ISNULL(Quantity,0)+" + Quantity + " WHERE DepotPickingCode='" + code + "' AND DepotPickingItem='" + item + "' and LogGroup='PK'";
                        listSQL.Add(strsql);
                        //工单BOM档，入库-领料
                        strsql = @"UPDATE MO_WorkOrder_BOM
SET    DepotPickQty = ISNULL(DepotPickQty, 0) + " + Quantity
                               + @",IssQty= ISNULL(mwob.IssQty, 0) + " + Quantity + @"
FROM   MO_WorkOrder_BOM mwob WITH(NOLOCK)
       inner JOIN DepotPickingItem dpi WITH(NOLOCK)
            ON  dpi.WOCode = mwob.WOCode
            AND dpi.MoResCode = mwob.MoResCode
            AND dpi.MoResSeq = mwob.MoResSeq
WHERE dpi.DepotPickingCode='" + code + "' AND dpi.DepotPickingItem='" + item + "' AND dpi.LogGroup='PK'";
                        listSQL.Add(strsql);
                        // The three queued statements go to the helper as one list, in the same
                        // order as in the LK method.
                        coremessage = sql.ExecMSTCComplexSQL(listSQL);
                        if (coremessage == "操作成功!")
                        {
                            OFLAG = "S";
                            LogHelper.WriteLog("ReceiveDepotPickPostingInfo", DepotPickingCode + "-" + DepotPickingItem + "-" + onlyloge + "-" + OFLAG);
                        }
                        else
                        {
                            OFLAG = "E";
                            MESSG = coremessage;
                            LogHelper.WriteLog("ReceiveDepotPickPostingInfo", DepotPickingCode + "-" + DepotPickingItem + "-" + onlyloge + "-" + MESSG);
                        }
                    }
                    else
                    {
                        OFLAG = "E";
                        MESSG = "mes中不存在领料单：【" + DepotPickingCode + "】,行号：【" + DepotPickingItem + "】！";
                        LogHelper.WriteLog("ReceiveDepotPickPostingInfo", DepotPickingCode + "-" + DepotPickingItem + "-" + onlyloge + "-" + MESSG);
                    }
                }
                else if (DepotPickingCode.Substring(0, 2) == "PA" || DepotPickingCode.Substring(0, 2) == "pa")
                {
                    // The PA lookup ignores log group, so the same paint voucher line can receive
                    // both LK and PK postings.
                    strsql = "SELECT  TOP 1 1 FROM T_PaintVoucherdtl with(nolock) WHERE PaintCode='" + code + "' AND AutoID='" + item + "'";
                    DataRow itemRow = sql.GetDataRow(strsql, "DepotPicking");
                    //获取入库单行信息
                    if (itemRow != null)
                    {
                        //获取数量是否已过帐。
                        strsql = "select  TOP 1 1 from DepotPicking_Inputdetil  with(nolock) where onlyloge='" + logeKey + "' and LogGroup='PK'";
                        // Only PK records are checked here, so DP and PA postings share one
                        // onlyloge space within the PK group.
                        DataRow postedRow = sql.GetDataRow(strsql, "DepotPicking_Inputdetil");
                        if (postedRow != null)
                        {
                            OFLAG = "E";
                            MESSG = "唯一标识：" + onlyloge + "已过帐！";
                            LogHelper.WriteLog("ReceiveDepotPickPostingInfo", DepotPickingCode + "-" + DepotPickingItem + "-" + onlyloge + "-" + MESSG);
                            return;
                        }
                        //领料行档，入库-领料
                        strsql = @"INSERT INTO DepotPicking_Inputdetil ( GUID, DepotPickingCode, DepotPickingItem, MaterialCode, Quantity, onlyloge, CreateDate, cCmpCode,LogGroup)
                    VALUES (NEWID(),'" + code + "','" + item + "','" + MaterialCode + "','" + Quantity + "','" + logeKey + "',GETDATE(),'EIPAS','PK')";
                        listSQL.Add(strsql);
                        // Same FeedQty accumulation as the LK paint branch; the log group appears
                        // only in the inserted posting record.
                        strsql = "UPDATE T_PaintVoucherdtl SET FeedQty =ISNULL(FeedQty,0)+" + Quantity + "  WHERE PaintCode='" + code + "' AND AutoID='" + item + "'";
                        listSQL.Add(strsql);
                        //工单BOM档，入库-领料
                        strsql = @"UPDATE MO_WorkOrder_BOM
SET    DepotPickQty = ISNULL(DepotPickQty, 0) + " + Quantity
                               + @",IssQty= ISNULL(mwob.IssQty, 0) + " + Quantity + @"
FROM   MO_WorkOrder_BOM mwob WITH(NOLOCK)
       inner JOIN T_PaintVoucherdtl dpi WITH(NOLOCK)
            ON  dpi.WOCode = mwob.WOCode
            AND dpi.MoResCode = mwob.MoResCode
            AND dpi.MoResSeq = mwob.MoResSeq
WHERE dpi.PaintCode='" + code + "' AND dpi.AutoID='" + item + "'";
                        listSQL.Add(strsql);
                        coremessage = sql.ExecMSTCComplexSQL(listSQL);
                        if (coremessage == "操作成功!")
                        {
                            OFLAG = "S";
                            LogHelper.WriteLog("ReceiveDepotPickPostingInfo", DepotPickingCode + "-" + DepotPickingItem + "-" + onlyloge + "-" + OFLAG);
                        }
                        else
                        {
                            OFLAG = "E";
                            MESSG = coremessage;
                            LogHelper.WriteLog("ReceiveDepotPickPostingInfo", DepotPickingCode + "-" + DepotPickingItem + "-" + onlyloge + "-" + MESSG);
                        }
                    }
                    else
                    {
                        // Reached when the paint voucher line is absent; nothing has been queued
                        // or written.
                        OFLAG = "E";
                        MESSG = "mes中不存在入库单：【" + DepotPickingCode + "】,行号：【" + DepotPickingItem + "】！";
                        LogHelper.WriteLog("ReceiveDepotPickPostingInfo", DepotPickingCode + "-" + DepotPickingItem + "-" + onlyloge + "-" + MESSG);
                    }
                }
                else
                {
                    // Unknown prefixes are refused without any query, exactly as in the LK method.
                    OFLAG = "E";
                    MESSG = "未知的单据类型";
                    LogHelper.WriteLog("ReceiveDepotPickPostingInfo", DepotPickingCode + "-" + DepotPickingItem + "-" + onlyloge + "-" + MESSG);
                }
            }
            catch (Exception er)
            {
                OFLAG = "E";
                MESSG = "mes执行异常，异常原因：" + er.Message + "  " + er.StackTrace;
                LogHelper.WriteLog("ReceiveDepotPickPostingInfo", DepotPickingCode + "-" + DepotPickingItem + "-" + onlyloge + "-" + MESSG);
            }
        }
        #endregion
    }
}
