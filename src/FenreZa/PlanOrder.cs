/*
 * Saves planned orders that SAP sends as a DataTable into MO_PlanOrder. Each row becomes one
 * statement that updates the row with the same PLNUM or inserts a new one. All statements run in
 * one ExecComplexSQL call. The method returns that call's text, which is "操作成功!" on success;
 * otherwise it returns an error text, and every failure except the empty-table and blank-PLNUM
 * checks is also logged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EIPAS.eCommonLibrary;
using EIPAS.eDataAccess;

namespace FenreZa
{
    /// <summary>
    /// 012 SAP-MES 计划订单
    /// </summary>
    public class PlanOrder
    {
        /// <summary>
        /// 保存SAP推送的计划订单（按计划订单号PLNUM更新或新增），返回"操作成功!"或错误信息
        /// </summary>
        public string GetPlanOrderDetail(DataTable PlanOrder)
        {
            SqlMESHelper sqlHelper = new SqlMESHelper();
            List<string> listSql = new List<string>();
            try
            {
                if (PlanOrder == null || PlanOrder.Rows.Count == 0)
                {
                    // A null or empty table returns a message without touching the database, so
                    // callers must compare against the success text rather than check for an empty
                    // string.
                    return "未获取到计划订单数据!";
                }
                foreach (DataRow row in PlanOrder.Rows)
                {
                    // A DBNull PLNUM gives "" through ToString and is rejected by the blank check
                    // below. A table without a PLNUM column throws, and the catch returns that as
                    // an error.
                    string plnum = row["PLNUM"].ToString();
                    // One blank plan number rejects the whole table, and no statement is run.
                    if (plnum.Trim() == "")
                    {
                        return "计划订单号不能为空!";
                    }
                    // The other columns must exist too. A DBNull value in any of them becomes ""
                    // before quoting, so a missing SAP field is written as an empty string, not
                    // NULL.
                    listSql.Add(@"
IF EXISTS(SELECT 1 FROM MO_PlanOrder WITH (NOLOCK) WHERE PLNUM=" + SqlHelper.SqlQ(plnum) + @")
BEGIN
	UPDATE MO_PlanOrder SET MATNR=" + SqlHelper.SqlQ(row["MATNR"].ToString()) + ",PLWRK=" + SqlHelper.SqlQ(row["PLWRK"].ToString()) + ",GSMNG=" + SqlHelper.SqlQ(row["GSMNG"].ToString())
    + ",MEINS=" + SqlHelper.SqlQ(row["MEINS"].ToString()) + ",PSTTR=" + SqlHelper.SqlQ(row["PSTTR"].ToString()) + ",PEDTR=" + SqlHelper.SqlQ(row["PEDTR"].ToString())
    + ",DISPO=" + SqlHelper.SqlQ(row["DISPO"].ToString()) + ",KDAUF=" + SqlHelper.SqlQ(row["KDAUF"].ToString()) + ",KDPOS=" + SqlHelper.SqlQ(row["KDPOS"].ToString())
    + ",ModifyDate=GETDATE() WHERE PLNUM=" + SqlHelper.SqlQ(plnum) + @"
END
ELSE
BEGIN
	INSERT INTO MO_PlanOrder (GUID,PLNUM,MATNR,PLWRK,GSMNG,MEINS,PSTTR,PEDTR,DISPO,KDAUF,KDPOS,CreateUser,CreateDate,cCmpCode)
	VALUES (NEWID()" + SqlHelper.SqlQ(plnum, true) + SqlHelper.SqlQ(row["MATNR"].ToString(), true) + SqlHelper.SqlQ(row["PLWRK"].ToString(), true)
    + SqlHelper.SqlQ(row["GSMNG"].ToString(), true) + SqlHelper.SqlQ(row["MEINS"].ToString(), true) + SqlHelper.SqlQ(row["PSTTR"].ToString(), true)
    + SqlHelper.SqlQ(row["PEDTR"].ToString(), true) + SqlHelper.SqlQ(row["DISPO"].ToString(), true) + SqlHelper.SqlQ(row["KDAUF"].ToString(), true)
    + SqlHelper.SqlQ(row["KDPOS"].ToString(), true) + @",'SAP',GETDATE(),'EIPAS')
END");
                }
                string result = sqlHelper.ExecComplexSQL(listSql, true);
                // A failed result is logged and then returned unchanged, so the caller sees the
                // same text.
                if (result != "操作成功!")
                {
                    LogHelper.WriteLog("012 SAP-MES   计划订单", "执行添加时发生异常，异常原因：" + result);
                }
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("012 SAP-MES   计划订单", "执行时发生异常，异常原因：" + ex.Message);
                return "执行过程发生错误，错误原因：" + ex.Message;
            }
        }
    }
}
