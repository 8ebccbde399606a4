/*
 * Tests MesWebService methods that write machine, NC-program and work-order data into the test
 * database, or compute figures from it. Each test passes its inputs, checks the flag returned by
 * ref ("S" for success, "E" for error), and then reads the tables back through TestDb. TestDb's
 * static constructor deletes the database file once per process, so rows left by one test stay
 * visible to later ones. For that reason each test uses its own machine, order and material codes.
 */
using System.Data;
using FenreZa.SCADA;
using Xunit;

namespace FenreZa.Tests
{
    public class ScadaDbTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so Start is called each time; the static
        /// constructor behind it runs only once.
        /// </summary>
        public ScadaDbTests()
        {
            TestDb.Start();
        }

        [Fact]
        public void MachineErrOFFNO_records_the_state_and_refuses_a_missing_one()
        {
            string oflog = "", massg = "";
            // A complete record with CNGLogo "S" is stored; the flag returned equals that logo.
            new MesWebService().MachineErrOFFNO(new MachineOFFNOClass { CMacCode = "M-OFF-1", CNGText = "主轴报警", CNGDateTime = "2026-12-01 08:00:00", CNGLogo = "S" }, ref oflog, ref massg);
            Assert.Equal("S", oflog);
            DataTable t = TestDb.Table("SELECT MacState, cMacText, cCmpCode FROM BD_MachineOFFNOLine WHERE MacCode='M-OFF-1'");
            // cMacText holds CNGText and MacState holds CNGLogo, while cCmpCode is "EIPAS"
            // although the input never carries it, so the method supplies that value.
            Assert.Equal("S|主轴报警|EIPAS", t.Rows[0][0] + "|" + t.Rows[0][1] + "|" + t.Rows[0][2]);

            // An empty CNGLogo makes the call return "E" and write nothing, which the zero count
            // below confirms.
            new MesWebService().MachineErrOFFNO(new MachineOFFNOClass { CMacCode = "M-OFF-2", CNGLogo = "" }, ref oflog, ref massg);
            Assert.Equal("E", oflog);
            Assert.Equal("0", TestDb.Value("SELECT COUNT(*) FROM BD_MachineOFFNOLine WHERE MacCode='M-OFF-2'"));
        }

        [Fact]
        public void SetNCSYSRUN_records_the_run()
        {
            string oflog = "", massg = "";
            new MesWebService().SetNCSYSRUN(new NCSYSRUNClass { CMacCode = "M-NC-1", CNCName = "O1001.nc", CWoCode = "WO-NC-1", DStartDateTime = "2026-12-01 08:00:00", DEndDateTime = "2026-12-01 09:30:00" }, ref oflog, ref massg);
            Assert.Equal("S", oflog);
            Assert.Equal("O1001.nc", TestDb.Value("SELECT cNCName FROM NCSYSRUN WHERE cWoCode='WO-NC-1'"));
        }

        [Fact]
        public void GetNcNameTransmit_replaces_the_materials_programs()
        {
            string oflag = "", messg = "";
            // Both rows share the material code MAT-NC, so the first call stores two program rows
            // for it.
            var first = new[] {
                new NCSYSRUNNcClass { CPostprocessCode = "MAT-NC", CMacCode = "M1", CMacName = "镗铣1", CPostprocess = "P1" },
                new NCSYSRUNNcClass { CPostprocessCode = "MAT-NC", CMacCode = "M2", CMacName = "镗铣2", CPostprocess = "P2" } };
            new MesWebService().GetNcNameTransmit(first, ref oflag, ref messg);
            Assert.Equal("S", oflag);
            Assert.Equal("2", TestDb.Value("SELECT COUNT(*) FROM NCSYSRUNNc WHERE MaterialCode='MAT-NC'"));

            // A second call for the same material leaves only P3, so the earlier rows of that
            // material are deleted, not added to.
            new MesWebService().GetNcNameTransmit(new[] { new NCSYSRUNNcClass { CPostprocessCode = "MAT-NC", CMacCode = "M3", CPostprocess = "P3" } }, ref oflag, ref messg);
            Assert.Equal("S", oflag);
            Assert.Equal("P3", TestDb.Value("SELECT GROUP_CONCAT(cPostprocess) FROM NCSYSRUNNc WHERE MaterialCode='MAT-NC'"));

            // A null array is answered with "E".
            new MesWebService().GetNcNameTransmit(null, ref oflag, ref messg);
            Assert.Equal("E", oflag);
        }

        [Fact]
        public void NCDOWN_answers_S()
        {
            string oflog = "", massg = "";
            // Only the flag is checked; no table is read afterwards.
            new MesWebService().NCDOWN("M-NC-1", "O1001.nc", "/nc/O1001.nc", "WO-NC-1", ref oflog, ref massg);
            Assert.Equal("S", oflog);
        }

        [Fact]
        public void GetProductionLoad_divides_reported_by_all_orders_of_the_month()
        {
            // Three work orders fall due in the month, and only WO-PL-1 has state 6 and a reported
            // quantity.
            TestDb.Exec(
                "INSERT INTO MO_WorkOrder (WOCode, cType, cState, Qty, RptQty, DueDate) VALUES ('WO-PL-1','BJ','6',1,1,'2031-03-05')",
                "INSERT INTO MO_WorkOrder (WOCode, cType, cState, Qty, RptQty, DueDate) VALUES ('WO-PL-2','BJ','5',1,0,'2031-03-20')",
                "INSERT INTO MO_WorkOrder (WOCode, cType, cState, Qty, RptQty, DueDate) VALUES ('WO-PL-3','BJ','5',1,0,'2031-03-21')");
            string oflog = "", massg = "", productivity = "";
            new MesWebService().GetProductionLoad("2031-03", ref oflog, ref massg, ref productivity);
            Assert.Equal("S", oflog);
            // One reported order out of three gives 1 / 3, written with three decimals as "0.333".
            Assert.Equal("0.333", productivity);

            // An empty month is refused with "E".
            new MesWebService().GetProductionLoad("", ref oflog, ref massg, ref productivity);
            Assert.Equal("E", oflog);
        }

        [Fact]
        public void GetWorkOrderTranslation_returns_the_view()
        {
            TestDb.Exec("INSERT INTO MO_WorkOrder (WOCode, MoCode, OpSeq, cType) VALUES ('WO-TR-1','MO-TR','0010','JJ')");
            string oflog = "", massg = "";
            DataTable red = null;
            new MesWebService().GetWorkOrderTranslation(ref oflog, ref massg, ref red);
            Assert.Equal("S", oflog);
            // The returned table is named after the view V_Work_Translation, and a work order
            // inserted just before shows up in it.
            Assert.Equal("V_Work_Translation", red.TableName);
            Assert.Single(red.Select("WOCode='WO-TR-1'"));
        }

        [Fact]
        public void SelWorkOrderTranslation_gives_the_first_pass_rate_per_product_type()
        {
            // Two JJ orders for dispatcher Y02 are inspected on the same day, one "OK" and one
            // "NG".
            TestDb.Exec(
                "INSERT INTO MO_WorkOrder (WOCode, cType, Dispatcher, Qty) VALUES ('WO-Q-1','JJ','Y02',1)",
                "INSERT INTO MO_WorkOrder (WOCode, cType, Dispatcher, Qty) VALUES ('WO-Q-2','JJ','Y02',1)",
                "INSERT INTO Inspection_History (GUID, WOCode, cInspectionTime, cInspectResult) VALUES (NEWID(),'WO-Q-1','2031-04-02 10:00:00','OK')",
                "INSERT INTO Inspection_History (GUID, WOCode, cInspectionTime, cInspectResult) VALUES (NEWID(),'WO-Q-2','2031-04-02 11:00:00','NG')");
            string oflog = "", massg = "", send = "";
            new MesWebService().SelWorkOrderTranslation("2031-04-02", ref oflog, ref massg, ref send);
            Assert.Equal("S", oflog);
            // The XML text begins with a byte-order mark followed by the DocumentElement root.
            Assert.StartsWith("\uFEFF<DocumentElement>", send);
            // Line breaks and double spaces are removed so the indentation does not matter. One
            // pass out of two inspections gives ORATE 0.50 for product type "油缸".
            Assert.Contains("<Translation><PRODUCTTYPE>油缸</PRODUCTTYPE><ORATE>0.50</ORATE></Translation>", send.Replace("\r", "").Replace("\n", "").Replace("  ", ""));
        }
    }
}
