/*
 * Exercises the NC-program, send, drawing and inspection-model calls of MesWebService against a
 * test database and a stubbed remote endpoint. Each test checks both what the call returns and the
 * rows it leaves behind. Requests sent to the stub are read back through TestMii.LastRequest or
 * Sent, and a disposable TestMii.Returning scope switches the stub's reply. Rows are seeded with
 * TestDb.Exec and read back as one string with TestDb.Value, often by joining columns with '|' so
 * one assertion checks several values.
 */
using Xunit;

namespace FenreZa.Tests
{
    public class WindchillTests
    {
        /// <summary>
        /// xUnit builds a new instance for each fact, so TestMii.Start runs before every test.
        /// </summary>
        public WindchillTests()
        {
            TestMii.Start();
        }

        [Fact]
        public void GetNCProgram_stores_the_program_of_the_work_orders_operation()
        {
            // Seeds the work order whose ScadaNcUrl is asserted below.
            TestDb.Exec("INSERT INTO MO_WorkOrder (GUID, WOCode, MoCode, OpSeq) VALUES (NEWID(),'WO-NC-9','MO-NC-9','10')");
            Assert.Equal("S", new MesWebService().GetNCProgram("WO-NC-9", "MAT-NC-9", "SO-1", "10"));
            // The expected file name joins the material code with the operation sequence padded to
            // four digits, so "10" becomes 0010.
            Assert.Equal("CX|CX_MAT-NC-9_0010.nc", TestDb.Value("SELECT FileType + '|' + [FileName] FROM WC_Machine WHERE WOCode='WO-NC-9'"));
            Assert.Equal("/Windchill/MAT-NC-9/CX_MAT-NC-9_0010.nc", TestDb.Value("SELECT ScadaNcUrl FROM MO_WorkOrder WHERE WOCode='WO-NC-9'"));
            // The assertion expects escaped angle brackets, so the sales order fields travel as
            // text nested inside the outer request.
            Assert.Contains("&lt;SALE_ORDER_NUMBER&gt;SO-1&lt;/SALE_ORDER_NUMBER&gt;", TestMii.LastRequest("WindchillNCProgram"));
        }

        [Fact]
        public void GetNCProgram_records_a_Windchill_error()
        {
            string answer;
            // The stub answers E only until the scope is disposed, so only this call sees the
            // error.
            using (TestMii.Returning("E"))
                answer = new MesWebService().GetNCProgram("WO-NC-8", "MAT-NC-8", "", "");
            Assert.Equal("物料MAT-NC-8未找到已发布的文档", answer);
            Assert.Equal("E", TestDb.Value("SELECT Loge FROM WC_Sync_ErrMsg WHERE WOCode='WO-NC-8' AND WCType='WM'"));
        }

        [Fact]
        public void SendNCProgram_sends_the_program_to_the_machine()
        {
            string oflag = "", messg = "";
            new MesWebService().SendNCProgram("WO-NC-9", "M01-001", "/nc/O9.nc", "O9.nc", ref oflag, ref messg);
            Assert.Equal("S|设备M01-001已接收NC程序O9.nc", oflag + "|" + messg);
            Assert.Contains("<cNCPath>/nc/O9.nc</cNCPath>", TestMii.LastRequest("MIIncDownload"));
        }

        [Fact]
        public void getDrawing_stores_a_drawing_once()
        {
            string oflog = "", massg = "";
            new MesWebService().getDrawing("WO-DR-1", "12345678901", ref oflog, ref massg);
            Assert.Equal("S", oflog);
            // The eleven-character material input is expected to reach the request cut to its
            // first nine characters.
            Assert.Contains("<SAP_MATERIAL_NUMBER>123456789</SAP_MATERIAL_NUMBER>", TestMii.Sent("WindchillDrawing"));
            new MesWebService().getDrawing("WO-DR-1", "12345678901", ref oflog, ref massg);
            Assert.Equal("S", oflog);
            // Two identical calls are expected to leave exactly two rows, with the truncated
            // number plus -P as the largest drawing code.
            Assert.Equal("2|123456789-P|PROCESSING_DRAWING", TestDb.Value("SELECT CONVERT(varchar(5), COUNT(*)) + '|' + MAX(DrawingCode) + '|' + MAX(DrawingType) FROM WC_Drawing WHERE WOCode='WO-DR-1'"));

            using (TestMii.Returning("E"))
                new MesWebService().getDrawing("WO-DR-2", "MAT-DR-2", ref oflog, ref massg);
            // An E reply comes back as W in oflog, and two error rows of type WD are expected for
            // this one call.
            Assert.Equal("W", oflog);
            Assert.Equal("2", TestDb.Value("SELECT COUNT(*) FROM WC_Sync_ErrMsg WHERE WOCode='WO-DR-2' AND WCType='WD'"));
        }

        [Fact]
        public void GetCheckMode_stores_the_inspection_model_once_per_order()
        {
            TestDb.Exec("INSERT INTO Material_Maindata (GUID, MaterialCode, Plant) VALUES (NEWID(),'MAT-CM-1','9004')");
            Assert.Equal("S", new MesWebService().GetCheckMode("MO-CM-1", "WO-CM-1", "0010", "MAT-CM-1", "SO-2", "10"));
            // One call is expected to write two model rows and set isTracelogo on the seeded
            // material to 1.
            Assert.Equal("2|1", TestDb.Value("SELECT CONVERT(varchar(5), COUNT(*)) + '|' + (SELECT isTracelogo FROM Material_Maindata WHERE MaterialCode='MAT-CM-1') FROM BD_TestModel WHERE MoCode='MO-CM-1'"));

            // A second work order under the same MoCode adds no rows, so the count stays at two.
            Assert.Equal("S", new MesWebService().GetCheckMode("MO-CM-1", "WO-CM-2", "0020", "MAT-CM-1", "SO-2", "10"));
            Assert.Equal("2", TestDb.Value("SELECT COUNT(*) FROM BD_TestModel WHERE MoCode='MO-CM-1'"));
        }

        [Fact]
        public void GetCheckMode_passes_a_warning_and_returns_an_error()
        {
            // A W reply still returns S, but the warning is logged under the MO code and no model
            // rows are stored.
            using (TestMii.Returning("W"))
                Assert.Equal("S", new MesWebService().GetCheckMode("MO-CM-2", "WO-CM-3", "0010", "MAT-CM-2", "", ""));
            Assert.Equal("W", TestDb.Value("SELECT Loge FROM WC_Sync_ErrMsg WHERE WOCode='MO-CM-2' AND WCType='WCM'"));
            Assert.Equal("0", TestDb.Value("SELECT COUNT(*) FROM BD_TestModel WHERE MoCode='MO-CM-2'"));

            // An E reply returns message text instead of S.
            using (TestMii.Returning("E"))
                Assert.Equal("物料MAT-CM-3未找到已发布的文档", new MesWebService().GetCheckMode("MO-CM-3", "WO-CM-4", "0010", "MAT-CM-3", "", ""));
        }
    }
}
