/*
 * Exercises the two trace lookups of MesWebService against rows written into SealNo_Trace. xUnit
 * builds a new instance for each test, so TestDb.Start runs before every test. Seed writes a
 * two-level chain in which each row's child code and seal number are the parent code and seal
 * number of the next row. A lookup from the top part should therefore walk all three levels and
 * join them with semicolons. GetBoms reaches the same chain from a serial number, through
 * MO_WorkOrder and then Inspection_History.
 */
using Xunit;

namespace FenreZa.Tests
{
    public class IdentityTests
    {
        public IdentityTests()
        {
            TestDb.Start();
        }

        /// <summary>
        /// Each test passes its own part code, so the chains written by different tests never share
        /// codes.
        /// </summary>
        private static void Seed(string part)
        {
            TestDb.Exec(
                "INSERT INTO SealNo_Trace (GUID, cInvCode, cInvName, cSealNo, InvCode, InvName, BomcSealNo) VALUES (NEWID(),'" + part + "','油缸','S1','" + part + "-C1','缸筒','S2')",
                "INSERT INTO SealNo_Trace (GUID, cInvCode, cInvName, cSealNo, InvCode, InvName, BomcSealNo) VALUES (NEWID(),'" + part + "-C1','缸筒','S2','" + part + "-C2','钢管','S3')");
        }

        [Fact]
        public void GetBom_traces_a_part_through_its_bom()
        {
            Seed("P-ID-1");
            string status = "", message = "", resolution = "";
            new MesWebService().GetBom("P-ID-1", "S1", "", "", "", "", "1", ref status, ref message, ref resolution);
            // Status "1" with message "S" marks a found chain. An unknown part, or empty inputs,
            // give "-2" with "E".
            Assert.Equal("1|S", status + "|" + message);
            Assert.Equal("P-ID-1——S1;P-ID-1-C1——S2;P-ID-1-C2——S3", resolution);

            new MesWebService().GetBom("P-ID-X", "S9", "", "", "", "", "1", ref status, ref message, ref resolution);
            Assert.Equal("-2|E", status + "|" + message);
            new MesWebService().GetBom("", "", "", "", "", "", "1", ref status, ref message, ref resolution);
            Assert.Equal("-2|E", status + "|" + message);
        }

        [Fact]
        public void GetBoms_traces_the_part_of_a_serial_number()
        {
            Seed("P-ID-2");
            TestDb.Exec("INSERT INTO MO_WorkOrder (GUID, WOCode, MoCode, SerialNumber) VALUES (NEWID(),'WO-ID-2','MO-ID-2','SN-2')",
                "INSERT INTO Inspection_History (GUID, MoCode, cInvCode, cSealNo) VALUES (NEWID(),'MO-ID-2','P-ID-2','S1')");
            string status = "", message = "", resolution = "";
            // GetBoms takes message before status, the reverse of GetBom. A serial number with no
            // work order gives "-2" with "F" rather than "E".
            new MesWebService().GetBoms("SN-2", "", "1", ref message, ref status, ref resolution);
            Assert.Equal("1|S", status + "|" + message);
            Assert.Equal("P-ID-2——S1;P-ID-2-C1——S2;P-ID-2-C2——S3", resolution);

            new MesWebService().GetBoms("SN-X", "", "1", ref message, ref status, ref resolution);
            Assert.Equal("-2|F", status + "|" + message);
        }
    }
}
