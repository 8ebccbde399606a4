/*
 * Tests MesWebService methods that forward their inputs to MII transactions and pass MII's answer
 * back through ref or out parameters. TestMii.Start triggers TestMii's static constructor. That
 * constructor takes the port of the first configured service client endpoint, clears the request
 * log, and starts Stubs.MiiStandIn on that port. Tests check the flag and message that come back,
 * and check the last logged request of a named transaction with TestMii.LastRequest. Some tests
 * also seed the database through TestDb, which TestMii's static constructor has already started.
 * Flat joins indented XML into a single line so that tag sequences can be compared.
 */
using FenreZa.SCADA;
using Xunit;

namespace FenreZa.Tests
{
    public class ScadaMiiTests
    {
        /// <summary>
        /// Every test instance calls Start, but the server is started only once per process by the
        /// static constructor.
        /// </summary>
        public ScadaMiiTests()
        {
            TestMii.Start();
        }

        [Fact]
        public void GetUpkeepPlanSel_returns_MIIs_answer()
        {
            string oflag = "", massg = "", forceflag = "", site = "";
            new MesWebService().GetUpkeepPlanSel("M-UP-1", "WB-001", ref oflag, ref massg, ref forceflag, ref site);
            // All four outputs come from MII's answer: flag "S", a message naming the machine,
            // forceflag "N" and site "1000".
            Assert.Equal("S|设备M-UP-1维保计划已查询|N|1000", oflag + "|" + massg + "|" + forceflag + "|" + site);
            // LastRequest returns the last log line that contains the transaction name followed by
            // " <". Here it shows the state code sent as cMacNGCode.
            Assert.Contains("<cMacNGCode>WB-001</cMacNGCode>", TestMii.LastRequest("MIIDevRepairStaff"));
        }

        [Fact]
        public void GetMacLoadSel_and_GetMacElectrifySel_ask_SCADA_for_the_period()
        {
            string oflag = "", massg = "";
            new MesWebService().GetMacLoadSel("M-LD-1", "2026-12-01", "2026-12-07", ref oflag, ref massg);
            Assert.Equal("S", oflag);
            // The machine code, start date and end date are sent in that order as macList,
            // startDate and endDate.
            Assert.Contains("<macList>M-LD-1</macList><startDate>2026-12-01</startDate><endDate>2026-12-07</endDate>", TestMii.LastRequest("MIISCADAMachineRunTime"));
            new MesWebService().GetMacElectrifySel("M-LD-2", "2026-12-01", "2026-12-07", ref oflag, ref massg);
            Assert.Equal("S", oflag);
            // The electricity query uses the same parameters but goes to a different transaction,
            // MIISCADAMachineOpenTime.
            Assert.Contains("<macList>M-LD-2</macList>", TestMii.LastRequest("MIISCADAMachineOpenTime"));
        }

        [Fact]
        public void SendRepairMacOA_sends_the_repair_as_an_XML_record()
        {
            // This method returns its results through out parameters, not ref parameters.
            new MesWebService().SendRepairMacOA("M-OA-1", "U01", "2026-12-01", "08:30", "主轴异响", out string oflag, out string messg);
            Assert.Equal("S", oflag);
            // The repair record is sent as escaped XML inside inputXML, hence the &lt; and &gt;.
            // Encoded carriage returns, line feeds and double spaces are stripped so that only the
            // field order and values are compared.
            Assert.Contains("<inputXML>&lt;EquipmentRepairBase&gt;&lt;sbbh&gt;M-OA-1&lt;/sbbh&gt;&lt;tbr&gt;U01&lt;/tbr&gt;&lt;bxrq&gt;2026-12-01&lt;/bxrq&gt;&lt;bxsj&gt;08:30&lt;/bxsj&gt;&lt;gzms&gt;主轴异响&lt;/gzms&gt;&lt;/EquipmentRepairBase&gt;</inputXML>",
                TestMii.LastRequest("MIISCADAequipmentrepair").Replace("&#xD;", "").Replace("&#xA;", "").Replace("  ", ""));
        }

        [Fact]
        public void SendEndRepairMacOA_converts_the_hours_and_refuses_a_non_number()
        {
            // The hours text "2.0" is sent as shi 2, and the time "10:15:00" loses its seconds and
            // is sent as qgsj 10:15.
            new MesWebService().SendEndRepairMacOA("BX-1", "2.0", "30", "2026-12-02", "10:15:00", "", "", "", "张三", "更换轴承", out string oflag, out string messg);
            Assert.Equal("S", oflag);
            string sent = TestMii.LastRequest("MIIOAfinishrepair");
            Assert.Contains("&lt;shi&gt;2&lt;/shi&gt;", sent);
            Assert.Contains("&lt;qgsj&gt;10:15&lt;/qgsj&gt;", sent);

            // An hours value that is not a number makes the call return "E".
            new MesWebService().SendEndRepairMacOA("BX-2", "两", "30", "2026-12-02", "10:15", "", "", "", "张三", "", out oflag, out messg);
            Assert.Equal("E", oflag);
        }

        [Fact]
        public void SendRepairMac_and_SendShutMac_pass_the_state_to_SCADA()
        {
            string oflag = "", messg = "";
            new MesWebService().SendRepairMac("BX-3", "M-RP-1", "2026-12-03 09:00:00", "S", ref oflag, ref messg);
            // The message repeats the machine code and the state that was passed in.
            Assert.Equal("S|设备M-RP-1报修S已接收", oflag + "|" + messg);
            new MesWebService().SendShutMac("TJ-1", "2026-12-03 10:00:00", "M-RP-1", "换刀", "E", ref oflag, ref messg);
            Assert.Equal("S", oflag);
            // The halt reason is sent as cNGText.
            Assert.Contains("<cNGText>换刀</cNGText>", TestMii.LastRequest("MIIDeviceHalt"));
        }

        [Fact]
        public void A_flag_other_than_S_or_W_from_MII_gives_E_and_W_passes()
        {
            string oflag = "", messg = "";
            // Answering sets the flag that MII returns until disposed. The using statement covers
            // only the next call, and Dispose resets both flags to "S".
            using (TestMii.Answering("X"))
                new MesWebService().SendOrderProcess("Y02", "MO-F-1", "油缸", "3.6", "50%", "2026-12-03", ref oflag, ref messg);
            // A returned flag of "X" is neither "S" nor "W", so the method reports "E".
            Assert.Equal("E", oflag);
            using (TestMii.Answering("W"))
                new MesWebService().SendOrderProcess("Y02", "MO-F-1", "油缸", "3.6", "50%", "2026-12-03", ref oflag, ref messg);
            // A returned "W" is passed through unchanged.
            Assert.Equal("W", oflag);
        }

        [Fact]
        public void SendOrderProcess_rounds_the_quantity()
        {
            string oflag = "", messg = "";
            new MesWebService().SendOrderProcess("Y02", "MO-P-1", "油缸", "3.6", "50%", "2026-12-03", ref oflag, ref messg);
            Assert.Equal("S|订单MO-P-1进度已接收", oflag + "|" + messg);
            // The quantity "3.6" is sent as num 4, and the single "50%" argument fills both
            // progress and percent.
            Assert.Contains("<num>4</num><progress>50%</progress><percent>50%</percent>", TestMii.LastRequest("MIISCADAOrderProcess"));
        }

        [Fact]
        public void SendOrderDeliverProgram_sends_the_plan()
        {
            string oflag = "", messg = "";
            new MesWebService().SendOrderDeliverProgram("M01", "MO-D-1", "2026-12-20", "MAT-1", "底座", "2", "EA", "30%", "5", "2", "2026-12-03", ref oflag, ref messg);
            Assert.Equal("S", oflag);
            // Only the order number, end day and material are checked, and they appear in that
            // order.
            Assert.Contains("<no>MO-D-1</no><endDay>2026-12-20</endDay><matterNo>MAT-1</matterNo>", TestMii.LastRequest("MIISCADAOrderDeliver"));
        }

        [Fact]
        public void GetUpkeepPlan_replaces_plans_and_reports_incomplete_ones()
        {
            string oflog = "", massg = "";
            var plan = new BD_UpkeepPlanClass { StateNo = "WB-100", MacCode = "M-WB-1", State = "1", Complated = "0", dStartDateTime = "2026-12-05 08:00:00", dEndDateTime = "2026-12-05 12:00:00" };
            // Two incomplete plans (Complated "0") are stored and the call returns "S".
            new MesWebService().GetUpkeepPlan(new[] { plan, new BD_UpkeepPlanClass { StateNo = "WB-101", MacCode = "M-WB-2", State = "1", Complated = "0", dStartDateTime = "2026-12-06 08:00:00", dEndDateTime = "2026-12-06 12:00:00" } }, ref oflog, ref massg);
            Assert.Equal("S", oflog);
            // The same plan object is sent again for WB-100, now marked complete.
            plan.Complated = "1";
            new MesWebService().GetUpkeepPlan(new[] { plan }, ref oflog, ref massg);
            // WB-100 still has exactly one row and its Complated is now 1, so a resent plan
            // replaces the stored one.
            Assert.Equal("1|1", TestDb.Value("SELECT COUNT(*) FROM BD_UpkeepPlan WHERE StateNo='WB-100'") + "|" + TestDb.Value("SELECT Complated FROM BD_UpkeepPlan WHERE StateNo='WB-100'"));
            new MesWebService().GetUpkeepPlan(new[] { new BD_UpkeepPlanClass { StateNo = "WB-101", MacCode = "M-WB-2", State = "1", Complated = "1", dStartDateTime = "2026-12-06 08:00:00" } }, ref oflog, ref massg);
            // A WB-101 plan sent without dEndDateTime returns "E", and the earlier WB-101 row
            // stays as the only one.
            Assert.Equal("E|1", oflog + "|" + TestDb.Value("SELECT COUNT(*) FROM BD_UpkeepPlan WHERE StateNo='WB-101'"));

            new MesWebService().GetUpkeepPlan(new[] { new BD_UpkeepPlanClass { StateNo = "WB-102", State = "1" } }, ref oflog, ref massg);
            // A plan without MacCode is refused with a message that names the state number.
            Assert.Equal("E|状态单WB-102的设备代号为空", oflog + "|" + massg);
        }

        [Fact]
        public void SendWorkCenterEfficiency_divides_machine_hours_by_reported_quantity()
        {
            // One machine on WC-EF has an 8-hour shift on the day, and 3 pieces are reported
            // there. 8 / 3 = 2.666…, which is written with two decimals as 2.67.
            TestDb.Exec(
                "INSERT INTO MO_WorkOrder (WOCode, MoCode, OpSeq, cType, cState, cSAPWcCode) VALUES ('WO-EF-1','MO-EF','0010','JJ','5','WC-EF')",
                "INSERT INTO BD_Machine (MacCode, SAPWcCode) VALUES ('M-EF-1','WC-EF')",
                "INSERT INTO BD_Shift (cShiftCode, AMST, AMED, PMST, PMED, WkHours) VALUES ('S-EF','08:00','12:00','13:00','17:00',8)",
                "INSERT INTO BD_MacCalendar (GUID, cMacCode, cCalDate, cDShiftCode) VALUES (NEWID(),'M-EF-1','2031-05-06','S-EF')",
                "INSERT INTO MO_ReportOrder (GUID, cSAPWcCode, RptQty, dRptTime) VALUES (NEWID(),'WC-EF',3,'2031-05-06 15:00:00')");
            string oflog = "", massg = "", send = "";
            new MesWebService().SendWorkCenterEfficiency("2031-05-06", ref oflog, ref massg, ref send);
            Assert.Equal("S", oflog);
            Assert.Contains("<WorkCenter>WC-EF</WorkCenter><Efficiency>2.67</Efficiency>", Flat(send));
        }

        [Fact]
        public void SendYesterdayOrderInfo_and_SendTodayOrderInfo_count_the_days_orders()
        {
            // Both JJ orders of dispatcher M03 end on the day, but only WO-Y-1 is finished that
            // day; WO-Y-2 finishes the next day.
            TestDb.Exec(
                "INSERT INTO MO_HEAD (MoCode, [Type], DispatcherUser, EndDate) VALUES ('MO-Y-1','JJ','M03','2031-06-01 18:00:00')",
                "INSERT INTO MO_HEAD (MoCode, [Type], DispatcherUser, EndDate) VALUES ('MO-Y-2','JJ','M03','2031-06-01 18:00:00')",
                "INSERT INTO MO_WorkOrder (WOCode, MoCode, cType, dETime) VALUES ('WO-Y-1','MO-Y-1','JJ','2031-06-01 10:00:00')",
                "INSERT INTO MO_WorkOrder (WOCode, MoCode, cType, dETime) VALUES ('WO-Y-2','MO-Y-2','JJ','2031-06-02 10:00:00')");
            string oflog = "", massg = "", send = "";
            new MesWebService().SendYesterdayOrderInfo("2031-06-01", ref oflog, ref massg, ref send);
            Assert.Equal("S", oflog);
            // JJ orders are reported under the order type "小件". The goal is the 2 orders ending
            // that day, and the finished count is the 1 work order done that day.
            Assert.Contains("<OrderType>小件</OrderType><GoalQty>2</GoalQty><FinishQty>1</FinishQty>", Flat(send));

            new MesWebService().SendTodayOrderInfo("2031-06-01", ref oflog, ref massg, ref send);
            Assert.Equal("S", oflog);
            // The day's report gives QualifiedQty 2 and repeats the date passed in as Today.
            Assert.Contains("<OrderType>小件</OrderType><QualifiedQty>2</QualifiedQty><Today>2031-06-01</Today>", Flat(send));
        }

        [Fact]
        public void SendOrderOnTimeDeliveryRate_counts_the_orders_of_this_quarter()
        {
            // The method takes no date, so the rows are placed relative to GETDATE(). MO-R-1 ends
            // today and was finished a day earlier, while MO-R-2 lies 400 days back, outside the
            // current quarter.
            TestDb.Exec(
                "INSERT INTO MO_HEAD (MoCode, [Type], DispatcherUser, EndDate) VALUES ('MO-R-1','JJ','R01',GETDATE())",
                "INSERT INTO MO_WorkOrder (WOCode, MoCode, cType, dETime) VALUES ('WO-R-1','MO-R-1','JJ',DATEADD(DD, -1, GETDATE()))",
                "INSERT INTO MO_HEAD (MoCode, [Type], DispatcherUser, EndDate) VALUES ('MO-R-2','JJ','R01',DATEADD(DD, -400, GETDATE()))",
                "INSERT INTO MO_WorkOrder (WOCode, MoCode, cType, dETime) VALUES ('WO-R-2','MO-R-2','JJ',DATEADD(DD, -401, GETDATE()))");
            string oflog = "", massg = "", send = "";
            new MesWebService().SendOrderOnTimeDeliveryRate(ref oflog, ref massg, ref send);
            Assert.Equal("S", oflog);
            // Only MO-R-1 counts: 1 on-time order out of 1 gives OnTimeRate 1.00.
            Assert.Contains("<DispatcherUser>R01</DispatcherUser><OrderQty>1</OrderQty><OnTimeQty>1</OnTimeQty><OnTimeRate>1.00</OnTimeRate>", Flat(send));
        }

        private static string Flat(string xml)
        {
            // Only whitespace between a closing ">" and the next "<" is removed; whitespace inside
            // element text is kept.
            return System.Text.RegularExpressions.Regex.Replace(xml, @">\s+<", "><");
        }
    }
}
