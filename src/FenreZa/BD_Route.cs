/*
 * Copies SAP operation routings into the MES table BD_ROUTE in two ways. GETBD_ROUTE takes an
 * array pushed in for one material. It checks each operation and resolves its division through
 * SAP_WorkCenter. It then writes either a replacement batch (a DELETE plus inserts) or, if
 * anything failed, only MO_SyncError rows, and reports "S" or "E" through OFLAG and MESSG.
 * SynBD_Route pulls instead. It sends material/plant pairs as XML to the MIIPlanOrder Xacute
 * service, parses the returned T_ROUTE items, writes errors for each item at once, and runs all
 * deletes and inserts in one ExecComplexSQL call. Both methods treat a helper result as success
 * only when it equals "操作成功!".
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Configuration;
using EIPAS.eCommonLibrary;
using EIPAS.eDataAccess;
using System.Xml;

namespace FenreZa
{/// <summary>
 /// BD_Route 的摘要说明
 /// </summary>
    public class BD_Route
    {
         //静态工艺  SAP执行ZFM_GETROUTE_CHANGED  推MES工艺路线
         //最后修改2016年9月1日
         public void GETBD_ROUTE(BD_ROUTEClass[] BD_Rouer, ref string OFLAG, ref string MESSG)
        {
            string strSQL = "";
            string strErrorList = "";
            string strReturn = "";
            // i numbers the entries of strErrorList. It is pre-incremented, so the first message
            // is numbered 1.
            int i = 0;
            // sList gathers the DELETE and the route inserts, and sqlerro gathers MO_SyncError
            // inserts. Only one of the two lists is executed in a call.
            List<string> sList = new List<string>();
            List<string> sqlerro = new List<string>();
            var oBase = new SqlMESHelper();
            try
            {
                // A null array is reported as an error. An empty non-null array fails at index 0
                // and ends in the catch block with OFLAG "E".
                if (BD_Rouer != null)
                {
                    // One material code from the first element drives the DELETE, every error row
                    // and every insert.
                    string sapMeterials = BD_Rouer[0].MATNR;

                    // This query only decides whether a DELETE is queued. When rows exist, the old
                    // routing is replaced as a whole, not merged.
                    strSQL = "SELECT *  FROM  BD_ROUTE WITH(NOLOCK) WHERE MaterialCode='" + SqlText(sapMeterials) + "'";
                    var routeTable = oBase.GetDataTable(strSQL, "");
                    if (routeTable.Rows.Count > 0)
                    {
                        // The DELETE is queued first, so in the batch it runs before the inserts.
                        strSQL = " DELETE FROM BD_ROUTE WHERE MaterialCode='" + SqlText(sapMeterials) + "'";
                        sList.Add(strSQL);
                    }

                    // 根据接收的数据产生添加、修改或删除SQL
                    for (int k = 0; k < BD_Rouer.Length; k++)
                    {
                        string strWerks = BD_Rouer[k].WERKS;//工厂
                        string strOperationsNumber = BD_Rouer[k].VORNR;//工序号

                        string strWorkCenter = BD_Rouer[k].ARBPL;//工作中心
                        // A missing work center is only recorded, and the row continues through
                        // the later checks. Because any error blocks the whole batch, nothing
                        // reaches BD_ROUTE for this material.
                        if (strWorkCenter == null || strWorkCenter == "")
                        {
                            strErrorList = strErrorList + (++i) + "、" + "处理静态工艺时发生异常，物料号：" + sapMeterials + "，工序号：" + strOperationsNumber + "。" + "工作中心为空！";
                        }
                        string strOriginalEquipmentNo = BD_Rouer[k].ENAME;//设备编码
                        string strProductionFactory = BD_Rouer[k].DWERK;//生产工厂
                        string strControlCode = BD_Rouer[k].STEUS;//控制码
                        if (strControlCode == null || strControlCode == "")
                        {
                            strErrorList = strErrorList + (++i) + "、" + "处理静态工艺时发生异常，物料号：" + sapMeterials + "，工序号：" + strOperationsNumber + "。" + "控制码为空！";
                        }
                        // This check follows the empty check, so a "ZP01" operation adds no error
                        // and is simply not sent.
                        if (strControlCode == "ZP01")//等于ZP01是外协委外管理，不予推送到MES
                        {

                            continue;
                        }
                        string strStandardKey = BD_Rouer[k].KTSCH;//标准值关键字
                        string strText = BD_Rouer[k].LTXA1;//文本代码
                        // Only this one text value is replaced by a shorter fixed text. Every
                        // other text passes through unchanged.
                        if (strText == "配作订单默认工序")
                        {
                            strText = "默序";
                        }
                        string strTextCodeData = BD_Rouer[k].LTEXT;//文本内容
                        string strProductionContent = BD_Rouer[k].TMODE;//加工内容
                        string strSetupTime = BD_Rouer[k].VGW02;//准备时间
                        string strmachiningTimeVGW01 = BD_Rouer[k].VGW01;//加工时间
                        string strmachiningTimeMEINH = BD_Rouer[k].MEINH;//单位
                        string strmachiningTimeUMREN = BD_Rouer[k].UMREN;//步骤数1
                        string strmachiningTimeUMREZ = BD_Rouer[k].UMREZ;//步骤数2
                        // Empty or null ratio and yield become "0". The other numeric fields are
                        // inserted as the text received.
                        string strWQRatio = string.IsNullOrEmpty(BD_Rouer[k].BMSCH) ? "0" : BD_Rouer[k].BMSCH; //工序负荷工时比例
                        string strYieId = string.IsNullOrEmpty(BD_Rouer[k].USR00) ? "0" : BD_Rouer[k].USR00;//成品率
                        string ToDimensionsVALUE = "";
                        // Plant "9999" gets division "JJ" directly. Any other plant takes
                        // BusinessCode from the SAP_WorkCenter row matching both work center and
                        // plant.
                        if (strProductionFactory == "9999")
                        {
                            //JJ（金加）（事业部）
                            ToDimensionsVALUE = "JJ";
                        }
                        else
                        {
                            //方法二：根据推送过来的工作中心以及工厂唯一确定数据。
                            string strWorkCenterEx = "SELECT swc.BusinessCode FROM SAP_WorkCenter AS swc with(nolock) WHERE swc.SAPWcCode='" + SqlText(strWorkCenter) + "' AND swc.SAPWERK='" + SqlText(strProductionFactory) + "'";
                            ToDimensionsVALUE = oBase.GetFiedValue(strWorkCenterEx, "BusinessCode");
                        }
                        // Both empty and null count as not found. The row then adds a MO_SyncError
                        // insert and a numbered message, and it still goes on to build an insert
                        // that the error branch later discards.
                        if (ToDimensionsVALUE == "" || ToDimensionsVALUE == null)
                        {

                            LogHelper.WriteLog("011 SAP-MES   SAP推静态工艺", "工作中心" + strWorkCenter + ",生产工厂：" + strProductionFactory + "未找到事业部类别！");

                            string strLogMES = "INSERT INTO MO_SyncError(GUID,[type],Identification,ErrowText,CreateUser,CreateDate,cCmpCode,cInvCode)" +
                                "\r\n                            VALUES (NEWID(),'获取静态工艺','同步异常','生产工厂：" + SqlText(strProductionFactory) + ",SAP工作中心：" + SqlText(strWorkCenter) + "未找到事业部类别！'" +
                                ",'系统同步',getdate(),'EIPAS','" + SqlText(sapMeterials) + "')";
                            sqlerro.Add(strLogMES);

                            strErrorList = strErrorList + (++i) + "、" + "处理静态工艺时发生异常，物料号：" + sapMeterials + "，工序号：" + strOperationsNumber + "。" + "未找到事业部！";
                        }
                        // "BJ" operations are dropped silently, after the division lookup and
                        // before any equipment check.
                        if (ToDimensionsVALUE == "BJ")
                        {
                            continue;
                        }
                        // Operations with work center "0000" are neither checked nor inserted.
                        // Only other work centers reach the insert below.
                        if (strWorkCenter != "0000")
                        {
                            if (strProductionFactory != "9999")
                            {
                                // Without an equipment code, the work center only has to exist in
                                // SAP_WorkCenter. With one, BD_WorkCenter must hold the exact pair
                                // of work center and equipment.
                                if (strOriginalEquipmentNo == "" || strOriginalEquipmentNo == null)
                                {
                                    //检测SAP工作中心是否为MES工作中心视图
                                    string strselectWorkCenterToMachine = "SELECT 1 FROM SAP_WorkCenter AS bwc with(nolock) WHERE " +
                                        " bwc.SAPWcCode='" + SqlText(strWorkCenter) + "'";
                                    var comparationSAPTableTwo = oBase.GetDataRow(strselectWorkCenterToMachine, "SAP_WorkCenter");
                                    // A null row means no match. No continue follows, so the
                                    // insert is still built but the batch is blocked by the error.
                                    if (comparationSAPTableTwo == null)
                                    {
                                        string strLogMES = "INSERT INTO MO_SyncError(GUID,[type],Identification,ErrowText,CreateUser,CreateDate,cCmpCode,cInvCode)" +
                                     "\r\n                            VALUES (NEWID(),'获取静态工艺','同步异常','生产工厂：" + SqlText(strProductionFactory) + ",SAP工作中心：" + SqlText(strWorkCenter) + "设备型号为空，且检测到MES工作中心中不存在SAP工作中心！'" +
                                     ",'系统同步',getdate(),'EIPAS','" + SqlText(sapMeterials) + "')";
                                        sqlerro.Add(strLogMES);
                                        strErrorList = strErrorList + (++i) + "、" + "处理静态工艺时发生异常，物料号：" + sapMeterials + "，工序号：" + strOperationsNumber + "。" + "设备型号为空，且检测到MES工作中心中不存在SAP工作中心:" + strWorkCenter + "！";
                                        }

                                }
                                else
                                {
                                    //检测SAP工作中心设备型号是否为MES工作中心视图
                                    string strselectWorkCenterToMachineTwo = "SELECT 1 FROM BD_WorkCenter AS bwc WITH (NOLOCK) WHERE bwc.SAPWcCode='" + SqlText(strWorkCenter) + "'" +
                                        " AND bwc.SAPMachineCode='" + SqlText(strOriginalEquipmentNo) + "'";
                                    var comparationSAPTableOne = oBase.GetDataRow(strselectWorkCenterToMachineTwo, "SAP_WorkCenter");
                                    
                                    if (comparationSAPTableOne == null)
                                    {
                                        string strLogMES = "INSERT INTO MO_SyncError(GUID,[type],Identification,ErrowText,CreateUser,CreateDate,cCmpCode,cInvCode)" +
                                    "\r\n                            VALUES (NEWID(),'获取静态工艺','同步异常','MES工作中心中不存在工作中心:" + SqlText(strWorkCenter) + ",设备型号：" + SqlText(strOriginalEquipmentNo) + "的数据！'" +
                                    ",'系统同步',getdate(),'EIPAS','" + SqlText(sapMeterials) + "')";
                                        sqlerro.Add(strLogMES);
                                        strErrorList = strErrorList + (++i) + "、" + "处理静态工艺时发生异常，MES工作中心中不存在工作中心:" + strWorkCenter + ",设备型号：" + strOriginalEquipmentNo + "的数据";
                                        }

                                }
                            }
                            // Columns map by position, not by name: KTSCH goes to TextCode, LTXA1
                            // to TextCodeName, LTEXT to ProcessContent, TMODE to LinkWay, VGW02 to
                            // aProductionHours, VGW01 to LinkTime, MEINH to UnitOfPricing, UMREN
                            // to Denominator, UMREZ to Molecule, BMSCH to ProcessQty and USR00 to
                            // OriginalQuota. Keep both lists in step when changing either. Values
                            // go through SqlHelper.SqlQ with no quotes written around them here.
                            strSQL = " INSERT INTO BD_ROUTE (GUID,PerDepCode,MaterialCode,OpSeq,MaterialFactory,WorkCenter,Equipment,ProcessFactory,ControlCode,\r\n                        TextCode,TextCodeName,ProcessContent,LinkWay,aProductionHours,LinkTime,UnitOfPricing,Denominator,Molecule, ProcessQty,OriginalQuota,CreateUser,CreateDate,cCmpCode)\r\n                        VALUES (NEWID(),"
                    + SqlHelper.SqlQ(ToDimensionsVALUE) + ","
                    + SqlHelper.SqlQ(sapMeterials) + ","
                    + SqlHelper.SqlQ(strOperationsNumber) + ","
                    + SqlHelper.SqlQ(strWerks) + ","
                    + SqlHelper.SqlQ(strWorkCenter) + ","
                    + SqlHelper.SqlQ(strOriginalEquipmentNo) + ","
                    + SqlHelper.SqlQ(strProductionFactory) + ","
                    + SqlHelper.SqlQ(strControlCode) + ","
                    + SqlHelper.SqlQ(strStandardKey) + ","
                    + SqlHelper.SqlQ(strText) + ","
                    + SqlHelper.SqlQ(strTextCodeData) + ","
                    + SqlHelper.SqlQ(strProductionContent) + ","
                    + SqlHelper.SqlQ(strSetupTime) + ","
                    + SqlHelper.SqlQ(strmachiningTimeVGW01) + ","
                    + SqlHelper.SqlQ(strmachiningTimeMEINH) + ","
                    + SqlHelper.SqlQ(strmachiningTimeUMREN) + ","
                    + SqlHelper.SqlQ(strmachiningTimeUMREZ) + ","
                    + SqlHelper.SqlQ(strWQRatio) + ","
                    + SqlHelper.SqlQ(strYieId) + ",'系统同步',GETDATE(),'EIPAS')";
                            sList.Add(strSQL);
                        }
                    }


                    // Any recorded error means only the MO_SyncError rows are written. The DELETE
                    // and all inserts are dropped, so the existing routing stays as it was.
                    if (strErrorList != "")
                    {
                        strReturn = oBase.ExecMSTCComplexSQL(sqlerro);
                        // A failure while writing the error rows is only logged, and the caller
                        // still receives the numbered error list.
                        if (strReturn != "操作成功!")
                        {
                            LogHelper.WriteLog("011 SAP-MES   SAP推静态工艺", "执行异常时发生异常，异常原因：" + strReturn);
                        }
                        OFLAG = "E";
                        MESSG = strErrorList;
                        return;
                    }

                    // The DELETE and the inserts are sent together in one ExecMSTCComplexSQL call.
                    // Any result other than the success text is reported as a failed insert for
                    // this material.
                    strReturn = oBase.ExecMSTCComplexSQL(sList);
                    if (strReturn != "操作成功!")
                    {
                        LogHelper.WriteLog("011 SAP-MES   SAP推静态工艺", "执行添加时发生异常，异常原因：" + strReturn);
                        OFLAG = "E";
                        MESSG = "物料号：" + sapMeterials + "，MES执行添加时错误!";
                        return;
                    }

                    OFLAG = "S";
                    MESSG = "";
                }
                else
                {
                    LogHelper.WriteLog("011 SAP-MES   SAP推静态工艺", "执行时发生异常，异常原因：" + strReturn);
                    OFLAG = "E";
                    MESSG = "未获取到静态工艺数据";
                }

            }
            catch (Exception ex)
            {
                // Any exception in the method, including from the database helper, ends here and
                // is returned as "E" with the exception message.
                LogHelper.WriteLog("011 SAP-MES   SAP推静态工艺", "执行时发生异常，异常原因：" + ex.Message);
                OFLAG = "E";
                MESSG = "执行过程发生错误，错误原因：" + ex.Message;
            }

        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a '...' literal, and turns null into
        /// an empty string. For example, A'B becomes A''B.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 文件名：BD_Route.cs
        /// 描述  ：SAP调取MES工艺路线
        /// 创建时间：2015/7/21.
        /// </summary>
        /// <param name="PlanOrderMaterial">计划订单工艺路线物料</param>
        /// <returns></returns>
        public string SynBD_Route(DataTable PlanOrderMaterial)
        {
            var eHelper = new SqlMESHelper();
            StringBuilder responseXML = new StringBuilder();
            string sqlroute = "";
            string sql = "";
            string sqlroutes = "";
            List<string> sList = new List<string>();
            //接口传进需要查询的XML格式的字符串
            responseXML.Append("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"" + "no" + "\"?> <ZRFC_GETROUTE_CHANGED> <TABLES> <T_FEVOR> ");
            foreach (DataRow currRow in PlanOrderMaterial.Rows)
            {
                responseXML.Append(" <item><MATNR>" + currRow["MaterialCode"].ToString() + "</MATNR>");
                responseXML.Append("<WERKS>" + currRow["ProductionWorks"].ToString() + "</WERKS></item>");
            }
            responseXML.Append(" </T_FEVOR> </TABLES></ZRFC_GETROUTE_CHANGED>");

            //传输参数
            MIIPlanOrder.InputParams input = new MIIPlanOrder.InputParams();
            input.inputXML = responseXML.ToString();
            LogHelper.WriteLog("AAAbak", responseXML.ToString());

            MIIPlanOrder.XacuteWSSoapClient WS = new MIIPlanOrder.XacuteWSSoapClient();
            // The credentials come from the loginname and loginpwd fields, which are read from app
            // settings when the instance is created.
            MIIPlanOrder.Rowset results = WS.Xacute(loginname, loginpwd, input);
            WS.Close();
            int sum = results.Row.Count();
            // Only the first returned row is read. Its OFLAG decides success, and its outputXML
            // holds the routes.
            if (sum > 0)
            {
                string OFLAG = results.Row[0].OFLAG;
                string MESSG = results.Row[0].MESSG;
                StringBuilder outputxml = new StringBuilder(results.Row[0].outputXML);


                // Both "S" and "W" lead to parsing. Any other flag returns the failure text
                // together with MESSG.
                if (OFLAG != "S" && OFLAG != "W")
                {
                    LogHelper.WriteLog("MES同步推送静态工艺", MESSG);
                    return "MII调用SAP失败！失败原因：" + MESSG;
                }
                else
                {

                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(outputxml.ToString());
                    // The routes are expected at ZRFC_GETROUTE_CHANGED/TABLES/T_ROUTE. This method
                    // has no try block, so a missing node or bad XML throws to the caller.
                    XmlNode node = (XmlNode)(doc.SelectSingleNode("ZRFC_GETROUTE_CHANGED").SelectSingleNode("TABLES")).SelectSingleNode("T_ROUTE");
                    XmlNodeList nodeList = node.SelectNodes("item");


                    foreach (XmlNode children in nodeList)
                    {

                        sqlroutes = "DELETE FROM BD_ROUTE WHERE MaterialCode='" + SqlText(children["MATNR"].InnerText) + "'";
                        // sqlroute is reset for each item, so an error logged for an earlier item
                        // has no effect on this one.
                        sqlroute = "操作成功!"; //删除与添加在同一事务中执行

                        string matnr = children["MATNR"].InnerText;//物料编码
                        string werks = children["WERKS"].InnerText;//工厂
                        string vornr = children["VORNR"].InnerText;//工序号
                        string arbpl = children["ARBPL"].InnerText;//工作中心名称
                        //如果工作中心为空 写入错误队列
                        if (arbpl == null || arbpl == "")
                        {
                            string strLogRouteError = "INSERT INTO MO_SyncError(GUID,[type],Identification,ErrowText,CreateUser,CreateDate,cCmpCode,cInvCode)" +
                            "\r\n                           VALUES (NEWID(),'获取静态工艺','同步异常','处理静态工艺时发生异常，物料号：" + SqlText(matnr) + "，工序号：" + SqlText(vornr) + "。工作中心为空！'" +
                            ",'系统同步',getdate(),'EIPAS','" + SqlText(children["MATNR"].InnerText) + "')";
                            sqlroute = eHelper.ExecuteSql(strLogRouteError);
                            continue;
                        }
                        string ename = children["ENAME"].InnerText;//设备编码
                        string dwerk = children["DWERK"].InnerText;//生产工厂

                        string steus = children["STEUS"].InnerText;//控制码
                        if (steus == null || steus == "")
                        {
                            string strLogRouteError = "INSERT INTO MO_SyncError(GUID,[type],Identification,ErrowText,CreateUser,CreateDate,cCmpCode,cInvCode)" +
                            "\r\n                           VALUES (NEWID(),'获取静态工艺','同步异常','处理静态工艺时发生异常，物料号：" + SqlText(matnr) + "，工序号：" + SqlText(vornr) + "。控制码为空！'" +
                            ",'系统同步',getdate(),'EIPAS','" + SqlText(children["MATNR"].InnerText) + "')";
                            sqlroute = eHelper.ExecuteSql(strLogRouteError);
                            continue;
                        }
                        string ktsch = children["KTSCH"].InnerText;//标准值关键字
                        string ltxa1 = children["LTXA1"].InnerText;//文本代码
                        string ltext = children["LTEXT"].InnerText;//文本内容
                        string tmode = children["TMODE"].InnerText;//加工内容
                        string Vgw02 = children["VGW02"].InnerText;//准备时间
                        string Vgw01 = children["VGW01"].InnerText;//加工时间
                        string meinh = children["MEINH"].InnerText;//单位
                        string umren = children["UMREN"].InnerText;//步骤数1
                        string umrez = children["UMREZ"].InnerText;//步骤数2
                        string wqratios = string.IsNullOrEmpty(children["BMSCH"].InnerText) ? "0" : children["BMSCH"].InnerText; //工序负荷比例
                        string yield = string.IsNullOrEmpty(children["USR00"].InnerText) ? "0" : children["USR00"].InnerText; //成品率

                        string ToDimensionsVALUE = "";
                        // Same division rule as in GETBD_ROUTE, but this path has no "BJ" skip and
                        // no "0000" skip.
                        if (dwerk == "9999") //偶发性事件 dwerk 字段会填写金加的数据，逻辑中没有考虑 bug处理
				        {
                            //JJ（金加）（事业部）
                            ToDimensionsVALUE = "JJ";
                        }
                        else
                        {
                            //方法二：根据推送过来的工作中心以及工厂唯一确定数据。
                            string strWorkCenterEx = "SELECT swc.BusinessCode FROM SAP_WorkCenter AS swc with(nolock) WHERE swc.SAPWcCode='" + SqlText(arbpl) + "' AND swc.SAPWERK='" + SqlText(dwerk) + "'";
                            ToDimensionsVALUE = eHelper.GetFiedValue(strWorkCenterEx, "BusinessCode");//所属事业部
                        }
                        // An unknown division is logged, and the item is skipped before any
                        // equipment check.
                        if (ToDimensionsVALUE == "" || ToDimensionsVALUE == null)
                        {
                            LogHelper.WriteLog("011 SAP-MES   SAP推静态工艺", "工作中心" + arbpl + ",生产工厂："+ dwerk + "未找到事业部类别！");

                            string strLogRouteError = "INSERT INTO MO_SyncError(GUID,[type],Identification,ErrowText,CreateUser,CreateDate,cCmpCode,cInvCode)" +
                            "\r\n                            VALUES (NEWID(),'获取静态工艺','同步异常','生产工厂：" + SqlText(dwerk) + ",SAP工作中心：" + SqlText(arbpl) + "未找到事业部类别！'" +
                            ",'系统同步',getdate(),'EIPAS','" + SqlText(matnr) + "')";
                            sqlroute = eHelper.ExecuteSql(strLogRouteError);
                            continue;
                        }

                        if (dwerk != "9999") //偶发性事件 dwerk 字段会填写金加的数据，逻辑中没有考虑 bug处理
                        {

                            // With no equipment code, any SAP_WorkCenter row for the work center
                            // is enough. Otherwise the pair must match in SAP_WorkCenter, whereas
                            // GETBD_ROUTE checks this pair in BD_WorkCenter.
                            if (ename == "" || ename == null)
                            {
                                //<!--方法一：根据SAP工作中心查询相应的MES工作中心，若查询的MES工作中心存在，则推产品工艺相应的数据-->
                                string strMESWcCode = "SELECT * FROM SAP_WorkCenter AS bwc with(nolock) WHERE bwc.SAPWcCode='" + SqlText(arbpl) + "'";
                                var strMESWcCodeTbl = eHelper.GetDataRow(strMESWcCode, "SAP_WorkCenter");
                                if (strMESWcCodeTbl == null)
                                {
                                    string strLogRouteError = "INSERT INTO MO_SyncError(GUID,[type],Identification,ErrowText,CreateUser,CreateDate,cCmpCode,cInvCode)" +
                                     "\r\n                            VALUES (NEWID(),'获取静态工艺','同步异常','生产工厂：" + SqlText(dwerk) + ",SAP工作中心：" + SqlText(arbpl) + "设备型号为空，且检测到MES工作中心中不存在SAP工作中心！'" +
                                     ",'系统同步',getdate(),'EIPAS','" + SqlText(matnr) + "')";
                                    sqlroute = eHelper.ExecuteSql(strLogRouteError);
                                    continue;
                                    //MES工作中心不存在时进入下一个循环 接口返回错误信息
                                }

                            }
                            else
                            {
                                /*    <!--方法二：根据SAP工作中心、设备型号查询相应的MES工作中心，若查询的MES工作中心存在，则推产品工艺相应的数据-->*/
                                string strMESBDWC = "SELECT * FROM SAP_WorkCenter AS bwc WITH (NOLOCK) WHERE bwc.SAPWcCode='" + SqlText(arbpl) + "' AND bwc.SAPMachineCode='" + SqlText(ename) + "'";
                                var strMESBDWCTbl = eHelper.GetDataRow(strMESBDWC, "SAP_WorkCenter");
                                if (strMESBDWCTbl == null)
                                {
                                    string strLogRouteError = "INSERT INTO MO_SyncError(GUID,[type],Identification,ErrowText,CreateUser,CreateDate,cCmpCode,cInvCode)" +
                                "\r\n                            VALUES (NEWID(),'获取静态工艺','同步异常','MES工作中心中不存在工作中心:" + SqlText(arbpl) + ",设备型号：" + SqlText(ename) + "的数据！'" +
                                ",'系统同步',getdate(),'EIPAS','" + SqlText(matnr) + "')";
                                    sqlroute = eHelper.ExecuteSql(strLogRouteError);
                                    continue;
                                }
                            }
                        }

                        if (sqlroute == "操作成功!")
                        {
                            // The column order and positional mapping are the same as the insert
                            // in GETBD_ROUTE. Values are quoted here and escaped with SqlText.
                            sql = "INSERT INTO BD_ROUTE (GUID,PerDepCode,MaterialCode,OpSeq,MaterialFactory,WorkCenter,Equipment,ProcessFactory,ControlCode,\r\n                    TextCode,TextCodeName,ProcessContent,LinkWay,aProductionHours,LinkTime,UnitOfPricing,Denominator,Molecule, ProcessQty,OriginalQuota,CreateUser,CreateDate,cCmpCode)\r\n                    VALUES (NEWID(),'"
                            + SqlText(ToDimensionsVALUE) + "','"
                            + SqlText(children["MATNR"].InnerText) + "','"
                            + SqlText(children["VORNR"].InnerText) + "','"
                            + SqlText(children["WERKS"].InnerText) + "','"
                            + SqlText(arbpl) + "','"
                            + SqlText(ename) + "',"
                            + "'" + SqlText(children["DWERK"].InnerText) + "','"
                            + SqlText(children["STEUS"].InnerText) + "','"
                            + SqlText(children["KTSCH"].InnerText) + "','"
                            + SqlText(children["LTXA1"].InnerText) + "','"
                            + SqlText(children["LTEXT"].InnerText) + "','"
                            + SqlText(children["TMODE"].InnerText) + "',"
                            + "'" + SqlText(children["VGW02"].InnerText) + "','"
                            + SqlText(children["VGW01"].InnerText) + "','"
                            + SqlText(children["MEINH"].InnerText) + "','"
                            + SqlText(children["UMREN"].InnerText) + "','"
                            + SqlText(children["UMREZ"].InnerText) + "','"
                            + SqlText(wqratios) + "',";

                            // The yield is read again from the XML and defaults to "0" when empty,
                            // matching the yield variable above.
                            string yieds = children["USR00"].InnerText;
                            if (yieds == "" || yieds == null) { yieds = "0"; }

                            sql = sql + "'" + SqlText(yieds) + "','系统同步',GETDATE(),'EIPAS')";
                            // Contains keeps one DELETE per material. When a response mixes
                            // materials, each material's old routes are cleared before its first
                            // new row.
                            if (!sList.Contains(sqlroutes)) sList.Add(sqlroutes);
                            sList.Add(sql);
                        }
                    }
                    // All queued deletes and inserts run in one ExecComplexSQL call. Its result
                    // text is returned as-is on success and with an error prefix otherwise.
                    sqlroutes = eHelper.ExecComplexSQL(sList, true);
                    if (sqlroutes !="操作成功!")
                    {
                       return "添加静态工艺时出错！错误原因：" +sqlroutes ;
                    }
                    return sqlroutes;
                }
            }
            else
            {
                // Returned when the service sends back no row, before any database change.
                return "MII没有数据传出！";
            }
        }

        /// <summary>
        /// Read from app settings each time an instance is created. SynBD_Route passes them to
        /// Xacute. A missing key leaves the field null.
        /// </summary>
        public string loginname = ConfigurationManager.AppSettings["LoginName"];
        public string loginpwd = ConfigurationManager.AppSettings["Loginpwd"];
    }
}
