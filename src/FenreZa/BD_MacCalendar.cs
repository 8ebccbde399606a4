/*
 * Moves calendar and attendance data from incoming arrays into SQL Server tables through
 * SqlMESHelper. Each statement is built as SQL text, statements run in batches, and the text each
 * batch returns decides success. GetAttendance turns each attendance record into an
 * update-or-insert keyed by WorkCode. GETWorkingDay deletes a span's non-protected rows from four
 * calendar tables, rebuilds working-day, machine, person and work-center rows, and then recomputes
 * machine state details by calling GetCalendar. GetCalendar splits a machine or person calendar
 * view into per-day segments with start, stop and hours, and outcomes come back as "S" or "E"
 * flags with message strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Data;
using System.Data.SqlClient;
using EIPAS.eDataAccess;
using EIPAS.eCommonLibrary;
using System.Configuration;
using System.ServiceModel;
using OBDAVIA.model;
using FenreZa.PublicClass;
using FenreZa.BD;

namespace FenreZa
{
    /// <summary>
    /// 工厂日历接口
    /// </summary>
    public class BD_MacCalendar
    {
        /// <summary>
        /// Read from the LoginName app setting when the object is constructed.
        /// ConfigurationManager.AppSettings returns null for a missing key, so this field is null
        /// when the setting is absent.
        /// </summary>
        public string loginname = System.Configuration.ConfigurationManager.AppSettings["LoginName"];
        /// <summary>
        /// Read the same way from the Loginpwd key, and also null when that key is absent.
        /// </summary>
        public string loginpwd = System.Configuration.ConfigurationManager.AppSettings["Loginpwd"];
        /// <summary>
        /// 考勤信息新增
        /// </summary>
        public void GetAttendance(Attendance[] Attendance, out string oflag, out string messg)
        {
            // Upserts a batch of attendance records and reports the outcome through oflag ("S" or
            // "E") and messg. Every record becomes one SQL statement in strArr, and all of them
            // are sent in a single ExecComplexSQL call, so the caller sees one result for the
            // whole batch rather than one per record. Querysql and the seven field strings are
            // reused across loop iterations, and each iteration overwrites them before use.
            String Querysql = string.Empty;

            string workcode = string.Empty;
            string form = string.Empty;
            string isfull = string.Empty;
            string startdate = string.Empty;
            string starttime = string.Empty;
            string enddate = string.Empty;
            string endtime = string.Empty;
            // One helper instance serves the whole batch. strArr keeps the statements in array
            // order, so a WorkCode that appears twice yields two statements, and if they run in
            // list order the second one takes the update path on the row the first one wrote.
            SqlMESHelper sqlhelper = new SqlMESHelper();//access数据库操作类
            List<string> strArr = new List<string>();
            try
            {
                // A null array is the only input rejected up front: it sets "E" with a fixed
                // message and makes no database call. An empty array passes this check and reaches
                // ExecComplexSQL with an empty list, and the returned text then decides the flag.
                if (Attendance != null)
                {
                    for (int i = 0; i < Attendance.Length; i++)
                    {
                        // Each field is converted with ToString and every single quote is doubled,
                        // which is how a quote is written inside a T-SQL string literal; for
                        // example ab'c becomes ab''c. If a field is null, ToString throws and
                        // control jumps to the catch block, so the whole batch is reported as
                        // failed and nothing is executed.
                        workcode = Attendance[i].workcode.ToString().Replace("'", "''");
                        form = Attendance[i].form.ToString().Replace("'", "''");
                        isfull = Attendance[i].isfull.ToString().Replace("'", "''");
                        startdate = Attendance[i].startdate.ToString().Replace("'", "''");
                        starttime = Attendance[i].starttime.ToString().Replace("'", "''");
                        enddate = Attendance[i].enddate.ToString().Replace("'", "''");
                        endtime = Attendance[i].endtime.ToString().Replace("'", "''");
                        // The statement is a T-SQL if exists / else block keyed only on WorkCode.
                        // An existing row has its six schedule columns overwritten; otherwise a
                        // new row gets a server-generated GUID, a fixed creator code, the server
                        // time from getdate() and the fixed company code. Values are embedded as
                        // text literals, so the BD_Attendance column types decide how the date and
                        // time text is converted.
                        Querysql = "if exists (select 1 from BD_Attendance with(nolock) where WorkCode='" + workcode + "')\r\n" +
                            "update BD_Attendance set\r\n" +
                            "Form='" + form + "',IsFull='" + isfull + "',StartDate='" + startdate + "',\r\n" +
                            "StartTime='" + starttime + "',EndDate='" + enddate + "',EndTime='" + endtime + "'\r\n" +
                            "where WorkCode='" + workcode + "'\r\n"+
                            "else\r\n" +
                            "insert into BD_Attendance\r\n" +
                            "(GUID,WorkCode,Form,IsFull,StartDate,StartTime,EndDate,EndTime,cCrePsnCode,cCreDate,cCmpCode)\r\n" +
                            "values\r\n" +
                            "(newid(),'" + workcode + "','" + form + "','" + isfull + "','" + startdate + "','" + starttime + "','" + enddate + "','" + endtime + "','OA',getdate(),'EIPAS')"; 
                        strArr.Add(Querysql);
                    }

                    // All statements go to the helper in one call with the second argument true,
                    // and the method only interprets the returned text by comparing it with the
                    // helper's success message. Any other text, such as an error description, is
                    // passed back unchanged in messg with flag "E".
                    messg = sqlhelper.ExecComplexSQL(strArr, true);//调用通用更新方法　更新数据库
                    // This is an exact text comparison, so any difference from the success
                    // message, even in punctuation, counts as failure.
                    if (messg != "操作成功!")
                    {
                        oflag = "E";
                    }
                    else
                    {
                        oflag = "S";
                        // On success messg is cleared, so callers should test oflag rather than
                        // the message text to detect success.
                        messg = "";
                    }
                }
                else
                {
                    oflag = "E";
                    messg = "未解析到信息!";
                }
            }
            catch (Exception ex)
            {
                // Concatenating the exception calls its ToString, so the log and messg carry the
                // type, message and stack trace, not only ex.Message as GETWorkingDay uses.
                LogHelper.WriteLog("GetAttendance", "执行时发生异常，异常原因：" + ex);
                oflag = "E";
                messg = "传输失败：" + ex;
            }


        }
        /// <summary>
        /// 日历初始化数据传输
        /// </summary>
        /// <param name="BD_MacCalendar"></param>
        /// <param name="OFLAG"></param>
        /// <param name="MESSG"></param>
        public void GETWorkingDay(BD_MacCalendarClass[] BD_MacCalendar, ref string OFLAG, ref string MESSG)
        {
            // Rebuilds the calendar for the span covered by the incoming days, in a fixed order.
            // First the reference lists are read and the old rows in the span are deleted in one
            // batch. Then four statement lists are built day by day and each list runs in its own
            // call, with machine-state details recomputed only after the machine list succeeds.
            // OFLAG and MESSG are ref parameters: MESSG is mostly appended to, and once any batch
            // sets OFLAG to "E", later successful batches keep it "E".
            string qrySql = "";
            string sql = "";
            string sql2 = "";
            List<string> strArr = new List<string>();
            List<string> strArr2 = new List<string>();
            List<string> strArr3 = new List<string>();
            List<string> strArr4 = new List<string>();
            // A single helper serves every query and batch in this method, including the lookups
            // and updates inside the nested machine-state loop.
            SqlMESHelper AccHelper = new SqlMESHelper();//access数据库操作类
            try
            {
                // A null array returns "E" immediately. An empty array passes this check, but
                // BD_MacCalendar[0] below then throws an index exception, which the outer catch
                // reports as "E".
                if (BD_MacCalendar != null)
                {
                    // Machines of the fixed company code. This list drives both the per-day
                    // machine calendar inserts and the later machine-state recompute, and MacName
                    // is read only for the detail rows written there.
                    string macinfoSql = @"SELECT MacCode,MacName FROM BD_Machine WITH(NOLOCK) 
                               WHERE cCmpCode='EIPAS'";
                    DataTable macinfoTable = AccHelper.GetDataTable(macinfoSql, "BD_Machine");
                    // Only people in department BJ with state ZH and a positive PerAbilityNum
                    // receive person calendar rows. The person delete below has no person filter,
                    // so in the span it also removes non-'MES' rows of people outside this
                    // selection.
                    string perinfoSql = @"SELECT PersonCode,TeamCode FROM BD_Person
WHERE PerDepCode='BJ' AND PerState='ZH' AND PerAbilityNum>0";
                    DataTable perinfoTable = AccHelper.GetDataTable(perinfoSql, "BD_Person");

                    // Every work center listed here gets one BD_WCCalendar insert per incoming
                    // day, whether the day is working or not. Only sapwccode is read from this
                    // table.
                    string wcsql = @"select sapwccode,WorkshopCode from SAP_WorkCenter";
                    DataTable wcTable = AccHelper.GetDataTable(wcsql, "SAP_WorkCenter");

                    // length is both the loop bound below and the index base for the last element.
                    int length = BD_MacCalendar.Length;
                    // The span comes from the first and last array elements, not from the minimum
                    // and maximum, so the deletes cover exactly the intended days only when the
                    // days arrive in ascending order. CALDATE must render as exactly eight digits
                    // in yyyyMMdd form; anything else makes ParseExact throw, and the call ends in
                    // the catch with "E". The parsed dates are reformatted as yyyy-MM-dd, the text
                    // used in every SQL statement below.
                    string startDate = DateTime.ParseExact(BD_MacCalendar[0].CALDATE.ToString(), "yyyyMMdd", null).ToString("yyyy-MM-dd");
                    string endDate = DateTime.ParseExact(BD_MacCalendar[length - 1].CALDATE.ToString(), "yyyyMMdd", null).ToString("yyyy-MM-dd");
                    // The span is logged before any delete runs, so the log shows the intended
                    // range even when a later step fails.
                    LogHelper.WriteLog("SAP-MES   SAP推工作日", "开始日历：" + startDate + "   结束日历:" + endDate);
                    //工厂日历
                    List<string> deleteList = new List<string>();

                    //删除以前的日历
                    qrySql = @"
                                DELETE FROM BD_MacCalendar 
                                WHERE cCalDate>="+SqlHelper.SqlQ(startDate)+@"
	                                AND cCalDate<="+SqlHelper.SqlQ(endDate)+@"
                                    AND ISNULL(CreateUser,'')!='MES'
	                                AND	cMacCode  in (SELECT MacCode  
                                                      FROM BD_Machine WITH(NOLOCK) 
                                                      WHERE cCmpCode='EIPAS')
	                                AND cCmpCode='EIPAS'";
                    // Machine calendar rows in the span are removed only for machines of the fixed
                    // company code, and only when CreateUser is not 'MES'; through ISNULL a null
                    // CreateUser counts as not 'MES'. Rows created with 'MES' survive, and the
                    // insert loop later skips those machine-days instead of adding a second row.
                    deleteList.Add(qrySql);
                    // Person calendar rows in the span are removed for everyone, with no company
                    // or person filter, sparing only rows whose CreateUser is 'MES'. The insert
                    // loop skips person-days that still have such a row.
                    qrySql = @"
                                DELETE FROM BD_PersonCalendar 
                                WHERE cCalDate>="+SqlHelper.SqlQ(startDate)+@"
	                                AND cCalDate<="+SqlHelper.SqlQ(endDate)+@"
                                    AND ISNULL(CreateUser,'')!='MES'";
                    deleteList.Add(qrySql);
                    // Work-center rows follow a different rule: only rows whose ModifyUser is null
                    // or empty are deleted, so edited rows survive. The work-center inserts below
                    // do no existence check, so a kept row and a new row can both exist for the
                    // same day and work center.
                    qrySql = @"delete from BD_WCCalendar where Caldate >= "+SqlHelper.SqlQ(startDate)+@" 
                                  and  Caldate <= "+SqlHelper.SqlQ(endDate)+@"
                                  and  ISNULL(ModifyUser,'') = ''
                                  and  cCmpCode='EIPAS'";
                    deleteList.Add(qrySql);
                    // All BD_IfWorking rows of the company code in the span are deleted, with no
                    // creator filter, so this table is fully rewritten from the incoming days.
                    qrySql = @"DELETE FROM BD_IfWorking 
                                WHERE CalDate>="+SqlHelper.SqlQ(startDate)+@"
	                                AND CalDate<="+SqlHelper.SqlQ(endDate)+@"
	                                AND cCmpCode='EIPAS'";
                    deleteList.Add(qrySql);
                    // The four deletes go in one call and must succeed before any insert statement
                    // is built. On failure the method sets "E", puts the helper's text into MESSG
                    // and skips the whole insert and recompute section.
                    sql = AccHelper.ExecComplexSQL(deleteList, true);
                    if (sql != "操作成功!")
                    {
                        LogHelper.WriteLog("SAP-MES   SAP推工作日", "执行删除旧日历时出错，异常原因：" + sql);
                        OFLAG = "E";
                        MESSG = "日历：MES执行删除旧日历时出错!" + sql;
                    }
                    else
                    {
                        #region 添加数据
                        // Each incoming day adds one BD_IfWorking statement and one work-center
                        // statement per work center. Only days not marked "X" add machine and
                        // person statements, and each of those passes the existence check first.
                        for (int i = 0; i < length; i++)
                        {
                            LogHelper.WriteLog("SAP-MES   SAP推工作日", "当天的日历：" + BD_MacCalendar[i].CALDATE.ToString());
                            //工厂日历
                            string CalDate = DateTime.ParseExact(BD_MacCalendar[i].CALDATE.ToString(), "yyyyMMdd", null).ToString("yyyy-MM-dd");
                            // IFWORKING is compared with the exact text "X". Any other value,
                            // including null or an empty string, takes the second branch, which
                            // writes IfWorking 1 and creates machine and person rows.
                            string IfWorking = BD_MacCalendar[i].IFWORKING;
                            // Days marked "X" store IfWorking 0 and work-center ifWorking '0' and
                            // get no new machine or person rows. After the delete above, only
                            // their surviving 'MES' rows remain for those days.
                            if (IfWorking == "X")
                            {
                                qrySql = @"INSERT INTO BD_IfWorking 
                                ([GUID],[IfWorking],[CalDate],[CreateUser],[cCmpCode]) 
                            VALUES(NEWID()," + 0 + ",'" + CalDate + "','SAP','EIPAS')";
                                strArr.Add(qrySql);

                                //工作中心日历
                                for (int k = 0; k < wcTable.Rows.Count; k++)
                                {
                                    // Work-center codes have their quotes doubled before being
                                    // embedded. CalDate comes from DateTime formatting and is
                                    // inserted as is.
                                    string wcCode = wcTable.Rows[k]["sapwccode"].ToString();
                                    // Work-center rows are written with CreateUser 'MES' and the
                                    // server time, unlike the machine and person rows. The delete
                                    // above ignores CreateUser for this table and looks only at
                                    // ModifyUser.
                                    qrySql = @"INSERT INTO BD_WCCalendar(GUID,CalDate,WorkCenter,ifWorking,CreateUser,CreateDate,cCmpCode) 
                                                                              VALUES(NEWID(),'" + CalDate + "','" + wcCode.Replace("'", "''") + "','0','MES',GETDATE(),'EIPAS')";
                                    strArr4.Add(qrySql);
                                }
                            }
                            else
                            {
                                // Any day not marked "X" counts as working and stores IfWorking 1.
                                qrySql = @"INSERT INTO BD_IfWorking 
                                ([GUID],[IfWorking],[CalDate],[CreateUser],[cCmpCode]) 
                            VALUES(NEWID()," + 1 + ",'" + CalDate + "','SAP','EIPAS')";
                                strArr.Add(qrySql);

                                //设备日历
                                string macCode = string.Empty;
                                // macCode and perCode are declared once per day and overwritten
                                // for each machine and person in the loops below.
                                string perCode = string.Empty;
                                for (int n = 0; n < macinfoTable.Rows.Count; n++)
                                {
                                    macCode = macinfoTable.Rows[n]["MacCode"].ToString();
                                    // Before each insert, one query checks whether a row with
                                    // CreateUser 'MES' already exists for that machine and day.
                                    // Such rows survived the delete, and skipping them keeps one
                                    // row per machine-day. This costs one round trip per machine
                                    // per working day; for example, 30 machines over 20 working
                                    // days make 600 lookups before any insert runs.
                                    qrySql = @"SELECT 1 FROM BD_MacCalendar WITH (NOLOCK) 
                                           WHERE cMacCode='" + macCode.Replace("'", "''") + @"' AND ISNULL(CreateUser,'')='MES' AND cCalDate="+SqlHelper.SqlQ(CalDate)+@"
                                           AND cCmpCode='EIPAS'";
                                    DataTable dataTable = AccHelper.GetDataTable(qrySql, "BD_MacCalendar");
                                    // A found row triggers continue, so no new row is added and
                                    // the existing 'MES' row is left unchanged.
                                    if (dataTable.Rows.Count > 0)
                                    {
                                        continue;
                                    }
                                    //lastDate 班次信息删除再更新， 已经存在就跳过
                                    qrySql = @"
                                INSERT INTO BD_MacCalendar(
	                                [GUID]
	                                ,[cMacCode]
	                                ,[cCalDate]
	                                ,[cDShiftCode]
	                                ,[cNShiftCode]
                                    ,[cKShiftCode]
                                    ,[CreateUser]
	                                ,[cCmpCode]
                                )
                                VALUES(
	                                NEWID()
	                                ,"+SqlHelper.SqlQ(macCode)+@"
	                                ,"+SqlHelper.SqlQ(CalDate)+@"
	                                ,'A002'
	                                ,''
                                    ,''
                                    ,'SAP'
	                                ,'EIPAS')";
                                    // New machine rows carry a fixed code in cDShiftCode, empty
                                    // cNShiftCode and cKShiftCode, and a creator other than 'MES'.
                                    // A later run over the same span therefore deletes and
                                    // rewrites them.
                                    strArr2.Add(qrySql);
                                }

                                //人员日历
                                for (int n = 0; n < perinfoTable.Rows.Count; n++)
                                {
                                    // teamCode is copied from BD_Person into cTeamCode, so each
                                    // person-day row records the team read at the time of this
                                    // run.
                                    perCode = perinfoTable.Rows[n]["PersonCode"].ToString();
                                    string teamCode = perinfoTable.Rows[n]["TeamCode"].ToString();
                                    // This is the same existence check as for machines, keyed on
                                    // cPersonCode, day and company code. A surviving 'MES' row for
                                    // that person-day causes the person to be skipped for that
                                    // day.
                                    qrySql = @"SELECT 1 FROM BD_PersonCalendar WITH (NOLOCK) 
                                           WHERE cPersonCode='" + perCode.Replace("'", "''") + @"' AND ISNULL(CreateUser,'')='MES' AND cCalDate="+SqlHelper.SqlQ(CalDate)+@"
                                           AND cCmpCode='EIPAS'";
                                    DataTable dataTable = AccHelper.GetDataTable(qrySql, "BD_PersonCalendar");
                                    if (dataTable.Rows.Count > 0)
                                    {
                                        continue;
                                    }
                                    //lastDate 班次信息删除再更新， 已经存在就跳过
                                    qrySql = @"
                            INSERT INTO BD_PersonCalendar(
	                            [GUID],
	                            cTeamCode,
                                [cPersonCode],
	                            [cCalDate],
	                            [cDShiftCode],
	                            [cNShiftCode],
	                            [cCmpCode],
                                [CreateUser]
                            )
                            VALUES(
	                            NEWID(),
                                "+SqlHelper.SqlQ(teamCode)+@",
	                            "+SqlHelper.SqlQ(perCode)+@",
	                            "+SqlHelper.SqlQ(CalDate)+@",
	                            'A001',
	                            '',
                                'EIPAS',
                                'SAP'
                            )";
                                    // Person rows get a fixed code in cDShiftCode, an empty
                                    // cNShiftCode and the same non-'MES' creator as machine rows.
                                    strArr3.Add(qrySql);
                                }

                                //工作中心日历
                                for (int k = 0; k < wcTable.Rows.Count; k++)
                                {
                                    string wcCode = wcTable.Rows[k]["sapwccode"].ToString();
                                    // Working days write work-center ifWorking '1', the
                                    // counterpart of the '0' written for "X" days, so every listed
                                    // work center gets a row for every incoming day.
                                    qrySql = @"INSERT INTO BD_WCCalendar(GUID,CalDate,WorkCenter,ifWorking,CreateUser,CreateDate,cCmpCode) 
                                                                              VALUES(NEWID(),'" + CalDate + "','" + wcCode.Replace("'", "''") + "','1','MES',GETDATE(),'EIPAS')";
                                    strArr4.Add(qrySql);
                                }
                            }
                        }
                        #endregion

                        #region 保存数据
                        LogHelper.WriteLog("SAP-MES   SAP推工作日", "添加日历记录,准备执行");
                        // The IfWorking batch runs first. Its result alone sets OFLAG to "S" or
                        // "E", replacing whatever the caller passed in, and later batches can only
                        // keep that value or turn it into "E".
                        sql = AccHelper.ExecComplexSQL(strArr, true);
                        LogHelper.WriteLog("SAP-MES   SAP推工作日", "添加日历记录,执行结果" + sql);
                        if (sql == "操作成功!")
                        {
                            LogHelper.WriteLog("SAP-MES   SAP推工作日", "执行结果：添加记录同步记录成功!");
                            OFLAG = "S";
                            MESSG = "添加记录同步记录成功!";
                        }
                        else
                        {
                            LogHelper.WriteLog("SAP-MES   SAP推工作日", "执行添加时发生异常，异常原因：" + sql);
                            OFLAG = "E";
                            // On failure a fixed text is appended to the caller's MESSG. The
                            // helper's own error text goes only to the log.
                            MESSG = MESSG + "设备日历：MES执行添加同步记录时错误!";
                        }

                        LogHelper.WriteLog("SAP-MES   SAP推工作日", "添加设备日历,准备执行");
                        // Machine rows are written next, and the machine-state details are
                        // recomputed only if this batch succeeds. If it fails the recompute is
                        // skipped, whatever the IfWorking batch did.
                        sql = AccHelper.ExecComplexSQL(strArr2, true);
                        LogHelper.WriteLog("SAP-MES   SAP推工作日", "添加设备日历,执行结果" + sql);
                        if (sql == "操作成功!")
                        {
                            // The recompute walks every machine of the company code, including
                            // machines whose days were all skipped by the existence check.
                            for (int n = 0; n < macinfoTable.Rows.Count; n++)
                            {
                                string macCode = macinfoTable.Rows[n]["MacCode"].ToString();
                                string macName = macinfoTable.Rows[n]["MacName"].ToString();
                                #region 更新设备的班次时间
                                // The query finds state headers that have at least one detail row
                                // for this machine with StartDate inside the sync span. The period
                                // recomputed is then set by the header's own StartDate, StartTime,
                                // StopDate and StopTime, even when it reaches outside the span.
                                sql2 = @" SELECT * FROM  BD_MachineState WITH (NOLOCK)
                                    WHERE GUID IN(SELECT StateGUID FROM BD_MachineState_dtl AS bms 
                                    WHERE bms.cMacCode='" + macCode.Replace("'", "''") + @"' 
                                    AND  bms.StartDate>='" + startDate + @"' AND  bms.StartDate<='" + endDate + @"' 
                                    AND bms.cCmpCode='EIPAS')";

                                DataTable tempTable = new DataTable();
                                // Statements for this machine's states are collected in this list
                                // and handed to ExecComplexSQL after each state's delete and
                                // inserts have been added.
                                List<string> stateSqlList = new List<string>();
                                tempTable = AccHelper.GetDataTable(sql2, "BD_MachineState");
                                // A machine with no matching header is left untouched.
                                if (tempTable.Rows.Count > 0)
                                {
                                    for (int m = 0; m < tempTable.Rows.Count; m++)
                                    {
                                        // The header Guid keys both the delete of the old detail
                                        // rows and the StateGUID of the new ones.
                                        string sGuid = tempTable.Rows[m]["Guid"].ToString();
                                        // Start and stop are rebuilt as text: the date part is
                                        // normalized to yyyy-MM-dd and the separately stored time
                                        // is appended after a space. For example, StartDate D with
                                        // StartTime 08:30 becomes D in yyyy-MM-dd form followed by
                                        // 08:30. GetCalendar parses these strings back with
                                        // DateTime.Parse.
                                        string StatSdate = Convert.ToDateTime(tempTable.Rows[m]["StartDate"].ToString()).ToString("yyyy-MM-dd") + " " + tempTable.Rows[m]["StartTime"].ToString();
                                        string StatFdate = Convert.ToDateTime(tempTable.Rows[m]["StopDate"].ToString()).ToString("yyyy-MM-dd") + " " + tempTable.Rows[m]["StopTime"].ToString();
                                        //先删除 在添加 
                                        sql2 = @"  DELETE BD_MachineState_dtl WHERE StateGUID='" + sGuid + @"'    ";
                                        // The delete of the old details is queued before the
                                        // inserts, so in list order the header's details are
                                        // removed first and then rebuilt from the current
                                        // calendar. If GetCalendar yields no segments, the header
                                        // is left with no details.
                                        stateSqlList.Add(sql2);
                                        //方法 计算状态时长
                                        CalendarEntityClass[] _CalendarEntityClass = new CalendarEntityClass[0];
                                        // GetCalendar fills the array through ref, with one slot
                                        // per calendar row in the period. On a parse error, a
                                        // start not before the stop, or an empty result, it leaves
                                        // the array as passed; after an exception the array can be
                                        // partly filled. That is why an empty array goes in and
                                        // its length is checked afterwards.
                                        GetCalendar(FenreZa.PublicClass.PublicClass.CalendarCode.Mac, macCode, StatSdate, StatFdate, ref _CalendarEntityClass);
                                        if (_CalendarEntityClass.Length > 0)
                                        {
                                            for (int cs = 0; cs < _CalendarEntityClass.Length; cs++)
                                            {
                                                // A slot stays null for a day whose computed hours
                                                // are zero or less, or when GetCalendar stopped on
                                                // an exception, so each slot is checked before use.
                                                if (_CalendarEntityClass[cs] != null)
                                                {
                                                    // These values are already text formatted by
                                                    // GetCalendar: yyyy-MM-dd dates, the current
                                                    // culture's short time, and the decimal's ToString
                                                    // for hours. They are embedded into the insert
                                                    // unchanged.
                                                    string sStartDate = _CalendarEntityClass[cs].StartDate;
                                                    string sStartTime = _CalendarEntityClass[cs].StartTime;
                                                    string sStopDate = _CalendarEntityClass[cs].StopDate;
                                                    string sStopTime = _CalendarEntityClass[cs].StopTime;
                                                    string sWkHours = _CalendarEntityClass[cs].WkHours;
                                                    //先删除在添加
                                                    sql2 = @"INSERT INTO BD_MachineState_dtl(GUID, StateGUID, cMacCode, cMacName, StartDate,
                                                        StartTime,StopDate, StopTime, WkHours, cCmpCode, CreateUser, CreateDate)
                                                        VALUES(NEWID(),'" + sGuid + @"','" + macCode.Replace("'", "''") + @"','" + macName.Replace("'", "''") + @"','" + sStartDate + @"','" + sStartTime + @"',
                                                        '" + sStopDate + @"','" + sStopTime + @"','" + sWkHours + @"','EIPAS','SAP',GETDATE())    ";
                                                    // Each non-null segment becomes one detail row under
                                                    // the same StateGUID. It carries the machine code
                                                    // and name with quotes doubled, the company code and
                                                    // the fixed non-'MES' creator.
                                                    stateSqlList.Add(sql2);

                                                }
                                            }

                                        }
                                        //更新
                                        String UPdateSql = AccHelper.ExecComplexSQL(stateSqlList, true);
                                        // A failure here sets the overall result to "E" and
                                        // appends the helper's text, but the loop continues with
                                        // the next state and machine.
                                        if (UPdateSql != "操作成功!")
                                        {
                                            LogHelper.WriteLog("SAP-MES   SAP推工作日", "更新设备状态时长时发生异常，异常原因：" + UPdateSql);
                                            OFLAG = "E";
                                            MESSG = MESSG + "设备状态：" + UPdateSql;
                                        }
                                    }


                                }
                                #endregion
                            }
                            LogHelper.WriteLog("SAP-MES   SAP推工作日", "添加设备日历成功!");
                            // The ternary keeps an "E" set by a failed state update; otherwise the
                            // machine batch counts as success. The success text is appended to
                            // MESSG even when some state updates failed.
                            OFLAG = OFLAG == "E" ? "E" : "S";
                            MESSG = MESSG + "添加执行添加设备日历成功!";
                        }
                        else
                        {
                            LogHelper.WriteLog("SAP-MES   SAP推工作日", "执行添加时发生异常，异常原因：" + sql);
                            OFLAG = "E";
                            // This failure branch assigns MESSG instead of appending to it, so any
                            // text left by the IfWorking batch is replaced.
                            MESSG = "设备日历：MES执行添加设备日历时错误!";
                        }

                        LogHelper.WriteLog("SAP-MES   SAP推工作日", "添加人员日历,准备执行");
                        // The person batch runs whether or not the machine batch succeeded.
                        sql = AccHelper.ExecComplexSQL(strArr3, true);
                        LogHelper.WriteLog("SAP-MES   SAP推工作日", "添加人员日历,执行结果" + sql);
                        if (sql == "操作成功!")
                        {
                            LogHelper.WriteLog("SAP-MES   SAP推工作日", "执行添加人员日历成功!");
                            // Same rule as for machines: success keeps an earlier "E" and appends
                            // text, and failure forces "E".
                            OFLAG = OFLAG == "E" ? "E" : "S";
                            MESSG = MESSG + "执行添加人员日历成功!";
                        }
                        else
                        {
                            LogHelper.WriteLog("SAP-MES   SAP推工作日", "执行添加人员日历时发生异常，异常原因：" + sql);
                            OFLAG = "E";
                            MESSG = MESSG + "设备日历：MES执行添加人员日历时错误!";
                        }

                        LogHelper.WriteLog("SAP-MES   SAP推工作日", "添加工作中心日历,准备执行");
                        // Work-center rows run last, again independently of the earlier batches.
                        // The outcome can be partial, with some tables rebuilt and others not;
                        // MESSG then holds each batch's text in order.
                        sql = AccHelper.ExecComplexSQL(strArr4, true);
                        LogHelper.WriteLog("SAP-MES   SAP推工作日", "添加工作中心日历,执行结果" + sql);
                        if (sql == "操作成功!")
                        {
                            LogHelper.WriteLog("SAP-MES   SAP推工作日", "执行添加工作中心日历成功!");
                            OFLAG = OFLAG == "E" ? "E" : "S";
                            MESSG = MESSG + "执行工作中心日历成功!";
                        }
                        else
                        {
                            LogHelper.WriteLog("SAP-MES   SAP推工作日", "执行添加工作中心日历时发生异常，异常原因：" + sql);
                            OFLAG = "E";
                            MESSG = MESSG + "工作中心日历日历：MES执行添加工作中心日历时错误!";
                        }
                        #endregion
                    }
                }
                else
                {
                    LogHelper.WriteLog("SAP-MES   SAP推工作日", "执行时发生异常，异常原因：未获取到工作日历数据");
                    OFLAG = "E";
                    MESSG = "未获取到工作日历数据";
                    return;
                }
            }
            catch (Exception ex)
            {
                // Only ex.Message is logged and returned, so the stack trace is not kept. This
                // catch covers the index error on an empty array, the yyyyMMdd parse errors and
                // any exception that escapes the helper calls.
                LogHelper.WriteLog("SAP-MES   SAP推工作日", "执行时发生异常，异常原因：" + ex.Message);
                OFLAG = "E";
                MESSG = "执行过程发生错误，错误原因：" + ex.Message;
            }
        }
        /// <summary>
        /// Splits the calendar of one machine (CalendarCode.Mac) or one person (CalendarCode.Per)
        /// between two date-times into per-day segments with start, stop and working hours. The
        /// first and last days of the range are clipped to the requested start and end, while days
        /// in between take the view's WkHours unchanged. Results go into _CalendarEntityClass, one
        /// slot per view row, with null for days that yield no hours. The caller is never told of a
        /// failure: bad input returns early, and exceptions are only logged.
        /// </summary>
        public void GetCalendar(FenreZa.PublicClass.PublicClass.CalendarCode Code, string CalendarCode, string StartDateTime, string EndDateTime, ref CalendarEntityClass[] _CalendarEntityClass)
        {
            try
            {
                DateTime Start, End;
                try
                {
                    // DateTime.Parse uses the current culture, so the caller's strings must be in
                    // a form that culture accepts. On failure the method returns, and the ref
                    // array keeps whatever the caller passed.
                    Start = DateTime.Parse(StartDateTime);
                }
                catch (Exception)
                {
                    //异常原因：开始日期格式错误                  
                    return;
                }
                try
                {
                    // The end bound follows the same rule, returning with the array unchanged when
                    // it cannot be parsed.
                    End = DateTime.Parse(EndDateTime);
                }
                catch (Exception)
                {

                    //异常原因：结束日期格式错误
                    return;
                }

                // A zero-length or reversed range returns without touching the array. For example,
                // a start of D 08:00 with an end of D 08:00 yields no segments.
                if (Start >= End)
                {
                    //异常原因：开始日期大于等于结束日期
                    return;
                }
                #region 获得日历 并返回
                // StartDateTime and EndDateTime are reused below as per-row scratch strings. The
                // original bounds are therefore kept here as text in the current culture's default
                // format and parsed back with Convert.ToDateTime for every comparison.
                string dStartDate = Start.ToString();
                string dEndDate = End.ToString();
                // These are midnight of the first and last day. Each row is classified as first
                // day, last day or middle day by comparing cCalDate with these two values. When
                // the range lies within one day both values are equal, and the row takes both the
                // first-day and last-day branches.
                DateTime dtStartTime = Convert.ToDateTime(Start.ToString("yyyy-MM-dd"));
                DateTime dtEndTime = Convert.ToDateTime(End.ToString("yyyy-MM-dd"));
                // Date-only text for the view query, so whole days are selected whatever the time
                // of day in the bounds.
                string pStartDate = Start.ToString("yyyy-MM-dd");
                string pEndDate = End.ToString("yyyy-MM-dd");
                // The local name SqlHelper hides the SqlHelper class inside this method, so
                // SqlHelper.GetDataTable below is an instance call on this new helper.
                SqlMESHelper SqlHelper = new SqlMESHelper();//数据库操作类
                string Querysql = "";

                DataTable Calendartdt = new DataTable();

                // If Code is neither Mac nor Per, no query runs, the table stays empty and the ref
                // array is left unchanged.
                if (FenreZa.PublicClass.PublicClass.CalendarCode.Mac == Code)
                {
                    // The machine code is null-coalesced to an empty string and has its quotes
                    // doubled. Both dates are embedded as yyyy-MM-dd literals with inclusive
                    // bounds, and rows are ordered by day, so array slots follow calendar order.
                    Querysql = @"SELECT  * FROM v_BD_MacCalendar bmc WHERE bmc.cMacCode='" + (CalendarCode ?? "").Replace("'", "''") + @"'
                                AND bmc.cCalDate>='" + pStartDate + "'AND bmc.cCalDate<='" + pEndDate + "' ";

                    Querysql += " ORDER BY bmc.cCalDate";
                    Calendartdt = SqlHelper.GetDataTable(Querysql, "v_BD_MacCalendar");

                }
                // The person branch mirrors the machine branch against v_BD_PersonCalendar and
                // cPersonCode. Both views must expose the same shift columns that are read below.
                if (FenreZa.PublicClass.PublicClass.CalendarCode.Per == Code)
                {
                    Querysql = @"SELECT  * FROM v_BD_PersonCalendar bmc WHERE bmc.cPersonCode='" + (CalendarCode ?? "").Replace("'", "''") + @"'
                                AND bmc.cCalDate>='" + pStartDate + "'AND bmc.cCalDate<='" + pEndDate + "' ";

                    Querysql += " ORDER BY bmc.cCalDate";
                    Calendartdt = SqlHelper.GetDataTable(Querysql, "v_BD_PersonCalendar");
                }
                // With no rows the array is not replaced, so the caller keeps its own array, such
                // as the empty one GETWorkingDay passes.
                if (Calendartdt.Rows.Count > 0)
                {
                    // The array is sized to the row count, and slot i matches row i. A slot stays
                    // null until its row yields positive hours.
                    _CalendarEntityClass = new CalendarEntityClass[Calendartdt.Rows.Count];
                    for (int i = 0; i < Calendartdt.Rows.Count; i++)
                    {

                        DateTime cCalDate = Convert.ToDateTime(Calendartdt.Rows[i]["cCalDate"].ToString());
                        // WkHours is parsed for every row, although only middle days use it. A row
                        // with an empty or non-numeric WkHours therefore throws, ends the method
                        // in the catch and leaves the later slots null.
                        decimal wkhouse = Convert.ToDecimal(Calendartdt.Rows[i]["WkHours"].ToString());
                        #region 判断班次是否在开始日期跟结束日期之内如果不再就返回空
                        // A row whose cCalDate falls outside the midnight bounds of the first and
                        // last day keeps a null slot.
                        if (cCalDate >= dtStartTime && cCalDate <= dtEndTime)
                        {
                            // Each row carries three shifts, suffixed 1, 2 and 3 and switched on
                            // by cDShiftCode, cNShiftCode and cKShiftCode. Each shift has up to
                            // four segments (AM, PM, NT, OV), each with a start, an end and a
                            // NextLogo flag. A shift whose code is empty is skipped entirely, and
                            // a segment is used only when both its start and its end are
                            // non-empty.
                            string cDShiftCode = Calendartdt.Rows[i]["cDShiftCode"].ToString();
                            #region 白班
                            // These columns hold times of day without a date. The block below
                            // prefixes each one with a calendar date, so later comparisons against
                            // the full request bounds compare real moments.
                            string AMST1 = Calendartdt.Rows[i]["AMST1"].ToString();
                            string AMED1 = Calendartdt.Rows[i]["AMED1"].ToString();
                            string PMST1 = Calendartdt.Rows[i]["PMST1"].ToString();
                            string PMED1 = Calendartdt.Rows[i]["PMED1"].ToString();
                            string NTST1 = Calendartdt.Rows[i]["NTST1"].ToString();// 夜休开始
                            string NTED1 = Calendartdt.Rows[i]["NTED1"].ToString(); //夜休结算
                            string OVST1 = Calendartdt.Rows[i]["OVST1"].ToString();
                            string OVED1 = Calendartdt.Rows[i]["OVED1"].ToString();
                            string AMNextLogo1 = Calendartdt.Rows[i]["AMNextLogo1"].ToString();
                            string PMNextLogo1 = Calendartdt.Rows[i]["PMNextLogo1"].ToString();
                            string NTNextLogo1 = Calendartdt.Rows[i]["NTNextLogo1"].ToString();
                            string OVNextLogo1 = Calendartdt.Rows[i]["OVNextLogo1"].ToString();
                            string WkHours1 = Calendartdt.Rows[i]["WkHours1"].ToString();
                            //工作日历白班特殊操作 start
                            if (cDShiftCode != "")
                            {
                                // Each segment is anchored to a date by two inputs: its NextLogo
                                // flag and whether the end time is not after the start time. With
                                // a flag other than "1", 08:00–12:00 stays on day D, while
                                // 20:00–08:00 starts on D and ends on D+1. With flag "1",
                                // 08:00–12:00 moves wholly to D+1, while 20:00–08:00 is treated as
                                // without the flag and starts on D.
                                if (AMST1 != "" && AMED1 != "")
                                {
                                    if (AMNextLogo1 == "1")
                                    {
                                        // Convert.ToDateTime on a time-only string gives that time
                                        // on the current date, so this compares times of day only.
                                        // An end equal to the start counts as crossing midnight
                                        // and gives a segment that ends one day later.
                                        if (Convert.ToDateTime(AMED1) <= Convert.ToDateTime(AMST1))
                                        {
                                            AMST1 = cCalDate.ToString("yyyy-MM-dd") + " " + AMST1;
                                            AMED1 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + AMED1;
                                        }
                                        else
                                        {
                                            // Flag "1" with an end after the start puts both ends
                                            // on the next day; for example, AM 01:00–05:00 on D
                                            // becomes D+1 01:00 to D+1 05:00.
                                            AMST1 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + AMST1;
                                            AMED1 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + AMED1;
                                        }
                                    }
                                    else
                                    {
                                        // Without the flag, only a segment that wraps past
                                        // midnight spills into the next day.
                                        if (Convert.ToDateTime(AMED1) <= Convert.ToDateTime(AMST1))
                                        {
                                            AMST1 = cCalDate.ToString("yyyy-MM-dd") + " " + AMST1;
                                            AMED1 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + AMED1;
                                        }
                                        else
                                        {
                                            AMST1 = cCalDate.ToString("yyyy-MM-dd") + " " + AMST1;
                                            AMED1 = cCalDate.ToString("yyyy-MM-dd") + " " + AMED1;
                                        }
                                    }
                                }
                                // The PM, NT and OV segments of this shift follow the same
                                // four-way anchoring as AM, each with its own NextLogo1 flag.
                                if (PMST1 != "" && PMED1 != "")
                                {
                                    if (PMNextLogo1 == "1")
                                    {
                                        if (Convert.ToDateTime(PMED1) <= Convert.ToDateTime(PMST1))
                                        {
                                            PMST1 = cCalDate.ToString("yyyy-MM-dd") + " " + PMST1;
                                            PMED1 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + PMED1;
                                        }
                                        else
                                        {
                                            PMST1 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + PMST1;
                                            PMED1 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + PMED1;
                                        }
                                    }
                                    else
                                    {
                                        if (Convert.ToDateTime(PMED1) <= Convert.ToDateTime(PMST1))
                                        {
                                            PMST1 = cCalDate.ToString("yyyy-MM-dd") + " " + PMST1;
                                            PMED1 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + PMED1;
                                        }
                                        else
                                        {
                                            PMST1 = cCalDate.ToString("yyyy-MM-dd") + " " + PMST1;
                                            PMED1 = cCalDate.ToString("yyyy-MM-dd") + " " + PMED1;
                                        }
                                    }
                                }
                                if (NTST1 != "" && NTED1 != "")
                                {
                                    if (NTNextLogo1 == "1")
                                    {
                                        if (Convert.ToDateTime(NTED1) <= Convert.ToDateTime(NTST1))
                                        {
                                            NTST1 = cCalDate.ToString("yyyy-MM-dd") + " " + NTST1;
                                            NTED1 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + NTED1;
                                        }
                                        else
                                        {
                                            NTST1 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + NTST1;
                                            NTED1 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + NTED1;
                                        }
                                    }
                                    else
                                    {
                                        if (Convert.ToDateTime(NTED1) <= Convert.ToDateTime(NTST1))
                                        {
                                            NTST1 = cCalDate.ToString("yyyy-MM-dd") + " " + NTST1;
                                            NTED1 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + NTED1;
                                        }
                                        else
                                        {
                                            NTST1 = cCalDate.ToString("yyyy-MM-dd") + " " + NTST1;
                                            NTED1 = cCalDate.ToString("yyyy-MM-dd") + " " + NTED1;
                                        }
                                    }
                                }
                                if (OVST1 != "" && OVED1 != "")
                                {
                                    if (OVNextLogo1 == "1")
                                    {
                                        if (Convert.ToDateTime(OVED1) <= Convert.ToDateTime(OVST1))
                                        {
                                            OVST1 = cCalDate.ToString("yyyy-MM-dd") + " " + OVST1;
                                            OVED1 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + OVED1;
                                        }
                                        else
                                        {
                                            OVST1 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + OVST1;
                                            OVED1 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + OVED1;
                                        }
                                    }
                                    else
                                    {
                                        if (Convert.ToDateTime(OVED1) <= Convert.ToDateTime(OVST1))
                                        {
                                            OVST1 = cCalDate.ToString("yyyy-MM-dd") + " " + OVST1;
                                            OVED1 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + OVED1;
                                        }
                                        else
                                        {
                                            OVST1 = cCalDate.ToString("yyyy-MM-dd") + " " + OVST1;
                                            OVED1 = cCalDate.ToString("yyyy-MM-dd") + " " + OVED1;
                                        }
                                    }
                                }
                            }
                            //工作日历白班特殊操作 end
                            #endregion

                            #region 中班
                            string cNShiftCode = Calendartdt.Rows[i]["cNShiftCode"].ToString();
                            // The second shift's columns, suffixed 2, get the same anchoring,
                            // switched on by cNShiftCode.
                            string AMST2 = Calendartdt.Rows[i]["AMST2"].ToString();
                            string AMED2 = Calendartdt.Rows[i]["AMED2"].ToString();
                            string PMST2 = Calendartdt.Rows[i]["PMST2"].ToString();
                            string PMED2 = Calendartdt.Rows[i]["PMED2"].ToString();
                            string NTST2 = Calendartdt.Rows[i]["NTST2"].ToString();// 夜休开始
                            string NTED2 = Calendartdt.Rows[i]["NTED2"].ToString();//夜休结算
                            string OVST2 = Calendartdt.Rows[i]["OVST2"].ToString();
                            string OVED2 = Calendartdt.Rows[i]["OVED2"].ToString();
                            string AMNextLogo2 = Calendartdt.Rows[i]["AMNextLogo2"].ToString();
                            string PMNextLogo2 = Calendartdt.Rows[i]["PMNextLogo2"].ToString();
                            string NTNextLogo2 = Calendartdt.Rows[i]["NTNextLogo2"].ToString();
                            string OVNextLogo2 = Calendartdt.Rows[i]["OVNextLogo2"].ToString();
                            string WkHours2 = Calendartdt.Rows[i]["WkHours2"].ToString();
                            //工作日历中班特殊操作 start
                            if (cNShiftCode != "")
                            {
                                if (AMST2 != "" && AMED2 != "")
                                {
                                    if (AMNextLogo2 == "1")
                                    {
                                        if (Convert.ToDateTime(AMED2) <= Convert.ToDateTime(AMST2))
                                        {
                                            AMST2 = cCalDate.ToString("yyyy-MM-dd") + " " + AMST2;
                                            AMED2 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + AMED2;
                                        }
                                        else
                                        {
                                            AMST2 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + AMST2;
                                            AMED2 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + AMED2;
                                        }
                                    }
                                    else
                                    {
                                        if (Convert.ToDateTime(AMED2) <= Convert.ToDateTime(AMST2))
                                        {
                                            AMST2 = cCalDate.ToString("yyyy-MM-dd") + " " + AMST2;
                                            AMED2 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + AMED2;
                                        }
                                        else
                                        {
                                            AMST2 = cCalDate.ToString("yyyy-MM-dd") + " " + AMST2;
                                            AMED2 = cCalDate.ToString("yyyy-MM-dd") + " " + AMED2;
                                        }
                                    }
                                }
                                if (PMST2 != "" && PMED2 != "")
                                {
                                    if (PMNextLogo2 == "1")
                                    {
                                        if (Convert.ToDateTime(PMED2) <= Convert.ToDateTime(PMST2))
                                        {
                                            PMST2 = cCalDate.ToString("yyyy-MM-dd") + " " + PMST2;
                                            PMED2 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + PMED2;
                                        }
                                        else
                                        {
                                            PMST2 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + PMST2;
                                            PMED2 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + PMED2;
                                        }
                                    }
                                    else
                                    {
                                        if (Convert.ToDateTime(PMED2) <= Convert.ToDateTime(PMST2))
                                        {
                                            PMST2 = cCalDate.ToString("yyyy-MM-dd") + " " + PMST2;
                                            PMED2 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + PMED2;
                                        }
                                        else
                                        {
                                            PMST2 = cCalDate.ToString("yyyy-MM-dd") + " " + PMST2;
                                            PMED2 = cCalDate.ToString("yyyy-MM-dd") + " " + PMED2;
                                        }
                                    }
                                }
                                if (NTST2 != "" && NTED2 != "")
                                {
                                    if (NTNextLogo2 == "1")
                                    {
                                        if (Convert.ToDateTime(NTED2) <= Convert.ToDateTime(NTST2))
                                        {
                                            NTST2 = cCalDate.ToString("yyyy-MM-dd") + " " + NTST2;
                                            NTED2 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + NTED2;
                                        }
                                        else
                                        {
                                            NTST2 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + NTST2;
                                            NTED2 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + NTED2;
                                        }
                                    }
                                    else
                                    {
                                        if (Convert.ToDateTime(NTED2) <= Convert.ToDateTime(NTST2))
                                        {
                                            NTST2 = cCalDate.ToString("yyyy-MM-dd") + " " + NTST2;
                                            NTED2 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + NTED2;
                                        }
                                        else
                                        {
                                            NTST2 = cCalDate.ToString("yyyy-MM-dd") + " " + NTST2;
                                            NTED2 = cCalDate.ToString("yyyy-MM-dd") + " " + NTED2;
                                        }
                                    }
                                }
                                if (OVST2 != "" && OVED2 != "")
                                {
                                    if (OVNextLogo2 == "1")
                                    {
                                        if (Convert.ToDateTime(OVED2) <= Convert.ToDateTime(OVST2))
                                        {
                                            OVST2 = cCalDate.ToString("yyyy-MM-dd") + " " + OVST2;
                                            OVED2 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + OVED2;
                                        }
                                        else
                                        {
                                            OVST2 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + OVST2;
                                            OVED2 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + OVED2;
                                        }
                                    }
                                    else
                                    {
                                        if (Convert.ToDateTime(OVED2) <= Convert.ToDateTime(OVST2))
                                        {
                                            OVST2 = cCalDate.ToString("yyyy-MM-dd") + " " + OVST2;
                                            OVED2 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + OVED2;
                                        }
                                        else
                                        {
                                            OVST2 = cCalDate.ToString("yyyy-MM-dd") + " " + OVST2;
                                            OVED2 = cCalDate.ToString("yyyy-MM-dd") + " " + OVED2;
                                        }
                                    }
                                }
                            }
                            //工作日历中班特殊操作 end-
                            #endregion

                            #region 夜班
                            string cKShiftCode = Calendartdt.Rows[i]["cKShiftCode"].ToString();
                            // The third shift's columns, suffixed 3, get the same anchoring,
                            // switched on by cKShiftCode.
                            string AMST3 = Calendartdt.Rows[i]["AMST3"].ToString();
                            string AMED3 = Calendartdt.Rows[i]["AMED3"].ToString();
                            string PMST3 = Calendartdt.Rows[i]["PMST3"].ToString();
                            string PMED3 = Calendartdt.Rows[i]["PMED3"].ToString();
                            string NTST3 = Calendartdt.Rows[i]["NTST3"].ToString();// 夜休开始
                            string NTED3 = Calendartdt.Rows[i]["NTED3"].ToString();//夜休结算
                            string OVST3 = Calendartdt.Rows[i]["OVST3"].ToString();
                            string OVED3 = Calendartdt.Rows[i]["OVED3"].ToString();
                            string AMNextLogo3 = Calendartdt.Rows[i]["AMNextLogo3"].ToString();
                            string PMNextLogo3 = Calendartdt.Rows[i]["PMNextLogo3"].ToString();
                            string NTNextLogo3 = Calendartdt.Rows[i]["NTNextLogo3"].ToString();
                            string OVNextLogo3 = Calendartdt.Rows[i]["OVNextLogo3"].ToString();
                            string WkHours3 = Calendartdt.Rows[i]["WkHours3"].ToString();
                            //工作日历夜班特殊操作 start
                            if (cKShiftCode != "")
                            {
                                if (AMST3 != "" && AMED3 != "")
                                {
                                    if (AMNextLogo3 == "1")
                                    {
                                        if (Convert.ToDateTime(AMED3) <= Convert.ToDateTime(AMST3))
                                        {
                                            AMST3 = cCalDate.ToString("yyyy-MM-dd") + " " + AMST3;
                                            AMED3 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + AMED3;
                                        }
                                        else
                                        {
                                            AMST3 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + AMST3;
                                            AMED3 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + AMED3;
                                        }
                                    }
                                    else
                                    {
                                        if (Convert.ToDateTime(AMED3) <= Convert.ToDateTime(AMST3))
                                        {
                                            AMST3 = cCalDate.ToString("yyyy-MM-dd") + " " + AMST3;
                                            AMED3 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + AMED3;
                                        }
                                        else
                                        {
                                            AMST3 = cCalDate.ToString("yyyy-MM-dd") + " " + AMST3;
                                            AMED3 = cCalDate.ToString("yyyy-MM-dd") + " " + AMED3;
                                        }
                                    }
                                }
                                if (PMST3 != "" && PMED3 != "")
                                {
                                    if (PMNextLogo3 == "1")
                                    {
                                        if (Convert.ToDateTime(PMED3) <= Convert.ToDateTime(PMST3))
                                        {
                                            PMST3 = cCalDate.ToString("yyyy-MM-dd") + " " + PMST3;
                                            PMED3 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + PMED3;
                                        }
                                        else
                                        {
                                            PMST3 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + PMST3;
                                            PMED3 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + PMED3;
                                        }
                                    }
                                    else
                                    {
                                        if (Convert.ToDateTime(PMED3) <= Convert.ToDateTime(PMST3))
                                        {
                                            PMST3 = cCalDate.ToString("yyyy-MM-dd") + " " + PMST3;
                                            PMED3 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + PMED3;
                                        }
                                        else
                                        {
                                            PMST3 = cCalDate.ToString("yyyy-MM-dd") + " " + PMST3;
                                            PMED3 = cCalDate.ToString("yyyy-MM-dd") + " " + PMED3;
                                        }
                                    }
                                }
                                if (NTST3 != "" && NTED3 != "")
                                {
                                    if (NTNextLogo3 == "1")
                                    {
                                        if (Convert.ToDateTime(NTED3) <= Convert.ToDateTime(NTST3))
                                        {
                                            NTST3 = cCalDate.ToString("yyyy-MM-dd") + " " + NTST3;
                                            NTED3 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + NTED3;
                                        }
                                        else
                                        {
                                            NTST3 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + NTST3;
                                            NTED3 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + NTED3;
                                        }
                                    }
                                    else
                                    {
                                        if (Convert.ToDateTime(NTED3) <= Convert.ToDateTime(NTST3))
                                        {
                                            NTST3 = cCalDate.ToString("yyyy-MM-dd") + " " + NTST3;
                                            NTED3 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + NTED3;
                                        }
                                        else
                                        {
                                            NTST3 = cCalDate.ToString("yyyy-MM-dd") + " " + NTST3;
                                            NTED3 = cCalDate.ToString("yyyy-MM-dd") + " " + NTED3;
                                        }
                                    }
                                }
                                if (OVST3 != "" && OVED3 != "")
                                {
                                    if (OVNextLogo3 == "1")
                                    {
                                        if (Convert.ToDateTime(OVED3) <= Convert.ToDateTime(OVST3))
                                        {
                                            OVST3 = cCalDate.ToString("yyyy-MM-dd") + " " + OVST3;
                                            OVED3 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + OVED3;
                                        }
                                        else
                                        {
                                            OVST3 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + OVST3;
                                            OVED3 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + OVED3;
                                        }
                                    }
                                    else
                                    {
                                        if (Convert.ToDateTime(OVED3) <= Convert.ToDateTime(OVST3))
                                        {
                                            OVST3 = cCalDate.ToString("yyyy-MM-dd") + " " + OVST3;
                                            OVED3 = cCalDate.AddDays(1).ToString("yyyy-MM-dd") + " " + OVED3;
                                        }
                                        else
                                        {
                                            OVST3 = cCalDate.ToString("yyyy-MM-dd") + " " + OVST3;
                                            OVED3 = cCalDate.ToString("yyyy-MM-dd") + " " + OVED3;
                                        }
                                    }
                                }
                            }
                            //工作日历夜班特殊操作  end-
                            #endregion

                            #region 添加一天时间
                            //获得班次时间
                            //添加时间
                            StartDateTime = "";
                            // The parameters StartDateTime and EndDateTime are cleared here and
                            // rebuilt for this row, so the caller's bounds survive only in
                            // dStartDate and dEndDate.
                            EndDateTime = "";
                            // WkHours accumulates this row's hours, and WkHours2s holds one
                            // segment's share. WkHours2s is reset to 0 before each segment, so a
                            // segment that matches no case adds nothing.
                            decimal WkHours = 0m;
                            decimal WkHours2s = 0m;
                            // First-day branch: each present segment is compared with the
                            // requested start. A segment wholly inside the range counts in full
                            // and sets the row start if none is set yet. A segment containing the
                            // requested start counts from that start to the segment end and makes
                            // the requested start the row start. A segment that ends before the
                            // requested start adds nothing.
                            if (cCalDate == dtStartTime)
                            {
                                StartDateTime = "";
                                #region 检查白班  
                                if (cDShiftCode != "")
                                {
                                    if (AMST1 != "" && AMED1 != "")
                                    {
                                        WkHours2s = 0m;
                                        // Example with a request start of D 10:00 and an end on a
                                        // later day. AM 08:00–12:00 contains 10:00, so
                                        // StartDateTime becomes the request start and
                                        // GetHourse(12:00, request start) is added. PM 13:00–17:00
                                        // lies wholly after it and adds GetHourse(PMED1, PMST1),
                                        // while StartDateTime stays the request start.
                                        if (Convert.ToDateTime(dStartDate) <= Convert.ToDateTime(AMST1) && Convert.ToDateTime(dEndDate) >= Convert.ToDateTime(AMED1))
                                        {
                                            if (StartDateTime == "")//开始时间为空
                                                StartDateTime = AMST1;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(AMED1, AMST1);
                                        }
                                        else if (Convert.ToDateTime(dStartDate) >= Convert.ToDateTime(AMST1) && Convert.ToDateTime(dStartDate) <= Convert.ToDateTime(AMED1))
                                        {
                                            StartDateTime = dStartDate;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(AMED1, StartDateTime);
                                        }
                                        // A negative result from GetHourse is shifted up by 24, so
                                        // -4 becomes 20. The shift is applied once, so only
                                        // results between -24 and 0 end up non-negative.
                                        if (WkHours2s < 0)
                                        {
                                            WkHours2s += 24;
                                        }
                                        WkHours += WkHours2s;
                                    }
                                    if (PMST1 != "" && PMED1 != "")
                                    {
                                        WkHours2s = 0m;
                                        if (Convert.ToDateTime(dStartDate) <= Convert.ToDateTime(PMST1) && Convert.ToDateTime(dEndDate) > Convert.ToDateTime(PMED1))
                                        {
                                            if (StartDateTime == "")//开始时间为空
                                                StartDateTime = PMST1;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(PMED1, PMST1);
                                        }
                                        else if (Convert.ToDateTime(dStartDate) >= Convert.ToDateTime(PMST1) && Convert.ToDateTime(dStartDate) <= Convert.ToDateTime(PMED1))
                                        {
                                            StartDateTime = dStartDate;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(PMED1, StartDateTime);
                                        }
                                        if (WkHours2s < 0)
                                        {
                                            WkHours2s += 24;
                                        }
                                        WkHours += WkHours2s;
                                    }
                                    if (NTST1 != "" && NTED1 != "")
                                    {
                                        WkHours2s = 0m;
                                        if (Convert.ToDateTime(dStartDate) <= Convert.ToDateTime(NTST1) && Convert.ToDateTime(dEndDate) >= Convert.ToDateTime(NTED1))
                                        {
                                            if (StartDateTime == "")//开始时间为空
                                                StartDateTime = NTST1;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(NTED1, NTST1);
                                        }
                                        else if (Convert.ToDateTime(dStartDate) >= Convert.ToDateTime(NTST1) && Convert.ToDateTime(dStartDate) <= Convert.ToDateTime(NTED1))
                                        {
                                            StartDateTime = dStartDate;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(NTED1, StartDateTime);
                                        }
                                        if (WkHours2s < 0)
                                        {
                                            WkHours2s += 24;
                                        }
                                        WkHours += WkHours2s;
                                    }
                                    if (OVST1 != "" && OVED1 != "")
                                    {
                                        WkHours2s = 0m;
                                        if (Convert.ToDateTime(dStartDate) <= Convert.ToDateTime(OVST1) && Convert.ToDateTime(dEndDate) >= Convert.ToDateTime(OVED1))
                                        {
                                            if (StartDateTime == "")//开始时间为空
                                                StartDateTime = OVST1;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(OVED1, OVST1);
                                        }
                                        else if (Convert.ToDateTime(dStartDate) >= Convert.ToDateTime(OVST1) && Convert.ToDateTime(dStartDate) <= Convert.ToDateTime(OVED1))
                                        {
                                            StartDateTime = dStartDate;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(OVED1, StartDateTime);
                                        }
                                        if (WkHours2s < 0)
                                        {
                                            WkHours2s += 24;
                                        }
                                        WkHours += WkHours2s;
                                    }
                                }
                                #endregion

                                #region 检查中班
                                // The second and third shifts repeat the first-shift rule and add
                                // to the same total and the same row start, so a day with several
                                // shifts sums all their segments.
                                if (cNShiftCode != "")
                                {
                                    if (AMST2 != "" && AMED2 != "")
                                    {
                                        WkHours2s = 0m;

                                        if (Convert.ToDateTime(dStartDate) <= Convert.ToDateTime(AMST2) && Convert.ToDateTime(dEndDate) >= Convert.ToDateTime(AMED2))
                                        {
                                            if (StartDateTime == "")//开始时间为空
                                                StartDateTime = AMST2;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(AMED2, AMST2);
                                        }
                                        else if (Convert.ToDateTime(dStartDate) >= Convert.ToDateTime(AMST2) && Convert.ToDateTime(dStartDate) <= Convert.ToDateTime(AMED2))
                                        {
                                            StartDateTime = dStartDate;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(AMED2, StartDateTime);
                                        }
                                        if (WkHours2s < 0)
                                        {
                                            WkHours2s += 24;
                                        }
                                        WkHours += WkHours2s;
                                    }
                                    if (PMST2 != "" && PMED2 != "")
                                    {
                                        WkHours2s = 0m;
                                        if (Convert.ToDateTime(dStartDate) <= Convert.ToDateTime(PMST2) && Convert.ToDateTime(dEndDate) >= Convert.ToDateTime(PMED2))
                                        {
                                            if (StartDateTime == "")//开始时间为空
                                                StartDateTime = PMST2;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(PMED2, PMST2);
                                        }
                                        else if (Convert.ToDateTime(dStartDate) >= Convert.ToDateTime(PMST2) && Convert.ToDateTime(dStartDate) <= Convert.ToDateTime(PMED2))
                                        {
                                            StartDateTime = dStartDate;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(PMED2, StartDateTime);
                                        }
                                        if (WkHours2s < 0)
                                        {
                                            WkHours2s += 24;
                                        }
                                        WkHours += WkHours2s;
                                    }
                                    if (NTST2 != "" && NTED2 != "")
                                    {
                                        WkHours2s = 0m;
                                        if (Convert.ToDateTime(dStartDate) <= Convert.ToDateTime(NTST2) && Convert.ToDateTime(dEndDate) >= Convert.ToDateTime(NTED2))
                                        {
                                            if (StartDateTime == "")//开始时间为空
                                                StartDateTime = NTST2;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(NTED2, NTST2);
                                        }
                                        else if (Convert.ToDateTime(dStartDate) >= Convert.ToDateTime(NTST2) && Convert.ToDateTime(dStartDate) <= Convert.ToDateTime(NTED2))
                                        {
                                            StartDateTime = dStartDate;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(NTED2, StartDateTime);
                                        }
                                        if (WkHours2s < 0)
                                        {
                                            WkHours2s += 24;
                                        }
                                        WkHours += WkHours2s;
                                    }
                                    if (OVST2 != "" && OVED2 != "")
                                    {
                                        WkHours2s = 0m;
                                        if (Convert.ToDateTime(dStartDate) <= Convert.ToDateTime(OVST2) && Convert.ToDateTime(dEndDate) >= Convert.ToDateTime(OVED2))
                                        {
                                            if (StartDateTime == "")//开始时间为空
                                                StartDateTime = OVST2;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(OVED2, OVST2);
                                        }
                                        else if (Convert.ToDateTime(dStartDate) >= Convert.ToDateTime(OVST2) && Convert.ToDateTime(dStartDate) <= Convert.ToDateTime(OVED2))
                                        {
                                            StartDateTime = dStartDate;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(OVED2, StartDateTime);
                                        }
                                        if (WkHours2s < 0)
                                        {
                                            WkHours2s += 24;
                                        }
                                        WkHours += WkHours2s;
                                    }
                                }
                                #endregion

                                #region 检查夜班
                                // The third shift's segments are checked the same way against the
                                // requested start.
                                if (cKShiftCode != "")
                                {
                                    if (AMST3 != "" && AMED3 != "")
                                    {
                                        WkHours2s = 0m;
                                        if (Convert.ToDateTime(dStartDate) <= Convert.ToDateTime(AMST3) && Convert.ToDateTime(dEndDate) >= Convert.ToDateTime(AMED3))
                                        {
                                            if (StartDateTime == "")//开始时间为空
                                                StartDateTime = AMST3;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(AMED3, AMST3);
                                        }
                                        else if (Convert.ToDateTime(dStartDate) >= Convert.ToDateTime(AMST3) && Convert.ToDateTime(dStartDate) <= Convert.ToDateTime(AMED3))
                                        {
                                            StartDateTime = dStartDate;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(AMED3, StartDateTime);
                                        }
                                        if (WkHours2s < 0)
                                        {
                                            WkHours2s += 24;
                                        }
                                        WkHours += WkHours2s;
                                    }
                                    if (PMST3 != "" && PMED3 != "")
                                    {
                                        WkHours2s = 0m;
                                        if (Convert.ToDateTime(dStartDate) <= Convert.ToDateTime(PMST3) && Convert.ToDateTime(dEndDate) >= Convert.ToDateTime(PMED3))
                                        {
                                            if (StartDateTime == "")//开始时间为空
                                                StartDateTime = PMST3;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(PMED3, PMST3);
                                        }
                                        else if (Convert.ToDateTime(dStartDate) >= Convert.ToDateTime(PMST3) && Convert.ToDateTime(dStartDate) <= Convert.ToDateTime(PMED3))
                                        {
                                            StartDateTime = dStartDate;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(PMED3, StartDateTime);
                                        }
                                        if (WkHours2s < 0)
                                        {
                                            WkHours2s += 24;
                                        }
                                        WkHours += WkHours2s;
                                    }
                                    if (NTST3 != "" && NTED3 != "")
                                    {
                                        WkHours2s = 0m;
                                        if (Convert.ToDateTime(dStartDate) <= Convert.ToDateTime(NTST3) && Convert.ToDateTime(dEndDate) >= Convert.ToDateTime(NTED3))
                                        {
                                            if (StartDateTime == "")//开始时间为空
                                                StartDateTime = NTST3;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(NTED3, NTST3);
                                        }
                                        else if (Convert.ToDateTime(dStartDate) >= Convert.ToDateTime(NTST3) && Convert.ToDateTime(dStartDate) <= Convert.ToDateTime(NTED3))
                                        {
                                            StartDateTime = dStartDate;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(NTED3, StartDateTime);
                                        }
                                        if (WkHours2s < 0)
                                        {
                                            WkHours2s += 24;
                                        }
                                        WkHours += WkHours2s;
                                    }
                                    if (OVST3 != "" && OVED3 != "")
                                    {
                                        WkHours2s = 0m;
                                        if (Convert.ToDateTime(dStartDate) <= Convert.ToDateTime(OVST3) && Convert.ToDateTime(dEndDate) >= Convert.ToDateTime(OVED3))
                                        {
                                            if (StartDateTime == "")//开始时间为空
                                                StartDateTime = OVST3;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(OVED3, OVST3);
                                        }
                                        else if (Convert.ToDateTime(dStartDate) >= Convert.ToDateTime(OVST3) && Convert.ToDateTime(dStartDate) <= Convert.ToDateTime(OVED3))
                                        {
                                            StartDateTime = dStartDate;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(OVED3, StartDateTime);
                                        }
                                        if (WkHours2s < 0)
                                        {
                                            WkHours2s += 24;
                                        }
                                        WkHours += WkHours2s;
                                    }
                                }
                                #endregion
                            }



                            // Last-day branch, run after the first-day branch when both apply.
                            // Each segment is compared with the requested end. If the end falls
                            // before the segment start, the row stop becomes the requested end
                            // when unset and nothing is added. If it falls inside the segment, the
                            // stop becomes the requested end and hours run from segment start to
                            // it. If the segment ends before it, the full segment counts, but only
                            // while no stop is set and the day is not also the first day.
                            if (cCalDate == dtEndTime)
                            {
                                EndDateTime = "";

                                #region 检查白班  
                                if (cDShiftCode != "")
                                {
                                    if (AMST1 != "" && AMED1 != "")
                                    {
                                        WkHours2s = 0m;

                                        // Example with a request end of E 15:00 on a day other
                                        // than the first. AM 08:00–12:00 ends before 15:00 and
                                        // counts in full. PM 13:00–17:00 contains 15:00, so
                                        // EndDateTime becomes the request end and
                                        // GetHourse(request end, 13:00) is added. An OV segment
                                        // starting at 18:00 then meets the first case and adds
                                        // nothing.
                                        if (Convert.ToDateTime(dEndDate) <= Convert.ToDateTime(AMST1))
                                        {
                                            if (EndDateTime == "")//结束时间为空
                                                EndDateTime = dEndDate;
                                        }
                                        else if (Convert.ToDateTime(dEndDate) >= Convert.ToDateTime(AMST1) && Convert.ToDateTime(dEndDate) <= Convert.ToDateTime(AMED1))
                                        {
                                            EndDateTime = dEndDate;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(EndDateTime, AMST1);
                                        }
                                        else
                                        {
                                            // Requiring cCalDate != dtStartTime keeps a single-day
                                            // range from counting a fully covered segment twice,
                                            // once here and once in the first-day branch.
                                            if (EndDateTime == "" && cCalDate != dtStartTime)
                                            { WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(AMED1, AMST1); }
                                        }
                                        if (WkHours2s < 0)
                                        {
                                            WkHours2s += 24;
                                        }
                                        WkHours += WkHours2s;
                                    }
                                    if (PMST1 != "" && PMED1 != "")
                                    {
                                        WkHours2s = 0m;
                                        if (Convert.ToDateTime(dEndDate) <= Convert.ToDateTime(PMST1))
                                        {
                                            if (EndDateTime == "")//结束时间为空
                                                EndDateTime = dEndDate;
                                        }
                                        else if (Convert.ToDateTime(dEndDate) >= Convert.ToDateTime(PMST1) && Convert.ToDateTime(dEndDate) <= Convert.ToDateTime(PMED1))
                                        {
                                            EndDateTime = dEndDate;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(EndDateTime, PMST1);
                                        }
                                        else
                                        {
                                            if (EndDateTime == "" && cCalDate != dtStartTime)
                                            { WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(PMED1, PMST1); }
                                        }
                                        if (WkHours2s < 0)
                                        {
                                            WkHours2s += 24;
                                        }
                                        WkHours += WkHours2s;
                                    }
                                    if (NTST1 != "" && NTED1 != "")
                                    {
                                        WkHours2s = 0m;

                                        if (Convert.ToDateTime(dEndDate) <= Convert.ToDateTime(NTST1))
                                        {
                                            if (EndDateTime == "")//结束时间为空
                                                EndDateTime = dEndDate;
                                        }
                                        else if (Convert.ToDateTime(dEndDate) >= Convert.ToDateTime(NTST1) && Convert.ToDateTime(dEndDate) <= Convert.ToDateTime(NTED1))
                                        {
                                            EndDateTime = dEndDate;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(EndDateTime, NTST1);
                                        }
                                        else
                                        {
                                            if (EndDateTime == "" && cCalDate != dtStartTime)
                                            { WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(NTED1, NTST1); }
                                        }
                                        if (WkHours2s < 0)
                                        {
                                            WkHours2s += 24;
                                        }
                                        WkHours += WkHours2s;
                                    }
                                    if (OVST1 != "" && OVED1 != "")
                                    {
                                        WkHours2s = 0m;

                                        if (Convert.ToDateTime(dEndDate) <= Convert.ToDateTime(OVST1))
                                        {
                                            if (EndDateTime == "")//结束时间为空
                                                EndDateTime = dEndDate;
                                        }
                                        else if (Convert.ToDateTime(dEndDate) >= Convert.ToDateTime(OVST1) && Convert.ToDateTime(dEndDate) <= Convert.ToDateTime(OVED1))
                                        {
                                            EndDateTime = dEndDate;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(EndDateTime, OVST1);
                                        }
                                        else
                                        {
                                            if (EndDateTime == "" && cCalDate != dtStartTime)
                                            { WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(OVED1, OVST1); }
                                        }
                                        if (WkHours2s < 0)
                                        {
                                            WkHours2s += 24;
                                        }
                                        WkHours += WkHours2s;
                                    }

                                }
                                #endregion

                                #region 检查中班
                                // The second and third shifts repeat the same last-day rule and
                                // share EndDateTime. Once a stop is set, later segments that end
                                // before the requested end no longer count.
                                if (cNShiftCode != "")
                                {
                                    if (AMST2 != "" && AMED2 != "")
                                    {
                                        WkHours2s = 0m;

                                        if (Convert.ToDateTime(dEndDate) <= Convert.ToDateTime(AMST2))
                                        {
                                            if (EndDateTime == "")//结束时间为空
                                                EndDateTime = dEndDate;
                                        }
                                        else if (Convert.ToDateTime(dEndDate) >= Convert.ToDateTime(AMST2) && Convert.ToDateTime(dEndDate) <= Convert.ToDateTime(AMED2))
                                        {
                                            EndDateTime = dEndDate;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(EndDateTime, AMST2);
                                        }
                                        else
                                        {
                                            if (EndDateTime == "" && cCalDate != dtStartTime)
                                            { WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(AMED2, AMST2); }
                                        }
                                        if (WkHours2s < 0)
                                        {
                                            WkHours2s += 24;
                                        }
                                        WkHours += WkHours2s;
                                    }
                                    if (PMST2 != "" && PMED2 != "")
                                    {
                                        WkHours2s = 0m;
                                        if (Convert.ToDateTime(dEndDate) <= Convert.ToDateTime(PMST2))
                                        {
                                            if (EndDateTime == "")//结束时间为空
                                                EndDateTime = dEndDate;
                                        }
                                        else if (Convert.ToDateTime(dEndDate) >= Convert.ToDateTime(PMST2) && Convert.ToDateTime(dEndDate) <= Convert.ToDateTime(PMED2))
                                        {
                                            EndDateTime = dEndDate;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(EndDateTime, PMST2);
                                        }
                                        else
                                        {
                                            if (EndDateTime == "" && cCalDate != dtStartTime)
                                            { WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(PMED2, PMST2); }
                                        }
                                        if (WkHours2s < 0)
                                        {
                                            WkHours2s += 24;
                                        }
                                        WkHours += WkHours2s;
                                    }
                                    if (NTST2 != "" && NTED2 != "")
                                    {
                                        WkHours2s = 0m;

                                        if (Convert.ToDateTime(dEndDate) <= Convert.ToDateTime(NTST2))
                                        {
                                            if (EndDateTime == "")//结束时间为空
                                                EndDateTime = dEndDate;
                                        }
                                        else if (Convert.ToDateTime(dEndDate) >= Convert.ToDateTime(NTST2) && Convert.ToDateTime(dEndDate) <= Convert.ToDateTime(NTED2))
                                        {
                                            EndDateTime = dEndDate;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(EndDateTime, NTST2);
                                        }
                                        else
                                        {
                                            if (EndDateTime == "" && cCalDate != dtStartTime)
                                            { WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(NTED2, NTST2); }
                                        }
                                        if (WkHours2s < 0)
                                        {
                                            WkHours2s += 24;
                                        }
                                        WkHours += WkHours2s;
                                    }
                                    if (OVST2 != "" && OVED2 != "")
                                    {
                                        WkHours2s = 0m;

                                        if (Convert.ToDateTime(dEndDate) <= Convert.ToDateTime(OVST2))
                                        {
                                            if (EndDateTime == "")//结束时间为空
                                                EndDateTime = dEndDate;
                                        }
                                        else if (Convert.ToDateTime(dEndDate) >= Convert.ToDateTime(OVST2) && Convert.ToDateTime(dEndDate) <= Convert.ToDateTime(OVED2))
                                        {
                                            EndDateTime = dEndDate;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(EndDateTime, OVST2);
                                        }
                                        else
                                        {
                                            if (EndDateTime == "" && cCalDate != dtStartTime)
                                            { WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(OVED2, OVST2); }
                                        }
                                        if (WkHours2s < 0)
                                        {
                                            WkHours2s += 24;
                                        }
                                        WkHours += WkHours2s;
                                    }

                                }

                                #endregion

                                #region 检查夜班
                                if (cKShiftCode != "")
                                {
                                    if (AMST3 != "" && AMED3 != "")
                                    {
                                        WkHours2s = 0m;

                                        if (Convert.ToDateTime(dEndDate) <= Convert.ToDateTime(AMST3))
                                        {
                                            if (EndDateTime == "")//结束时间为空
                                                EndDateTime = dEndDate;
                                        }
                                        else if (Convert.ToDateTime(dEndDate) >= Convert.ToDateTime(AMST3) && Convert.ToDateTime(dEndDate) <= Convert.ToDateTime(AMED3))
                                        {
                                            EndDateTime = dEndDate;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(EndDateTime, AMST3);
                                        }
                                        else
                                        {
                                            if (EndDateTime == "" && cCalDate != dtStartTime)
                                            { WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(AMED3, AMST3); }
                                        }
                                        if (WkHours2s < 0)
                                        {
                                            WkHours2s += 24;
                                        }
                                        WkHours += WkHours2s;
                                    }
                                    if (PMST3 != "" && PMED3 != "")
                                    {
                                        WkHours2s = 0m;
                                        if (Convert.ToDateTime(dEndDate) <= Convert.ToDateTime(PMST3))
                                        {
                                            if (EndDateTime == "")//结束时间为空
                                                EndDateTime = dEndDate;
                                        }
                                        else if (Convert.ToDateTime(dEndDate) >= Convert.ToDateTime(PMST3) && Convert.ToDateTime(dEndDate) <= Convert.ToDateTime(PMED3))
                                        {
                                            EndDateTime = dEndDate;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(EndDateTime, PMST3);
                                        }
                                        else
                                        {
                                            if (EndDateTime == "" && cCalDate != dtStartTime)
                                            { WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(PMED3, PMST3); }
                                        }
                                        if (WkHours2s < 0)
                                        {
                                            WkHours2s += 24;
                                        }
                                        WkHours += WkHours2s;
                                    }
                                    if (NTST3 != "" && NTED3 != "")
                                    {
                                        WkHours2s = 0m;

                                        if (Convert.ToDateTime(dEndDate) <= Convert.ToDateTime(NTST3))
                                        {
                                            if (EndDateTime == "")//结束时间为空
                                                EndDateTime = dEndDate;
                                        }
                                        else if (Convert.ToDateTime(dEndDate) >= Convert.ToDateTime(NTST3) && Convert.ToDateTime(dEndDate) <= Convert.ToDateTime(NTED3))
                                        {
                                            EndDateTime = dEndDate;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(EndDateTime, NTST3);
                                        }
                                        else
                                        {
                                            if (EndDateTime == "" && cCalDate != dtStartTime)
                                            { WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(NTED3, NTST3); }
                                        }
                                        if (WkHours2s < 0)
                                        {
                                            WkHours2s += 24;
                                        }
                                        WkHours += WkHours2s;
                                    }
                                    if (OVST3 != "" && OVED3 != "")
                                    {
                                        WkHours2s = 0m;

                                        if (Convert.ToDateTime(dEndDate) <= Convert.ToDateTime(OVST3))
                                        {
                                            if (EndDateTime == "")//结束时间为空
                                                EndDateTime = dEndDate;
                                        }
                                        else if (Convert.ToDateTime(dEndDate) >= Convert.ToDateTime(OVST3) && Convert.ToDateTime(dEndDate) <= Convert.ToDateTime(OVED3))
                                        {
                                            EndDateTime = dEndDate;
                                            WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(EndDateTime, OVST3);
                                        }
                                        else
                                        {
                                            if (EndDateTime == "" && cCalDate != dtStartTime)
                                            { WkHours2s = FenreZa.PublicClass.PublicClass.GetHourse(OVED3, OVST3); }
                                        }
                                        if (WkHours2s < 0)
                                        {
                                            WkHours2s += 24;
                                        }
                                        WkHours += WkHours2s;
                                    }
                                }
                                #endregion
                            }
                            // When neither boundary branch set a start, the row start falls back
                            // to the first non-empty segment start. This always happens on middle
                            // days, because the start was cleared above. The search tries the
                            // first, second and then third shift, and within a shift AM, PM, NT
                            // and then OV; with no segment at all it uses the requested start.
                            if (cDShiftCode != "" && StartDateTime == "")
                            {
                                if (AMST1 != "")
                                {
                                    StartDateTime = AMST1;
                                }
                                else if (PMST1 != "")
                                {
                                    StartDateTime = PMST1;
                                }
                                else if (NTST1 != "")
                                {
                                    StartDateTime = NTST1;
                                }
                                else if (OVST1 != "")
                                {
                                    StartDateTime = OVST1;
                                }
                                else
                                {
                                    StartDateTime = dStartDate;
                                }
                            }
                            else if (cNShiftCode != "" && StartDateTime == "")
                            {
                                if (AMST2 != "")
                                {
                                    StartDateTime = AMST2;
                                }
                                else if (PMST2 != "")
                                {
                                    StartDateTime = PMST2;
                                }
                                else if (NTST2 != "")
                                {
                                    StartDateTime = NTST2;
                                }
                                else if (OVST2 != "")
                                {
                                    StartDateTime = OVST2;
                                }
                                else
                                {
                                    StartDateTime = dStartDate;
                                }
                            }
                            else if (cKShiftCode != "" && StartDateTime == "")
                            {
                                if (AMST3 != "")
                                {
                                    StartDateTime = AMST3;
                                }
                                else if (PMST3 != "")
                                {
                                    StartDateTime = PMST3;
                                }
                                else if (NTST3 != "")
                                {
                                    StartDateTime = NTST3;
                                }
                                else if (OVST3 != "")
                                {
                                    StartDateTime = OVST3;
                                }
                                else
                                {
                                    StartDateTime = dStartDate;
                                }
                            }

                            // The stop falls back the other way: the third shift is tried first
                            // and, within a shift, OV, NT, PM and then AM, so the latest present
                            // segment end is used. With none it uses the requested end, and a row
                            // whose shift codes are all empty keeps an empty start and stop.
                            if (cKShiftCode != "" && EndDateTime == "")
                            {
                                if (OVED3 != "")
                                {
                                    EndDateTime = OVED3;
                                }
                                else if (NTED3 != "")
                                {
                                    EndDateTime = NTED3;
                                }
                                else if (PMED3 != "")
                                {
                                    EndDateTime = PMED3;
                                }
                                else if (AMED3 != "")
                                {
                                    EndDateTime = AMED3;
                                }
                                else
                                {
                                    EndDateTime = dEndDate;
                                }
                            }
                            else if (cNShiftCode != "" && EndDateTime == "")
                            {
                                if (OVED2 != "")
                                {
                                    EndDateTime = OVED2;
                                }
                                else if (NTED2 != "")
                                {
                                    EndDateTime = NTED2;
                                }
                                else if (PMED2 != "")
                                {
                                    EndDateTime = PMED2;
                                }
                                else if (AMED2 != "")
                                {
                                    EndDateTime = AMED2;
                                }
                                else
                                {
                                    EndDateTime = dEndDate;
                                }
                            }
                            else if (cDShiftCode != "" && EndDateTime == "")
                            {
                                if (OVED1 != "")
                                {
                                    EndDateTime = OVED1;
                                }
                                else if (NTED1 != "")
                                {
                                    EndDateTime = NTED1;
                                }
                                else if (PMED1 != "")
                                {
                                    EndDateTime = PMED1;
                                }
                                else if (AMED1 != "")
                                {
                                    EndDateTime = AMED1;
                                }
                                else
                                {
                                    EndDateTime = dEndDate;
                                }
                            }


                            // Middle days take the view's WkHours as is and discard any sum, while
                            // the first and last days keep their clipped sum. For example, a
                            // three-day range uses the sums on days one and three and the view
                            // value on day two.
                            if ((cCalDate != dtEndTime) && (cCalDate != dtStartTime))
                            {
                                WkHours = wkhouse;
                            }

                            // Only a positive total produces an entry, so a middle day whose
                            // WkHours is 0, or a boundary day whose range misses every segment,
                            // leaves its slot null. If every shift code is empty but WkHours is
                            // positive, StartDateTime is still empty, Convert.ToDateTime throws,
                            // and the method ends in the catch.
                            if (WkHours > 0m)
                            {
                                // StartTime and StopTime use ToShortTimeString, which follows the
                                // current culture, and WkHours is the decimal's ToString.
                                // GETWorkingDay embeds these strings in its insert unchanged.
                                _CalendarEntityClass[i] = new CalendarEntityClass
                                {
                                    StartDate = Convert.ToDateTime(StartDateTime).ToString("yyyy-MM-dd"),
                                    StartTime = Convert.ToDateTime(StartDateTime).ToShortTimeString(),
                                    StopDate = Convert.ToDateTime(EndDateTime).ToString("yyyy-MM-dd"),
                                    StopTime = Convert.ToDateTime(EndDateTime).ToShortTimeString(),
                                    WkHours = WkHours.ToString()
                                };
                            }

                            #endregion
                        }
                        #endregion
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Exceptions are logged with the message only and not rethrown. The caller sees a
                // failure only as null slots or an unchanged array, the same as an empty result.
                LogHelper.WriteLog("GetCalendar", ex.Message);
            }
        }
    }
}
