/*
 * Copies one production order, given as a header plus route and BOM arrays, into the local order,
 * route, BOM and work-order tables. A closed order (DNREL "X") takes a short path: it flags the
 * header, route and BOM rows, stops open work orders with history rows, clears the order's sync
 * errors and returns. Any other order has its plant, business code and header material checked
 * first. It is then either updated and reconciled against existing work orders, pick documents and
 * inspections, or inserted fresh. SQL text piles up in one list and problems in another. One of
 * the two runs as a batch at the end, and OFLAG and MESSG report the result.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using EIPAS.eDataAccess;
using EIPAS.eCommonLibrary;
using EIPAS.MES.Access;

namespace FenreZa
{
    //生产订单
    public partial class MO_Order
    {
        /// <summary>
        /// Reports through the two ref strings. OFLAG ends as "S" on two paths: the closed-order
        /// success path, and after the main batch succeeds. Every other exit, the catch included,
        /// sets "E". mo_route and mo_bom may be null, which skips their sections. The BOM section
        /// is nested inside the route section, so BOM lines are ignored whenever mo_route is null.
        /// mo_head must not be null: the start log reads it before the try block, so a null header
        /// throws to the caller.
        /// </summary>
        public void GetMoOrderDetail(HeadClass mo_head, RouteClass[] mo_route, BOMClass[] mo_bom, ref string OFLAG, ref string MESSG)
        {
            string sAPFunName = "GetMoOrderDetail";
            #region 获取生产订单详细信息
            // The start entry pairs with end entries written on most exits, so for one order
            // number the two timestamps bound a single sync; the later entries go to other,
            // literal log categories.
            LogHelper.WriteLog(sAPFunName, mo_head.AUFNR + "-同步开始时间:" + DateTime.Now.ToString() + "-STATUS:" + mo_head.DNREL + "- Old");
            // One helper serves every read, every Param call and every execution below. Most
            // statements are only built as text and queued. Apart from the direct ExecuteSql calls
            // used for error bookkeeping, nothing queued touches the database until ExecComplexSQL
            // or ExecMSTCComplexSQL runs the list.
            SqlMESHelper sqlHelper = new SqlMESHelper();

            //返回SQL了数组
            List<string> list = new List<string>();
            // Holds the MO_SyncError inserts, plus the cleanup statements on the header-material
            // failure. When it is non-empty at the end, only these rows are written and everything
            // queued in list is dropped, so a detected problem leaves the order data as it was
            // before the sync.
            List<string> listExceptionError = new List<string>();
            // str3 to str7 are reused scratch strings. They hold SQL text while it is built, and
            // str5 and str6 also receive the text the helper returns after executing, which is
            // compared with its success message.
            string str3 = ""; //执行日志
            // str4 is touched only in the header update. There it grows by += across four lines
            // into the SET clause; because it is still empty at that point, nothing from elsewhere
            // leaks into the statement.
            string str4 = ""; //执行日志
            string str5 = ""; //执行日志
            string str6 = ""; //执行日志
            string str7 = ""; //执行日志
            // Used only by the closed-order branch to build its update texts before queuing them.
            string strInserted = ""; //主表插入sql

            // Starts as "1" and may drop to "0" in the plant and dispatcher check below. The value
            // is stored on MO_HEAD and picks the MoCodeOpSeq prefix for route and BOM rows.
            // Example: order 100 with operation 0010 gives "PL1000010" when the flag is "1" and
            // "MO1000010" when it is "0".
            string onlineLoge = "1";//上线标识
            string errorText = string.Empty;
            string str1 = string.Empty;
            // errorText collects numbered messages that end up in MESSG. Because errorNo is
            // pre-incremented, the first problem is numbered 1 and a second one 2, so two problems
            // read "1、…2、…" in one string.
            int errorNo = 0;//异常序号

            //获取订单表头信息
            try
            {
                string strAUFNR = mo_head.AUFNR;         //订单号
                string strDNREL = mo_head.DNREL;         //订单是否下达

                // A closed order skips every validation and ignores mo_route and mo_bom. Its
                // statements run in their own batch, and the method returns whether that batch
                // succeeds or fails.
                if (strDNREL == "X")//订单关闭
                {
                    // The header's existence decides what is queued. Without a header row, only
                    // the sync-error cleanup at the end of this branch runs, so a closed order
                    // never creates a header.
                    string _sqlSelect = "SELECT 1 FROM MO_HEAD AS mh with(nolock) WHERE mh.MoCode=" + sqlHelper.Param(strAUFNR) + " ";
                    DataRow moRow = sqlHelper.GetDataRow(_sqlSelect, "MO_HEAD");
                    if (moRow != null)
                    {
                        // STATUS takes the incoming DNREL, which is "X" here. The reopening branch
                        // further down looks for exactly this stored value.
                        strInserted = " UPDATE MO_HEAD SET [STATUS] =" + sqlHelper.Param(strDNREL) + " WHERE MoCode=" + sqlHelper.Param(strAUFNR);
                        list.Add(strInserted);
                        //工序也注销
                        strInserted = "UPDATE MO_ROUTE SET DelLogo = 'X' WHERE MoCode=" + sqlHelper.Param(strAUFNR);
                        list.Add(strInserted);
                        //BOM也注销
                        strInserted = "UPDATE MO_BOM SET DelLogo = 'X' WHERE MoCode=" + sqlHelper.Param(strAUFNR);
                        list.Add(strInserted);
                        //把生产订单生成的工单也停止
                        string _getWO = "SELECT * FROM MO_WorkOrder AS mwo WHERE mwo.MoCode=" + sqlHelper.Param(strAUFNR) + " AND mwo.cState!='6' and mwo.cState!='5'";
                        DataTable dt_wo = sqlHelper.GetDataTable(_getWO, "MO_WorkOrder");
                        foreach (DataRow dr in dt_wo.Rows)
                        {
                            string cWorkOrderCode = dr["WOCode"].ToString();
                            string cWorkOrderState = dr["cState"].ToString();
                            string cMESCode = dr["cMESCode"].ToString();
                            string cOrderGUID = dr["GUID"].ToString();
                            // NEWID() and GETDATE() are evaluated when the batch runs, so each
                            // history row gets its own GUID and time. cOrderGUID ties the history
                            // row to the GUID of the work order it stops.
                            str7 = "INSERT INTO MO_StopOrderHis(GUID, WOCode , cMESCode, cStopStates, cStopPsn, cStopDate, cStopWhy, cOrderGUID, cCmpCode)" +
                                            "VALUES(NEWID()," + sqlHelper.Param(cWorkOrderCode) + "," + sqlHelper.Param(cMESCode) + "," + sqlHelper.Param(cWorkOrderState) + ",'系统添加',GETDATE(),'SAP进行TECO'," + sqlHelper.Param(cOrderGUID) + ",'EIPAS')";
                            list.Add(str7);
                            // The state change is queued after the history insert of the same work
                            // order. Both run in the same batch, so the saved state is the one
                            // from before the change.
                            str7 = "UPDATE MO_WorkOrder SET cState = '7' WHERE WOCode=" + sqlHelper.Param(cWorkOrderCode);
                            list.Add(str7);
                        }
                    }
                    //SAP注销订单，同时删除同步异常表
                    str7 = "UPDATE T_OrderAbnormity SET EndDate =GETDATE() WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND EXISTS (SELECT AutoID FROM MO_SyncError WHERE MoCode=" + sqlHelper.Param(strAUFNR) + ")";
                    // T_OrderAbnormity rows are stamped only while MO_SyncError still holds rows
                    // for the order. This update must therefore stay ahead of the DELETE that
                    // follows; swapping the two would leave the EXISTS with nothing to find, and
                    // no row would be stamped.
                    list.Add(str7);
                    str7 = "DELETE FROM MO_SyncError WHERE MoCode=" + sqlHelper.Param(strAUFNR);
                    list.Add(str7);

                    // Runs the closed-order statements together. Success is recognised only by the
                    // exact success text; any other returned text counts as a failure and is
                    // copied into MESSG.
                    str6 = sqlHelper.ExecComplexSQL(list, true);
                    if (str6 != "操作成功!")
                    {
                        OFLAG = "E";
                        MESSG = "更新生产无关状态失败！失败原因：" + str6;
                        LogHelper.WriteLog(sAPFunName, strAUFNR + "-同步结束时间:" + DateTime.Now.ToString() + "-" + MESSG);
                        return;
                    }
                    else
                    {
                        // The success path leaves MESSG exactly as the caller passed it in.
                        OFLAG = "S";
                        return;
                    }
                }
                else //订单没有被注销
                {
                    // Reopening case: the incoming DNREL is not "X", but the stored header is, so
                    // an earlier sync closed the order. The restore statements below are only
                    // queued. They take effect only if the main batch later runs without any
                    // queued error.
                    string _sqlSelect = "SELECT 1 FROM MO_HEAD AS mh WHERE mh.MoCode=" + sqlHelper.Param(strAUFNR) + " AND mh.[STATUS]='X'";
                    DataRow moRow = sqlHelper.GetDataRow(_sqlSelect, "MO_HEAD");
                    if (moRow != null)
                    {
                        // Only work orders in state '7', the state the closed branch sets, are
                        // restored; work orders that were never stopped are not touched here.
                        string _getWO = "SELECT * FROM MO_WorkOrder AS mwo WHERE mwo.MoCode=" + sqlHelper.Param(strAUFNR) + " AND mwo.cState='7'";
                        DataTable dt_wo = sqlHelper.GetDataTable(_getWO, "MO_WorkOrder");
                        foreach (DataRow dr in dt_wo.Rows)
                        {
                            string cWorkOrderCode = dr["WOCode"].ToString();
                            // Fetches the newest stop-history row of the work order by cStopDate.
                            // The same query runs twice, once for the saved state and once for the
                            // GUID of the history row.
                            string _getStopState = "SELECT TOP 1 cStopStates,GUID FROM MO_StopOrderHis AS msoh WHERE msoh.WOCode=" + sqlHelper.Param(cWorkOrderCode) + " ORDER BY msoh.cStopDate DESC";
                            string cWOState = sqlHelper.GetFiedValue(_getStopState, "cStopStates");
                            // Despite its name, cMESCode receives the history row's GUID here. The
                            // second update uses it to stamp the reopen user and time on that same
                            // row.
                            string cMESCode = sqlHelper.GetFiedValue(_getStopState, "GUID");
                            // The work order returns to the state it had when it was stopped. For
                            // example, a work order stopped while in '3' goes back to '3' and not
                            // to any default.
                            str3 = "UPDATE MO_WorkOrder SET cState = " + sqlHelper.Param(cWOState) + " WHERE WOCode=" + sqlHelper.Param(cWorkOrderCode);
                            list.Add(str3);
                            str3 = "UPDATE MO_StopOrderHis SET cOpenPsn='系统恢复',cOpenDate=GETDATE() WHERE GUID=" + sqlHelper.Param(cMESCode);
                            list.Add(str3);
                        }
                    }
                }

                string DWERK = mo_head.DWERK;        //生产工厂
                string PWERK = mo_head.PWERK;        //计划工厂 

                string PLNUM = mo_head.PLNUM;        //计划订单
                string AUART = mo_head.AUART;        //订单类型
                string MATNR = mo_head.MATNR;        //物料号 
                // An empty or null quantity becomes "0" so the numeric column gets a value. The
                // quantity and the two dates below are the only header fields given defaults.
                string PSMNG = mo_head.PSMNG == null || mo_head.PSMNG == "" ? "0" : mo_head.PSMNG;        //订单数量
                // An empty date falls back to DateTime.MinValue (0001-01-01 00:00:00) rendered as
                // text in the current culture, and that text is what is passed on for the date
                // columns.
                string GLTRP = mo_head.GLTRP == null || mo_head.GLTRP == "" ? DateTime.MinValue.ToString() : mo_head.GLTRP;        //计划完成 
                string GSTRP = mo_head.GSTRP == null || mo_head.GSTRP == "" ? DateTime.MinValue.ToString() : mo_head.GSTRP;        //计划开始

                string DISPO = mo_head.DISPO;        //MRP控制者
                string FEVOR = mo_head.FEVOR;        //生产调度员
                string LGORT = mo_head.LGORT;        //下线仓库 
                string KDAUF = mo_head.KDAUF;        //客户订单
                string KDPOS = mo_head.KDPOS;        //客户订单行号

                // The customer name is flattened: newlines, tabs, carriage returns and spaces are
                // removed, a double quote becomes "/" and a backslash "//". Commas, angle brackets
                // and apostrophes become their full-width forms, and "&" becomes a space. Example:
                // A "B", C becomes A/B/，C. A null NAME1 throws and ends in the catch.
                string NAME1 = mo_head.NAME1.Replace("\n", "").Replace(" ", "").Replace("\t", "").Replace("\r", "").Replace("\"", "/").Replace("\\", "//").Replace(",", "，").Replace("<", "《").Replace(">", "》").Replace("'", "’").Replace("\"", "”").Replace("&", " "); //客户 
                string CY_SEQNR = mo_head.CY_SEQNR;        //生产序列号
                string ELIKZ = mo_head.ELIKZ;        //是否交货完成
                string PAITY = mo_head.PAITY;         //是否配作订单
                string FTRMI = mo_head.FTRMI; //SAP状态同步入库日期
                string REORG = mo_head.REORG; //负债ＢＯＭ

                //判断上线标识
                if (DWERK == "9001" || DWERK == "9006")
                    onlineLoge = "0";
                else if (DWERK == "9004")
                {
                    // The full flag rule: plants 9001 and 9006 always clear onlineLoge; plant 9004
                    // clears it only for dispatchers M01, M02, M03 and Y02; every other
                    // combination keeps "1". Example: DWERK 9004 with FEVOR M05 stays "1".
                    if (FEVOR == "M01" || FEVOR == "M02" || FEVOR == "M03" || FEVOR == "Y02")
                        onlineLoge = "0";
                }

                // The business code chosen here is stored in MO_HEAD.[Type] and tagged onto most
                // sync-error rows. It also decides, after a successful batch, whether pickup
                // demand is pushed.
                string sAPBus = "";//生产订单对应的事业部
                // Plant 9999 gets "JJ" without a lookup, and an empty or null plant ends the sync.
                // Every other plant is resolved through SAP_WorkCenter by plant and header
                // dispatcher.
                if (DWERK == "9999")
                    sAPBus = "JJ";
                else if (DWERK == "" || DWERK == null)
                {
                    // An empty plant is a hard stop. The method returns before any header, route
                    // or BOM statement is queued.
                    OFLAG = "E";
                    MESSG = "生产工厂不可为空！";
                    LogHelper.WriteLog("SysMoOrder", "订单号：" + strAUFNR + ",工作中心不可为空！");
                    #region 同步异常信息
                    // This error row runs on its own through ExecuteSql, outside any batch, and
                    // the method returns right after it. Older MO_SyncError rows for the order
                    // stay in place, unlike on the other error paths.
                    str3 = "INSERT INTO MO_SyncError(GUID,[type],Identification,ErrowText,CreateUser,CreateDate,cCmpCode,MoCode,cInvCode)" +
                   "                    VALUES (NEWID(),'获取生产订单','同步异常','工作中心为空!','系统同步',getdate(),'EIPAS'," + sqlHelper.Param(strAUFNR) + "," + sqlHelper.Param(MATNR) + ")";
                    #endregion
                    str6 = sqlHelper.ExecuteSql(str3);
                    return;
                }
                else
                {
                    // GetFiedValue supplies BusinessCode from the SAP_WorkCenter row matching
                    // plant and header dispatcher. When no row matches, the result is empty or
                    // null and is handled just below.
                    string getMatBus = "SELECT BusinessCode FROM SAP_WorkCenter AS bot with(nolock) WHERE bot.SAPWERK=" + sqlHelper.Param(DWERK) + " AND bot.DispatcherUser=" + sqlHelper.Param(FEVOR);
                    sAPBus = sqlHelper.GetFiedValue(getMatBus, "BusinessCode");
                }

                //如果事业部属性为空的话应该保存并且提示
                if (sAPBus == "" || sAPBus == null)
                {
                    // A missing business code does not stop the sync. The error is queued and
                    // processing continues, so later checks can add more numbered errors, and the
                    // queued list decides the outcome at the end.
                    LogHelper.WriteLog("SysMoOrder", "生产工厂:" + DWERK + ",调度员：" + FEVOR + ",订单号：" + strAUFNR + "。未找到事业部类别！");
                    #region 同步异常信息
                    str3 = "INSERT INTO MO_SyncError(GUID,[type],Identification,ErrowText,CreateUser,CreateDate,cCmpCode,MoCode,cInvCode)" +
                   "                    VALUES (NEWID(),'获取生产订单','同步异常','生产工厂' + " + sqlHelper.Param(DWERK) + " + ',调度员：' + " + sqlHelper.Param(FEVOR) + " + '未找到事业部类别！','系统同步',getdate(),'EIPAS'," + sqlHelper.Param(strAUFNR) + "," + sqlHelper.Param(MATNR) + ")";
                    #endregion
                    listExceptionError.Add(str3);
                    errorText = errorText + (++errorNo) + "、处理生产订单明细表时发生异常，生产订单号：" + strAUFNR + "。未找到事业部类型";
                }

                // The header material must exist in the master data for the production plant
                // DWERK. Unlike the queued checks, this is a hard stop that executes its own small
                // batch at once and returns.
                string getMatDae = "SELECT 1 FROM Material_Maindata AS mm WHERE mm.MaterialCode=" + sqlHelper.Param(MATNR) + " AND mm.Plant=" + sqlHelper.Param(DWERK);

                DataRow matRow = sqlHelper.GetDataRow(getMatDae, "Material_Maindata");//判断物料主数据是否存在订单头物料
                if (matRow == null)
                {
                    OFLAG = "E";
                    MESSG = "表头的物料号：" + MATNR + ",工厂：" + DWERK + ",不存在在物料主数据中！";
                    LogHelper.WriteLog("SysMoOrder", "物料号：" + MATNR + ",工厂：" + DWERK + ",不存在在物料主数据中！");

                    // The cleanup keeps the usual order: stamp T_OrderAbnormity while sync errors
                    // still exist, then delete them, then insert the new error row carrying the
                    // business code.
                    str6 = "UPDATE T_OrderAbnormity SET EndDate =GETDATE() WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND EXISTS (SELECT AutoID FROM MO_SyncError WHERE MoCode=" + sqlHelper.Param(strAUFNR) + ")";
                    listExceptionError.Add(str6);
                    str6 = "DELETE FROM MO_SyncError WHERE MoCode=" + sqlHelper.Param(strAUFNR);
                    listExceptionError.Add(str6);
                    #region 同步异常信息
                    str3 = "INSERT INTO MO_SyncError(GUID,[type],Identification,ErrowText,CreateUser,CreateDate,cCmpCode,MoCode,cInvCode,BusinessType)" +
                    "                    VALUES (NEWID(),'获取生产订单','同步异常','物料号：' + " + sqlHelper.Param(MATNR) + " + ',工厂：' + " + sqlHelper.Param(DWERK) + " + ',不存在在物料主数据中!','系统同步',getdate(),'EIPAS'," + sqlHelper.Param(strAUFNR) + "," + sqlHelper.Param(MATNR) + "," + sqlHelper.Param(sAPBus) + ")";
                    #endregion
                    listExceptionError.Add(str3);
                    // Runs listExceptionError in list order, which includes any error queued
                    // earlier for a missing business code. Nothing in the main list is executed.
                    str6 = sqlHelper.ExecComplexSQL(listExceptionError, true);
                    return;
                }

                // hasMo decides between updating the stored order and inserting a new one. Its
                // GUID is reused as HEADGUID for any route row inserted during the update.
                str3 = "SELECT TOP 1 GUID FROM MO_HEAD AS mh with(nolock) WHERE mh.MoCode=" + sqlHelper.Param(strAUFNR);
                DataTable hasMo = sqlHelper.GetDataTable(str3);
                if (hasMo.Rows.Count > 0)
                {
                    str5 = "UPDATE MO_HEAD";
                    // The SET clause covers every header field read above, plus the business code,
                    // onlineLoge and a fresh ModifyDate. The existing GUID and create fields are
                    // left as they are.
                    str4 += " SET [STATUS] =" + sqlHelper.Param(strDNREL) + ",DWERK = " + sqlHelper.Param(DWERK) + ",PWERK =" + sqlHelper.Param(PWERK) + ", PLMoCode = " + sqlHelper.Param(PLNUM) + ", MoType = " + sqlHelper.Param(AUART) + ",[Type]=" + sqlHelper.Param(sAPBus) + ",onlineLoge=" + sqlHelper.Param(onlineLoge) + ",GoDownDate = " + sqlHelper.Param(FTRMI) + ",";
                    str4 += " cInvCode = " + sqlHelper.Param(MATNR) + ",Qty = " + sqlHelper.Param(PSMNG) + ",  StartDate = " + sqlHelper.Param(GSTRP) + ",";
                    str4 += "  EndDate = " + sqlHelper.Param(GLTRP) + ", MrpConUser = " + sqlHelper.Param(DISPO) + ",  DispatcherUser = " + sqlHelper.Param(FEVOR) + ", InWhCode = " + sqlHelper.Param(LGORT) + ",  SoCode = " + sqlHelper.Param(KDAUF) + ",RespGroup=" + sqlHelper.Param(REORG) + ",";
                    str4 += " SoSortSeq = " + sqlHelper.Param(KDPOS) + ", CusName = " + sqlHelper.Param(NAME1) + ",InOverLogo=" + sqlHelper.Param(ELIKZ) + ", BatchNo = " + sqlHelper.Param(CY_SEQNR) + ", Material =" + sqlHelper.Param(PAITY) + ", ModifyDate =  GETDATE()";
                    // Joins the UPDATE keyword, the assembled SET clause and the WHERE on the
                    // order number into one statement.
                    str6 = str5 + str4 + "WHERE MoCode=" + sqlHelper.Param(strAUFNR);
                    list.Add(str6);
                    //更新相应工单基本信息
                    str3 = " UPDATE MO_WorkOrder SET StartDate=" + sqlHelper.Param(GSTRP) + ",DueDate = " + sqlHelper.Param(GLTRP) + ", Qty = " + sqlHelper.Param(PSMNG) + " WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " ";
                    // Every work order of the order, in any state, takes the header's start date,
                    // due date and quantity.
                    list.Add(str3);
                    //更新订单物料信息
                    str3 = "UPDATE MO_HEAD SET cInvName = mm.MaterialName,cUnit = mm.Unit,[Weight] = mm.NetWeight FROM MO_HEAD AS mh" +
                              " INNER JOIN Material_Maindata AS mm ON mh.cInvCode=mm.MaterialCode AND MH.PWERK=MM.Plant" +
                              " WHERE mm.MaterialCode=" + sqlHelper.Param(MATNR) + " AND mh.MoCode=" + sqlHelper.Param(strAUFNR);
                    // Material name, unit and weight are copied from the master row matched on
                    // PWERK. The existence check above used DWERK instead. If PWERK has no master
                    // row for the material, this update changes nothing.
                    list.Add(str3);

                    //当订单修改的时候顺带着生产分析表信息
                    str3 = "UPDATE MO_OrderAnalyse SET MoType=" + sqlHelper.Param(AUART) + ",Qty=" + sqlHelper.Param(PSMNG) + ",StartDate=" + sqlHelper.Param(GSTRP) + ",DueDate=" + sqlHelper.Param(GLTRP) + ",DWERK=" +
                    sqlHelper.Param(DWERK) + ",PWERK=" + sqlHelper.Param(PWERK) + ",SoCode=" + sqlHelper.Param(KDAUF) + ",SoSortSeq=" + sqlHelper.Param(KDPOS) + " WHERE MoCode=" + sqlHelper.Param(strAUFNR);
                    // Keeps the analysis row in step with the header fields that can change: order
                    // type, quantity, dates, both plants and the customer order with its line.
                    list.Add(str3);

                    // Route handling, and the BOM handling nested inside it, run only when
                    // mo_route is not null. An empty array still runs both sections.
                    if (mo_route != null)
                    {
                        DataTable dtLink = new DataTable("DELETEROUTE");
                        DataColumn lColumn = dtLink.Columns.Add("RouteCode", typeof(string));
                        //订单未下达MES时，先清除不存在的工序
                        str3 = "SELECT  1  FROM MO_HEAD WITH (NOLOCK) WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " and MesState='0' ";
                        // Only while the header's MesState is '0' are operations missing from the
                        // incoming route removed outright. Otherwise stored operations absent from
                        // the input are kept.
                        DataRow stateInit = sqlHelper.GetDataRow(str3, "MO_ROUTE");
                        if (stateInit != null)
                        {
                            string str50 = "", str51 = "";
                            //先找出同步过来的所有生产订单工序
                            if (mo_route.Length > 0)
                            {
                                // Builds the NOT IN list from the incoming operation numbers:
                                // operations 0010 and 0020 give Param("0010") + "," +
                                // Param("0020"). An empty array yields '' instead, so the NOT IN
                                // then removes every row whose operation number is not empty.
                                for (int i = 0; i < mo_route.Length; i++)
                                {
                                    string VORNRCode = mo_route[i].VORNR;
                                    if (i == 0)
                                    {
                                        str50 = sqlHelper.Param(VORNRCode);
                                    }
                                    else
                                    {
                                        str50 = str50 + "," + sqlHelper.Param(VORNRCode);
                                    }
                                }
                            }
                            else
                            {
                                str50 = "''";
                            }

                            //删除不存在的工序及BOM
                            str51 = "DELETE FROM MO_WorkOrder_BOM WHERE MoCode=" + sqlHelper.Param(strAUFNR);
                            // The whole BOM of the order, and its work-order BOM, are deleted
                            // because the BOM loop below rebuilds them. Child rows go before their
                            // work orders and routes. These deletes are only queued, so the
                            // snapshots read later still show the old rows.
                            list.Add(str51);
                            str51 = "DELETE FROM MO_BOM WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " ";
                            list.Add(str51);
                            str51 = "DELETE FROM MO_WorkOrder WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OPSeq NOT IN (" + str50 + ")";
                            list.Add(str51);
                            str51 = "DELETE FROM MO_DemandPlan WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OPSeq NOT IN (" + str50 + ")";
                            list.Add(str51);
                            str51 = "DELETE FROM MO_ROUTE WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OpSeq NOT IN (" + str50 + ")";
                            list.Add(str51);
                        }
                        // Each incoming operation is handled by its control key. ZP01 operations
                        // are removed where allowed; all others are validated and then upserted
                        // into MO_ROUTE, with their work orders and demand plans refreshed.
                        for (int i = 0; i < mo_route.Length; i++)
                        {
                            string AUFNRCode = mo_route[i].AUFNR;
                            string VORNRCode = mo_route[i].VORNR;
                            string ARBPLCode = mo_route[i].ARBPL;
                            // ENAME gets the same flattening as the customer name, including "&"
                            // to a space. A null ENAME throws into the catch.
                            string ENAMECode = mo_route[i].ENAME.Replace("\n", "").Replace(" ", "").Replace("\t", "").Replace("\r", "").Replace("\"", "/").Replace("\\", "//").Replace(",", "，").Replace("<", "《").Replace(">", "》").Replace("'", "’").Replace("\"", "”").Replace("&", " ");
                            string DWERKCode = mo_route[i].DWERK;
                            string STEUSCode = mo_route[i].STEUS;

                            //如果是组的话
                            if (STEUSCode == "ZP01")
                            {
                                // ZP01 only acts on an operation already stored in MO_ROUTE. A
                                // ZP01 operation not stored yet gets no row at all in this branch.
                                string _sqlSelect = "SELECT * FROM MO_ROUTE AS mr WHERE mr.MoCode=" + sqlHelper.Param(strAUFNR) + " AND mr.OpSeq=" + sqlHelper.Param(VORNRCode);
                                DataRow moRow = sqlHelper.GetDataRow(_sqlSelect, "MO_ROUTE");

                                if (moRow != null)
                                {
                                    string str42 = "";
                                    // Whether the operation already has work orders decides
                                    // between a guarded removal and a plain removal of BOM and
                                    // route rows.
                                    str3 = "SELECT 1 FROM MO_WorkOrder AS mwo WITH (NOLOCK) WHERE mwo.MoCode=" + sqlHelper.Param(strAUFNR) + " AND mwo.OpSeq=" + sqlHelper.Param(VORNRCode);
                                    DataRow hasWorkOrder = sqlHelper.GetDataRow(str3, "MO_WorkOrder");

                                    #region 如果工单表不为空则判断工序是否锁定
                                    // With work orders present, the operation is removed only if
                                    // one of them is in state '-1', which the code describes as
                                    // not yet released. Its BOM, work order, demand plan and route
                                    // rows are then deleted in child-first order.
                                    if (hasWorkOrder != null)
                                    {
                                        str3 = "SELECT 1 FROM MO_WorkOrder AS mwo WITH (NOLOCK) WHERE mwo.MoCode=" + sqlHelper.Param(strAUFNR) + " AND mwo.OpSeq=" + sqlHelper.Param(VORNRCode) + " AND mwo.cState='-1' ";
                                        DataRow hasAvable = sqlHelper.GetDataRow(str3, "MO_ROUTE");
                                        if (hasAvable != null)//工单未下达可以删除
                                        {
                                            str42 = "";
                                            str42 = "DELETE FROM MO_WorkOrder_BOM WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OPSeq =" + sqlHelper.Param(VORNRCode);
                                            list.Add(str42);
                                            str42 = "DELETE FROM MO_BOM WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OPSeq=" + sqlHelper.Param(VORNRCode);
                                            list.Add(str42);
                                            str42 = "DELETE FROM MO_WorkOrder WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OPSeq=" + sqlHelper.Param(VORNRCode) + " ";
                                            list.Add(str42);
                                            str42 = "DELETE FROM MO_DemandPlan WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OPSeq=" + sqlHelper.Param(VORNRCode);
                                            list.Add(str42);
                                            str42 = "DELETE FROM MO_ROUTE WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OpSeq =" + sqlHelper.Param(VORNRCode);
                                            list.Add(str42);
                                        }
                                        else
                                        {
                                            //工单已下达则记录同步异常
                                            #region 同步异常信息
                                            //插入同步异常表
                                            str3 = "INSERT INTO MO_SyncError(GUID,[type],OpSeq,BusinessType,Identification,ErrowText,CreateUser,CreateDate,cCmpCode,MoCode,cInvCode)" +
                                           "VALUES (NEWID(),'获取生产订单'," + sqlHelper.Param(VORNRCode) + "," + sqlHelper.Param(sAPBus) + ",'同步异常','检测到mes工单已锁定，不能将控制码修改为ZP01','系统同步',getdate(),'EIPAS'," + sqlHelper.Param(strAUFNR) + "," + sqlHelper.Param(MATNR) + ")";
                                            #endregion
                                            // Otherwise the work order blocks the change and a
                                            // sync error is queued. That error later keeps the
                                            // whole main list from running.
                                            listExceptionError.Add(str3);
                                            errorText = errorText + (++errorNo) + "、设备型号为空，且检测到MES工作中心中不存在SAP工作中心:" + ARBPLCode + "。";

                                            LogHelper.WriteLog("SysMoOrder", "订单号：" + strAUFNR + "工序行号：" + VORNRCode + ",检测到mes工单已锁定，不能将控制码修改为ZP01");
                                        }
                                    }
                                    else
                                    {
                                        //处理删掉标准工序的情况
                                        str42 = "";
                                        // Without any work order, only the operation's BOM and
                                        // route rows need removing; there are no work-order or
                                        // demand-plan rows for it.
                                        str42 = "DELETE FROM MO_BOM WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OPSeq=" + sqlHelper.Param(VORNRCode);
                                        list.Add(str42);
                                        str42 = "DELETE FROM MO_ROUTE WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OpSeq =" + sqlHelper.Param(VORNRCode);
                                        list.Add(str42);
                                    }
                                    #endregion
                                }
                            }
                            //普通工序
                            else
                            {
                                //标准工序码
                                string SAPWcenterCode = mo_route[i].KTSCH;
                                //工序描述
                                string OPNAMECode = mo_route[i].LTXA1;
                                //工序长描述
                                string OpTextCode = mo_route[i].LTEXT.Replace("\n", "").Replace(" ", "").Replace("\t", "").Replace("\r", "").Replace("\"", "/").Replace("\\", "//").Replace(",", "，").Replace("<", "《").Replace(">", "》").Replace("'", "’").Replace("\"", "”");
                                //工艺类型( 取范围值 )：
                                string LinkTypeCode = (mo_route[i].TMODE == null || mo_route[i].TMODE == "") ? "FS" : mo_route[i].TMODE;
                                //工序定额工时
                                string SingleHours_MCode = (mo_route[i].VGW02 == null || mo_route[i].VGW02 == "") ? "0" : mo_route[i].VGW02;
                                //工序链接工时
                                string LinkHours_MCode = (mo_route[i].VGW01 == null || mo_route[i].VGW01 == "") ? "0" : mo_route[i].VGW01;
                                //工时计量单位代码
                                string OutSourceUnitCode = mo_route[i].MEINH;
                                //基本数量（分母）
                                string BaseQtyDCode = (mo_route[i].UMREZ == null || mo_route[i].UMREZ == "") ? "0" : mo_route[i].UMREZ;
                                //基本数量（分子 ）
                                string BaseQtyNCode = (mo_route[i].UMREN == null || mo_route[i].UMREN == "") ? "0" : mo_route[i].UMREN;
                                //工序产量
                                string OpQtyCode = (mo_route[i].MGVRG == null || mo_route[i].MGVRG == "") ? "0" : mo_route[i].MGVRG;
                                //工序单次检验数量
                                string RepQtyCode = (mo_route[i].LMNGA == null || mo_route[i].LMNGA == "") ? "0" : mo_route[i].LMNGA;
                                //报废数量
                                string ScrapQtyCode = (mo_route[i].XMNGA == null || mo_route[i].XMNGA == "") ? "0" : mo_route[i].XMNGA;
                                //返工数量
                                string ReworkQtyCode = (mo_route[i].RMNGA == null || mo_route[i].RMNGA == "") ? "0" : mo_route[i].RMNGA;
                                //额定产能定额
                                string OriginalQuotaCode = (mo_route[i].USR00 == null || mo_route[i].USR00 == "") ? "0" : mo_route[i].USR00;
                                //返工产能定额
                                string ReworkQuotaCode = (mo_route[i].USR01 == null || mo_route[i].USR01 == "") ? "0" : mo_route[i].USR01;
                                //人员组
                                string RespGroup = mo_route[i].USR02;
                                // Besides the defaults above, where an empty LinkType becomes "FS"
                                // and empty numbers "0", note the quantity mapping. BaseQtyDCode
                                // (UMREZ) is written to column BaseQtyN and BaseQtyNCode (UMREN)
                                // to BaseQtyD, in both the update and the insert. Keep them
                                // aligned if either side changes.
                                string RejectCode = mo_route[i].USR03;
                                // Empty preparation hours default to "0", like the other numeric
                                // route fields.
                                string PrepareHours_MCode = (mo_route[i].VGW00 == null || mo_route[i].VGW00 == "") ? "0" : mo_route[i].VGW00;
                                // LOEKZ "X" marks the operation as deleted. The value may also be
                                // forced to "X" below when BD_WorkCenter has no row for the work
                                // center.
                                string DelLogoCode = mo_route[i].LOEKZ;


                                //工序被注销
                                if (DelLogoCode == "X")
                                {
                                    //工单未下达则删除相关数据，否则记录日志
                                    str3 = "SELECT 1 FROM MO_WorkOrder AS mwo WITH (NOLOCK) WHERE mwo.MoCode=" + sqlHelper.Param(strAUFNR) + " AND mwo.OpSeq=" + sqlHelper.Param(VORNRCode) + " AND mwo.cState='-1'";
                                    // A deleted operation removes its work-order BOM, work order
                                    // and demand plan only if a work order in state '-1' exists.
                                    // Its MO_ROUTE row is kept and is updated further down with
                                    // DelLogo "X".
                                    DataRow hasAvable = sqlHelper.GetDataRow(str3, "MO_ROUTE");
                                    if (hasAvable != null)
                                    {
                                        string str42 = "";
                                        str42 = "DELETE FROM MO_WorkOrder_BOM WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OPSeq =" + sqlHelper.Param(VORNRCode);
                                        list.Add(str42);
                                        str42 = "DELETE FROM MO_WorkOrder WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OPSeq=" + sqlHelper.Param(VORNRCode);
                                        list.Add(str42);
                                        str42 = "DELETE FROM MO_DemandPlan WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OPSeq=" + sqlHelper.Param(VORNRCode);
                                        list.Add(str42);
                                    }
                                    else
                                    {
                                        // When no such work order exists the deletion is only
                                        // logged. Nothing is blocked and no sync error is queued.
                                        LogHelper.WriteLog("DelLogoLoge", "MoCode:" + strAUFNR + "OPSeq:" + VORNRCode + "DelLogo:" + DelLogoCode);
                                    }

                                    // The abnormity stamp is scoped to the whole order, while the
                                    // delete that follows removes only this operation's sync
                                    // errors.
                                    str6 = "UPDATE T_OrderAbnormity SET EndDate =GETDATE() WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND EXISTS  (SELECT AutoID FROM MO_SyncError WHERE MoCode=" + sqlHelper.Param(strAUFNR) + ")";
                                    list.Add(str6);
                                    str6 = "DELETE FROM MO_SyncError WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OpSeq=" + sqlHelper.Param(VORNRCode);
                                    list.Add(str6);

                                    // Records the deleted operation number in the in-memory table
                                    // built for this branch.
                                    DataRow newDr = dtLink.NewRow();
                                    newDr["RouteCode"] = VORNRCode;
                                    dtLink.Rows.Add(newDr);
                                }

                                //委外供应商
                                string SRMCode = mo_route[i].LIFNR;
                                // A null supplier name becomes an empty string. The supplier code
                                // and the two purchase-request fields are passed through as given.
                                string SRMName = mo_route[i].NAME1 ?? "";
                                //CO11N采购申请号
                                string PuRequestCode = mo_route[i].BANFN;
                                //CO11N采购申请行号
                                string PuReauestOpSeq = mo_route[i].BNFPO;


                                string MoCodeOpSeq = "";

                                // The prefix follows onlineLoge: order 100 with operation 0010
                                // gives PL1000010 or MO1000010. An existing MO_ROUTE row keeps its
                                // stored MoCodeOpSeq, because the update below does not set that
                                // column.
                                if (onlineLoge == "1")
                                {
                                    MoCodeOpSeq = "PL" + AUFNRCode + VORNRCode;
                                }
                                else
                                {
                                    MoCodeOpSeq = "MO" + AUFNRCode + VORNRCode;
                                }

                                // When the operation description equals the fixed
                                // default-operation text, the standard operation code is replaced
                                // by a fixed short code before it is stored.
                                if (OPNAMECode == "配作订单默认工序")
                                {
                                    SAPWcenterCode = "默序";
                                }


                                string Dispatcher = "";
                                string cDefine1 = "";


                                // Work-center checks and the dispatcher lookup run only for
                                // operations not flagged as deleted. PP02 operations skip the
                                // work-center checks but still need a dispatcher.
                                if (DelLogoCode != "X")
                                {
                                    if (STEUSCode != "PP02")
                                    {
                                        // With no equipment model, the business code comes from
                                        // SAP_WorkCenter matched by work-center code alone,
                                        // without the plant.
                                        if (ENAMECode == "" || ENAMECode == null)//设备型号为空时从工作中心获得事业部
                                        {
                                            string getMatBus1 = "SELECT BusinessCode  FROM SAP_WorkCenter AS bwc with(nolock) WHERE  bwc.SAPWcCode=" + sqlHelper.Param(ARBPLCode);
                                            string sBusyCode = sqlHelper.GetFiedValue(getMatBus1, "BusinessCode");
                                            // A work center unknown to SAP_WorkCenter queues an
                                            // error, and the operation is still upserted into the
                                            // text of the batch.
                                            if (sBusyCode == null || sBusyCode == "")
                                            {
                                                #region 同步异常信息
                                                //插入同步异常表
                                                str3 = "INSERT INTO MO_SyncError(GUID,[type],OpSeq,BusinessType,Identification,ErrowText,CreateUser,CreateDate,cCmpCode,MoCode,cInvCode)" +
                                               "                    VALUES (NEWID(),'获取生产订单'," + sqlHelper.Param(VORNRCode) + "," + sqlHelper.Param(sAPBus) + ",'同步异常','设备型号为空，且检测到MES工作中心中不存在SAP工作中心:' + " + sqlHelper.Param(ARBPLCode) + " + '！。','系统同步',getdate(),'EIPAS'," + sqlHelper.Param(strAUFNR) + "," + sqlHelper.Param(MATNR) + ")";
                                                #endregion
                                                listExceptionError.Add(str3);
                                                errorText = errorText + (++errorNo) + "、设备型号为空，且检测到MES工作中心中不存在SAP工作中心:" + ARBPLCode + "。";

                                                LogHelper.WriteLog("SysMoOrder", "订单号：" + strAUFNR + ",工序行号:" + VORNRCode + ",设备型号为空，且检测到MES工作中心中不存在SAP工作中心:" + ARBPLCode + "！");
                                            }
                                            else
                                            {
                                                // Only JJ and JB business codes are checked further,
                                                // and work centers MJ07, YJ11, YJ13 and MJ21 are
                                                // exempt. The exemption compares in upper case, so
                                                // mj07 is exempt too. Any other business code passes
                                                // without checks.
                                                if (sBusyCode == "JJ" || sBusyCode == "JB")
                                                {
                                                    //以下工作中心不检测
                                                    if (ARBPLCode.ToUpper() == "MJ07" || ARBPLCode.ToUpper() == "YJ11" || ARBPLCode.ToUpper() == "YJ13" || ARBPLCode.ToUpper() == "MJ21")
                                                    {

                                                    }
                                                    else
                                                    {
                                                        // The work center's presence in BD_WorkCenter
                                                        // decides whether the operation stays active in this
                                                        // system.
                                                        string _sqlBD_WorkCenter = "SELECT 1 FROM BD_WorkCenter AS bwc WITH (NOLOCK) WHERE bwc.SAPWcCode=" + sqlHelper.Param(ARBPLCode);
                                                        DataRow hasBd_WorkCenter = sqlHelper.GetDataRow(_sqlBD_WorkCenter, "BD_WorkCenter");
                                                        // A work center with no BD_WorkCenter row is not an
                                                        // error: the operation is forced to DelLogo "X" and
                                                        // marked in cDefine1. Its work-order BOM and work
                                                        // orders are deleted if any of its work orders has
                                                        // cState below zero. The dispatcher lookup still
                                                        // runs, since the outer condition was already
                                                        // evaluated.
                                                        if (hasBd_WorkCenter == null)
                                                        {
                                                            DelLogoCode = "X";
                                                            cDefine1 = "修改成不在本期上线范围工作中心";

                                                            str3 = " IF EXISTS (SELECT  1 FROM MO_WorkOrder WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OpSeq=" + sqlHelper.Param(VORNRCode) + " AND cState < 0 )" +
                                                                    " BEGIN " +
                                                                    "   DELETE FROM MO_WorkOrder_BOM WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OPSeq =" + sqlHelper.Param(VORNRCode) +
                                                                    "   DELETE FROM MO_WorkOrder WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OpSeq=" + sqlHelper.Param(VORNRCode) +
                                                                    " END";
                                                            list.Add(str3);
                                                        }
                                                        else
                                                        {
                                                            // For a known work center, CheckWorkOrderState
                                                            // decides. Only a result of "F" queues an error; any
                                                            // other value lets the operation through.
                                                            string str60 = CheckWorkOrderState(strAUFNR, VORNRCode);
                                                            if (str60 == "F")
                                                            {
                                                                #region 同步异常信息
                                                                //插入同步异常表
                                                                str3 = "INSERT INTO MO_SyncError(GUID,[type],OpSeq,BusinessType,Identification,ErrowText,CreateUser,CreateDate,cCmpCode,MoCode,cInvCode)" +
                                                               "                              VALUES (NEWID(),'获取生产订单'," + sqlHelper.Param(VORNRCode) + "," + sqlHelper.Param(sAPBus) + ",'同步异常','MES工作中心中不存在工作中心:' + " + sqlHelper.Param(ARBPLCode) + " + ',设备型号：' + " + sqlHelper.Param(ENAMECode) + " + '的数据','系统同步',getdate(),'EIPAS'," + sqlHelper.Param(strAUFNR) + "," + sqlHelper.Param(MATNR) + ")";
                                                                #endregion
                                                                listExceptionError.Add(str3);
                                                                errorText = errorText + (++errorNo) + "、MES工作中心中不存在工作中心:" + ARBPLCode + ",设备型号：" + ENAMECode + "的数据";

                                                                LogHelper.WriteLog("SysMoOrder", "订单号：" + strAUFNR + ",MES工作中心中不存在工作中心:" + ARBPLCode + ",设备型号：" + ENAMECode + "的数据!");
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else//设备型号不为空
                                        {
                                            // With an equipment model, only work centers whose
                                            // business code is JJ or JB are checked. Any other
                                            // work center passes untouched.
                                            string getMatBus = "SELECT BusinessCode FROM SAP_WorkCenter AS swc WITH(NOLOCK) WHERE swc.SAPWcCode=" + sqlHelper.Param(ARBPLCode) + " AND swc.BusinessCode in ('JJ','JB')";
                                            DataRow getMatBusRow = sqlHelper.GetDataRow(getMatBus, "SAP_WorkCenter");
                                            if (getMatBusRow != null)//MES工作中心中存在工作中心再检测设备型号
                                            {
                                                // The same BD_WorkCenter presence test as in the
                                                // empty-model case decides whether the operation
                                                // stays active.
                                                string _sqlBD_WorkCenter = "SELECT 1 FROM BD_WorkCenter AS bwc WITH (NOLOCK) WHERE bwc.SAPWcCode=" + sqlHelper.Param(ARBPLCode);
                                                DataRow hasBd_WorkCenter = sqlHelper.GetDataRow(_sqlBD_WorkCenter, "BD_WorkCenter");
                                                // Handled like the empty-model case: DelLogo is
                                                // forced to "X", cDefine1 is marked, and unreleased
                                                // work orders are removed conditionally when the
                                                // batch runs.
                                                if (hasBd_WorkCenter == null)//MES中工作中心存在，但是还不被本期采集使用
                                                {
                                                    DelLogoCode = "X";
                                                    cDefine1 = "修改成不在本期上线范围工作中心";
                                                    str3 = " IF EXISTS (SELECT  1 FROM MO_WorkOrder WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OpSeq=" + sqlHelper.Param(VORNRCode) + " AND cState < 0 )" +
                                                                     " BEGIN " +
                                                                     "   DELETE FROM MO_WorkOrder_BOM WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OPSeq =" + sqlHelper.Param(VORNRCode) +
                                                                     "   DELETE FROM MO_WorkOrder WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OpSeq=" + sqlHelper.Param(VORNRCode) +
                                                                     " END";
                                                    list.Add(str3);
                                                }
                                                else//本期使用的工作中心不存在本期设备型号
                                                {
                                                    // The model must match BD_WorkCenter.SAPMachineCode
                                                    // for this work center. ISNULL turns a null machine
                                                    // code into an empty string, which cannot match here
                                                    // because ENAMECode is never empty in this branch.
                                                    str3 = "SELECT 1 FROM BD_WorkCenter AS bwc WITH (NOLOCK) WHERE bwc.SAPWcCode=" + sqlHelper.Param(ARBPLCode) + " AND  ISNULL(bwc.SAPMachineCode,'')=" + sqlHelper.Param(ENAMECode);
                                                    DataRow hasBd_WorkCenteInfo = sqlHelper.GetDataRow(str3, "SAP_WorkCenter");
                                                    if (hasBd_WorkCenteInfo == null)
                                                    {
                                                        // A model mismatch queues an error only when
                                                        // CheckWorkOrderState returns "F"; otherwise the
                                                        // operation goes through with its model as sent.
                                                        string str59 = CheckWorkOrderState(strAUFNR, VORNRCode);
                                                        if (str59 == "F")
                                                        {
                                                            #region 同步异常信息
                                                            //插入同步异常表
                                                            str3 = "INSERT INTO MO_SyncError(GUID,[type],OpSeq,BusinessType,Identification,ErrowText,CreateUser,CreateDate,cCmpCode,MoCode,cInvCode)" +
                                                           "                                VALUES (NEWID(),'获取生产订单'," + sqlHelper.Param(VORNRCode) + "," + sqlHelper.Param(sAPBus) + ",'同步异常','MES工作中心中不存在工作中心:' + " + sqlHelper.Param(ARBPLCode) + " + ',设备型号：' + " + sqlHelper.Param(ENAMECode) + " + '的数据','系统同步',getdate(),'EIPAS'," + sqlHelper.Param(strAUFNR) + "," + sqlHelper.Param(MATNR) + ")";
                                                            #endregion
                                                            listExceptionError.Add(str3);
                                                            errorText = errorText + (++errorNo) + "、MES工作中心中不存在工作中心:" + ARBPLCode + ",设备型号：" + ENAMECode + "的数据";
                                                            LogHelper.WriteLog("SysMoOrder", "订单号：" + strAUFNR + ",MES工作中心中不存在工作中心:" + ARBPLCode + ",设备型号：" + ENAMECode + "的数据!");
                                                        }

                                                    }
                                                }
                                            }
                                        }
                                    }

                                    //获取调度员
                                    if (STEUSCode == "PP02")
                                    {
                                        // PP02 operations take the header dispatcher FEVOR. All
                                        // others are looked up by work center and the operation's
                                        // own plant.
                                        Dispatcher = FEVOR;
                                    }
                                    else
                                    {
                                        // Matching on DWERKCode from the route line means the same
                                        // work center can resolve to different dispatchers in
                                        // different plants.
                                        string dispatcherSql = "SELECT DispatcherUser FROM SAP_WorkCenter AS swc  with(nolock) WHERE SAPWcCode=" + sqlHelper.Param(ARBPLCode) + " AND SAPWERK=" + sqlHelper.Param(DWERKCode);
                                        Dispatcher = sqlHelper.GetFiedValue(dispatcherSql, "DispatcherUser");
                                    }
                                    // A missing dispatcher is logged and queued as an error. The
                                    // empty value still goes into the route text built below, but
                                    // the batch holding that text will not run.
                                    if (Dispatcher == "" || Dispatcher == null)//没有维护调度员
                                    {
                                        LogHelper.WriteLog("SysRoute", "SAP工作中心：" + ARBPLCode + ",生产工厂：" + DWERKCode + ",订单号：'" + AUFNRCode + "',工序号：'" + VORNRCode + "'未找到调度员！");

                                        #region 同步异常信息
                                        //插入同步异常表
                                        str3 = "INSERT INTO MO_SyncError(GUID,[type],OpSeq,BusinessType,Identification,ErrowText,CreateUser,CreateDate,cCmpCode,MoCode,cInvCode)" +
                                       "VALUES (NEWID(),'获取订单工艺表'," + sqlHelper.Param(VORNRCode) + "," + sqlHelper.Param(sAPBus) + ",'同步异常','SAP工作中心' + " + sqlHelper.Param(ARBPLCode) + " + ',生产工厂：' + " + sqlHelper.Param(DWERKCode) + " + '未找到调度员！','系统同步',getdate(),'EIPAS'," + sqlHelper.Param(AUFNRCode) + "," + sqlHelper.Param(MATNR) + ")";
                                        #endregion
                                        listExceptionError.Add(str3);
                                        errorText = errorText + (++errorNo) + "、处理工艺表时发生异常，生产订单号:" + AUFNRCode + ",工序号：" + VORNRCode + "。未找到调度员！";

                                    }
                                }
                                // Upserts the route row in one statement: IF EXISTS picks UPDATE
                                // or INSERT when the batch runs. The existence test uses the
                                // route's own AUFNR, while the UPDATE filters on the header order
                                // number, so both must agree for the update to hit.
                                string str41 = "IF EXISTS (SELECT TOP 1   GUID FROM MO_ROUTE WITH (NOLOCK) WHERE MoCode=" + sqlHelper.Param(AUFNRCode) + " AND OpSeq=" + sqlHelper.Param(VORNRCode) + " )";
                                str3 = str41;
                                // The SET list mirrors the INSERT columns below except
                                // MoCodeOpSeq, HEADGUID and the create fields, which keep the
                                // values first written.
                                str3 += "UPDATE MO_ROUTE SET  SAPWcenter =" + sqlHelper.Param(ARBPLCode) + " , SAPMacType = " + sqlHelper.Param(ENAMECode) + ", OpWERK =" + sqlHelper.Param(DWERKCode) + ",ConCode = " + sqlHelper.Param(STEUSCode) + ",";
                                str3 += " OpCode =" + sqlHelper.Param(SAPWcenterCode) + " ,OpName =" + sqlHelper.Param(OPNAMECode) + " ,OpText =" + sqlHelper.Param(OpTextCode) + ",LinkType = " + sqlHelper.Param(LinkTypeCode) + ",SingleHours_m = " + sqlHelper.Param(SingleHours_MCode) + " ,LinkHours_m =" + sqlHelper.Param(LinkHours_MCode) + ",OutSourceUnit =" + sqlHelper.Param(OutSourceUnitCode) + " ,";
                                str3 += " BaseQtyN =" + sqlHelper.Param(BaseQtyDCode) + " ,BaseQtyD =" + sqlHelper.Param(BaseQtyNCode) + " ,OpQty =" + sqlHelper.Param(OpQtyCode) + " ,RepQty =" + sqlHelper.Param(RepQtyCode) + " ,OriginalQuota =" + sqlHelper.Param(OriginalQuotaCode) + ", DispatcherUser = " + sqlHelper.Param(Dispatcher) + ",ModifyUser ='系统修改' ,ModifyDate =GETDATE(),";
                                str3 += "SRMCode=" + sqlHelper.Param(SRMCode) + ",SRMName=" + sqlHelper.Param(SRMName) + ",PuRequestCode=" + sqlHelper.Param(PuRequestCode) + ",PuReauestOpSeq=" + sqlHelper.Param(PuReauestOpSeq) + ",PrepareHours_m=" + sqlHelper.Param(PrepareHours_MCode) + ",cDefine1=" + sqlHelper.Param(cDefine1) + ", ";
                                str3 += " ScrapQty =" + sqlHelper.Param(ScrapQtyCode) + " , ReworkQty =" + sqlHelper.Param(ReworkQtyCode) + " , DelLogo =" + sqlHelper.Param(DelLogoCode) + ",RejectCode=" + sqlHelper.Param(RejectCode) + ",ReworkQuota=" + sqlHelper.Param(ReworkQuotaCode) + ",RespGroup=" + sqlHelper.Param(RespGroup) + " ";
                                str3 += "WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " and OpSeq=" + sqlHelper.Param(VORNRCode);

                                str3 += "   ELSE   ";
                                // The column list and the VALUES list are positional and built
                                // over several lines, so any added column needs its value at the
                                // same position. For example, BaseQtyN is the nineteenth column
                                // and takes BaseQtyDCode.
                                str3 += "INSERT INTO MO_ROUTE (GUID,HEADGUID,MoCodeOpSeq,MoCode,OpSeq,SAPWcenter,SAPMacType,OpWERK,ConCode,OpCode,OpName, OpText,LinkType,SingleHours_m,RespGroup,cDefine1,\t\r\n" +
                                                                   "LinkHours_m,\tOutSourceUnit, BaseQtyN,ReworkQuota,RejectCode,PrepareHours_m,BaseQtyD,OpQty,RepQty,OriginalQuota,DispatcherUser,ScrapQty,ReworkQty,DelLogo,CreateUser,CreateDate,cCmpCode,SRMCode,SRMName,PuRequestCode,PuReauestOpSeq )" +
                                                                    "VALUES (NEWID()," + sqlHelper.Param(hasMo.Rows[0]["GUID"].ToString()) + "," + sqlHelper.Param(MoCodeOpSeq) + "," + sqlHelper.Param(AUFNRCode) + "," + sqlHelper.Param(VORNRCode) + "," + sqlHelper.Param(ARBPLCode) + "," + sqlHelper.Param(ENAMECode) + ",";
                                str3 += sqlHelper.Param(DWERKCode) + "," + sqlHelper.Param(STEUSCode) + "," + sqlHelper.Param(SAPWcenterCode) + "," + sqlHelper.Param(OPNAMECode) + "," + sqlHelper.Param(OpTextCode) + ",";
                                str3 += sqlHelper.Param(LinkTypeCode) + "," + sqlHelper.Param(SingleHours_MCode) + "," + sqlHelper.Param(RespGroup) + "," + sqlHelper.Param(cDefine1) + ",";
                                str3 += sqlHelper.Param(LinkHours_MCode) + "," + sqlHelper.Param(OutSourceUnitCode) + "," + sqlHelper.Param(BaseQtyDCode) + "," + sqlHelper.Param(ReworkQuotaCode) + "," + sqlHelper.Param(RejectCode) + "," + sqlHelper.Param(PrepareHours_MCode) + ",";
                                str3 += sqlHelper.Param(BaseQtyNCode) + "," + sqlHelper.Param(OpQtyCode) + "," + sqlHelper.Param(RepQtyCode) + "," + sqlHelper.Param(OriginalQuotaCode) + "," + sqlHelper.Param(Dispatcher) + ",";
                                str3 += sqlHelper.Param(ScrapQtyCode) + "," + sqlHelper.Param(ReworkQtyCode) + "," + sqlHelper.Param(DelLogoCode) + ",'系统同步',getdate(),'EIPAS'," + sqlHelper.Param(SRMCode) + "," + sqlHelper.Param(SRMName) + "," + sqlHelper.Param(PuRequestCode) + "," + sqlHelper.Param(PuReauestOpSeq) + ")";
                                list.Add(str3);

                                //更新未下达工单的工序信息
                                str3 = " IF EXISTS (SELECT  1 FROM MO_WorkOrder WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OpSeq=" + sqlHelper.Param(VORNRCode) + " AND cState < 0 )" +
                                       " BEGIN " +
                                       "   UPDATE MO_WorkOrder SET cSAPWcCode=" + sqlHelper.Param(ARBPLCode) + ",Dispatcher = " + sqlHelper.Param(Dispatcher) +
                                       ", OpCode=" + sqlHelper.Param(SAPWcenterCode) + ",OpName=" + sqlHelper.Param(OPNAMECode) + ",ConCode=" + sqlHelper.Param(STEUSCode) + " WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OpSeq=" + sqlHelper.Param(VORNRCode) + " " +
                                       " END";
                                // Only work orders of this operation with cState below zero pick
                                // up the new work center, dispatcher, operation code, name and
                                // control key. Work orders in other states keep their values.
                                list.Add(str3);
                                //更新需求计划
                                str3 = "update MO_DemandPlan set OPCode=" + sqlHelper.Param(SAPWcenterCode) + ",OPName=" + sqlHelper.Param(OPNAMECode) + ",StartDate=" + sqlHelper.Param(GSTRP) + ",DueDate=" + sqlHelper.Param(GLTRP) + "," +
                                   "SAPWcenter=" + sqlHelper.Param(ARBPLCode) + ",SAPMacType=" + sqlHelper.Param(ENAMECode) + ",LinkType=" + sqlHelper.Param(LinkTypeCode) + "," +
                                   "DispatcherUser=" + sqlHelper.Param(Dispatcher) + ",ConCode=" + sqlHelper.Param(STEUSCode) + " where MoCode=" + sqlHelper.Param(strAUFNR) + " and OpSeq=" + sqlHelper.Param(VORNRCode);
                                // Demand-plan rows of the operation take the current operation
                                // data together with the header's start and due dates.
                                list.Add(str3);
                            }
                        }

                        // Six result sets are loaded once, before the loop, and filtered in memory
                        // for each BOM line with RowFilter. They show the database before this
                        // sync's queued statements, including the whole-BOM delete queued above.
                        // That is why the writes below rely on IF NOT EXISTS guards evaluated when
                        // the batch runs.
                        if (mo_bom != null)
                        {
                            // Work-order states per operation. They decide whether a new 531 line
                            // triggers BackSpecial.
                            str1 = "SELECT mwo.MoCode,mwo.OpSeq,mwo.cState FROM MO_WorkOrder mwo WHERE mwo.MoCode=" + sqlHelper.Param(strAUFNR);
                            DataTable routeStateTable = sqlHelper.GetDataTable(str1);
                            DataView routeState = routeStateTable.DefaultView;

                            str1 = "SELECT  MoCode,OpSeq,MoResCode,MoResSeq,cInvCodes,InvQty,MobileType,DelLogo,RecoilLogo FROM MO_BOM mb WITH(NOLOCK) WHERE mb.MoCode=" + sqlHelper.Param(strAUFNR);
                            DataTable Bomdt = sqlHelper.GetDataTable(str1, "Bomdt");
                            DataView bomView = Bomdt.DefaultView;

                            // Documents still referencing a reservation line: pick lists whose
                            // state is not 3 or 6, paint voucher lines, and pickback lines not
                            // flagged deleted. A hit blocks switching that line's RecoilLogo to
                            // "X".
                            str1 = @"
SELECT dp.DepotPickingCode,dpi.MoCode,dpi.MoResCode,dpi.MoResSeq,'领料单' AS PrintName  FROM DepotPickingItem dpi WITH(NOLOCK)
LEFT JOIN DepotPicking dp WITH(NOLOCK) ON dp.DepotPickingCode = dpi.DepotPickingCode AND dp.LogGroup = dpi.LogGroup
WHERE dp.DepotPickState NOT IN ('3','6') and dpi.MoCode=" + sqlHelper.Param(strAUFNR) + @"
UNION 
SELECT PaintCode AS DepotPickingCode,dpi.MoCode,dpi.MoResCode,dpi.MoResSeq,'油漆清单' AS PrintName  FROM T_PaintVoucherdtl dpi WITH(NOLOCK) WHERE dpi.MoCode=" + sqlHelper.Param(strAUFNR) + @"
UNION
SELECT pbi.PickBackCode as DepotPickingCode,pbi.PickMoCode AS MoCode,pbi.PickMoResCode AS MoResCode,pbi.PickMoResSeq AS MoResSeq,'一退一领' as PrintName  FROM PickBackItem pbi WHERE pbi.PickMoCode=" + sqlHelper.Param(strAUFNR) + " AND isnull(pbi.bDel,'')!='X'";
                            DataTable DepotPickingIdCodedt = sqlHelper.GetDataTable(str1, "Depotdt");
                            DataView DepotPickingIdCodedtView = DepotPickingIdCodedt.DefaultView;

                            // Lines with a non-zero quantity from the same three sources. A hit
                            // shows material already went out against the reservation line, and it
                            // also blocks the RecoilLogo switch.
                            str1 = @"
SELECT dpi.DepotPickingCode,dpi.MoCode,dpi.MoResCode,dpi.MoResSeq,'领料单' AS PrintName,isnull(Quantity,0) as Qty FROM DepotPickingItem dpi WITH(NOLOCK) WHERE  ISNULL(dpi.Quantity,0)!=0 AND  dpi.MoCode=" + sqlHelper.Param(strAUFNR) + @"
UNION 
SELECT PaintCode AS DepotPickingCode,dpi.MoCode,dpi.MoResCode,dpi.MoResSeq,'油漆清单' AS PrintName,isnull(FeedQty,0) as Qty FROM T_PaintVoucherdtl dpi WITH(NOLOCK) WHERE ISNULL(dpi.FeedQty,0)!=0 AND  dpi.MoCode=" + sqlHelper.Param(strAUFNR) + @"
UNION
SELECT pbi.PickBackCode as DepotPickingCode,pbi.PickMoCode AS MoCode,pbi.PickMoResCode AS MoResCode,pbi.PickMoResSeq AS MoResSeq,'一退一领' as PrintName,ISNULL(Qty,0) as Qty  FROM PickBackItem pbi WHERE pbi.PickMoCode=" + sqlHelper.Param(strAUFNR) + " AND isnull(pbi.bDel,'')!='X'";
                            DataTable DepotBeingdt = sqlHelper.GetDataTable(str1, "DepotBeingdt");
                            DataView DepotBeingdtView = DepotBeingdt.DefaultView;

                            // Cancel-inspection detail rows of the order. Their OKNum bounds how
                            // far a 531 line's quantity may be reduced.
                            str1 = "SELECT  OKNum,cid.MoResCode,cid.MoResSeq,cid.OpSeq,ci.SpecDispPsn FROM Cancelling_Inspection_Detail cid WITH(NOLOCK) LEFT JOIN Cancelling_Inspection ci ON ci.cInspecCode = cid.cInspecCode WHERE cid.MoCode=" + sqlHelper.Param(strAUFNR);
                            DataTable Cancelldt = sqlHelper.GetDataTable(str1, "Cancelldt");
                            DataView CancelldtView = Cancelldt.DefaultView;

                            str1 = "SELECT pbi.PickBackCode,Qty,pbi.BackMoCode AS MoCode,pbi.BackMoResCode AS MoResCode,pbi.BackMoResSeq AS MoResSeq FROM PickBackItem pbi WHERE pbi.BackMoCode=" + sqlHelper.Param(strAUFNR) + " AND ISNULL(pbi.bDel,'')!='X'";
                            DataTable PickBackdt = sqlHelper.GetDataTable(str1, "PickBackdt");
                            DataView PickBackdtView = PickBackdt.DefaultView;

                            // Each line is checked and turned into queued statements. A blocking
                            // problem returns at once with "E", and since nothing in list has run
                            // yet, none of this sync's changes are applied.
                            for (int j = 0; j < mo_bom.Length; j++)//逐行遍历订单bom表
                            {
                                string VORNRCode = mo_bom[j].VORNR;             //工序行号
                                string RSNUMCode = mo_bom[j].RSNUM;             //预留号
                                string RSPOSCode = mo_bom[j].RSPOS;             //预留行号
                                string MATNRCode = mo_bom[j].MATNR;             //物料号
                                string WERKSCode = mo_bom[j].WERKS;             //工厂
                                // An empty required or withdrawn quantity becomes "0" before it is
                                // written or compared.
                                string BDMNGCode = (mo_bom[j].BDMNG == null || mo_bom[j].BDMNG == "") ? "0" : mo_bom[j].BDMNG;             //需求数量
                                string ENMNGCode = (mo_bom[j].ENMNG == null || mo_bom[j].ENMNG == "") ? "0" : mo_bom[j].ENMNG;             //已经提取数量
                                string MEINSCode = mo_bom[j].MEINS;             //单位
                                string LGORTCode = mo_bom[j].LGORT;             //仓储地点
                                string DUMPSCode = mo_bom[j].DUMPS;             //物料用途
                                string SCHGTCode = mo_bom[j].SCHGT;             //批量物料
                                string RGEKZCode = mo_bom[j].RGEKZ;             //反冲标识
                                string BWARTCode = mo_bom[j].BWART;             //移动类型
                                string DelLogoCode = mo_bom[j].XLOEK;           //删除标识
                                string OutOverLogoCode = mo_bom[j].KZEAR;       //外转序标识
                                string SOBKZCode = mo_bom[j].SOBKZ;             //库存类型                            
                                string AUFSTCode = mo_bom[j].AUFST;
                                string AUFWGCode = mo_bom[j].AUFWG;
                                string BAUSTCode = mo_bom[j].BAUST;
                                string BAUWGCode = mo_bom[j].BAUWG;
                                string MoCodeOpSeq = "";

                                // Only lines not flagged deleted must have their material in the
                                // master data for their own plant WERKS.
                                if (DelLogoCode != "X")
                                {
                                    str1 = "SELECT 1 FROM Material_Maindata AS mm  with(nolock) WHERE mm.MaterialCode=" + sqlHelper.Param(MATNRCode) +
                                        " AND MM.Plant=" + sqlHelper.Param(WERKSCode);
                                    DataRow bomMatRow = sqlHelper.GetDataRow(str1, "Material_Maindata");
                                    if (bomMatRow == null)  //如果BOM明细的物料号有一个或者多个不存在，返回错误信息     
                                    {
                                        OFLAG = "E";
                                        MESSG = "BOM物料号：" + MATNRCode + "工厂：" + WERKSCode + "不存在在物料主数据中! 预留号" + RSNUMCode + "  预留行号" + RSPOSCode;
                                        // InsertSyn_Error records the problem. The return then
                                        // discards every statement queued so far, including the
                                        // header and route changes.
                                        InsertSyn_Error(strAUFNR, VORNRCode, MATNRCode, "", sAPBus, MESSG, "GetMoOrderDetail");
                                        return;
                                    }
                                }

                                // Same prefix rule as for the routes, but built from the header
                                // order number instead of the line's own.
                                if (onlineLoge == "1")
                                {
                                    MoCodeOpSeq = "PL" + strAUFNR + VORNRCode;
                                }
                                else
                                {
                                    MoCodeOpSeq = "MO" + strAUFNR + VORNRCode;
                                }


                                #region 处理反冲标识和领料单变更等业务

                                string state = string.Empty;
                                // Takes the state of the first work order found for the line's
                                // operation. state stays empty when the operation has no work
                                // order.
                                routeState.RowFilter = string.Format("OpSeq='{0}'", VORNRCode);
                                if (routeState.Count > 0)
                                {
                                    state = routeState[0]["cState"].ToString();
                                }

                                bool isExsient = false;
                                // A line counts as existing when the snapshot holds the same
                                // reservation number and line, whatever operation it sits on.
                                bomView.RowFilter = string.Format("MoResCode='{0}' and MoResSeq='{1}' ", RSNUMCode, RSPOSCode);
                                if (bomView.Count > 0)
                                {
                                    isExsient = true;
                                }

                                // Lines are split on movement type 531. The code's own labels call
                                // the other branch picking and the 531 branch returns.
                                if (BWARTCode != "531")//领料
                                {
                                    #region 反冲处理
                                    if (isExsient)//存在记录
                                    {

                                        // Only the first matching document code from each view is
                                        // kept, and it is used just for the error message.
                                        DepotPickingIdCodedtView.RowFilter = string.Format("MoResCode='{0}' and MoResSeq='{1}' ", RSNUMCode, RSPOSCode);
                                        string DepotPickingCode = string.Empty;
                                        if (DepotPickingIdCodedtView.Count > 0)
                                        {
                                            DepotPickingCode = DepotPickingIdCodedtView[0]["DepotPickingCode"].ToString();
                                        }
                                        DepotBeingdtView.RowFilter = string.Format("MoResCode='{0}' and MoResSeq='{1}' ", RSNUMCode, RSPOSCode);
                                        string PickingCode = string.Empty;
                                        if (DepotBeingdtView.Count > 0)
                                        {
                                            PickingCode = DepotBeingdtView[0]["DepotPickingCode"].ToString();
                                        }
                                        //如果反冲标识有变化
                                        if (RGEKZCode != bomView[0]["RecoilLogo"].ToString() && RGEKZCode == "X")
                                        {
                                            // Reached only when RecoilLogo changes to "X". The
                                            // change is refused while an open pick document
                                            // exists, or otherwise while a document with a
                                            // non-zero quantity exists. Example: stored "" and
                                            // incoming "X" with open pick list P1 returns "E"
                                            // naming P1. A change away from "X" is never blocked
                                            // here.
                                            if (!string.IsNullOrEmpty(DepotPickingCode))
                                            {
                                                OFLAG = "E";
                                                MESSG = strAUFNR + "  预留号" + RSNUMCode + "  预留行号" + RSPOSCode + "有已生成且未作废的领料单，不可修改反冲标识，领料单号为" + DepotPickingCode;
                                                InsertSyn_Error(strAUFNR, VORNRCode, MATNRCode, "", sAPBus, MESSG, "GetMoOrderDetail");
                                                return;
                                            }
                                            if (!string.IsNullOrEmpty(PickingCode))
                                            {
                                                OFLAG = "E";
                                                MESSG = strAUFNR + "  预留号" + RSNUMCode + "  预留行号" + RSPOSCode + "已有发料记录，领料单号为" + PickingCode;
                                                InsertSyn_Error(strAUFNR, VORNRCode, MATNRCode, "", sAPBus, MESSG, "GetMoOrderDetail");
                                                return;
                                            }
                                        }

                                        // Upsert keyed on order, reservation number and line. The
                                        // UPDATE also rewrites OpSeq, so a line moved to another
                                        // operation follows it, and it clears cLogoPLK and
                                        // cMessLog. If the whole-BOM delete was queued above, the
                                        // INSERT path is taken when the batch runs.
                                        str1 = " IF NOT EXISTS (SELECT TOP 1 GUID FROM MO_BOM AS mb WITH(NOLOCK) WHERE  MoCode=" + sqlHelper.Param(strAUFNR) + " and MoResCode = " + sqlHelper.Param(RSNUMCode) + " and  MoResSeq = " + sqlHelper.Param(RSPOSCode) + ")" +
" INSERT INTO MO_BOM (GUID,MoCode,MoCodeOpSeq,OpSeq,MoResCode,MoResSeq,cInvCodes,SOBKZ,InvQty,InvUnit,InvWERKS, InvWhCode,DUMPS,SCHGT,DelLogo,OutOverLogo,CreateUser,CreateDate,cCmpCode,FeedingQty,RecoilLogo,MobileType,AUFST,AUFWG,BAUST,BAUWG)" +
	"VALUES (NEWID()," + sqlHelper.Param(strAUFNR) + "," + sqlHelper.Param(MoCodeOpSeq) + "," + sqlHelper.Param(VORNRCode) + "," + sqlHelper.Param(RSNUMCode) + "," + sqlHelper.Param(RSPOSCode) + "," + sqlHelper.Param(MATNRCode) + "," + sqlHelper.Param(SOBKZCode) + "," + sqlHelper.Param(BDMNGCode) + "," + sqlHelper.Param(MEINSCode) + "," + sqlHelper.Param(WERKSCode) + "," + sqlHelper.Param(LGORTCode) + "," + sqlHelper.Param(DUMPSCode) + "," + sqlHelper.Param(SCHGTCode) + "," + sqlHelper.Param(DelLogoCode) + "," + sqlHelper.Param(OutOverLogoCode) + ",'系统同步A',getdate(),'EIPAS'," + sqlHelper.Param(ENMNGCode) + "," + sqlHelper.Param(RGEKZCode) + "," + sqlHelper.Param(BWARTCode) + "," + sqlHelper.Param(AUFSTCode) + "," + sqlHelper.Param(AUFWGCode) + "," + sqlHelper.Param(BAUSTCode) + "," + sqlHelper.Param(BAUWGCode) + ")" +
"ELSE" +
" UPDATE MO_BOM SET OpSeq=" + sqlHelper.Param(VORNRCode) + ", MoResCode = " + sqlHelper.Param(RSNUMCode) + ",MoResSeq = " + sqlHelper.Param(RSPOSCode) + ",cInvCodes = " + sqlHelper.Param(MATNRCode) + ",InvQty = " + sqlHelper.Param(BDMNGCode) + ", FeedingQty=" + sqlHelper.Param(ENMNGCode) + " " +
",InvUnit = " + sqlHelper.Param(MEINSCode) + ",InvWERKS = " + sqlHelper.Param(WERKSCode) + ",InvWhCode = " + sqlHelper.Param(LGORTCode) + ",RecoilLogo=" + sqlHelper.Param(RGEKZCode) + " ,MobileType=" + sqlHelper.Param(BWARTCode) +
",DelLogo=" + sqlHelper.Param(DelLogoCode) + ",OutOverLogo=" + sqlHelper.Param(OutOverLogoCode) + ",DUMPS = " + sqlHelper.Param(DUMPSCode) + ",SCHGT = " + sqlHelper.Param(SCHGTCode) + ",SOBKZ = " + sqlHelper.Param(SOBKZCode) +
",AUFST=" + sqlHelper.Param(AUFSTCode) + ",AUFWG=" + sqlHelper.Param(AUFWGCode) + ",BAUST=" + sqlHelper.Param(BAUSTCode) + ",BAUWG=" + sqlHelper.Param(BAUWGCode) +
",cLogoPLK = '',cMessLog='',ModifyUser = '系统修改A',ModifyDate = GETDATE()" +
"WHERE EXISTS(SELECT TOP 1 GUID FROM MO_BOM AS mb WITH(NOLOCK) WHERE  MoCode=" + sqlHelper.Param(strAUFNR) + " and MoResCode = " + sqlHelper.Param(RSNUMCode) + " and  MoResSeq = " + sqlHelper.Param(RSPOSCode) + ") AND MoCode=" + sqlHelper.Param(strAUFNR) + " and MoResCode = " + sqlHelper.Param(RSNUMCode) + " and  MoResSeq = " + sqlHelper.Param(RSPOSCode);
                                        list.Add(str1);
                                    }
                                    else//不存在则新增
                                    {
                                        // A line absent from the snapshot is only inserted. If a
                                        // row with the same key exists by the time the batch runs,
                                        // for instance from a repeated reservation line earlier in
                                        // mo_bom, nothing is written for this line.
                                        str1 = " IF NOT EXISTS (SELECT TOP 1 GUID FROM MO_BOM AS mb WITH(NOLOCK) WHERE  MoCode=" + sqlHelper.Param(strAUFNR) + " and MoResCode = " + sqlHelper.Param(RSNUMCode) + " and  MoResSeq = " + sqlHelper.Param(RSPOSCode) + ")" +
" INSERT INTO MO_BOM (GUID,MoCode,MoCodeOpSeq,OpSeq,MoResCode,MoResSeq,cInvCodes,SOBKZ,InvQty,InvUnit,InvWERKS, InvWhCode,DUMPS,SCHGT,DelLogo,OutOverLogo,CreateUser,CreateDate,cCmpCode,FeedingQty,RecoilLogo,MobileType,AUFST,AUFWG,BAUST,BAUWG)" +
	"VALUES (NEWID()," + sqlHelper.Param(strAUFNR) + "," + sqlHelper.Param(MoCodeOpSeq) + "," + sqlHelper.Param(VORNRCode) + "," + sqlHelper.Param(RSNUMCode) + "," + sqlHelper.Param(RSPOSCode) + "," + sqlHelper.Param(MATNRCode) + "," + sqlHelper.Param(SOBKZCode) + "," + sqlHelper.Param(BDMNGCode) + "," + sqlHelper.Param(MEINSCode) + "," + sqlHelper.Param(WERKSCode) + "," + sqlHelper.Param(LGORTCode) + "," + sqlHelper.Param(DUMPSCode) + "," + sqlHelper.Param(SCHGTCode) + "," + sqlHelper.Param(DelLogoCode) + "," + sqlHelper.Param(OutOverLogoCode) + ",'系统同步B',getdate(),'EIPAS'," + sqlHelper.Param(ENMNGCode) + "," + sqlHelper.Param(RGEKZCode) + "," + sqlHelper.Param(BWARTCode) + "," + sqlHelper.Param(AUFSTCode) + "," + sqlHelper.Param(AUFWGCode) + "," + sqlHelper.Param(BAUSTCode) + "," + sqlHelper.Param(BAUWGCode) + ")";
                                        list.Add(str1);
                                    }
                                    #endregion
                                }
                                else//退料
                                {
                                    // For stored 531 lines, the deletion and quantity guards apply
                                    // only when a cancel-inspection row exists for the reservation
                                    // line.
                                    if (isExsient)//BOM数据存在的情况
                                    {
                                        //已退库合格数量
                                        decimal hasWithDraw = 0;
                                        CancelldtView.RowFilter = string.Format("MoResCode='{0}' and MoResSeq='{1}' ", RSNUMCode, RSPOSCode);
                                        if (CancelldtView.Count > 0)
                                        {
                                            hasWithDraw = DataExtend.ToDecimal(CancelldtView[0]["OKNum"].ToString());

                                            // A line with an inspection row cannot be switched to
                                            // deleted; any other flag change passes to the
                                            // quantity check.
                                            if (DelLogoCode != bomView[0]["DelLogo"].ToString() && DelLogoCode == "X")
                                            {
                                                OFLAG = "E";
                                                MESSG = strAUFNR + "  预留号" + RSNUMCode + "  预留行号" + RSPOSCode + "已生成退库专检单行项目，不可修改删除标识";
                                                InsertSyn_Error(strAUFNR, VORNRCode, MATNRCode, "", sAPBus, MESSG, "GetMoOrderDetail");
                                                return;
                                            }
                                            else
                                            {
                                                decimal sapInvInt = DataExtend.ToDecimal(BDMNGCode);
                                                // A reduction is allowed only down to the inspected
                                                // OK quantity. Example with stored InvQty 10 and
                                                // OKNum 8: incoming 6 is refused (6 < 10 and 6 < 8),
                                                // while incoming 9 passes. An increase is never
                                                // checked.
                                                if (DataExtend.ToDecimal(BDMNGCode) < DataExtend.ToDecimal(bomView[0]["InvQty"].ToString()))
                                                {
                                                    if (sapInvInt < hasWithDraw)
                                                    {
                                                        OFLAG = "E";
                                                        MESSG = strAUFNR + "  预留号" + RSNUMCode + "  预留行号" + RSPOSCode + "修改数量【" + sapInvInt.ToString() + "】不可小于退库专检单中的合格数量【" + hasWithDraw.ToString() + "】";
                                                        InsertSyn_Error(strAUFNR, VORNRCode, MATNRCode, "", sAPBus, MESSG, "GetMoOrderDetail");
                                                        return;
                                                    }
                                                }
                                            }

                                            // The inspection detail quantity follows the new
                                            // required quantity, so it stays in step with the BOM
                                            // line.
                                            str1 = "UPDATE Cancelling_Inspection_Detail SET Qty=" + sqlHelper.Param(BDMNGCode) + " WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND MoResCode=" + sqlHelper.Param(RSNUMCode) + " AND MoResSeq=" + sqlHelper.Param(RSPOSCode);
                                            list.Add(str1);
                                        }


                                        // Same keyed upsert as in the picking branch, so a stored
                                        // 531 line is rewritten in place.
                                        str1 = " IF NOT EXISTS (SELECT TOP 1 GUID FROM MO_BOM AS mb WITH(NOLOCK) WHERE  MoCode=" + sqlHelper.Param(strAUFNR) + " and MoResCode = " + sqlHelper.Param(RSNUMCode) + " and  MoResSeq = " + sqlHelper.Param(RSPOSCode) + ")" +
" INSERT INTO MO_BOM (GUID,MoCode,MoCodeOpSeq,OpSeq,MoResCode,MoResSeq,cInvCodes,SOBKZ,InvQty,InvUnit,InvWERKS, InvWhCode,DUMPS,SCHGT,DelLogo,OutOverLogo,CreateUser,CreateDate,cCmpCode,FeedingQty,RecoilLogo,MobileType,AUFST,AUFWG,BAUST,BAUWG)" +
	"VALUES (NEWID()," + sqlHelper.Param(strAUFNR) + "," + sqlHelper.Param(MoCodeOpSeq) + "," + sqlHelper.Param(VORNRCode) + "," + sqlHelper.Param(RSNUMCode) + "," + sqlHelper.Param(RSPOSCode) + "," + sqlHelper.Param(MATNRCode) + "," + sqlHelper.Param(SOBKZCode) + "," + sqlHelper.Param(BDMNGCode) + "," + sqlHelper.Param(MEINSCode) + "," + sqlHelper.Param(WERKSCode) + "," + sqlHelper.Param(LGORTCode) +
"," + sqlHelper.Param(DUMPSCode) + "," + sqlHelper.Param(SCHGTCode) + "," + sqlHelper.Param(DelLogoCode) + "," + sqlHelper.Param(OutOverLogoCode) + ",'系统同步A',getdate(),'EIPAS'," + sqlHelper.Param(ENMNGCode) + "," + sqlHelper.Param(RGEKZCode) + "," + sqlHelper.Param(BWARTCode) + "," + sqlHelper.Param(AUFSTCode) + "," + sqlHelper.Param(AUFWGCode) + "," + sqlHelper.Param(BAUSTCode) + "," + sqlHelper.Param(BAUWGCode) + ")" +
"ELSE" +
" UPDATE MO_BOM SET OpSeq=" + sqlHelper.Param(VORNRCode) + ", MoResCode = " + sqlHelper.Param(RSNUMCode) + ",MoResSeq = " + sqlHelper.Param(RSPOSCode) + ",cInvCodes = " + sqlHelper.Param(MATNRCode) + ",InvQty = " + sqlHelper.Param(BDMNGCode) + ", FeedingQty=" + sqlHelper.Param(ENMNGCode) + " " +
",InvUnit = " + sqlHelper.Param(MEINSCode) + ",InvWERKS = " + sqlHelper.Param(WERKSCode) + ",InvWhCode = " + sqlHelper.Param(LGORTCode) + ",RecoilLogo=" + sqlHelper.Param(RGEKZCode) + " ,MobileType=" + sqlHelper.Param(BWARTCode) +
",DelLogo=" + sqlHelper.Param(DelLogoCode) + ",OutOverLogo=" + sqlHelper.Param(OutOverLogoCode) + ",DUMPS = " + sqlHelper.Param(DUMPSCode) + ",SCHGT = " + sqlHelper.Param(SCHGTCode) + ",SOBKZ = " + sqlHelper.Param(SOBKZCode) +
",AUFST=" + sqlHelper.Param(AUFSTCode) + ",AUFWG=" + sqlHelper.Param(AUFWGCode) + ",BAUST=" + sqlHelper.Param(BAUSTCode) + ",BAUWG=" + sqlHelper.Param(BAUWGCode) +
",cLogoPLK = '',cMessLog='',ModifyUser = '系统修改A',ModifyDate = GETDATE()" +
"WHERE EXISTS(SELECT TOP 1 GUID FROM MO_BOM AS mb WITH(NOLOCK) WHERE  MoCode=" + sqlHelper.Param(strAUFNR) + " and MoResCode = " + sqlHelper.Param(RSNUMCode) + " and  MoResSeq = " + sqlHelper.Param(RSPOSCode) + ") AND MoCode=" + sqlHelper.Param(strAUFNR) + " and MoResCode = " + sqlHelper.Param(RSNUMCode) + " and  MoResSeq = " + sqlHelper.Param(RSPOSCode);
                                        list.Add(str1);
                                    }
                                    else//BOM数据本身不存在的情况
                                    {
                                        // A new 531 line is only inserted, guarded by the same key
                                        // test evaluated when the batch runs.
                                        str1 = " IF NOT EXISTS (SELECT TOP 1 GUID FROM MO_BOM AS mb WITH(NOLOCK) WHERE  MoCode=" + sqlHelper.Param(strAUFNR) + " and MoResCode = " + sqlHelper.Param(RSNUMCode) + " and  MoResSeq = " + sqlHelper.Param(RSPOSCode) + ")" +
" INSERT INTO MO_BOM (GUID,MoCode,MoCodeOpSeq,OpSeq,MoResCode,MoResSeq,cInvCodes,SOBKZ,InvQty,InvUnit,InvWERKS, InvWhCode,DUMPS,SCHGT,DelLogo,OutOverLogo,CreateUser,CreateDate,cCmpCode,FeedingQty,RecoilLogo,MobileType,AUFST,AUFWG,BAUST,BAUWG)" +
	"VALUES (NEWID()," + sqlHelper.Param(strAUFNR) + "," + sqlHelper.Param(MoCodeOpSeq) + "," + sqlHelper.Param(VORNRCode) + "," + sqlHelper.Param(RSNUMCode) + "," + sqlHelper.Param(RSPOSCode) + "," + sqlHelper.Param(MATNRCode) + "," + sqlHelper.Param(SOBKZCode) + "," + sqlHelper.Param(BDMNGCode) + "," + sqlHelper.Param(MEINSCode) + "," + sqlHelper.Param(WERKSCode) + "," + sqlHelper.Param(LGORTCode) + "," + sqlHelper.Param(DUMPSCode) + "," + sqlHelper.Param(SCHGTCode) + "," + sqlHelper.Param(DelLogoCode) + "," + sqlHelper.Param(OutOverLogoCode) + ",'系统同步B',getdate(),'EIPAS'," + sqlHelper.Param(ENMNGCode) + "," + sqlHelper.Param(RGEKZCode) + "," + sqlHelper.Param(BWARTCode) + "," + sqlHelper.Param(AUFSTCode) + "," + sqlHelper.Param(AUFWGCode) + "," + sqlHelper.Param(BAUSTCode) + "," + sqlHelper.Param(BAUWGCode) + ")";
                                        list.Add(str1);

                                        //工序已开工则生成反冲记录
                                        if (!string.IsNullOrEmpty(state) && state != "-1" && state != "0" && state != "1" && state != "2" && LGORTCode != "A099")
                                        {
                                            // BackSpecial appends its statements to list by
                                            // reference. It is reached only when the operation has
                                            // a work order whose state is non-empty and not -1, 0,
                                            // 1 or 2, and the storage location is not A099. The MO
                                            // prefix is used here whatever onlineLoge is.
                                            BackSpecial("MO" + strAUFNR + VORNRCode, strAUFNR, VORNRCode, MATNRCode, RSNUMCode, RSPOSCode, BDMNGCode, ENMNGCode, "EIPAS", "同步生成H", "同步生成H", ref list);
                                        }
                                    }
                                }
                                #endregion

                            }

                            // Runs after all route and BOM statements in the batch, so routes
                            // inserted during this sync are found. It links each BOM row to its
                            // route by order, operation and company code, and copies the route's
                            // MoCodeOpSeq.
                            str1 = "UPDATE t SET t.ROUTEGUID=a.GUID,t.MoCodeOpSeq=a.MoCodeOpSeq " +
                     " FROM  MO_BOM t INNER JOIN " +
                     " (SELECT mr.GUID,mb.MoCode,mb.OpSeq,mr.MoCodeOpSeq FROM MO_ROUTE AS mr with(nolock)  INNER JOIN MO_BOM AS mb with(nolock)" +
                     "  ON mb.MoCode = mr.MoCode   AND mb.OpSeq = mr.OpSeq   AND mb.cCmpCode = mr.cCmpCode" +
                     "    WHERE mb.MoCode=" + sqlHelper.Param(strAUFNR) + ")a  ON  a.MoCode=t.MoCode  AND a.OpSeq=t.OpSeq";
                            list.Add(str1);

                            // Material name and LogGroup come from the master row of the BOM
                            // line's own plant.
                            str1 = "UPDATE MO_BOM SET cInvNames = mm.MaterialName,LogGroup=mm.LogGroup FROM MO_BOM AS mh" +
                            " INNER JOIN Material_Maindata AS mm with(nolock)  ON mh.cInvCodes=mm.MaterialCode AND MH.InvWERKS=MM.Plant " +
                            "    WHERE mh.MoCode=" + sqlHelper.Param(strAUFNR);
                            list.Add(str1);
                            // Creates work-order BOM rows for non-531 BOM lines that have none
                            // yet, but only where the operation has a work order not in state
                            // '-1'. It runs after the name update, so cInvNames is already filled.
                            // The work-order code is MO + order + operation, IssQty takes
                            // FeedingQty, and the other quantities start at 0.
                            str1 = " INSERT INTO MO_WorkOrder_BOM(Guid,BomGuid, WOCode,cMESCode,MoCode,OPSeq, cInvCode, cInvName, cState, Qty,IssQty,OnReadyQty,DepotPickQty, Unit,IsPaint,MoResCode,MoResSeq,DUMPS,SCHGT,RecoilLogo," +
                                    "CreateUser, cCmpCode)" +
                               "SELECT NEWID(),mb.GUID,'MO'+MoCode+OpSeq,'MO'+MoCode,mb.MoCode,mb.OpSeq,mb.cInvCodes,mb.cInvNames,'0',mb.InvQty,mb.FeedingQty,0,0,mb.InvUnit,0,MoResCode,MoResSeq,DUMPS,SCHGT,RecoilLogo" +
                               ",'系统同步A','EIPAS'" +
                                     "from MO_BOM AS mb  WHERE mb.MoCode=" + sqlHelper.Param(strAUFNR) + " AND MobileType!='531' AND NOT EXISTS (SELECT mwob.Guid FROM MO_WorkOrder_BOM mwob WITH(NOLOCK) WHERE mwob.MoCode=mb.MoCode AND mwob.MoResCode=mb.MoResCode AND mwob.MoResSeq=mb.MoResSeq)" +
                               "AND EXISTS (SELECT mwo.GUID FROM MO_WorkOrder mwo WHERE mwo.cState!='-1' AND mwo.MoCode=mb.MoCode AND mwo.OpSeq=mb.OpSeq)";
                            list.Add(str1);
                        }
                    }
                }
                else//订单不存在则新增
                {
                    // dtLink collects ZP01 operation numbers and dtLinkDelete those with LOEKZ
                    // "X". The BOM loop uses the first to tag lines and the second to skip
                    // material checks.
                    DataTable dtLink = new DataTable("NULLROUTE");
                    DataColumn lColumn = dtLink.Columns.Add("RouteCode", typeof(string));

                    DataTable dtLinkDelete = new DataTable("DELETEROUTE");
                    DataColumn lColumnMo = dtLinkDelete.Columns.Add("RouteCode1", typeof(string));
                    //插入表头sql
                    string HEADGUID = DataHelper.GetGuid(); //生产订单guid

                    // Column order must match the values appended below; create user, create date
                    // and company code close the list.
                    str3 =
                        " INSERT INTO MO_HEAD (GUID,MoCode,[STATUS],[Type],DWERK,PWERK,PLMoCode,MoType,cInvCode,Qty,onlineLoge," +
                        "StartDate,EndDate,MrpConUser,DispatcherUser,InWhCode,SoCode,SoSortSeq,CusName,InOverLogo,BatchNo, Material,GoDownDate,RespGroup,CreateUser,CreateDate,cCmpCode)" +
                        " VALUES(";
                    str3 += sqlHelper.Param(HEADGUID) + "," + sqlHelper.Param(strAUFNR) + "," + sqlHelper.Param(strDNREL) + "," + sqlHelper.Param(sAPBus);
                    str3 += "," + sqlHelper.Param(DWERK) + "," + sqlHelper.Param(PWERK) + "," + sqlHelper.Param(PLNUM);
                    str3 += "," + sqlHelper.Param(AUART) + "," + sqlHelper.Param(MATNR);
                    str3 += "," + sqlHelper.Param(PSMNG.ToString()) + "," + sqlHelper.Param(onlineLoge.ToString());
                    str3 += "," + sqlHelper.Param(GSTRP.ToString()) + "," + sqlHelper.Param(GLTRP.ToString());
                    str3 += "," + sqlHelper.Param(DISPO) + "," + sqlHelper.Param(FEVOR);
                    str3 += "," + sqlHelper.Param(LGORT) + "," + sqlHelper.Param(KDAUF);
                    str3 += "," + sqlHelper.Param(KDPOS) + "," + sqlHelper.Param(NAME1);
                    str3 += "," + sqlHelper.Param(ELIKZ) + "," + sqlHelper.Param(CY_SEQNR);
                    str3 += "," + sqlHelper.Param(PAITY);
                    str3 += "," + sqlHelper.Param(FTRMI);
                    str3 += "," + sqlHelper.Param(REORG);
                    str3 += EIPAS.eCommonLibrary.SqlHelper.SqlQ("系统同步", true);
                    str3 += ",getdate()";
                    str3 += EIPAS.eCommonLibrary.SqlHelper.SqlQ("EIPAS", true);
                    str3 += " )";
                    list.Add(str3);

                    //关联表头物料信息
                    str3 = "UPDATE MO_HEAD SET cInvName = mm.MaterialName,cUnit = mm.Unit,[Weight] = mm.NetWeight FROM MO_HEAD AS mh" +
                                   " INNER JOIN Material_Maindata AS mm  with(nolock) ON mh.cInvCode=mm.MaterialCode  AND MH.PWERK=MM.Plant " +
                                   " WHERE mm.MaterialCode=" + sqlHelper.Param(MATNR) + " AND mh.MoCode=" + sqlHelper.Param(strAUFNR);
                    // As in the update path, material details come from the master row matched on
                    // PWERK rather than DWERK.
                    list.Add(str3);


                    if (mo_route != null)
                    {
                        // New orders insert every non-ZP01 operation without testing for an
                        // existing row.
                        for (int i = 0; i < mo_route.Length; i++) //逐行遍历订单路线表
                        {
                            string AUFNRCode = mo_route[i].AUFNR;
                            string VORNRCode = mo_route[i].VORNR;
                            string ARBPLCode = mo_route[i].ARBPL;
                            // Unlike the update path, "&" is kept in the equipment model here; the
                            // other replacements are the same.
                            string ENAMECode = mo_route[i].ENAME.Replace("\n", "").Replace(" ", "").Replace("\t", "").Replace("\r", "").Replace("\"", "/").Replace("\\", "//").Replace(",", "，").Replace("<", "《").Replace(">", "》").Replace("'", "’").Replace("\"", "”");
                            string DWERKCode = mo_route[i].DWERK;
                            string STEUSCode = mo_route[i].STEUS;
                            //组工序只记录工序号
                            if (STEUSCode == "ZP01")
                            {
                                // ZP01 operations produce no route row. Their numbers only tag the
                                // BOM lines of that operation, which therefore get no ROUTEGUID
                                // from the link update.
                                DataRow newDr = dtLink.NewRow();
                                newDr["RouteCode"] = VORNRCode;
                                dtLink.Rows.Add(newDr);
                            }
                            else
                            {

                                string SAPWcenterCode = mo_route[i].KTSCH; //标准工序码
                                string OPNAMECode = mo_route[i].LTXA1;  //工序描述
                                string OpTextCode = mo_route[i].LTEXT.Replace("\n", "").Replace(" ", "").Replace("\t", "").Replace("\r", "").Replace("\"", "/").Replace("\\", "//").Replace(",", "，").Replace("<", "《").Replace(">", "》").Replace("'", "’").Replace("\"", "”");    //工序长描述
                                string LinkTypeCode = (mo_route[i].TMODE == null || mo_route[i].TMODE == "") ? "FS" : mo_route[i].TMODE;  //工艺类型( 取范围值 )：
                                string SingleHours_MCode = (mo_route[i].VGW02 == null || mo_route[i].VGW02 == "") ? "0" : mo_route[i].VGW02; //工序定额工时
                                string LinkHours_MCode = (mo_route[i].VGW01 == null || mo_route[i].VGW01 == "") ? "0" : mo_route[i].VGW01; //工序链接工时
                                string OutSourceUnitCode = mo_route[i].MEINH; //工时计量单位代码
                                string BaseQtyDCode = (mo_route[i].UMREZ == null || mo_route[i].UMREZ == "") ? "0" : mo_route[i].UMREZ; //基本数量（分母）
                                string BaseQtyNCode = (mo_route[i].UMREN == null || mo_route[i].UMREN == "") ? "0" : mo_route[i].UMREN; //基本数量（分子 ）
                                string OpQtyCode = (mo_route[i].MGVRG == null || mo_route[i].MGVRG == "") ? "0" : mo_route[i].MGVRG; //工序产量
                                string RepQtyCode = (mo_route[i].LMNGA == null || mo_route[i].LMNGA == "") ? "0" : mo_route[i].LMNGA; //工序单次检验数量
                                string ScrapQtyCode = (mo_route[i].XMNGA == null || mo_route[i].XMNGA == "") ? "0" : mo_route[i].XMNGA; //报废数量
                                string ReworkQtyCode = (mo_route[i].RMNGA == null || mo_route[i].RMNGA == "") ? "0" : mo_route[i].RMNGA; //返工数量
                                string OriginalQuotaCode = (mo_route[i].USR00 == null || mo_route[i].USR00 == "") ? "0" : mo_route[i].USR00; //额定产能定额
                                string DelLogoCode = mo_route[i].LOEKZ; //删除标识

                                // Deleted operations are still inserted, with DelLogo "X", and
                                // their BOM lines skip the material check.
                                if (DelLogoCode == "X")
                                {
                                    DataRow newDr = dtLinkDelete.NewRow();
                                    newDr["RouteCode1"] = VORNRCode;
                                    dtLinkDelete.Rows.Add(newDr);
                                }


                                string SRMCode = mo_route[i].LIFNR; //委外供应商
                                string SRMName = mo_route[i].NAME1 ?? "";
                                string PuRequestCode = mo_route[i].BANFN; //采购申请号
                                string PuReauestOpSeq = mo_route[i].BNFPO; //采购申请行号
                                string ReworkQuotaCode = (mo_route[i].USR01 == null || mo_route[i].USR01 == "") ? "0" : mo_route[i].USR01;//返工产能定额
                                string RespGroup = mo_route[i].USR02; //人员组

                                string RejectCode = mo_route[i].USR03;
                                string PrepareHours_MCode = (mo_route[i].VGW00 == null || mo_route[i].VGW00 == "") ? "0" : mo_route[i].VGW00;

                                string MoCodeOpSeq = "";

                                string Dispatcher = "";//不下达的情况下调度员必须同步

                                if (onlineLoge == "1")
                                {
                                    MoCodeOpSeq = "PL" + AUFNRCode + VORNRCode;
                                }
                                else
                                {
                                    MoCodeOpSeq = "MO" + AUFNRCode + VORNRCode;
                                }

                                if (OPNAMECode == "配作订单默认工序")
                                {
                                    SAPWcenterCode = "默序";
                                }

                                // cDefine1 carries the "new" wording of the marker, which tells
                                // operations excluded at creation apart from those excluded on a
                                // later change.
                                string cDefine1 = "";
                                if (DelLogoCode != "X")
                                {
                                    if (STEUSCode != "PP02")
                                    {
                                        if (ENAMECode == "" || ENAMECode == null)//设备型号为空时从工作中心获得事业部
                                        {
                                            string getMatBus1 = "SELECT BusinessCode  FROM SAP_WorkCenter AS bwc with(nolock) WHERE  bwc.SAPWcCode=" + sqlHelper.Param(ARBPLCode);
                                            string sBusyCode = sqlHelper.GetFiedValue(getMatBus1, "BusinessCode");
                                            if (sBusyCode == null || sBusyCode == "")
                                            {
                                                #region 同步异常信息
                                                //插入同步异常表
                                                str3 = "INSERT INTO MO_SyncError(GUID,[type],OpSeq,BusinessType,Identification,ErrowText,CreateUser,CreateDate,cCmpCode,MoCode,cInvCode)" +
                                               "                    VALUES (NEWID(),'获取生产订单'," + sqlHelper.Param(VORNRCode) + "," + sqlHelper.Param(sAPBus) + ",'同步异常','设备型号为空，且检测到MES工作中心中不存在SAP工作中心:' + " + sqlHelper.Param(ARBPLCode) + " + '！。','系统同步',getdate(),'EIPAS'," + sqlHelper.Param(strAUFNR) + "," + sqlHelper.Param(MATNR) + ")";
                                                #endregion
                                                listExceptionError.Add(str3);
                                                errorText = errorText + (++errorNo) + "、设备型号为空，且检测到MES工作中心中不存在SAP工作中心:" + ARBPLCode + "。";

                                                LogHelper.WriteLog("SysMoOrder", "订单号：" + strAUFNR + ",设备型号为空，且检测到MES工作中心中不存在SAP工作中心:" + ARBPLCode + "！");
                                            }
                                            else
                                            {
                                                if (sBusyCode == "JJ" || sBusyCode == "JB")
                                                {
                                                    //以下工作中心不检测
                                                    if (ARBPLCode.ToUpper() == "MJ07" || ARBPLCode.ToUpper() == "YJ11" || ARBPLCode.ToUpper() == "YJ13" || ARBPLCode.ToUpper() == "MJ21")
                                                    {

                                                    }
                                                    else
                                                    {
                                                        string _sqlBD_WorkCenter = "SELECT 1 FROM BD_WorkCenter AS bwc WITH (NOLOCK) WHERE bwc.SAPWcCode=" + sqlHelper.Param(ARBPLCode);
                                                        DataRow hasBd_WorkCenter = sqlHelper.GetDataRow(_sqlBD_WorkCenter, "BD_WorkCenter");
                                                        // Here CheckWorkOrderState is called before the
                                                        // BD_WorkCenter test, whatever its outcome. Its
                                                        // result matters only when the work center exists.
                                                        string str60 = CheckWorkOrderState(strAUFNR, VORNRCode);
                                                        if (hasBd_WorkCenter == null)
                                                        {
                                                            // A work center missing from BD_WorkCenter makes the
                                                            // operation go in as deleted. The queued conditional
                                                            // delete finds work orders only if some already
                                                            // exist for this order number.
                                                            DelLogoCode = "X";
                                                            cDefine1 = "新增不在本期上线范围工作中心";
                                                            str3 = " IF EXISTS (SELECT  1 FROM MO_WorkOrder WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OpSeq=" + sqlHelper.Param(VORNRCode) + " AND cState < 0 )" +
                                                                        " BEGIN " +
                                                                        "   DELETE FROM MO_WorkOrder_BOM WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OPSeq =" + sqlHelper.Param(VORNRCode) +
                                                                        "   DELETE FROM MO_WorkOrder WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OpSeq=" + sqlHelper.Param(VORNRCode) +
                                                                        " END";
                                                            list.Add(str3);
                                                        }
                                                        else
                                                        {
                                                            if (str60 == "F")
                                                            {
                                                                #region 同步异常信息
                                                                //插入同步异常表
                                                                str3 = "INSERT INTO MO_SyncError(GUID,[type],OpSeq,BusinessType,Identification,ErrowText,CreateUser,CreateDate,cCmpCode,MoCode,cInvCode)" +
                                                               "                              VALUES (NEWID(),'获取生产订单'," + sqlHelper.Param(VORNRCode) + "," + sqlHelper.Param(sAPBus) + ",'同步异常','MES工作中心中不存在工作中心:' + " + sqlHelper.Param(ARBPLCode) + " + ',设备型号：' + " + sqlHelper.Param(ENAMECode) + " + '的数据','系统同步',getdate(),'EIPAS'," + sqlHelper.Param(strAUFNR) + "," + sqlHelper.Param(MATNR) + ")";
                                                                #endregion
                                                                listExceptionError.Add(str3);
                                                                errorText = errorText + (++errorNo) + "、MES工作中心中不存在工作中心:" + ARBPLCode + ",设备型号：" + ENAMECode + "的数据";

                                                                LogHelper.WriteLog("SysMoOrder", "订单号：" + strAUFNR + ",MES工作中心中不存在工作中心:" + ARBPLCode + ",设备型号：" + ENAMECode + "的数据!");
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else//设备型号不为空
                                        {
                                            string getMatBus = "SELECT BusinessCode FROM SAP_WorkCenter AS swc WITH(NOLOCK) WHERE swc.SAPWcCode=" + sqlHelper.Param(ARBPLCode) + " AND swc.BusinessCode in ('JJ','JB')";
                                            DataRow getMatBusRow = sqlHelper.GetDataRow(getMatBus, "SAP_WorkCenter");
                                            if (getMatBusRow != null)//MES工作中心中存在工作中心
                                            {
                                                string _sqlBD_WorkCenter = "SELECT 1 FROM BD_WorkCenter AS bwc WITH (NOLOCK) WHERE bwc.SAPWcCode=" + sqlHelper.Param(ARBPLCode);
                                                DataRow hasBd_WorkCenter = sqlHelper.GetDataRow(_sqlBD_WorkCenter, "BD_WorkCenter");
                                                if (hasBd_WorkCenter == null)//MES中工作中心存在，但是还不被本期采集使用
                                                {
                                                    DelLogoCode = "X";
                                                    cDefine1 = "新增不在本期上线范围工作中心";

                                                    str3 = " IF EXISTS (SELECT  1 FROM MO_WorkOrder WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OpSeq=" + sqlHelper.Param(VORNRCode) + " AND cState < 0 )" +
                                                                     " BEGIN " +
                                                                     "   DELETE FROM MO_WorkOrder_BOM WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OPSeq =" + sqlHelper.Param(VORNRCode) +
                                                                     "   DELETE FROM MO_WorkOrder WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND OpSeq=" + sqlHelper.Param(VORNRCode) +
                                                                     " END";
                                                    list.Add(str3);

                                                }
                                                else//本期使用的工作中心不存在本期设备型号
                                                {
                                                    // No ISNULL here, unlike the update path. With a
                                                    // non-empty model, the match is the same either way.
                                                    string _sqlBD_WorkCenterInfo = "SELECT 1 FROM BD_WorkCenter AS bwc WITH (NOLOCK) WHERE bwc.SAPWcCode=" + sqlHelper.Param(ARBPLCode) + " AND bwc.SAPMachineCode=" + sqlHelper.Param(ENAMECode);
                                                    DataRow hasBd_WorkCenteInfo = sqlHelper.GetDataRow(_sqlBD_WorkCenterInfo, "SAP_WorkCenter");
                                                    if (hasBd_WorkCenteInfo == null)//SAP工作中心不存在工作中心和机器
                                                    {
                                                        string str60 = CheckWorkOrderState(strAUFNR, VORNRCode);
                                                        if (str60 == "F")
                                                        {
                                                            #region 同步异常信息
                                                            //插入同步异常表
                                                            str3 = "INSERT INTO MO_SyncError(GUID,[type],OpSeq,BusinessType,Identification,ErrowText,CreateUser,CreateDate,cCmpCode,MoCode,cInvCode)" +
                                                           "                              VALUES (NEWID(),'获取生产订单'," + sqlHelper.Param(VORNRCode) + "," + sqlHelper.Param(sAPBus) + ",'同步异常','MES工作中心中不存在工作中心:' + " + sqlHelper.Param(ARBPLCode) + " + ',设备型号：' + " + sqlHelper.Param(ENAMECode) + " + '的数据','系统同步',getdate(),'EIPAS'," + sqlHelper.Param(strAUFNR) + "," + sqlHelper.Param(MATNR) + ")";
                                                            #endregion
                                                            listExceptionError.Add(str3);
                                                            errorText = errorText + (++errorNo) + "、MES工作中心中不存在工作中心:" + ARBPLCode + ",设备型号：" + ENAMECode + "的数据";
                                                            LogHelper.WriteLog("SysMoOrder", "订单号：" + strAUFNR + ",MES工作中心中不存在工作中心:" + ARBPLCode + ",设备型号：" + ENAMECode + "的数据!");
                                                        }

                                                    }
                                                }
                                            }
                                        }

                                    }


                                    //获取调度员
                                    if (STEUSCode == "PP02")
                                    {
                                        Dispatcher = FEVOR;
                                    }
                                    else
                                    {
                                        // Same dispatcher lookup as the update path: work center
                                        // plus the operation's own plant.
                                        string dispatcherSql = "SELECT DispatcherUser FROM SAP_WorkCenter AS swc with(nolock) WHERE SAPWcCode=" + sqlHelper.Param(ARBPLCode) + " AND SAPWERK=" + sqlHelper.Param(DWERKCode);
                                        Dispatcher = sqlHelper.GetFiedValue(dispatcherSql, "DispatcherUser");

                                    }

                                    if (Dispatcher == "" || Dispatcher == null)//没有维护调度员
                                    {
                                        LogHelper.WriteLog("SysRoute", "生产订单号:" + AUFNRCode + ",工序号：" + VORNRCode + "。未找到调度员！");

                                        #region 同步异常信息
                                        //插入同步异常表
                                        str3 = "INSERT INTO MO_SyncError(GUID,[type],OpSeq,BusinessType,Identification,ErrowText,CreateUser,CreateDate,cCmpCode,MoCode,cInvCode)" +
                                       "VALUES (NEWID(),'获取订单工艺表'," + sqlHelper.Param(VORNRCode) + "," + sqlHelper.Param(sAPBus) + ",'同步异常','SAP工作中心' + " + sqlHelper.Param(ARBPLCode) + " + ',生产工厂：' + " + sqlHelper.Param(DWERKCode) + " + '未找到调度员！','系统同步',getdate(),'EIPAS'," + sqlHelper.Param(AUFNRCode) + "," + sqlHelper.Param(MATNR) + ")";
                                        #endregion
                                        listExceptionError.Add(str3);
                                        errorText = errorText + (++errorNo) + "、处理工艺表时发生异常，生产订单号:" + AUFNRCode + ",工序号：" + VORNRCode + "。未找到调度员！";

                                    }
                                }
                                //插入
                                str3 = "INSERT INTO MO_ROUTE (GUID,HEADGUID,MoCodeOpSeq,MoCode,OpSeq,SAPWcenter,SAPMacType,OpWERK,ConCode,OpCode,OpName, OpText,LinkType,SingleHours_m,\tcDefine1,\r\n" +
                                         "LinkHours_m,\tOutSourceUnit, BaseQtyN,ReworkQuota,RespGroup,RejectCode,PrepareHours_m,BaseQtyD,OpQty,RepQty,OriginalQuota,DispatcherUser,ScrapQty,ReworkQty,DelLogo,CreateUser,CreateDate,cCmpCode,SRMCode,SRMName,PuRequestCode,PuReauestOpSeq )" +
                                                        "VALUES (NEWID()," + sqlHelper.Param(HEADGUID) + "," + sqlHelper.Param(MoCodeOpSeq) + "," + sqlHelper.Param(AUFNRCode) + "," + sqlHelper.Param(VORNRCode) + "," + sqlHelper.Param(ARBPLCode) + "," + sqlHelper.Param(ENAMECode) + ",";
                                // This insert's column order differs from the update path's insert
                                // (cDefine1 comes before LinkHours_m, and RespGroup after
                                // ReworkQuota), so values must follow this list and not that one.
                                str3 += sqlHelper.Param(DWERKCode) + "," + sqlHelper.Param(STEUSCode) + "," + sqlHelper.Param(SAPWcenterCode) + "," + sqlHelper.Param(OPNAMECode) + "," + sqlHelper.Param(OpTextCode) + ",";
                                str3 += sqlHelper.Param(LinkTypeCode) + "," + sqlHelper.Param(SingleHours_MCode) + "," + sqlHelper.Param(cDefine1) + ",";
                                str3 += sqlHelper.Param(LinkHours_MCode) + "," + sqlHelper.Param(OutSourceUnitCode) + "," + sqlHelper.Param(BaseQtyDCode) + "," + sqlHelper.Param(ReworkQuotaCode) + "," + sqlHelper.Param(RespGroup) + "," + sqlHelper.Param(RejectCode) + "," + sqlHelper.Param(PrepareHours_MCode) + ",";
                                str3 += sqlHelper.Param(BaseQtyNCode) + "," + sqlHelper.Param(OpQtyCode) + "," + sqlHelper.Param(RepQtyCode) + "," + sqlHelper.Param(OriginalQuotaCode) + "," + sqlHelper.Param(Dispatcher) + ",";
                                str3 += sqlHelper.Param(ScrapQtyCode) + "," + sqlHelper.Param(ReworkQtyCode) + "," + sqlHelper.Param(DelLogoCode) + ",'系统同步',getdate(),'EIPAS'," + sqlHelper.Param(SRMCode) + "," + sqlHelper.Param(SRMName) + "," + sqlHelper.Param(PuRequestCode) + "," + sqlHelper.Param(PuReauestOpSeq) + ")";
                                list.Add(str3);
                            }


                        }

                        // BOM lines of a new order are always inserted. Unlike the update path, a
                        // missing material queues an error instead of returning early.
                        if (mo_bom != null)
                        {
                            for (int j = 0; j < mo_bom.Length; j++)
                            {
                                string AUFNRCode = mo_bom[j].AUFNR;
                                string VORNRCode = mo_bom[j].VORNR;

                                string WoguidCode = "系统同步7";
                                // Lines on a ZP01 operation get CreateUser "系统同步8TP01" instead of
                                // "系统同步7"; that column is the only place the tag is kept.
                                DataRow[] deleteLoge = dtLink.Select("RouteCode = '" + VORNRCode + "' ");
                                if (deleteLoge.Count() > 0)//工序号属性存在
                                {
                                    WoguidCode = "系统同步8TP01";
                                }



                                string RSNUMCode = mo_bom[j].RSNUM; //预留号
                                string RSPOSCode = mo_bom[j].RSPOS; //预留行号
                                string MATNRCode = mo_bom[j].MATNR; //物料号
                                string WERKSCode = mo_bom[j].WERKS;  //物料工厂
                                DataRow[] deleteLogoMo = dtLinkDelete.Select("RouteCode1 = '" + VORNRCode + "' ");
                                // Material is checked only for lines whose operation is not
                                // flagged deleted. The line's own XLOEK is not considered here.
                                if (deleteLogoMo.Length == 0)
                                {
                                    str3 = "SELECT 1 FROM Material_Maindata AS mm with(nolock)  WHERE mm.MaterialCode=" + sqlHelper.Param(MATNRCode) +
                                         " AND MM.Plant=" + sqlHelper.Param(WERKSCode);

                                    matRow = sqlHelper.GetDataRow(str3, "Material_Maindata");
                                    if (matRow == null)  //如果BOM明细的物料号有一个或者多个不存在，返回错误信息     
                                    {
                                        // OFLAG is set early and an error is queued. The final
                                        // outcome is still decided by listExceptionError at the
                                        // end.
                                        OFLAG = "E";
                                        MESSG = "BOM中物料号：" + MATNRCode + ",不存在在物料主数据中！";
                                        errorText = errorText + (++errorNo) + "、" + MESSG;
                                        LogHelper.WriteLog("SysMoOrder", "BOM物料号：" + MATNRCode + ",不存在在物料主数据中！");

                                        #region 同步异常信息
                                        //插入同步异常表

                                        str3 = "INSERT INTO MO_SyncError(GUID,[type],Identification,ErrowText,CreateUser,CreateDate,cCmpCode,MoCode,cInvCode,OpSeq)" +
                             "                    VALUES (NEWID(),'获取生产订单','同步异常','BOM物料号：' + " + sqlHelper.Param(MATNRCode) + " + '不存在在物料主数据中!','系统同步',getdate(),'EIPAS'," + sqlHelper.Param(strAUFNR) + "," + sqlHelper.Param(MATNRCode) + "," + sqlHelper.Param(VORNRCode) + ")";

                                        #endregion
                                        listExceptionError.Add(str3);
                                    }
                                }
                                string BDMNGCode = (mo_bom[j].BDMNG == null || mo_bom[j].BDMNG == "") ? "0" : mo_bom[j].BDMNG;      //需求数量
                                string ENMNGCode = (mo_bom[j].ENMNG == null || mo_bom[j].ENMNG == "") ? "0" : mo_bom[j].ENMNG;                         //已经提取数量
                                string MEINSCode = mo_bom[j].MEINS;             //单位
                                string LGORTCode = mo_bom[j].LGORT;             //仓储地点
                                string DUMPSCode = mo_bom[j].DUMPS;             //物料用途
                                string SCHGTCode = mo_bom[j].SCHGT;             //批量物料
                                string RGEKZCode = mo_bom[j].RGEKZ;             //反冲标识
                                string BWARTCode = mo_bom[j].BWART;             //移动类型
                                string DelLogoCode = mo_bom[j].XLOEK;           //删除标识
                                string OutOverLogoCode = mo_bom[j].KZEAR;       //外转序标识
                                string SOBKZCode = mo_bom[j].SOBKZ;             //库存类型

                                string MoCodeOpSeq = "";   //生产订单占位码 

                                string AUFSTCode = mo_bom[j].AUFST;
                                string AUFWGCode = mo_bom[j].AUFWG;
                                string BAUSTCode = mo_bom[j].BAUST;
                                string BAUWGCode = mo_bom[j].BAUWG;
                                if (onlineLoge == "1")
                                {
                                    MoCodeOpSeq = "PL" + AUFNRCode + VORNRCode;
                                }
                                else
                                {
                                    MoCodeOpSeq = "MO" + AUFNRCode + VORNRCode;
                                }

                                // A plain insert without a guard, since a new order has no BOM
                                // rows yet. CreateUser carries the ZP01 tag chosen above.
                                str3 = "INSERT INTO MO_BOM (GUID,MoCode,MoCodeOpSeq,OpSeq,MoResCode,MoResSeq,cInvCodes,SOBKZ,InvQty,InvUnit,InvWERKS, InvWhCode,DUMPS,SCHGT,DelLogo,OutOverLogo,CreateUser,CreateDate,cCmpCode,FeedingQty,RecoilLogo,MobileType,AUFST,AUFWG,BAUST,BAUWG)" +
                                       "VALUES (NEWID()," + sqlHelper.Param(AUFNRCode) + "," + sqlHelper.Param(MoCodeOpSeq) + "," + sqlHelper.Param(VORNRCode) + "," + sqlHelper.Param(RSNUMCode) + ",";
                                str3 += sqlHelper.Param(RSPOSCode) + "," + sqlHelper.Param(MATNRCode) + "," + sqlHelper.Param(SOBKZCode) + "," + sqlHelper.Param(BDMNGCode) + ",";
                                str3 += sqlHelper.Param(MEINSCode) + "," + sqlHelper.Param(WERKSCode) + "," + sqlHelper.Param(LGORTCode) + "," + sqlHelper.Param(DUMPSCode) + ",";
                                str3 += sqlHelper.Param(SCHGTCode) + "," + sqlHelper.Param(DelLogoCode) + "," + sqlHelper.Param(OutOverLogoCode) + "," + sqlHelper.Param(WoguidCode) + ",getdate(),";
                                str3 += "'EIPAS'" + "," + sqlHelper.Param(ENMNGCode) + "," + sqlHelper.Param(RGEKZCode) + "," + sqlHelper.Param(BWARTCode) + "," + sqlHelper.Param(AUFSTCode) + "," + sqlHelper.Param(AUFWGCode) + "," + sqlHelper.Param(BAUSTCode) + "," + sqlHelper.Param(BAUWGCode) + ")";

                                list.Add(str3);
                            }
                        }

                        // Links BOM rows to routes once both are inserted. MoCodeOpSeq was already
                        // set by the insert, so only ROUTEGUID is filled.
                        str3 = "UPDATE t SET t.ROUTEGUID=a.GUID " +
                         " FROM  MO_BOM t INNER JOIN " +
                         " (SELECT mr.GUID,mb.MoCode,mb.OpSeq FROM MO_ROUTE AS mr with(nolock)  INNER JOIN MO_BOM AS mb with(nolock)" +
                         "  ON mb.MoCode = mr.MoCode   AND mb.OpSeq = mr.OpSeq   AND mb.cCmpCode = mr.cCmpCode" +
                         "    WHERE mb.MoCode=" + sqlHelper.Param(strAUFNR) + ")a  ON  a.MoCode=t.MoCode  AND a.OpSeq=t.OpSeq";
                        list.Add(str3);

                        // Same name and LogGroup enrichment as in the update path.
                        str3 = "UPDATE MO_BOM SET cInvNames = mm.MaterialName,LogGroup=mm.LogGroup FROM MO_BOM AS mh" +
                        " INNER JOIN Material_Maindata AS mm ON mh.cInvCodes=mm.MaterialCode AND MH.InvWERKS=MM.Plant " +
                        "    WHERE mh.MoCode=" + sqlHelper.Param(strAUFNR);
                        list.Add(str3);
                    }
                }


                // Any queued problem means nothing in list is executed. Old errors are cleared
                // with two direct statements, and then the queued error rows are inserted as one
                // batch.
                if (listExceptionError.Count > 0)//存在异常时记录同步异常并返回
                {
                    //先删除同步异常记录
                    str3 = "UPDATE T_OrderAbnormity SET EndDate =GETDATE() WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND EXISTS  (SELECT AutoID FROM MO_SyncError WHERE MoCode=" + sqlHelper.Param(strAUFNR) + ")";
                    // str5 is overwritten by the delete's result, so only the delete decides
                    // whether the new error rows are written.
                    str5 = sqlHelper.ExecuteSql(str3);
                    str3 = "DELETE FROM MO_SyncError WHERE MoCode=" + sqlHelper.Param(strAUFNR);
                    str5 = sqlHelper.ExecuteSql(str3);
                    if (str5 == "操作成功!")//如果成功的话
                    {
                        // A failure to write the error rows is appended to errorText, giving for
                        // example "1、…；同步异常记录添加失败…". OFLAG is "E" either way.
                        str6 = sqlHelper.ExecMSTCComplexSQL(listExceptionError);         //添加新的错误
                        if (str6 != "操作成功!")
                            errorText = errorText + "；同步异常记录添加失败，失败原因：" + str6;
                        OFLAG = "E";
                        MESSG = errorText;
                        LogHelper.WriteLog("GetMoOrderDetail", MESSG + "同步结束时间:" + DateTime.Now.ToString());
                        return;
                    }
                    else//如果失败的话
                    {
                        // If clearing the old errors fails, the queued error rows are not written,
                        // and MESSG carries a fixed message instead of errorText.
                        OFLAG = "E";
                        MESSG = "mes删除历史异常记录失败!";
                        LogHelper.WriteLog("GetMoOrderDetail", "同步结束时间:" + DateTime.Now.ToString());
                    }
                    return;
                }
                else//如果没有异常那么清空同步异常记录
                {
                    //先删除同步异常记录
                    str3 = "UPDATE T_OrderAbnormity SET EndDate =GETDATE() WHERE MoCode=" + sqlHelper.Param(strAUFNR) + " AND EXISTS  (SELECT AutoID FROM MO_SyncError WHERE MoCode=" + sqlHelper.Param(strAUFNR) + ")";
                    // Without problems, the sync-error cleanup runs at the end of the main list,
                    // so it takes effect only together with the data changes.
                    list.Add(str3);
                    str3 = "DELETE FROM MO_SyncError WHERE MoCode=" + sqlHelper.Param(strAUFNR);
                    list.Add(str3);
                    // The existing comment treats this as a transaction: one failing statement
                    // fails the whole list, and the helper's reply goes into MESSG.
                    str6 = sqlHelper.ExecMSTCComplexSQL(list);
                    if (str6 != "操作成功!")       //如果添加订单过程中有一个失败，则全部返回错误信息(事务处理)
                    {
                        OFLAG = "E";
                        MESSG = "MES添加到数据库时失败，失败原因：" + str6;
                        LogHelper.WriteLog("GetMoOrderDetail", MESSG + "同步结束时间:" + DateTime.Now.ToString());
                        return;
                    }
                    // From here the order data is committed. The pickup push below cannot change
                    // OFLAG unless it throws, in which case the catch sets "E" although the data
                    // stays.
                    OFLAG = "S";
                    MESSG = "";
                    LogHelper.WriteLog("GetMoOrderDetail", MESSG + "同步结束时间:" + DateTime.Now.ToString());

                    //物料仓库代储需求推送SRM
                    if (sAPBus == "BJ")
                    {
                        // Pickup demand is pushed only for business code "BJ", and only when
                        // PickUpDemand already has a row for the order.
                        str3 = " select ProOrder from PickUpDemand where ProOrder = " + sqlHelper.Param(strAUFNR);
                        DataTable dtPickUp = sqlHelper.GetDataTable(str3, "PickUpDemand");
                        if (dtPickUp.Rows.Count > 0)
                        {
                            str3 = " select distinct STATUS from MO_HEAD WHERE MoCode = " + sqlHelper.Param(strAUFNR) + " ";
                            // The status is read after the batch ran, so it reflects the DNREL
                            // value just stored.
                            string STATUS = sqlHelper.GetFiedValue(str3);

                            if (STATUS == "X")
                            {
                                // Selects BOM lines whose material is in purchasing group '12'
                                // with PLMCode 'A'. The CASE gives +InvQty for movement type 261,
                                // -InvQty for 531 (InvQty 5 becomes -5) and NULL for any other
                                // type. cDemTime adds dbo.GetRealDays(GETDATE(), 2) days to the
                                // current time. Status "X" sends cDemStatus '2'; the other
                                // branch's query sends '1'.
                                str3 = " select mb.MoCode as ProOrder,\r\n" +
                                       "  mb.MoResCode as cForNo,\r\n" +
                                       "  mb.MoResSeq as cForNoLine,\r\n" +
                                       "  mb.cInvCodes as Material,\r\n" +
                                       "  mb.cInvNames as MaterialName,\r\n" +
                                       "  '2' as cDemStatus,\r\n" +
                                       "  mb.InvWERKS AS cDemPlant,\r\n" +
                                       "  mb.InvWhCode AS cDemLocation,\r\n" +
                                       "  case MobileType \r\n" +
                                       "     when '261' then mb.InvQty\r\n" +
                                       "     when '531' then 0 - mb.InvQty\r\n" +
                                       "  end AS cDemQty,\r\n" +
                                       "  dateadd(dd,dbo.GetRealDays( GETDATE() ,2) ,getdate()) as cDemTime \r\n" +
                                       " from MO_BOM as mb ,Material_Maindata as mm\r\n" +
                                       " where mb.cInvCodes = mm.MaterialCode and mb.InvWERKS = mm.Plant and mm.PurchasGroup = '12' and mm.PLMCode = 'A'\r\n" +
                                       " and mb.MoCode = " + sqlHelper.Param(strAUFNR) + "  ";

                                DataTable dtInfo = sqlHelper.GetDataTable(str3, "MO_BOM");
                                string cFlag = "";
                                string cMess = "";
                                // GivePickUpDemandToSRM fills cFlag and cMess. They are stored on
                                // PickUpDemand with the current time, and any result other than
                                // "S" is only logged, while OFLAG stays "S".
                                GivePickUpDemandToSRM(dtInfo, ref cFlag, ref cMess);
                                str3 = " UPDATE PickUpDemand set cFlag = " + sqlHelper.Param(cFlag) + " , cMess = " + sqlHelper.Param(cMess) + " , LastDate = getdate() where ProOrder = " + sqlHelper.Param(strAUFNR) + " ";

                                // The write-back runs on its own, outside the committed batch, and
                                // its result is not checked.
                                sqlHelper.ExecuteSql(str3);
                                if (cFlag != "S")
                                {
                                    LogHelper.WriteLog("PickUpDemand", "GetMorderBom护罩件提货计划推送不成功，请再次推送，不成功原因：" + cMess);
                                }
                            }
                            else
                            {
                                // Same selection and quantity signs as the status "X" query, but
                                // with cDemStatus '1'.
                                str3 = "select mb.MoCode as ProOrder,\r\n" +
                                       "  mb.MoResCode as cForNo,\r\n" +
                                       "  mb.MoResSeq as cForNoLine,\r\n" +
                                       "  mb.cInvCodes as Material,\r\n" +
                                       "  mb.cInvNames as MaterialName,\r\n" +
                                       "  '1' as cDemStatus,\r\n" +
                                       "  mb.InvWERKS AS cDemPlant,\r\n" +
                                       "  mb.InvWhCode AS cDemLocation,\r\n" +
                                       "  case MobileType \r\n" +
                                       "     when '261' then mb.InvQty\r\n" +
                                       "     when '531' then 0 - mb.InvQty\r\n" +
                                       "  end AS cDemQty,\r\n" +
                                       "  dateadd(dd,dbo.GetRealDays( GETDATE() ,2) ,getdate()) as cDemTime \r\n" +
                                       " from MO_BOM as mb ,Material_Maindata as mm\r\n" +
                                       " where mb.cInvCodes = mm.MaterialCode and mb.InvWERKS = mm.Plant and mm.PurchasGroup = '12' and mm.PLMCode = 'A' \r\n" +
                                       " and mb.MoCode = " + sqlHelper.Param(strAUFNR) + "  ";

                                DataTable dtInfo = sqlHelper.GetDataTable(str3, "MO_BOM");
                                string cFlag = "";
                                string cMess = "";
                                GivePickUpDemandToSRM(dtInfo, ref cFlag, ref cMess);
                                str3 = " UPDATE PickUpDemand set cFlag = " + sqlHelper.Param(cFlag) + " , cMess = " + sqlHelper.Param(cMess) + " , LastDate = getdate() where ProOrder = " + sqlHelper.Param(strAUFNR) + " ";

                                sqlHelper.ExecuteSql(str3);
                                if (cFlag != "S")
                                {
                                    LogHelper.WriteLog("PickUpDemand", "GetMorderBom1护罩件提货计划推送不成功，请再次推送，不成功原因：" + cMess);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Any exception, such as a null NAME1, ENAME or LTEXT, ends with "E" and the
                // exception's message. Statements not yet executed are lost. If it happens after
                // the main batch ran, the committed data stays.
                OFLAG = "E";
                MESSG = exp.Message;
                LogHelper.WriteLog("GetMoOrderDetail", exp.Message);
            }
            #endregion
        }
    }
}
