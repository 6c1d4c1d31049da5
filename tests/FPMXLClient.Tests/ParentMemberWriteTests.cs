/*
 * Checks through the local server that values sent for a tuple with a parent member are refused.
 * Each test writes a value and a send formula on a new sheet, submits the workbook, and then
 * checks the message in the send cell and the total read back with EVGET. The finally blocks reset
 * the server value and the context that a test changed, so that later tests start from the same
 * data.
 */
using System;
using System.Collections.Generic;
using FPMXLClient.Connection;
using Xunit;
using static FPMXLClient.Tests.DialogPlay;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Tests
{
    /// <summary>
    /// The server keeps values under base members only: a value that a send function sends for a tuple with a parent member
    /// (named, or the context's) is refused with the server's reason in its cell and not kept, so the parent reads the sum of
    /// its base members.
    /// </summary>
    [Collection("AddIn")]
    public class ParentMemberWriteTests
    {
        private readonly AddInFixture _addIn;

        public ParentMemberWriteTests(AddInFixture addIn)
        {
            _addIn = addIn;
        }

        private EPMAddInAutomation Api => Assert.IsAssignableFrom<EPMAddInAutomation>(_addIn.ComAddIn.Object);

        /// <summary>
        /// Builds a full tuple for 2024.Q1 ACTUAL, used to write straight into the local server.
        /// </summary>
        private static Dictionary<string, string> Q1(string account, string entity) => new Dictionary<string, string>
        {
            { "Account", account }, { "Entity", entity }, { "Time", "2024.Q1" }, { "Category", "ACTUAL" },
        };

        private static double Read(Excel.Worksheet sheet, string account, string entity)
        {
            // J1 is rewritten on each call, so each read costs one formula and leaves the sheet's
            // other cells alone.
            sheet.get_Range("J1").Formula = "=EVGET(\"Finance\",\"" + account + "\",\"" + entity + "\",\"2024.Q1\",\"ACTUAL\")";
            return Convert.ToDouble(sheet.get_Range("J1").Value2);
        }

        // Sends the sheet's send cells with a workbook submit (a second sheet, so that the submit goes sheet by sheet).
        private void Submit(Excel.Workbook book, Excel.Worksheet sheet)
        {
            // Adding a sheet makes it the active one, so the send sheet is activated again
            // afterwards. Record.Exception swallows any error from SetActiveConnection so that the
            // submit still runs.
            Record.Exception(() => Api.SetActiveConnection(book.Worksheets.Add(After: sheet), Finance));
            sheet.Activate();
            Api.SubmitWorkBook(book);
        }

        [Fact]
        public void AnEvsndValueForAParentAccountIsRefusedAndTheParentReadsItsBaseMembers()
        {
            var book = NewWorkbook(_addIn.App);
            Connected(Api, () =>
            {
                // The context entity is set to the base member US so that only the parent account
                // makes the tuple invalid.
                Api.SetContextMember(Finance, "Entity", "US");
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                try
                {
                    sheet.get_Range("H1").Value2 = 91d;
                    sheet.get_Range("H2").Formula = "=EVSND(H1,\"Finance\",\"EXPENSES\",\"2024.Q1\")";
                    sheet.get_Range("H3").Value2 = 7d;
                    sheet.get_Range("H4").Formula = "=EVSND(H3,\"Finance\",\"RENT\",\"2024.Q1\")";
                    Submit(book, sheet);

                    // The refused send shows the server's reason in its cell, while the valid send
                    // to RENT keeps its 7.
                    Assert.Contains("EXPENSES is a parent member of Account", Convert.ToString(sheet.get_Range("H2").Value2));
                    Assert.Equal(7d, Convert.ToDouble(sheet.get_Range("H4").Value2));
                    // 507 is the EXPENSES total with RENT holding 7, not the 91 sent to EXPENSES.
                    Assert.Equal(507d, Read(sheet, "EXPENSES", "US"));
                }
                finally
                {
                    // RENT for US is set back to 100 directly on the server, and the context is
                    // returned to WORLD.
                    LocalServer.Instance.SetValue("SAMPLE", "Finance", Q1("RENT", "US"), 100m);
                    book.Close(false);
                    Api.SetContextMember(Finance, "Entity", "WORLD");
                }
            });
        }

        [Fact]
        public void ASaveUnderTheDefaultContextWorldIsRefusedAndKeepsNothing()
        {
            var book = NewWorkbook(_addIn.App);
            Connected(Api, () =>
            {
                var sheet = (Excel.Worksheet)book.ActiveSheet;
                try
                {
                    sheet.get_Range("H1").Value2 = 40d;
                    // No entity context is set here, so the send takes WORLD and is refused for
                    // that reason alone.
                    sheet.get_Range("H2").Formula = "=EPMSaveDataOnly(H1,\"Finance\",\"RENT\",\"2024.Q1\")";
                    Submit(book, sheet);

                    Assert.Contains("WORLD is a parent member of Entity", Convert.ToString(sheet.get_Range("H2").Value2));
                    // RENT under WORLD still reads 100, so nothing from the refused send was kept.
                    Assert.Equal(100d, Read(sheet, "RENT", "WORLD"));
                }
                finally
                {
                    book.Close(false);
                }
            });
        }
    }
}
