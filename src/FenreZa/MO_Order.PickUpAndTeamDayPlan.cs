/*
 * Methods of the MO_Order partial class that move order data between this system, an MII web
 * service and the MES database. GivePickUpDemandToSRM turns pick-up demand rows into one XML
 * document and sends it through Xacute with the login fields below. It reports the outcome through
 * ref flags, "S"/"E" style, and never throws. BackSpecial runs no SQL of its own: it builds the
 * header, detail and message inserts for a return inspection document and appends them to the
 * caller's list. GetTeamDayPlan upserts team day plan rows from SAP in one batch. MaterialExist is
 * a single-row lookup by material and plant.
 */
using EIPAS.eCommonLibrary;
using EIPAS.eCommonLibrary.SAPInterface;
using EIPAS.eDataAccess;
using SAP.Middleware.Connector;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security;
using System.Text;
using FenreZa.MIIPickUpDemand;

namespace FenreZa
{
    public partial class MO_Order
    {
        /// <summary>
        /// Both credentials are read from AppSettings when the object is constructed, and a missing
        /// key leaves the field null; they are passed unchanged to every Xacute call.
        /// </summary>
        public string loginname = System.Configuration.ConfigurationManager.AppSettings["LoginName"];
        public string loginpwd = System.Configuration.ConfigurationManager.AppSettings["Loginpwd"];

        /// <summary>
        /// 推送提货需求
        /// </summary>
        /// <param name="dtSend"></param>
        /// <param name="OFLAG_PD"></param>
        /// <param name="MESSG_PD"></param>
        private void GivePickUpDemandToSRM(DataTable dtSend, ref string OFLAG_PD,ref string MESSG_PD)
        {
            // Declared outside the try so the catch block can still put the order number in its
            // log line; it stays empty if reading the first row fails.
            string MoCode = "";
            try
            {
                // Only the first row's ProOrder labels the whole batch in the logs. An empty table
                // throws here, and the catch turns that into flag "E".
                MoCode = dtSend.Rows[0]["ProOrder"].ToString();
                StringBuilder inputstr = new StringBuilder();
                inputstr.Append(@"<?xml version=""1.0"" encoding=""utf-8""?>");
                inputstr.Append(@"<PickUpDemand>  
                                   <_GetPickUpDemandCls>");

                // Each row becomes one GetPickUpDemandCls element. SecurityElement.Escape turns &,
                // <, >, quotes and apostrophes into entities, so a material name such as A&B
                // arrives as A&amp;B and the XML stays well formed. A missing column throws and
                // ends up in the catch.
                foreach (DataRow row in dtSend.Rows)
                {
                    inputstr.Append("<GetPickUpDemandCls>");
                    inputstr.Append("   <Material>" + SecurityElement.Escape(row["Material"].ToString()) + "</Material>");
                    inputstr.Append("   <MaterialName>" + SecurityElement.Escape(row["MaterialName"].ToString()) + "</MaterialName>");
                    inputstr.Append("   <ProOrder>" + SecurityElement.Escape(row["ProOrder"].ToString()) + "</ProOrder>");
                    inputstr.Append("   <cForNo>" + SecurityElement.Escape(row["cForNo"].ToString()) + "</cForNo>");
                    inputstr.Append("   <cForNoLine>" + SecurityElement.Escape(row["cForNoLine"].ToString()) + "</cForNoLine>");
                    inputstr.Append("   <cDemStatus>" + SecurityElement.Escape(row["cDemStatus"].ToString()) + "</cDemStatus>");
                    inputstr.Append("   <cDemPlant>" + SecurityElement.Escape(row["cDemPlant"].ToString()) + "</cDemPlant>");
                    inputstr.Append("   <cDemLocation>" + SecurityElement.Escape(row["cDemLocation"].ToString()) + "</cDemLocation>");
                    inputstr.Append("   <cDemQty>" + SecurityElement.Escape(row["cDemQty"].ToString()) + "</cDemQty>");
                    inputstr.Append("   <cDemTime>" + SecurityElement.Escape(row["cDemTime"].ToString()) + "</cDemTime>");
                    inputstr.Append("</GetPickUpDemandCls>");
                }

                inputstr.Append(@"    </_GetPickUpDemandCls>
                                </PickUpDemand> ");
                // The full payload is logged before sending, so the request can be traced even
                // when the call fails.
                LogHelper.WriteLog("205 推送提货需求", inputstr.ToString());

                InputParams inputParams = new InputParams();
                inputParams.inputXML = inputstr.ToString();
                XacuteWSSoapClient ws = new XacuteWSSoapClient();
                Rowset Rows = ws.Xacute(loginname, loginpwd, inputParams);
                ws.Close();
                // The outcome comes only from the first returned row, but every returned row is
                // logged with the order number.
                int rownum = Rows.Row.Count();
                if (rownum > 0)
                {
                    OFLAG_PD = Rows.Row[0].OFLAG;
                    MESSG_PD = Rows.Row[0].MESSG;
                    for (int i = 0; i < rownum; i++)
                    {
                        LogHelper.WriteLog("205 推送提货需求", MoCode + "-" + Rows.Row[i].OFLAG + "-" + Rows.Row[i].MESSG);
                    }
                }
                else
                {
                    // An empty reply counts as an error, with a "no MII return data" message, just
                    // like a thrown exception.
                    OFLAG_PD = "E";
                    MESSG_PD = "未接收到MII返回数据！";
                    LogHelper.WriteLog("205 推送提货需求", MoCode + "-" + OFLAG_PD + "-" + MESSG_PD);
                }
            }
            catch (Exception ex)
            {
                // Any failure in building, sending or reading the reply ends here, so the caller
                // only ever sees the flag and message and never the exception.
                OFLAG_PD = "E";
                MESSG_PD = "MES接口失败，失败原因：" + ex.Message;
                LogHelper.WriteLog("205 推送提货需求", MoCode + "-" + OFLAG_PD + "-" + MESSG_PD);
            }
        }

        /// <summary>
        /// 检验起始工序报工生成退库专检单
        /// </summary>
        /// <param name="WOCode">工单编号</param>
        /// <param name="MoCode">订单编号</param>
        /// <param name="OpSeq">工序</param>
        /// <param name="cInvCodes">物料编号</param>
        /// <param name="MoResCode">预留号</param>
        /// <param name="MoResSeq">预留行号</param>
        /// <param name="InvQty">工单数量（明细列表中）</param>
        /// <param name="FeedingQty">投料数量（明细列表中）</param>
        /// <param name="cCmpCode">公司编号</param>
        /// <param name="UserID">用户ID</param>
        /// <param name="UserName">用户名</param>
        private void BackSpecial(string WOCode, string MoCode, string OpSeq, string cInvCodes, string MoResCode, string MoResSeq, string InvQty, string FeedingQty, string cCmpCode
            , string UserID, string UserName, ref List<string> listsql)
        {
            string sql = string.Empty;
            SqlMESHelper SqlHelper = new SqlMESHelper();
            // Reads the work order's inspection type and work center. The LEFT JOIN adds the job
            // code of the line QC person; PerJobs is empty when that person has no BD_Person row
            // in the same company.
            sql = @"SELECT MoCode,OpSeq,cType,bp.PerJobs,cWcCode FROM MO_WorkOrder AS mwo WITH (NOLOCK)
LEFT JOIN BD_Person AS bp WITH (NOLOCK) ON mwo.cLinePsnLeader=bp.PersonCode AND mwo.cCmpCode=bp.cCmpCode
WHERE mwo.WOCode='" + SqlText(WOCode) + "' AND mwo.cCmpCode='" + SqlText(cCmpCode) + "' ";
            DataTable MO_WorkOrder_dt = SqlHelper.GetDataTable(sql, "MO_WorkOrder");
            // When the work order is not found, nothing is appended to listsql and the only trace
            // is the log entry at the end.
            if (MO_WorkOrder_dt.Rows.Count > 0)
            {
                //检验类型
                string cType = MO_WorkOrder_dt.Rows[0]["cType"].ToString();
                string PerJobs = MO_WorkOrder_dt.Rows[0]["PerJobs"].ToString();
                string cWcCode = MO_WorkOrder_dt.Rows[0]["cWcCode"].ToString();
                // Finds an inspector mapped to this work center and inspection type within the
                // company.
                sql = @"SELECT TOP 1 Special,bwccp.PersonCode
FROM   BD_WorkCenter_CheckPerson  AS bwccp WITH (NOLOCK) 
	   INNER JOIN BD_Person       AS bp WITH (NOLOCK)
       ON  bp.PersonCode = bwccp.PersonCode AND bp.cCmpCode = bwccp.cCmpCode
WHERE  bp.cCmpCode = '" + SqlText(cCmpCode) + "' AND bwccp.MESWcCode = '" + SqlText(cWcCode) + "' AND bwccp.cType = '" + SqlText(cType) + "'";
                // If the line QC person holds the JYBZ position, only inspectors with that same
                // position qualify; otherwise any mapped inspector does.
                if (PerJobs == "JYBZ")
                {
                    //若工单产线质检员（MO_WorkOrder.cLinePsnLeader）职位是检验班长，则直接走检验班长；
                    sql += " AND bp.PerJobs='JYBZ'";
                }
                MO_WorkOrder_dt = SqlHelper.GetDataTable(sql, "BD_WorkCenter_CheckPerson");
                if (MO_WorkOrder_dt.Rows.Count > 0)
                {
                    //检验作业员
                    string SpecialPsn = string.Empty;
                    //录入人
                    string CreatePsn = string.Empty;

                    SpecialPsn = MO_WorkOrder_dt.Rows[0]["PersonCode"].ToString();
                    // The chosen inspector is stored as both SpecialPsn and SpecDispPsn. The
                    // CreatePsn column receives UserID, not this variable.
                    CreatePsn = SpecialPsn;

                    //主表CancellingInspection生成插入语句
                    string InspecCode = GetSysNo("TKCode", cCmpCode);
                    sql = @" INSERT INTO [dbo].[Cancelling_Inspection]
([GUID],[cInspecCode],[MoCode],[WOCode],[cType],[OpSeq],[SpecialPsn],[CreatePsn],[CreateDate],[SpecDispPsn],[SpecDispDate],[cCmpCode],[cState])
VALUES
(NEWID(),'" + SqlText(InspecCode) + "','" + SqlText(MoCode) + "','" + SqlText(WOCode) + "','" + SqlText(cType) + "','" + SqlText(OpSeq) + @"','" + SqlText(SpecialPsn) + "','" + SqlText(UserID) + "'"
+ @",GETDATE(),'" + SqlText(CreatePsn) + @"',GETDATE(),'Eipas','On')";
                    // Statements are only queued here. The caller executes listsql, so header,
                    // detail and message succeed or fail according to how the caller runs them.
                    listsql.Add(sql);
                    //子表CancellingInspectionDetail生成插入语句
                    float qty = float.Parse(InvQty) - float.Parse(FeedingQty);
                    sql = @"INSERT INTO [dbo].[Cancelling_Inspection_Detail]
([GUID],[cInspecCode],[MoCode],[OpSeq],[cInvCodes],[MoResCode],[MoResSeq],[Qty],[OKNum],[NGNum],[PrintNum],[cCmpCode])
VALUES
(NEWID(),'" + SqlText(InspecCode) + "','" + SqlText(MoCode) + "','" + SqlText(OpSeq) + @"','" + SqlText(cInvCodes) + "','" + SqlText(MoResCode) + "','" + SqlText(MoResSeq) + @"',"
+ qty + @",0,0,0,'Eipas')";
                    listsql.Add(sql);
                    //发送消息提示
                    sql = @"INSERT INTO [dbo].[MessageInfo]
                ([GUID],[cCmpCode],[Status],[CommenterID],[Commenter],[MessagedPersonID],[MessagedPerson],[Type],[MessageShort],[Message],[MessageTime],[Department])  
                SELECT NEWID(),'Eipas','未读','" + SqlText(UserID) + "','" + SqlText(UserName) + "','" + SqlText(SpecialPsn)
                    + @"',(SELECT PersonName from BD_Person where PersonCode='" + SqlText(SpecialPsn) + "'),'检验信息','收到一条检验信息','您有一条副产品退库检验工单需要检验，单号为"
                    + SqlText(InspecCode) + @"',getdate(),PerDepName FROM BD_Person WHERE PersonCode='" + SqlText(UserID) + "'";
                    listsql.Add(sql);
                }
                else
                {
                    // A missing work-center/inspector mapping only logs the problem; the caller
                    // gets no error signal, and listsql is left unchanged.
                    LogHelper.WriteLog("同步生成专检单", "订单" + MoCode + "，预留号" + MoResCode + "，预留行号" + MoResSeq + "生成退库专检单失败，失败原因：请维护工作中心" + cWcCode + "与检验员对应关系");
                }
            }
            else
            {
                LogHelper.WriteLog("同步生成专检单", "订单" + MoCode + "，预留号" + MoResCode + "，预留行号" + MoResSeq + "生成退库专检单失败，失败原因：工单表中无此工单【" + WOCode + "】,请确认是否有此工单存在?");
            }
        }

        /// <summary>
        /// 判断物料号是否在物料表存在
        /// </summary>
        /// <param name="cInvCode"></param>
        /// <returns></returns>
        private bool MaterialExist(string cInvCode, string DWERK)
        {
            // Starts as true and becomes false only when GetDataRow returns null for this material
            // and plant pair.
            bool exists = true;
            string Cmd = string.Empty;
            SqlMESHelper SqlHelper = new SqlMESHelper();
            Cmd = @"SELECT 1 FROM Material_Maindata AS mm WHERE mm.MaterialCode='" + SqlText(cInvCode) + "' AND mm.Plant='" + SqlText(DWERK) + "'";
            DataRow row = SqlHelper.GetDataRow(Cmd, "Material_Maindata");
            if (row == null)
            {
                exists = false;
            }
            return exists;
        }

        /// <summary>
        /// 接收班次计划并保存
        /// </summary>
        /// <param name="TeamDayPlan"></param>
        /// <param name="oflag"></param>
        /// <param name="messg"></param>
        public void GetTeamDayPlan(TeamDayPlanClass[] TeamDayPlan, out string oflag, out string messg)
        {
            SqlMESHelper SqlHelper = new SqlMESHelper();
            string strsql = string.Empty;
            List<string> listSql = new List<string>();
            string aufnr = string.Empty;
            string kdauf = string.Empty;
            string kdpos = string.Empty;
            string name1 = string.Empty;
            string text1 = string.Empty;
            string edatu = string.Empty;
            string cgutime = string.Empty;

            try
            {
                // An empty array is rejected at once. A null array throws on Length and the catch
                // reports it as "E" with the exception text.
                if (TeamDayPlan.Length == 0)
                {
                    oflag = "E";
                    messg = "未获取到信息!";
                    return;
                }
                for (int i = 0; i < TeamDayPlan.Length; i++)
                {
                    aufnr = TeamDayPlan[i].aufnr;
                    // A blank order number aborts the whole call before any SQL runs, so earlier
                    // valid entries in the array are not saved either.
                    if (string.IsNullOrWhiteSpace(aufnr))
                    {
                        LogHelper.WriteLog("GetTeamDayPlan", "订单编号不能为空!");
                        oflag = "E";
                        messg = "订单编号不能为空!";
                        return;
                    }
                    kdauf = TeamDayPlan[i].kdauf;
                    kdpos = TeamDayPlan[i].kdpos;
                    name1 = TeamDayPlan[i].name1;
                    text1 = TeamDayPlan[i].text1;
                    edatu = TeamDayPlan[i].edatu;
                    // Upsert keyed on MoCode alone. Existing rows get their sales, client, spec
                    // and delivery fields overwritten, but CreateUser and CreateDate keep their
                    // original values. New rows are stamped with 'SAP' and the current time.
                    strsql = @"
IF EXISTS(SELECT 1 FROM TeamDayPlan WITH (NOLOCK) WHERE MoCode='" + SqlText(aufnr) + @"')
BEGIN
	UPDATE TeamDayPlan SET SalesCode ='" + SqlText(kdauf) + "',RowNum ='" + SqlText(kdpos) + "',ClientName ='" + SqlText(name1) + @"',ConfSpec='" + SqlText(text1) + @"',SAPDelivery ='"
+ SqlText(edatu) + @"' WHERE MoCode='" + SqlText(aufnr) + @"'
END
ELSE
	BEGIN
		INSERT TeamDayPlan
(GUID,SalesCode,RowNum,MoCode,ClientName,ConfSpec,SAPDelivery,CreateUser,CreateDate,cCmpCode)
VALUES
(NEWID(),'" + SqlText(kdauf) + "','" + SqlText(kdpos) + "','" + SqlText(aufnr) + "','" + SqlText(name1) + "','" + SqlText(text1) + "','" + SqlText(edatu)
+ @"','SAP',GETDATE(),'EIPAS') END";
                    listSql.Add(strsql);
                }

                // Success is recognised only when the helper returns exactly "操作成功!". Any other
                // text becomes the generic "传输失败!" message, and the helper's own text is not
                // passed back to the caller.
                if (SqlHelper.ExecComplexSQL(listSql, true) == "操作成功!")
                {
                    oflag = "S";
                    messg = "操作成功!";
                }
                else
                {
                    oflag = "E";
                    messg = "传输失败!";
                }
            }
            catch (Exception ex)
            {
                // The log names the last order number assigned, which is the entry being processed
                // when the exception occurred.
                oflag = "E";
                messg = ex.Message;
                LogHelper.WriteLog("GetTeamDayPlan", "订单：" + aufnr + "异常!" + messg);
            }
        }
    }

}
