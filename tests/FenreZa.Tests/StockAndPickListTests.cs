/*
 * Tests the stock, transfer and pick-list methods of MesWebService. Some send the rows of an input
 * DataTable to MII transactions; these tests check the request through TestMii.Sent, which turns
 * &lt; and &gt; back into tags. Others change pick-list tables and are checked through TestDb.
 * Input tables come from TestDb.Input, where adjacent commas give empty field values.
 */
using System.Data;
using FenreZa.Models;
using Xunit;

namespace FenreZa.Tests
{
    public class StockAndPickListTests
    {
        public StockAndPickListTests()
        {
            TestMii.Start();
        }

        [Fact]
        public void PostInventory_returns_EWMSs_stock_per_item()
        {
            // The first row leaves its sales order and item empty, while the second row carries
            // both.
            DataTable dt = TestDb.Input("dt", "Plant,Location,WOCode,MaterialCode,SalesOrderNo,SalesItemNo", "9004,2001,WO-IV-1,MAT-IV-1,,", "9004,2001,WO-IV-2,MAT-IV-2,SO-1,10");
            string oflag = "", messg = "";
            DataTable receive = null;
            new MesWebService().PostInventory(dt, ref oflag, ref messg, ref receive);
            Assert.Equal("S", oflag);
            // For the second item, the answer table holds quantity 0 and log group LK.
            Assert.Equal("WO-IV-2|MAT-IV-2|0|LK", receive.Rows[1]["WOCode"] + "|" + receive.Rows[1]["MaterialCode"] + "|" + receive.Rows[1]["Quantity"] + "|" + receive.Rows[1]["LogGroup"]);
        }

        [Fact]
        public void PostStockLock_sends_the_lock()
        {
            // Both lines belong to order SL001 and carry the lock flag X.
            DataTable dt = TestDb.Input("dt", "OrderNo,Location,Plant,MaterialCode,ReserveOrderNo,ReserveItemNo,SalesOrderNo,SalesItemNo,Quantity,LockFlag",
                "SL001,2001,9004,MAT-SL-1,R1,1,,,2,X", "SL001,2001,9004,MAT-SL-2,R1,2,,,1,X");
            string oflag = "", messg = "";
            new MesWebService().PostStockLock(dt, ref oflag, ref messg);
            Assert.Equal("S|EWMS已锁定/解锁库存", oflag + "|" + messg);
            // Each row is sent as its own record; the material of the second line is present.
            Assert.Contains("<MaterialCode>MAT-SL-2</MaterialCode>", TestMii.Sent("MIIPostStockLock"));
        }

        [Fact]
        public void PostOtherTransferOrder_and_PostDumpingList_send_the_transfers()
        {
            // The second row's Batch "B<2>" and Barcode "BC&2" test escaping.
            DataTable dt = TestDb.Input("dt", "OrderNo,ItemNo,MovementType,MovementReason,SalesOrderNo,SalesItemNo,SrcLocation,SrcPlant,DstLocation,DstPlant,MaterialCode,Unit,Quantity,Batch,Barcode",
                "ZC001,1,311,,,,2001,9004,3001,9004,MAT-ZC-1,EA,2,,BC-1", "ZC001,2,311,,,,2001,9004,3001,9004,MAT-ZC-2,EA,1,B<2>,BC&2");
            string oflag = "", messg = "";
            new MesWebService().PostOtherTransferOrder(dt, ref oflag, ref messg);
            Assert.Equal("S|EWMS已接收转储单", oflag + "|" + messg);
            // The values are escaped twice. Writing the record turns "B<2>" into B&lt;2&gt;, and
            // embedding it in inputXML turns & into &amp;. Sent undoes only &lt; and &gt;, so
            // B&amp;lt;2&amp;gt; and BC&amp;amp;2 remain. The six spaces show that the record is
            // indented.
            Assert.Contains("<Batch>B&amp;lt;2&amp;gt;</Batch>      <Barcode>BC&amp;amp;2</Barcode>", TestMii.Sent("MIIPostOtherTransferOrder"));
            // The same table goes to a second transaction, where DstLocation is sent as
            // InventoryLocation_In.
            new MesWebService().PostDumpingList(dt, ref oflag, ref messg);
            Assert.Equal("S|WMS已接收转储单", oflag + "|" + messg);
            Assert.Contains("<InventoryLocation_In>3001</InventoryLocation_In>", TestMii.Sent("MIIPostDumpingList"));
            Assert.Contains("<MaterialCode>MAT-ZC-2</MaterialCode>", TestMii.Sent("MIIPostDumpingList"));
        }

        [Fact]
        public void ReceiveStockTransferInfo_books_found_rows_and_reports_the_others()
        {
            // Only item 1 of transfer ZC-ST-1 exists, with quantity 1.
            TestDb.Exec("INSERT INTO StockTransfer_Detail (GUID, TransferCode, TransferItem, Quantity) VALUES (NEWID(),'ZC-ST-1','1',1)");
            string oflag = "", messg = "";
            new MesWebService().ReceiveStockTransferInfo(new[] {
                new StockTransferClass { DumpNo = "ZC-ST-1", DumpItem = "1", MaterialCode = "MAT-ST-1", GUID = "G-ST-1", Quantity = "2" },
                new StockTransferClass { DumpNo = "ZC-ST-1", DumpItem = "9", MaterialCode = "MAT-ST-9", GUID = "G-ST-9", Quantity = "1" } }, ref oflag, ref messg);
            // Item 9 is not found, so the call returns "E" with a message naming the transfer,
            // item and material.
            Assert.Equal("E|未找到转储单【ZC-ST-1】，行项目【9】，物料【MAT-ST-9】的数据。", oflag + "|" + messg);
            // The matching row is still booked even though the call returned "E": 1 + 2 gives
            // quantity 3, and its GUID is kept as OnlyLogo.
            Assert.Equal("3|G-ST-1", TestDb.Value("SELECT CONVERT(varchar(5), CONVERT(INT, Quantity)) + '|' + (SELECT OnlyLogo FROM StockTransfer_Inputdetil WHERE TransferCode='ZC-ST-1') FROM StockTransfer_Detail WHERE TransferCode='ZC-ST-1'"));

            messg = "";
            // A null array is answered with "E".
            new MesWebService().ReceiveStockTransferInfo(null, ref oflag, ref messg);
            Assert.Equal("E", oflag);
        }

        [Fact]
        public void Invalidating_a_pick_list_by_EWMS_updates_MES_and_by_MES_asks_EWMS()
        {
            // Pick list DP-IV-1 is in group LK with state 2. Paint voucher PA-IV-1 is also in
            // state 2 and has an issued quantity.
            TestDb.Exec("INSERT INTO DepotPicking (DepotPickingCode, LogGroup, DepotPickState) VALUES ('DP-IV-1','LK','2')",
                "INSERT INTO T_PaintVoucher (PaintCode, PaintState) VALUES ('PA-IV-1','2')",
                "INSERT INTO T_PaintVoucherdtl (PaintCode, IssQty) VALUES ('PA-IV-1',1)");
            string oflag = "", massg = "";
            new MesWebService().ReceiveInvaliDepotPickInfo("DP-IV-1", "Y", ref oflag, ref massg);
            // Invalidation from EWMS moves the pick list to state 3 and stores the "Y" in
            // InvalidLogo.
            Assert.Equal("S|3|Y", oflag + "|" + TestDb.Value("SELECT DepotPickState + '|' + InvalidLogo FROM DepotPicking WHERE DepotPickingCode='DP-IV-1'"));
            new MesWebService().ReceiveInvaliDepotPickInfo("PA-IV-1", "Y", ref oflag, ref massg);
            // The same call for the paint voucher returns "E" and leaves its state at 2.
            Assert.Equal("E|2", oflag + "|" + TestDb.Value("SELECT PaintState FROM T_PaintVoucher WHERE PaintCode='PA-IV-1'"));

            // DP-IV-2 is not in the database, yet the call succeeds because the flag and message
            // come from MII's answer.
            new MesWebService().ReceiveInvaliDepotPickInfoByMes("DP-IV-2", ref oflag, ref massg);
            Assert.Equal("S|领料单DP-IV-2已作废", oflag + "|" + massg);
            new MesWebService().ReceiveInvaliDepotPickInfoByMesPK("DP-IV-3", ref oflag, ref massg);
            Assert.Equal("S|领料单DP-IV-3已作废", oflag + "|" + massg);
        }

        [Fact]
        public void PostCenterPickingTask_and_ReceiveInvalidCostcenterPickInfo_send_and_void_a_cost_centre_pick()
        {
            DataTable dt = TestDb.Input("dt", "OrderNo,ItemNo,CODE,MoveTypeCode,MovementReason,CostCenter,Plant,Location,MaterialCode,Quantity,UNIT,DepotPickPSN,InteralOrderNo",
                "DP-CC-1,1,1,201,,CC01,9004,2001,MAT-CC-1,1,EA,U1,", "DP-CC-1,2,1,201,,CC01,9004,2001,MAT-CC-2,2,EA,U1,");
            string oflag = "", messg = "";
            new MesWebService().PostCenterPickingTask(dt, ref oflag, ref messg);
            Assert.Equal("S|WMS已接收成本中心领料任务", oflag + "|" + messg);
            Assert.Contains("<CostCenter>CC01</CostCenter>", TestMii.Sent("MIIPostCostCenterPickingTask"));

            // The pick row is inserted only after the task is sent, so the void below finds it in
            // state 2 with group PK.
            TestDb.Exec("INSERT INTO DepotPicking (DepotPickingCode, LogGroup, PrintName, DepotPickState) VALUES ('DP-CC-1','PK','领料单','2')");
            string massg = "";
            new MesWebService().ReceiveInvalidCostcenterPickInfo("DP-CC-1", "WMS01", ref oflag, ref massg);
            // Voiding moves the row to state 3 and stores the caller "WMS01" in DelPsn.
            Assert.Equal("S|3|WMS01", oflag + "|" + TestDb.Value("SELECT DepotPickState + '|' + DelPsn FROM DepotPicking WHERE DepotPickingCode='DP-CC-1'"));
            // A second void of the same pick list is refused with "E".
            new MesWebService().ReceiveInvalidCostcenterPickInfo("DP-CC-1", "WMS01", ref oflag, ref massg);
            Assert.Equal("E", oflag);
        }

        [Fact]
        public void GivePoOrderTOEWMS_returns_the_production_order_of_a_label()
        {
            // Label LB-GP-1 points to MO-GP-1, whose header holds the sales order, warehouse,
            // plant, material, unit and quantity.
            TestDb.Exec("INSERT INTO MO_HEAD (MoCode, SoCode, SoSortSeq, InWhCode, PWERK, cInvCode, cUnit, Qty) VALUES ('MO-GP-1','SO-7','20','1001','9004','MAT-GP-1','EA',4)",
                "INSERT INTO T_LabPrint (cBarCode, MoCode) VALUES ('LB-GP-1','MO-GP-1')");
            string order = "", oflag = "", message = "", so = "", item = "", location = "", plant = "", material = "", unit = "", qty = "", barcode = "";
            new MesWebService().GivePoOrderTOEWMS("LB-GP-1", "EWMS", ref order, ref oflag, ref message, ref so, ref item, ref location, ref plant, ref material, ref unit, ref qty, ref barcode);
            // The order fields are read from MO_HEAD: SoSortSeq becomes the item, InWhCode the
            // location and PWERK the plant. The barcode passed in is returned as well.
            Assert.Equal("S|MO-GP-1|SO-7|20|1001|9004|MAT-GP-1|EA|4|LB-GP-1", string.Join("|", oflag, order, so, item, location, plant, material, unit, qty, barcode));

            new MesWebService().GivePoOrderTOEWMS("LB-GP-X", "WMS", ref order, ref oflag, ref message, ref so, ref item, ref location, ref plant, ref material, ref unit, ref qty, ref barcode);
            // An unknown label returns "E" with a message that names the barcode.
            Assert.Equal("E|mes中不存在条码【LB-GP-X】的生产订单!", oflag + "|" + message);
        }
    }
}
