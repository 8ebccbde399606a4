/*
 * Drives the master-data, routing, order and quality entry points of MesWebService with small
 * in-memory inputs, then reads the stored rows back through TestDb.Value. The constructor calls
 * TestMii.Start before every test. Several tests read TestMii.LastRequest to see the message that
 * went out, or wrap a call in TestMii.Answering to change the reply. Some tests call an entry
 * point twice with the same key, to show that the second call updates the row rather than adding
 * one. Others feed an empty, unknown or repeated input and expect the flag "E".
 */
using System.Data;
using FenreZa.Entity;
using Xunit;

namespace FenreZa.Tests
{
    public class MasterDataTests
    {
        public MasterDataTests()
        {
            TestMii.Start();
        }

        [Fact]
        public void GetAttendance_stores_each_field_in_its_column()
        {
            // The first call stores two workers, W-AT-1 and W-AT-2, in one array.
            var a = new Attendance { workcode = "W-AT-1", form = "请假", isfull = "1", startdate = "2031-08-01", starttime = "08:00", enddate = "2031-08-02", endtime = "17:00" };
            new MesWebService().GetAttendance(new[] { a, new Attendance { workcode = "W-AT-2", form = "出差", isfull = "0", startdate = "2031-08-03", starttime = "09:00", enddate = "2031-08-03", endtime = "12:00" } }, out string oflag, out string messg);
            Assert.Equal("S", oflag);
            // W-AT-1 is resent with only endtime changed. The check below expects a count of 1
            // carrying the later end time, so the second call updates the existing row instead of
            // adding one.
            a.endtime = "18:00";
            new MesWebService().GetAttendance(new[] { a }, out oflag, out messg);
            // The query joins COUNT and the MAX of each column with '|' so that one string shows
            // whether every field landed in its own column. With a single row, each MAX is simply
            // that row's value.
            Assert.Equal("1|请假|1|2031-08-01|08:00|2031-08-02|18:00", TestDb.Value("SELECT CONVERT(varchar(5), COUNT(*)) + '|' + MAX(Form) + '|' + MAX(IsFull) + '|' + MAX(StartDate) + '|' + MAX(StartTime) + '|' + MAX(EndDate) + '|' + MAX(EndTime) FROM BD_Attendance WHERE WorkCode='W-AT-1'"));
        }

        [Fact]
        public void GETWorkingDay_builds_the_calendars_and_skips_non_working_days()
        {
            // Sets up machine M-WD-1, shift A002 with two half-day spans and 8 working hours, and
            // a machine state with one detail row for the first calendar day.
            TestDb.Exec("INSERT INTO BD_Machine (MacCode, MacName, cCmpCode) VALUES ('M-WD-1','镗铣1','EIPAS')",
                "INSERT INTO BD_Shift (cShiftCode, AMST, AMED, PMST, PMED, WkHours) VALUES ('A002','08:00','12:00','13:00','17:00',8)",
                "INSERT INTO BD_MachineState (GUID, MacCode, StartDate, StartTime, StopDate, StopTime) VALUES ('MS-WD-1','M-WD-1','2031-08-04','08:00','2031-08-04','17:00')",
                "INSERT INTO BD_MachineState_dtl (GUID, StateGUID, cMacCode, StartDate, cCmpCode) VALUES (NEWID(),'MS-WD-1','M-WD-1','2031-08-04','EIPAS')");
            string oflag = "", messg = "";
            // CALDATE is sent as eight digits, while the checks look the days up in CalDate in
            // dashed form. The first day has an empty IFWORKING and the second has "X".
            new MesWebService().GETWorkingDay(new[] { new BD_MacCalendarClass { CALDATE = "20310804", IFWORKING = "" }, new BD_MacCalendarClass { CALDATE = "20310805", IFWORKING = "X" } }, ref oflag, ref messg);
            Assert.Equal("S", oflag);
            // Ordered by date, the expected "1|0" means an empty flag is stored as working (1) and
            // "X" as non-working (0).
            Assert.Equal("1|0", TestDb.Value("SELECT GROUP_CONCAT(IfWorking, '|') FROM (SELECT IfWorking FROM BD_IfWorking WHERE CalDate IN ('2031-08-04','2031-08-05') ORDER BY CalDate)"));
            // Only the working day gets a BD_MacCalendar row for M-WD-1, and that row carries
            // shift A002.
            Assert.Equal("2031-08-04|A002", TestDb.Value("SELECT GROUP_CONCAT(cCalDate + '|' + cDShiftCode) FROM BD_MacCalendar WHERE cMacCode='M-WD-1'"));
            // The state detail's WkHours must total 8, the same as the WkHours seeded for shift
            // A002 on the one working day.
            Assert.Equal("8", TestDb.Value("SELECT CONVERT(INT, SUM(WkHours)) FROM BD_MachineState_dtl WHERE StateGUID='MS-WD-1'"));
        }

        [Fact]
        public void GETMaterial_Maindata_upserts_materials_with_their_rounding_value()
        {
            // NTGEW and BSTRF are set only on MAT-MD-1. The second material leaves them unset, so
            // one call carries both kinds of record.
            var m = new Material_MaindataClass { MATNR = "MAT-MD-1", MAKTX = "法兰 A", MEINS = "EA", WERKS = "9004", LGPRO = "1001", NTGEW = "3.5", BSTRF = "10" };
            string oflag = "", messg = "";
            new MesWebService().GETMaterial_Maindata(new[] { m, new Material_MaindataClass { MATNR = "MAT-MD-2", MAKTX = "螺母", MEINS = "EA", WERKS = "9004", LGPRO = "1001" } }, ref oflag, ref messg);
            Assert.Equal("S", oflag);
            // Changing the name and LGPRO and resending MAT-MD-1 makes the second call an update
            // of an existing material.
            m.MAKTX = "法兰 B";
            m.LGPRO = "1002";
            new MesWebService().GETMaterial_Maindata(new[] { m }, ref oflag, ref messg);
            // The name goes out as "法兰 B" but is expected as "法兰B", so the space does not reach
            // MaterialName. BSTRF 10 is read back from RoundingV, and the count of 1 shows no
            // duplicate row was made.
            Assert.Equal("1|法兰B|10", TestDb.Value("SELECT CONVERT(varchar(5), COUNT(*)) + '|' + MAX(MaterialName) + '|' + CONVERT(varchar(10), CONVERT(INT, MAX(RoundingV))) FROM Material_Maindata WHERE MaterialCode='MAT-MD-1'"));
            // Two calls leave two 修改后 rows and a single 修改前 row. Ordering by cType descending
            // makes the joined string come out in a fixed order.
            Assert.Equal("修改后|修改后|修改前", TestDb.Value("SELECT GROUP_CONCAT(cType, '|') FROM (SELECT cType FROM Material_Maindata_History WHERE MaterialCode='MAT-MD-1' ORDER BY cType DESC)"));
        }

        /// <summary>
        /// Builds one route operation for plant 9004 with fixed standard values. Each test varies
        /// only the material, the operation number VORNR, the work center ARBPL and the control key
        /// STEUS.
        /// </summary>
        private static BD_ROUTEClass Op(string material, string vornr, string arbpl, string steus)
        {
            return new BD_ROUTEClass { MATNR = material, WERKS = "9004", VORNR = vornr, ARBPL = arbpl, ENAME = "", DWERK = "9004", STEUS = steus, KTSCH = "OP", LTXA1 = "加工" + vornr, LTEXT = "", VGW01 = "1", VGW02 = "0.5", UMREN = "1", UMREZ = "1" };
        }

        [Fact]
        public void GETBD_Route_replaces_the_route_and_skips_outsourced_operations()
        {
            // The IF NOT EXISTS ... ELSE UPDATE form forces cDepCode to JJ whether or not the row
            // already exists. This matters because the SynBD_Route test sets the same work center
            // to JX.
            TestDb.Exec("IF NOT EXISTS (SELECT 1 FROM SAP_WorkCenter WHERE SAPWcCode='JJ01') INSERT INTO SAP_WorkCenter (SAPWcCode, SAPWERK, BusinessCode, DispatcherUser, cDepCode) VALUES ('JJ01','9004','JJ','M01','JJ') ELSE UPDATE SAP_WorkCenter SET cDepCode='JJ' WHERE SAPWcCode='JJ01'");
            string oflag = "", messg = "";
            // Of the three operations, only 0020 uses control key ZP01.
            new MesWebService().GETBD_Route(new[] { Op("MAT-RT-1", "0010", "JJ01", "ZP02"), Op("MAT-RT-1", "0020", "JJ01", "ZP01"), Op("MAT-RT-1", "0030", "JJ01", "ZP02") }, ref oflag, ref messg);
            Assert.Equal("S", oflag);
            // The stored route keeps 0010 and 0030 only, so the ZP01 operation is left out.
            Assert.Equal("0010,0030", TestDb.Value("SELECT GROUP_CONCAT(OpSeq) FROM (SELECT OpSeq FROM BD_ROUTE WHERE MaterialCode='MAT-RT-1' ORDER BY OpSeq)"));

            // An operation with an empty work center makes the whole call fail. The message must
            // contain 工作中心为空.
            new MesWebService().GETBD_Route(new[] { Op("MAT-RT-2", "0010", "", "ZP02") }, ref oflag, ref messg);
            Assert.Equal("E", oflag);
            Assert.Contains("工作中心为空", messg);
            // The check expects exactly two MO_SyncError rows for MAT-RT-2 after the single failed
            // call.
            Assert.Equal("2", TestDb.Value("SELECT COUNT(*) FROM MO_SyncError WHERE cInvCode='MAT-RT-2'"));
        }

        [Fact]
        public void SynBD_Route_pulls_the_routes_of_the_materials_from_SAP()
        {
            // Sets JJ01's department to JX and seeds one existing route row for MAT-SR-3, which
            // the second call below should leave counted once.
            TestDb.Exec("IF NOT EXISTS (SELECT 1 FROM SAP_WorkCenter WHERE SAPWcCode='JJ01') INSERT INTO SAP_WorkCenter (SAPWcCode, SAPWERK, BusinessCode, DispatcherUser, cDepCode) VALUES ('JJ01','9004','JJ','M01','JX') ELSE UPDATE SAP_WorkCenter SET cDepCode='JX' WHERE SAPWcCode='JJ01'",
                "INSERT INTO BD_ROUTE (GUID, MaterialCode, OpSeq, WorkCenter) VALUES (NEWID(),'MAT-SR-3','0010','JJ01')");
            // The input table is named PlanOrderMaterial and has a MaterialCode and a
            // ProductionWorks column, one row per material and plant.
            var dt = new DataTable("PlanOrderMaterial");
            dt.Columns.Add("MaterialCode");
            dt.Columns.Add("ProductionWorks");
            dt.Rows.Add("MAT-SR-1", "9004");
            dt.Rows.Add("MAT-SR-2", "9004");
            // On success the call returns the text "操作成功!" rather than a flag.
            Assert.Equal("操作成功!", new MesWebService().SynBD_Route(dt));
            // The stored route for MAT-SR-2 must name work center JJ01 together with TextCodeName
            // 机加工.
            Assert.Equal("JJ01|机加工", TestDb.Value("SELECT WorkCenter + '|' + TextCodeName FROM BD_ROUTE WHERE MaterialCode='MAT-SR-2'"));

            // The table is reused with a single row for plant 9005. Afterwards MAT-SR-3 still has
            // exactly one route row, the one seeded above.
            dt.Rows.Clear();
            dt.Rows.Add("MAT-SR-3", "9005");
            new MesWebService().SynBD_Route(dt);
            Assert.Equal("1", TestDb.Value("SELECT COUNT(*) FROM BD_ROUTE WHERE MaterialCode='MAT-SR-3'"));
        }

        [Fact]
        public void GETPlanOrder_upserts_planned_orders()
        {
            // The column names are the field names the call reads from each planned-order row.
            var dt = new DataTable("PlanOrder");
            foreach (string c in new[] { "PLNUM", "MATNR", "PLWRK", "GSMNG", "MEINS", "PSTTR", "PEDTR", "DISPO", "KDAUF", "KDPOS" }) dt.Columns.Add(c);
            dt.Rows.Add("PL-1", "MAT-PL-1", "9004", "5", "EA", "2031-09-01", "2031-09-10", "D01", "", "");
            dt.Rows.Add("PL-2", "MAT-PL-2", "9004", "1", "EA", "2031-09-02", "2031-09-12", "D01", "SO-5", "10");
            Assert.Equal("操作成功!", new MesWebService().GETPlanOrder(dt));
            // Only GSMNG of PL-1 changes before both rows are sent again.
            dt.Rows[0]["GSMNG"] = "6";
            Assert.Equal("操作成功!", new MesWebService().GETPlanOrder(dt));
            // The check expects one PL-1 row holding quantity 6, so PLNUM keys the upsert.
            Assert.Equal("1|6", TestDb.Value("SELECT CONVERT(varchar(5), COUNT(*)) + '|' + CONVERT(varchar(5), CONVERT(INT, MAX(GSMNG))) FROM MO_PlanOrder WHERE PLNUM='PL-1'"));
        }

        [Fact]
        public void GetDeliveryNote_upserts_delivery_lines_and_refuses_an_empty_array()
        {
            var note = new DeliveryNoteClass { vbeln = "80001", posnr = "10", matnr = "MAT-DN-1", lfimg = "2", vrkme = "EA", werks = "9004", name1 = "客户甲", lfdat = "2031-10-01" };
            new MesWebService().GetDeliveryNote(new[] { note, new DeliveryNoteClass { vbeln = "80001", posnr = "20", matnr = "MAT-DN-2", lfimg = "1" } }, out string oflag, out string messg);
            Assert.Equal("S", oflag);
            note.lfimg = "3";
            new MesWebService().GetDeliveryNote(new[] { note }, out oflag, out messg);
            Assert.Equal("2|3", TestDb.Value("SELECT CONVERT(varchar(5), COUNT(*)) + '|' + CONVERT(varchar(5), (SELECT CONVERT(INT, LFIMG) FROM DeliveryNote WHERE VBELN='80001' AND POSNR='10')) FROM DeliveryNote WHERE VBELN='80001'"));

            // An empty array is refused with "E".
            new MesWebService().GetDeliveryNote(new DeliveryNoteClass[0], out oflag, out messg);
            Assert.Equal("E", oflag);
        }

        [Fact]
        public void SenFINAL_WAREHOUSE_posts_the_receipt_with_its_serial_number()
        {
            // The message returned quotes both the receipt number and the serial number, here RK-1
            // and SN-FW-1.
            new MesWebService().SenFINAL_WAREHOUSE("RK-1", "1000130", "MAT-FW-1", "SN-FW-1", out string oflag, out string messg);
            Assert.Equal("S|入库单RK-1序列号SN-FW-1已过账", oflag + "|" + messg);
            // With TestMii.Answering("X") in force for this call, the flag returned is "E".
            using (TestMii.Answering("X"))
                new MesWebService().SenFINAL_WAREHOUSE("RK-2", "1000130", "MAT-FW-1", "SN-FW-2", out oflag, out messg);
            Assert.Equal("E", oflag);
        }

        [Fact]
        public void SenNGReport_and_PostNGReport_send_the_report()
        {
            // The XML passed in is expected inside the request logged for
            // MIIMES_OA_NGProductReport.
            new MesWebService().SenNGReport("<NGReport><NGCode>NG-1</NGCode></NGReport>", out string oflag, out string messg);
            Assert.Equal("S", oflag);
            Assert.Contains("NG-1", TestMii.LastRequest("MIIMES_OA_NGProductReport"));

            // Seeds an order in plant 9004, material MAT-NG-1 with InvWhCode 2002, and an NG
            // report for that order and material under OACode OA-NG-1.
            TestDb.Exec("INSERT INTO MO_HEAD (MoCode, PWERK) VALUES ('MO-NG-1','9004')",
                "INSERT INTO Material_Maindata (GUID, MaterialCode, Plant, InvWhCode, Unit) VALUES (NEWID(),'MAT-NG-1','9004','2002','EA')",
                "INSERT INTO NGProductReport (GUID, NGCode, OACode, MoCode, MaterialCode, NGQty, NGItem, Operator) VALUES (NEWID(),'SC-NG-1','OA-NG-1','MO-NG-1','MAT-NG-1',2,'尺寸超差','U1')");
            // PostNGReport finds the report by OACode.
            new MesWebService().PostNGReport("OA-NG-1", "1", "U2", ref oflag, ref messg);
            Assert.Equal("S", oflag);
            // The request sent must carry InventoryLocationCode 2002, the InvWhCode of the
            // report's material in Material_Maindata.
            Assert.Contains("<InventoryLocationCode>2002</InventoryLocationCode>", TestMii.LastRequest("MIIReceiveMESUnqualifyList"));
            // An OACode with no report gives "E".
            new MesWebService().PostNGReport("OA-NG-X", "1", "U2", ref oflag, ref messg);
            Assert.Equal("E", oflag);
        }

        [Fact]
        public void ReturnNGReport_closes_the_submission_once()
        {
            // The report, its submission and the submission's detail start out with cState "1".
            TestDb.Exec("INSERT INTO NGProductReport (GUID, NGCode, OACode) VALUES (NEWID(),'SC-RN-1','OA-RN-1')",
                "INSERT INTO T_ProErrSubmit (SubmitCode, cState) VALUES ('SC-RN-1','1')",
                "INSERT INTO T_ProErrSubmitDtl (GUID, SubmitCode, cState) VALUES (NEWID(),'SC-RN-1','1')");
            string oflag = "", messg = "";
            // The first call with "Y" is expected to succeed.
            new MesWebService().ReturnNGReport("OA-RN-1", "Y", "ZC-1", ref oflag, ref messg);
            Assert.Equal("S", oflag);
            // After that call, DisposeType reads WMS and both the submission and its detail have
            // moved to state 2.
            Assert.Equal("WMS|2|2", TestDb.Value("SELECT DisposeType + '|' + (SELECT cState FROM T_ProErrSubmit WHERE SubmitCode='SC-RN-1') + '|' + (SELECT cState FROM T_ProErrSubmitDtl WHERE SubmitCode='SC-RN-1') FROM NGProductReport WHERE OACode='OA-RN-1'"));
            // A second identical call is refused with "E", so a submission can be closed only
            // once.
            new MesWebService().ReturnNGReport("OA-RN-1", "Y", "ZC-1", ref oflag, ref messg);
            Assert.Equal("E", oflag);
        }

        [Fact]
        public void GetNG_Dispose_records_OAs_opinion_on_the_inspection_voucher()
        {
            // The report has DutyDepartment '2' and its inspection voucher T_NGVoucher starts in
            // state 0.
            TestDb.Exec("INSERT INTO NGProductReport (GUID, NGCode, OACode, MaterialCode, NGQty, DutyDepartment) VALUES (NEWID(),'NG-GD-1','OA-GD-1','MAT-GD-1',1,'2')",
                "INSERT INTO T_NGVoucher (NGVoucherCode, WOCode, MaterialName, cState) VALUES ('NG-GD-1','WO-GD-1','法兰','0')");
            new MesWebService().GetNG_Dispose("OA-GD-1", "报废", out string oflag, out string messg);
            Assert.Equal("S", oflag);
            // The disposal 报废 sets the voucher to state 1 and stores the text in SolveWay.
            // cDefine1 is expected to hold 钣金装备 for DutyDepartment '2'.
            Assert.Equal("1|报废|钣金装备", TestDb.Value("SELECT cState + '|' + SolveWay + '|' + cDefine1 FROM T_NGVoucher WHERE NGVoucherCode='NG-GD-1'"));
            // An empty OACode gives "E".
            new MesWebService().GetNG_Dispose("", "报废", out oflag, out messg);
            Assert.Equal("E", oflag);
        }

        [Fact]
        public void GetNG_Dispose_substitution_closes_the_submission_and_rework_makes_an_unplanned_order()
        {
            // Here the NG code matches a T_ProErrSubmit submission in state 1, whose detail is in
            // state 0.
            TestDb.Exec("INSERT INTO NGProductReport (GUID, NGCode, OACode, MaterialCode, NGQty, DutyDepartment) VALUES (NEWID(),'SC-GD-2','OA-GD-2','MAT-GD-2',1,'0')",
                "INSERT INTO T_ProErrSubmit (SubmitCode, WOCode, MaterialName, cState) VALUES ('SC-GD-2','WO-GD-2','轴','1')",
                "INSERT INTO T_ProErrSubmitDtl (GUID, SubmitCode, cState) VALUES (NEWID(),'SC-GD-2','0')");
            new MesWebService().GetNG_Dispose("OA-GD-2", "代用", out string oflag, out string messg);
            Assert.Equal("S", oflag);
            // The disposal 代用 moves both the submission and its detail to state 2.
            Assert.Equal("2|2", TestDb.Value("SELECT (SELECT cState FROM T_ProErrSubmitDtl WHERE SubmitCode='SC-GD-2') + '|' + cState FROM T_ProErrSubmit WHERE SubmitCode='SC-GD-2'"));

            // For the rework case, material MAT-GD-3 has Dispatcher D07, user U-GD-1 holds role
            // D07, and BD_Person gives that user a name.
            TestDb.Exec("INSERT INTO NGProductReport (GUID, NGCode, OACode, MaterialCode, NGQty, DutyDepartment) VALUES (NEWID(),'SC-GD-3','OA-GD-3','MAT-GD-3',2,'1')",
                "INSERT INTO T_ProErrSubmit (SubmitCode, WOCode, MaterialName, cState) VALUES ('SC-GD-3','WO-GD-3','轴套','1')",
                "INSERT INTO Material_Maindata (GUID, MaterialCode, Plant, Unit, Dispatcher) VALUES (NEWID(),'MAT-GD-3','9004','EA','D07')",
                "INSERT INTO UA_SYS_USERROLE (USER_NO, ROLE_NO) VALUES ('U-GD-1','D07')",
                "INSERT INTO BD_Person (PersonCode, PersonName) VALUES ('U-GD-1','李四')");
            // The disposal 返修（工） must create an unplanned order, found below through cDefine2 =
            // OA-GD-3.
            new MesWebService().GetNG_Dispose("OA-GD-3", "返修（工）", out oflag, out messg);
            Assert.Equal("S", oflag);
            string outMoCode = TestDb.Value("SELECT OutMoCode FROM MO_PlanOut_PlanOrder WHERE cDefine2='OA-GD-3'");
            // OutMoCode starts with PL followed by the current date as yyyyMMdd, so this check
            // depends on the clock at run time.
            Assert.StartsWith("PL" + System.DateTime.Now.ToString("yyyyMMdd"), outMoCode);
            // A MessageInfo row that mentions the new order is addressed to U-GD-1, the holder of
            // the dispatcher's role, and names that user as 李四.
            Assert.Equal("李四", TestDb.Value("SELECT MessagedPerson FROM MessageInfo WHERE MessagedPersonID='U-GD-1' AND Message LIKE '%" + outMoCode + "%'"));
        }

        [Fact]
        public void OrderStatusSubmit_returns_SAPs_answer_per_operation()
        {
            // Each row is one operation of order 1000131. The column names are the ones the call
            // reads.
            var dt = new DataTable("dt");
            foreach (string c in new[] { "MOCode", "OpSeq", "OpSeqCtl", "OperType", "Enable" }) dt.Columns.Add(c);
            dt.Rows.Add("1000131", "0010", "X", "LKD", "");
            dt.Rows.Add("1000131", "0020", "X", "LKD", "");
            string oflag = "", messg = "";
            DataTable redt = null;
            new MesWebService().OrderStatusSubmit(dt, ref oflag, ref messg, ref redt);
            Assert.Equal("S", oflag);
            // redt holds one row per operation in input order, with the reply flag in column
            // reloge.
            Assert.Equal("0020|S", redt.Rows[1]["OpSeq"] + "|" + redt.Rows[1]["reloge"]);
        }
    }
}
