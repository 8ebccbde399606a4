/*
 * Exercises SqlMESHelper directly against the test database. The tests cover the success text that
 * writes return, the all-or-nothing behaviour of a statement list, and what reads give when no row
 * matches or the query fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EIPAS.eDataAccess;
using Xunit;

namespace FenreZa.Tests
{
    /// <summary>The SqlMESHelper contract the jobs rest on, run against the SQL Server stand-in.</summary>
    public class SqlMESHelperTests
    {
        public SqlMESHelperTests()
        {
            TestDb.Start();
        }

        [Fact]
        public void Exec_returns_the_success_text_or_the_error_and_rolls_back_the_whole_list()
        {
            var helper = new SqlMESHelper();
            Assert.Equal("操作成功!", helper.ExecuteSql("INSERT INTO NCSYSRUN (GUID, cMacCode) VALUES (NEWID(),'M-TX-0')"));
            // The first insert is valid and the second names an unknown table, so the whole list
            // fails.
            string error = helper.ExecComplexSQL(new List<string> {
                "INSERT INTO NCSYSRUN (GUID, cMacCode) VALUES (NEWID(),'M-TX-1')",
                "INSERT INTO NoSuchTable (x) VALUES (1)" }, true);
            Assert.NotEqual("操作成功!", error);
            // The error text returned includes the name of the missing table.
            Assert.Contains("NoSuchTable", error);
            // The valid insert from the failed list is not kept, so the list is rolled back as a
            // whole.
            Assert.Equal("0", helper.GetFiedValue("SELECT COUNT(*) FROM NCSYSRUN WHERE cMacCode='M-TX-1'"));
        }

        [Fact]
        public void Reads_give_null_or_empty_for_no_row_a_named_table_outside_a_DataSet_and_throw_on_errors()
        {
            var helper = new SqlMESHelper();
            Assert.Null(helper.GetDataRow("SELECT * FROM NCSYSRUN WHERE cMacCode='none'", "NCSYSRUN"));
            Assert.Equal("", helper.GetFiedValue("SELECT cNCName FROM NCSYSRUN WHERE cMacCode='none'", "cNCName"));
            // The table takes the name passed in and is not attached to any DataSet.
            DataTable t = helper.GetDataTable("SELECT TOP 1 GETDATE() AS Now FROM NCSYSRUN WITH(NOLOCK)", "Clock");
            Assert.Equal("Clock", t.TableName);
            Assert.Null(t.DataSet);
            Assert.ThrowsAny<Exception>(() => helper.GetDataTable("SELECT * FROM NoSuchTable", "x"));
        }
    }
}
