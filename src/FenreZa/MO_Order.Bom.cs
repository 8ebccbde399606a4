/*
 * Validates and applies a batch of reservation-line changes to one production order's bill of
 * materials, with helpers for error logging, a completion check and document numbering.
 * GetMorderBom loads the order's type, work orders, current MO_BOM lines, picking documents,
 * issued quantities, inspection details and pick-back items once, then filters those in-memory
 * views for each incoming line. Update statements are collected in a list and run together through
 * ExecMSTCComplexSQL only after every line passes its checks. The first failing line is recorded
 * through InsertSyn_Error and ends the call without running the list. The outcome comes back
 * through OFLAG/MESSG, and a successful run of an order whose type is not "BJ" also pushes pick-up
 * demand through GivePickUpDemandToSRM.
 */
using EIPAS.eCommonLibrary;
using EIPAS.eDataAccess;
using System;
using System.Data;
using System.Web.Services;
namespace FenreZa
{
    public partial class MO_Order
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil. Null stays null, and string concatenation turns it into empty text.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region 取消生产订单
        /// <summary>
        /// 说明：生产订单取消接收方法记录异常原因
        /// 创建时间：2019-07-09
        /// </summary>
        /// <param name="MoCode"></param>
        /// <param name="OpSeq"></param>
        /// <param name="cInvCode"></param>
        /// <param name="cInvName"></param>
        /// <param name="BusinessType"></param>
        /// <param name="ErrowText"></param>
        /// <param name="Method"></param>
        /// <returns></returns>
        public string InsertSyn_Error(string MoCode, string OpSeq, string cInvCode, string cInvName, string BusinessType, string ErrowText, string Method)
        {
            try
            {
                string sql = "";
                SqlMESHelper objHelper = new SqlMESHelper();
                string strResult;
                // One batch handles both cases. If a MO_SyncError row already has the same MoCode,
                // OpSeq and ErrowText, it bumps LastDate and Num, with a null Num counted as 0.
                // Otherwise it inserts a new row with Num 1. A repeated identical error therefore
                // keeps one row whose count grows, while a different text creates a new row.
                // cInvCode, cInvName and BusinessType are only used by the insert.
                sql = "IF EXISTS (SELECT TOP 1 1 FROM MO_SyncError WHERE MoCode='" + SqlText(MoCode) + "' AND OpSeq='" + SqlText(OpSeq) + "' AND ErrowText='" + SqlText(ErrowText) + "')\r\n" +
                      "UPDATE MO_SyncError SET LastDate=GETDATE(),Num=ISNULL(Num,0)+1 WHERE MoCode='" + SqlText(MoCode) + "' AND OpSeq='" + SqlText(OpSeq) + "' AND ErrowText='" + SqlText(ErrowText) + "'\r\n" +
                      "ELSE\r\n" +
                      "INSERT INTO MO_SyncError(GUID,MoCode,OpSeq,cInvCode,cInvName,[type],Identification,BusinessType,ErrowText,CreateUser,CreateDate,cCmpCode,Num)VALUES\r\n" +
                      "(NEWID(),'" + SqlText(MoCode) + "','" + SqlText(OpSeq) + "','" + SqlText(cInvCode) + "','" + SqlText(cInvName) + "','获取生产订单', '同步异常', '" + SqlText(BusinessType) + "','" + SqlText(ErrowText) + "','系统同步',GETDATE(),'EIPAS',1) ";
                strResult = objHelper.ExecuteSql(sql);
                // Returns the helper's own result text when it is not the success string, and "Y"
                // otherwise. GetMorderBom ignores this return value and returns right after the
                // call.
                if (strResult != "操作成功!")
                {
                    LogHelper.WriteLog("GetMoOrderDetail", ErrowText + "更新至异常记录表失败!失败原因" + strResult);
                    return strResult;
                }
                LogHelper.WriteLog("SysMoOrder", ErrowText);
                LogHelper.WriteLog(Method, MoCode + "-同步结束时间:" + DateTime.Now.ToString() + "-" + ErrowText);
                return "Y";
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("InsertSyn_Error", "记录生产订单同步过程中出现的异常" + ex.Message);
                // Rethrows after logging; inside GetMorderBom this lands in its catch block, which
                // turns it into OFLAG "E".
                throw;
            }
        }
        #endregion
        #region 验证工序是否已完工
        /// <summary>
        /// 验证工序是否已经完成工序
        /// </summary>
        /// <param name="MoCode">生产订单</param>
        /// <param name="OpSeq">工序</param>
        /// <returns></returns>
        public string CheckWorkOrderState(string MoCode, string OpSeq)
        {
            try
            {
                string sql = "";
                SqlMESHelper objHelper = new SqlMESHelper();
                DataTable dt;
                // Reads with nolock and only for company EIPAS.
                sql = "  SELECT cState FROM MO_WorkOrder AS mwo " +
                      "  with(nolock) " +
                      "  WHERE mwo.MoCode='" + SqlText(MoCode) + "' AND mwo.OpSeq='" + SqlText(OpSeq) + "' AND mwo.cCmpCode='EIPAS'  ";
                dt = objHelper.GetDataTable(sql, "MO_WorkOrder");
                // Only the first returned row is examined. The result is "Y" only when its trimmed
                // cState equals "6", so " 6 " also gives "Y". No row, or any other state, gives
                // "F".
                if (dt.Rows.Count > 0)
                {
                    if (dt.Rows[0]["cState"].ToString().Trim() == "6")
                    {
                        //工单已完工不必验证SAP工作中心
                        return "Y";
                    }
                }
                return "F";
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("CheckWorkOrderState", "已完工的工单不验证SAP工作中心发生异常:" + ex.Message);
                throw;
            }
        }
        #endregion
        #region 取系统单据编码
        /// <summary>
        /// 说明：取系统单据编码
        /// 日期：2019-7-10
        /// </summary>
        /// <param name="_SysType"></param>
        /// <param name="cCmpCode"></param>
        /// <returns></returns>
        public string GetSysNo(string _SysType, string cCmpCode)
        {
            try
            {
                // Builds a T-SQL batch that calls P_EIPAS_GETSYSNO with the type and company and a
                // fixed @V_CHKCMP of '1'. It captures the nvarchar(20) output @V_OPNO and selects
                // it, so GetFiedValue reads the new number as a single value.
                string sql = "  DECLARE\t@return_value int,@V_OPNO nvarchar(20) ";
                sql += " EXEC @return_value = [P_EIPAS_GETSYSNO] ";
                sql += "\t@V_TYPE = N'" + SqlText(_SysType) + "',@V_CMPNO = N'" + SqlText(cCmpCode) + "',@V_CHKCMP = N'1',";
                sql += "\t@V_OPNO = @V_OPNO OUTPUT ";
                sql += " SELECT  @V_OPNO ";
                SqlMESHelper objHelper = new SqlMESHelper();
                return objHelper.GetFiedValue(sql);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("公用方法", "Verification 获取单据编号 异常：" + ex.Message);
                // Logs and rethrows, so callers see the original exception.
                throw;
            }
        }
        #endregion
        #region 生产订单修改物料需求

        public void GetMorderBom(BOMClass[] mo_bom, ref string OFLAG, ref string MESSG)
        {
            // The first element's AUFNR is taken as the order for the whole batch, and every query
            // and filter below uses it. An empty or null array throws here, before the try, so the
            // exception reaches the caller instead of setting OFLAG.
            string MoCode = mo_bom[0].AUFNR;

            LogHelper.WriteLog("150 SAP-MES 推送生产订单BOM修改信息", MoCode + "-同步开始时间:" + DateTime.Now.ToString());
            SqlMESHelper objHelper = new SqlMESHelper();
            string sql = string.Empty;
            // Statements queued per line. Nothing here is executed until the loop finishes without
            // a failing line.
            System.Collections.Generic.List<string> sqlList = new System.Collections.Generic.List<string>();


            try
            {
                string Type = string.Empty; //订单类型
                sql = @"SELECT type FROM MO_HEAD mh WHERE mh.MoCode='" + SqlText(MoCode) + "'";
                // The order type is later passed to InsertSyn_Error as the business type and
                // decides whether the pick-up demand step runs.
                Type = objHelper.GetFiedValue(sql, "Type");
                //工序
                sql = @"SELECT mwo.MoCode,mwo.OpSeq,mwo.cState FROM MO_WorkOrder mwo WHERE mwo.MoCode='" + SqlText(MoCode) + "'";
                // Holds all work orders of the order; each loop pass filters it down to the
                // incoming operation.
                DataTable dt = objHelper.GetDataTable(sql);
                DataView dv_workorder = dt.DefaultView;

                //获取原有bom
                sql = @"SELECT  MoCode,OpSeq,MoResCode,MoResSeq,cInvCodes,InvQty,FeedingQty,MobileType,DelLogo,RecoilLogo,InvWERKS,InvWhCode,MoCodeOpSeq FROM MO_BOM mb WITH(NOLOCK) WHERE mb.MoCode='" + SqlText(MoCode) + "'";
                // This is a snapshot of MO_BOM taken before any change, and the change flags below
                // compare the incoming values against it.
                DataTable Bomdt = objHelper.GetDataTable(sql, "Bomdt");
                DataView dv_bom = Bomdt.DefaultView;

                //领料单
                sql = @"
SELECT dp.DepotPickingCode,dpi.MoCode,dpi.MoResCode,dpi.MoResSeq,'领料单' AS PrintName  FROM DepotPickingItem dpi WITH(NOLOCK)
LEFT JOIN DepotPicking dp WITH(NOLOCK) ON dp.DepotPickingCode = dpi.DepotPickingCode AND dp.LogGroup = dpi.LogGroup
WHERE dp.DepotPickState NOT IN ('3','6') and dpi.MoCode='" + SqlText(MoCode) + @"'
UNION 
SELECT PaintCode AS DepotPickingCode,dpi.MoCode,dpi.MoResCode,dpi.MoResSeq,'油漆清单' AS PrintName  FROM T_PaintVoucherdtl dpi WITH(NOLOCK) WHERE dpi.MoCode='" + SqlText(MoCode) + "'";
                DataTable Depotdt = objHelper.GetDataTable(sql, "Depotdt");
                DataView dv_depot = Depotdt.DefaultView;

                //已生成的领料单实际数量
                sql = @"
SELECT dpi.DepotPickingCode,dpi.MoCode,dpi.MoResCode,dpi.MoResSeq,'领料单' AS PrintName,isnull(Quantity,0) as Qty FROM DepotPickingItem dpi WITH(NOLOCK) WHERE  ISNULL(dpi.Quantity,0)!=0 AND  dpi.MoCode='" + SqlText(MoCode) + @"'
UNION 
SELECT PaintCode AS DepotPickingCode,dpi.MoCode,dpi.MoResCode,dpi.MoResSeq,'油漆清单' AS PrintName,isnull(FeedQty,0) as Qty FROM T_PaintVoucherdtl dpi WITH(NOLOCK) WHERE ISNULL(dpi.FeedQty,0)!=0 AND  dpi.MoCode='" + SqlText(MoCode) + @"'
UNION
SELECT pbi.PickBackCode as DepotPickingCode,pbi.PickMoCode AS MoCode,pbi.PickMoResCode AS MoResCode,pbi.PickMoResSeq AS MoResSeq,'一退一领' as PrintName,ISNULL(Qty,0) as Qty  FROM PickBackItem pbi WHERE pbi.PickMoCode='" + SqlText(MoCode) + @"' AND isnull(pbi.bDel,'')!='X'";
                DataTable DepotBeingdt = objHelper.GetDataTable(sql, "DepotBeingdt");
                DataView dv_depotbeing = DepotBeingdt.DefaultView;
                //专检OK数量
                sql = "SELECT OKNum,cid.MoCode,cid.MoResCode,cid.MoResSeq,cid.OpSeq,ci.SpecDispPsn FROM Cancelling_Inspection_Detail cid WITH(NOLOCK) LEFT JOIN Cancelling_Inspection ci ON ci.cInspecCode = cid.cInspecCode WHERE cid.MoCode='" + SqlText(MoCode) + "' and Qty>0";
                DataTable Cancelldt = objHelper.GetDataTable(sql, "Cancelldt");
                DataView dv_cancell = Cancelldt.DefaultView;
                //一退一领已生成数量
                sql = "SELECT pbi.PickBackCode,Qty,pbi.BackMoCode AS MoCode,pbi.BackMoResCode AS MoResCode,pbi.BackMoResSeq AS MoResSeq FROM PickBackItem pbi WHERE pbi.BackMoCode='" + SqlText(MoCode) + "' AND ISNULL(pbi.bDel,'')!='X'";
                DataTable PickBackdt = objHelper.GetDataTable(sql, "PickBackdt");
                DataView dv_pickback = PickBackdt.DefaultView;

                for (int i = 0; i < mo_bom.Length; i++)
                {
                    string VORNR = mo_bom[i].VORNR;//工序号
                    string RSNUM = mo_bom[i].RSNUM;//预留号
                    string RSPOS = mo_bom[i].RSPOS;//预留行号
                    string MATNR = mo_bom[i].MATNR;//物料编码
                    string WERKS = mo_bom[i].WERKS;//工厂
                    // A null or empty quantity becomes "0" so the decimal and float parses below
                    // succeed. Any other non-numeric text throws and ends in the catch block with
                    // OFLAG "E".
                    string BDMNG = (mo_bom[i].BDMNG == null || mo_bom[i].BDMNG == "") ? "0" : mo_bom[i].BDMNG;//数量
                    string ENMNG = (mo_bom[i].ENMNG == null || mo_bom[i].ENMNG == "") ? "0" : mo_bom[i].ENMNG;//已过账数量
                    string MEINS = mo_bom[i].MEINS;//单位
                    string LGORT = mo_bom[i].LGORT; //库存地
                    string DUMPS = mo_bom[i].DUMPS;//非法定计量单位
                    string SCHGT = mo_bom[i].SCHGT;//散装
                    string RGEKZ = mo_bom[i].RGEKZ;//反冲
                    string BWART = mo_bom[i].BWART;//移动类型：261，531
                    string XLOEK = mo_bom[i].XLOEK;//删除
                    string KZEAR = mo_bom[i].KZEAR;//出库不关闭
                    string SOBKZ = mo_bom[i].SOBKZ;//特替件
                    string AUFST = mo_bom[i].AUFST;//阶段
                    string AUFWG = mo_bom[i].AUFWG;//结构
                    string BAUST = mo_bom[i].BAUST;//阶段
                    string BAUWG = mo_bom[i].BAUWG;//结构

                    LogHelper.WriteLog("150 SAP-MES 推送生产订单BOM修改信息", "订单号" + MoCode + "工序号" + VORNR + "预留号" + RSNUM + "预留行号" + RSPOS);
                    // Resets the flag for each line and starts the message with the material and
                    // reservation, so each later check appends its reason to that prefix.
                    OFLAG = string.Empty;
                    MESSG = "物料" + MATNR + "预留号" + RSNUM + "  预留行号" + RSPOS + " ";

                    //判断工单和工序是否完工

                    dv_workorder.RowFilter = string.Format("MoCode='{0}' and OpSeq='{1}' ", MoCode, VORNR);
                    string cState = string.Empty;
                    if (dv_workorder.Count > 0)
                    {
                        // cState comes from the first work order matching this operation and stays
                        // empty when there is none; the 531 branch depends on this.
                        cState = dv_workorder[0]["cState"].ToString();
                    }
                    //需求数量不可小于已过账数量
                    if (decimal.Parse(BDMNG) < decimal.Parse(ENMNG))
                    {
                        OFLAG = "E";
                        MESSG = MESSG + " 需求数量" + BDMNG + "不可小于已过账数量" + ENMNG + "；";
                    }
                    dv_bom.RowFilter = string.Format("MoCode='{0}' and MoResCode='{1}' and MoResSeq='{2}' ", MoCode, RSNUM, RSPOS);
                    // A line with no matching MO_BOM row is logged and skipped: no update is
                    // queued, no error is set, and the loop carries on with the next line.
                    if (dv_bom.Count < 1)
                    {
                        LogHelper.WriteLog("150 SAP-MES 推送生产订单BOM修改信息", "未找到预留号[" + RSNUM + "]，预留行号[" + RSPOS + "]的bom数据");
                        continue;
                    }
                    string cInvPcd = dv_bom[0]["MoCodeOpSeq"].ToString().Substring(0, 2) + MoCode + VORNR;
                    // Lines flagged deleted with "X" skip the material master check; every other
                    // line needs a Material_Maindata row for its material and plant.
                    if (XLOEK != "X")
                    {
                        //未删除的物料校验物料主数据
                        sql = "SELECT 1 FROM Material_Maindata AS mm " +
                              "  with(nolock) " +
                              "  WHERE mm.MaterialCode='" + SqlText(MATNR) + "'AND MM.Plant='" + SqlText(WERKS) + "'";
                        DataRow dr = objHelper.GetDataRow(sql, "Material_Maindata");
                        if (dr == null)
                        {
                            OFLAG = "E";
                            MESSG = MESSG + " 工厂：" + WERKS + "不存在在物料主数据中； ";
                        }
                    }
                    // The flags are plain text comparisons against the stored values. "10" against
                    // a stored "10.000" therefore counts as a quantity change.
                    string inv = dv_bom[0]["InvQty"].ToString();
                    string InvWhCode = dv_bom[0]["InvWhCode"].ToString();
                    string _opSeq = dv_bom[0]["OpSeq"].ToString();
                    bool FlagQty = false;
                    bool FlagWhCode = false;
                    bool FlagOpSeq = false;

                    if (inv != BDMNG)
                    {
                        FlagQty = true;
                    }
                    if (InvWhCode != LGORT)
                    {
                        FlagWhCode = true;
                    }
                    if (_opSeq != VORNR)
                    {
                        FlagOpSeq = true;
                    }
                    // Movement type 531 takes the special branch; any other value, including
                    // empty, is treated as an ordinary part.
                    if (BWART != "531")
                    {
                        //判断订单是否拆分
                        if (dv_workorder.Count > 1)
                        {
                            OFLAG = "E";
                            MESSG = "订单【" + MoCode + "】，工序【" + VORNR + "】已拆单，无法更新当前工序下的bom";
                            InsertSyn_Error(MoCode, VORNR, MATNR, "", Type, MESSG, "150 SAP-MES 推送生产订单BOM修改信息");
                            return;
                        }
                        //普通件
                        //领料单   存在则不可修改数量（大于已经生成的数量），不可修改物料，不可修改工序
                        dv_depot.RowFilter = string.Format("MoCode='{0}' and MoResCode='{1}' and MoResSeq='{2}' ", MoCode, RSNUM, RSPOS);
                        // With an open picking document or paint list row, changing the quantity
                        // or warehouse is an error. Changing the operation is also an error,
                        // checked against the first matching row's document type.
                        if (dv_depot.Count > 0)
                        {
                            string PrintName = dv_depot[0]["PrintName"].ToString();
                            string DepotPickingCode = dv_depot[0]["DepotPickingCode"].ToString();
                            if (FlagQty || FlagWhCode)
                            {
                                OFLAG = "E";
                                MESSG = MESSG + "存在有效的领料单据，不可修改数量或仓库，单据类型：" + PrintName + "，单据编码:" + DepotPickingCode + "；";
                            }
                            if (FlagOpSeq)
                            {
                                if (PrintName != "一退一领")
                                {
                                    OFLAG = "E";
                                    MESSG = MESSG + "存在有效的领料单据，不可修改工序号，单据类型：" + PrintName + "，单据编码:" + DepotPickingCode + "；";
                                }
                            }
                        }
                        dv_depotbeing.RowFilter = string.Format("MoCode='{0}' and MoResCode='{1}' and MoResSeq='{2}' ", MoCode, RSNUM, RSPOS);
                        if (dv_depotbeing.Count > 0)
                        {
                            string PrintName = dv_depotbeing[0]["PrintName"].ToString();
                            string DepotPickingCode = dv_depotbeing[0]["DepotPickingCode"].ToString();
                            // Sums every issued row for the reservation; the new demand may not
                            // fall below that sum. Example: issued 3 and 4 give 7, so a demand of
                            // 6 fails and 7 passes.
                            if (FlagQty)
                            {
                                float Qty = 0;
                                for (int k = 0; k < dv_depotbeing.Count; k++)
                                {
                                    Qty += float.Parse(dv_depotbeing[k]["Qty"].ToString());
                                }
                                if (float.Parse(BDMNG) < Qty)
                                {
                                    OFLAG = "E";
                                    MESSG = MESSG + "本次修改数量" + BDMNG + "不可小于" + PrintName + "已发料数量" + Qty.ToString() + "；";
                                }
                            }
                            // Once anything has been issued, neither the storage location nor the
                            // operation may change.
                            if (FlagWhCode || FlagOpSeq)
                            {
                                OFLAG = "E";
                                MESSG = MESSG + "存在已发料的领料单据，不可修改工序号和库存地，单据类型：" + PrintName + "，单据编码:" + DepotPickingCode + "；";
                            }
                        }
                        // The work order BOM row is retargeted by rebuilding WOCODE as "MO" +
                        // order + operation, so an operation change moves the line to that work
                        // order. It is queued even if checks set "E", but the return below then
                        // stops it from running.
                        sql = "UPDATE MO_WorkOrder_BOM  SET WOCODE='MO" + SqlText(MoCode) + SqlText(VORNR) + "',OPSeq ='" + SqlText(VORNR) + "',Qty ='" + SqlText(BDMNG) + "',IssQty ='" + SqlText(ENMNG) + "'\r\n" +
                              ",DUMPS = '" + SqlText(DUMPS) + "',SCHGT ='" + SqlText(SCHGT) + "',RecoilLogo ='" + SqlText(RGEKZ) + "',ModifyUser ='系统修改150',ModifyDate =GETDATE()\r\n" +
                              "WHERE MoCode='" + SqlText(MoCode) + "' AND MoResCode='" + SqlText(RSNUM) + "' AND MoResSeq='" + SqlText(RSPOS) + "'";
                        sqlList.Add(sql);
                    }
                    else
                    {   //特替件
                        //一退一领  存在则不可修改数量（大于已经生成的数量）
                        dv_pickback.RowFilter = string.Format("MoCode='{0}' and MoResCode='{1}' and MoResSeq='{2}' ", MoCode, RSNUM, RSPOS);
                        // Pick-back rows where this order returns material block warehouse changes
                        // and bound the new quantity from below.
                        bool FlagPickback = false;
                        if (dv_pickback.Count > 0)
                        {
                            FlagPickback = true;
                        }
                        //专检单存在则不修改数量小于合格数量，不可修改库存地
                        dv_cancell.RowFilter = string.Format("MoCode='{0}' and MoResCode='{1}' and MoResSeq='{2}' ", MoCode, RSNUM, RSPOS);
                        bool FlagCancell = false;
                        if (dv_cancell.Count > 0)
                        {
                            FlagCancell = true;
                        }
                        // Quantity checks run only when the quantity differs from the stored
                        // value.
                        if (FlagQty)
                        {

                            if (FlagPickback)
                            {
                                float Qty = 0;
                                for (int k = 0; k < dv_pickback.Count; k++)
                                {
                                    Qty += float.Parse(dv_pickback[k]["Qty"].ToString());
                                }
                                if (float.Parse(BDMNG) < Qty)
                                {
                                    OFLAG = "E";
                                    MESSG = MESSG + "本次修改数量" + BDMNG + "不可小于一退一领单已生成数量" + Qty.ToString() + "；";
                                }
                            }
                            if (FlagCancell)
                            {
                                // Only the first inspection row's OKNum is used as the bound. The
                                // inspection Qty is then set to the new demand, written unquoted
                                // as a number.
                                float Qty = float.Parse(dv_cancell[0]["OKNum"].ToString());
                                if (float.Parse(BDMNG) < Qty)
                                {
                                    OFLAG = "E";
                                    MESSG = MESSG + "本次修改数量" + BDMNG + "不可小于退库专检单中的合格数量" + Qty.ToString() + "；";
                                }
                                sql = "UPDATE Cancelling_Inspection_Detail SET Qty=" + SqlText(BDMNG) + " WHERE MoCode='" + SqlText(MoCode) + "' AND MoResCode='" + SqlText(RSNUM) + "' AND MoResSeq='" + SqlText(RSPOS) + "'";
                                sqlList.Add(sql);
                            }
                        }
                        // Checks run only when the storage location changes.
                        if (FlagWhCode)
                        {
                            if (FlagPickback)
                            {
                                OFLAG = "E";
                                MESSG = MESSG + "  预留行号" + RSPOS + "存在一退一领单据，不允许修改库存地；";
                            }
                            // This runs only when the work order state is known and is not -1, 0,
                            // 1 or 2. Moving to A099 is refused when an inspection exists. Moving
                            // elsewhere without an inspection calls BackSpecial with work order
                            // "MO" + order + operation, passing sqlList by reference.
                            if (!string.IsNullOrEmpty(cState) && cState != "-1" && cState != "0" && cState != "1" && cState != "2")
                            {
                                if (FlagCancell && LGORT == "A099")
                                {
                                    OFLAG = "E";
                                    MESSG = MESSG + "  预留行号" + RSPOS + "存在退库专检单，不允许修改库存地为A099；";
                                }

                                if (LGORT != "A099" && !FlagCancell)
                                {
                                    BackSpecial("MO" + MoCode + VORNR, MoCode, VORNR, MATNR, RSNUM, RSPOS, BDMNG, ENMNG, "EIPAS", "同步生成B", "同步生成B", ref sqlList);
                                }
                            }
                        }
                    }

                    // Queued for every line that reaches here in either branch. It overwrites the
                    // MO_BOM row with all incoming fields and clears cLogoPLK and cMessLog.
                    sql = "UPDATE MO_BOM SET OpSeq='" + SqlText(VORNR) + "', MoResCode = '" + SqlText(RSNUM) + @"',MoResSeq = '" + SqlText(RSPOS) + @"',cInvCodes = '" + SqlText(MATNR) + @"',InvQty = '" + SqlText(BDMNG) + @"', FeedingQty='" + SqlText(ENMNG) + @"' 
                            ,InvUnit = '" + SqlText(MEINS) + @"',InvWERKS = '" + SqlText(WERKS) + @"',InvWhCode = '" + SqlText(LGORT) + @"',RecoilLogo='" + SqlText(RGEKZ) + @"' ,MobileType='" + SqlText(BWART) + @"'
                            ,DelLogo='" + SqlText(XLOEK) + @"',OutOverLogo='" + SqlText(KZEAR) + @"',DUMPS = '" + SqlText(DUMPS) + @"',SCHGT = '" + SqlText(SCHGT) + @"',SOBKZ = '" + SqlText(SOBKZ) + @"'
                            ,AUFST='" + SqlText(AUFST) + @"',AUFWG='" + SqlText(AUFWG) + @"',BAUST='" + SqlText(BAUST) + @"',BAUWG='" + SqlText(BAUWG) + @"'
                            ,cLogoPLK = '',cMessLog='',ModifyUser = '系统修改150',ModifyDate = GETDATE()
                            WHERE  MoCode='" + SqlText(MoCode) + "' and MoResCode = '" + SqlText(RSNUM) + "' and  MoResSeq = '" + SqlText(RSPOS) + "'";
                    sqlList.Add(sql);
                    // Any error on this line records it and returns before execution, so
                    // statements queued for earlier valid lines are not applied either.
                    if (OFLAG == "E")
                    {
                        InsertSyn_Error(MoCode, VORNR, MATNR, "", Type, MESSG, "150 SAP-MES 推送生产订单BOM修改信息");
                        return;
                    }
                }

                //执行sql
                string strResult = string.Empty;
                // All queued statements run in one call. On failure the helper's text is returned
                // in MESSG, and no MO_SyncError row is written.
                strResult = objHelper.ExecMSTCComplexSQL(sqlList);
                if (strResult != "操作成功!")
                {
                    OFLAG = "E";
                    MESSG = "修改bom时失败，失败原因：" + strResult;
                    LogHelper.WriteLog("150 SAP-MES 推送生产订单BOM修改信息", MoCode + "-同步结束时间:" + DateTime.Now.ToString() + MESSG);
                    return;
                }
                // Success is reported before the pick-up demand step. Failures reported by that
                // step are only logged and leave OFLAG at "S", but an exception there still
                // reaches the catch block.
                OFLAG = "S";
                MESSG = "";
                LogHelper.WriteLog("150 SAP-MES 推送生产订单BOM修改信息", MoCode + "-同步结束时间:" + DateTime.Now.ToString());


                // This step runs only for order types other than "BJ" that already have a
                // PickUpDemand row.
                if (Type != "BJ")
                {
                    //处理护罩件提货计划
                    sql = " select ProOrder from PickUpDemand where ProOrder = '" + SqlText(MoCode) + "'";
                    DataTable dtPick = objHelper.GetDataTable(sql, "PickUpDemand");
                    if (dtPick.Rows.Count > 0)
                    {
                        sql = " select distinct STATUS from MO_HEAD WHERE MoCode = '" + SqlText(MoCode) + "' ";
                        string Status = objHelper.GetFiedValue(sql);
                        // A MO_HEAD STATUS of "X" selects demand status '2'; anything else uses
                        // the otherwise identical query with '1'.
                        if (Status == "X")
                        {
                            // Selects only BOM lines whose material and plant match a master
                            // record with PurchasGroup '12' and PLMCode 'A'. Quantity is positive
                            // for 261, negative for 531, and null for any other type. Demand time
                            // is now plus dbo.GetRealDays(GETDATE(), 2) days.
                            sql = @" select mb.MoCode as ProOrder,
                                  mb.MoResCode as cForNo,
                                  mb.MoResSeq as cForNoLine,
                                  mb.cInvCodes as Material,
                                  mb.cInvNames as MaterialName,
                                  '2' as cDemStatus,
                                  mb.InvWERKS AS cDemPlant,
                                  mb.InvWhCode AS cDemLocation,
                                  case MobileType 
                                     when '261' then mb.InvQty
                                     when '531' then 0 - mb.InvQty
                                  end AS cDemQty,
                                  dateadd(dd,dbo.GetRealDays( GETDATE() ,2) ,getdate()) as cDemTime 
                                from MO_BOM as mb ,Material_Maindata as mm 
                                where mb.cInvCodes = mm.MaterialCode and mb.InvWERKS = mm.Plant and mm.PurchasGroup = '12' and mm.PLMCode = 'A'
                                and mb.MoCode = '" + SqlText(MoCode) + @"'  ";
                            DataTable dt2 = objHelper.GetDataTable(sql, "MO_BOM");
                            string cFlag = "";
                            string cMess = "";
                            // The flag and message returned by GivePickUpDemandToSRM are written
                            // back to every PickUpDemand row of the order.
                            GivePickUpDemandToSRM(dt2, ref cFlag, ref cMess);
                            sql = " UPDATE PickUpDemand set cFlag = '" + SqlText(cFlag) + "' , cMess = '" + SqlText(cMess) + "' , LastDate = getdate() where ProOrder = '" + SqlText(MoCode) + "' ";
                            string strUpdate = objHelper.ExecuteSql(sql);
                            if (strUpdate != "操作成功!")
                            {
                                LogHelper.WriteLog("PickUpDemand", "GetMorderBom护罩件提货计划推送状态更新失败，失败原因：" + strUpdate);
                            }
                            // Only the text "S" counts as pushed; any other flag is logged for a
                            // later retry.
                            if (cFlag != "S")
                            {
                                LogHelper.WriteLog("PickUpDemand", "GetMorderBom2护罩件提货计划推送不成功，请再次推送，不成功原因：" + cMess);
                            }
                        }
                        else
                        {
                            // Same query as the "X" case, except demand status is '1'.
                            sql = @"select mb.MoCode as ProOrder,
                                  mb.MoResCode as cForNo,
                                  mb.MoResSeq as cForNoLine,
                                  mb.cInvCodes as Material,
                                  mb.cInvNames as MaterialName,
                                  '1' as cDemStatus,
                                  mb.InvWERKS AS cDemPlant,
                                  mb.InvWhCode AS cDemLocation,
                                  case MobileType 
                                     when '261' then mb.InvQty
                                     when '531' then 0 - mb.InvQty
                                  end AS cDemQty,
                                  dateadd(dd,dbo.GetRealDays( GETDATE() ,2) ,getdate()) as cDemTime 
                                from MO_BOM as mb ,Material_Maindata as mm
                                where mb.cInvCodes = mm.MaterialCode and mb.InvWERKS = mm.Plant and mm.PurchasGroup = '12' and mm.PLMCode = 'A'
                                and mb.MoCode = '" + SqlText(MoCode) + @"'  ";
                            // The flag and message are stored and logged exactly as in the "X"
                            // case.
                            DataTable dt2 = objHelper.GetDataTable(sql, "MO_BOM");
                            string cFlag = "";
                            string cMess = "";
                            GivePickUpDemandToSRM(dt2, ref cFlag, ref cMess);
                            sql = " UPDATE PickUpDemand set cFlag = '" + SqlText(cFlag) + "' , cMess = '" + SqlText(cMess) + "' , LastDate = getdate() where ProOrder = '" + SqlText(MoCode) + "' ";
                            string strUpdate = objHelper.ExecuteSql(sql);
                            if (strUpdate != "操作成功!")
                            {
                                LogHelper.WriteLog("PickUpDemand", "GetMorderBom护罩件提货计划推送状态更新失败，失败原因：" + strUpdate);
                            }
                            if (cFlag != "S")
                            {
                                LogHelper.WriteLog("PickUpDemand", "GetMorderBom2护罩件提货计划推送不成功，请再次推送，不成功原因：" + cMess);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Covers parse failures, helper exceptions and rethrows from InsertSyn_Error.
                // Unexecuted statements are dropped, but an exception raised after the batch ran
                // leaves the BOM changes in place while still reporting "E".
                OFLAG = "E";
                MESSG = ex.Message;
                LogHelper.WriteLog("150 SAP-MES 推送生产订单BOM修改信息", MoCode + "-同步结束时间:" + DateTime.Now.ToString() + "-" + ex.Message);
            }
        }
        #endregion
    }
}
