/*
 * Exercises MesWebService methods that send feeding, picking, return, cost-center, excess and
 * pick-up orders outward, and methods that record pick postings and completion in the database.
 * Each test seeds rows with TestDb.Exec or builds a DataTable with TestDb.Input, calls one service
 * method with ref out-parameters, then checks the returned flag and message against either the
 * text TestMii captured for a named MII call or values read back with TestDb.Value. Sending tests
 * look for a value from the second input row, which shows that more than the first row reached the
 * request. Posting tests chain calls, so later assertions depend on quantities posted by earlier
 * calls in the same test.
 */
using System.Data;
using Xunit;

namespace FenreZa.Tests
{
    public class FeedingAndPickingTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so TestMii.Start runs before each one.
        /// </summary>
        public FeedingAndPickingTests()
        {
            TestMii.Start();
        }

        [Fact]
        public void PostFeedingOrder_sends_the_feeding_order_to_EWMS()
        {
            // Two lines of the same order DP001 with quantities 2 and 3; the column list is passed
            // as one comma-separated string and each row as another.
            DataTable dt = TestDb.Input("dt", "OrderNo,ItemNo,ProductionOrderNo,ReserveOrderNo,ReserveItemNo,SalesOrderNo,SalesItemNo,MovementType,Location,Plant,MaterialCode,Unit,Quantity,WorkOrderNo,OperationPoint,Picker,LockFlag",
                "DP001,1,1000140,R1,1,,,261,2001,9004,MAT-FO-1,EA,2,WO-FO-1,OP10,U1,", "DP001,2,1000140,R1,2,,,261,2001,9004,MAT-FO-2,EA,3,WO-FO-1,OP10,U1,");
            // Both strings must be assigned before they can be passed by ref, so they start empty.
            string oflag = "", messg = "";
            new MesWebService().PostFeedingOrder(dt, ref oflag, ref messg);
            // Joining flag and message with a bar lets one assertion check both values.
            Assert.Equal("S|EWMS已接收配料订单", oflag + "|" + messg);
            // MAT-FO-2 comes only from the second row, so this fails if just the first row is
            // sent.
            Assert.Contains("<MaterialCode>MAT-FO-2</MaterialCode>", TestMii.Sent("MIIPostFeedingOrder"));
        }

        [Fact]
        public void PostFeedingOrderPK_sends_the_pick_list_to_WMS()
        {
            DataTable dt = TestDb.Input("dt", "Bill_Number,Bill_Irowno,WorkCenter,MO_NumberMES,MO_CODEMES,ReserveNumber,ReserveIrowno,SO_NUMBER,SO_IROWNO,MoveTypeCode,InventoryLocationCode,FactoryCode,MaterialCode,UNIT,CreateMan,CreateDate,PickMan,BillType,IsContainLK,Quantity,IsLockStock",
                "DP002,1,W01,WO-PK-1,1000141,R2,1,,,261,2001,9004,MAT-PK-1,EA,U1,2026-12-10,U2,1,N,2,N", "DP002,2,W01,WO-PK-1,1000141,R2,2,,,261,2001,9004,MAT-PK-2,EA,U1,2026-12-10,U2,1,N,1,N");
            string oflag = "", messg = "";
            new MesWebService().PostFeedingOrderPK(dt, ref oflag, ref messg);
            Assert.Equal("S", oflag);
            Assert.Contains("<MaterialCode>MAT-PK-2</MaterialCode>", TestMii.Sent("MIIReceiveMESPickInfo"));
        }

        [Fact]
        public void ProductionFeeding_posts_the_issue_and_returns_the_material_document()
        {
            // The two rows carry different movement types, 261 and 531, in one call.
            DataTable dt = TestDb.Input("dt", "PickBackCode,cType,MoResCode,MoResSeq,cInvCode,Qty,Unit,InvWERKS,InvWhCode,SOBKZ,MobileType",
                "PB1,1,R3,1,MAT-PF-1,2,EA,9004,2001,,261", "PB1,1,R3,2,MAT-PF-2,1,EA,9004,2001,,531");
            string oflag = "", messg = "", mblnr = "", mjahr = "";
            new MesWebService().ProductionFeeding("1000142", "G-PF-1", dt, ref oflag, ref messg, ref mblnr, ref mjahr);
            // The returned material document year must equal the current year, and the material
            // document number must be non-empty.
            Assert.Equal("S|" + System.DateTime.Now.Year, oflag + "|" + mjahr);
            Assert.NotEqual("", mblnr);
            // RSPOS 2 matches MoResSeq of the second row.
            Assert.Contains("<RSPOS>2</RSPOS>", TestMii.Sent("MIIProductionFeeding"));
        }

        [Fact]
        public void ReceivePickListCompleted_completes_a_fully_posted_pick_list_only()
        {
            TestDb.Exec("INSERT INTO BD_IfWorking (GUID, IfWorking, CalDate) VALUES (NEWID(),0,'2026-01-04')",
                "INSERT INTO DepotPicking (DepotPickingCode, LogGroup, PrintName, DepotPickState, CreatDate) VALUES ('DP-PL-1','LK','钣金标准型产品定额领料单','2','2026-01-03 08:00:00')",
                "INSERT INTO DepotPickingItem (GUID, DepotPickingCode, DepotPickingItem, LogGroup, Qty, Quantity, InvWhCode) VALUES (NEWID(),'DP-PL-1','1','LK',2,2,'2001')",
                "INSERT INTO DepotPickingItem (GUID, DepotPickingCode, DepotPickingItem, LogGroup, Qty, Quantity, InvWhCode) VALUES (NEWID(),'DP-PL-1','2','LK',3,1,'2001')");
            string oflag = "", messg = "";
            // With one line short, completion is refused and the message reports one unposted
            // line.
            new MesWebService().ReceivePickListCompleted("DP-PL-1", "4", ref oflag, ref messg);
            Assert.Equal("E", oflag);
            Assert.Contains("还有1行料未过账", messg);

            new MesWebService().ReceiveDepotPickPostingInfo("DP-PL-1", "2", "MAT-PL-2", "2", "ONLY-PL-1", ref oflag, ref messg);
            new MesWebService().ReceivePickListCompleted("DP-PL-1", "4", ref oflag, ref messg);
            Assert.Equal("S", oflag);
            Assert.Equal("4", TestDb.Value("SELECT DepotPickState FROM DepotPicking WHERE DepotPickingCode='DP-PL-1'"));
            // The expected ReadyTime is the time elapsed since the 08:00 creation on 2026-01-03,
            // minus 24 hours, matching the one day marked IfWorking 0. For example, if exactly 30
            // days have passed, the expected value is 720 - 24 = 696 hours.
            double workHours = (System.DateTime.Now - new System.DateTime(2026, 1, 3, 8, 0, 0)).TotalHours - 24;
            // ReadyTime is parsed with the invariant culture and is allowed to differ by 0.1
            // hours, which covers the delay between the call and this read.
            Assert.InRange(double.Parse(TestDb.Value("SELECT ReadyTime FROM DepotPicking WHERE DepotPickingCode='DP-PL-1'"), System.Globalization.CultureInfo.InvariantCulture), workHours - 0.1, workHours + 0.1);
        }

        [Fact]
        public void ReceivePickListCompleted_with_a_status_other_than_4_changes_nothing()
        {
            TestDb.Exec("INSERT INTO T_PaintVoucher (PaintCode, DepotPickState, CreateDate) VALUES ('PA-PL-2','2','2031-01-03 08:00:00')");
            string oflag = "", messg = "";
            // Status 3 leaves both the flag and the message empty.
            new MesWebService().ReceivePickListCompleted("PA-PL-2", "3", ref oflag, ref messg);
            Assert.Equal("|", oflag + "|" + messg);
            // With status 4, the row in T_PaintVoucher, not DepotPicking, moves from state 2 to
            // state 5.
            new MesWebService().ReceivePickListCompleted("PA-PL-2", "4", ref oflag, ref messg);
            Assert.Equal("S|5", oflag + "|" + TestDb.Value("SELECT DepotPickState FROM T_PaintVoucher WHERE PaintCode='PA-PL-2'"));
        }

        [Fact]
        public void PostReturnFeedingOrder_and_WMS_send_the_returns()
        {
            DataTable dt = TestDb.Input("dt", "ProductionOrderNo,SalesOrderNo,SalesItemNo,ReserveOrderNo,ReserveItemNo,Location,Plant,MaterialCode,Unit,Quantity,MovementType,Barcode",
                "1000143,,,R4,1,2001,9004,MAT-RF-1,EA,1,262,BC-RF-1", "1000143,,,R4,2,2001,9004,MAT-RF-2,EA,2,262,BC-RF-2");
            string oflag = "", messg = "";
            new MesWebService().PostReturnFeedingOrder(dt, ref oflag, ref messg);
            Assert.Equal("S|EWMS已接收回库任务", oflag + "|" + messg);
            Assert.Contains("BC-RF-2", TestMii.Sent("MIIPostReturnFeedingOrder"));
            new MesWebService().PostReturnFeedingOrderWMS(dt, ref oflag, ref messg);
            Assert.Equal("S|WMS已接收回库任务", oflag + "|" + messg);
            Assert.Contains("BC-RF-2", TestMii.Sent("MIIPostReturnFeedingOrderWMS"));
        }

        [Fact]
        public void PostCancelReturnOrderNo_and_WMS_cancel_a_return()
        {
            string oflag = "", massg = "";
            new MesWebService().PostCancelReturnOrderNo("1000143", "BC-RF-1", ref oflag, ref massg);
            Assert.Equal("S|退料单1000143已作废", oflag + "|" + massg);
            // The request for MIIPostCancelReturnOrderNo is read through LastRequest rather than
            // Sent, and the barcode must appear in a lower-case barcode element.
            Assert.Contains("<barcode>BC-RF-1</barcode>", TestMii.LastRequest("MIIPostCancelReturnOrderNo"));
            string messg = "";
            new MesWebService().PostCancelReturnOrderNoWMS("BC-RF-2", ref oflag, ref messg);
            Assert.Equal("S|条码BC-RF-2退料单已作废", oflag + "|" + messg);
        }

        [Fact]
        public void PostDeliveryOrder_and_PostExcessOrder_send_the_orders()
        {
            // The second row's internal order contains an ampersand, which tests the escaping
            // applied to the request.
            DataTable delivery = TestDb.Input("dt", "OrderNo,ItemNo,CostCenter,InteralOrderNo,Location,Plant,MaterialCode,MovementType,MovementReason,Unit,Quantity",
                "CC001,1,CC01,,2001,9004,MAT-DO-1,201,,EA,1", "CC001,2,CC01,IO&2,2001,9004,MAT-DO-2,201,,EA,2");
            string oflag = "", messg = "";
            new MesWebService().PostDeliveryOrder(delivery, ref oflag, ref messg);
            Assert.Equal("S|EWMS已接收成本中心领料单", oflag + "|" + messg);
            // This pins the exact escaped form in which the ampersand reaches the captured text,
            // so any change to escaping makes this assertion fail.
            Assert.Contains("<InteralOrderNo>IO&amp;amp;2</InteralOrderNo>", TestMii.Sent("MIIPostDeliveryOrder"));

            DataTable excess = TestDb.Input("dt", "OrderNo,ItemNo,MovementType,MovementReason,ProductionOrderNo,SalesOrderNo,SalesItemNo,Location,Plant,MaterialCode,Unit,Quantity",
                "EX001,1,261,,1000144,,,2001,9004,MAT-EX-1,EA,1", "EX001,2,262,,1000144,,,2001,9004,MAT-EX-2,EA,1");
            new MesWebService().PostExcessOrder(excess, ref oflag, ref messg);
            Assert.Equal("S|EWMS已接收超额领料单", oflag + "|" + messg);
            Assert.Contains("MAT-EX-2", TestMii.Sent("MIIPostExcessOrder"));
        }

        [Fact]
        public void ReceiveBurdeningFinishInfo_marks_the_pick_line()
        {
            TestDb.Exec("INSERT INTO DepotPickingItem (GUID, DepotPickingCode, DepotPickingItem, LogGroup, Qty) VALUES (NEWID(),'DP-BF-1','1','LK',2)");
            string oflag = "", messg = "";
            new MesWebService().ReceiveBurdeningFinishInfo("R5", "1", "1000145", "MAT-BF-1", "DP-BF-1", "1", "Y", ref oflag, ref messg);
            Assert.Equal("S|Y", oflag + "|" + TestDb.Value("SELECT BurdenFinishLogo FROM DepotPickingItem WHERE DepotPickingCode='DP-BF-1'"));
            // The pick code DP-BF-X has no row, so the call returns E.
            new MesWebService().ReceiveBurdeningFinishInfo("R5", "1", "1000145", "MAT-BF-1", "DP-BF-X", "1", "Y", ref oflag, ref messg);
            Assert.Equal("E", oflag);
        }

        [Fact]
        public void ReceiveDepotPickPostingInfo_posts_once_to_the_pick_line_and_the_work_order_bom()
        {
            // The pick line and the work-order BOM line are linked by WOCode WO-PP-1, MoResCode R6
            // and MoResSeq 1.
            TestDb.Exec("INSERT INTO DepotPickingItem (GUID, DepotPickingCode, DepotPickingItem, LogGroup, Qty, WOCode, MoResCode, MoResSeq) VALUES (NEWID(),'DP-PP-1','1','LK',5,'WO-PP-1','R6','1')",
                "INSERT INTO MO_WorkOrder_BOM (Guid, WOCode, MoResCode, MoResSeq, Qty) VALUES (NEWID(),'WO-PP-1','R6','1',5)");
            string oflag = "", messg = "";
            new MesWebService().ReceiveDepotPickPostingInfo("DP-PP-1", "1", "MAT-PP-1", "2", "ONLY-PP-1", ref oflag, ref messg);
            Assert.Equal("S", oflag);
            // A second posting of 1.5 under a new unique id adds to the first: 2 + 1.5 = 3.5.
            new MesWebService().ReceiveDepotPickPostingInfo("DP-PP-1", "1", "MAT-PP-1", "1.5", "ONLY-PP-2", ref oflag, ref messg);
            // The total 3.5 must appear in the pick line's Quantity and in both DepotPickQty and
            // IssQty of the BOM line.
            Assert.Equal("3.5|3.5|3.5", TestDb.Value("SELECT CONVERT(varchar(10), (SELECT Quantity FROM DepotPickingItem WHERE DepotPickingCode='DP-PP-1')) + '|' + CONVERT(varchar(10), DepotPickQty) + '|' + CONVERT(varchar(10), IssQty) FROM MO_WorkOrder_BOM WHERE WOCode='WO-PP-1'"));
            // Reusing the unique id ONLY-PP-2 is rejected with E, and the message names that id.
            new MesWebService().ReceiveDepotPickPostingInfo("DP-PP-1", "1", "MAT-PP-1", "1", "ONLY-PP-2", ref oflag, ref messg);
            Assert.Equal("E|唯一标识：ONLY-PP-2已过帐！", oflag + "|" + messg);
        }

        [Fact]
        public void ReceiveDepotPickPostingInfoPK_posts_to_a_flat_warehouse_pick_line()
        {
            TestDb.Exec("INSERT INTO DepotPickingItem (GUID, DepotPickingCode, DepotPickingItem, LogGroup, Qty) VALUES (NEWID(),'DP-PP-2','1','PK',5)");
            string oflag = "", messg = "";
            new MesWebService().ReceiveDepotPickPostingInfoPK("DP-PP-2", "1", "MAT-PP-2", "2", "ONLY-PP-3", ref oflag, ref messg);
            // The posting is recorded in DepotPicking_Inputdetil under its unique id, with the
            // pick line's LogGroup PK.
            Assert.Equal("S|PK", oflag + "|" + TestDb.Value("SELECT LogGroup FROM DepotPicking_Inputdetil WHERE onlyloge='ONLY-PP-3'"));
            // A quantity that is not a number makes the call return E.
            new MesWebService().ReceiveDepotPickPostingInfoPK("DP-PP-2", "1", "MAT-PP-2", "两", "ONLY-PP-4", ref oflag, ref messg);
            Assert.Equal("E", oflag);
        }

        [Fact]
        public void PickUpDemand_sends_the_demand_to_SRM()
        {
            // The second material name contains angle brackets and an ampersand, which test the
            // escaping of the request text.
            DataTable dt = TestDb.Input("dt", "Material,MaterialName,ProOrder,cForNo,cForNoLine,cDemStatus,cDemPlant,cDemLocation,cDemQty,cDemTime",
                "MAT-PU-1,护罩,1000146,R7,1,1,9004,2001,2,2026-12-20", "MAT-PU-2,护板<左>&垫片,1000146,R7,2,1,9004,2001,1,2026-12-20");
            string oflag = "", messg = "";
            new MesWebService().PickUpDemand(dt, ref oflag, ref messg);
            Assert.Equal("S|SRM已接收提货需求", oflag + "|" + messg);
            // The expected text includes the exact spacing between the two elements and the
            // escaped form of each special character.
            Assert.Contains("<Material>MAT-PU-2</Material>   <MaterialName>护板&amp;lt;左&amp;gt;&amp;amp;垫片</MaterialName>", TestMii.Sent("MIIPickUpDemand"));
        }
    }
}
