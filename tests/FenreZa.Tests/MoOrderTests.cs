/*
 * Covers GetMoOrder, GetMorderBom and GetTeamDayPlan, which take an order header, its operations
 * and its component lines and write them into MO_HEAD, MO_ROUTE, MO_BOM and related tables. Seed
 * must run for an order before the order is sent. It puts the header material and both component
 * materials into Material_Maindata, and makes sure work center JJ01 and machine MT01 exist. Head,
 * Routes and Boms derive every code from the order number, so each test works on its own rows.
 * Most GetMoOrder tests send an order once to create it, then again to change, close or reject it.
 */
using Xunit;

namespace FenreZa.Tests
{
    public class MoOrderTests
    {
        public MoOrderTests()
        {
            TestMii.Start();
        }

        /// <summary>
        /// The work-center rows are inserted only if missing, because every order shares them. The
        /// three materials belong to one order: -P for the header and -C1 and -C2 for the
        /// components. The name of -C1 contains an ampersand so that escaping can be checked.
        /// </summary>
        internal static void Seed(string order)
        {
            TestDb.Exec(
                "IF NOT EXISTS (SELECT 1 FROM SAP_WorkCenter WHERE SAPWcCode='JJ01') INSERT INTO SAP_WorkCenter (SAPWcCode, SAPWERK, BusinessCode, DispatcherUser) VALUES ('JJ01','9004','JJ','M01')",
                "IF NOT EXISTS (SELECT 1 FROM BD_WorkCenter WHERE SAPWcCode='JJ01') INSERT INTO BD_WorkCenter (SAPWcCode, SAPMachineCode, MESWcCode) VALUES ('JJ01','MT01','W01')",
                "INSERT INTO Material_Maindata (GUID, MaterialCode, Plant, MaterialName, Unit, NetWeight, LogGroup, PurchasGroup, PLMCode) VALUES (NEWID(),'" + order + "-P','9004','底座','EA',12.5,'L1','11','A')",
                "INSERT INTO Material_Maindata (GUID, MaterialCode, Plant, MaterialName, Unit, NetWeight, LogGroup, PurchasGroup, PLMCode) VALUES (NEWID(),'" + order + "-C1','9004','螺栓&螺母','EA',0.1,'L1','12','A')",
                "INSERT INTO Material_Maindata (GUID, MaterialCode, Plant, MaterialName, Unit, NetWeight, LogGroup, PurchasGroup, PLMCode) VALUES (NEWID(),'" + order + "-C2','9004','钢板','KG',1,'L2','11','A')");
        }

        /// <summary>
        /// Builds an open header, with DNREL empty, for 2 pieces of material order-P in plant 9004.
        /// A test sets DNREL to "X" to close the order.
        /// </summary>
        internal static HeadClass Head(string order)
        {
            return new HeadClass { AUFNR = order, DNREL = "", DWERK = "9004", PWERK = "9004", PLNUM = "P" + order, AUART = "ZP01", MATNR = order + "-P", PSMNG = "2", GLTRP = "2031-09-30", GSTRP = "2031-09-01", DISPO = "D01", FEVOR = "M01", LGORT = "1001", KDAUF = "SO1", KDPOS = "10", NAME1 = "客户甲", CY_SEQNR = "", ELIKZ = "", PAITY = "", FTRMI = "", REORG = "" };
        }

        /// <summary>
        /// Builds two operations, 0010 and 0020, on work center JJ01 with ENAME MT01, the machine
        /// code that Seed links to JJ01. Replacing ENAME with an unseeded code triggers the machine
        /// error.
        /// </summary>
        internal static RouteClass[] Routes(string order)
        {
            return new[] {
                new RouteClass { AUFNR = order, VORNR = "0010", ARBPL = "JJ01", STEUS = "ZP02", KTSCH = "OP10", LTXA1 = "粗铣", LTEXT = "粗铣底面", MGVRG = "2", VGW01 = "1.5", VGW02 = "0.5", UMREN = "1", UMREZ = "1", DWERK = "9004", ENAME = "MT01" },
                new RouteClass { AUFNR = order, VORNR = "0020", ARBPL = "JJ01", STEUS = "ZP02", KTSCH = "OP20", LTXA1 = "精铣", LTEXT = "精铣顶面", MGVRG = "2", VGW01 = "2", VGW02 = "0.5", UMREN = "1", UMREZ = "1", DWERK = "9004", ENAME = "MT01" } };
        }

        /// <summary>
        /// Builds reservation "R" + order with two lines: 0001 is 8 EA of -C1 for operation 0010,
        /// and 0002 is 3 KG of -C2 for operation 0020. Both use movement type 261.
        /// </summary>
        internal static BOMClass[] Boms(string order)
        {
            return new[] {
                new BOMClass { AUFNR = order, VORNR = "0010", RSNUM = "R" + order, RSPOS = "0001", MATNR = order + "-C1", BDMNG = "8", ENMNG = "0", MEINS = "EA", WERKS = "9004", LGORT = "2001", BWART = "261" },
                new BOMClass { AUFNR = order, VORNR = "0020", RSNUM = "R" + order, RSPOS = "0002", MATNR = order + "-C2", BDMNG = "3", ENMNG = "0", MEINS = "KG", WERKS = "9004", LGORT = "2001", BWART = "261" } };
        }

        [Fact]
        public void GetMoOrder_stores_a_new_order_and_its_change()
        {
            Seed("MO-N-1");
            string oflag = "", messg = "";
            RouteClass[] newRoutes = Routes("MO-N-1");
            // A supplier name with an apostrophe checks that SRMName keeps the quote intact.
            newRoutes[1].NAME1 = "O'Neil机加";
            new MesWebService().GetMoOrder(Head("MO-N-1"), newRoutes, Boms("MO-N-1"), ref oflag, ref messg);
            Assert.Equal("S", oflag);
            Assert.Equal("O'Neil机加", TestDb.Value("SELECT SRMName FROM MO_ROUTE WHERE MoCode='MO-N-1' AND OpSeq='0020'"));
            // Type JJ matches the BusinessCode seeded for JJ01. The name comes from
            // Material_Maindata and Qty from PSMNG 2.
            Assert.Equal("JJ|底座|2", TestDb.Value("SELECT [Type] + '|' + cInvName + '|' + CONVERT(varchar(10), CONVERT(INT, Qty)) FROM MO_HEAD WHERE MoCode='MO-N-1'"));
            Assert.Equal("2", TestDb.Value("SELECT COUNT(*) FROM MO_ROUTE WHERE MoCode='MO-N-1'"));
            Assert.Equal("MOMO-N-10020|钢板", TestDb.Value("SELECT MoCodeOpSeq + '|' + cInvNames FROM MO_BOM WHERE MoCode='MO-N-1' AND MoResSeq='0002'"));

            // The resend raises PSMNG to 3, uses a sales order that contains an apostrophe, and
            // renames operation 0020. The checks expect the header and the route row to carry the
            // new values.
            HeadClass changed = Head("MO-N-1");
            changed.PSMNG = "3";
            changed.KDAUF = "SO'7";
            RouteClass[] routes = Routes("MO-N-1");
            routes[1].LTXA1 = "精铣顶面及侧面";
            new MesWebService().GetMoOrder(changed, routes, Boms("MO-N-1"), ref oflag, ref messg);
            Assert.Equal("S", oflag);
            Assert.Equal("3|SO'7", TestDb.Value("SELECT CONVERT(varchar(5), CONVERT(INT, Qty)) + '|' + SoCode FROM MO_HEAD WHERE MoCode='MO-N-1'"));
            Assert.Equal("精铣顶面及侧面", TestDb.Value("SELECT OpName FROM MO_ROUTE WHERE MoCode='MO-N-1' AND OpSeq='0020'"));
        }

        [Fact]
        public void GetMoOrder_closing_an_order_stops_its_open_work_orders()
        {
            Seed("MO-X-1");
            string oflag = "", messg = "";
            new MesWebService().GetMoOrder(Head("MO-X-1"), Routes("MO-X-1"), Boms("MO-X-1"), ref oflag, ref messg);
            // Two work orders are added after creation: one in state 3 for 0010 and one in state 6
            // for 0020.
            TestDb.Exec("INSERT INTO MO_WorkOrder (GUID, WOCode, MoCode, OpSeq, cState, cCmpCode) VALUES (NEWID(),'WO-X-1','MO-X-1','0010','3','EIPAS')",
                "INSERT INTO MO_WorkOrder (GUID, WOCode, MoCode, OpSeq, cState, cCmpCode) VALUES (NEWID(),'WO-X-2','MO-X-1','0020','6','EIPAS')");
            HeadClass closed = Head("MO-X-1");
            closed.DNREL = "X";
            // A closing header is accepted even with null routes and BOM lines.
            new MesWebService().GetMoOrder(closed, null, null, ref oflag, ref messg);
            Assert.Equal("S", oflag);
            // Closing sets the header STATUS and the routes' DelLogo to X.
            Assert.Equal("X", TestDb.Value("SELECT [STATUS] FROM MO_HEAD WHERE MoCode='MO-X-1'"));
            Assert.Equal("X", TestDb.Value("SELECT DISTINCT DelLogo FROM MO_ROUTE WHERE MoCode='MO-X-1'"));
            // Only the state-3 work order moves to 7; the state-6 one keeps its state. The state-3
            // order's previous state is written to MO_StopOrderHis.
            Assert.Equal("7|6", TestDb.Value("SELECT GROUP_CONCAT(cState, '|') FROM (SELECT cState FROM MO_WorkOrder WHERE MoCode='MO-X-1' ORDER BY WOCode)"));
            Assert.Equal("3", TestDb.Value("SELECT cStopStates FROM MO_StopOrderHis WHERE WOCode='WO-X-1'"));
        }

        [Fact]
        public void GetMoOrder_records_an_unknown_machine_type_unless_its_work_order_is_finished()
        {
            Seed("MO-W-1");
            string oflag = "", messg = "";
            new MesWebService().GetMoOrder(Head("MO-W-1"), Routes("MO-W-1"), Boms("MO-W-1"), ref oflag, ref messg);
            RouteClass[] routes = Routes("MO-W-1");
            // MT99 has no BD_WorkCenter row, so resending with it fails. MO_SyncError then holds a
            // text naming MT99 against operation 0010.
            routes[0].ENAME = "MT99";
            new MesWebService().GetMoOrder(Head("MO-W-1"), routes, Boms("MO-W-1"), ref oflag, ref messg);
            Assert.Equal("E", oflag);
            Assert.Contains("MT99", TestDb.Value("SELECT ErrowText FROM MO_SyncError WHERE MoCode='MO-W-1' AND OpSeq='0010'"));

            // Adds a work order in state 6 for operation 0010, which the test name treats as
            // finished. It also adds one abnormity for MO-W-1 and one for another order.
            TestDb.Exec("INSERT INTO MO_WorkOrder (GUID, WOCode, MoCode, OpSeq, cState, cCmpCode) VALUES (NEWID(),'WO-W-1','MO-W-1','0010','6','EIPAS')",
                "INSERT INTO T_OrderAbnormity (GUID, MoCode) VALUES ('AB-W-1','MO-W-1')", "INSERT INTO T_OrderAbnormity (GUID, MoCode) VALUES ('AB-W-2','MO-W-2')");
            // The same routes are now accepted. Only the abnormity of MO-W-1 gets an EndDate.
            new MesWebService().GetMoOrder(Head("MO-W-1"), routes, Boms("MO-W-1"), ref oflag, ref messg);
            Assert.Equal("S", oflag);
            Assert.Equal("AB-W-1", TestDb.Value("SELECT GROUP_CONCAT(GUID, '|') FROM T_OrderAbnormity WHERE EndDate IS NOT NULL"));
        }

        [Fact]
        public void GetMoOrder_refuses_a_header_material_missing_from_master_data()
        {
            string oflag = "", messg = "";
            // Without Seed the header material is unknown. Nothing is written to MO_HEAD and
            // exactly one MO_SyncError row is written.
            new MesWebService().GetMoOrder(Head("MO-M-1"), Routes("MO-M-1"), Boms("MO-M-1"), ref oflag, ref messg);
            Assert.Equal("E", oflag);
            Assert.Equal("0|1", TestDb.Value("SELECT CONVERT(varchar(5), (SELECT COUNT(*) FROM MO_HEAD WHERE MoCode='MO-M-1')) + '|' + CONVERT(varchar(5), (SELECT COUNT(*) FROM MO_SyncError WHERE MoCode='MO-M-1'))"));

            Seed("MO-M-2");
            BOMClass[] boms = Boms("MO-M-2");
            // An unknown component is reported in a numbered message that names LS-9999.
            boms[1].MATNR = "LS-9999";
            new MesWebService().GetMoOrder(Head("MO-M-2"), Routes("MO-M-2"), boms, ref oflag, ref messg);
            Assert.Equal("E|1、BOM中物料号：LS-9999,不存在在物料主数据中！", oflag + "|" + messg);
        }

        [Fact]
        public void GetMorderBom_changes_a_bom_line_and_pushes_the_pick_up_demand_to_SRM()
        {
            Seed("MO-B-1");
            string oflag = "", messg = "";
            new MesWebService().GetMoOrder(Head("MO-B-1"), Routes("MO-B-1"), Boms("MO-B-1"), ref oflag, ref messg);
            // The PickUpDemand row for the order lets the check see cFlag set to S after the push.
            TestDb.Exec("INSERT INTO PickUpDemand (GUID, ProOrder) VALUES (NEWID(),'MO-B-1')");
            BOMClass[] bom = { Boms("MO-B-1")[0] };
            bom[0].BDMNG = "10";
            new MesWebService().GetMorderBom(bom, ref oflag, ref messg);
            Assert.Equal("S", oflag);
            Assert.Equal("10", TestDb.Value("SELECT CONVERT(INT, InvQty) FROM MO_BOM WHERE MoCode='MO-B-1' AND MoResSeq='0001'"));
            Assert.Equal("S", TestDb.Value("SELECT cFlag FROM PickUpDemand WHERE ProOrder='MO-B-1'"));
            // The logged request escapes the material name twice. & becomes &amp; inside the XML
            // body, and the body itself is escaped again, which gives &amp;amp; and &lt;...&gt;.
            Assert.Contains("&lt;MaterialName&gt;螺栓&amp;amp;螺母&lt;/MaterialName&gt;   &lt;ProOrder&gt;MO-B-1&lt;/ProOrder&gt;", TestMii.LastRequest("MIIPickUpDemand"));
        }

        [Fact]
        public void GetMorderBom_moving_a_by_product_of_a_released_operation_opens_a_return_inspection()
        {
            Seed("MO-B-2");
            TestDb.Exec("INSERT INTO MO_BOM (GUID, MoCode, MoCodeOpSeq, OpSeq, MoResCode, MoResSeq, cInvCodes, InvQty, InvWERKS, InvWhCode, MobileType) VALUES (NEWID(),'MO-B-2','MOMO-B-20020','0020','RMO-B-2','0004','MO-B-2-C1',3,'9004','2001','531')",
                "INSERT INTO MO_WorkOrder (GUID, WOCode, MoCode, OpSeq, cType, cState, cWcCode, cCmpCode) VALUES (NEWID(),'MOMO-B-20020','MO-B-2','0020','BJ','3','W-BJ02','EIPAS')",
                "INSERT INTO BD_Person (PersonCode, PersonName, PerJobs, cCmpCode) VALUES ('P-B-2','检验员','JYY','EIPAS')",
                "INSERT INTO BD_WorkCenter_CheckPerson (GUID, MESWcCode, cType, PersonCode, cCmpCode) VALUES (NEWID(),'W-BJ02','BJ','P-B-2','EIPAS')");
            // The line comes back with quantity 3.5 and store 2003.
            var line = new BOMClass { AUFNR = "MO-B-2", VORNR = "0020", RSNUM = "RMO-B-2", RSPOS = "0004", MATNR = "MO-B-2-C1", BDMNG = "3.5", ENMNG = "0", WERKS = "9004", LGORT = "2003", BWART = "531" };
            string oflag = "", messg = "";
            new MesWebService().GetMorderBom(new[] { line }, ref oflag, ref messg);
            Assert.Equal("S", oflag);
            // The stored BOM line takes both new values.
            Assert.Equal("3.5|2003", TestDb.Value("SELECT InvQty + '|' + InvWhCode FROM MO_BOM WHERE MoCode='MO-B-2'"));
            // A return inspection for 3.5 of -C1 is opened and assigned to P-B-2, the inspector of
            // the work order's center.
            Assert.Equal("P-B-2|MO-B-2-C1|3.5", TestDb.Value("SELECT ci.SpecialPsn + '|' + cid.cInvCodes + '|' + CONVERT(varchar(10), cid.Qty) FROM Cancelling_Inspection ci INNER JOIN Cancelling_Inspection_Detail cid ON cid.cInspecCode = ci.cInspecCode WHERE ci.MoCode='MO-B-2'"));
        }

        [Fact]
        public void GetTeamDayPlan_upserts_the_customer_data_and_refuses_an_empty_order()
        {
            var first = new TeamDayPlanClass { aufnr = "MO-T-1", kdauf = "SO-9", kdpos = "10", name1 = "客户乙", edatu = "2031-10-01", text1 = "红色" };
            // Two plan lines are sent, for orders MO-T-1 and MO-T-2.
            new MesWebService().GetTeamDayPlan(new[] { first, new TeamDayPlanClass { aufnr = "MO-T-2", kdauf = "SO-9", kdpos = "20", name1 = "客户乙", edatu = "2031-10-02", text1 = "" } }, out string oflag, out string messg);
            Assert.Equal("S", oflag);
            // Resending MO-T-1 with new text1 keeps one row and updates ConfSpec.
            first.text1 = "蓝色";
            new MesWebService().GetTeamDayPlan(new[] { first }, out oflag, out messg);
            Assert.Equal("1|蓝色", TestDb.Value("SELECT CONVERT(varchar(5), COUNT(*)) + '|' + MAX(ConfSpec) FROM TeamDayPlan WHERE MoCode='MO-T-1'"));

            // An empty aufnr is refused with "E" and the message 订单编号不能为空!.
            new MesWebService().GetTeamDayPlan(new[] { new TeamDayPlanClass { aufnr = "" } }, out oflag, out messg);
            Assert.Equal("E|订单编号不能为空!", oflag + "|" + messg);
        }
    }
}
