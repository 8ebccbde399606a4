/*
 * Moves nonconforming-product reports between the MES database and external SOAP services.
 * SenNGReport forwards a caller-built XML string to the OA service. GetNG_Dispose stores the OA
 * disposition against the report and its source voucher, queuing extra work for substitution and
 * rework. PostNGReport pushes the report's details to the warehouse service, and ReturnNGReport
 * records the warehouse completion by moving submit records from state 1 to state 2, which only
 * matches rows GetNG_Dispose has already set to 1. The NGProductReport row keyed by OACode links
 * these steps, and every method reports through OFLAG ("S" or "E") and MESSG instead of a return
 * value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using EIPAS.eDataAccess;
using EIPAS.eCommonLibrary;
using System.Configuration;
using EIPAS.MES.Access.JobShop;

namespace FenreZa
{
    /// <summary>
    /// 不合格品报告单
    /// </summary>
    public class NGProductReport
    {
        /// <summary>
        /// MES发送SAP不合格品信息
        /// </summary>
        public void SenNGReport(string SenNGReportList, out string OFLAG, out string MESSG)
        {
            //MES处理
            string strSql = string.Empty;
            List<string> sqlList = new List<string>();
            SqlMESHelper sqlhelper = new SqlMESHelper();
            try
            {
                //构造入参
                FenreZa.MIIMES_OA_NGProductReport.InputParams Input = new FenreZa.MIIMES_OA_NGProductReport.InputParams();
                // The caller's string is passed through unchanged as the whole XML payload;
                // nothing here builds or checks it.
                Input.inputXML = SenNGReportList;

                //接口调用
                FenreZa.MIIMES_OA_NGProductReport.XacuteWSSoapClient SOAServices = new FenreZa.MIIMES_OA_NGProductReport.XacuteWSSoapClient();
                // Credentials come from the instance fields loaded from app settings when this
                // object was constructed.
                FenreZa.MIIMES_OA_NGProductReport.Rowset rowSet = SOAServices.Xacute(loginname, loginpwd, Input);

                //返回值
                int resVal = rowSet.Row.Count();
                //调用结果
                if (resVal > 0)
                {
                    // Only the first returned row is read; any further rows are ignored.
                    OFLAG = rowSet.Row[0].OFLAG;
                    MESSG = rowSet.Row[0].MESSG;
                }
                else
                {
                    // An empty row set counts as a failure, because the OA side sent no
                    // confirmation back.
                    OFLAG = "E";
                    MESSG = "不合格品信息未接收到OA回传信息。";
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a service fault or a timeout, is turned into an "E"
                // result and logged instead of being thrown.
                OFLAG = "E";
                MESSG = "执行过程发生错误，错误原因：" + ex.Message;
                LogHelper.WriteLog("169 MES-OA   MES发送SAP不合格品信息", MESSG);
            }
        }

        /// <summary>
        /// 获取OA处理意见
        /// </summary>
        public void GetNG_Dispose(string OACode, string DisposeOpinion, out string OFLAG, out string MESSG)
        {
            //MES处理
            string strSql = string.Empty;
            string sourceVoucherCode = string.Empty;
            string DutyDepartment = string.Empty;
            List<string> sqlList = new List<string>();
            SqlMESHelper sqlhelper = new SqlMESHelper();

            try
            {
                // Only an exact empty string is rejected here; a null OACode passes this check,
                // and SqlText later turns it into an empty literal.
                if (OACode == "")
                {
                    LogHelper.WriteLog("GetNG_Dispose", "流程编号为空");
                    OFLAG = "E";
                    MESSG = "流程编号为空";
                    return;
                }
                if (DisposeOpinion == "")
                {
                    OFLAG = "E";
                    MESSG = "处理意见为空";
                    LogHelper.WriteLog("GetNG_Dispose", MESSG);
                    return;
                }

                strSql = "SELECT NGCode FROM NGProductReport nr WHERE nr.OACode='" + SqlText(OACode) + "'";
                string NGCode = sqlhelper.GetFiedValue(strSql);

                // The defaults select the SC path: detail rows in T_ProErrSubmitDtl keyed by
                // SubmitCode. ErrSubmitTable holds a key column name, not a table name.
                string IsJJ = "SC";
                string ErrSubmitDtlTable = "T_ProErrSubmitDtl";
                string ErrSubmitTable = "SubmitCode";
                strSql = "";
                // A report whose NGCode starts with "NG" switches to the JY path, where
                // T_NGVoucher rows keyed by NGVoucherCode are updated instead. For example,
                // "NG..." goes to JY, and any other prefix stays SC.
                if (NGCode.StartsWith("NG"))
                {
                    IsJJ = "JY";
                    ErrSubmitDtlTable = "T_NGVoucher";
                    ErrSubmitTable = "NGVoucherCode";
                }

                //获取工单、物料编码、重检数据
                if (IsJJ == "JY")
                {
                    // The JY and SC queries return the same columns and differ only in the joined
                    // source, a view for JY and T_ProErrSubmit for SC, so the code below can read
                    // both the same way.
                    strSql = @"SELECT tpes.WOCode,nr.NGCode,nr.DutyDepartment,MaterialCode,MaterialName,NGQty,isnull(nr.DisposeOpinion,'') DisposeOpinion
                            FROM NGProductReport nr 
                            INNER JOIN v_NGVoucher_JJ tpes ON nr.NGCode=tpes.NGVoucherCode
                            WHERE nr.OACode='" + SqlText(OACode) + "'";
                }
                else
                {
                    strSql = @"SELECT tpes.WOCode,nr.NGCode,nr.DutyDepartment,MaterialCode,MaterialName,NGQty,isnull(nr.DisposeOpinion,'') DisposeOpinion
                            FROM NGProductReport nr 
                            INNER JOIN T_ProErrSubmit tpes ON nr.NGCode=tpes.SubmitCode
                            WHERE nr.OACode='" + SqlText(OACode) + "'";
                }
                DataTable MatDT = sqlhelper.GetDataTable(strSql);
                // Without a joined row there is no source voucher to update, so the call stops
                // before queuing any writes.
                if (MatDT.Rows.Count < 1)
                {
                    OFLAG = "E";
                    MESSG = "未找到不合格品报告单【" + OACode + "】";
                    LogHelper.WriteLog("GetNG_Dispose", MESSG);
                    return;
                }

                // If a disposition is already stored, the call returns success without writing
                // anything. The first opinion received wins, and repeated OA calls do no harm.
                if (!string.IsNullOrEmpty(MatDT.Rows[0]["DisposeOpinion"].ToString()))
                {
                    OFLAG = "S";
                    MESSG = "";
                    return;
                }

                sourceVoucherCode = MatDT.Rows[0]["NGCode"].ToString();
                DutyDepartment = MatDT.Rows[0]["DutyDepartment"].ToString();
                // Turns the stored department digit into the department name that is written to
                // cDefine1 and tested by the rework check below. For example, "1" becomes 生产加工中心.
                // Any code outside 0 to 7 is kept as the raw value.
                switch (DutyDepartment)
                {
                    case "0":
                        DutyDepartment = "采供部";
                        break;
                    case "1":
                        DutyDepartment = "生产加工中心";
                        break;
                    case "2":
                        DutyDepartment = "钣金装备";
                        break;
                    case "3":
                        DutyDepartment = "卷板机械";
                        break;
                    case "4":
                        DutyDepartment = "激光装备";
                        break;
                    case "5":
                        DutyDepartment = "仓库";
                        break;
                    case "6":
                        DutyDepartment = "技术中心";
                        break;
                    case "7":
                        DutyDepartment = "营销中心";
                        break;
                    default:

                        break;
                }

                // Stamps the opinion and the server time on the report. The check above reads this
                // column, so this update is what makes later calls return early.
                strSql = " UPDATE NGProductReport SET DisposeOpinion='" + SqlText(DisposeOpinion) + "',DisposeOpinionDate=GETDATE() WHERE OACode='" + SqlText(OACode) + "'";
                sqlList.Add(strSql);

                //修改不合格原因
                strSql = "UPDATE " + ErrSubmitDtlTable + " SET cState ='1' ,SolveWay ='" + SqlText(DisposeOpinion) + "',  SolveTime =GETDATE(), SolveUser = 'OA' ,SolveMemo='OA处理，处理结果为" + SqlText(DisposeOpinion) + "',cDefine1 = '" + SqlText(DutyDepartment) + @"'
                        WHERE " + ErrSubmitTable + "='" + SqlText(sourceVoucherCode) + "' AND cState ='0'";
                // The detail update just queued only moves rows still at cState 0 to state 1,
                // records 'OA' as the solver and copies the opinion into SolveWay and SolveMemo.
                // ReturnNGReport later moves only state-1 rows to state 2.
                sqlList.Add(strSql);

                // Substitution handling runs only on the SC path. It is given the pending
                // statement list, so it works on the same batch that runs at the end.
                if (DisposeOpinion == "代用" && IsJJ == "SC")
                {
                    MoveOA2MES_tools obj_OA2MES = new MoveOA2MES_tools();
                    obj_OA2MES.UPdate_OverData(sourceVoucherCode, sqlList);
                }

                //如果是返工，生成一条计划外订单
                if (DisposeOpinion == "返修（工）" && DutyDepartment == "生产加工中心")
                {
                    //生成新的单号
                    MO_Order mo_m = new MO_Order();
                    // Draws a new number from the "PlanOutOrder" sequence for the unplanned rework
                    // order.
                    string newOutMoCode = mo_m.GetSysNo("PlanOutOrder", "Eipas");
                    string MaterialCode = MatDT.Rows[0]["MaterialCode"].ToString();
                    string MaterialName = MatDT.Rows[0]["MaterialName"].ToString();
                    string Qty = MatDT.Rows[0]["NGQty"].ToString();
                    // TOP 1 with a non-blank filter picks a single unit from the material master
                    // even when several rows exist for the material. Dispatcher below is chosen
                    // the same way.
                    strSql = "SELECT TOP 1 mm.Unit FROM Material_Maindata mm WHERE mm.MaterialCode='" + SqlText(MaterialCode) + "' AND isnull(mm.Unit,'')!=''";
                    string Unit = sqlhelper.GetFiedValue(strSql);

                    //获取派工员
                    strSql = "SELECT TOP 1 mm.Dispatcher FROM Material_Maindata mm WHERE mm.MaterialCode='" + SqlText(MaterialCode) + "' AND isnull(mm.Dispatcher,'')!=''";
                    string Dispatcher = sqlhelper.GetFiedValue(strSql);

                    // The new order has status '1', type 'JJ', cDefine2 set to the OA code for
                    // traceability, cDefine1 set to '返工', and start and end dates of now. The
                    // material's dispatcher goes into MrpConUser.
                    strSql = @"INSERT INTO [dbo].[MO_PlanOut_PlanOrder]
                            (GUID,OutMoCode,[STATUS],[Type],cInvCode,cInvName,Qty,cUnit,CreateUser,CreateDate,cDefine2,cDefine1,StartDate,EndDate,cCmpCode,MrpConUser)
                            VALUES
                            (NEWID(),'" + SqlText(newOutMoCode) + "','1','JJ','" + SqlText(MaterialCode) + "','" + SqlText(MaterialName) + "','" + SqlText(Qty) + "','" + SqlText(Unit) + "','OA',getdate(),'" + SqlText(OACode) + "','返工',getdate(),getdate(),'Eipas','" + SqlText(Dispatcher) + "')";
                    sqlList.Add(strSql);

                    // The dispatcher value is used as a role number, and each user holding that
                    // role gets a notification statement added to sqlList through the ref
                    // parameter.
                    strSql = "SELECT USER_NO FROM UA_SYS_USERROLE WHERE ROLE_NO='" + SqlText(Dispatcher) + "'";
                    DataTable DTRolePerson = sqlhelper.GetDataTable(strSql, "dt");
                    cls_JobShop _MesSend = new cls_JobShop();
                    for (int i = 0; i < DTRolePerson.Rows.Count; i++)
                    {
                        string Sender = DTRolePerson.Rows[i]["USER_NO"].ToString();
                        _MesSend.MessageAdd("OA", "OA", Sender, "开工信息", "收到一条订单信息", "您有一条计划外订单，订单号为" + newOutMoCode + "。生成原因：不合格品报告单" + OACode+"的处理结果为"+ DisposeOpinion+"并且责任部门为生产加工中心", "钣金事业部", ref sqlList);
                    }
                    // If the role has no users, the notice goes instead to every person whose
                    // PerJobs is 'WXMO3', so the order is not left without a recipient.
                    if (DTRolePerson.Rows.Count < 1)
                    {
                        strSql = "SELECT PersonCode FROM BD_Person bp WHERE PerJobs='WXMO3'";
                        DTRolePerson = sqlhelper.GetDataTable(strSql, "dt");
                        for (int i = 0; i < DTRolePerson.Rows.Count; i++)
                        {
                            string Sender = DTRolePerson.Rows[i]["PersonCode"].ToString();
                            _MesSend.MessageAdd("OA", "OA", Sender, "开工信息", "收到一条订单信息", "您有一条计划外订单，订单号为" + newOutMoCode + "。生成原因：不合格品报告单" + OACode + "的处理结果为" + DisposeOpinion + "并且责任部门为生产加工中心", "钣金事业部", ref sqlList);
                        }
                    }
                }

                // All queued statements run in one ExecComplexSQL call. Any text other than the
                // exact "操作成功!" is treated as a failure and returned with a prefix.
                MESSG = sqlhelper.ExecComplexSQL(sqlList, true);
                if (MESSG != "操作成功!")
                {
                    OFLAG = "E";
                    MESSG = "MES执行失败！" + MESSG;
                    return;
                }
                OFLAG = "S";
                MESSG = "";
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("GetNG_Dispose", "执行时发生异常，异常原因：");
                OFLAG = "E";
                MESSG = "执行过程发生错误，错误原因：" + ex.Message;
            }
        }

        /// <summary>
        /// WMS处理完成不合格品后处理
        /// </summary>
        public void PostNGReport(string NGCode, string cState, string UserID, ref string OFLAG, ref string MESSG)
        {
            //MES处理
            string strSql = string.Empty;
            List<string> sqlList = new List<string>();
            SqlMESHelper sqlhelper = new SqlMESHelper();
            try
            {
                //MES处理
                strSql = @"SELECT nr.OACode,nr.MaterialCode,nr.NGQty,nr.NGItem,nr.DisposeOpinion,nr.Operator,mm.Plant,mm.InvWhCode,nr.MoCode,mm.Unit
FROM  NGProductReport nr
INNER JOIN MO_HEAD mh ON mh.MoCode=nr.MoCode
LEFT JOIN Material_Maindata mm ON nr.MaterialCode=mm.MaterialCode AND mm.Plant=mh.PWERK
WHERE OACODE='" + SqlText(NGCode) + "'";

                // The report is found by matching NGCode against OACODE, so callers pass the OA
                // code. The inner join on MO_HEAD drops reports without a matching order. The
                // left-joined material master, filtered on the order's plant, may give empty
                // Plant, InvWhCode and Unit.
                DataTable NGDT = sqlhelper.GetDataTable(strSql);
                if (NGDT.Rows.Count < 1)
                {
                    OFLAG = "E";
                    MESSG = "未找到不合格品报告单" + NGCode;
                    LogHelper.WriteLog("198 MES-WMS 传递不合格品报告单信息", NGCode + "-" + cState + "-" + OFLAG + "-" + MESSG);
                    return;
                }

                // Only the first row is used. A missing material-master match reads as "" because
                // DBNull converts to an empty string.
                string MaterialCode = NGDT.Rows[0]["MaterialCode"].ToString();
                string Plant = NGDT.Rows[0]["Plant"].ToString();
                string InvWhCode = NGDT.Rows[0]["InvWhCode"].ToString();
                string Qty = NGDT.Rows[0]["NGQty"].ToString();
                string NGItem = NGDT.Rows[0]["NGItem"].ToString();
                string SolveMode = NGDT.Rows[0]["DisposeOpinion"].ToString();
                string OperationMan = NGDT.Rows[0]["Operator"].ToString();
                string PoNumber = NGDT.Rows[0]["MoCode"].ToString();
                string UNIT = NGDT.Rows[0]["Unit"].ToString();

                //WMS
                FenreZa.MIIReceiveMESUnqualifyList.InputParams Input = new FenreZa.MIIReceiveMESUnqualifyList.InputParams();
                Input.UnqualifiedReport = NGCode;//不合格品报告单
                Input.MaterialCode = MaterialCode;//物料编码
                Input.FactoryCode = Plant;//工厂编码
                Input.InventoryLocationCode = InvWhCode;//库存地编码
                Input.Quantity = Qty;//数量
                Input.UnqualifiedItem = NGItem;//不合格项目
                Input.SolveMode = SolveMode;//解决方案
                Input.OperationMan = OperationMan;//操作人
                // The confirming user and the document status come straight from the caller; all
                // other fields come from the stored report.
                Input.ConfirmMan = UserID;//确认人
                Input.ListStatus = cState;//单据状态
                Input.PoNumber = PoNumber;//工单号
                Input.UNIT = UNIT;//计量单位

                FenreZa.MIIReceiveMESUnqualifyList.XacuteWSSoapClient SOAServices = new FenreZa.MIIReceiveMESUnqualifyList.XacuteWSSoapClient();
                FenreZa.MIIReceiveMESUnqualifyList.Rowset rowSet = SOAServices.Xacute(loginname, loginpwd, Input);
                //返回值
                int resVal = rowSet.Row.Count();
                //调用结果
                if (resVal > 0)
                {
                    // This service's row exposes lower-case oflag and messg, unlike the OA service
                    // above. Its values are passed to the caller as they are.
                    OFLAG = rowSet.Row[0].oflag;
                    MESSG = rowSet.Row[0].messg;
                    LogHelper.WriteLog("198 MES-WMS 传递不合格品报告单信息", NGCode + "-" + cState + "-" + OFLAG + "-" + MESSG);
                }
                else
                {
                    // An empty result is a failure, and it is logged the same way as success and
                    // exceptions.
                    OFLAG = "E";
                    MESSG = "未接收到MII的返回数据";
                    LogHelper.WriteLog("198 MES-WMS 传递不合格品报告单信息", NGCode + "-" + cState + "-" + OFLAG + "-" + MESSG);
                }
            }
            catch (Exception ex)
            {
                // Only the raw exception message is returned here, with no prefix, unlike
                // SenNGReport.
                OFLAG = "E";
                MESSG = ex.Message;
             LogHelper.WriteLog("198 MES-WMS 传递不合格品报告单信息", NGCode + "-" + cState + "-" + OFLAG + "-" + MESSG);
            }
        }


        /// <summary>
        /// WMS转储完成后，回传不合格品信息
        /// </summary>
        public void ReturnNGReport(string NGCode, string OrderNoFlag, string OrderNo, ref string OFLAG, ref string MESSG)
        {
            //MES处理
            string strSql = string.Empty;
            List<string> sqlList = new List<string>();
            SqlMESHelper sqlhelper = new SqlMESHelper();
            try
            {
                // Looks the report up by OA code even though the parameter is named NGCode. The
                // report's own NGCode column is read below as the submit code.
                strSql = " SELECT * FROM NGProductReport nr WHERE nr.OACode='" + SqlText(NGCode) + "'";
                DataTable NGDT = sqlhelper.GetDataTable(strSql, "dt");
                if (NGDT.Rows.Count < 1)
                {
                    OFLAG = "E";
                    MESSG = "未找到不合格品报告单" + NGCode;
                    LogHelper.WriteLog("199 WMS-MES 回传不合格品报告单处理结果", NGCode + "-" + OrderNoFlag + "-" + OrderNo + "-" + OFLAG + "-" + MESSG);
                    return;
                }

                string DisposeType = NGDT.Rows[0]["DisposeType"].ToString();
                string WMSDisposeDate = NGDT.Rows[0]["WMSDisposeDate"].ToString();
                // A filled DisposeType means the warehouse already closed this report, so a
                // repeated callback is rejected and told when and by whom it was handled.
                if (!string.IsNullOrEmpty(DisposeType))
                {
                    OFLAG = "E";
                    MESSG = "不合格品报告单已在" + WMSDisposeDate + "处理，处理方为" + DisposeType;
                    LogHelper.WriteLog("199 WMS-MES 回传不合格品报告单处理结果", NGCode + "-" + OrderNoFlag + "-" + OrderNo + "-" + OFLAG + "-" + MESSG);
                    return;
                }

                // A transfer number is required only when the flag is exactly "Y"; any other flag
                // is accepted with or without a number.
                if (OrderNoFlag == "Y" && string.IsNullOrEmpty(OrderNo))
                {
                    OFLAG = "E";
                    MESSG = "传递了生成转储单的标识但是未传递转储单号";
                    LogHelper.WriteLog("199 WMS-MES 回传不合格品报告单处理结果", NGCode + "-" + OrderNoFlag + "-" + OrderNo + "-" + OFLAG + "-" + MESSG);
                    return;
                }

                // Marks the report as closed by the warehouse. This DisposeType value is what
                // makes a repeated callback fail the check above.
                strSql = "UPDATE NGProductReport SET DisposeType='WMS',StockTransferFlag='" + SqlText(OrderNoFlag) + "',StockTransfer='" + SqlText(OrderNo) + "',WMSDisposeDate=GETDATE() WHERE OACode='" + SqlText(NGCode) + "'";
                sqlList.Add(strSql);

                //修改不合格原因
                string cSubmitCode = NGDT.Rows[0]["NGCode"].ToString();
                // Only detail rows at state 1, which GetNG_Dispose sets, move to state 2. Rows
                // never disposed by OA stay where they are.
                strSql = " UPDATE T_ProErrSubmitDtl SET cState ='2' ,  OverTime =GETDATE(), OverUser = 'WMS' WHERE SubmitCode=" + SqlHelper.SqlQ(cSubmitCode) + " AND cState ='1'";
                sqlList.Add(strSql);

                // The header row moves to state 2 under the same state-1 condition, and both
                // updates run in the same ExecComplexSQL batch as the report update.
                strSql = " UPDATE  T_ProErrSubmit SET cState = '2',OverUser = 'WMS', OverTime = GETDATE() WHERE SubmitCode=" + SqlHelper.SqlQ(cSubmitCode) + " AND cState='1'";
                sqlList.Add(strSql);

                string strResult = sqlhelper.ExecComplexSQL(sqlList, true);
                if (strResult != "操作成功!")
                {
                    OFLAG = "E";
                    MESSG = strResult;
                    LogHelper.WriteLog("199 WMS-MES 回传不合格品报告单处理结果", NGCode + "-" + OrderNoFlag + "-" + OrderNo + "-" + OFLAG + "-" + MESSG);
                    return;
                }
                // MESSG is not assigned on success, so it keeps whatever value the caller passed
                // in.
                OFLAG = "S";
                LogHelper.WriteLog("199 WMS-MES 回传不合格品报告单处理结果", NGCode + "-" + OrderNoFlag + "-" + OrderNo + "-" + OFLAG + "-" + MESSG);
            }
            catch (Exception ex)
            {
                OFLAG = "E";
                MESSG = ex.Message;
                LogHelper.WriteLog("199 WMS-MES 回传不合格品报告单处理结果", NGCode + "-" + OrderNoFlag + "-" + OrderNo + "-" + OFLAG + "-" + MESSG);

                // Unlike the other methods, the exception is rethrown after OFLAG and MESSG are
                // set and logged, so the caller must handle it.
                throw;
            }
        }

        /// <summary>
        /// Doubles every single quote so a value can sit inside a quoted SQL literal, for example
        /// a'b becomes a''b. Null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Read once per instance from app settings and sent with every Xacute call in this class.
        /// </summary>
        public string loginname = ConfigurationManager.AppSettings["LoginName"];
        public string loginpwd = ConfigurationManager.AppSettings["Loginpwd"];
    }
}
