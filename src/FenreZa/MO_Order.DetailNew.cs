/*
 * Synchronizes one production order, given as a header, an array of route operations and an array
 * of BOM items, into MO_HEAD, MO_ROUTE, MO_BOM, MO_WorkOrder and their related tables. The method
 * reads the stored header row first and then takes one of three paths. A DNREL of "X" locks the
 * order and stops its open work orders. An order that is already stored is updated operation by
 * operation and item by item. An unknown order is inserted fresh. Nearly every write is appended
 * as SQL text to one local list that is executed in a single call at the end, so a validation
 * failure that returns early discards everything queued and records the reason through
 * InsertSyn_Error instead. The caller learns the result through OFLAG ("S" or "E") and MESSG.
 */
using EIPAS.eCommonLibrary;
using EIPAS.eDataAccess;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SqlHelper = EIPAS.eCommonLibrary.SqlHelper;


namespace FenreZa
{
    public partial class MO_Order
    {
        /// <summary>
        /// mo_head must be non-null, but mo_route and mo_bom may be null: a null route array skips
        /// route handling, and in the existing-order path it also skips the BOM handling, because
        /// that code is nested inside the route block. OFLAG is set on every path that ends inside
        /// the try block. MESSG holds the failure text, is cleared on the final success path, and
        /// is left as the caller passed it when a lock succeeds. Any exception thrown inside the
        /// try block becomes OFLAG "E" with the exception message.
        /// </summary>
        public void GetMoOrderDetailNew(HeadClass mo_head, RouteClass[] mo_route, BOMClass[] mo_bom, ref string OFLAG, ref string MESSG)
        {
            // ClassName is the log category for the start and lock-path log lines and is passed to
            // every InsertSyn_Error call. The final log lines use the literal "GetMoOrderDetail"
            // directly.
            string ClassName = "GetMoOrderDetail";
            // This line runs before the try block, so a null mo_head throws a
            // NullReferenceException straight to the caller instead of being turned into OFLAG
            // "E".
            LogHelper.WriteLog(ClassName, mo_head.AUFNR + "-同步开始时间:" + System.DateTime.Now.ToString() + "-STATUS:" + mo_head.DNREL + "- New");
            SqlMESHelper helper = new SqlMESHelper();
            string result = string.Empty;
            string Sql = string.Empty;
            // OnlineLog is "1" unless the factory rules below set it to "0". It chooses the "PL"
            // or "MO" prefix of every MoCodeOpSeq value built in this method and is stored in
            // MO_HEAD.onlineLoge.
            string OnlineLog = "1";  //按物料生成上线标识
            // Every write is collected here and nothing reaches the database until ExecComplexSQL
            // (lock path) or ExecMSTCComplexSQL (all other paths) runs. Because the list is local,
            // each early return throws away all statements queued so far, including the unlock
            // statements queued near the top.
            List<string> sqlList = new List<string>();
            // A single counter shared by the operation-list loop, the per-operation work-order
            // scan and the BOM loop. None of these loops are nested inside each other's use of
            // num; the route loop uses its own j.
            int num;
            try
            {
                #region 参数
                string MoCode = mo_head.AUFNR;  //生产订单号
                string cLogoPLK = mo_head.DNREL;     //生产订单状态
                // headdt is the only snapshot of the stored header. Its row count selects the lock
                // cleanup, the update path or the insert path, and Rows[0] later supplies STATUS,
                // MesState and GUID, so at most the first matching row is used.
                Sql = " SELECT * FROM MO_HEAD AS mh with(nolock) WHERE mh.MoCode=" + helper.Param(MoCode) + " ";
                DataTable headdt = helper.GetDataTable(Sql, "HeadDt");
                // A DNREL of "X" takes the lock path, which always returns here, whether or not
                // the order is already stored.
                if (cLogoPLK == "X")//接收到订单锁定
                {
                    // Header, route, BOM and work-order changes are only queued when the order is
                    // already stored. For an unknown order, only the sync-error cleanup below is
                    // queued.
                    if (headdt.Rows.Count > 0)
                    {
                        Sql = " UPDATE MO_HEAD SET [STATUS] =" + helper.Param(cLogoPLK) + " WHERE MoCode=" + helper.Param(MoCode);
                        sqlList.Add(Sql);
                        Sql = "UPDATE MO_ROUTE SET DelLogo = 'X' WHERE MoCode=" + helper.Param(MoCode);
                        sqlList.Add(Sql);
                        Sql = "UPDATE MO_BOM SET DelLogo = 'X' WHERE MoCode=" + helper.Param(MoCode);
                        sqlList.Add(Sql);
                        // Records a stop-history row for each work order of this order whose
                        // cState is not 6, 5 or 7 and that has no open history row, meaning
                        // cOpenPsn is not the restore marker. cStopStates keeps the state the work
                        // order had, so the unlock statement further down can put it back. The NOT
                        // EXISTS check keeps a repeated lock from opening a second row for the
                        // same work order.
                        Sql = @"INSERT INTO MO_StopOrderHis(GUID, WOCode , cMESCode, cStopStates, cStopPsn, cStopDate, cStopWhy, cOrderGUID, cCmpCode)
SELECT NEWID(),mwo.WOCode,cMESCode,mwo.cState,'系统添加',getdate(),'SAP进行TECO',mwo.GUID,'EIPAS' FROM MO_WorkOrder mwo 
WHERE mwo.MoCode=" + helper.Param(MoCode) + " AND mwo.cState NOT IN ('6','5','7') AND NOT EXISTS (SELECT * FROM MO_StopOrderHis msoh WHERE msoh.WOCode=mwo.WOCode AND isnull(cOpenPsn,'')!='系统恢复')";
                        sqlList.Add(Sql);
                        // This update is queued after the history insert because that insert
                        // copies cState, and this update overwrites cState with 7 for the same set
                        // of work orders. States 5, 6 and 7 are left untouched.
                        Sql = "UPDATE MO_WorkOrder SET cState = '7' WHERE MoCode=" + helper.Param(MoCode) + " AND cState NOT IN ('6','5','7') ";
                        sqlList.Add(Sql);
                    }
                    // Sets EndDate on the order's abnormity records only when sync-error rows
                    // exist for the order. It is queued before the sync-error delete so the EXISTS
                    // check still finds those rows.
                    Sql = "UPDATE T_OrderAbnormity SET EndDate =GETDATE() WHERE MoCode=" + helper.Param(MoCode) + " AND EXISTS (SELECT AutoID FROM MO_SyncError WHERE MoCode=" + helper.Param(MoCode) + ")";
                    sqlList.Add(Sql);
                    Sql = "DELETE FROM MO_SyncError WHERE MoCode=" + helper.Param(MoCode);
                    sqlList.Add(Sql);
                    // The batch counts as successful only when the returned string equals the
                    // exact success literal. Any other text is treated as the failure reason and
                    // is copied into MESSG.
                    result = helper.ExecComplexSQL(sqlList, true);
                    if (result != "操作成功!")
                    {
                        OFLAG = "E";
                        MESSG = "更新生产无关状态失败！失败原因：" + result;
                    }
                    else
                    {
                        // On success MESSG is not touched here, so the log line below writes
                        // whatever value the caller passed in.
                        OFLAG = "S";
                    }
                    LogHelper.WriteLog(ClassName, MoCode + "-同步结束时间:" + System.DateTime.Now.ToString() + "-" + MESSG);
                    return;
                }
                else if (headdt.Rows.Count > 0)
                {
                    // Unlock case: the stored STATUS is "X" but the incoming DNREL is not. These
                    // statements only join the final batch, so if any later validation returns
                    // early, the order stays locked and the work orders stay in state 7.
                    if (headdt.Rows[0]["STATUS"].ToString() == "X")
                    {
                        // Restores each work order of this order that is in state 7 to the
                        // cStopStates value saved in its open history row. For example, a work
                        // order in state 3 when it was locked went to 7 and returns to 3 here.
                        // Work orders with no open history row stay in state 7.
                        Sql = @"UPDATE MO_WorkOrder SET cState =msoh.cStopStates
FROM MO_WorkOrder mwo
INNER JOIN MO_StopOrderHis msoh ON msoh.WOCode = mwo.WOCode AND isnull(msoh.cOpenPsn,'')!='系统恢复'
WHERE mwo.MoCode=" + helper.Param(MoCode) + " AND mwo.cState='7'";
                        sqlList.Add(Sql);
                        // Closes the open history rows with the restore marker and the current
                        // date. This is queued after the restore because the restore joins only
                        // rows that are still open. Closing the rows also lets a later lock open
                        // new ones, since the lock insert skips work orders that have an open row.
                        Sql = @"UPDATE MO_StopOrderHis SET cOpenPsn='系统恢复',cOpenDate=GETDATE() 
WHERE WOCode IN (SELECT WOCode FROM MO_WorkOrder mwo WHERE mwo.MoCode=" + helper.Param(MoCode) + ") AND isnull(cOpenPsn,'')!='系统恢复'";
                        sqlList.Add(Sql);
                    }
                }
                string web = mo_head.DWERK;     //工厂
                string pWerks = mo_head.PWERK;    //计划工厂
                string plnum = mo_head.PLNUM;    //计划订单
                string auart = mo_head.AUART;    //订单类型
                string matnr = mo_head.MATNR;    //物料号
                // An empty PSMNG becomes "0". An empty GLTRP or GSTRP becomes
                // DateTime.MinValue.ToString(), whose text follows the current culture, and that
                // text is then written as the start or end date.
                string psmng = string.IsNullOrEmpty(mo_head.PSMNG) ? "0" : mo_head.PSMNG;     //收货数量
                string gltrp = string.IsNullOrEmpty(mo_head.GLTRP) ? System.DateTime.MinValue.ToString() : mo_head.GLTRP;   //End Date
                string gstrp = string.IsNullOrEmpty(mo_head.GSTRP) ? System.DateTime.MinValue.ToString() : mo_head.GSTRP;   //Start Date
                string dispo = mo_head.DISPO;    //物料需求计划者
                string fevor = mo_head.FEVOR;    //生产调度员 

                string lgort = mo_head.LGORT;    //物料存储地点
                string kdauf = mo_head.KDAUF;    //销售和分布凭证(销售订单号)2018/9/28
                string kdpos = mo_head.KDPOS;    //销售单凭证的项目号(销售订单行号)2018/9/28
                // Strips newlines, spaces, tabs and carriage returns from NAME1 and maps double
                // quotes, backslashes, commas, angle brackets, apostrophes and ampersands to other
                // characters before the value is stored as CusName. A null NAME1 throws here, and
                // the catch block turns that into OFLAG "E".
                string cusName = mo_head.NAME1.Replace("\n", "").Replace(" ", "").Replace("\t", "").Replace("\r", "").Replace("\"", @"/").Replace(@"\", "//").Replace(",", @"，").Replace("<", "《").Replace(">", "》").Replace("'", @"’").Replace("\"", @"”").Replace("&", " ");    //客户名称 

                string strKSSCHL = mo_head.CY_SEQNR;    //批次
                string en = mo_head.ELIKZ;    //交货完成标识 
                string strPAITY = mo_head.PAITY;    //加工类别
                string strFTRMI = mo_head.FTRMI;    //下达时间
                string strREORG = mo_head.REORG;    //批量

                // Example: DWERK "9001" or "9006" gives "0" and the "MO" prefix. DWERK "9004" with
                // FEVOR "M02" also gives "0". DWERK "9004" with any other FEVOR, or any other
                // factory, keeps "1" and the "PL" prefix.
                if (web == "9001" || web == "9006")//成都本部维修线以及合并双清洗线
                {
                    OnlineLog = "0";
                }
                if (web == "9004")//维修线 (M01,M02,M03,Y02采用物料上线，其余采用批量上线)
                {
                    if (fevor == "M01" || fevor == "M02" || fevor == "M03" || fevor == "Y02")
                    {
                        OnlineLog = "0";
                    }
                }
                string cDefine16 = string.Empty;
                if (web == "9999")
                {
                    cDefine16 = "JJ";
                }

                //判断表头工厂字段
                if (string.IsNullOrEmpty(web))
                {
                    // An empty DWERK fails before any lookup. The error row then carries an empty
                    // cDefine16, because the business-unit lookup has not run yet.
                    OFLAG = "E";
                    MESSG = MoCode + "工作中心不可为空！";
                    InsertSyn_Error(MoCode, "", matnr, "", cDefine16, MESSG, ClassName);//写入同步失败表
                    return;
                }
                // The business unit is looked up by both the factory and the header dispatcher, so
                // an unknown FEVOR fails just like an unknown factory. The result replaces
                // cDefine16 and is passed to every later InsertSyn_Error call. It is also written
                // into MO_HEAD.[Type] on both the update and the insert paths.
                Sql = "SELECT BusinessCode FROM SAP_WorkCenter AS bot with(nolock) WHERE bot.SAPWERK=" + helper.Param(web) + " AND bot.DispatcherUser=" + helper.Param(fevor);
                cDefine16 = helper.GetFiedValue(Sql, "BusinessCode");
                if (string.IsNullOrEmpty(cDefine16))
                {
                    OFLAG = "E";
                    MESSG = MoCode + "生产工厂:" + web + ",调度员：" + fevor + ",订单号：" + MoCode + "。未找到事业部类别！";
                    InsertSyn_Error(MoCode, "", matnr, "", cDefine16, MESSG, ClassName);//写入同步失败表
                    return;
                }

                // The header material must exist in the master data for DWERK. Note that the name,
                // unit and weight fill-in further down joins on PWERK instead.
                if (!MaterialExist(matnr, web))
                {
                    OFLAG = "E";
                    MESSG = MoCode + "表头物料号：" + matnr + ",工厂：" + web + ",不存在在物料主数据中！";
                    InsertSyn_Error(MoCode, "", matnr, "", cDefine16, MESSG, ClassName);//写入同步失败表
                    return;
                }

                #endregion

                #region SAP订单处理 
                // Update path for an order that is already stored. The header and related rows are
                // overwritten with the incoming values, then routes and BOM items are reconciled
                // one by one against snapshots read before any queued statement runs.
                if (headdt.Rows.Count > 0)
                {
                    #region 更新订单表头数据
                    // Overwrites every header field with the incoming values. STATUS is set to
                    // DNREL, which is never "X" at this point, so a previously locked order ends
                    // up unlocked together with the restore statements queued earlier.
                    Sql = @"UPDATE MO_HEAD";
                    Sql += " SET [STATUS] =" + helper.Param(cLogoPLK) + ",DWERK = " + helper.Param(web) + ",PWERK =" + helper.Param(pWerks) + ", PLMoCode = " + helper.Param(plnum) + ", MoType = " + helper.Param(auart) + ",[Type]=" + helper.Param(cDefine16)
                        + ",onlineLoge=" + helper.Param(OnlineLog) + ",GoDownDate = " + helper.Param(strFTRMI) + ",";
                    Sql += @" cInvCode = " + helper.Param(matnr) + ",Qty = " + helper.Param(psmng)
                        + ",  StartDate = " + helper.Param(gstrp) + ",";
                    Sql += @"  EndDate = " + helper.Param(gltrp) + ", MrpConUser = " + helper.Param(dispo)
                        + ",  DispatcherUser = " + helper.Param(fevor) + ", InWhCode = " + helper.Param(lgort)
                        + ",  SoCode = " + helper.Param(kdauf) + ",RespGroup=" + helper.Param(strREORG)
                        + ",";
                    Sql += @" SoSortSeq = " + helper.Param(kdpos) + ", CusName = " + helper.Param(cusName) + ",InOverLogo=" + helper.Param(en)
                        + ", BatchNo = " + helper.Param(strKSSCHL) + ", Material =" + helper.Param(strPAITY)
                        + ", ModifyDate =  GETDATE()";
                    Sql += "WHERE MoCode=" + helper.Param(MoCode);
                    sqlList.Add(Sql);

                    // Every work order of the order takes the header start date, due date and
                    // quantity, whatever its state.
                    Sql = " UPDATE MO_WorkOrder SET StartDate=" + helper.Param(gstrp) + ",DueDate = " + helper.Param(gltrp) + ", Qty = " + helper.Param(psmng) + " WHERE MoCode=" + helper.Param(MoCode) + " ";
                    sqlList.Add(Sql);
                    // Copies the material name, unit and net weight from Material_Maindata,
                    // matched on cInvCode and the planning plant PWERK. When no master row
                    // matches, these three columns keep their old values.
                    Sql = @"UPDATE MO_HEAD SET cInvName = mm.MaterialName,cUnit = mm.Unit,[Weight] = mm.NetWeight FROM MO_HEAD AS mh
                              INNER JOIN Material_Maindata AS mm ON mh.cInvCode=mm.MaterialCode AND MH.PWERK=MM.Plant
                              WHERE mm.MaterialCode=" + helper.Param(matnr) + " AND mh.MoCode=" + helper.Param(MoCode);
                    sqlList.Add(Sql);

                    // MO_OrderAnalyse holds its own copy of type, quantity, dates, plants and
                    // sales order fields, so it is refreshed together with the header.
                    Sql = @"UPDATE MO_OrderAnalyse SET MoType=" + helper.Param(auart) + ",Qty=" + helper.Param(psmng) + ",StartDate=" + helper.Param(gstrp) + ",DueDate=" + helper.Param(gltrp)
                        + ",DWERK=" + helper.Param(web) + ",PWERK=" + helper.Param(pWerks) + ",SoCode=" + helper.Param(kdauf)
                        + ",SoSortSeq=" + helper.Param(kdpos) + " WHERE MoCode=" + helper.Param(MoCode);
                    sqlList.Add(Sql);
                    #endregion

                    #region 更新工单表
                    if (mo_route != null)
                    {
                        DataTable deleteroutedt = new DataTable("DELETEROUTE");
                        DataColumn deletedc = deleteroutedt.Columns.Add("RouteCode", typeof(string));
                        // A MesState of "0" triggers a rebuild: all BOM and work-order BOM rows of
                        // the order are deleted, and every work order, demand plan and route whose
                        // OpSeq is missing from the incoming operation list is removed.
                        if (headdt.Rows[0]["MesState"].ToString() == "0")
                        {
                            string OpSeqStr1 = string.Empty;
                            if (mo_route.Length > 0)
                            {
                                // Builds the NOT IN list by wrapping each VORNR with helper.Param
                                // and joining the results with commas. For example, incoming
                                // operations 0010 and 0020 produce two entries, so stored rows for
                                // 0030 are removed.
                                for (num = 0; num < mo_route.Length; num++)
                                {
                                    string VORNR1 = mo_route[num].VORNR;  //工序 
                                    if (num == 0)
                                    {
                                        OpSeqStr1 = helper.Param(VORNR1);
                                    }
                                    else
                                    {
                                        OpSeqStr1 += "," + helper.Param(VORNR1);
                                    }
                                }
                            }
                            else
                            {
                                // With an empty route array, the literal '' keeps the NOT IN
                                // clause valid SQL. As a result, every stored operation whose
                                // OpSeq is not an empty string is deleted.
                                OpSeqStr1 = "''";    //单注情况
                            }
                            // In rebuild mode, every BOM row is dropped here without condition.
                            // The BOM loop below recreates the rows from mo_bom, because its IF
                            // NOT EXISTS checks run after these deletes in the same batch.
                            Sql = "DELETE FROM MO_WorkOrder_BOM WHERE MoCode=" + helper.Param(MoCode);
                            sqlList.Add(Sql);
                            Sql = "DELETE FROM MO_BOM WHERE MoCode=" + helper.Param(MoCode) + " ";
                            sqlList.Add(Sql);
                            Sql = @"DELETE FROM MO_WorkOrder WHERE MoCode=" + helper.Param(MoCode) + " AND OPSeq NOT IN (" + OpSeqStr1 + ")";
                            sqlList.Add(Sql);
                            Sql = @"DELETE FROM MO_DemandPlan WHERE MoCode=" + helper.Param(MoCode) + " AND OPSeq NOT IN (" + OpSeqStr1 + ")";
                            sqlList.Add(Sql);
                            Sql = @"DELETE FROM MO_ROUTE WHERE MoCode=" + helper.Param(MoCode) + " AND OpSeq NOT IN (" + OpSeqStr1 + ")";
                            sqlList.Add(Sql);
                        }
                        // Both snapshots are read now, before any queued statement has run. They
                        // therefore still contain rows that were just queued for deletion, and
                        // every per-operation decision below is based on the state before this
                        // sync.
                        Sql = "SELECT mwo.MoCode,mwo.OpSeq,mwo.cState FROM MO_WorkOrder mwo WHERE mwo.MoCode=" + helper.Param(MoCode);
                        DataTable worderdt = helper.GetDataTable(Sql);
                        DataView worderdv = worderdt.DefaultView;
                        Sql = "SELECT * FROM MO_ROUTE AS mr WHERE mr.MoCode=" + helper.Param(MoCode);
                        DataTable routedt = helper.GetDataTable(Sql);
                        DataView routedv = routedt.DefaultView;
                        for (int j = 0; j < mo_route.Length; j++)
                        {
                            string AUFNR = mo_route[j].AUFNR;    //订单号
                            string VORNR = mo_route[j].VORNR;    //工序 
                            string ARBPL = mo_route[j].ARBPL;    //工作中心
                            string enamels = mo_route[j].ENAME.Replace("\n", "").Replace(" ", "").Replace("\t", "").Replace("\r", "").Replace("\"", @"/").Replace(@"\", "//").Replace(",", @"，").Replace("<", "《").Replace(">", "》").Replace("'", @"’").Replace("\"", @"”").Replace("&", " ");    //设备名称
                            string dwerk = mo_route[j].DWERK;    //工作中心工厂
                            string steus = mo_route[j].STEUS;    //工序控制码   

                            // Each filter narrows the shared views to one operation. worderdv is
                            // filtered again by the BOM loop, so its filter only holds until that
                            // loop runs.
                            worderdv.RowFilter = string.Format("OpSeq='{0}'", VORNR);
                            routedv.RowFilter = string.Format("OpSeq='{0}'", VORNR);
                            bool swoFlog = false;
                            // swoFlog becomes true as soon as one work order for the operation has
                            // a cState other than "-1". For example, states -1 and -1 give false,
                            // while -1 and 3 give true. No matching work order also gives false.
                            for (num = 0; num < worderdv.Count; num++)
                            {
                                if (worderdv[num]["cState"].ToString() != "-1")
                                {
                                    swoFlog = true;
                                    break;
                                }
                            }
                            // ZP01 removes an operation. When MO_ROUTE has no row for the
                            // operation, nothing is queued and the operation is skipped
                            // completely, with no route upsert.
                            if (steus == "ZP01")
                            {
                                if (routedv.Count > 0)
                                {
                                    if (worderdv.Count > 0)
                                    {
                                        // Removal is refused while any active work order exists,
                                        // and the whole sync returns without writing anything.
                                        if (swoFlog) //存在非假删除的工单且工序控制码为ZP01，返回失败标识
                                        {
                                            OFLAG = "E";
                                            MESSG = MoCode + "检测到mes已有对应工单锁定，不能将控制码修改为ZP01";
                                            InsertSyn_Error(MoCode, VORNR, matnr, "", cDefine16, MESSG, ClassName);//写入同步失败表
                                            return;
                                        }
                                        // The five deletes are ordered children first: work-order
                                        // BOM, BOM, work order, demand plan, and finally the route
                                        // row itself.
                                        Sql = "DELETE FROM MO_WorkOrder_BOM WHERE MoCode=" + helper.Param(MoCode) + " AND OPSeq =" + helper.Param(VORNR);
                                        sqlList.Add(Sql);
                                        Sql = "DELETE FROM MO_BOM WHERE MoCode=" + helper.Param(MoCode) + " AND OPSeq=" + helper.Param(VORNR);
                                        sqlList.Add(Sql);
                                        Sql = @"DELETE FROM MO_WorkOrder WHERE MoCode=" + helper.Param(MoCode) + " AND OPSeq=" + helper.Param(VORNR) + " ";
                                        sqlList.Add(Sql);
                                        Sql = @"DELETE FROM MO_DemandPlan WHERE MoCode=" + helper.Param(MoCode) + " AND OPSeq=" + helper.Param(VORNR);
                                        sqlList.Add(Sql);
                                        Sql = @"DELETE FROM MO_ROUTE WHERE MoCode=" + helper.Param(MoCode) + " AND OpSeq =" + helper.Param(VORNR);
                                        sqlList.Add(Sql);
                                    }
                                    else
                                    {
                                        // When no work orders exist, only the BOM rows and the
                                        // route row of the operation are removed.
                                        Sql = "DELETE FROM MO_BOM WHERE MoCode=" + helper.Param(MoCode) + " AND OPSeq=" + helper.Param(VORNR);
                                        sqlList.Add(Sql);
                                        Sql = @"DELETE FROM MO_ROUTE WHERE MoCode=" + helper.Param(MoCode) + " AND OpSeq =" + helper.Param(VORNR);
                                        sqlList.Add(Sql);
                                    }
                                }
                            }
                            else
                            {
                                // Empty numeric fields default to "0" and an empty TMODE defaults
                                // to "FS", so the route upsert never receives an empty quantity or
                                // time.
                                string KTSCH = mo_route[j].KTSCH;    //标准值码
                                string LTXA1 = mo_route[j].LTXA1;    //工序说明
                                string ltext = mo_route[j].LTEXT.Replace("\n", "").Replace(" ", "").Replace("\t", "").Replace("\r", "").Replace("\"", @"/").Replace(@"\", "//").Replace(",", @"，").Replace("<", "《").Replace(">", "》").Replace("'", @"’").Replace("\"", @"”");    //说明长文本 
                                string tmode = string.IsNullOrEmpty(mo_route[j].TMODE) ? "FS" : mo_route[j].TMODE;    //传送属性(加工方式)
                                string vgw02 = string.IsNullOrEmpty(mo_route[j].VGW02) ? "0" : mo_route[j].VGW02;    //机时
                                string vgw01 = string.IsNullOrEmpty(mo_route[j].VGW01) ? "0" : mo_route[j].VGW01;    //人工作业时间
                                string meinh = mo_route[j].MEINH;    //单位
                                string umren = string.IsNullOrEmpty(mo_route[j].UMREN) ? "0" : mo_route[j].UMREN;    //分子
                                string umrez = string.IsNullOrEmpty(mo_route[j].UMREZ) ? "0" : mo_route[j].UMREZ;    //分母
                                string mgvrg = string.IsNullOrEmpty(mo_route[j].MGVRG) ? "0" : mo_route[j].MGVRG;    //工序数量
                                string lmnga = string.IsNullOrEmpty(mo_route[j].LMNGA) ? "0" : mo_route[j].LMNGA;    //已传数量(完工数量)
                                string xmnga = string.IsNullOrEmpty(mo_route[j].XMNGA) ? "0" : mo_route[j].XMNGA;    //报废数量
                                string rmnga = string.IsNullOrEmpty(mo_route[j].RMNGA) ? "0" : mo_route[j].RMNGA;    //返修数量
                                string usr00 = string.IsNullOrEmpty(mo_route[j].USR00) ? "0" : mo_route[j].USR00;    //原配比例
                                string usr01 = string.IsNullOrEmpty(mo_route[j].USR01) ? "0" : mo_route[j].USR01;    //返修比例
                                string usr02 = mo_route[j].USR02;    //需求规划人员                   
                                string usr03 = mo_route[j].USR03;    //返修原因代码  
                                string vgw00 = string.IsNullOrEmpty(mo_route[j].VGW00) ? "0" : mo_route[j].VGW00;    //准备时间  

                                string LOEKZ = mo_route[j].LOEKZ;                              
                                // For a deleted operation, active work orders are kept and only
                                // logged. Otherwise its work orders, their BOM rows and its demand
                                // plans are removed. In both cases the route row stays and is
                                // upserted below with DelLogo "X".
                                if (LOEKZ == "X")
                                {
                                    if (swoFlog)
                                    {
                                        LogHelper.WriteLog("DelLogoLoge", "MoCode:" + MoCode + "OPSeq:" + VORNR + "DelLogo:" + LOEKZ);
                                    }
                                    else//二次同步删除
                                    {
                                        Sql = "DELETE FROM MO_WorkOrder_BOM WHERE MoCode=" + helper.Param(MoCode) + " AND OPSeq =" + helper.Param(VORNR);
                                        sqlList.Add(Sql);
                                        Sql = @"DELETE FROM MO_WorkOrder WHERE MoCode=" + helper.Param(MoCode) + " AND OPSeq=" + helper.Param(VORNR);
                                        sqlList.Add(Sql);
                                        Sql = @"DELETE FROM MO_DemandPlan WHERE MoCode=" + helper.Param(MoCode) + " AND OPSeq=" + helper.Param(VORNR);
                                        sqlList.Add(Sql);
                                    }

                                    // The abnormity EndDate update covers the whole order whenever
                                    // any sync error exists for it, while the sync-error delete is
                                    // limited to this operation.
                                    Sql = "UPDATE T_OrderAbnormity SET EndDate =GETDATE() WHERE MoCode=" + helper.Param(MoCode) + " AND EXISTS  (SELECT AutoID FROM MO_SyncError WHERE MoCode=" + helper.Param(MoCode) + ")";
                                    sqlList.Add(Sql);
                                    Sql = "DELETE FROM MO_SyncError WHERE MoCode=" + helper.Param(MoCode) + " AND OpSeq=" + helper.Param(VORNR);
                                    sqlList.Add(Sql);
                                    // The deleted operation's VORNR is added to the DELETEROUTE
                                    // table that was created when route handling began.
                                    DataRow deleterow1 = deleteroutedt.NewRow();
                                    deleterow1["RouteCode"] = VORNR;
                                    deleteroutedt.Rows.Add(deleterow1);
                                }
                                string LIFNR = mo_route[j].LIFNR;    //供应商
                                string NAME1 = mo_route[j].NAME1;    //供应商名称
                                string BANFN = mo_route[j].BANFN;    //采购申请编号 
                                string BNFPO = mo_route[j].BNFPO;    //外部处理项目编号
                                string moprocode = string.Empty;
                                // Example: with OnlineLog "1", AUFNR 100 and VORNR 0010, the code
                                // becomes "PL1000010". This path builds the code from the route's
                                // AUFNR, while the BOM loop and the insert path use the header
                                // MoCode.
                                if (OnlineLog == "1")
                                {
                                    moprocode = "PL" + AUFNR + VORNR;
                                }
                                else
                                {
                                    moprocode = "MO" + AUFNR + VORNR;
                                }
                                // A route text that exactly equals this literal forces a fixed
                                // KTSCH value, which is then stored as OpCode in the route, the
                                // work order and the demand plan.
                                if (LTXA1 == "配作订单默认工序")
                                {
                                    KTSCH = "默序";
                                }

                                string strOPUser = "";
                                string text1 = "";
                                // Work-center checks and dispatcher lookup run only for operations
                                // not flagged deleted on arrival. If a check below sets LOEKZ to
                                // "X", execution still continues inside this block, so a
                                // dispatcher is still required.
                                if (LOEKZ != "X")
                                {
                                    // PP02 operations skip the business-unit and machine checks
                                    // and take the header dispatcher instead.
                                    if (steus != "PP02")	//如果不是系统委外工单
                                    {
                                        //获取工作中心事业部
                                        Sql = "SELECT BusinessCode FROM SAP_WorkCenter AS swc WITH(NOLOCK) WHERE swc.SAPWcCode=" + helper.Param(ARBPL);
                                        // The business unit is looked up by work-center code alone
                                        // and only the first row is used. No row leaves
                                        // BusinessCode empty.
                                        DataTable BusinessCodeDt = helper.GetDataTable(Sql);
                                        string BusinessCode = string.Empty;
                                        if (BusinessCodeDt.Rows.Count > 0)
                                        {
                                            BusinessCode = BusinessCodeDt.Rows[0]["BusinessCode"].ToString();
                                        }
                                        //从MES取工作中心的设备型号
                                        Sql = "SELECT SAPMachineCode FROM BD_WorkCenter AS bwc WITH (NOLOCK) WHERE bwc.SAPWcCode=" + helper.Param(ARBPL);
                                        // Whether any BD_WorkCenter row exists for the work center
                                        // decides whether a JJ/JB operation stays active or is
                                        // flagged as deleted.
                                        DataTable machineDt = helper.GetDataTable(Sql);
                                        // When ENAME arrives empty, the work center must have a
                                        // business unit. The JJ/JB machine check then applies to
                                        // every work center except the four codes listed.
                                        if (string.IsNullOrEmpty(enamels)) //sap工作中心工单-设备类型
                                        {
                                            if (string.IsNullOrEmpty(BusinessCode))
                                            {
                                                OFLAG = "E";
                                                MESSG = MoCode + " 设备型号为空，且检测到MES工作中心中不存在SAP工作中心:" + ARBPL + "。";
                                                InsertSyn_Error(MoCode, VORNR, matnr, "", cDefine16, MESSG, ClassName);//写入同步失败表
                                                return;
                                            }
                                            // Outcomes: a non-JJ/JB unit passes unchecked, and so
                                            // do the four exempt codes. A JJ/JB work center with
                                            // no machine row is flagged as deleted. One with a
                                            // machine row passes only if CheckWorkOrderState does
                                            // not return "F".
                                            if ((BusinessCode == "JJ" || BusinessCode == "JB") && ARBPL.ToUpper() != "MJ07" && ARBPL.ToUpper() != "YJ11" && ARBPL.ToUpper() != "YJ13" && ARBPL.ToUpper() != "MJ21")//成都电机检漏工序 发动机装配、拆分工序不考虑
                                            {
                                                if (machineDt.Rows.Count == 0)
                                                {
                                                    // The operation is flagged as deleted: LOEKZ is
                                                    // stored in DelLogo and text1 in cDefine1. Its work
                                                    // order and work-order BOM rows are removed only
                                                    // when a work order with cState below zero exists
                                                    // for the operation.
                                                    LOEKZ = "X";
                                                    text1 = "修改成不在本期上线范围工作中心";
                                                    Sql = @" IF EXISTS (SELECT  1 FROM MO_WorkOrder WHERE MoCode=" + helper.Param(MoCode) + @" AND OpSeq=" + helper.Param(VORNR) + @" AND cState < 0 )
                                                             BEGIN 
                                                               DELETE FROM MO_WorkOrder_BOM WHERE MoCode=" + helper.Param(MoCode) + " AND OPSeq =" + helper.Param(VORNR) + @"
                                                               DELETE FROM MO_WorkOrder WHERE MoCode=" + helper.Param(MoCode) + " AND OpSeq=" + helper.Param(VORNR) + @"
                                                             END";
                                                    sqlList.Add(Sql);
                                                }
                                                else
                                                {
                                                    // CheckWorkOrderState is called with the order and
                                                    // operation. A result of "F" fails the sync; any
                                                    // other value lets the operation through.
                                                    result = CheckWorkOrderState(MoCode, VORNR);
                                                    if (result == "F")
                                                    {
                                                        OFLAG = "E";
                                                        MESSG = MoCode + "  MES工作中心中不存在工作中心:" + ARBPL + "," + "设备型号：" + (enamels) + "的数据";
                                                        InsertSyn_Error(MoCode, VORNR, matnr, "", cDefine16, MESSG, ClassName);//写入同步失败表
                                                        return;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // When ENAME is present, the JJ/JB check applies to
                                            // every work center with no exempt codes, and an empty
                                            // business unit passes without error.
                                            if (BusinessCode == "JJ" || BusinessCode == "JB")
                                            {
                                                if (machineDt.Rows.Count == 0)
                                                {
                                                    LOEKZ = "X";
                                                    text1 = "修改成不在本期上线范围工作中心";
                                                    Sql = @" IF EXISTS (SELECT  1 FROM MO_WorkOrder WHERE MoCode=" + helper.Param(MoCode) + @" AND OpSeq=" + helper.Param(VORNR) + @" AND cState < 0 )
                                                             BEGIN 
                                                               DELETE FROM MO_WorkOrder_BOM WHERE MoCode=" + helper.Param(MoCode) + " AND OPSeq =" + helper.Param(VORNR) + @"
                                                               DELETE FROM MO_WorkOrder WHERE MoCode=" + helper.Param(MoCode) + " AND OpSeq=" + helper.Param(VORNR) + @"
                                                             END";
                                                    sqlList.Add(Sql);
                                                }
                                                else
                                                {
                                                    // Only the first machine row's SAPMachineCode is
                                                    // read. The sync fails only when that code is empty
                                                    // and CheckWorkOrderState returns "F"; a non-empty
                                                    // code passes whatever the check returns.
                                                    string machineType = string.Empty;
                                                    if (machineDt.Rows.Count > 0)
                                                    {
                                                        machineType = machineDt.Rows[0]["SAPMachineCode"].ToString();
                                                    }
                                                    result = CheckWorkOrderState(MoCode, VORNR);
                                                    if (string.IsNullOrEmpty(machineType) && result == "F")
                                                    {
                                                        OFLAG = "E";
                                                        MESSG = MoCode + "  MES工作中心中不存在工作中心:" + ARBPL + "," + "设备型号：" + (enamels) + "的数据";
                                                        InsertSyn_Error(MoCode, VORNR, matnr, "", cDefine16, MESSG, ClassName);//写入同步失败表
                                                        return;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    //////////////////////////////获取调度员
                                    if (steus == "PP02")          //如果是系统委外工单
                                    {
                                        // PP02 operations use the header FEVOR, which the
                                        // business-unit lookup has already proved to be a known
                                        // dispatcher.
                                        strOPUser = fevor; //表头调度员
                                    }
                                    else
                                    {
                                        // The dispatcher lookup matches both the work center and
                                        // the operation's own plant (dwerk), unlike the
                                        // business-unit lookup, which matches the work center
                                        // only.
                                        Sql = "SELECT DispatcherUser FROM SAP_WorkCenter AS swc  with(nolock) WHERE SAPWcCode=" + helper.Param(ARBPL) + " AND SAPWERK=" + helper.Param(dwerk);
                                        strOPUser = helper.GetFiedValue(Sql, "DispatcherUser");
                                    }

                                    // An active operation without a dispatcher fails the whole
                                    // sync. Operations flagged deleted on arrival skip this check
                                    // and store an empty DispatcherUser.
                                    if (string.IsNullOrEmpty(strOPUser))
                                    {
                                        OFLAG = "E";
                                        MESSG = MoCode + "生产订单号:" + MoCode + ",工序号：" + VORNR + "。未找到调度员！";
                                        InsertSyn_Error(MoCode, VORNR, matnr, "", cDefine16, MESSG, ClassName);//写入同步失败表
                                        return;
                                    }
                                }

                                // A single upsert statement. The existence test uses the route's
                                // AUFNR, while the UPDATE branch filters on the header MoCode. The
                                // INSERT branch links the new route to the stored header's GUID
                                // and records the fixed sync user.
                                Sql = @"IF EXISTS (SELECT TOP 1   GUID FROM MO_ROUTE WITH (NOLOCK) WHERE MoCode=" + helper.Param(AUFNR) + " AND OpSeq=" + helper.Param(VORNR) + " )";
                                Sql += @"UPDATE MO_ROUTE SET  SAPWcenter =" + helper.Param(ARBPL) + " , SAPMacType = " + helper.Param(enamels) + ", OpWERK =" + helper.Param(dwerk) + ",ConCode = " + helper.Param(steus) + ",";
                                Sql += @" OpCode =" + helper.Param(KTSCH) + " ,OpName =" + helper.Param(LTXA1) + " ,OpText =" + helper.Param(ltext) + ",LinkType = " + helper.Param(tmode) + ",SingleHours_m = " + helper.Param(vgw02)
                                    + " ,LinkHours_m =" + helper.Param(vgw01) + ",OutSourceUnit =" + helper.Param(meinh) + " ,";
                                Sql += @" BaseQtyN =" + helper.Param(umrez) + " ,BaseQtyD =" + helper.Param(umren) + " ,OpQty =" + helper.Param(mgvrg) + " ,RepQty =" + helper.Param(lmnga) + " ,OriginalQuota =" + helper.Param(usr00)
                                    + ", DispatcherUser = " + helper.Param(strOPUser) + ",ModifyUser ='系统修改' ,ModifyDate =GETDATE(),";
                                Sql += @"SRMCode=" + helper.Param(LIFNR) + ",SRMName=" + helper.Param(NAME1) + ",PuRequestCode=" + helper.Param(BANFN) + ",PuReauestOpSeq=" + helper.Param(BNFPO)
                                    + ",PrepareHours_m=" + helper.Param(vgw00) + ",cDefine1=" + helper.Param(text1) + ", ";
                                Sql += @" ScrapQty =" + helper.Param(xmnga) + " , ReworkQty =" + helper.Param(rmnga) + " , DelLogo =" + helper.Param(LOEKZ) + ",RejectCode=" + helper.Param(usr03) + ",ReworkQuota="
                                    + helper.Param(usr01) + ",RespGroup=" + helper.Param(usr02) + " ";
                                Sql += @"WHERE MoCode=" + helper.Param(MoCode) + " and OpSeq=" + helper.Param(VORNR);
                                Sql += "   ELSE   ";
                                Sql += @"INSERT INTO MO_ROUTE (GUID,HEADGUID,MoCodeOpSeq,MoCode,OpSeq,SAPWcenter,SAPMacType,OpWERK,ConCode,OpCode,OpName, OpText,LinkType,SingleHours_m,RespGroup,cDefine1,
	                                   LinkHours_m,	OutSourceUnit, BaseQtyN,ReworkQuota,RejectCode,PrepareHours_m,BaseQtyD,OpQty,RepQty,OriginalQuota,DispatcherUser,ScrapQty,ReworkQty,DelLogo,CreateUser,CreateDate,cCmpCode,SRMCode,SRMName,PuRequestCode,PuReauestOpSeq )
	                                    VALUES (NEWID()," + helper.Param(headdt.Rows[0]["GUID"].ToString()) + @"," + helper.Param(moprocode) + @"," + helper.Param(AUFNR) + @"," + helper.Param(VORNR) + @"," + helper.Param(ARBPL) + @"," + helper.Param(enamels) + @",";
                                Sql += @"" + helper.Param(dwerk) + @"," + helper.Param(steus) + @"," + helper.Param(KTSCH) + @"," + helper.Param(LTXA1) + @"," + helper.Param(ltext) + ",";
                                Sql += @"" + helper.Param(tmode) + @"," + helper.Param(vgw02) + @"," + helper.Param(usr02) + @"," + helper.Param(text1) + @",";
                                Sql += @"" + helper.Param(vgw01) + @"," + helper.Param(meinh) + @"," + helper.Param(umrez) + @"," + helper.Param(usr01) + @"," + helper.Param(usr03) + @"," + helper.Param(vgw00) + @",";
                                Sql += @"" + helper.Param(umren) + @"," + helper.Param(mgvrg) + @"," + helper.Param(lmnga) + @"," + helper.Param(usr00) + @"," + helper.Param(strOPUser) + @",";
                                Sql += @"" + helper.Param(xmnga) + @"," + helper.Param(rmnga) + @"," + helper.Param(LOEKZ) + @",'系统同步',getdate(),'EIPAS'," + helper.Param(LIFNR) + @"," + helper.Param(NAME1)
                                    + @"," + helper.Param(BANFN) + "," + helper.Param(BNFPO) + ")";
                                sqlList.Add(Sql);
                                // Work-order fields follow the route only when a work order with
                                // cState below zero exists for the operation. When it does, every
                                // work order of that operation is updated.
                                Sql = @" IF EXISTS (SELECT  1 FROM MO_WorkOrder WHERE MoCode=" + helper.Param(MoCode) + @" AND OpSeq=" + helper.Param(VORNR) + @" AND cState < 0 )
                                             BEGIN 
                                                UPDATE MO_WorkOrder SET cSAPWcCode=" + helper.Param(ARBPL) + @",Dispatcher = " + helper.Param(strOPUser) + @", OpCode=" + helper.Param(KTSCH) + @",OpName=" + helper.Param(LTXA1) + @",ConCode=" + helper.Param(steus) + @" WHERE MoCode=" + helper.Param(MoCode) + @" AND OpSeq=" + helper.Param(VORNR) + @" 
                                             END";
                                sqlList.Add(Sql);

                                // Demand plans of the operation always receive the new route
                                // fields and the header start and due dates.
                                Sql = @"update MO_DemandPlan set OPCode=" + helper.Param(KTSCH) + @",OPName=" + helper.Param(LTXA1) + @",StartDate=" + helper.Param(gstrp) + @",DueDate=" + helper.Param(gltrp)
                                    + @",SAPWcenter=" + helper.Param(ARBPL) + @",SAPMacType=" + helper.Param(enamels) + @",LinkType=" + helper.Param(tmode) + @",DispatcherUser=" + helper.Param(strOPUser)
                                    + @",ConCode=" + helper.Param(steus) + @" where MoCode=" + helper.Param(MoCode) + @" and OpSeq=" + helper.Param(VORNR) + @"";
                                sqlList.Add(Sql);
                            }
                        }
                        // BOM items are handled only inside the route block, so in this path a
                        // null mo_route also leaves mo_bom untouched.
                        if (mo_bom != null)
                        {
                            // The snapshot of stored BOM rows decides per reservation whether an
                            // item is new. It is read before the queued rebuild deletes run, so in
                            // rebuild mode it still lists rows that will be gone when the batch
                            // executes.
                            Sql = "SELECT  MoCode,OpSeq,MoResCode,MoResSeq,cInvCodes,InvQty,MobileType,DelLogo,RecoilLogo FROM MO_BOM mb WITH(NOLOCK) WHERE mb.MoCode=" + helper.Param(MoCode);
                            DataTable bomdt = helper.GetDataTable(Sql, "Bomdt");
                            DataView bomdv = bomdt.DefaultView;
                            // Lists documents that still block a change to the backflush flag:
                            // open picking lists (state not 3 or 6), paint vouchers, and pick-back
                            // items not marked deleted. Only the first match per reservation is
                            // used.
                            Sql = @"
SELECT dp.DepotPickingCode,dpi.MoCode,dpi.MoResCode,dpi.MoResSeq,'领料单' AS PrintName  FROM DepotPickingItem dpi WITH(NOLOCK)
LEFT JOIN DepotPicking dp WITH(NOLOCK) ON dp.DepotPickingCode = dpi.DepotPickingCode AND dp.LogGroup = dpi.LogGroup
WHERE dp.DepotPickState NOT IN ('3','6') and dpi.MoCode=" + helper.Param(MoCode) + @"
UNION 
SELECT PaintCode AS DepotPickingCode,dpi.MoCode,dpi.MoResCode,dpi.MoResSeq,'油漆清单' AS PrintName  FROM T_PaintVoucherdtl dpi WITH(NOLOCK) WHERE dpi.MoCode=" + helper.Param(MoCode) + @"
UNION
SELECT pbi.PickBackCode as DepotPickingCode,pbi.PickMoCode AS MoCode,pbi.PickMoResCode AS MoResCode,pbi.PickMoResSeq AS MoResSeq,'一退一领' as PrintName  FROM PickBackItem pbi WHERE pbi.PickMoCode=" + helper.Param(MoCode) + @" AND isnull(pbi.bDel,'')!='X'";
                            DataTable depotdt = helper.GetDataTable(Sql, "Depotdt");
                            DataView depotdv = depotdt.DefaultView;
                            // Lists reservations that already have a non-zero issued quantity from
                            // the same three sources. Unlike the query above, picking lists are
                            // not filtered by state here.
                            Sql = @"
SELECT dpi.DepotPickingCode,dpi.MoCode,dpi.MoResCode,dpi.MoResSeq,'领料单' AS PrintName,isnull(Quantity,0) as Qty FROM DepotPickingItem dpi WITH(NOLOCK) WHERE  ISNULL(dpi.Quantity,0)!=0 AND  dpi.MoCode=" + helper.Param(MoCode) + @"
UNION 
SELECT PaintCode AS DepotPickingCode,dpi.MoCode,dpi.MoResCode,dpi.MoResSeq,'油漆清单' AS PrintName,isnull(FeedQty,0) as Qty FROM T_PaintVoucherdtl dpi WITH(NOLOCK) WHERE ISNULL(dpi.FeedQty,0)!=0 AND  dpi.MoCode=" + helper.Param(MoCode) + @"
UNION
SELECT pbi.PickBackCode as DepotPickingCode,pbi.PickMoCode AS MoCode,pbi.PickMoResCode AS MoResCode,pbi.PickMoResSeq AS MoResSeq,'一退一领' as PrintName,ISNULL(Qty,0) as Qty  FROM PickBackItem pbi WHERE pbi.PickMoCode=" + helper.Param(MoCode) + @" AND isnull(pbi.bDel,'')!='X'";
                            DataTable depotBeingDt = helper.GetDataTable(Sql, "DepotBeingdt");
                            DataView depotBeingdv = depotBeingDt.DefaultView;
                            //退库专检单
                            Sql = @"SELECT  OKNum,cid.MoResCode,cid.MoResSeq,cid.OpSeq,ci.SpecDispPsn FROM Cancelling_Inspection_Detail cid WITH(NOLOCK) LEFT JOIN Cancelling_Inspection ci ON ci.cInspecCode = cid.cInspecCode WHERE cid.MoCode=" + helper.Param(MoCode);
                            DataTable CancellDt = helper.GetDataTable(Sql, "Cancelldt");
                            DataView CancellDv = CancellDt.DefaultView;

                            //一退一领
                            Sql = @"SELECT pbi.PickBackCode,Qty,pbi.BackMoCode AS MoCode,pbi.BackMoResCode AS MoResCode,pbi.BackMoResSeq AS MoResSeq FROM PickBackItem pbi WHERE pbi.BackMoCode=" + helper.Param(MoCode) + " AND ISNULL(pbi.bDel,'')!='X'";
                            DataTable pickBackDt = helper.GetDataTable(Sql, "PickBackdt");
                            DataView pickBackDv = pickBackDt.DefaultView;

                            //表身数据
                            for (num = 0; num < mo_bom.Length; num++)
                            {
                                // Each item is keyed by RSNUM and RSPOS. Every lookup and every
                                // upsert below matches on MoCode plus these two values.
                                string vorn = mo_bom[num].VORNR;    //op工序号                    
                                string bothNo = mo_bom[num].RSNUM;    //BOM预留工单(预留号)
                                string itemNo = mo_bom[num].RSPOS;    //BOM预留项目(预留行号)
                                string matnr2 = mo_bom[num].MATNR;    //BOM物料编码(子件)
                                string werks = mo_bom[num].WERKS;    //BOM物料工厂
                                string subReqQty = string.IsNullOrEmpty(mo_bom[num].BDMNG) ? "0" : mo_bom[num].BDMNG;    //BOM预留需求数量
                                string bomEnmng = string.IsNullOrEmpty(mo_bom[num].ENMNG) ? "0" : mo_bom[num].ENMNG;    //BOM预留已发数量
                                string subMeaUnit = mo_bom[num].MEINS;    //BOM预留单位
                                string subStoLoc = mo_bom[num].LGORT;    //BOM库存地点
                                string subPartFlag = mo_bom[num].DUMPS;    //BOM虚拟件标识
                                string subWh = mo_bom[num].SCHGT;    //BOM无仓储发料
                                string bomDelLog = mo_bom[num].RGEKZ;    //BOM反冲
                                string bwart = mo_bom[num].BWART;    //移动类型
                                string bomdelFlag = mo_bom[num].XLOEK;    //BOM删除标识
                                string outoverlog = mo_bom[num].KZEAR;    //委外发料结算标识
                                string sobkz = mo_bom[num].SOBKZ;    //特殊库(E:委外，K:寄售，空:正常)
                                string moprocode = "";

                                // Items flagged as deleted skip the material check, so a deletion
                                // can arrive even after the material has left the master data.
                                if (bomdelFlag != "X")
                                {
                                    //BOM物料号是否存在
                                    if (!MaterialExist(matnr2, werks))
                                    {
                                        OFLAG = "E";
                                        MESSG = "BOM物料号：" + matnr2 + "工厂：" + werks + "不存在在物料主数据中! 预留号" + bothNo + "  预留行号" + itemNo;
                                        InsertSyn_Error(MoCode, vorn, matnr2, "", cDefine16, MESSG, ClassName);//写入同步失败表
                                        return;
                                    }
                                }

                                // Same prefix rule as for routes, but built from the header
                                // MoCode. Example: MoCode 100, operation 0020 and OnlineLog "0"
                                // give "MO1000020".
                                if (OnlineLog == "1")
                                {
                                    moprocode = "PL" + MoCode + vorn;
                                }
                                else
                                {
                                    moprocode = "MO" + MoCode + vorn;
                                }
                                //检查工单状态
                                string cState = string.Empty;
                                // cState comes from the first stored work order of the item's
                                // operation, or stays empty when there is none. It is only used
                                // for the special case at the end of the 531 branch.
                                worderdv.RowFilter = string.Format("OpSeq='{0}'", vorn);
                                if (worderdv.Count > 0)
                                {
                                    cState = worderdv[0]["cState"].ToString();
                                }

                                bool step3Flag = false;
                                // step3Flag marks a reservation that is already in the BOM
                                // snapshot, which decides between the upsert and the insert-only
                                // statement below.
                                bomdv.RowFilter = string.Format("MoResCode='{0}' and MoResSeq='{1}' ", bothNo, itemNo);
                                if (bomdv.Count > 0)
                                {
                                    step3Flag = true;
                                }
                                // Movement type 531 items follow the return-inspection rules.
                                // Every other movement type follows the picking-document rules.
                                if (bwart != "531")
                                {
                                    if (step3Flag)
                                    {
                                        depotdv.RowFilter = string.Format("MoResCode='{0}' and MoResSeq='{1}' ", bothNo, itemNo);
                                        string depotPicking = string.Empty;
                                        if (depotdv.Count > 0)
                                        {
                                            depotPicking = depotdv[0]["DepotPickingCode"].ToString();
                                        }

                                        depotBeingdv.RowFilter = string.Format("MoResCode='{0}' and MoResSeq='{1}' ", bothNo, itemNo);
                                        string depotBeing = string.Empty;
                                        if (depotBeingdv.Count > 0)
                                        {
                                            depotBeing = depotBeingdv[0]["DepotPickingCode"].ToString();
                                        }


                                        // Only switching RGEKZ from another value to "X" is
                                        // checked. For example, a stored value of "" with an
                                        // incoming "X" fails if an open picking list or an issue
                                        // record exists. Switching "X" off, or leaving it
                                        // unchanged, is never blocked.
                                        if (bomDelLog != bomdv[0]["RecoilLogo"].ToString() && bomDelLog == "X")
                                        {
                                            if (!string.IsNullOrEmpty(depotPicking))
                                            {
                                                OFLAG = "E";
                                                MESSG = MoCode + "  预留号" + bothNo + "  预留行号" + itemNo + "有已生成且未作废的领料单，不可修改反冲标识，领料单号为" + depotPicking;
                                                InsertSyn_Error(MoCode, vorn, matnr2, "", cDefine16, MESSG, ClassName);//写入同步失败表
                                                return;
                                            }
                                            if (!string.IsNullOrEmpty(depotBeing))
                                            {
                                                OFLAG = "E";
                                                MESSG = MoCode + "  预留号" + bothNo + "  预留行号" + itemNo + "已有发料记录，领料单号为" + depotBeing;
                                                InsertSyn_Error(MoCode, vorn, matnr2, "", cDefine16, MESSG, ClassName);//写入同步失败表
                                                return;
                                            }
                                        }

                                        //BOM新增和修改
                                        Sql = @"IF NOT EXISTS (SELECT TOP 1 GUID FROM MO_BOM AS mb WITH(NOLOCK) WHERE  MoCode=" + helper.Param(MoCode) + @" and MoResCode = " + helper.Param(bothNo) + @" and  MoResSeq = " + helper.Param(itemNo) + @")
                                        INSERT INTO MO_BOM (GUID,MoCode,MoCodeOpSeq,OpSeq,MoResCode,MoResSeq,cInvCodes,SOBKZ,InvQty,InvUnit,InvWERKS, InvWhCode,DUMPS,SCHGT,DelLogo,OutOverLogo,CreateUser,CreateDate,cCmpCode,FeedingQty,RecoilLogo,MobileType,AUFST,AUFWG,BAUST,BAUWG)
                                    	VALUES (NEWID()," + helper.Param(MoCode) + @"," + helper.Param(moprocode) + @"," + helper.Param(vorn) + @"," + helper.Param(bothNo) + @"," + helper.Param(itemNo) + @"," + helper.Param(matnr2) + @"," + helper.Param(sobkz) + @"," + helper.Param(subReqQty) + @","
                                                + helper.Param(subMeaUnit) + @"," + helper.Param(werks) + @"," + helper.Param(subStoLoc) + @"," + helper.Param(subPartFlag) + @","
                                                + helper.Param(subWh) + @"" + @","
                                                + @"" + helper.Param(bomdelFlag) + @"," + helper.Param(outoverlog) + @",'系统同步A',getdate(),'EIPAS'," + helper.Param(bomEnmng) + @"," + helper.Param(bomDelLog) + @"," + helper.Param(bwart) + "," + helper.Param(mo_bom[num].AUFST) + "," + helper.Param(mo_bom[num].AUFWG) + "," + helper.Param(mo_bom[num].BAUST) + "," + helper.Param(mo_bom[num].BAUWG) + @")
                                        ELSE
                                        UPDATE MO_BOM SET OpSeq=" +  helper.Param(vorn) + ", MoResCode = " + helper.Param(bothNo) + ",MoResSeq = " + helper.Param(itemNo)
                                            + ",cInvCodes = " + helper.Param(matnr2) + ",InvQty = " + helper.Param(subReqQty) + ", FeedingQty=" + helper.Param(bomEnmng)
                                            + @" 
                                        ,InvUnit = " + helper.Param(subMeaUnit) + ",InvWERKS = " + helper.Param(werks) + ",InvWhCode = " + helper.Param(subStoLoc)
                                            + @",RecoilLogo=" + helper.Param(bomDelLog) + " ,MobileType=" + helper.Param(bwart) + @"
                                        ,DelLogo=" + helper.Param(bomdelFlag) + @",OutOverLogo=" + helper.Param(outoverlog) + @",DUMPS = " + helper.Param(subPartFlag)
                                            + ",SCHGT = " + helper.Param(subWh) + ",SOBKZ = " + helper.Param(sobkz) + @"
                                        ,AUFST=" + helper.Param(mo_bom[num].AUFST) + ",AUFWG=" + helper.Param(mo_bom[num].AUFWG) + ",BAUST=" + helper.Param(mo_bom[num].BAUST) + ",BAUWG=" + helper.Param(mo_bom[num].BAUWG) + @"
                                        ,cLogoPLK = '',cMessLog='',ModifyUser = '系统修改A',ModifyDate = GETDATE()
                                        WHERE EXISTS(SELECT TOP 1 GUID FROM MO_BOM AS mb WITH(NOLOCK) WHERE  MoCode=" + helper.Param(MoCode) + @" and MoResCode = " + helper.Param(bothNo) + @" and  MoResSeq = " + helper.Param(itemNo) + @") AND MoCode="
                                                + helper.Param(MoCode) + @" and MoResCode = " + helper.Param(bothNo) + @" and  MoResSeq = " + helper.Param(itemNo);

                                        // The queued upsert inserts the reservation if it is
                                        // missing when the batch runs, and otherwise rewrites all
                                        // item fields and clears cLogoPLK and cMessLog. The "A"
                                        // user text marks rows written by this branch.
                                        sqlList.Add(Sql);
                                    }
                                    else
                                    {
                                        // A reservation missing from the snapshot gets an insert
                                        // only. The IF NOT EXISTS still skips it if a row appears
                                        // before the batch runs. The "B" user text marks this
                                        // case.
                                        Sql = @"IF NOT EXISTS (SELECT TOP 1 GUID FROM MO_BOM AS mb WITH(NOLOCK) WHERE  MoCode=" + helper.Param(MoCode) + @" and MoResCode = " + helper.Param(bothNo) + @" and  MoResSeq = " + helper.Param(itemNo) + @")
                                        INSERT INTO MO_BOM (GUID,MoCode,MoCodeOpSeq,OpSeq,MoResCode,MoResSeq,cInvCodes,SOBKZ,InvQty,InvUnit,InvWERKS, InvWhCode,DUMPS,SCHGT,DelLogo,OutOverLogo,CreateUser,CreateDate,cCmpCode,FeedingQty,RecoilLogo,MobileType,AUFST,AUFWG,BAUST,BAUWG)
                                    	VALUES (NEWID()," + helper.Param(MoCode) + @"," + helper.Param(moprocode) + @"," + helper.Param(vorn) + @"," + helper.Param(bothNo) + @"," + helper.Param(itemNo) + @"," + helper.Param(matnr2) + @"," + helper.Param(sobkz) + @"," + helper.Param(subReqQty) + @","
                                                + helper.Param(subMeaUnit) + @"," + helper.Param(werks) + @"," + helper.Param(subStoLoc) + @"," + helper.Param(subPartFlag) + @","
                                                + helper.Param(subWh) + @"" + @","
                                                + @"" + helper.Param(bomdelFlag) + @"," + helper.Param(outoverlog) + @",'系统同步B',getdate(),'EIPAS'," + helper.Param(bomEnmng) + @"," + helper.Param(bomDelLog) + @"," + helper.Param(bwart) + "," + helper.Param(mo_bom[num].AUFST) + "," + helper.Param(mo_bom[num].AUFWG) + "," + helper.Param(mo_bom[num].BAUST) + "," + helper.Param(mo_bom[num].BAUWG) + @")";
                                        sqlList.Add(Sql);

                                    }
                                }
                                else
                                {
                                    // For an existing 531 item, the inspection checks run only
                                    // when a return inspection row exists for the reservation.
                                    if (step3Flag)
                                    {
                                        decimal okNum = 0;
                                        CancellDv.RowFilter = string.Format("MoResCode='{0}' and MoResSeq='{1}' ", bothNo, itemNo);
                                        if (CancellDv.Count > 0)
                                        {
                                            okNum = EIPAS.eCommonLibrary.DataExtend.ToDecimal(CancellDv[0]["OKNum"].ToString());

                                            // Once inspection rows exist, switching XLOEK to "X"
                                            // is refused. Clearing the flag, or keeping it, is
                                            // allowed.
                                            if (bomdelFlag != bomdv[0]["DelLogo"].ToString() && bomdelFlag == "X")
                                            {
                                                OFLAG = "E";
                                                MESSG = MoCode + "  预留号" + bothNo + "  预留行号" + itemNo + "已生成退库专检单行项目，不可修改删除标识";
                                                InsertSyn_Error(MoCode, vorn, matnr2, "", cDefine16, MESSG, ClassName);//写入同步失败表
                                                return;
                                            }
                                            decimal newqty = EIPAS.eCommonLibrary.DataExtend.ToDecimal(subReqQty);
                                            // A reduced quantity may not drop below the inspected
                                            // good quantity. For example, stored InvQty 10 and
                                            // OKNum 8: a new quantity of 6 fails, 9 passes, and 12
                                            // passes because it is not a reduction.
                                            if (EIPAS.eCommonLibrary.DataExtend.ToDecimal(subReqQty) < EIPAS.eCommonLibrary.DataExtend.ToDecimal(bomdv[0]["InvQty"].ToString()))
                                            {
                                                if (newqty < okNum)
                                                {
                                                    OFLAG = "E";

                                                    MESSG = MoCode + "  预留号" + bothNo + "  预留行号" + itemNo + "修改数量【" + newqty + "】不可小于退库专检单中的合格数量【" + okNum + "】";
                                                    InsertSyn_Error(MoCode, vorn, matnr2, "", cDefine16, MESSG, ClassName);//写入同步失败表
                                                    return;
                                                }
                                            }


                                            // Every inspection detail row of the reservation takes
                                            // the new required quantity, in the same batch as the
                                            // BOM upsert.
                                            Sql = @"UPDATE Cancelling_Inspection_Detail SET Qty=" + subReqQty + @" WHERE MoCode=" + helper.Param(MoCode) + @" AND MoResCode=" + helper.Param(bothNo) + @" AND MoResSeq=" + helper.Param(itemNo);
                                            sqlList.Add(Sql);
                                        }
                                        //BOM新增和修改
                                        Sql = @"IF NOT EXISTS (SELECT TOP 1 GUID FROM MO_BOM AS mb WITH(NOLOCK) WHERE  MoCode=" + helper.Param(MoCode) + @" and MoResCode = " + helper.Param(bothNo) + @" and  MoResSeq = " + helper.Param(itemNo) + @")
                                        INSERT INTO MO_BOM (GUID,MoCode,MoCodeOpSeq,OpSeq,MoResCode,MoResSeq,cInvCodes,SOBKZ,InvQty,InvUnit,InvWERKS, InvWhCode,DUMPS,SCHGT,DelLogo,OutOverLogo,CreateUser,CreateDate,cCmpCode,FeedingQty,RecoilLogo,MobileType,AUFST,AUFWG,BAUST,BAUWG)
                                    	VALUES (NEWID()," + helper.Param(MoCode) + @"," + helper.Param(moprocode) + @"," + helper.Param(vorn) + @"," + helper.Param(bothNo) + @"," + helper.Param(itemNo) + @"," + helper.Param(matnr2) + @","
                                                + @"" + helper.Param(sobkz) + @"," + helper.Param(subReqQty) + @","
                                                + helper.Param(subMeaUnit) + @"," + helper.Param(werks) + @"," + helper.Param(subStoLoc) + @"," + helper.Param(subPartFlag) + @""
                                                + @"
                                        ," + helper.Param(subWh) + @"" + "," + @"" + helper.Param(bomdelFlag) + @"," + helper.Param(outoverlog) + @",'系统同步A',getdate(),'EIPAS'," + helper.Param(bomEnmng) + @"," + helper.Param(bomDelLog) + @"," + helper.Param(bwart) + "," + helper.Param(mo_bom[num].AUFST) + "," + helper.Param(mo_bom[num].AUFWG) + "," + helper.Param(mo_bom[num].BAUST) + "," + helper.Param(mo_bom[num].BAUWG) + @")
                                        ELSE
                                        UPDATE MO_BOM SET OpSeq=" + helper.Param(vorn) + ", MoResCode = " + helper.Param(bothNo) + ",MoResSeq = " + helper.Param(itemNo)
                                            + ",cInvCodes = " + helper.Param(matnr2) + ",InvQty = " + helper.Param(subReqQty) + ", FeedingQty=" + helper.Param(bomEnmng)
                                            + @" 
                                        ,InvUnit = " + helper.Param(subMeaUnit) + ",InvWERKS = " + helper.Param(werks) + ",InvWhCode = " + helper.Param(subStoLoc)
                                            + @",RecoilLogo=" + helper.Param(bomDelLog) + " ,MobileType=" + helper.Param(bwart) + @"
                                        ,DelLogo=" + helper.Param(bomdelFlag) + @",OutOverLogo=" + helper.Param(outoverlog) + @",DUMPS = " + helper.Param(subPartFlag)
                                            + ",SCHGT = " + helper.Param(subWh) + ",SOBKZ = " + helper.Param(sobkz) + @"
                                        ,AUFST=" + helper.Param(mo_bom[num].AUFST) + ",AUFWG=" + helper.Param(mo_bom[num].AUFWG) + ",BAUST=" + helper.Param(mo_bom[num].BAUST) + ",BAUWG=" + helper.Param(mo_bom[num].BAUWG) + @"
                                        ,cLogoPLK = '',cMessLog='',ModifyUser = '系统修改A',ModifyDate = GETDATE()
                                        WHERE EXISTS(SELECT TOP 1 GUID FROM MO_BOM AS mb WITH(NOLOCK) WHERE  MoCode=" + helper.Param(MoCode) + @" and MoResCode = " + helper.Param(bothNo) + @" and  MoResSeq = " + helper.Param(itemNo) + @") AND MoCode="
                                                + helper.Param(MoCode) + @" and MoResCode = " + helper.Param(bothNo) + @" and  MoResSeq = " + helper.Param(itemNo);

                                        // Same upsert as for other movement types, keyed on MoCode
                                        // plus reservation number and item.
                                        sqlList.Add(Sql);
                                    }
                                    else
                                    {
                                        Sql = @"IF NOT EXISTS (SELECT TOP 1 GUID FROM MO_BOM AS mb WITH(NOLOCK) WHERE  MoCode=" + helper.Param(MoCode) + @" and MoResCode = " + helper.Param(bothNo) + @" and  MoResSeq = " + helper.Param(itemNo) + @")
                                        INSERT INTO MO_BOM (GUID,MoCode,MoCodeOpSeq,OpSeq,MoResCode,MoResSeq,cInvCodes,SOBKZ,InvQty,InvUnit,InvWERKS, InvWhCode,DUMPS,SCHGT,DelLogo,OutOverLogo,CreateUser,CreateDate,cCmpCode,FeedingQty,RecoilLogo,MobileType,AUFST,AUFWG,BAUST,BAUWG)
                                    	VALUES (NEWID()," + helper.Param(MoCode) + @"," + helper.Param(moprocode) + @"," + helper.Param(vorn) + @"," + helper.Param(bothNo) + @"," + helper.Param(itemNo) + @"," + helper.Param(matnr2) + @","
                                                + @"" + helper.Param(sobkz) + @"," + helper.Param(subReqQty) + @","
                                                + helper.Param(subMeaUnit) + @"," + helper.Param(werks) + @"," + helper.Param(subStoLoc) + @"," + helper.Param(subPartFlag) + @""
                                                + @"
                                        ," + helper.Param(subWh) + @"" + "," + @"" + helper.Param(bomdelFlag) + @"," + helper.Param(outoverlog) + @",'系统同步B',getdate(),'EIPAS'," + helper.Param(bomEnmng) + @"," + helper.Param(bomDelLog) + @"," + helper.Param(bwart) + "," + helper.Param(mo_bom[num].AUFST) + "," + helper.Param(mo_bom[num].AUFWG) + "," + helper.Param(mo_bom[num].BAUST) + "," + helper.Param(mo_bom[num].BAUWG) + @")";

                                        // A new 531 item is inserted and, depending on the
                                        // work-order state, may also trigger the extra statements
                                        // queued below.
                                        sqlList.Add(Sql);

                                        // BackSpecial runs only when a work order exists for the
                                        // operation, its state is not -1, 0, 1 or 2, and the
                                        // storage location is not A099. For example, state "3" at
                                        // A099 is skipped, while state "3" elsewhere calls it.
                                        // BackSpecial receives sqlList by ref and can append
                                        // statements to the same batch.
                                        if (!string.IsNullOrEmpty(cState) && subStoLoc != "A099" && cState != "-1" && cState != "0" && cState != "1" && cState != "2")
                                        {
                                            BackSpecial("MO" + MoCode + vorn, MoCode, vorn, matnr2, bothNo, itemNo, subReqQty, bomEnmng, "EIPAS", @"同步生成H", @"同步生成H", ref sqlList);
                                        }
                                    }
                                }

                            }
                            //更新工单路线GUID
                            Sql = @"UPDATE t SET t.ROUTEGUID=a.GUID,t.MoCodeOpSeq=a.MoCodeOpSeq  FROM  MO_BOM t INNER JOIN 
                                                                            (SELECT mr.GUID,mb.MoCode,mb.OpSeq,mr.MoCodeOpSeq FROM MO_ROUTE AS mr with(nolock)  INNER JOIN MO_BOM AS mb with(nolock)
                                                                              ON mb.MoCode = mr.MoCode   AND mb.OpSeq = mr.OpSeq   AND mb.cCmpCode = mr.cCmpCode
                                                                                WHERE mb.MoCode=" + helper.Param(MoCode) + ")a  ON  a.MoCode=t.MoCode  AND a.OpSeq=t.OpSeq";
                            // Links each BOM row to its route row through MoCode, OpSeq and
                            // cCmpCode, and copies the route's MoCodeOpSeq over the value built in
                            // the BOM loop. It is queued after all upserts so that new rows are
                            // linked too.
                            sqlList.Add(Sql);
                            // Fills the material name and LogGroup from the master data, matched
                            // on the item material and plant. Rows with no match keep their
                            // previous values.
                            Sql = @"UPDATE MO_BOM SET cInvNames = mm.MaterialName,LogGroup=mm.LogGroup FROM MO_BOM AS mh
                                                                                    INNER JOIN Material_Maindata AS mm with(nolock)  ON mh.cInvCodes=mm.MaterialCode AND MH.InvWERKS=MM.Plant 
                                                                                    WHERE mh.MoCode=" + helper.Param(MoCode);
                            sqlList.Add(Sql);
                            // Creates missing work-order BOM rows for items whose movement type is
                            // not 531, but only when an active work order (cState not -1) exists
                            // for the operation. WOCode is always built with the "MO" prefix,
                            // whatever OnlineLog is.
                            Sql = @" INSERT INTO MO_WorkOrder_BOM(Guid,BomGuid, WOCode,cMESCode,MoCode,OPSeq, cInvCode, cInvName, cState, Qty,IssQty,OnReadyQty,DepotPickQty, Unit,IsPaint,MoResCode,MoResSeq,DUMPS,SCHGT,RecoilLogo,
                             CreateUser, cCmpCode)
                            SELECT NEWID(),mb.GUID,'MO'+MoCode+OpSeq,'MO'+MoCode,mb.MoCode,mb.OpSeq,mb.cInvCodes,mb.cInvNames,'0',mb.InvQty,mb.FeedingQty,0,0,mb.InvUnit,0,MoResCode,MoResSeq,DUMPS,SCHGT,RecoilLogo
                            ,'系统同步A','EIPAS'
                            from MO_BOM AS mb  WHERE mb.MoCode=" + helper.Param(MoCode) + " AND MobileType!='531' AND NOT EXISTS (SELECT mwob.Guid FROM MO_WorkOrder_BOM mwob WITH(NOLOCK) WHERE mwob.MoCode=mb.MoCode AND mwob.MoResCode=mb.MoResCode AND mwob.MoResSeq=mb.MoResSeq)" +
                                "AND EXISTS (SELECT mwo.GUID FROM MO_WorkOrder mwo WHERE mwo.cState!='-1' AND mwo.MoCode=mb.MoCode AND mwo.OpSeq=mb.OpSeq)";
                            sqlList.Add(Sql);
                        }
                    }
                    #endregion
                }
                else
                {
                    // Insert path for an order that is not stored yet. The header, routes and BOM
                    // rows are only inserted, never checked for existing rows.
                    DataTable deleteroutedt = new DataTable("NULLROUTE");
                    DataColumn deletedc = deleteroutedt.Columns.Add("RouteCode", typeof(string));
                    DataTable nulldeleteroutedt = new DataTable("DELETEROUTE");
                    DataColumn deletedc1 = nulldeleteroutedt.Columns.Add("RouteCode1", typeof(string));
                    // A new GUID is created for the header and reused as HEADGUID on every route
                    // inserted in this path.
                    string guid = DataHelper.GetGuid();

                    #region  新增订单主表数据
                    // The new header takes the same field values as the update path, plus the
                    // creation user, the creation date and the company code.
                    Sql = @"INSERT INTO MO_HEAD (GUID,MoCode,[STATUS],[Type],DWERK,PWERK,PLMoCode,MoType,cInvCode,Qty,onlineLoge,
                    StartDate,EndDate,MrpConUser,DispatcherUser,InWhCode,SoCode,SoSortSeq,CusName,InOverLogo,BatchNo, Material,GoDownDate,RespGroup,CreateUser,CreateDate,cCmpCode)
                    VALUES(";
                    Sql += helper.Param(guid);
                    Sql += "," + helper.Param(MoCode) + "," + helper.Param(cLogoPLK) + "," + helper.Param(cDefine16);
                    Sql += "," + helper.Param(web) + "," + helper.Param(pWerks) + "," + helper.Param(plnum);
                    Sql += "," + helper.Param(auart) + "," + helper.Param(matnr);
                    Sql += "," + helper.Param(psmng) + "," + helper.Param(OnlineLog);
                    Sql += "," + helper.Param(gstrp) + "," + helper.Param(gltrp);
                    Sql += "," + helper.Param(dispo) + "," + helper.Param(fevor);
                    Sql += "," + helper.Param(lgort) + "," + helper.Param(kdauf);
                    Sql += "," + helper.Param(kdpos) + "," + helper.Param(cusName);
                    Sql += "," + helper.Param(en) + "," + helper.Param(strKSSCHL);
                    Sql += "," + helper.Param(strPAITY);
                    Sql += "," + helper.Param(strFTRMI);
                    Sql += "," + helper.Param(strREORG);
                    Sql += SqlHelper.SqlQ("系统同步", true);
                    Sql += ",getdate()";
                    Sql += SqlHelper.SqlQ("EIPAS", true) + " )";
                    sqlList.Add(Sql);

                    // Same fill-in of name, unit and weight from the master data as in the update
                    // path, matched on the planning plant PWERK.
                    Sql = @"UPDATE MO_HEAD SET cInvName = mm.MaterialName,cUnit = mm.Unit,[Weight] = mm.NetWeight FROM MO_HEAD AS mh
                              INNER JOIN Material_Maindata AS mm  with(nolock) ON mh.cInvCode=mm.MaterialCode  AND MH.PWERK=MM.Plant 
                              WHERE mm.MaterialCode=" + helper.Param(matnr) + " AND mh.MoCode=" + helper.Param(MoCode);
                    sqlList.Add(Sql);
                    #endregion

                    #region 新增订单路线数据
                    if (mo_route != null)
                    {
                        for (int j = 0; j < mo_route.Length; j++)
                        {
                            #region 参数
                            string VORNR = mo_route[j].VORNR;    //工序 
                            string ARBPL = mo_route[j].ARBPL;    //工作中心
                            string enamels = mo_route[j].ENAME.Replace("\n", "").Replace(" ", "").Replace("\t", "").Replace("\r", "").Replace("\"", @"/").Replace(@"\", "//").Replace(",", @"，").Replace("<", "《").Replace(">", "》").Replace("'", @"’").Replace("\"", @"”");    //设备名称
                            string dwerk = mo_route[j].DWERK;    //工作中心工厂
                            string steus = mo_route[j].STEUS;    //工序控制码                            

                            // ZP01 operations are never inserted. Their VORNR is recorded so that
                            // BOM items of those operations can be marked with a different
                            // creation-user text.
                            if (steus == "ZP01")
                            {

                                DataRow deleterow1 = deleteroutedt.NewRow();
                                deleterow1["RouteCode"] = VORNR;
                                deleteroutedt.Rows.Add(deleterow1);
                            }
                            else
                            {
                                string KTSCH = mo_route[j].KTSCH;    //标准值码
                                string LTXA1 = mo_route[j].LTXA1;    //工序说明
                                string ltext = mo_route[j].LTEXT.Replace("\n", "").Replace(" ", "").Replace("\t", "").Replace("\r", "").Replace("\"", @"/").Replace(@"\", "//").Replace(",", @"，").Replace("<", "《").Replace(">", "》").Replace("'", @"’").Replace("\"", @"”");    //说明长文本 
                                string tmode = string.IsNullOrEmpty(mo_route[j].TMODE) ? "FS" : mo_route[j].TMODE;    //传送属性(加工方式)
                                string vgw02 = string.IsNullOrEmpty(mo_route[j].VGW02) ? "0" : mo_route[j].VGW02;    //机时
                                string vgw01 = string.IsNullOrEmpty(mo_route[j].VGW01) ? "0" : mo_route[j].VGW01;    //人工作业时间
                                string meinh = mo_route[j].MEINH;    //单位
                                string umren = string.IsNullOrEmpty(mo_route[j].UMREN) ? "0" : mo_route[j].UMREN;    //分子
                                string umrez = string.IsNullOrEmpty(mo_route[j].UMREZ) ? "0" : mo_route[j].UMREZ;    //分母
                                string mgvrg = string.IsNullOrEmpty(mo_route[j].MGVRG) ? "0" : mo_route[j].MGVRG;    //工序数量
                                string lmnga = string.IsNullOrEmpty(mo_route[j].LMNGA) ? "0" : mo_route[j].LMNGA;    //已传数量(完工数量)
                                string xmnga = string.IsNullOrEmpty(mo_route[j].XMNGA) ? "0" : mo_route[j].XMNGA;    //报废数量
                                string rmnga = string.IsNullOrEmpty(mo_route[j].RMNGA) ? "0" : mo_route[j].RMNGA;    //返修数量
                                string usr00 = string.IsNullOrEmpty(mo_route[j].USR00) ? "0" : mo_route[j].USR00;    //原配比例 
                                string LOEKZ = mo_route[j].LOEKZ;
                                // The VORNR of an operation flagged deleted is added to the
                                // RouteCode1 table. The route row itself is still inserted below
                                // with DelLogo "X".
                                if (LOEKZ == "X")
                                {
                                    DataRow deleterow1 = nulldeleteroutedt.NewRow();
                                    deleterow1["RouteCode1"] = VORNR;
                                    nulldeleteroutedt.Rows.Add(deleterow1);
                                }


                                string LIFNR = mo_route[j].LIFNR;    //供应商
                                string NAME1 = mo_route[j].NAME1;    //供应商名称
                                string BANFN = mo_route[j].BANFN;    //采购申请编号 
                                string BNFPO = mo_route[j].BNFPO;    //外部处理项目编号



                                string usr01 = string.IsNullOrEmpty(mo_route[j].USR01) ? "0" : mo_route[j].USR01;    //返修比例
                                string usr02 = mo_route[j].USR02;    //需求规划人员                   
                                string usr03 = mo_route[j].USR03;    //返修原因代码  
                                string vgw00 = string.IsNullOrEmpty(mo_route[j].VGW00) ? "0" : mo_route[j].VGW00;    //准备时间  

                                string moprocode = string.Empty;
                                if (OnlineLog == "1")
                                {
                                    moprocode = "PL" + MoCode + VORNR;
                                }
                                else
                                {
                                    moprocode = "MO" + MoCode + VORNR;
                                }
                                if (LTXA1 == "配作订单默认工序")
                                {
                                    KTSCH = "默序";
                                }

                                string strOPUser = string.Empty;
                                string text1 = "";
                                if (LOEKZ != "X")
                                {
                                    if (steus != "PP02")	//如果不是系统委外工单
                                    {
                                        //获取工作中心事业部
                                        Sql = "SELECT BusinessCode FROM SAP_WorkCenter AS swc WITH(NOLOCK) WHERE swc.SAPWcCode=" + helper.Param(ARBPL);
                                        DataTable BusinessCodeDt = helper.GetDataTable(Sql);
                                        string BusinessCode = string.Empty;
                                        if (BusinessCodeDt.Rows.Count > 0)
                                        {
                                            BusinessCode = BusinessCodeDt.Rows[0]["BusinessCode"].ToString();
                                        }
                                        //获取工作中心的设备型号
                                        Sql = "SELECT SAPMachineCode FROM BD_WorkCenter AS bwc WITH (NOLOCK) WHERE bwc.SAPWcCode=" + helper.Param(ARBPL);
                                        DataTable machineDt = helper.GetDataTable(Sql);
                                        if (string.IsNullOrEmpty(enamels))
                                        {
                                            if (string.IsNullOrEmpty(BusinessCode))
                                            {
                                                OFLAG = "E";
                                                MESSG = MoCode + " 设备型号为空，且检测到MES工作中心中不存在SAP工作中心:" + ARBPL + "。";
                                                InsertSyn_Error(MoCode, VORNR, matnr, "", cDefine16, MESSG, ClassName);//写入同步失败表
                                                return;
                                            }
                                            if ((BusinessCode == "JJ" || BusinessCode == "JB") && ARBPL.ToUpper() != "MJ07" && ARBPL.ToUpper() != "YJ11" && ARBPL.ToUpper() != "YJ13" && ARBPL.ToUpper() != "MJ21")//成都电机检漏工序 发动机装配、拆分工序不考虑
                                            {
                                                if (machineDt.Rows.Count == 0)
                                                {
                                                    LOEKZ = "X";
                                                    text1 = "新增不在本期上线范围工作中心";
                                                    Sql = @" IF EXISTS (SELECT  1 FROM MO_WorkOrder WHERE MoCode=" + helper.Param(MoCode) + @" AND OpSeq=" + helper.Param(VORNR) + @" AND cState < 0 )
                                                             BEGIN 
                                                               DELETE FROM MO_WorkOrder_BOM WHERE MoCode=" + helper.Param(MoCode) + " AND OPSeq =" + helper.Param(VORNR) + @"
                                                               DELETE FROM MO_WorkOrder WHERE MoCode=" + helper.Param(MoCode) + " AND OpSeq=" + helper.Param(VORNR) + @"
                                                             END";
                                                    sqlList.Add(Sql);
                                                }
                                                else
                                                {
                                                    result = CheckWorkOrderState(MoCode, VORNR);
                                                    if (result == "F")
                                                    {
                                                        OFLAG = "E";
                                                        MESSG = MoCode + "  MES工作中心中不存在工作中心:" + ARBPL + "," + "设备型号：" + (enamels) + "的数据";
                                                        InsertSyn_Error(MoCode, VORNR, matnr, "", cDefine16, MESSG, ClassName);//写入同步失败表
                                                        return;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (BusinessCode == "JJ" || BusinessCode == "JB")
                                            {
                                                if (machineDt.Rows.Count == 0)
                                                {
                                                    LOEKZ = "X";
                                                    text1 = "新增不在本期上线范围工作中心";
                                                    Sql = @" IF EXISTS (SELECT  1 FROM MO_WorkOrder WHERE MoCode=" + helper.Param(MoCode) + @" AND OpSeq=" + helper.Param(VORNR) + @" AND cState < 0 )
                                                             BEGIN 
                                                               DELETE FROM MO_WorkOrder_BOM WHERE MoCode=" + helper.Param(MoCode) + " AND OPSeq =" + helper.Param(VORNR) + @"
                                                               DELETE FROM MO_WorkOrder WHERE MoCode=" + helper.Param(MoCode) + " AND OpSeq=" + helper.Param(VORNR) + @"
                                                             END";
                                                    sqlList.Add(Sql);
                                                }
                                                else
                                                {
                                                    string machineType = string.Empty;
                                                    if (machineDt.Rows.Count > 0)
                                                    {
                                                        machineType = machineDt.Rows[0]["SAPMachineCode"].ToString();
                                                    }
                                                    result = CheckWorkOrderState(MoCode, VORNR);
                                                    if (string.IsNullOrEmpty(machineType) && result == "F")
                                                    {
                                                        OFLAG = "E";
                                                        MESSG = MoCode + "  MES工作中心中不存在工作中心:" + ARBPL + "," + "设备型号：" + (enamels) + "的数据";
                                                        InsertSyn_Error(MoCode, VORNR, matnr, "", cDefine16, MESSG, ClassName);//写入同步失败表
                                                        return;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    //获取调度员
                                    if (steus == "PP02")          //如果是系统委外工单
                                    {
                                        strOPUser = fevor; //表头调度员
                                    }
                                    else
                                    {
                                        Sql = "SELECT DispatcherUser FROM SAP_WorkCenter AS swc with(nolock) WHERE SAPWcCode=" + helper.Param(ARBPL) + " AND SAPWERK=" + helper.Param(dwerk);
                                        strOPUser = helper.GetFiedValue(Sql, "DispatcherUser");
                                    }

                                    if (string.IsNullOrEmpty(strOPUser))
                                    {
                                        OFLAG = "E";
                                        MESSG = MoCode + "生产订单号:" + MoCode + ",工序号：" + VORNR + "。未找到调度员！";
                                        InsertSyn_Error(MoCode, VORNR, matnr, "", cDefine16, MESSG, ClassName);//写入同步失败表
                                        return;
                                    }
                                }

                                #endregion

                                // A plain insert with no existence test, so a VORNR that appears
                                // twice in mo_route produces two route rows. MoCodeOpSeq is built
                                // from the header MoCode, not AUFNR.
                                Sql = @"INSERT INTO MO_ROUTE (GUID,HEADGUID,MoCodeOpSeq,MoCode,OpSeq,SAPWcenter,SAPMacType,OpWERK,ConCode,OpCode,OpName, OpText,LinkType,SingleHours_m,	cDefine1,
                                    LinkHours_m,	OutSourceUnit, BaseQtyN,ReworkQuota,RespGroup,RejectCode,PrepareHours_m,BaseQtyD,OpQty,RepQty,OriginalQuota,DispatcherUser,ScrapQty,ReworkQty,DelLogo,CreateUser,CreateDate,cCmpCode,SRMCode,SRMName,PuRequestCode,PuReauestOpSeq )
                                    VALUES (NEWID()," + helper.Param(guid) + @"," + helper.Param(moprocode) + @"," + helper.Param(MoCode) + @"," + helper.Param(VORNR) + @"," + helper.Param(ARBPL) + @"," + helper.Param(enamels) + @",";
                                Sql += @"" + helper.Param(dwerk) + @"," + helper.Param(steus) + @"," + helper.Param(KTSCH) + @"," + helper.Param(LTXA1) + @"," + helper.Param(ltext) + ",";
                                Sql += @"" + helper.Param(tmode) + @"," + helper.Param(vgw02) + @"," + helper.Param(text1) + @",";
                                Sql += @"" + helper.Param(vgw01) + @"," + helper.Param(meinh) + @"," + helper.Param(umrez) + @"," + helper.Param(usr01) + @"," + helper.Param(usr02) + @"," + helper.Param(usr03) + @"," + helper.Param(vgw00) + @",";
                                Sql += @"" + helper.Param(umren) + @"," + helper.Param(mgvrg) + @"," + helper.Param(lmnga) + @"," + helper.Param(usr00) + @"," + helper.Param(strOPUser) + @",";
                                Sql += @"" + helper.Param(xmnga) + @"," + helper.Param(rmnga) + @"," + helper.Param(LOEKZ) + @",'系统同步',getdate(),'EIPAS'," + helper.Param(LIFNR) + @"," + helper.Param(NAME1)
                                    + @"," + helper.Param(BANFN) + "," + helper.Param(BNFPO) + ")";
                                sqlList.Add(Sql);
                            }
                        }
                    }
                    #endregion
                    //新增表身关键件
                    #region 新增与修改BOM

                    if (mo_bom != null)
                    {
                        // In this path BOM items are processed even when mo_route is null, unlike
                        // the update path.
                        for (num = 0; num < mo_bom.Length; num++)
                        {
                            #region 参数
                            string vorn = mo_bom[num].VORNR;    //op工序号  
                            string text1 = "系统同步新增";
                            // Items belonging to a ZP01 operation get the "TP01" creation-user
                            // text. The text1 value is written into CreateUser, not into a cDefine
                            // column.
                            var norouteCode = deleteroutedt.Select("RouteCode = '" + vorn + "' ");
                            if (norouteCode.Count() > 0)
                            {
                                text1 = "系统同步新增TP01";
                            }

                            string bothNo = mo_bom[num].RSNUM;    //BOM预留工单(预留号)
                            string itemNo = mo_bom[num].RSPOS;    //BOM预留项目(预留行号)
                            string matnr2 = mo_bom[num].MATNR;    //BOM物料编码(子件)
                            string werks = mo_bom[num].WERKS;    //BOM物料工厂      

                            //BOM物料号是否存在
                            if (!MaterialExist(matnr2, werks))
                            {
                                // Every item must exist in the master data, including items that
                                // arrive flagged as deleted, which the update path lets through.
                                OFLAG = "E";
                                MESSG = MoCode + "工序号" + vorn + "  物料号" + matnr2 + " 预留号" + bothNo + "  预留行号" + itemNo + " 不存在在物料主数据中！";
                                InsertSyn_Error(MoCode, vorn, matnr2, "", cDefine16, MESSG, ClassName);//写入同步失败表
                                return;
                            }

                            string subReqQty = string.IsNullOrEmpty(mo_bom[num].BDMNG) ? "0" : mo_bom[num].BDMNG;    //BOM预留需求数量
                            string bomEnmng = string.IsNullOrEmpty(mo_bom[num].ENMNG) ? "0" : mo_bom[num].ENMNG;    //BOM预留已发数量
                            string subMeaUnit = mo_bom[num].MEINS;    //BOM预留单位
                            string subStoLoc = mo_bom[num].LGORT;    //BOM库存地点
                            string subPartFlag = mo_bom[num].DUMPS;    //BOM虚拟件标识
                            string subWh = mo_bom[num].SCHGT;    //BOM无仓储发料
                            string bomDelLog = mo_bom[num].RGEKZ;    //BOM反冲
                            string bwart = mo_bom[num].BWART;    //移动类型
                            string bomdelFlag = mo_bom[num].XLOEK;    //BOM删除标识
                            string outoverlog = mo_bom[num].KZEAR;    //委外发料结算标识
                            string sobkz = mo_bom[num].SOBKZ;    //特殊库(E:委外，K:寄售，空:正常)

                            #endregion
                            string moprocode = string.Empty;
                            if (OnlineLog == "1")
                            {
                                moprocode = "PL" + MoCode + vorn;
                            }
                            else
                            {
                                moprocode = "MO" + MoCode + vorn;
                            }

                            // A plain insert with no existence test, so a reservation repeated in
                            // mo_bom produces duplicate BOM rows.
                            Sql = @"INSERT INTO MO_BOM (GUID,MoCode,MoCodeOpSeq,OpSeq,MoResCode,MoResSeq,cInvCodes,SOBKZ,InvQty,InvUnit,InvWERKS, InvWhCode,DUMPS,SCHGT,DelLogo,OutOverLogo,CreateUser,CreateDate,cCmpCode,FeedingQty,RecoilLogo,MobileType,AUFST,AUFWG,BAUST,BAUWG)
	                                    VALUES (NEWID()," + helper.Param(MoCode) + @"," + helper.Param(moprocode) + @"," + helper.Param(vorn) + @"," + helper.Param(bothNo) + @",";
                            Sql += @"" + helper.Param(itemNo) + @"," + helper.Param(matnr2) + @"," + helper.Param(sobkz) + @",";
                            Sql += @"" + helper.Param(subReqQty) + @"," + helper.Param(subMeaUnit) + @"," + helper.Param(werks) + @"," + helper.Param(subStoLoc) + @",";
                            Sql += @"" + helper.Param(subPartFlag) + @"," + helper.Param(subWh) + @"" + @"," + helper.Param(bomdelFlag) + "," + helper.Param(outoverlog) + "," + helper.Param(text1) + ",getdate(),'EIPAS'," + helper.Param(bomEnmng) + "," + helper.Param(bomDelLog) + "," + helper.Param(bwart) + "," + helper.Param(mo_bom[num].AUFST) + "," + helper.Param(mo_bom[num].AUFWG) + "," + helper.Param(mo_bom[num].BAUST) + "," + helper.Param(mo_bom[num].BAUWG) + ")";
                            sqlList.Add(Sql);
                        }
                    }
                    //更新工单路线GUID
                    Sql = @"UPDATE t SET t.ROUTEGUID=a.GUID  FROM  MO_BOM t INNER JOIN 
                                    (SELECT mr.GUID,mb.MoCode,mb.OpSeq FROM MO_ROUTE AS mr with(nolock)  INNER JOIN MO_BOM AS mb with(nolock)
                                      ON mb.MoCode = mr.MoCode   AND mb.OpSeq = mr.OpSeq   AND mb.cCmpCode = mr.cCmpCode
                                        WHERE mb.MoCode=" + helper.Param(MoCode) + ")a  ON  a.MoCode=t.MoCode  AND a.OpSeq=t.OpSeq";
                    // Unlike the update path, only ROUTEGUID is set here, because MoCodeOpSeq was
                    // already written at insert. No work-order BOM rows are created for a new
                    // order.
                    sqlList.Add(Sql);
                    Sql = @"UPDATE MO_BOM SET cInvNames = mm.MaterialName,LogGroup=mm.LogGroup FROM MO_BOM AS mh
                                            INNER JOIN Material_Maindata AS mm ON mh.cInvCodes=mm.MaterialCode AND MH.InvWERKS=MM.Plant 
                                            WHERE mh.MoCode=" + helper.Param(MoCode);
                    sqlList.Add(Sql);
                    #endregion
                }

                #endregion
                // Both the update and insert paths end by closing the order's abnormity records
                // and clearing all of its sync errors. This runs only in the same batch as the
                // writes, so a failed batch leaves the errors in place.
                Sql = "UPDATE T_OrderAbnormity SET EndDate =GETDATE() WHERE MoCode=" + helper.Param(MoCode) + " AND EXISTS  (SELECT AutoID FROM MO_SyncError WHERE MoCode=" + helper.Param(MoCode) + ")";
                sqlList.Add(Sql);
                Sql = "DELETE FROM MO_SyncError WHERE MoCode=" + helper.Param(MoCode);
                sqlList.Add(Sql);
                // The whole list, including the restore statements and anything BackSpecial
                // appended, runs in this one call. As in the lock path, only the exact success
                // literal counts as success.
                result = helper.ExecMSTCComplexSQL(sqlList);  //返回保存结果
                if (result != "操作成功!")
                {
                    OFLAG = "E";
                    MESSG = "MES添加到数据库时失败，失败原因：" + result;
                    LogHelper.WriteLog("GetMoOrderDetail", MoCode + "-同步结束时间:" + System.DateTime.Now.ToString() + "-" + MESSG);
                    return;
                }
                // On success MESSG is cleared, so the caller never receives stale text from a
                // previous call.
                OFLAG = "S";
                MESSG = "";
                LogHelper.WriteLog("GetMoOrderDetail", MoCode + "-同步结束时间:" + System.DateTime.Now.ToString() + "-" + MESSG);
            }
            catch (Exception ex)
            {
                // Exceptions from lookups, data access or null route and BOM fields all end here.
                // OFLAG becomes "E" with the exception message, and nothing queued is executed
                // unless the batch itself was running.
                OFLAG = "E";
                MESSG = ex.Message;
                LogHelper.WriteLog("GetMoOrderDetail", mo_head.AUFNR + "-同步结束时间:" + System.DateTime.Now.ToString() + ex.Message);
            }
        }

    }
}
