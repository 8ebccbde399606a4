/*
 * Checks MesWebService calls that hand back a flag, a message and document numbers. TestMii.Start
 * runs before each test, and TestMii.LastRequest is used to inspect the XML each call sent. Some
 * calls feed the next one. JonShop's confirmation number and line go into ReJobShop, the purchase
 * orders from PuRequestToPoCode go into del_PuRequestToPoCode, and the voucher from Waste_Out goes
 * into Material_Document, so those steps must run in that order. The last test instead books
 * labels seeded in T_LabPrint through TestDb.
 */
using System.Data;
using FenreZa.EntityClass;
using Xunit;

namespace FenreZa.Tests
{
    public class ProductionTests
    {
        public ProductionTests()
        {
            TestMii.Start();
        }

        [Fact]
        public void JonShop_and_ReJobShop_confirm_and_cancel_an_operation()
        {
            string oflag = "", messg = "", sureNo = "", sureLine = "";
            new MesWebService().JonShop("1000123", "0010", "5", "1", "0", "G-1", ref oflag, ref messg, ref sureNo, ref sureLine);
            Assert.Equal("S|1", oflag + "|" + sureLine);
            // The request must carry 5, 1 and 0 as lmnga, xmnga and rmnga, in the order they were
            // passed after the operation number.
            Assert.Contains("<aufnr>1000123</aufnr><vornr>0010</vornr><lmnga>5</lmnga><xmnga>1</xmnga><rmnga>0</rmnga>", TestMii.LastRequest("MIIJobShop"));

            string cancelNo = "", cancelLine = "";
            new MesWebService().ReJobShop(sureNo, sureLine, ref oflag, ref messg, ref cancelNo, ref cancelLine);
            Assert.Equal("S|" + sureNo + "|1", oflag + "|" + cancelNo + "|" + cancelLine);
        }

        [Fact]
        public void A_flag_other_than_S_or_W_is_a_failure()
        {
            string oflag = "", messg = "", sureNo = "", sureLine = "";
            // With TestMii answering X, the flag becomes "E" and sureNo and sureLine stay empty.
            using (TestMii.Answering("X"))
                new MesWebService().JonShop("1000123", "0010", "5", "0", "0", "G-2", ref oflag, ref messg, ref sureNo, ref sureLine);
            Assert.Equal("E||", oflag + "|" + sureNo + "|" + sureLine);

            string voucherNo = "", years = "";
            // An answer of E also gives "E", and voucherNo stays empty.
            using (TestMii.Answering("E"))
                new MesWebService().Waste_In("G-3", "报废", "1000123", 2, "NG01", ref oflag, ref messg, ref voucherNo, ref years);
            Assert.Equal("E|", oflag + "|" + voucherNo);
        }

        [Fact]
        public void GetPrdoLack_returns_MIIs_answer()
        {
            new MesWebService().GetPrdoLack("1000124", out string oflag, out string messg, out string outputXML);
            // The message quotes the order number 1000124.
            Assert.Equal("S|订单1000124缺料已查询", oflag + "|" + messg);
        }

        [Fact]
        public void PuRequestToPoCode_and_del_PuRequestToPoCode_return_the_purchase_orders()
        {
            var dt = new DataTable("dt");
            foreach (string c in new[] { "PuRequestCode", "PuReauestOpSeq", "Qty", "dPlanETime", "dPlanSTime", "MoCode", "OpSeq" }) dt.Columns.Add(c);
            // Two purchase requests for two operations of order 1000125.
            dt.Rows.Add("10001", "00010", "2", "2026-12-20", "2026-12-12", "1000125", "0030");
            dt.Rows.Add("10002", "00010", "3", "2026-12-21", "2026-12-13", "1000125", "0040");
            string oflag = "", messg = "";
            DataTable podt = null;
            new MesWebService().PuRequestToPoCode(dt, ref oflag, ref messg, ref podt);
            Assert.Equal("S", oflag);
            Assert.Equal(2, podt.Rows.Count);
            // One purchase order row comes back per request, in input order, carrying its
            // request's OpSeq and PuRequestCode.
            Assert.Equal("0040|10002", podt.Rows[1]["OpSeq"] + "|" + podt.Rows[1]["PuRequestCode"]);

            // Each returned POCode and POCodeOpSeq is paired with the request and operation it
            // came from.
            var del = new DataTable("dt");
            foreach (string c in new[] { "POCode", "POCodeOpSeq", "MoCode", "OpSeq", "PuRequestCode", "PuReauestOpSeq" }) del.Columns.Add(c);
            del.Rows.Add(podt.Rows[0]["POCode"], podt.Rows[0]["POCodeOpSeq"], "1000125", "0030", "10001", "00010");
            del.Rows.Add(podt.Rows[1]["POCode"], podt.Rows[1]["POCodeOpSeq"], "1000125", "0040", "10002", "00010");
            DataTable rest = null;
            new MesWebService().del_PuRequestToPoCode(del, ref oflag, ref messg, ref rest);
            Assert.Equal("S", oflag);
            // The deletion result gives one OFLAG per row.
            Assert.Equal("0040|S", rest.Rows[1]["OpSeq"] + "|" + rest.Rows[1]["OFLAG"]);
        }

        [Fact]
        public void ProcessPoOrderReceipt_returns_the_material_document()
        {
            string oflag = "", messg = "", voucherNo = "", years = "";
            new MesWebService().ProcessPoOrderReceipt("G-4", "4500001", "00010", "2", ref oflag, ref messg, ref voucherNo, ref years);
            Assert.Equal("S|采购订单4500001行00010已收货2", oflag + "|" + messg);
            // voucherNo must not be empty. years must equal the current year, so the check depends
            // on the clock.
            Assert.NotEqual("", voucherNo);
            Assert.Equal(System.DateTime.Now.Year.ToString(), years);
        }

        [Fact]
        public void MIIProductReceiving_returns_the_document()
        {
            string oflag = "", messg = "", belnr = "", gjahr = "";
            new MesWebService().MIIProductReceiving("1000126", "9004", "1001", "2", "EA", "G-5", ref oflag, ref messg, ref belnr, ref gjahr);
            Assert.Equal("S", oflag);
            Assert.NotEqual("", belnr);
            // The third argument, 1001, goes out as inputStorage.
            Assert.Contains("<inputStorage>1001</inputStorage>", TestMii.LastRequest("MIIProductReceiving"));
        }

        [Fact]
        public void Waste_In_Waste_Out_and_Material_Document_post_and_cancel_scrap()
        {
            string oflag = "", messg = "", voucherNo = "", years = "";
            new MesWebService().Waste_In("G-6", "报废", "1000127", 2.5, "NG01", ref oflag, ref messg, ref voucherNo, ref years);
            Assert.Equal("S", oflag);
            // The double 2.5 is sent as inputQty without rounding.
            Assert.Contains("<inputQty>2.5</inputQty>", TestMii.LastRequest("WasteIn"));
            new MesWebService().Waste_Out("G-7", "1000127", 2.5, "CC01", ref oflag, ref messg, ref voucherNo, ref years);
            Assert.Equal("S", oflag);
            // CC01 goes out as costCenter.
            Assert.Contains("<costCenter>CC01</costCenter>", TestMii.LastRequest("WasteOut"));

            string succNo = "", succYears = "";
            // Material_Document reverses the voucher returned by Waste_Out. Its year comes back in
            // succYears.
            new MesWebService().Material_Document(voucherNo, years, ref oflag, ref messg, ref succNo, ref succYears);
            Assert.Equal("S|凭证" + voucherNo + "已冲销|" + years, oflag + "|" + messg + "|" + succYears);
        }

        [Fact]
        public void SendWarehousingInfo_returns_a_row_per_item()
        {
            var dt = new DataTable("dtSend");
            dt.Columns.Add("POCode");
            dt.Columns.Add("POCodeOpSeq");
            dt.Rows.Add("4500002", "00010");
            dt.Rows.Add("4500002", "00020");
            string oflag = "", messg = "";
            DataTable receive = null;
            new MesWebService().SendWarehousingInfo(dt, ref oflag, ref messg, ref receive);
            Assert.Equal("S", oflag);
            // receive holds one row per item, with the item number in GUID and the flag in OFLAG.
            Assert.Equal("00020|S", receive.Rows[1]["GUID"] + "|" + receive.Rows[1]["OFLAG"]);
        }

        [Fact]
        public void MESReceiveWarehousingInfo_books_labels_in_and_refuses_unknown_ones_and_bad_quantities()
        {
            // Two labels are seeded and booked in one call.
            TestDb.Exec("INSERT INTO T_LabPrint (cBarCode) VALUES ('LB-1')", "INSERT INTO T_LabPrint (cBarCode) VALUES ('LB-2')");
            string oflag = "", messg = "";
            new MesWebService().MESReceiveWarehousingInfo(new[] {
                new MESWarehousingInfoClass { BARCODE = "LB-1", QTY = "2", VoucherNo = "5000001", Years = "2026" },
                new MESWarehousingInfoClass { BARCODE = "LB-2", QTY = "3.5", VoucherNo = "5000001", Years = "2026" } }, ref oflag, ref messg);
            Assert.Equal("S", oflag);
            // LB-2 is expected with IsInWh 1, InWhQty 3.5 and the voucher number.
            Assert.Equal("1|3.5|5000001", TestDb.Value("SELECT CONVERT(varchar(5), IsInWh) + '|' + CONVERT(varchar(10), InWhQty) + '|' + cInWhVoucherNo FROM T_LabPrint WHERE cBarCode='LB-2'"));

            // A barcode missing from T_LabPrint is refused with "E" and a message naming it.
            new MesWebService().MESReceiveWarehousingInfo(new[] { new MESWarehousingInfoClass { BARCODE = "LB-9", QTY = "1" } }, ref oflag, ref messg);
            Assert.Equal("E|未在MES中找到【LB-9】!", oflag + "|" + messg);
            // A quantity that does not parse as a number is refused with a message naming both the
            // barcode and the text given.
            new MesWebService().MESReceiveWarehousingInfo(new[] { new MESWarehousingInfoClass { BARCODE = "LB-1", QTY = "两" } }, ref oflag, ref messg);
            Assert.Equal("E|【LB-1】的入库数量【两】无效!", oflag + "|" + messg);
        }
    }
}
